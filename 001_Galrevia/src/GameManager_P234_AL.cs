/*
 * Runs a counting and multiplication game on an 11 by 8 grid of ore sprites: the player selects
 * ores, the selected ores move onto a train, and the train's count label is checked against the
 * answer. Question data comes from JSON. Question_SetUp splits each question into one or two steps
 * in list_Questions and list_Answers, rebuilds the grid and starts Anim_Start. Selections go
 * through selector_Start, selector_End and selector_EndIEnum, which can start Anim_Step2 for a
 * two-step question. Anim_Submit compares the count and starts Question_Submit to record the
 * result and move on. bool_Submitting is a lock shared by every coroutine: while it is true,
 * input, reset, submit and the idle hint hand are all blocked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Overrides the base game's lifecycle hooks. All question setup, answer checking and animation run
/// through this class's own coroutines, which are driven by the string fields question, answer and
/// difficulty.
/// </summary>
public class GameManager_P234_AL : GameManager_ZapZapMath
{

	/// <summary>
	/// Typed wrapper so that JsonConvert fills data as a ResponseData_P234 rather than the base
	/// type.
	/// </summary>
	public class JsonResponse_P234 : JsonResponse
	{
		public ResponseData_P234 data { get; set; }
	}
	/// <summary>
	/// questions is the flat list read in normal mode. all_questions groups questions by difficulty
	/// for adaptive learning mode.
	/// </summary>
	public class ResponseData_P234 : ResponseData
	{
		public List<ResponseQuestion_P234> questions { get; set; }
		public List<ResponseData_P234_Question> all_questions { get; set; }
	}
	/// <summary>
	/// difficulty is parsed with int.Parse in DeserializeObjectFromJson and compared as text
	/// against the level's ToString() in GetQuestions. It must therefore be plain integer text such
	/// as "3"; "03" would parse but never match.
	/// </summary>
	public class ResponseData_P234_Question
	{
		public string difficulty { get; set; }
		public List<ResponseQuestion_P234> questions { get; set; }
	}
	public class ResponseQuestion_P234 : ResponseQuestion
	{
		
	}
	/// <summary>
	/// Stays null until DeserializeObjectFromJson runs. Question_SetUp takes the dummy path when it
	/// is null.
	/// </summary>
	private JsonResponse_P234 questionData;
	private List<ResponseQuestion_P234> dummyQuestionList;

	// VARIABLES BELOW SHOULD BE MODIFIED
	public List<Sprite> list_OreSprites = new List<Sprite>();

	/// <summary>
	/// Holds the text and answer of the current step. Anim_Step2 overwrites answer with the
	/// second-step answer at difficulties 3 and 4.
	/// </summary>
	private string question;
	private string answer;
	/// <summary>
	/// The difficulty level as text ("1" to "5"). Almost every branch in the animations is chosen
	/// by comparing against it.
	/// </summary>
	private string difficulty;

	/// <summary>
	/// Set to true at the start of Anim_Submit and cleared on a mismatch. Question_Submit reads it
	/// to score, give feedback and choose between the next question and the end of the game.
	/// </summary>
	private bool bool_QuestionCorrect;
	/// <summary>
	/// Input lock. It starts true in OnStart and is cleared only at the end of Anim_Start,
	/// Anim_Step2, Game_QuestionReset and the submit-ready path of selector_EndIEnum. While it is
	/// true, Update keeps the hint hand hidden.
	/// </summary>
	private bool bool_Submitting;
	/// <summary>
	/// The count actually submitted. Question_Submit stores it in the recorded answer.
	/// </summary>
	private string submittedAnswer;

	/// <summary>
	/// Cell spacing as a multiple of the ore widget's size; 1.1 leaves a 10% gap between cells.
	/// </summary>
	private float offsetX;
	private float offsetY;

	/// <summary>
	/// Seconds without input since the last touch or click. The hint hand appears once this reaches
	/// handDuration, which Question_SetUp sets per difficulty.
	/// </summary>
	private float handTimer;
	private float handDuration;
	private GameObject targetCarriage;
	/// <summary>
	/// Grid dimensions. They are set in OnStart, and both the play grid and the correct-answer gem
	/// grid rely on them.
	/// </summary>
	private int grid_Width;
	private int grid_Height;

	// ATTACHED IN PREFAB FIELD
	public Sprite happy;
	public Sprite sad;
	public GameObject button_Submit;
	public GameObject button_Reset;
	public GameObject question_Object;
	public GameObject selector;
	public GameObject ore_Parent;
	public GameObject ore;
	public GameObject train;
	public GameObject ore_Carriage;
	public GameObject touchArea;
	public Animator hand;

	public AudioClip audio_Bus;
	public AudioClip audio_Train;
	public AudioClip audio_Yay;
	public AudioClip audio_Nay;

	/// <summary>
	/// One tween is reused for the train's entry and exit, so from and to are rewritten before
	/// every play.
	/// </summary>
	private TweenPosition trainTweenPos;

	/// <summary>
	/// Its list_Selected holds the selected ores. It is also cleared and refilled here as a scratch
	/// list for counting.
	/// </summary>
	private Selector_P234_AL selectorScript;
	/// <summary>
	/// Indexed [column, row]: column 0 is leftmost and row 0 is the top row, since the y position
	/// falls as the row number rises. The array is rebuilt for every question.
	/// </summary>
	private GameObject[,] grid_OreArray;

	// CORRECT ANSWER DISPLAY INPUT
	public List<string> list_Questions = new List<string>();
	/// <summary>
	/// Step texts and step answers, with index 0 as the first step. Question_SetUp fills them, and
	/// Anim_Step2 and Question_Submit read them.
	/// </summary>
	public List<string> list_Answers = new List<string>();
	public CorrectAnswerDisplay correctAnsDisplay;

	// CORRECT ANSWER DISPLAY VARIABLES
	private Transform correctAnsDisplay_Gems;
	/// <summary>
	/// Cached at OnStart from animStuff_Parent: child 0 is the answer label and child 1 holds the
	/// gem grid.
	/// </summary>
	private UILabel correctAnsDisplay_Label;

	/// <summary>
	/// Prevents a new voice-over from starting while one is still marked as playing.
	/// </summary>
	private bool isPlayingVO;
	
	public VoiceOverAssetBundleHandler gameVoiceOverHandler;
	
	/// <summary>
	/// Outside adaptive mode, deserialising is all this method does.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P234>(jsonString);

		if (GameSetting.IsAdaptiveLearningMode())
		{
			if (AdaptiveLearningManager.Instance.GetIsOnline())
			{
				// The online setup runs only when the adaptive manager reports being online. The
				// per-difficulty counts below are always built.
				AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
			}
			
			// Set up total questions for difficulties
			Dictionary<int, int> totalQuestionsForDifficultiesDictionary = new Dictionary<int, int>();
			for (int index = 0, count = questionData.data.all_questions.Count; index < count; index++)
			{
				// Dictionary.Add throws if two groups share a difficulty, and int.Parse throws on
				// non-numeric text, so each group needs a unique integer difficulty.
				totalQuestionsForDifficultiesDictionary.Add(int.Parse(questionData.data.all_questions[index].difficulty), questionData.data.all_questions[index].questions.Count);
			}
			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficultiesDictionary);
		}
	}
	/// <summary>
	/// Linear search by exact string match. It returns null when no group matches, and
	/// GetCurrentQuestion indexes the result directly.
	/// </summary>
	private List<ResponseQuestion_P234> GetQuestions(string difficulty)
	{
		for (int index = 0, count = questionData.data.all_questions.Count; index < count; index++)
		{
			if (questionData.data.all_questions[index].difficulty == difficulty)
			{
				return questionData.data.all_questions[index].questions;
			}
		}

		return null;
	}
	protected override ResponseData GetQuestionResponseData()
	{
		return questionData.data;
	}
	/// <summary>
	/// Tutorial and dummy-data runs read dummyQuestionList. Normal mode uses the base question
	/// index into the flat list. Adaptive mode asks the adaptive manager for both the level and the
	/// index within that level's list. If neither mode is set, the method also falls back to the
	/// dummy list.
	/// </summary>
	protected ResponseQuestion_P234 GetCurrentQuestion()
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
					int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
					List<ResponseQuestion_P234> questions = GetQuestions(currentDifficultyLevel.ToString());
					int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
					return questions[currentQuestionIndex];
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
		// Input stays locked until Anim_Start finishes for the first question.
		bool_Submitting = true;

		SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();		
		isPlayingVO = false;
		
		// 11 × 8 gives 88 cells, which caps the number of gems the correct-answer display can
		// show.
		grid_Width = 11;
		grid_Height = 8;

		offsetX = offsetY = 1.1f;

		selector.SetActive(false);
		touchArea.SetActive(true);
		// The touch area's depth is toggled between 16 here and in selector_End and 9 in
		// selector_Start.
		touchArea.GetComponent<UIWidget>().depth = 16;

		trainTweenPos = train.GetComponent<TweenPosition>();

		// Child 0 of each ore is its selection marker; other code treats an active child 0 as
		// selected. Turning it off on the prefab makes every copy start unmarked.
		ore.transform.GetChild(0).gameObject.SetActive(false);
		question_Object.transform.GetChild(1).GetComponent<UILabel>().text = null;

		// Parks the train off to the right until Anim_Start plays it in.
		train.transform.localPosition = new Vector2(1000, train.transform.localPosition.y);

		foreach (Transform carriage in ore_Carriage.transform)
		{
			carriage.gameObject.SetActive(false);
		}

		// Puts both buttons at their tween start. PlayForward in selector_EndIEnum brings them
		// out, and PlayReverse in Anim_Submit puts them back.
		button_Reset.transform.localEulerAngles = button_Reset.GetComponent<TweenRotation>().from;
		button_Submit.transform.localEulerAngles = button_Submit.GetComponent<TweenRotation>().from;

		selectorScript = selector.GetComponent<Selector_P234_AL>();

		hand.gameObject.SetActive(false);
		handTimer = 0;

		/* ===== CORRECT ANSWER DISPLAY DECLARATION ===== */
		correctAnsDisplay_Gems = correctAnsDisplay.animStuff_Parent.GetChild(1);
		correctAnsDisplay_Label = correctAnsDisplay.animStuff_Parent.GetChild(0).GetComponent<UILabel>();

		// Builds the gem grid once, using the same layout formula as the play grid. For a 100-unit
		// ore, the step is 110. Column 0 sits at -(10 × 110) / 2 = -550 and column 10 at +550. Row
		// 0 sits at 7 × 110 / 2 = 385 and row 7 at -385, so the grid is centred on its parent.
		NGUITools.DestroyChildren(correctAnsDisplay_Gems);
		for (int yy = 0; yy < grid_Height; yy++)
		{
			for (int xx = 0; xx < grid_Width; xx++)
			{
				NGUITools.AddChild(correctAnsDisplay_Gems.gameObject, ore);
				Transform ore_Spawn = correctAnsDisplay_Gems.GetChild(correctAnsDisplay_Gems.childCount - 1);
				ore_Spawn.localPosition = new Vector2(-(grid_Width - 1) * (ore.GetComponent<UIWidget>().width * offsetX) / 2 + ore.GetComponent<UIWidget>().width * offsetX * xx, (grid_Height - 1) * (ore.GetComponent<UIWidget>().height * offsetY) / 2 - ore.GetComponent<UIWidget>().height * offsetY * yy);
				ore_Spawn.GetComponent<UI2DSprite>().sprite2D = list_OreSprites[Random.Range(0, list_OreSprites.Count)];
				// Display gems only animate, so the movement tweens and the collider are stripped
				// and a scale tween is added.
				Destroy(ore_Spawn.GetComponent<TweenAlpha>());
				Destroy(ore_Spawn.GetComponent<TweenPosition>());
				Destroy(ore_Spawn.GetComponent<BoxCollider2D>());
				ore_Spawn.gameObject.AddComponent<TweenScale>();
				TweenScale tweenScale = ore_Spawn.GetComponent<TweenScale>();
				tweenScale.enabled = false;
				tweenScale.from = Vector3.zero;
				tweenScale.to = Vector3.one;
				tweenScale.duration = 0.25f;
				tweenScale.animationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
				// Applies the from value, so each gem stays at scale zero until Question_Submit
				// plays it forward.
				tweenScale.ResetToBeginning();
			}
		}
		/* =============================================== */
	}
	
	/// <summary>
	/// In adaptive mode the manager calls InitializeQuestion for both new and replayed questions,
	/// so both go through Question_SetUp.
	/// </summary>
	protected override void SetUpGame()
	{
		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
			AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
		}
	}

	protected override void OnJsonDataDeserialized() { }
	protected override void OnGameReady()
	{
		base.OnGameReady();
	}
	protected override void OnGameStarted()
	{
		InitializeQuestion();
	}
	protected override void OnGameEnded() { }

	/// <summary>
	/// Every path to a new question (game start, tutorial, next-question animation and adaptive
	/// callbacks) ends in Question_SetUp.
	/// </summary>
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
	/// <summary>
	/// Normal and tutorial submissions share the same animation and checking.
	/// </summary>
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

	/// <summary>
	/// Builds five entries with ids "0" to "4" for runs without data. Question_SetUp then replaces
	/// question and answer with fixed samples for the difficulty.
	/// </summary>
	protected override void GenerateDummyQuestions()
	{
		Debug.Log("Dummy Question Used");

		dummyQuestionList = new List<ResponseQuestion_P234>();

		for (int i = 0; i < 5; i++)
		{
			ResponseQuestion_P234 newDummyQuestion = new ResponseQuestion_P234();
			newDummyQuestion.id = i.ToString();
			if (difficulty == "1" || difficulty == "2" || difficulty == "5")
			{
				question = "20";
			}
			else if (difficulty == "3" || difficulty == "4")
			{
				question = "Twenty";
			}
			answer = "20";

			dummyQuestionList.Add(newDummyQuestion);
		}
	}
	/// <summary>
	/// The hint hand appears only after handDuration seconds with input unlocked and no touch or
	/// held mouse button. Any input or lock resets the timer and hides the hand. Once the hand is
	/// visible, the timer stops counting.
	/// </summary>
	void Update()
	{
		if (!bool_Submitting && Input.touchCount <= 0 && !Input.GetMouseButton(0))
		{
			if (!hand.gameObject.activeSelf)
			{
				handTimer += Time.deltaTime;
				if (handTimer >= handDuration)
				{
					hand.gameObject.SetActive(true);
				}
			}
		}
		else
		{
			handTimer = 0;
			hand.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Runs in order: a short wait, the ores fade in, the train drives in with its sound halfway,
	/// the question label pulses, difficulty 5 pre-marks its block, the adaptive manager is
	/// notified, and input is unlocked.
	/// </summary>
	IEnumerator Anim_Start()
	{
		Debug.Log("Anim Start");

		yield return new WaitForSeconds(0.25f);

		foreach (Transform oreSprite in ore_Parent.transform)
		{
			oreSprite.gameObject.GetComponent<TweenAlpha>().PlayForward();
		}
		// Waits on the first ore's fade length and assumes all ores share it. Destroy is deferred
		// to the end of the frame, so the old ores from Question_SetUp are already gone by the
		// time these loops run after the first wait.
		yield return new WaitForSeconds(ore_Parent.transform.GetChild(0).GetComponent<TweenAlpha>().duration);

		trainTweenPos.PlayForward();
		// Splits the train's travel time so the sound plays halfway through the entry.
		yield return new WaitForSeconds(trainTweenPos.duration / 2);
		GetComponent<AudioSource>().PlayOneShot(audio_Train);
		yield return new WaitForSeconds(trainTweenPos.duration / 2);

		question_Object.transform.GetChild(1).GetComponent<UILabel>().text = question;
		question_Object.transform.GetChild(1).GetComponent<TweenScale>().PlayForward();
		yield return new WaitForSeconds(question_Object.transform.GetChild(1).GetComponent<TweenScale>().duration);
		question_Object.transform.GetChild(1).GetComponent<TweenScale>().PlayReverse();
		yield return new WaitForSeconds(question_Object.transform.GetChild(1).GetComponent<TweenScale>().duration);

		// Difficulty 5 pre-marks the known rectangle. For "(2x2)+?=2x3", splitting on '=' and '+'
		// gives "(2x2)" and "?". The '?' is on the right, so "2x2" becomes width 2 and height 2,
		// and the cells at columns 0–1, rows 0–1 are marked from the top-left. For "?+(3x2)",
		// columns 10 down to 8 of rows 0–1 are marked from the top-right.
		if (difficulty == "5")
		{
			Debug.Log("Diff 5 Grid Marking");
			string[] question_2 = question.Split('=');
			string[] question_3 = question_2[0].Split('+');
			string[] question_4 = new string[2];
			if (question_3[0].Contains("?"))
			{
				Debug.Log("Left");
				question_3[1] = question_3[1].Trim('(', ')');
				question_4 = question_3[1].Split('x');
				for (int yy = 0; yy < int.Parse(question_4[1]); yy++)
				{
					for (int xx = grid_Width - 1; xx > grid_Width - 1 - int.Parse(question_4[0]); xx--)
					{
						// Renaming to "Rock" removes the "Ore" text that Game_QuestionReset and
						// the difficulty-5 count in Anim_Submit filter on. These cells therefore
						// survive a reset and are never counted as the player's answer.
						grid_OreArray[xx, yy].name = "Rock [" + xx + ", " + yy + "]";
						grid_OreArray[xx, yy].transform.GetChild(0).gameObject.SetActive(true);
						grid_OreArray[xx, yy].transform.GetChild(0).gameObject.GetComponent<UI2DSprite>().color = new Color(1, 174.0f / 255, 0);
					}
				}
			}
			else if (question_3[1].Contains("?"))
			{
				Debug.Log("Right");
				question_3[0] = question_3[0].Trim('(', ')');
				question_4 = question_3[0].Split('x');
				for (int yy = 0; yy < int.Parse(question_4[1]); yy++)
				{
					for (int xx = 0; xx < int.Parse(question_4[0]); xx++)
					{
						grid_OreArray[xx, yy].name = "Rock [" + xx + ", " + yy + "]";
						grid_OreArray[xx, yy].transform.GetChild(0).gameObject.SetActive(true);
						grid_OreArray[xx, yy].transform.GetChild(0).gameObject.GetComponent<UI2DSprite>().color = new Color(1, 174.0f / 255, 0);
					}
				}
			}
			Debug.Log("Grid Size: " + question_4[0] + ", " + question_4[1]);
		}
		
		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}
		
		// Unlocks selection, reset and submit for this question.
		bool_Submitting = false;
	}  /* ===== ANIMATION FUNCTION FOR ON START ===== */
	/// <summary>
	/// Does nothing while locked. Otherwise it locks, assumes the answer is correct and hides both
	/// buttons. At difficulties 3–5, ores are only marked during play, so every ore with an active
	/// marker is gathered here and sent to the train. At difficulties 1 and 2, ores already
	/// travelled in selector_EndIEnum, so the label already holds the count.
	/// </summary>
	IEnumerator Anim_Submit()
	{
		if (!bool_Submitting)
		{
			bool_Submitting = bool_QuestionCorrect = true;
			selector.SetActive(false);
			button_Reset.GetComponent<TweenRotation>().PlayReverse();
			button_Submit.GetComponent<TweenRotation>().PlayReverse();
			yield return new WaitForSeconds(button_Submit.GetComponent<TweenRotation>().duration);
			selectorScript.list_Selected.Clear();
			if (difficulty == "3" || difficulty == "4" || difficulty == "5")
			{
				foreach (Transform selectedSprite in ore_Parent.transform)
				{
					if (selectedSprite.transform.GetChild(0).gameObject.activeSelf)
					{
						selectorScript.list_Selected.Add(selectedSprite.gameObject);
					}
				}
				foreach (GameObject selectedSprite in selectorScript.list_Selected)
				{
					TweenPosition tweenPos = selectedSprite.GetComponent<TweenPosition>();

					selectedSprite.transform.GetChild(0).gameObject.SetActive(false);
					tweenPos.from = selectedSprite.transform.localPosition;
					// Shifts the train's carriage point by ore_Parent's position so the tween,
					// which moves the ore's local position, ends on the carriage.
					tweenPos.to = train.transform.localPosition + train.transform.GetChild(1).transform.localPosition - ore_Parent.transform.localPosition;
					tweenPos.PlayForward();
				}
				yield return new WaitForSeconds(ore_Parent.transform.GetChild(0).GetComponent<TweenPosition>().duration);
				foreach (GameObject selectedSprite in selectorScript.list_Selected)
				{
					selectedSprite.SetActive(false);
				}
				// Turns on one carriage child per ore. The carriage needs at least as many
				// children as there are selected ores.
				for (int i = 0; i < selectorScript.list_Selected.Count; i++)
				{
					ore_Carriage.transform.GetChild(i).gameObject.SetActive(true);
				}
				train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = selectorScript.list_Selected.Count.ToString();
				yield return new WaitForSeconds(ore_Parent.transform.GetChild(0).GetComponent<TweenPosition>().duration);
			}
			Debug.Log("Submission: " + int.Parse(train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text));
			Debug.Log("Answer: " + int.Parse(answer));
			// At difficulty 5 the label also counts the pre-marked "Rock" cells, so only hidden
			// "Ore" cells are counted. For "(2x2)+?=2x3", the 4 rocks plus 2 player ores make the
			// label 6, but the count is 2, which matches the answer "2".
			if (difficulty == "5")
			{
				selectorScript.list_Selected.Clear();
				foreach (Transform selectedSprite in ore_Parent.transform)
				{
					if (selectedSprite.name.Contains("Ore") && !selectedSprite.gameObject.activeSelf)
					{
						selectorScript.list_Selected.Add(selectedSprite.gameObject);
					}
				}
				Debug.Log("Diff 5 Submission: " + selectorScript.list_Selected.Count.ToString());
				submittedAnswer = selectorScript.list_Selected.Count.ToString();
				if (selectorScript.list_Selected.Count.ToString() != answer)
				{
					bool_QuestionCorrect = false;
				}
			}
			else
			{
				submittedAnswer = train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text;
				// A plain string comparison against the answer text, so the count must match
				// character for character.
				if (train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text != answer)
				{
					bool_QuestionCorrect = false;
				}
			}
			selectorScript.list_Selected.Clear();
			foreach (Transform tf in ore_Parent.transform)
			{
				tf.gameObject.GetComponent<TweenAlpha>().PlayReverse();
			}
			// Waits for the ores to fade out, then plays the result sound.
			yield return new WaitForSeconds(ore_Parent.transform.GetChild(0).GetComponent<TweenAlpha>().duration);
			if (bool_QuestionCorrect)
			{
				GetComponent<AudioSource>().PlayOneShot(audio_Yay);
			}
			else
			{
				GetComponent<AudioSource>().PlayOneShot(audio_Nay);
			}
			yield return new WaitForSeconds(1.2f);
			// Started without yielding, so recording and feedback run while the train drives off.
			StartCoroutine(Question_Submit());
			trainTweenPos.from = train.transform.localPosition;
			trainTweenPos.to = new Vector2(-3000, train.transform.localPosition.y);
			trainTweenPos.ResetToBeginning();
			trainTweenPos.PlayForward();
			GetComponent<AudioSource>().PlayOneShot(audio_Train);
			yield return new WaitForSeconds(2);

			// The lock is never released here. Input stays blocked until the next question's
			// Anim_Start clears it.
			question_Object.transform.GetChild(1).GetComponent<UILabel>().text = null;
			foreach (Transform carriage in ore_Carriage.transform)
			{
				carriage.gameObject.SetActive(false);
			}
		}
	}  /* ===== ANIMATION FUNCTION FOR ON SUBMIT ===== */

	/// <summary>
	/// Uses the value returned by the voice-over handler as a wait in seconds, adds 0.2 s, then
	/// chains into the question prompt.
	/// </summary>
	IEnumerator RunIntroAudio()
	{
		yield return new WaitForSeconds(0.5f);
		gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen");
		yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen") + 0.2f);
		
		isPlayingVO = false;
		StartCoroutine(RunQuestionAudio());
	}
	/// <summary>
	/// Ignores clicks while a voice-over is marked as playing.
	/// </summary>
	public void OnClickQuestionAudio()
	{
		if (isPlayingVO == false)
		{
			StartCoroutine(RunQuestionAudio());
		}
	}
	public void OnClickQuestionAudio2()
	{
		if (isPlayingVO == false)
		{
			StartCoroutine(RunQuestionAudio2());
		}
	}
	/// <summary>
	/// The flag is set before playback and cleared only after the returned length plus 0.2 s has
	/// passed.
	/// </summary>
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

	/* ==================== CUSTOM FUNCTIONS ==================== */

	public void Game_QuestionSubmit() { StartCoroutine(Anim_Submit()); }
	/// <summary>
	/// Turns x, X and ÷ into operators and evaluates the result as an XPath 1.0 number expression,
	/// which has no / or % operators, hence div and mod. For example, "2x3" becomes "2*3", then "2
	/// * 3", and number(2 * 3) returns 6. A malformed expression makes the XPath call throw.
	/// </summary>
	public double Evaluate(string expression)
	{
		if (expression.Contains("x"))
		{
			expression = expression.Replace("x", "*");
		}
		if (expression.Contains("x"))
		{
			expression = expression.Replace("x", "*");
		}
		if (expression.Contains("X"))
		{
			expression = expression.Replace("X", "*");
		}

		if (expression.Contains("÷"))
		{
			expression = expression.Replace("÷", "/");
		}
		XPathNavigator nav =
			new XPathDocument(new StringReader("<r/>"))
			.CreateNavigator();

		string str = expression;

		str = new Regex(@"([\+\-\*])")
			.Replace(str, " ${1} ")
			.Replace("/", " div ")
			.Replace("%", " mod ");

		return (double)nav.Evaluate("number(" + str + ")");
	}
   
	/// <summary>
	/// Only works when unlocked. Every "Ore"-named ore that was sent to the train is reactivated
	/// and its tween reversed back to the grid, markers are cleared, and the label and carriages
	/// are zeroed. "Rock"-named cells keep their markers, so pre-marked blocks and a solved first
	/// step of difficulty 3 or 4 remain.
	/// </summary>
	public void Game_QuestionReset()
	{
		Debug.Log("Reseting");
		if (!bool_Submitting)
		{
			bool_Submitting = true;
			foreach (Transform tf in ore_Parent.transform)
			{
				if (tf.name.Contains("Ore"))
				{
					if (!tf.gameObject.activeSelf)
					{
						tf.gameObject.SetActive(true);
						tf.GetComponent<TweenPosition>().PlayReverse();
					}
					tf.transform.GetChild(0).gameObject.SetActive(false);
				}
			}
			selectorScript.list_Selected.Clear();
			train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "0";
			foreach (Transform carriage in ore_Carriage.transform)
			{
				carriage.gameObject.SetActive(false);
			}
			bool_Submitting = false;
		}
	}
	/// <summary>
	/// Shows the selector only when unlocked and drops the touch area to depth 9 while dragging.
	/// </summary>
	public void selector_Start()
	{
		if (!bool_Submitting)
		{
			selector.SetActive(true);
			touchArea.GetComponent<UIWidget>().depth = 9;
		}
	}
	/// <summary>
	/// Restores the touch area's depth and hands the finished selection to selector_EndIEnum.
	/// </summary>
	public void selector_End()
	{
		if (!bool_Submitting)
		{
			selector.SetActive(false);
			touchArea.GetComponent<UIWidget>().depth = 16;
			StartCoroutine(selector_EndIEnum());
		}
	}
	/// <summary>
	/// An empty selection changes nothing. Otherwise it locks and, at difficulties 1 and 2, sends
	/// the selected ores to the train at once and sets the label to the count.
	/// </summary>
	public IEnumerator selector_EndIEnum()
	{
		if (selectorScript.list_Selected.Count > 0)
		{
			bool_Submitting = true;
			if (difficulty != "3" && difficulty != "4" && difficulty != "5")
			{
				foreach (GameObject selectedSprite in selectorScript.list_Selected)
				{
					if (selectedSprite.activeSelf)
					{
						TweenPosition tweenPos = selectedSprite.GetComponent<TweenPosition>();

						selectedSprite.transform.GetChild(0).gameObject.SetActive(false);
						tweenPos.from = selectedSprite.transform.localPosition;
						tweenPos.to = train.transform.localPosition + train.transform.GetChild(1).localPosition - ore_Parent.transform.localPosition;
						tweenPos.PlayForward();
					}
				}
				yield return new WaitForSeconds(ore_Parent.transform.GetChild(0).GetComponent<TweenPosition>().duration);
				foreach (GameObject selectedSprite in selectorScript.list_Selected)
				{
					selectedSprite.SetActive(false);
				}
				for (int i = 0; i < selectorScript.list_Selected.Count; i++)
				{
					ore_Carriage.transform.GetChild(i).gameObject.SetActive(true);
                }
				train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = selectorScript.list_Selected.Count.ToString();
			}
			// Decides the step by comparing only the label's length with the first step's text.
			// The label keeps that length until Anim_Step2 appends or rewrites it, so a matching
			// length means the first step is still being answered. Difficulty 5 never has a second
			// step.
			if (question_Object.transform.GetChild(1).GetComponent<UILabel>().text.Length == list_Questions[0].Length && difficulty != "5")
			{
				Debug.Log("To Step 2");
				StartCoroutine(Anim_Step2());
			}
			else
			{
				// Brings out the buttons only if the submit button is not already at its shown
				// rotation, then unlocks.
				if (selectorScript.list_Selected.Count > 0 && button_Submit.transform.localEulerAngles != button_Submit.GetComponent<TweenRotation>().to)
				{
					Debug.Log("Ready To Submit");
					button_Submit.GetComponent<TweenRotation>().PlayForward();
					button_Reset.GetComponent<TweenRotation>().PlayForward();
					yield return new WaitForSeconds(button_Submit.GetComponent<TweenRotation>().duration);
				}
				bool_Submitting = false;
			}
		}
	}
	/// <summary>
	/// Checks the first step by comparing the selection count with answer. At difficulties 1 and 2
	/// a wrong count is corrected automatically and play moves on. At 3 and 4 the markers are
	/// cleared and the same step repeats. On success, the label shows the filled-in step before the
	/// second step is set up.
	/// </summary>
	public IEnumerator Anim_Step2()
	{
		Debug.Log("Step 2 Start");
		if (difficulty != "3" && difficulty != "4")
		{
			// Shows the solved first step, e.g. "2x1=?" becomes "2x1=2". Difficulties 3 and 4 do
			// this only on success, further down.
			question_Object.transform.GetChild(1).GetComponent<UILabel>().text = question_Object.transform.GetChild(1).GetComponent<UILabel>().text.Replace("?", answer);
		}
		question_Object.transform.GetChild(1).GetComponent<TweenColor>().from = new Color(70.0f / 255, 39.0f / 255, 17.0f / 255);
		question_Object.transform.GetChild(1).GetComponent<TweenColor>().to = new Color(1.0f, 132.0f / 255, 0);
		question_Object.transform.GetChild(1).GetComponent<TweenColor>().PlayForward();
		yield return new WaitForSeconds(question_Object.transform.GetChild(1).GetComponent<TweenColor>().duration + 0.5f);
		if (selectorScript.list_Selected.Count.ToString() != answer)
		{
			Debug.Log("Step 1 Submission Wrong!");
			question_Object.transform.GetChild(1).GetComponent<TweenColor>().from = new Color(1.0f, 132.0f / 255, 0);
			question_Object.transform.GetChild(1).GetComponent<TweenColor>().to = Color.red;
			question_Object.transform.GetChild(1).GetComponent<TweenColor>().ResetToBeginning();
			question_Object.transform.GetChild(1).GetComponent<TweenColor>().PlayForward();

			train.transform.GetChild(1).GetChild(0).GetComponent<TweenColor>().PlayForward();
			yield return new WaitForSeconds(train.transform.GetChild(1).GetChild(0).GetComponent<TweenColor>().duration + 0.5f);
			if (difficulty == "1" || difficulty == "2")
			{
				Debug.Log("Diff 1/2");
				// Too many: with the label at 9 and the answer 6, the loop limit is computed from
				// the unchanged label as 3. The last three selected ores are sent back and
				// re-marked, which leaves 6.
				if (int.Parse(train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text) - int.Parse(answer) > 0)
				{
					Debug.Log("Too Much! - " + (int.Parse(train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text) - int.Parse(answer)).ToString());
					for (int i = 0; i < int.Parse(train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text) - int.Parse(answer); i++)
					{
						GameObject selectedSpriteLastIndex = selectorScript.list_Selected[selectorScript.list_Selected.Count - 1];
						selectedSpriteLastIndex.SetActive(true);
						selectedSpriteLastIndex.transform.GetChild(0).gameObject.SetActive(true);
						selectedSpriteLastIndex.GetComponent<TweenPosition>().PlayReverse();
						selectorScript.list_Selected.Remove(selectedSpriteLastIndex);
					}
					train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = selectorScript.list_Selected.Count.ToString();
					foreach (Transform carriage in ore_Carriage.transform)
					{
						carriage.gameObject.SetActive(false);
					}
					for (int i = 0; i < int.Parse(train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text); i++)
					{
						ore_Carriage.transform.GetChild(i).gameObject.SetActive(true);
					}
					yield return new WaitForSeconds(selectorScript.list_Selected[0].GetComponent<TweenPosition>().duration);
					foreach (Transform tf in ore_Parent.transform)
					{
						tf.transform.GetChild(0).gameObject.SetActive(false);
					}
				}
				else if (int.Parse(train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text) - int.Parse(answer) < 0)
				{
					// Too few: with the label at 4 and the answer 6, cells are scanned column by
					// column from the top-left. The first 2 active cells are taken and flown to
					// the train, and the label is then incremented once per cell, ending at 6.
					Debug.Log("Too Little!");
					selectorScript.list_Selected.Clear();
					for (int xx = 0; xx < grid_Width; xx++)
					{
						for (int yy = 0; yy < grid_Height; yy++)
						{
							if (Mathf.Abs(int.Parse(train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text) - int.Parse(answer)) > selectorScript.list_Selected.Count && grid_OreArray[xx, yy].activeSelf)
							{
								selectorScript.list_Selected.Add(grid_OreArray[xx, yy]);
								grid_OreArray[xx, yy].transform.GetChild(0).gameObject.SetActive(true);

								TweenPosition tweenPos = grid_OreArray[xx, yy].GetComponent<TweenPosition>();
								tweenPos.from = grid_OreArray[xx, yy].transform.localPosition;
								tweenPos.to = train.transform.localPosition + train.transform.GetChild(1).transform.localPosition - ore_Parent.transform.localPosition;
								tweenPos.ResetToBeginning();
								tweenPos.PlayForward();
							}
						}
					}
					yield return new WaitForSeconds(ore_Parent.transform.GetChild(0).GetComponent<TweenPosition>().duration);
					foreach (GameObject selectedSprite in selectorScript.list_Selected)
					{
						selectedSprite.SetActive(false);
						train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = (int.Parse(train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text) + 1).ToString();
					}
					foreach (Transform carriage in ore_Carriage.transform)
					{
						carriage.gameObject.SetActive(false);
					}
					for (int i = 0; i < int.Parse(train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text); i++)
					{
						ore_Carriage.transform.GetChild(i).gameObject.SetActive(true);
					}
					yield return new WaitForSeconds(ore_Parent.transform.GetChild(0).GetComponent<TweenPosition>().duration);
				}
				yield return new WaitForSeconds(ore_Parent.transform.GetChild(0).GetComponent<TweenPosition>().duration);
			}
			else if (difficulty == "3" || difficulty == "4")
			{
				Debug.Log("Diff 3/4");
				// A wrong first step at difficulty 3 or 4 clears the markers. The label is
				// unchanged, so the length check in selector_EndIEnum sends the next selection
				// back here.
				foreach (GameObject selectedSprite in selectorScript.list_Selected)
				{
					selectedSprite.transform.GetChild(0).gameObject.SetActive(false);
				}
				selectorScript.list_Selected.Clear();
			}
		}
		else
		{
			if (difficulty == "3" || difficulty == "4")
			{
				foreach (GameObject selectedSprite in selectorScript.list_Selected)
				{
					selectedSprite.transform.GetChild(0).gameObject.GetComponent<UI2DSprite>().color = new Color(1, 174.0f / 255, 0);
				}
				question_Object.transform.GetChild(1).GetComponent<UILabel>().text = question_Object.transform.GetChild(1).GetComponent<UILabel>().text.Replace("?", answer);
			}
		}
		// Difficulties 1 and 2 fade out the remaining grid and clear markers before the second
		// step.
		if (difficulty == "1" || difficulty == "2")
		{
			foreach (Transform tf in ore_Parent.transform)
			{
				if (tf.gameObject.activeSelf)
				{
					tf.gameObject.GetComponent<TweenAlpha>().PlayReverse();
				}
				tf.transform.GetChild(0).gameObject.SetActive(false);
			}
		}
		yield return new WaitForSeconds(ore_Parent.transform.GetChild(0).GetComponent<TweenAlpha>().duration + 0.5f);
		question_Object.transform.GetChild(1).GetComponent<TweenColor>().from = new Color(70.0f / 255, 39.0f / 255, 17.0f / 255);
		question_Object.transform.GetChild(1).GetComponent<TweenColor>().PlayReverse();
		train.transform.GetChild(1).GetChild(0).GetComponent<TweenColor>().PlayReverse();
		yield return new WaitForSeconds(train.transform.GetChild(1).GetChild(0).GetComponent<TweenColor>().duration + 0.5f);
		// For every difficulty except 3 and 4, the train leaves to -3000, returns from +3000 to
		// half its width right of -540, and the count resets to 0.
		if (difficulty != "3" && difficulty != "4")
		{
			trainTweenPos.from = train.transform.localPosition;
			trainTweenPos.to = new Vector2(-3000, train.transform.localPosition.y);
			trainTweenPos.ResetToBeginning();
			trainTweenPos.PlayForward();
			GetComponent<AudioSource>().PlayOneShot(audio_Train);
			yield return new WaitForSeconds(trainTweenPos.duration);
			foreach (Transform carriage in ore_Carriage.transform)
			{
				carriage.gameObject.SetActive(false);
			}
			trainTweenPos.from = new Vector2(3000, train.transform.localPosition.y);
			trainTweenPos.to = new Vector2(-540 + train.GetComponent<UIWidget>().width / 2, train.transform.localPosition.y);
			trainTweenPos.ResetToBeginning();
			trainTweenPos.PlayForward();
			GetComponent<AudioSource>().PlayOneShot(audio_Train);
			yield return new WaitForSeconds(trainTweenPos.duration);
			selectorScript.list_Selected.Clear();
			if (difficulty == "1" || difficulty == "2")
			{
				Debug.Log("Diff 1/2 Step 2 Question: " + list_Questions[1]);
				// Appends the second step to the label. This lengthens the label, so later
				// selections go to the submit path.
				question_Object.transform.GetChild(1).GetComponent<UILabel>().text = question_Object.transform.GetChild(1).GetComponent<UILabel>().text + ", " + list_Questions[1];
			}
			train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "0";
		}
		else
		{
			// Advances only if the first step was solved, i.e. the label was filled in. For
			// example, "2x2=4" becomes "2x2x2=?" and answer becomes list_Answers[1], e.g. "8". The
			// 4 kept cells then count towards the 8 at submit.
			if (question_Object.transform.GetChild(1).GetComponent<UILabel>().text != list_Questions[0])
			{
				question_Object.transform.GetChild(1).GetComponent<UILabel>().text = question_Object.transform.GetChild(1).GetComponent<UILabel>().text.Replace("=" + list_Answers[0], "x" + list_Questions[1] + "=?");
				answer = list_Answers[1];
			}
			foreach (GameObject selectedSprite in selectorScript.list_Selected)
			{
				// Renamed so that Game_QuestionReset skips them and the first step's markers
				// persist into the second step.
				selectedSprite.name = "Rock";
			}
		}
		question_Object.transform.GetChild(1).GetComponent<TweenScale>().PlayForward();
		yield return new WaitForSeconds(question_Object.transform.GetChild(1).GetComponent<TweenScale>().duration);
		question_Object.transform.GetChild(1).GetComponent<TweenScale>().PlayReverse();
		yield return new WaitForSeconds(question_Object.transform.GetChild(1).GetComponent<TweenScale>().duration);
		// Every ore that went to the train is put back at its tween start and reactivated, then
		// all ores fade in.
		foreach (Transform tf in ore_Parent.transform)
		{
			if (!tf.gameObject.activeSelf)
			{
				tf.localPosition = tf.gameObject.GetComponent<TweenPosition>().from;
				tf.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
				tf.gameObject.SetActive(true);
				tf.GetComponent<TweenAlpha>().ResetToBeginning();
			}
			tf.GetComponent<TweenAlpha>().PlayForward();
		}
		// Unlocks input for the second step.
		bool_Submitting = false;
		Debug.Log("Step 2 End");
	}
	/* ===== ANSWER CHECKING FUNCTIONS ===== */

	// QUESTION SET UP FUNCTION
	void Question_SetUp()
	{
		Debug.Log("Setting Up Question");

		if (questionData != null)
		{
			// Whenever data exists, the difficulty always comes from the adaptive manager's
			// current level, including in normal mode. Without data, difficulty is forced to "5".
			difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() + "";
		}
		else
		{
			// DIFFICULTY JUST OVERRIDES THE GENERATION OF QUESTIONS. USE THIS FOR TESTING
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
			answer = GetCurrentQuestion().answer;
		}

		Debug.Log("Q : " + question + ", A: " + answer + ", D: " + difficulty);

		list_Questions.Clear();
		list_Answers.Clear();
		train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "0";
		if (questionData != null)
		{
			if (difficulty == "1" || difficulty == "2")
			{
				// Difficulties 1 and 2 hold comma-separated steps that share one answer. For
				// example, "2x1=?,1x2=?" gives two steps, both checked against "2".
				string[] list_Splitter = question.Split(',');
				foreach (string question in list_Splitter)
				{
					list_Questions.Add(question);
                }
				list_Answers.Add(answer);
			}
			else if (difficulty == "3" || difficulty == "4")
			{
				// Difficulties 3 and 4 split on 'x' and need at least three parts. For example,
				// "2x2x2" gives step "2x2=?" with answer Evaluate("2x2") = "4", a second factor of
				// "2", and the full answer.
				string[] list_Splitter = question.Split('x');
				list_Questions.Add(list_Splitter[0] + "x" + list_Splitter[1] + "=?");
				list_Questions.Add(list_Splitter[2]);
				list_Answers.Add(Evaluate(list_Splitter[0] + "x" + list_Splitter[1]).ToString());
                list_Answers.Add(answer);
            }
			else
			{
				list_Questions.Add(question);
				list_Answers.Add(answer);
			}
		}
		else
		{
			if (difficulty == "1" || difficulty == "2")
			{
				list_Questions.Add("2x1=?");
				list_Questions.Add("1x2=?");
				list_Answers.Add("2");
            }
			else if (difficulty == "3" || difficulty == "4")
			{
				list_Questions.Add("2x2=?");
				list_Questions.Add("2");
				list_Answers.Add("4");
				list_Answers.Add("8");
			}
			else
			{
                list_Questions.Add("(2x2)+?=2x3");
				list_Answers.Add("2");
			}
		}
		// The first step is always the one shown and checked first.
		question = list_Questions[0];
		answer = list_Answers[0];
		Debug.Log("Question: " + question);
		Debug.Log("Answer: " + answer);

		// Destroy takes effect at the end of the frame, so the old ores remain children of
		// ore_Parent until then, while the new grid is filled in alongside them.
		grid_OreArray = new GameObject[grid_Width, grid_Height];
		foreach (Transform tf in ore_Parent.transform)
		{
			Destroy(tf.gameObject);
		}
		for (int yy = 0; yy < grid_Height; yy++)
		{
			for (int xx = 0; xx < grid_Width; xx++)
			{
				grid_OreArray[xx, yy] = NGUITools.AddChild(ore_Parent, ore);
				grid_OreArray[xx, yy].transform.localPosition = new Vector2(-(grid_Width - 1) * (ore.GetComponent<UIWidget>().width * offsetX) / 2 + ore.GetComponent<UIWidget>().width * offsetX * xx, (grid_Height - 1) * (ore.GetComponent<UIWidget>().height * offsetY) / 2 - ore.GetComponent<UIWidget>().height * offsetY * yy);
				grid_OreArray[xx, yy].GetComponent<UI2DSprite>().sprite2D = list_OreSprites[Random.Range(0, list_OreSprites.Count)];
				// New ores start invisible, and Anim_Start fades them in.
				grid_OreArray[xx, yy].GetComponent<UI2DSprite>().alpha = 0;
			}
		}
		ore_Parent.transform.localPosition = new Vector2(0, -315);
		trainTweenPos.from = new Vector2(3000, train.transform.localPosition.y);
		trainTweenPos.to = new Vector2(-540 + train.GetComponent<UIWidget>().width / 2, train.transform.localPosition.y);
		trainTweenPos.ResetToBeginning();
		selector.transform.localPosition = new Vector2(0, -1100);
		// The hint hand appears after 5 idle seconds at difficulty 1 and after 10 seconds at other
		// levels.
		if (difficulty == "1")
		{
			handDuration = 5f;
		}
		else
		{
			handDuration = 10f;
		}

		StartCoroutine(Anim_Start());
	}
	/// <summary>
	/// Records the result. In normal mode it waits a fixed 1.5 s; in adaptive mode it waits frame
	/// by frame until the feedback animation ends, always at least one frame. A wrong answer first
	/// shows the correct-answer panel.
	/// </summary>
	IEnumerator Question_Submit()
	{
		Debug.Log("Question Submit");
		JsonAnswer userAnswer = new JsonAnswer();

		if (bool_QuestionCorrect)
		{
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
			IncreaseUserCorrectCount();
			userAnswer.correct = "1";
			ShowCorrect();
		}
		else
		{
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
			userAnswer.correct = "0";
			ShowWrong();
		}
		if (GameSetting.IsNormalGameMode())
		{
			yield return new WaitForSeconds(1.5f);
		}
		else if (GameSetting.IsAdaptiveLearningMode())
		{
			do
			{
				yield return null;
			}
			while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
		}

		if (!bool_QuestionCorrect)
		{
			// ADD CORRECT ANSWER DISPLAY RESET HERE
			correctAnsDisplay.corrAnsUi_qLabel().text = null;
			// Difficulties 1 and 2 list each step text on its own line. Higher levels show the
			// label as it stands at submission.
			if (int.Parse(difficulty) < 3)
			{
				foreach (string correctAnswer in list_Questions)
				{
					if (correctAnsDisplay.corrAnsUi_qLabel().text == string.Empty)
					{
						correctAnsDisplay.corrAnsUi_qLabel().text = correctAnswer;
					}
					else
					{
						correctAnsDisplay.corrAnsUi_qLabel().text = correctAnsDisplay.corrAnsUi_qLabel().text + "\n" + correctAnswer;
					}
				}
			}
			else
			{
				correctAnsDisplay.corrAnsUi_qLabel().text = question_Object.transform.GetChild(1).GetComponent<UILabel>().text;
			}
			correctAnsDisplay_Label.text = answer;
			foreach (Transform tf in correctAnsDisplay_Gems)
			{
				tf.GetComponent<TweenScale>().ResetToBeginning();
			}
			correctAnsDisplay.panel.gameObject.SetActive(true);
			correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
			correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

			// WAIT FOR ANIMATION TO END THEN ADD CORRECT ANSWER DISPLAY CONTENT ANIMATION
			yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);
			// Pops one gem every 0.05 s in row order, 11 per row. An answer of 8 fills the first 8
			// of the top row, and an answer above 88 runs past the grid.
			for (int i = 0; i < int.Parse(answer); i++)
			{
				correctAnsDisplay_Gems.GetChild(i).GetComponent<TweenScale>().PlayForward();
				yield return new WaitForSeconds(1.0f / 20);
			}
			yield return new WaitForSeconds(correctAnsDisplay_Gems.GetChild(0).GetComponent<TweenScale>().duration);

			// WAIT FOR ANIMATION TO "STAY ON SCREEN" THEN END ANIMATION AND FINALLY DESACTIVE THE RESULTS
			yield return new WaitForSeconds(2);
			correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
			yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
			correctAnsDisplay.panel.gameObject.SetActive(false);
		}

		// The id is taken from whichever question GetCurrentQuestion returns at this moment.
		userAnswer.question_id = GetCurrentQuestion().id;
		userAnswer.answer = submittedAnswer;

		AddUserAnswerIntoList(userAnswer);
		UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, userAnswer.question_id, userAnswer.answer);

		// Adaptive mode stops after recording. Normal mode updates the score before choosing what
		// happens next.
		if (GameSetting.IsNormalGameMode())
		{
			yield return new WaitForSeconds(0.5f);
			yield return StartCoroutine(UpdateUserScore());
			yield return new WaitForSeconds(0.2f);

			// In accuracy mode a wrong answer ends the game and resets the streak; otherwise play
			// moves on.
			if (!bool_QuestionCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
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
}
