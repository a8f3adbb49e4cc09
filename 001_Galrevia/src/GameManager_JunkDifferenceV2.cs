/*
 * Runs a measuring minigame: a junk item is drawn at a width set by the question's first answer
 * and unit, and the player dials two whole-number answers on two knobs, then pulls a lever.
 * DeserializeObjectFromJson stores the JSON question data, and GetCurrentQuestion picks a question
 * from the normal list, the adaptive difficulty group, the dummy list or a fixed tutorial
 * question. GameLoopAnswerInput sets up the tools and junk, then polls knobs and the submit flag
 * each frame until SubmitAnswer. GameResult, started from RunSubmittingAnswer or its tutorial
 * variant, animates the machine, judges the answer, records it and moves the game on. Both
 * coroutines share currentAnswer1/2, correctAnswer1/2, currentUnit1/2, junkItemUse, randomRotation
 * and tappedSubmit, which EnableTool and the tap handlers also read or set.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

public class GameManager_JunkDifferenceV2 : GameManager_ZapZapMath
{
	/// <summary>
	/// Top-level target for JsonConvert in DeserializeObjectFromJson; all question content is
	/// reached through its data property.
	/// </summary>
	public class JsonResponse_P240 : JsonResponse
	{
		public ResponseData_P240 data { get; set; }
	}

	/// <summary>
	/// questions is the flat list indexed in normal mode, while all_questions groups questions by
	/// difficulty for adaptive mode.
	/// </summary>
	public class ResponseData_P240 : ResponseData
	{
		public List<ResponseQuestion_P240> questions { get; set; }
		public List<ResponseData_P240_Question> all_questions { get; set; }
	}

	/// <summary>
	/// difficulty is kept as text: DeserializeObjectFromJson runs int.Parse on it and GetQuestions
	/// compares it with a level's ToString(), so it must be plain integer text such as "3".
	/// </summary>
	public class ResponseData_P240_Question
	{
		public string difficulty { get; set; }
		public List<ResponseQuestion_P240> questions { get; set; }
	}

	/// <summary>
	/// answer_1 and answer_2 are numeric strings parsed with the invariant culture and rounded with
	/// Mathf.RoundToInt, which rounds halves to even, so "3.5" becomes 4 and "2.5" becomes 2. The
	/// units are matched against "in", "ft", "cm", "phone", "transistor", "frame" and "soda".
	/// </summary>
	public class ResponseQuestion_P240 : ResponseQuestion
	{
		public string question_unit { get; set; }
		public string answer_1 { get; set; }
		public string answer_1_unit { get; set; }
		public string answer_2 { get; set; }
		public string answer_2_unit { get; set; }
	}

	/// <summary>
	/// Set by DeserializeObjectFromJson and read by GetQuestions, GetCurrentQuestion and
	/// GetQuestionResponseData, so it must be filled before any non-tutorial, non-dummy question is
	/// requested.
	/// </summary>
	private JsonResponse_P240 questionData;

	// Measuring tool
	public GameObject[] objectMeasuringTool;
	/// <summary>
	/// These tool arrays are parallel and indexed by tool slot; GameLoopAnswerInput ties slot 0 to
	/// the first answer and slot 1 to the second, and walks every index of objectMeasuringToolIcon,
	/// so each array used there needs at least that many entries.
	/// </summary>
	public UI2DSprite[] objectMeasuringToolSprite;
	public GameObject[] objectMeasuringToolIcon;
	public UILabel[] objectMeasuringToolIconLabel;
	public GameObject[] objectMeasuringToolIconRuler;
	public GameObject[] objectMeasuringToolIconAlt1;
	public GameObject[] objectMeasuringToolIconAlt2;
	public UI2DSprite[] objectMeasuringToolCustom1Sprite;
	public UI2DSprite[] objectMeasuringToolCustom1Shadow1Sprite;
	public UI2DSprite[] objectMeasuringToolCustom1Shadow2Sprite;
	public UI2DSprite[] objectMeasuringToolCustom2Sprite;
	public UI2DSprite[] objectMeasuringToolCustom2Shadow1Sprite;
	public UI2DSprite[] objectMeasuringToolCustom2Shadow2Sprite;
	/// <summary>
	/// Half-extents of the area tools may be dragged in; every frame of the answer loop clamps each
	/// tool's local x to [-x, x] and y to [-y, y].
	/// </summary>
	public Vector2 objectMeasuringToolBorder;
	/// <summary>
	/// Captured once in OnStart and restored at the start of every question; its order matches
	/// objectMeasuringTool.
	/// </summary>
	private List<Vector3> objectMeasuringToolInitialPosition = new List<Vector3>();

	// Junk
	public float spriteMeasureJunkLerpRate = 16f;
	/// <summary>
	/// One entry is chosen per question through junkItemUse, and its width is set from the correct
	/// first answer so measuring it gives that value.
	/// </summary>
	public UI2DSprite[] spriteMeasureJunk;
	/// <summary>
	/// Start, center and submit positions: the junk lerps from start to center while the question
	/// is open, then toward the submit position when the lever is pulled.
	/// </summary>
	public Vector3 spriteMeasureJunkStartPos;
	public Vector3 spriteMeasureJunkCenterPos;
	public Vector3 spriteMeasureJunkSubmitPos;

	// Lever
	public UI2DSprite spriteLeverHandleSubmit;
	public UI2DSprite spriteLeverKnobSubmit;
	public UI2DSprite spriteLeverKnobGlow;
	/// <summary>
	/// LeverAnimation shrinks the handle's y-scale from 1 to the target at this rate per second,
	/// then returns at twice the rate; with 1 and 0.4 that is 0.6 s down and 0.3 s up.
	/// </summary>
	public float spriteLeverSubmitAdjustRate = 1f;
	public float spriteLeverSubmitAdjustTarget = 0.4f;
	/// <summary>
	/// Index 0 drives currentAnswer1 and index 1 drives currentAnswer2; the answer loop reads each
	/// knob's currentAdjustment and moves its draggableBox.
	/// </summary>
	public AnswerKnob_JunkRecycler[] listAnswerKnob;

	// Object shaking
	public GameObject[] objectShakeOnSubmit;
	/// <summary>
	/// Strength is the local offset each bump moves the objects, intensity is how long each half of
	/// a bump is held, and duration is the total submit shake time; passive bumps use half the
	/// strength.
	/// </summary>
	public float objectShakeOnSubmitStrength = 10f;
	public float objectShakeOnSubmitIntensity = 0.04f;
	public float objectShakeOnSubmitDuration = 0.6f;
	public float objectShakePassiveBetweenBumps = 1.3f;
	/// <summary>
	/// True while a question waits for input and cleared at the start of GameResult;
	/// ShakeObjectsPassively only bumps the machine when it is set.
	/// </summary>
	private bool objectShakePassive;

	// Resulting objects
	public GameObject[] spriteResultCorrect;
	/// <summary>
	/// A random entry of spriteResultCorrect is placed here on a correct answer and slides down
	/// from it.
	/// </summary>
	public Vector3 spriteResultSpawnPos;
	public UI2DSprite spriteResultAttention;
	/// <summary>
	/// Speed starts at the initial value and drops by the rate each second until it reaches zero;
	/// with 200 and 150 the part slides about 1.33 s and travels about 133 units (200² / (2 ×
	/// 150)).
	/// </summary>
	public float spriteResultDescendSpeedInitial = 200f;
	public float spriteResultDescendSpeedDecreaseRate = 150f;
	/// <summary>
	/// Shown and restarted on a wrong answer, then hidden again at the end of GameResult in every
	/// mode.
	/// </summary>
	public UI2DSprite[] spriteFailSmoke;

	// Questions
	public UILabel labelCurrentQuestion;
	public GameObject objectCurrentQuestionWindow;

	public UILabel labelCurrentAnswer1;
	public UILabel[] labelCurrentAnswerUnit1;

	public UILabel labelCurrentAnswer2;
	public UILabel[] labelCurrentAnswerUnit2;

	public UI2DSprite spriteScreenCover;
	/// <summary>
	/// Alpha changes by this rate per second, so a full fade at 1.2 takes about 0.83 s.
	/// </summary>
	public float spriteScreenCoverOpacityAdjustRate = 1.2f;

	// Tutorial
	public GameObject[] objectTutorialResult;
	/// <summary>
	/// Used only by GoToNextTutorialStep; the tutorial loop in GameLoopAnswerInput walks
	/// tutorialStepObjectList with its own counter.
	/// </summary>
	private int tutorialIndex = 0;
	public List<GameObject> tutorialStepObjectList = new List<GameObject>();

	// Sound
	public AudioClip clipAnswerChange;
	public AudioClip clipLeverActivate;
	public AudioClip clipJunkDrop;
	public AudioClip clipMachineShake;
	public AudioClip clipProducePart;
	public AudioClip clipMachineBreak;

	// P1
	public GameObject[] objectPremotionHand;
	/// <summary>
	/// Seconds since the last knob change in the current question; it decides when
	/// objectPremotionHand is shown.
	/// </summary>
	private float floatIdleTimer = 0f;

	// P2 and 5
	public CorrectAnswerDisplay panelAnswerDisplay;
	public UILabel labelAnswerDisplayA1;
	public UILabel labelAnswerDisplayA2;
	public UILabel labelAnswerDisplayB1;
	public UILabel labelAnswerDisplayB2;
	public GameObject[] objectAnswerDisplayIconA;
	public GameObject[] objectAnswerDisplayIconB;

	/// <summary>
	/// Indexed directly with GetPlayingDifficultyLevel(), and with fixed indices in the phone and
	/// frame branches at difficulty 5; it scales every ruler, custom tool and junk width together.
	/// </summary>
	public float[] globalPixelPerUnitMultiplier = { 1f, 1f, 1f, 1f, 1f };

	/// <summary>
	/// Pixels for one unit; the junk width is ppu × answer × multiplier, so 3 cm at multiplier 1
	/// gives 150 px, and a ruler's scale is ppu × multiplier / 50, giving 1x for cm, 2.54x for
	/// inches and 30.48x for feet.
	/// </summary>
	public int pixelPerUnitCentimeters = 50;
	public int pixelPerUnitInches = 127;
	public int pixelPerUnitFeet = 1524;

	/// <summary>
	/// Custom object 1 and 3 set the junk width for "phone" and "frame"; all four set the tile
	/// height of the phone, transistor, frame and soda tools.
	/// </summary>
	public int pixelPerUnitCustomObject1 = 50;
	public int pixelPerUnitCustomObject2 = 25;
	public int pixelPerUnitCustomObject3 = 60;
	public int pixelPerUnitCustomObject4 = 20;

	/// <summary>
	/// Raised by TapButtonSubmit and consumed by the answer loop, the tutorial step loop and the
	/// tutorial result waits, each of which clears it before or after use.
	/// </summary>
	private bool tappedSubmit = false;

	// Other temporary variables
	private float randomRotation = 0;
	/// <summary>
	/// The player's dialed values, reset to 0 each question and clamped to 0..102 each frame;
	/// submission needs both to be non-zero.
	/// </summary>
	private int currentAnswer1 = 0;
	private int currentAnswer2 = 0;

	//different difficulties mean different unit1 and unit2
	private string currentUnit1 = string.Empty;
	private string currentUnit2 = string.Empty;

	//difficulty can change result correct, however, correct answer should be solved from questions 
	private int correctAnswer1;
	private int correctAnswer2;

	//Random item per question
	private int junkItemUse;

	/// <summary>
	/// In adaptive mode this also builds a difficulty-to-count map from all_questions; for example
	/// groups "1" with 5 questions and "2" with 8 give {1: 5, 2: 8}. Each difficulty must appear
	/// only once, because Dictionary.Add throws on a repeated key.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P240>(jsonString);
		if (GameSetting.IsAdaptiveLearningMode())
		{
			if (AdaptiveLearningManager.Instance.GetIsOnline()) AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
			Dictionary<int, int> di = new Dictionary<int, int>();
			int newQuestionCount = questionData.data.all_questions.Count;
			for (int i = 0; i < newQuestionCount; i++)
			{
				di.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
			}
			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(di);
		}
	}

	/// <summary>
	/// Linear search that returns the first group whose difficulty text matches, or null when none
	/// does; GetCurrentQuestion indexes the result directly.
	/// </summary>
	private List<ResponseQuestion_P240> GetQuestions(string difficulty)
	{
		int questionCount = questionData.data.all_questions.Count;
		for (int i = 0; i < questionCount; i++)
		{
			if (questionData.data.all_questions[i].difficulty == difficulty)
			{
				return questionData.data.all_questions[i].questions;
			}
		}
		return null;
	}

	/// <summary>
	/// Hands the deserialized payload to the base class.
	/// </summary>
	override protected ResponseData GetQuestionResponseData()
	{
		return questionData.data;
	}

	/// <summary>
	/// Filled by GenerateDummyQuestions and indexed with GetCurrentQuestionIndex() when
	/// useDummyData is set.
	/// </summary>
	private List<ResponseQuestion_P240> dummyQuestionList = new List<ResponseQuestion_P240>();

	/// <summary>
	/// Outside the tutorial, non-dummy play reads from the normal list or from the adaptive group
	/// for the current level; the dummy flag switches to dummyQuestionList. The tutorial, and any
	/// mode that is neither normal nor adaptive, fall through to the fixed question below.
	/// </summary>
	protected ResponseQuestion_P240 GetCurrentQuestion()
	{
		GameStatus gameStatus = GetCurrentGameStatus();
		if (gameStatus != GameStatus.TUTORIAL)
		{
			if (!useDummyData)
			{
				if (GameSetting.IsNormalGameMode())
				{
					return questionData.data.questions[GetCurrentQuestionIndex()];
				}
				else if (GameSetting.IsAdaptiveLearningMode())
				{
					// The numeric level is turned back into text to match the string difficulty
					// keys, and the adaptive manager supplies the index inside that group.
					int difficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
					List<ResponseQuestion_P240> q = GetQuestions(difficultyLevel.ToString());
					int index = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
					return q[index];
				}
			}
			else
			{
				return dummyQuestionList[GetCurrentQuestionIndex()];
			}
		}

		// Fixed tutorial question: phone and transistor units with correct answers 2 and 4, so the
		// tutorial always uses the custom-object tools.
		ResponseQuestion_P240 a = new ResponseQuestion_P240()
		{
			id = "0",
			difficulty = "1",
			question = "Input the lengths of this item!",
			answer = "0",
			answer_1 = "2",
			answer_2 = "4",
			answer_1_unit = "phone",
			answer_2_unit = "transistor"
		};
		return a;
	}

	protected override void OnStart()
	{
		// Puts the scene into its idle state before any question: question window and glow hidden,
		// cover shown, labels blank and all tool sprites off.
		objectCurrentQuestionWindow.SetActive(false);
		spriteScreenCover.gameObject.SetActive(true);
		spriteLeverKnobGlow.gameObject.SetActive(false);
		labelCurrentAnswer1.text = "0";
		labelCurrentAnswer2.text = "0";
		foreach (var item in labelCurrentAnswerUnit1)
		{
			item.text = "-";
		}
		foreach (var item in labelCurrentAnswerUnit2)
		{
			item.text = "-";
		}
		// Positions are recorded here before any dragging; each call appends, so
		// GameLoopAnswerInput's indices stay aligned only if this runs once per instance.
		for (int i = 0; i < objectMeasuringTool.Length; i++)
		{
			objectMeasuringToolInitialPosition.Add(objectMeasuringTool[i].transform.localPosition);
		}
		foreach (var item in objectMeasuringToolIcon)
		{
			item.SetActive(true);
		}
		foreach (var item in objectMeasuringToolIconRuler)
		{
			item.SetActive(false);
		}
		foreach (var item in objectMeasuringToolIconAlt1)
		{
			item.SetActive(false);
		}
		foreach (var item in objectMeasuringToolIconAlt2)
		{
			item.SetActive(false);
		}
		foreach (var item in objectMeasuringToolSprite)
		{
			item.gameObject.SetActive(false);
		}
		foreach (var item in objectMeasuringToolCustom1Sprite)
		{
			item.gameObject.SetActive(false);
		}
		foreach (var item in objectMeasuringToolCustom1Shadow1Sprite)
		{
			item.gameObject.SetActive(false);
		}
		foreach (var item in objectMeasuringToolCustom1Shadow2Sprite)
		{
			item.gameObject.SetActive(false);
		}
		foreach (var item in objectMeasuringToolCustom2Sprite)
		{
			item.gameObject.SetActive(false);
		}
		foreach (var item in objectMeasuringToolCustom2Shadow1Sprite)
		{
			item.gameObject.SetActive(false);
		}
		foreach (var item in objectMeasuringToolCustom2Shadow2Sprite)
		{
			item.gameObject.SetActive(false);
		}
		foreach (var item in spriteMeasureJunk)
		{
			item.gameObject.SetActive(false);
		}
		foreach (var item in objectMeasuringTool)
		{
			// Tools cannot be dragged until GameLoopAnswerInput re-enables these colliders for a
			// question; GameResult disables them again.
			item.GetComponent<BoxCollider2D>().enabled = false;
		}

		// P1 
		if (objectPremotionHand.Length > 0)
		{
			foreach (var item in objectPremotionHand)
			{
				item.SetActive(false);
			}
		}

		// P2 and 5
		if (VoiceOverAssetBundleManager.Instance != null)
		{
			VoiceOverAssetBundleManager.Instance.Initialize();
		}

		// Runs for the object's lifetime, with each bump gated by objectShakePassive.
		StartCoroutine(ShakeObjectsPassively());
	}
	protected override void SetUpGame()
	{
		// In adaptive mode the manager's question-initialized and replay callbacks both start the
		// answer loop through ProceedToPlayingGame.
		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.onQuestionInitialized = ProceedToPlayingGame;
			AdaptiveLearningManager.Instance.onQuestionReplayed = ProceedToPlayingGame;
		}
	}

	protected override void OnJsonDataDeserialized()
	{
		// Background music starts once the question data has been parsed.
		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
	}

	protected override void OnGameStarted()
	{
		// OnGameStarted, ProceedToPlayingGame and RunNextQuestionAnimation each start one
		// answer-loop coroutine; only ProceedToGameTutorial passes true for tutorial steps.
		StartCoroutine(GameLoopAnswerInput());
	}

	protected override void OnGameEnded()
	{
	}

	protected override void InitializeQuestion()
	{
	}

	protected override void ProceedToGameTutorial()
	{
		StartCoroutine(GameLoopAnswerInput(true));
	}

	protected override void ProceedToPlayingGame()
	{
		StartCoroutine(GameLoopAnswerInput());
	}

	protected override void OnAnswerSubmitted()
	{
	}

	protected override void RunSubmittingAnswer()
	{
		// Hands judging and animation to GameResult; the tutorial variant passes true, which skips
		// the score count and progress updates.
		StartCoroutine(GameResult());
	}

	protected override void RunSubmittingAnswerForTutorial()
	{
		StartCoroutine(GameResult(true));
	}

	protected override void RunNextQuestionAnimation()
	{
		StartCoroutine(GameLoopAnswerInput());
	}

	/// <summary>
	/// Appends five identical phone/transistor questions with ids "0" to "4"; a second call would
	/// append five more.
	/// </summary>
	protected override void GenerateDummyQuestions()
	{
		for (int i = 0; i < 5; i++)
		{
			ResponseQuestion_P240 q = new ResponseQuestion_P240();
			q.id = i.ToString();
			q.difficulty = "1";
			q.question = "Solve this equation!";
			q.answer = "1";
			q.answer_1 = "2";
			q.answer_2 = "4";
			q.answer_1_unit = "phone";
			q.answer_2_unit = "transistor";

			dummyQuestionList.Add(q);
			Debug.Log((i + 1).ToString() + ": " + q.question + " | " + q.answer);
		}
	}

	public void TapButtonSubmit()
	{
		// UI callback that only raises the flag; the running coroutine reacts to it on its next
		// frame.
		tappedSubmit = true;
	}

	public void TapIconMeasurement1()
	{
		// Icons 1 to 3 map to tool slots 0 to 2.
		EnableTool(0);
	}

	public void TapIconMeasurement2()
	{
		EnableTool(1);
	}

	public void TapIconMeasurement3()
	{
		EnableTool(2);
	}

	private IEnumerator GameLoopAnswerInput(bool isTutorial = false)
	{
		// Sets up one question and then polls input once per frame until both answers are non-zero
		// and submit is tapped, ending with SubmitAnswer. Setup order matters: units and correct
		// answers are read first because the tool branches and the junk width depend on them.
		ResponseQuestion_P240 _question = GetCurrentQuestion();
		Debug.Log("Question: " + _question.question);
		Debug.Log("Answer: " + _question.answer_1 + " " + _question.answer_1_unit + ", " + _question.answer_2 + " " + _question.answer_2_unit);

		// Used below as the index into globalPixelPerUnitMultiplier and to choose the custom-tool
		// behavior at difficulty 5.
		int difficulty = GetPlayingDifficultyLevel();

		currentAnswer1 = 0;
		currentAnswer2 = 0;

		currentUnit1 = _question.answer_1_unit;
		currentUnit2 = _question.answer_2_unit;
		// Example: answer_1 "3.5" parses to 3.5f and rounds to 4; invariant culture keeps "." as
		// the decimal separator on every device locale.
		correctAnswer1 = Mathf.RoundToInt(float.Parse(_question.answer_1, CultureInfo.InvariantCulture));
		correctAnswer2 = Mathf.RoundToInt(float.Parse(_question.answer_2, CultureInfo.InvariantCulture));
		// The integer overload excludes the upper bound, giving 0 to Length - 1.
		junkItemUse = Random.Range(0, spriteMeasureJunk.Length);

		objectShakePassive = true;

		// The float overload includes both ends, so any angle from 45 to 65 degrees can occur.
		randomRotation = Random.Range(45f, 65f);

		float finalGlobalPPUMultiplier = globalPixelPerUnitMultiplier[difficulty];

		floatIdleTimer = 0f;

		// Bring back tools
		for (int i = 0; i < objectMeasuringTool.Length; i++)
		{
			// Tools dragged during the previous question return to the positions recorded in
			// OnStart.
			objectMeasuringTool[i].transform.localPosition = objectMeasuringToolInitialPosition[i];
		}

		objectCurrentQuestionWindow.SetActive(true);
		labelCurrentQuestion.text = GameSetting.GetLocalizedString(_question.question);
		// Main tool sprites stay hidden until EnableTool, while the custom-tool shadow sprites are
		// switched on for every question.
		foreach (var item in objectMeasuringToolIconRuler)
		{
			item.SetActive(false);
		}
		foreach (var item in objectMeasuringToolIconAlt1)
		{
			item.SetActive(false);
		}
		foreach (var item in objectMeasuringToolIconAlt2)
		{
			item.SetActive(false);
		}
		foreach (var item in objectMeasuringToolSprite)
		{
			item.gameObject.SetActive(false);
		}
		foreach (var item in objectMeasuringToolCustom1Sprite)
		{
			item.gameObject.SetActive(false);
		}
		foreach (var item in objectMeasuringToolCustom1Shadow1Sprite)
		{
			item.gameObject.SetActive(true);
		}
		foreach (var item in objectMeasuringToolCustom1Shadow2Sprite)
		{
			item.gameObject.SetActive(true);
		}
		foreach (var item in objectMeasuringToolCustom2Sprite)
		{
			item.gameObject.SetActive(false);
		}
		foreach (var item in objectMeasuringToolCustom2Shadow1Sprite)
		{
			item.gameObject.SetActive(true);
		}
		foreach (var item in objectMeasuringToolCustom2Shadow2Sprite)
		{
			item.gameObject.SetActive(true);
		}
		// Unit labels default to visible; the phone and frame branches may hide them again.
		labelCurrentAnswerUnit1[0].gameObject.SetActive(true);
		labelCurrentAnswerUnit2[0].gameObject.SetActive(true);

		for (int i = 0; i < objectMeasuringToolIcon.Length; i++)
		{
			// Colliders are enabled and the tool rotation reset before the branch for this slot
			// runs.
			objectMeasuringTool[i].GetComponent<BoxCollider2D>().enabled = true;

			objectMeasuringTool[i].transform.rotation = Quaternion.Euler(Vector3.zero);
			objectMeasuringToolIcon[i].SetActive(true);
			objectMeasuringToolIcon[i].GetComponent<TweenPosition>().enabled = true;
			objectMeasuringToolIcon[i].GetComponent<TweenPosition>().ResetToBeginning();
			objectMeasuringToolIcon[i].GetComponent<TweenPosition>().PlayForward();
			objectMeasuringToolIcon[i].GetComponent<TweenScale>().ResetToBeginning();
			objectMeasuringToolIcon[i].GetComponent<TweenScale>().PlayForward();
			objectMeasuringToolIcon[i].GetComponent<UIWidget>().alpha = 1f;

			// Slot 0 becomes the phone tool. At difficulty 5 it takes multiplier index 5, hides
			// Alt1 entries 2 and 3 and shows the answer unit labels; at other levels it shows
			// those entries and hides the unit labels.
			if (i == 0 && currentUnit1 == "phone")
			{
				if (difficulty == 5)
				{
					finalGlobalPPUMultiplier = globalPixelPerUnitMultiplier[5];
				}
				bool showUnits = false;
				bool enableTransistor = false;
				if (difficulty == 5)
				{
					showUnits = false;
					enableTransistor = true;
				}
				else
				{
					showUnits = true;
					enableTransistor = false;
				}

				foreach (var item in objectMeasuringToolIconAlt1)
				{
					item.SetActive(true);
				}
				objectMeasuringToolIconAlt1[2].SetActive(showUnits);
				objectMeasuringToolIconAlt1[3].SetActive(showUnits);

				var sprite = objectMeasuringToolCustom1Sprite[i];
				// Tile height is ppu × multiplier, and the two shadow tiles sit one height above
				// and below, so 50 × 1 gives 50 px tiles at y = +50 and y = -50.
				int setSpriteSize = Mathf.RoundToInt(pixelPerUnitCustomObject1 * finalGlobalPPUMultiplier);
				objectMeasuringToolCustom1Shadow2Sprite[i].height = setSpriteSize;
				objectMeasuringToolCustom1Shadow1Sprite[i].height = setSpriteSize;
				sprite.height = setSpriteSize;
				objectMeasuringToolCustom1Shadow1Sprite[i].transform.localPosition = Vector3.up * objectMeasuringToolCustom1Shadow1Sprite[i].height;
				objectMeasuringToolCustom1Shadow2Sprite[i].transform.localPosition = Vector3.down * objectMeasuringToolCustom1Shadow2Sprite[i].height;

				// Both icon labels are set in the slot 0 pass.
				objectMeasuringToolIconLabel[0].text = GameSetting.GetLocalizedString("Phone");
				objectMeasuringToolIconLabel[1].text = GameSetting.GetLocalizedString("Transistor");
				labelCurrentAnswerUnit1[0].gameObject.SetActive(enableTransistor);
				labelCurrentAnswerUnit2[0].gameObject.SetActive(enableTransistor);
			}

			else if (i == 1 && currentUnit2 == "transistor")
			{
				var sprite = objectMeasuringToolCustom1Sprite[i];
				int setSpriteSize = Mathf.RoundToInt(pixelPerUnitCustomObject2 * finalGlobalPPUMultiplier);
				objectMeasuringToolCustom1Shadow2Sprite[i].height = setSpriteSize;
				objectMeasuringToolCustom1Shadow1Sprite[i].height = setSpriteSize;
				sprite.height = setSpriteSize;
				objectMeasuringToolCustom1Shadow1Sprite[i].transform.localPosition = Vector3.up * objectMeasuringToolCustom1Shadow1Sprite[i].height;
				objectMeasuringToolCustom1Shadow2Sprite[i].transform.localPosition = Vector3.down * objectMeasuringToolCustom1Shadow2Sprite[i].height;
			}

			else if (i == 0 && currentUnit1 == "frame")
			{
				if (difficulty == 5)
				{
					finalGlobalPPUMultiplier = globalPixelPerUnitMultiplier[6];
				}
				bool showUnits = false;
				bool enableTransistor = false;
				if (difficulty == 5)
				{
					showUnits = false;
					enableTransistor = true;
				}
				else
				{
					showUnits = true;
					enableTransistor = false;
				}

				foreach (var item in objectMeasuringToolIconAlt2)
				{
					item.SetActive(true);
				}
				objectMeasuringToolIconAlt2[2].SetActive(showUnits);
				objectMeasuringToolIconAlt2[3].SetActive(showUnits);

				var sprite = objectMeasuringToolCustom2Sprite[i];
				int setSpriteSize = Mathf.RoundToInt(pixelPerUnitCustomObject3 * finalGlobalPPUMultiplier);
				objectMeasuringToolCustom2Shadow2Sprite[i].height = setSpriteSize;
				objectMeasuringToolCustom2Shadow1Sprite[i].height = setSpriteSize;
				sprite.height = setSpriteSize;
				objectMeasuringToolCustom2Shadow1Sprite[i].transform.localPosition = Vector3.up * objectMeasuringToolCustom2Shadow1Sprite[i].height;
				objectMeasuringToolCustom2Shadow2Sprite[i].transform.localPosition = Vector3.down * objectMeasuringToolCustom2Shadow2Sprite[i].height;

				objectMeasuringToolIconLabel[0].text = GameSetting.GetLocalizedString("Frame");
				objectMeasuringToolIconLabel[1].text = GameSetting.GetLocalizedString("Soda");
				labelCurrentAnswerUnit1[0].gameObject.SetActive(enableTransistor);
				labelCurrentAnswerUnit2[0].gameObject.SetActive(enableTransistor);
			}

			else if (i == 1 && currentUnit2 == "soda")
			{
				var sprite = objectMeasuringToolCustom2Sprite[i];
				int setSpriteSize = Mathf.RoundToInt(pixelPerUnitCustomObject4 * finalGlobalPPUMultiplier);
				objectMeasuringToolCustom2Shadow2Sprite[i].height = setSpriteSize;
				objectMeasuringToolCustom2Shadow1Sprite[i].height = setSpriteSize;
				sprite.height = setSpriteSize;
				objectMeasuringToolCustom2Shadow1Sprite[i].transform.localPosition = Vector3.up * objectMeasuringToolCustom2Shadow1Sprite[i].height;
				objectMeasuringToolCustom2Shadow2Sprite[i].transform.localPosition = Vector3.down * objectMeasuringToolCustom2Shadow2Sprite[i].height;
			}
			else
			{
				// Any slot not handled above becomes a ruler for its own answer's unit; all ruler
				// icons are shown and all icon labels are set to "Ruler". A unit other than in, ft
				// or cm leaves the scale at 0.
				foreach (var item in objectMeasuringToolIconRuler)
				{
					item.SetActive(true);
				}
				foreach (var item in objectMeasuringToolIconLabel)
				{
					item.text = GameSetting.GetLocalizedString("Ruler");
				}

				string usedUnit = string.Empty;
				if (i == 0)
				{
					usedUnit = currentUnit1;
				}
				else
				{
					usedUnit = currentUnit2;
				}

				float usedScale = 0;
				switch (usedUnit)
				{
					case "in": usedScale = 1 * (float)pixelPerUnitInches * finalGlobalPPUMultiplier / 50f; break;
					case "ft": usedScale = 1 * (float)pixelPerUnitFeet * finalGlobalPPUMultiplier / 50f; break;
					case "cm": usedScale = 1 * (float)pixelPerUnitCentimeters * finalGlobalPPUMultiplier / 50f; break;
				}
				objectMeasuringToolSprite[i].transform.localScale = Vector3.one * usedScale;
				Debug.Log(usedUnit + " ruler scale: " + usedScale + "x");
			}
		}

		foreach (var item in spriteMeasureJunk)
		{
			// Every junk sprite goes back to the start position, but only the chosen one is
			// activated, so the flight toward the center begins from there.
			item.transform.localPosition = spriteMeasureJunkStartPos;
		}
		spriteMeasureJunk[junkItemUse].gameObject.SetActive(true);
		spriteMeasureJunk[junkItemUse].transform.rotation = Quaternion.Euler(0, 0, randomRotation);

		int objWidth = 0;
		// Only the first answer sets the width. For example, 4 in at multiplier 1 gives 127 × 4 =
		// 508 px and phone 2 gives 100 px. Physical units show the raw unit text, custom units use
		// a pluralized localized key such as "phone" + "s", and any other first unit leaves the
		// width at 0.
		switch (currentUnit1)
		{
			case "in":
				objWidth = Mathf.RoundToInt(pixelPerUnitInches * correctAnswer1 * finalGlobalPPUMultiplier);
				foreach (var item in labelCurrentAnswerUnit1)
				{
					item.text = currentUnit1;
				}
				foreach (var item in labelCurrentAnswerUnit2)
				{
					item.text = currentUnit2;
				}
				break;
			case "ft":
				objWidth = Mathf.RoundToInt(pixelPerUnitFeet * correctAnswer1 * finalGlobalPPUMultiplier);
				foreach (var item in labelCurrentAnswerUnit1)
				{
					item.text = currentUnit1;
				}
				foreach (var item in labelCurrentAnswerUnit2)
				{
					item.text = currentUnit2;
				}
				break;
			case "cm":
				objWidth = Mathf.RoundToInt(pixelPerUnitCentimeters * correctAnswer1 * finalGlobalPPUMultiplier);
				foreach (var item in labelCurrentAnswerUnit1)
				{
					item.text = currentUnit1;
				}
				foreach (var item in labelCurrentAnswerUnit2)
				{
					item.text = currentUnit2;
				}
				break;
			case "phone":
				objWidth = Mathf.RoundToInt(pixelPerUnitCustomObject1 * correctAnswer1 * finalGlobalPPUMultiplier);
				foreach (var item in labelCurrentAnswerUnit1)
				{
					item.text = GameSetting.GetLocalizedString(currentUnit1 + "s");
				}
				foreach (var item in labelCurrentAnswerUnit2)
				{
					item.text = GameSetting.GetLocalizedString(currentUnit2 + "s");
				}
				break;
			case "frame":
				objWidth = Mathf.RoundToInt(pixelPerUnitCustomObject3 * correctAnswer1 * finalGlobalPPUMultiplier);
				foreach (var item in labelCurrentAnswerUnit1)
				{
					item.text = GameSetting.GetLocalizedString(currentUnit1 + "s");
				}
				foreach (var item in labelCurrentAnswerUnit2)
				{
					item.text = GameSetting.GetLocalizedString(currentUnit2 + "s");
				}
				break;
		}
		spriteMeasureJunk[junkItemUse].width = objWidth;

		// Clears the previous result and the knobs so a new question starts from neutral, then
		// fades the cover out while play begins.
		foreach (var item in spriteResultCorrect)
		{
			item.SetActive(false);
		}
		foreach (var item in listAnswerKnob)
		{
			item.Reset();
		}
		StartCoroutine(ScreenCoverFadeOut());

		// Clears any tap left from the result screen so it does not count as a submit.
		tappedSubmit = false;

		if (isTutorial)
		{
			// Each tutorial step object stays up until submit is tapped, and the junk keeps flying
			// toward the center meanwhile; the dial loop only starts after the last step.
			for (int i = 0; i < tutorialStepObjectList.Count; i++)
			{
				tappedSubmit = false;
				tutorialStepObjectList[i].SetActive(true);
				while (!tappedSubmit)
				{
					// Flying animation for junk item
					spriteMeasureJunk[junkItemUse].transform.localPosition = Vector3.Lerp(spriteMeasureJunk[junkItemUse].transform.localPosition, spriteMeasureJunkCenterPos, spriteMeasureJunkLerpRate * Time.deltaTime);

					yield return null;
				}
				tutorialStepObjectList[i].SetActive(false);
			}
		}

		if (GameSetting.IsAdaptiveLearningMode())
		{
			// Tells the adaptive manager the question is visible and answerable.
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}

		// Per-frame input loop: it updates the labels, handles submit, applies knob steps, clamps
		// values and tools, updates the lever glow and the idle hand.
		while (true)
		{
			labelCurrentAnswer1.text = currentAnswer1.ToString();
			labelCurrentAnswer2.text = currentAnswer2.ToString();

			if (tappedSubmit)
			{
				tappedSubmit = false;
				// A submit with either answer at 0 is dropped, and the flag is still cleared so
				// the tap is not remembered.
				if (currentAnswer1 != 0 && currentAnswer2 != 0) break;
			}

			// When currentAdjustment passes -1 or 1, the answer changes by one and the knob's
			// draggableBox is moved back by dragRequirementToSwitch against the drag direction.
			// Negative values decrement and positive values increment, and each step plays a click
			// and resets the idle timer.
			if (listAnswerKnob[0].currentAdjustment < -1)
			{
				listAnswerKnob[0].draggableBox.transform.localPosition += Vector3.right * listAnswerKnob[0].dragRequirementToSwitch;
				GetSoundManager().PlaySoundEffect(clipAnswerChange);
				currentAnswer1--;
				floatIdleTimer = 0f;
			}

			if (listAnswerKnob[0].currentAdjustment > 1)
			{
				listAnswerKnob[0].draggableBox.transform.localPosition += Vector3.left * listAnswerKnob[0].dragRequirementToSwitch;
				GetSoundManager().PlaySoundEffect(clipAnswerChange);
				currentAnswer1++;
				floatIdleTimer = 0f;
			}

			if (listAnswerKnob[1].currentAdjustment < -1)
			{
				listAnswerKnob[1].draggableBox.transform.localPosition += Vector3.right * listAnswerKnob[1].dragRequirementToSwitch;
				GetSoundManager().PlaySoundEffect(clipAnswerChange);
				currentAnswer2--;
				floatIdleTimer = 0f;
			}

			if (listAnswerKnob[1].currentAdjustment > 1)
			{
				listAnswerKnob[1].draggableBox.transform.localPosition += Vector3.left * listAnswerKnob[1].dragRequirementToSwitch;
				GetSoundManager().PlaySoundEffect(clipAnswerChange);
				currentAnswer2++;
				floatIdleTimer = 0f;
			}

			// Applied after the knob steps, so dialing below 0 or above 102 still plays the sound
			// but the value stays in range.
			currentAnswer1 = Mathf.Clamp(currentAnswer1, 0, 102);
			currentAnswer2 = Mathf.Clamp(currentAnswer2, 0, 102);

			// Flying animation for junk item
			spriteMeasureJunk[junkItemUse].transform.localPosition = Vector3.Lerp(spriteMeasureJunk[junkItemUse].transform.localPosition, spriteMeasureJunkCenterPos, spriteMeasureJunkLerpRate * Time.deltaTime);

			// Measuring tool's movement limit
			foreach (var item in objectMeasuringTool)
			{
				// Keeps every dragged tool inside the border rectangle each frame, whatever the
				// drag input does.
				Vector3 tempLocalPos = item.transform.localPosition;
				tempLocalPos.x = Mathf.Clamp(tempLocalPos.x, -objectMeasuringToolBorder.x, objectMeasuringToolBorder.x);
				tempLocalPos.y = Mathf.Clamp(tempLocalPos.y, -objectMeasuringToolBorder.y, objectMeasuringToolBorder.y);
				item.transform.localPosition = tempLocalPos;
			}

			// The glow mirrors the submit rule: it is lit only when both answers are non-zero.
			if (currentAnswer1 != 0 && currentAnswer2 != 0)
			{
				spriteLeverKnobGlow.gameObject.SetActive(true);
			}
			else
			{
				spriteLeverKnobGlow.gameObject.SetActive(false);
			}

			// P1 question idle timer
			if (objectPremotionHand.Length > 0)
			{
				// The hand appears after 5 s without a knob change at difficulty 1, or after 10 s
				// at any level; dragging tools does not reset the timer.
				floatIdleTimer += Time.deltaTime;
				foreach (var item in objectPremotionHand)
				{
					item.SetActive(
						(difficulty == 1 && floatIdleTimer > 5f) || floatIdleTimer > 10f
						);
				}
			}

			yield return null;
		}

		// P1 turn off hand for good
		if (objectPremotionHand.Length > 0)
		{
			foreach (var item in objectPremotionHand)
			{
				item.SetActive(false);
			}
		}

		// Reached only by breaking out of the loop, after the hand has been hidden.
		SubmitAnswer();
	}

	private IEnumerator GameResult(bool isTutorial = false)
	{
		// Plays the submit sequence (lever, junk drop, shake, verdict), then records the answer
		// and decides what follows. The verdict is taken from values fixed at submit time.
		JsonAnswer userAnswer = new JsonAnswer();
		ResponseQuestion_P240 _question = GetCurrentQuestion();

		// Both dialed values must equal the rounded correct answers; one correct value is still a
		// wrong answer.
		bool isAnswerCorrect = currentAnswer1 == correctAnswer1 && currentAnswer2 == correctAnswer2;

		objectShakePassive = false;

		objectCurrentQuestionWindow.SetActive(false);
		foreach (var item in objectMeasuringTool)
		{
			item.GetComponent<BoxCollider2D>().enabled = false;
		}
		// Only active icons left of x = 0 tween back by playing their position tween in reverse.
		foreach (var item in objectMeasuringToolIcon)
		{
			if (item.activeSelf)
			{
				if (item.transform.localPosition.x < 0)
				{
					item.GetComponent<TweenPosition>().PlayReverse();
				}
			}
		}
		foreach (var item in objectMeasuringToolSprite)
		{
			item.gameObject.SetActive(false);
		}
		foreach (var item in objectMeasuringToolCustom1Sprite)
		{
			item.gameObject.SetActive(false);
		}
		foreach (var item in objectMeasuringToolCustom2Sprite)
		{
			item.gameObject.SetActive(false);
		}

		// The lever animates alongside the rest of the sequence, and the junk drop starts after a
		// 0.4 s pause.
		StartCoroutine(LeverAnimation());

		spriteLeverKnobGlow.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.4f);

		// Bring the junk item down
		GetSoundManager().PlaySoundEffect(clipJunkDrop);
		{
			// The junk lerps toward the submit position for 0.8 s and is then hidden rather than
			// snapped into place.
			float adjustTimer = 0f;
			while (adjustTimer < 0.8f)
			{
				spriteMeasureJunk[junkItemUse].transform.localPosition = Vector3.Lerp(spriteMeasureJunk[junkItemUse].transform.localPosition, spriteMeasureJunkSubmitPos, Time.deltaTime * spriteMeasureJunkLerpRate);
				yield return null;
				adjustTimer += Time.deltaTime;
			}
		}
		spriteMeasureJunk[junkItemUse].gameObject.SetActive(false);

		// Shake object when junk is put forward
		StartCoroutine(ShakeObjects());
		{
			// Wait for shaking to end
			float adjustTimer = 0f;
			// Waits 1 s plus the shake duration (1.6 s with the defaults), which outlasts
			// ShakeObjects so the verdict starts after the machine settles.
			while (adjustTimer < 1f + objectShakeOnSubmitDuration)
			{
				yield return null;
				adjustTimer += Time.deltaTime;
			}
		}

		// Verdict
		if (isAnswerCorrect)
		{
			GetSoundManager().PlaySoundEffect(clipProducePart);

			spriteResultAttention.GetComponent<TweenScale>().ResetToBeginning();
			spriteResultAttention.GetComponent<TweenScale>().PlayForward();
			spriteResultAttention.GetComponent<TweenAlpha>().ResetToBeginning();
			spriteResultAttention.GetComponent<TweenAlpha>().PlayForward();

			// A random part is placed at the spawn position and slides down until its speed runs
			// out.
			int correctItem = Random.Range(0, spriteResultCorrect.Length);

			var spawnObject = spriteResultCorrect[correctItem];
			spawnObject.SetActive(true);
			spawnObject.transform.localPosition = spriteResultSpawnPos;
			{
				float speed = spriteResultDescendSpeedInitial;
				while (speed > 0)
				{
					spawnObject.transform.localPosition += Vector3.down * speed * Time.deltaTime;
					yield return null;
					speed -= spriteResultDescendSpeedDecreaseRate * Time.deltaTime;
				}
			}
		}
		else
		{
			// On a wrong answer the smoke tweens restart and the sequence holds for 1.4 s.
			GetSoundManager().PlaySoundEffect(clipMachineBreak);

			foreach (var item in spriteFailSmoke)
			{
				item.gameObject.SetActive(true);
				item.GetComponent<TweenAlpha>().ResetToBeginning();
				item.GetComponent<TweenPosition>().ResetToBeginning();
			}

			yield return new WaitForSeconds(1.4f);
		}

		// If normal game mode
		if (GameSetting.IsNormalGameMode())
		{
			if (isAnswerCorrect)
			{
				GetSoundManager().PlaySoundEffect(winningSoundClip);
				// The tutorial does not add to the correct count; the score label shows count ×
				// 1000, so 3 correct shows "3000".
				if (!isTutorial) IncreaseUserCorrectCount();
				userAnswer.correct = "1";

				ShowCorrect();

				UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = (GetUserCorrectCount() * 1000).ToString();
				yield return new WaitForSeconds(1f);
				StartCoroutine(ScreenCoverFadeIn());
				yield return new WaitForSeconds(1f);

				if (!isTutorial)
				{
					UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
				}
				else
				{
					// Tutorial result panels use index 0 for correct and index 1 for wrong, and
					// each stays until submit is tapped again.
					objectTutorialResult[0].SetActive(true);
					tappedSubmit = false;
					yield return new WaitUntil(() => tappedSubmit == true);
					objectTutorialResult[0].SetActive(false);
				}
			}
			else
			{
				GetSoundManager().PlaySoundEffect(losingSoundClip);

				userAnswer.correct = "0";

				ShowWrong();

				yield return new WaitForSeconds(1f);
				StartCoroutine(ScreenCoverFadeIn());
				yield return new WaitForSeconds(1f);

				if (!isTutorial)
				{
					UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
				}
				else
				{
					objectTutorialResult[1].SetActive(true);
					tappedSubmit = false;
					yield return new WaitUntil(() => tappedSubmit == true);
					objectTutorialResult[1].SetActive(false);
				}
			}

			yield return null;

			if (!isTutorial)
			{
				// Recorded answer text joins both values and units, for example "3 cm + 5 in".
				userAnswer.question_id = _question.id;
				userAnswer.answer = currentAnswer1.ToString() + " " + currentUnit1 + " + " + currentAnswer2.ToString() + " " + currentUnit2;
				AddUserAnswerIntoList(userAnswer);

				// In accuracy mode, one wrong answer resets the correct count and ends the game.
				// Otherwise play moves on to the next question.
				if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
				{
					ResetUserCorrectCount();
					EndGame();
				}
				else
				{
					NextQuestion();
				}
			}
			else if (isAnswerCorrect)
			{
				// A correct tutorial answer starts the real game; a wrong one resets tutorialIndex
				// and replays the tutorial question.
				StartGame();
			}
			else
			{
				tutorialIndex = 0;
				ProceedToGameTutorial();
			}
		}

		// If adaptive learning mode
		else if (GameSetting.IsAdaptiveLearningMode())
		{
			// Adaptive mode starts the cover fade at once and counts correct answers without a
			// tutorial check.
			StartCoroutine(ScreenCoverFadeIn());

			if (isAnswerCorrect)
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



				// The correct values are parsed and rounded exactly as correctAnswer1 and
				// correctAnswer2 were. Unit texts show only above difficulty 2, icon A only at
				// difficulty 1 and icon B only at difficulty 2.
				labelAnswerDisplayA2.text = Mathf.RoundToInt(float.Parse(_question.answer_1, CultureInfo.InvariantCulture)).ToString();
				labelAnswerDisplayB2.text = Mathf.RoundToInt(float.Parse(_question.answer_2, CultureInfo.InvariantCulture)).ToString();
				labelAnswerDisplayA1.gameObject.SetActive(GetPlayingDifficultyLevel() > 2);
				labelAnswerDisplayB1.gameObject.SetActive(GetPlayingDifficultyLevel() > 2);
				labelAnswerDisplayA1.text = _question.answer_1_unit;
				labelAnswerDisplayB1.text = _question.answer_2_unit;

				foreach (var item in objectAnswerDisplayIconA)
				{
					item.SetActive(GetPlayingDifficultyLevel() == 1);
				}
				foreach (var item in objectAnswerDisplayIconB)
				{
					item.SetActive(GetPlayingDifficultyLevel() == 2);
				}

				// Showing the correct result
				yield return new WaitForSeconds(1.5f);
				// The correct-answer panel appears 1.5 s after the verdict, stays 3 s and gets 0.5
				// s to leave.
				panelAnswerDisplay.PlayCorrectPanelIn();
				yield return new WaitForSeconds(3f);
				panelAnswerDisplay.PlayCorrectPanelOut();       // Pops out
				yield return new WaitForSeconds(0.5f);
			}
			// Waits at least one frame, then until the adaptive feedback animation has finished,
			// before reporting progress.
			do
			{
				yield return null;
			} while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
			userAnswer.question_id = _question.id;
			userAnswer.answer = currentAnswer1.ToString() + " " + currentUnit1 + " + " + currentAnswer2.ToString() + " " + currentUnit2;
			UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
		}

		// Smoke is cleared in both modes so the next question starts without it.
		foreach (var item in spriteFailSmoke)
		{
			item.gameObject.SetActive(false);
		}
	}

	private IEnumerator LeverAnimation()
	{
		yield return null;
		// Lowers the lever handle by scaling it down in y and keeps the knob at the handle's
		// scaled top, then raises it at double speed.
		GetSoundManager().PlaySoundEffect(clipLeverActivate);
		{
			float i = 1f;
			while (i > spriteLeverSubmitAdjustTarget)
			{
				spriteLeverHandleSubmit.transform.localScale = new Vector3(1, i, 1);
				spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height * i;
				yield return null;
				i -= spriteLeverSubmitAdjustRate * Time.deltaTime;
			}
		}
		{
			float i = spriteLeverSubmitAdjustTarget;
			while (i < 1f)
			{
				spriteLeverHandleSubmit.transform.localScale = new Vector3(1, i, 1);
				spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height * i;
				yield return null;
				i += spriteLeverSubmitAdjustRate * Time.deltaTime * 2;
			}
		}
		// The loops stop slightly past their limits, so the knob and handle are snapped back to
		// the exact rest pose.
		spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height;
		spriteLeverHandleSubmit.transform.localScale = Vector3.one;
	}

	private IEnumerator ShakeObjects()
	{
		yield return null;
		// Alternates the objects down and up by the strength, holding each half for at least the
		// intensity time, until the frame time summed in shakeTime reaches the duration. With 0.6
		// and 0.04 that is about eight cycles. Every down move is undone before the duration is
		// checked, so the objects end where they started.
		GetSoundManager().PlaySoundEffect(clipMachineShake);

		float shakeTime = 0f;
		while (shakeTime < objectShakeOnSubmitDuration)
		{
			foreach (var item in objectShakeOnSubmit)
			{
				item.transform.localPosition += Vector3.down * objectShakeOnSubmitStrength;
			}
			{
				float i = 0;
				while (i < objectShakeOnSubmitIntensity)
				{
					shakeTime += Time.deltaTime;
					yield return null;
					i += Time.deltaTime;
				}
			}
			foreach (var item in objectShakeOnSubmit)
			{
				item.transform.localPosition += Vector3.up * objectShakeOnSubmitStrength;
			}
			{
				float i = 0;
				while (i < objectShakeOnSubmitIntensity)
				{
					shakeTime += Time.deltaTime;
					yield return null;
					i += Time.deltaTime;
				}
			}
		}
	}

	private IEnumerator ShakeObjectsPassively()
	{
		// Every objectShakePassiveBetweenBumps seconds, if the flag is set, the objects move down
		// by half the strength and back after 1.2 × intensity. The flag is read only at the start
		// of a bump, so a started bump always returns the objects.
		yield return null;
		while (true)
		{
			yield return new WaitForSeconds(objectShakePassiveBetweenBumps);
			if (objectShakePassive)
			{
				foreach (var item in objectShakeOnSubmit)
				{
					item.transform.localPosition += Vector3.down * 0.5f * objectShakeOnSubmitStrength;
				}
				yield return new WaitForSeconds(objectShakeOnSubmitIntensity * 1.2f);
				foreach (var item in objectShakeOnSubmit)
				{
					item.transform.localPosition += Vector3.up * 0.5f * objectShakeOnSubmitStrength;
				}
			}
		}
	}

	// Enable measurement objects
	private void EnableTool(int i)
	{
		// Hides the icon and shows one tool for the slot. Difficulty 1 uses the phone-style
		// sprite, difficulty 2 the frame-style sprite, difficulty 5 picks by the first unit, and
		// all other levels use the ruler. Custom tools are turned to randomRotation - 90 and
		// rulers to randomRotation, matching the junk's angle.
		objectMeasuringToolIcon[i].GetComponent<UIWidget>().alpha = 0f;
		switch (GetPlayingDifficultyLevel())
		{
			case 1:
				objectMeasuringTool[i].transform.rotation = Quaternion.Euler(0, 0, randomRotation - 90);
				objectMeasuringToolCustom1Sprite[i].gameObject.SetActive(true);
				break;
			case 2:
				objectMeasuringTool[i].transform.rotation = Quaternion.Euler(0, 0, randomRotation - 90);
				objectMeasuringToolCustom2Sprite[i].gameObject.SetActive(true);
				break;
			case 5:
				if (currentUnit1 == "frame")
				{
					objectMeasuringTool[i].transform.rotation = Quaternion.Euler(0, 0, randomRotation - 90);
					objectMeasuringToolCustom2Sprite[i].gameObject.SetActive(true);
				}
				else if (currentUnit1 == "phone")
				{
					objectMeasuringTool[i].transform.rotation = Quaternion.Euler(0, 0, randomRotation - 90);
					objectMeasuringToolCustom1Sprite[i].gameObject.SetActive(true);
				}
				else
				{
					// At difficulty 5 with a physical unit, the ruler path in the default case is
					// used.
					goto default;
				}
				break;
			default:
				objectMeasuringTool[i].transform.rotation = Quaternion.Euler(0, 0, randomRotation);
				objectMeasuringToolSprite[i].gameObject.SetActive(true);
				break;
		}
	}

	private IEnumerator ScreenCoverFadeIn()
	{
		StopCoroutine(ScreenCoverFadeOut());
		yield return null;
		spriteScreenCover.gameObject.SetActive(true);
		Color tempColor = spriteScreenCover.color;
		{
			float i = 0f;
			while (i < 1f)
			{
				tempColor.a = i;
				spriteScreenCover.color = tempColor;
				yield return null;
				i += spriteScreenCoverOpacityAdjustRate * Time.deltaTime;
			}
		}
		tempColor.a = 1f;
		spriteScreenCover.color = tempColor;
	}

	private IEnumerator ScreenCoverFadeOut()
	{
		StopCoroutine(ScreenCoverFadeIn());
		yield return null;

		Color tempColor = spriteScreenCover.color;
		{
			float i = 1;
			while (i > 0f)
			{
				tempColor.a = i;
				spriteScreenCover.color = tempColor;
				yield return null;
				i -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime;
			}
		}

		spriteScreenCover.gameObject.SetActive(false);
	}

	public void GoToNextTutorialStep()
	{
		// Hides every step, shows the one at tutorialIndex when it is in range, then advances the
		// index during the tutorial or resets it to 0 otherwise. For example, index 0 shows step 0
		// and moves on to 1.
		foreach (var item in tutorialStepObjectList)
		{
			item.SetActive(false);
		}
		if (tutorialIndex < tutorialStepObjectList.Count)
		{
			tutorialStepObjectList[tutorialIndex].SetActive(true);
		}
		if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
			tutorialIndex++;
		else
			tutorialIndex = 0;
	}
}
