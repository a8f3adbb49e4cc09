/*
 * Runs a length-conversion round: a length is shown in one unit, the player turns four digit knobs
 * to give it in another unit, and pulls a lever to have it graded. Questions come from
 * deserialized JSON, chosen by mode from the flat list, the adaptive difficulty buckets, a dummy
 * list, or a fixed tutorial sample. GameLoopAnswerInput updates the digits every frame until a
 * non-zero submit and then calls SubmitAnswer. The RunSubmittingAnswer overrides start GameResult,
 * which animates, grades the digits left in currentAnswer1-4, reports the result and moves on.
 * Update and a background shake loop read flags that these coroutines set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager_JunkConverterV2 : GameManager_ZapZapMath
{
	/// <summary>
	/// Root of the deserialized JSON; data holds both the flat list read in normal mode and the
	/// per-difficulty buckets read in adaptive mode.
	/// </summary>
	public class JsonResponse_P230 : JsonResponse
	{
		public ResponseData_P230 data { get; set; }
	}
	public class ResponseData_P230 : ResponseData
	{
		/// <summary>
		/// Read by GetCurrentQuestion through GetCurrentQuestionIndex in normal mode.
		/// </summary>
		public List<ResponseQuestion_P230> questions { get; set; }

		/// <summary>
		/// One bucket per difficulty level, searched by GetQuestions and counted in
		/// DeserializeObjectFromJson.
		/// </summary>
		public List<ResponseData_P230_Question> all_questions { get; set; }
	}

	public class ResponseData_P230_Question
	{
		/// <summary>
		/// Kept as a string; it goes through int.Parse when counting and is matched against the
		/// adaptive level's ToString when looking up.
		/// </summary>
		public string difficulty { get; set; }

		public List<ResponseQuestion_P230> questions { get; set; }
	}
	public class ResponseQuestion_P230 : ResponseQuestion
	{
		/// <summary>
		/// One of "ft", "in", "m" or "cm" in the switches below; it picks the shown value, the
		/// digit layout, the wrap range of the knobs and the grading formula.
		/// </summary>
		public string question_unit { get; set; }
		public string answer_1 { get; set; }
		public string answer_1_unit { get; set; }
		/// <summary>
		/// The second part of the answer, such as inches after feet. Grading compares it against a
		/// submitted second part, and that part stays 0 for every unit but "in".
		/// </summary>
		public string answer_2 { get; set; }
		public string answer_2_unit { get; set; }
	}
	/// <summary>
	/// Set once by DeserializeObjectFromJson; every question lookup except the dummy and tutorial
	/// paths reads it.
	/// </summary>
	private JsonResponse_P230 questionData;
	/// <summary>
	/// Filled by GenerateDummyQuestions and indexed in place of questionData when useDummyData is
	/// set.
	/// </summary>
	private List<ResponseQuestion_P230> dummyQuestionList = new List<ResponseQuestion_P230>();

	#region Display
	public Sprite[] listSpriteJunk;
	public UI2DSprite spriteMeasureJunk;
	public Vector3 spriteMeasureJunkPositionInitial;
	/// <summary>
	/// Offset along which the junk sways, scaled by sin(0.6 * time) in the input loop around
	/// spriteMeasureJunkPositionInitial.
	/// </summary>
	public Vector3 spriteMeasureJunkPositionFloatTo;
	/// <summary>
	/// The knobs are in the same order as labelCurrentValue and currentAnswer1-4; the loop indexes
	/// 0 to 3 directly, so at least four are needed.
	/// </summary>
	public AnswerKnob_JunkRecycler[] listAnswerKnob;
	public UI2DSprite spriteLeverHandleSubmit;
	public UI2DSprite spriteLeverKnobSubmit;
	public UI2DSprite spriteLeverKnobGlow;
	/// <summary>
	/// Each second the handle's y scale falls from 1 to spriteLeverSubmitAdjustTarget at this rate,
	/// and it climbs back at twice the rate; with 1 and 0.4 that takes 0.6 s down and 0.3 s up.
	/// </summary>
	public float spriteLeverSubmitAdjustRate = 1f;
	public float spriteLeverSubmitAdjustTarget = 0.4f;
	public GameObject[] objectShakeOnSubmit;
	public float objectShakeOnSubmitStrength = 10f;
	/// <summary>
	/// The time in seconds that each half of a bump holds, in ShakeObjects and, times 1.2, in the
	/// passive bump.
	/// </summary>
	public float objectShakeOnSubmitIntensity = 0.04f;
	public float objectShakeOnSubmitDuration = 0.6f;
	/// <summary>
	/// Set while a question is open; ShakeObjectsPassively bumps only while it is set, and
	/// GameResult clears it on submit.
	/// </summary>
	private bool objectShakePassive;
	public float objectShakePassiveBetweenBumps = 1.3f;

	public GameObject[] spriteResultCorrect;
	public Vector3 spriteResultSpawnPos;
	public UI2DSprite spriteResultAttention;

	/// <summary>
	/// With 4 flashes and 0.3 s, the wrong-answer flashing lasts 4 × 0.6 = 2.4 s and ends on red.
	/// </summary>
	public int flashesQuantity = 4;
	public float flashesDelayPeriod = 0.3f;
	public UI2DSprite[] spriteFailSmoke;
	public float spriteResultDescendSpeedInitial = 200f;

	/// <summary>
	/// The prize's fall speed drops by this much each second; starting at 200 it stops after about
	/// 1.33 s, having fallen about 133 units.
	/// </summary>
	public float spriteResultDescendSpeedDecreaseRate = 150f;
	public UILabel labelCurrentQuestion;
	public GameObject objectCurrentQuestionWindow;
	/// <summary>
	/// Captured in OnStart; Update uses its x as the right-hand limit of the slide.
	/// </summary>
	private Vector3 objectCurrentQuestionWindowInitialPos;
	public float objectCurrentQuestionWindowHidePositionX = -1400f;
	public float objectCurrentQuestionWindowMoveSpeed = 2500f;
	/// <summary>
	/// Read each frame by Update: true slides the window right to its resting x, false slides it
	/// left to objectCurrentQuestionWindowHidePositionX.
	/// </summary>
	private bool showObjectQuestionWindow;

	public UILabel[] labelCurrentValue;
	/// <summary>
	/// One group per unit, in the order ft, in, m, cm, as the switch in GameLoopAnswerInput indexes
	/// them.
	/// </summary>
	public GameObject[] groupUnitDisplay;
	public UI2DSprite spriteScreenCover;
	/// <summary>
	/// Alpha changes by this much per second, so a full fade at 1.2 takes about 0.83 s.
	/// </summary>
	public float spriteScreenCoverOpacityAdjustRate = 1.2f;

	/// <summary>
	/// Element 0 is shown when a tutorial question opens and hidden on submit; GoToNextTutorialStep
	/// walks through the list.
	/// </summary>
	public List<GameObject> tutorialStepObjectList = new List<GameObject>();
	#endregion

	#region Sound
	public AudioClip clipAnswerChange;
	public AudioClip clipLeverActivate;
	public AudioClip clipJunkDrop;
	public AudioClip clipMachineShake;
	public AudioClip clipProducePart;
	public AudioClip clipMachineBreak;

	#endregion

	#region Game Data
	/// <summary>
	/// Index 0 is shown after a correct tutorial answer and index 1 after a wrong one; each waits
	/// for a submit tap.
	/// </summary>
	public GameObject[] objectTutorialResult;
	/// <summary>
	/// The next step GoToNextTutorialStep shows; it is reset to 0 when a wrong tutorial answer
	/// replays the tutorial.
	/// </summary>
	private int tutorialIndex;

	public GameObject[] objectPremotionHand;
	/// <summary>
	/// Seconds since the last knob step; at difficulty 1 the hint hands appear after 5 s, at other
	/// levels after 10 s.
	/// </summary>
	private float floatIdleTimer;
	#endregion

	#region Answering Panel
	public CorrectAnswerDisplay panelAnswerDisplay;
	public UILabel labelAnswerDisplayA;
	public UILabel labelAnswerDisplayB;

	/// <summary>
	/// Set by TapButtonSubmit; the input loop and the tutorial result screens poll it and clear it.
	/// </summary>
	private bool tappedSubmit;
	/// <summary>
	/// The four dial digits, shared between the input loop, which edits them, and GameResult, which
	/// grades and shows them.
	/// </summary>
	private float currentAnswer1;
	private float currentAnswer2;
	private float currentAnswer3;
	private float currentAnswer4;
	/// <summary>
	/// Parsed from the current question in GameLoopAnswerInput, and used again by GameResult to
	/// spell out the right digits.
	/// </summary>
	private float correctAnswer1;
	private float correctAnswer2;

	#endregion

	#region Virtual Methods
	/// <summary>
	/// Deserializes the whole response, then in adaptive mode hands the data to the adaptive
	/// manager when online, and registers how many questions each difficulty has.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponse_P230>(jsonString);

		if (GameSetting.IsAdaptiveLearningMode())
		{
			if (AdaptiveLearningManager.Instance.GetIsOnline())
			{
				AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
			}

			// Maps each difficulty to its question count; int.Parse throws on a non-numeric
			// difficulty, and Dictionary.Add throws if a difficulty appears twice.
			Dictionary<int, int> dic = new Dictionary<int, int>();
			int count = questionData.data.all_questions.Count;
			for (int i = 0; i < count; i++)
			{
				dic.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
			}
			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(dic);
		}
	}

	/// <summary>
	/// Linear search of the buckets by exact string match; returns null when no bucket has that
	/// difficulty.
	/// </summary>
	private List<ResponseQuestion_P230> GetQuestions(string difficulty)
	{
		int count = questionData.data.all_questions.Count;
		for (int i = 0; i < count; i++)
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
	/// Outside the tutorial, normal mode indexes the flat list and adaptive mode indexes the bucket
	/// for the manager's current level and index, while useDummyData picks the dummy list. The
	/// tutorial, or a mode that is neither, gets the fixed sample below.
	/// </summary>
	protected ResponseQuestion_P230 GetCurrentQuestion()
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
					int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
					List<ResponseQuestion_P230> questions = GetQuestions(difficulty.ToString());
					int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

					return questions[currentQuestionIndex];
				}
			}
			else
			{
				return dummyQuestionList[GetCurrentQuestionIndex()];
			}
		}

        // The sample shows as "2 ft", because the loop divides answer_1 by 12 (24 / 12), and it is
        // answered by dialing 0,0,2,4.
        return new ResponseQuestion_P230()
		{
			id = "0",
			difficulty = "1",
			question = "2",
			question_unit = "ft",
			answer_1 = "24",
			answer_1_unit = "in",
			answer_2 = "0",
			answer_2_unit = "",
			answer = "0"
		};
	}

	/// <summary>
	/// Shows the screen cover fully until the first question fades it out and hides the junk, glow,
	/// digits and hints. It places the window and starts the passive shake loop once for this
	/// object's lifetime.
	/// </summary>
	protected override void OnStart()
	{
		spriteScreenCover.gameObject.SetActive(true);
		spriteMeasureJunk.gameObject.SetActive(false);
		spriteLeverKnobGlow.gameObject.SetActive(false);
		foreach (UILabel label in labelCurrentValue) { label.text = "0"; }
		foreach (GameObject group in groupUnitDisplay) { group.SetActive(false); }

		objectCurrentQuestionWindowInitialPos = objectCurrentQuestionWindow.transform.localPosition;
		// Pushed right past its resting x, so Update's clamp brings it back to that x on the first
		// frame; with the flag still false it then slides left to the hidden position.
		objectCurrentQuestionWindow.transform.localPosition = objectCurrentQuestionWindowInitialPos + Vector3.right * objectCurrentQuestionWindowMoveSpeed;

		if (objectPremotionHand.Length > 0)
		{
			foreach (GameObject obj in objectPremotionHand) { obj.SetActive(false); }
		}

		if (SingletonForScene<VoiceOverAssetBundleManager>.Instance != null)
		{
			SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
		}

		StartCoroutine(ShakeObjectsPassively());
	}

	/// <summary>
	/// In adaptive mode the manager starts each question itself, both new and replayed, through
	/// these callbacks, which open a new input loop.
	/// </summary>
	protected override void SetUpGame()
	{
		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.onQuestionInitialized = this.ProceedToPlayingGame;
			AdaptiveLearningManager.Instance.onQuestionReplayed = this.ProceedToPlayingGame;
		}
	}

	protected override void OnJsonDataDeserialized()
	{
		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
	}

	protected override void OnGameStarted()
	{
		StartCoroutine(GameLoopAnswerInput());
	}

	protected override void OnGameEnded()
	{
	}

	protected override void InitializeQuestion()
	{
	}

	/// <summary>
	/// Runs one input round in tutorial mode, which shows the first tutorial step; GameResult then
	/// sends it on to the real game or back here.
	/// </summary>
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

	/// <summary>
	/// Starts grading; GameResult reads currentAnswer1-4 as the input loop left them.
	/// </summary>
	protected override void RunSubmittingAnswer()
	{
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
	#endregion

	/// <summary>
	/// Adds five placeholder questions with ids 0 to 4, difficulty 1 and answer "1", and logs each.
	/// </summary>
	protected override void GenerateDummyQuestions()
	{
		for (int i = 0; i < 5; i++)
		{
			ResponseQuestion_P230 resp = new ResponseQuestion_P230();
			resp.id = i.ToString();
			resp.difficulty = "1";
			resp.question = "Solve this equation!";
			resp.answer = "1";

			dummyQuestionList.Add(resp);

			Debug.Log((i + 1).ToString() + ": " + resp.question + " | " + resp.answer);
		}
	}

	/// <summary>
	/// Slides the question window each frame toward whichever end showObjectQuestionWindow selects,
	/// at objectCurrentQuestionWindowMoveSpeed per second.
	/// </summary>
	void Update()
	{
		// Move the question window in/out
		Vector3 questionWindowPosition = objectCurrentQuestionWindow.transform.localPosition;
		if (showObjectQuestionWindow)
		{
			questionWindowPosition.x += objectCurrentQuestionWindowMoveSpeed * Time.deltaTime;
		}
		else
		{
			questionWindowPosition.x -= objectCurrentQuestionWindowMoveSpeed * Time.deltaTime;
		}
		// The clamp stops the slide at both ends, so the position never overshoots while the flag
		// stays unchanged.
		questionWindowPosition.x = Mathf.Clamp(questionWindowPosition.x, objectCurrentQuestionWindowHidePositionX, objectCurrentQuestionWindowInitialPos.x);
		objectCurrentQuestionWindow.transform.localPosition = questionWindowPosition;
	}

	#region Button Methods
	/// <summary>
	/// Only raises a flag; the coroutine that is waiting acts on it at its next frame.
	/// </summary>
	public void TapButtonSubmit()
	{
		tappedSubmit = true;
	}
	#endregion

	#region Game Loop
	/// <summary>
	/// Sets up one question, then runs once per frame, stepping the digits from the knobs, until a
	/// submit with a non-zero digit, and then calls SubmitAnswer.
	/// </summary>
	IEnumerator GameLoopAnswerInput(bool isTutorial = false)
	{
		ResponseQuestion_P230 _question = GetCurrentQuestion();
		currentAnswer1 = 0;
		currentAnswer2 = 0;
		currentAnswer3 = 0;
		currentAnswer4 = 0;
		// float.Parse throws if answer_1 is not numeric, while TryParse leaves correctAnswer2 at 0
		// if answer_2 is missing or not numeric.
		correctAnswer1 = float.Parse(_question.answer_1);
		correctAnswer2 = 0;
		floatIdleTimer = 0;
		float.TryParse(_question.answer_2, out correctAnswer2);
		// The shown value is parsed from question but is replaced below from answer_1 and answer_2
		// for each of the four known units.
		float questionValue = float.Parse(_question.question);

		objectShakePassive = true;

		// Set question value by unit
		switch (_question.question_unit)
		{
			case "ft":
				// Feet are derived from an answer in inches: answer_1 = 24 shows "2 ft".
				questionValue = correctAnswer1 / 12f;
				break;
			case "in":
				// Inches are derived from feet plus inches: answer_1 = 2 and answer_2 = 5 show 2 ×
				// 12 + 5 = "29 in".
				questionValue = correctAnswer1 * 12f + correctAnswer2;
				break;
			case "m":
				// For example, 250 cm gives 2.5 m. The label below keeps up to two decimals for
				// metres, so fractional values are shown on screen.
				questionValue = correctAnswer1 / 100f;
				break;
			case "cm":
				// Centimetres are derived from an answer in metres: answer_1 = 2.5 shows "250 cm".
				questionValue = correctAnswer1 * 100f;
				break;
		}

		showObjectQuestionWindow = true;
		spriteMeasureJunk.gameObject.SetActive(true);
		// Starts 1000 units above its resting point, so the lerp in the loop makes it drop in.
		spriteMeasureJunk.transform.localPosition = spriteMeasureJunkPositionInitial + Vector3.up * 1000f;
		labelCurrentQuestion.text = questionValue.ToString(_question.question_unit == "m" ? "0.##" : "f0") + " " + _question.question_unit;
		// A random junk sprite, with the widget sized to that sprite's own pixel rect.
		int junkSpriteUse = Random.Range(0, listSpriteJunk.Length);
		spriteMeasureJunk.sprite2D = listSpriteJunk[junkSpriteUse];
		spriteMeasureJunk.width = Mathf.RoundToInt(spriteMeasureJunk.sprite2D.rect.width);
		spriteMeasureJunk.height = Mathf.RoundToInt(spriteMeasureJunk.sprite2D.rect.height);

		foreach (GameObject group in groupUnitDisplay) { group.SetActive(false); }
		switch (_question.question_unit)
		{
			case "ft":
				groupUnitDisplay[0].SetActive(true);
				break;
			case "in":
				groupUnitDisplay[1].SetActive(true);
				break;
			case "m":
				groupUnitDisplay[2].SetActive(true);
				break;
			case "cm":
				groupUnitDisplay[3].SetActive(true);
				break;
		}
		foreach (AnswerKnob_JunkRecycler knob in listAnswerKnob) { knob.Reset(); }

		StartCoroutine(ScreenCoverFadeOut());

		if (isTutorial)
		{
			tutorialStepObjectList[0].SetActive(true);
		}

		// Clears any tap left over from the result screen, so the new question does not submit at
		// once.
		tappedSubmit = false;

		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}

		while (true)
		{
			// Float idle
			spriteMeasureJunk.transform.localPosition = Vector3.Lerp(
					spriteMeasureJunk.transform.localPosition,
					spriteMeasureJunkPositionInitial + spriteMeasureJunkPositionFloatTo * Mathf.Sin(Time.time * 0.6f),
					Time.deltaTime * 8
				);

			// Number displays
			labelCurrentValue[0].text = currentAnswer1.ToString();
			labelCurrentValue[1].text = currentAnswer2.ToString();
			labelCurrentValue[2].text = currentAnswer3.ToString();
			labelCurrentValue[3].text = currentAnswer4.ToString();

			// Exit condition
			if (tappedSubmit)
			{
				tappedSubmit = false;
				if (currentAnswer1 != 0 || currentAnswer2 != 0 || currentAnswer3 != 0 || currentAnswer4 != 0)
					break;
			}

			// Adjusting answer
			if (listAnswerKnob[0].currentAdjustment < -1)
			{
				listAnswerKnob[0].Reset();
				GetSoundManager().PlaySoundEffect(clipAnswerChange);
				currentAnswer1 -= 1;
				floatIdleTimer = 0;
			}
			if (listAnswerKnob[0].currentAdjustment > 1)
			{
				listAnswerKnob[0].Reset();
				GetSoundManager().PlaySoundEffect(clipAnswerChange);
				currentAnswer1 += 1;
				floatIdleTimer = 0;
			}
			if (listAnswerKnob[1].currentAdjustment < -1)
			{
				listAnswerKnob[1].Reset();
				GetSoundManager().PlaySoundEffect(clipAnswerChange);
				currentAnswer2 -= 1;
				floatIdleTimer = 0;
			}
			if (listAnswerKnob[1].currentAdjustment > 1)
			{
				listAnswerKnob[1].Reset();
				GetSoundManager().PlaySoundEffect(clipAnswerChange);
				currentAnswer2 += 1;
				floatIdleTimer = 0;
			}
			if (listAnswerKnob[2].currentAdjustment < -1)
			{
				listAnswerKnob[2].Reset();
				GetSoundManager().PlaySoundEffect(clipAnswerChange);
				currentAnswer3 -= 1;
				floatIdleTimer = 0;
			}
			if (listAnswerKnob[2].currentAdjustment > 1)
			{
				listAnswerKnob[2].Reset();
				GetSoundManager().PlaySoundEffect(clipAnswerChange);
				currentAnswer3 += 1;
				floatIdleTimer = 0;
			}
			if (listAnswerKnob[3].currentAdjustment < -1)
			{
				listAnswerKnob[3].Reset();
				GetSoundManager().PlaySoundEffect(clipAnswerChange);
				currentAnswer4 -= 1;
				floatIdleTimer = 0;
			}
			if (listAnswerKnob[3].currentAdjustment > 1)
			{
				listAnswerKnob[3].Reset();
				GetSoundManager().PlaySoundEffect(clipAnswerChange);
				currentAnswer4 += 1;
				floatIdleTimer = 0;
			}

			if (currentAnswer1 != 0 || currentAnswer2 != 0 || currentAnswer3 != 0 || currentAnswer4 != 0)
			{
				spriteLeverKnobGlow.gameObject.SetActive(true);
			}
			else
			{
				spriteLeverKnobGlow.gameObject.SetActive(false);
			}

			// For inch answers, digits 1 and 3 are tens places limited to 0–1, so each part ranges
			// from 0 to 19; all other digits wrap from 0 to 9, so that 9 + 1 gives 0 and 0 − 1
			// gives 9.
			if (_question.question_unit == "in")
			{
				if (currentAnswer1 > 1) { currentAnswer1 = 0; }
				if (currentAnswer1 < 0) { currentAnswer1 = 1; }
				if (currentAnswer3 > 1) { currentAnswer3 = 0; }
				if (currentAnswer3 < 0) { currentAnswer3 = 1; }
			}
			else
			{
				if (currentAnswer1 > 9) { currentAnswer1 = 0; }
				if (currentAnswer1 < 0) { currentAnswer1 = 9; }
				if (currentAnswer3 > 9) { currentAnswer3 = 0; }
				if (currentAnswer3 < 0) { currentAnswer3 = 9; }
			}
			if (currentAnswer2 > 9) { currentAnswer2 = 0; }
			if (currentAnswer2 < 0) { currentAnswer2 = 9; }
			if (currentAnswer4 > 9) { currentAnswer4 = 0; }
			if (currentAnswer4 < 0) { currentAnswer4 = 9; }

			if (objectPremotionHand.Length > 0)
			{
				floatIdleTimer += Time.deltaTime;
				foreach (GameObject obj in objectPremotionHand)
				{
					// The hints show only while idle; after each knob step the timer starts again
					// from 0, so they go.
					obj.SetActive((GetPlayingDifficultyLevel() == 1 && floatIdleTimer > 5) || floatIdleTimer > 10);
				}
			}

			yield return null;
		}

		if (objectPremotionHand.Length > 0)
		{
			foreach (GameObject obj in objectPremotionHand) { obj.SetActive(false); }
		}
		// Hints are hidden before handing off to SubmitAnswer, which leads on to GameResult.
		SubmitAnswer();
		yield break;
	}

	/// <summary>
	/// The sequence: lever pull, 0.6 s wait, junk drop for 0.8 s, shake, then grading, result
	/// animation, and reporting by mode. In normal mode this ends in the next question, the end of
	/// the game, or the tutorial branching.
	/// </summary>
	IEnumerator GameResult(bool isTutorial = false)
	{
		JsonAnswer userAnswer = new JsonAnswer();
		ResponseQuestion_P230 _question = GetCurrentQuestion();
		bool isAnswerCorrect = false;

		if (isTutorial)
		{
			tutorialStepObjectList[0].SetActive(false);
		}

		objectShakePassive = false;
		spriteLeverKnobGlow.gameObject.SetActive(false);
		showObjectQuestionWindow = false;
		StartCoroutine(LeverAnimation());
		for (float i = 0; i < 0.6f; i += Time.deltaTime) { yield return null; }

		// Depress answer and reduce it visually
		GetSoundManager().PlaySoundEffect(clipJunkDrop);
		for (float i = 0; i < 0.8f; i += Time.deltaTime)
		{
			spriteMeasureJunk.transform.localPosition = Vector3.Lerp(
				spriteMeasureJunk.transform.localPosition,
				spriteMeasureJunkPositionInitial + Vector3.down * 700,
				Time.deltaTime * 4
			);
			yield return null;
		}
		spriteMeasureJunk.gameObject.SetActive(false);

		StartCoroutine(ShakeObjects());
		// Waits out the shake, which lasts objectShakeOnSubmitDuration, plus another second.
		for (float i = 0; i < 1f + objectShakeOnSubmitDuration; i += Time.deltaTime) { yield return null; }

		// Mark the answer result
		float submittedAnswer1 = 0f;
		float submittedAnswer2 = 0f;
		switch (_question.question_unit)
		{
			case "ft":
			case "m":
				// Four whole digits: 0,0,2,4 gives 24.
				submittedAnswer1 = currentAnswer1 * 1000 + currentAnswer2 * 100 + currentAnswer3 * 10 + currentAnswer4 * 1;
				break;
			case "in":
				// Two two-digit parts: 1,2,0,5 gives 12 and 5.
				submittedAnswer1 = currentAnswer1 * 10 + currentAnswer2 * 1;
				submittedAnswer2 = currentAnswer3 * 10 + currentAnswer4;
				break;
			case "cm":
				// Tens, ones, tenths and hundredths: 0,2,5,0 gives 2.5.
				submittedAnswer1 = currentAnswer1 * 10f + currentAnswer2 + currentAnswer3 * 0.1f + currentAnswer4 * 0.01f;
				break;
		}

		// Both parts must lie within 0.009 of their expected values; this margin absorbs float
		// error from the decimal sums in the cm case.
		isAnswerCorrect =
			submittedAnswer1 >= float.Parse(_question.answer_1) - 0.009f &&
			submittedAnswer1 <= float.Parse(_question.answer_1) + 0.009f &&
			submittedAnswer2 >= float.Parse(_question.answer_2) - 0.009f &&
			submittedAnswer2 <= float.Parse(_question.answer_2) + 0.009f;
		Debug.Log("Submitted answer: " + submittedAnswer1.ToString("f2") + " " + _question.answer_1_unit + ", " + submittedAnswer2.ToString() + " " + _question.answer_2_unit);
		Debug.Log("Correct answer: " + _question.answer_1 + " " + _question.answer_1_unit + ", " + _question.answer_2 + " " + _question.answer_2_unit + " (" + isAnswerCorrect + ")");

		// Play result animation -- Show result
		int correctItem = Random.Range(0, spriteResultCorrect.Length);
		// Captured so the digit colours can be restored after the red flashing.
		Color tColor = labelCurrentValue[0].color;

		if (isAnswerCorrect)
		{
			GetSoundManager().PlaySoundEffect(clipProducePart);

			spriteResultAttention.GetComponent<TweenScale>().ResetToBeginning();
			spriteResultAttention.GetComponent<TweenScale>().PlayForward();
			spriteResultAttention.GetComponent<TweenAlpha>().ResetToBeginning();
			spriteResultAttention.GetComponent<TweenAlpha>().PlayForward();

			spriteResultCorrect[correctItem].SetActive(true);
			spriteResultCorrect[correctItem].transform.localPosition = spriteResultSpawnPos;
			float speed = spriteResultDescendSpeedInitial;
			// The prize falls with linearly decreasing speed until the speed reaches zero.
			while (speed > 0)
			{
				spriteResultCorrect[correctItem].transform.localPosition += Vector3.down * speed * Time.deltaTime;
				yield return null;
				speed -= spriteResultDescendSpeedDecreaseRate * Time.deltaTime;
			}
		}
		else
		{
			GetSoundManager().PlaySoundEffect(clipMachineBreak);
			foreach (UI2DSprite smoke in spriteFailSmoke) {
				smoke.gameObject.SetActive(true);
				smoke.GetComponent<TweenAlpha>().ResetToBeginning();
				smoke.GetComponent<TweenPosition>().ResetToBeginning();
			}
			if (GameSetting.IsNormalGameMode())
			{
				// Show correct answers
				switch (_question.question_unit)
				{
					case "ft":
					case "m":
						// Shows the correct digits; for 24 this gives floor(0.024)=0,
						// floor(0.24)=0, floor(2.4)=2, round(4)=4, so 0024.
						labelCurrentValue[0].text = Mathf.Floor(correctAnswer1 / 1000 % 10).ToString();
						labelCurrentValue[1].text = Mathf.Floor(correctAnswer1 / 100 % 10).ToString();
						labelCurrentValue[2].text = Mathf.Floor(correctAnswer1 / 10 % 10).ToString();
						labelCurrentValue[3].text = Mathf.Round(correctAnswer1 % 10).ToString();
						break;
					case "in":
						labelCurrentValue[0].text = Mathf.Floor(correctAnswer1 / 10 % 10).ToString();
						labelCurrentValue[1].text = Mathf.Round(correctAnswer1 % 10).ToString();
						labelCurrentValue[2].text = Mathf.Floor(correctAnswer2 / 10 % 10).ToString();
						labelCurrentValue[3].text = Mathf.Round(correctAnswer2 % 10).ToString();
						break;
					case "cm":
						// For 2.5 this gives floor(0.25)=0, floor(2.5)=2, floor(25 % 10)=5,
						// round(250 % 10)=0, so 0250.
						labelCurrentValue[0].text = Mathf.Floor(correctAnswer1 / 10 % 10).ToString();
						labelCurrentValue[1].text = Mathf.Floor(correctAnswer1 % 10).ToString();
						labelCurrentValue[2].text = Mathf.Floor(correctAnswer1 / 0.1f % 10).ToString();
						labelCurrentValue[3].text = Mathf.Round(correctAnswer1 / 0.01f % 10).ToString();
						break;
				}
				// Flashing reaction to wrong answer
				for (int i = 0; i < flashesQuantity; i++)
				{
					foreach (UILabel label in labelCurrentValue) { label.color = Color.red; }
					yield return new WaitForSeconds(flashesDelayPeriod);
					foreach (UILabel label in labelCurrentValue) { label.color = Color.clear; }
					yield return new WaitForSeconds(flashesDelayPeriod);
				}
				foreach (UILabel label in labelCurrentValue) { label.color = Color.red; }
			}
			else
			{
				yield return new WaitForSeconds(1.5f);
			}
		}

		if (GameSetting.IsNormalGameMode())
		{
			if (isAnswerCorrect)
			{
				GetSoundManager().PlaySoundEffect(winningSoundClip);
				if (!isTutorial)
				{
					IncreaseUserCorrectCount();
				}

				userAnswer.correct = "1";
				ShowCorrect();
				// The score shown is the correct count times 1000.
				UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = (GetUserCorrectCount() * 1000).ToString();

				yield return new WaitForSeconds(1f);

				// Screen cover fade in
				StartCoroutine(ScreenCoverFadeIn());
				yield return new WaitForSeconds(1f);

				// Outside the tutorial the progress bar is updated; in the tutorial the result
				// screen waits for a submit tap to go on.
				if (!isTutorial)
					UpdateCurrentQuestionInProgressBar(isAnswerCorrect, (userAnswer.question_id), (userAnswer.answer));
				else
				{
					objectTutorialResult[0].SetActive(true);
					tappedSubmit = false;
					yield return new WaitUntil(() => { return tappedSubmit; });
					objectTutorialResult[0].SetActive(false);
				}
			}
			else
			{
				GetSoundManager().PlaySoundEffect(losingSoundClip);
				userAnswer.correct = "0";
				ShowWrong();

				yield return new WaitForSeconds(1f);

				// Screen cover fade in
				StartCoroutine(ScreenCoverFadeIn());
				yield return new WaitForSeconds(1f);

				if (!isTutorial)
					UpdateCurrentQuestionInProgressBar(isAnswerCorrect, (userAnswer.question_id), (userAnswer.answer));
				else
				{
					objectTutorialResult[1].SetActive(true);
					tappedSubmit = false;
					yield return new WaitUntil(() => { return tappedSubmit; });
					objectTutorialResult[1].SetActive(false);
				}
			}
			yield return null;

			// Outside the tutorial the answer is recorded as a string, with its second part only
			// when that part is above 0.
			if (!isTutorial)
			{
				userAnswer.question_id = _question.id;
				if (submittedAnswer2 > 0f)
				{
					userAnswer.answer = submittedAnswer1.ToString() + " " + _question.answer_1_unit + ", " + submittedAnswer2.ToString() + " " + _question.answer_2_unit;
				}
				else
				{
					userAnswer.answer = submittedAnswer1.ToString() + " " + _question.answer_1_unit;
				}

				AddUserAnswerIntoList(userAnswer);
				// In accuracy mode, the first wrong answer resets the correct count and ends the game.
				if (isAnswerCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
				{
					ResetUserCorrectCount();
					EndGame();
				}
				else
				{
					NextQuestion();
				}
			}
			else
			{
				// A correct tutorial answer starts the real game; a wrong one resets the step
				// index and replays the tutorial question.
				if (isAnswerCorrect)
				{
					StartGame();
				}
				else
				{
					tutorialIndex = 0;
					ProceedToGameTutorial();
				}
			}
		}
		else if (GameSetting.IsAdaptiveLearningMode())
		{
			// In adaptive mode the cover fades in at once, and the wrong-answer panel plays over
			// it.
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
				labelAnswerDisplayA.text = labelCurrentQuestion.text;
				labelAnswerDisplayB.text = labelCurrentQuestion.text + " = ";
				// Shows both parts, as whole numbers, when answer_2 is non-zero.
				if (float.Parse(_question.answer_2) > Mathf.Epsilon)
				{
					labelAnswerDisplayB.text += float.Parse(_question.answer_1).ToString("f0") + " " + _question.answer_1_unit + ", " + float.Parse(_question.answer_2).ToString("f0") + " " + _question.answer_2_unit;
				}
				else
				{
					// Metre answers are shown as their raw string, so decimals such as 2.5 stay;
					// other units are rounded to whole numbers.
					if (_question.answer_1_unit == "m")
						labelAnswerDisplayB.text += _question.answer_1 + " " + _question.answer_1_unit;
					else
						labelAnswerDisplayB.text += float.Parse(_question.answer_1).ToString("f0") + " " + _question.answer_1_unit;
				}

				yield return new WaitForSeconds(1.5f);
				panelAnswerDisplay.PlayCorrectPanelIn();
				yield return new WaitForSeconds(3f);
				panelAnswerDisplay.PlayCorrectPanelOut();
				yield return new WaitForSeconds(0.5f);
			}

			// Waits at least one frame, then until the adaptive feedback animation has finished,
			// before reporting progress.
			do
			{
				yield return null;
			} while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());

			userAnswer.question_id = _question.id;

			if (submittedAnswer2 > 0f)
			{
				userAnswer.answer = submittedAnswer1.ToString() + " " + _question.answer_1_unit + ", " + submittedAnswer2.ToString() + " " + _question.answer_2_unit;
			}
			else
			{
				userAnswer.answer = submittedAnswer1.ToString() + " " + _question.answer_1_unit;
			}

			UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
		}


		// Hide result
		spriteResultCorrect[correctItem].SetActive(false);
		foreach (UI2DSprite smoke in spriteFailSmoke) {
			smoke.gameObject.SetActive(false);
		}
		foreach (UILabel label in labelCurrentValue) { label.color = tColor; }
	}

	IEnumerator LeverAnimation()
	{
		// Waits one frame before the sound and the pull begin.
		yield return null;
		GetSoundManager().PlaySoundEffect(clipLeverActivate);
		for (float i = 1; i > spriteLeverSubmitAdjustTarget; i -= spriteLeverSubmitAdjustRate * Time.deltaTime)
		{
			spriteLeverHandleSubmit.transform.localScale = new Vector3(1, i, 1);
			// The knob follows the top of the handle: handle height times the current scale, above
			// the handle's position.
			spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height * i;
			yield return null;
		}
		for (float i = spriteLeverSubmitAdjustTarget; i < 1; i += spriteLeverSubmitAdjustRate * Time.deltaTime * 2)
		{
			spriteLeverHandleSubmit.transform.localScale = new Vector3(1, i, 1);
			spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height * i;
			yield return null;
		}
		// Snaps to full length, because the loop can stop just short of scale 1.
		spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height;
		spriteLeverHandleSubmit.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Pushes the objects down and then back up by the same amount, each half holding for
	/// objectShakeOnSubmitIntensity seconds, until the total time passes the duration, so they end
	/// where they started.
	/// </summary>
	IEnumerator ShakeObjects()
	{
		yield return null;
		GetSoundManager().PlaySoundEffect(clipMachineShake);
		float shakeTime = 0;
		while (shakeTime < objectShakeOnSubmitDuration)
		{
			foreach (GameObject shakeing in objectShakeOnSubmit)
			{
				shakeing.transform.localPosition += Vector3.down * objectShakeOnSubmitStrength;
			}
			for (float i = 0; i < objectShakeOnSubmitIntensity; i += Time.deltaTime)
			{
				shakeTime += Time.deltaTime;
				yield return null;
			}

			foreach (GameObject shakeing in objectShakeOnSubmit)
			{
				shakeing.transform.localPosition += Vector3.up * objectShakeOnSubmitStrength;
			}
			for (float i = 0; i < objectShakeOnSubmitIntensity; i += Time.deltaTime)
			{
				shakeTime += Time.deltaTime;
				yield return null;
			}
		}
	}

	IEnumerator ShakeObjectsPassively()
	{
		// After an initial frame, every objectShakePassiveBetweenBumps seconds while a question is
		// open, gives a half-strength bump down and back up.
		yield return null;
		while (true)
		{
			yield return new WaitForSeconds(objectShakePassiveBetweenBumps);
			if (objectShakePassive)
			{
				foreach (GameObject shakeing in objectShakeOnSubmit)
				{
					shakeing.transform.localPosition += Vector3.down * 0.5f * objectShakeOnSubmitStrength;
				}
				yield return new WaitForSeconds(objectShakeOnSubmitIntensity * 1.2f);

				foreach (GameObject shakeing in objectShakeOnSubmit)
				{
					shakeing.transform.localPosition += Vector3.up * 0.5f * objectShakeOnSubmitStrength;
				}
			}
		}
	}

	/// <summary>
	/// Shows the cover and raises its alpha from 0 to 1 at spriteScreenCoverOpacityAdjustRate per
	/// second, then sets it to exactly 1.
	/// </summary>
	IEnumerator ScreenCoverFadeIn()
	{
		StopCoroutine(ScreenCoverFadeOut());
		yield return null;
		spriteScreenCover.gameObject.SetActive(true);
		Color tc = spriteScreenCover.color;
		for (float i = 0; i < 1f; i += spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
		{
			tc.a = i;
			spriteScreenCover.color = tc;
			yield return null;
		}
		tc.a = 1;
		spriteScreenCover.color = tc;
	}

	/// <summary>
	/// Lowers the cover's alpha from 1 to near 0, then hides the cover so it no longer blocks the
	/// screen.
	/// </summary>
	IEnumerator ScreenCoverFadeOut()
	{
		StopCoroutine(ScreenCoverFadeIn());
		yield return null;
		Color tc = spriteScreenCover.color;
		for (float i = 1f; i > 0f; i -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
		{
			tc.a = i;
			spriteScreenCover.color = tc;
			yield return null;
		}
		spriteScreenCover.gameObject.SetActive(false);
	}
	#endregion

	/// <summary>
	/// Hides every tutorial step and shows the one at tutorialIndex if it is in range. It then
	/// advances the index during the tutorial and resets it to 0 otherwise.
	/// </summary>
	public void GoToNextTutorialStep()
	{
		foreach (GameObject obj in tutorialStepObjectList) { obj.SetActive(false); }
		if (tutorialIndex < tutorialStepObjectList.Count)
		{
			tutorialStepObjectList[tutorialIndex].SetActive(true);
		}

		if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
		{
			tutorialIndex += 1;
		}
		else
		{
			tutorialIndex = 0;
		}
	}
}
