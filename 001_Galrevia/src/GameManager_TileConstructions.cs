/*
 * Runs a tile-area puzzle: a player reads width × length = area clues, sees the tiles laid out on
 * a sliding blueprint, and dials a two-digit answer. DeserializeObjectFromJson stores the question
 * data, and GetCurrentQuestion picks one by game mode. GameLoopAnswerInput builds the tile grid,
 * fades a cover over the swap, opens the blueprint and polls the digit wheels until a nonzero
 * answer is submitted. GameLoopAnswerResult then plays the construction effects and scores the
 * answer. FixedUpdate animates the panels from the shared flags showPanelBlueprint and
 * isChangingAnswer, and ShakeEffect runs for the whole scene, reading shakeObjects.
 */
using ZapZapMathPlus;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// P.254: Tile Constructions
/// </summary>
public class GameManager_TileConstructions : GameManager_ZapZapMath
{
	/// <summary>
	/// Top-level JSON shape for this game, wrapping the P254 payload under data.
	/// </summary>
	public class JsonResponse_P254 : JsonResponse
	{
		public ResponseData_P254 data { get; set; }
	}

	/// <summary>
	/// Holds the flat question list used in normal mode and the per-difficulty groups used in
	/// adaptive learning mode.
	/// </summary>
	public class ResponseData_P254 : ResponseData
	{
		public List<ResponseQuestion_P254> questions { get; set; }
		public List<ResponseData_P254_Question> all_questions { get; set; }
	}

	/// <summary>
	/// One difficulty group; difficulty is text that DeserializeObjectFromJson parses as an int.
	/// </summary>
	public class ResponseData_P254_Question
	{
		public string difficulty { get; set; }
		public List<ResponseQuestion_P254> questions { get; set; }
	}

	/// <summary>
	/// The side lengths and areas of up to two rectangles, as text. A "?" or "0" marks the unknown
	/// part, which GameLoopAnswerInput recovers from the other two values.
	/// </summary>
	public class ResponseQuestion_P254 : ResponseQuestion
	{
		public string question_length_a = string.Empty;
		public string question_length_b = string.Empty;
		public string question_width_a = string.Empty;
		public string question_width_b = string.Empty;
		public string question_area_a = string.Empty;
		public string question_area_b = string.Empty;
	}

	private JsonResponse_P254 questionData;
	/// <summary>
	/// Indexed by the current question index when useDummyData is set; GenerateDummyQuestions
	/// leaves it empty here.
	/// </summary>
	private List<ResponseQuestion_P254> dummyQuestionList = new List<ResponseQuestion_P254>();

	[Header("UnityObjects")]
	public UI2DSprite spriteScreenCover;

	/// <summary>
	/// Set only while GameLoopAnswerResult plays the construction effect; ShakeEffect reads it each
	/// frame.
	/// </summary>
	private bool shakeObjects;
	/// <summary>
	/// Number of half-steps per second in ShakeEffect; 50 gives 20 ms per half-step.
	/// </summary>
	public float shakeObjectIntensity = 50f;
	public Vector3 shakeObjectDirection = Vector3.up * 10f;
	public GameObject[] listObjectShake;

	public GameObject panelLaptop;
	public UIPanel[] panelAnswerUnit;
	public UILabel[] labelAnswerUnitPrevious;
	public UILabel[] labelAnswerUnitCurrent;
	public UILabel[] labelAnswerUnitNext;
	public UILabel labelDisplayFormula;
	public GameObject panelBlueprint;
	public UIPanel panelBlueprintContents;
	public GameObject panelBlueprintSideLeft;
	public GameObject panelBlueprintSideRight;
	public UI2DSprite prefabSpriteSquare;
	public UI2DSprite prefabSpriteSquareAlternate;
	public UI2DSprite prefabSpriteSquareReference;
	public UI2DSprite prefabSpriteSquareHighlightOnly;
	/// <summary>
	/// Every tile sprite made for the current question, so the next question can destroy them all
	/// before building new ones.
	/// </summary>
	public List<UI2DSprite> listSpriteSquare;
	public Vector3 positionSpriteSquareInitial;
	/// <summary>
	/// Spacing between neighbouring tiles in x and y; the grid positions are multiples of it
	/// centred on positionSpriteSquareInitial.
	/// </summary>
	public Vector2 positionSpriteSquarePerOther;
	public UILabel labelQuestion;
	public UILabel labelQuestionEquation;

	public GameObject foundationConstruction;
	public GameObject[] foundationBuildingCorrect;
	public GameObject foundationBuildingWrong;
	public ParticleSystem foundationSmoke;

	public UITweener[] tweenPositionGate;

	public AudioClip clipInput;
	public AudioClip clipClose;
	public AudioClip clipConstruction;

	public GameObject[] objectPremotionHand;
	/// <summary>
	/// Seconds without dragging; it drives when the hint hand appears and is reset by any drag or a
	/// new question.
	/// </summary>
	private float floatIdleTimer;

	public GameObject[] objectTutorialResult;
	/// <summary>
	/// Next tutorial step to show; it is reset to 0 when the tutorial is replayed after a wrong
	/// answer.
	/// </summary>
	private int tutorialIndex;

	[Header("Panel and tweener references")]
	public CorrectAnswerDisplay panelAnswerDisplay;
	public UILabel labelAnswerDisplayA;
	public UILabel labelAnswerDisplayB;
	public UILabel labelAnswerDisplayC;

	/// <summary>
	/// The submitted two-digit value, from 1 to 99; it stays 0 until both wheels give a nonzero
	/// number.
	/// </summary>
	private int currentAnswer;
	public Vector3 panelLaptopInitialPos = Vector3.down * 1000f;
	public float panelLaptopMoveSpeed = 1000f;
	/// <summary>
	/// Rest positions of the digit wheels, filled in OnStart in the same order as panelAnswerUnit,
	/// so FixedUpdate can ease each wheel back by index.
	/// </summary>
	private List<Vector3> panelAnswerUnitInitialPos = new List<Vector3>();
	public float panelAnswerUnitResetLerpRate = 8f;
	/// <summary>
	/// How far a wheel jumps per digit step; the same amount is applied to the clip offset in the
	/// other direction, so the digits look still until FixedUpdate eases both back.
	/// </summary>
	public int labelAnswerUnitSwitchVerticalMove = 100;
	/// <summary>
	/// True slides the blueprint in and the laptop up; false does the reverse.
	/// </summary>
	private bool showPanelBlueprint;
	public Vector3 panelBlueprintInitialPos = Vector3.right * 1440f;
	public float panelBlueprintMoveSpeed = 1000f;
	/// <summary>
	/// Full size of the blueprint view, taken from the panel in OnStart; FixedUpdate grows the
	/// visible width back up to this value.
	/// </summary>
	private float panelBlueprintContentsViewWidth = 800f;
	private float panelBlueprintContentsViewHeight = 800f;
	public float panelBlueprintContentsViewWidthAdjustRate = 2000f;
	/// <summary>
	/// True between DragOn and DragOff; it pauses the wheel easing and tells the input loop a
	/// change is pending.
	/// </summary>
	private bool isChangingAnswer;
	/// <summary>
	/// Set by the submit button; also reused in the tutorial to dismiss the result panel.
	/// </summary>
	private bool tappedSubmit;
	public List<GameObject> tutorialStepObjectList = new List<GameObject>();

	/// <summary>
	/// Decimal text of currentAnswer, compared as a string with the question's answer.
	/// </summary>
	private string userAnswerInput = string.Empty;

	#region Initialization and setup
	/// <summary>
	/// In adaptive mode each difficulty group must parse as an int and appear once, since
	/// Dictionary.Add throws on a duplicate key. The manager is told how many questions each level
	/// holds.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponse_P254>(jsonString);
		if (GameSetting.IsAdaptiveLearningMode())
		{
			if (AdaptiveLearningManager.Instance.GetIsOnline())
				AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
			Dictionary<int, int> dict = new Dictionary<int, int>();
			int count = questionData.data.all_questions.Count;
			for (int i = 0; i < count; i++)
				dict.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(dict);
		}
	}

	/// <summary>
	/// Linear search by exact string match of difficulty; returns null when no group matches.
	/// </summary>
	private List<ResponseQuestion_P254> GetQuestions(string difficulty)
	{
		int count = questionData.data.all_questions.Count;
		for (int i = 0; i < count; i++)
		{
			if (questionData.data.all_questions[i].difficulty == difficulty)
				return questionData.data.all_questions[i].questions;
		}

		return null;
	}

	protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
	{
		return questionData.data;
	}

	/// <summary>
	/// Outside the tutorial, normal mode indexes the flat list and adaptive mode uses the manager's
	/// level and index. In the tutorial, or in any other mode, a fixed 3 × ? = 9 example is
	/// returned with answer 3.
	/// </summary>
	protected ResponseQuestion_P254 GetCurrentQuestion()
	{
		if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
		{
			if (!useDummyData)
			{
				if (GameSetting.IsNormalGameMode())
					return questionData.data.questions[GetCurrentQuestionIndex()];
				else if (GameSetting.IsAdaptiveLearningMode())
				{
					int i = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
					List<ResponseQuestion_P254> list = GetQuestions(i.ToString());
					int j = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
					return list[j];
				}
			}
			else
			{
				return dummyQuestionList[GetCurrentQuestionIndex()];
			}
		}

		return new ResponseQuestion_P254()
		{
			id = "0",
			difficulty = "1",
			question = "What is missing?",
			question_width_a = "3",
			question_length_a = "?",
			question_area_a = "9",
			answer = "3"
		};
	}

	/// <summary>
	/// Puts every animated piece in its start state: blueprint off to the side, laptop below,
	/// buildings hidden, smoke stopped.
	/// </summary>
	protected override void OnStart()
	{
		spriteScreenCover.gameObject.SetActive(false);

		panelBlueprint.SetActive(true);
		panelBlueprint.transform.localPosition = panelBlueprintInitialPos;
		// The full view size is kept before the width is collapsed to 0, so FixedUpdate can open
		// the view from nothing to its designed width.
		panelBlueprintContentsViewWidth = panelBlueprintContents.width;
		panelBlueprintContentsViewHeight = panelBlueprintContents.height;
		panelBlueprintContents.SetRect(0f, 0f, 0f, panelBlueprintContentsViewHeight);

		panelLaptop.SetActive(true);
		panelLaptop.transform.localPosition = panelLaptopInitialPos;
		// Records each wheel's rest position; FixedUpdate reads these by index.
		for (int i = 0; i < panelAnswerUnit.Length; i++)
			panelAnswerUnitInitialPos.Add(panelAnswerUnit[i].transform.localPosition);

		foundationConstruction.SetActive(false);
		foreach (GameObject entry in foundationBuildingCorrect)
			entry.SetActive(false);
		foundationBuildingWrong.SetActive(false);
		foundationSmoke.Stop();

		labelDisplayFormula.text = GameSetting.GetLocalizedString("W x L = A");

		if (objectPremotionHand.Length > 0)
		{
			foreach (GameObject entry in objectPremotionHand)
				entry.SetActive(false);
		}

		if (SingletonForScene<VoiceOverAssetBundleManager>.Instance != null)
		{
			SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
		}

		// The shake coroutine loops for the life of the object and does nothing until shakeObjects
		// is true.
		StartCoroutine(ShakeEffect());
	}

	/// <summary>
	/// In adaptive mode the manager starts each new or replayed question through
	/// ProceedToPlayingGame, which starts GameLoopAnswerInput.
	/// </summary>
	protected override void SetUpGame()
	{
		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.onQuestionInitialized = ProceedToPlayingGame;
			AdaptiveLearningManager.Instance.onQuestionReplayed = ProceedToPlayingGame;
		}
	}

	protected override void OnJsonDataDeserialized()
	{
		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
	}
	#endregion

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

	protected override void ProceedToGameTutorial()
	{
		GoToNextTutorialStep();
	}

	protected override void ProceedToPlayingGame()
	{
		RunNextQuestionAnimation();
	}

	protected override void OnAnswerSubmitted()
	{
	}

	protected override void RunSubmittingAnswer()
	{
		StartCoroutine(GameLoopAnswerResult());
	}

	protected override void RunSubmittingAnswerForTutorial()
	{
		StartCoroutine(GameLoopAnswerResult(true));
	}

	protected override void RunNextQuestionAnimation()
	{
		StartCoroutine(GameLoopAnswerInput());
	}

	protected override void GenerateDummyQuestions()
	{
	}

	/// <summary>
	/// Moves the blueprint along x between panelBlueprintInitialPos.x and 0. With a speed of 1000
	/// and a 0.02 s step it moves 20 units per step, so 1440 units take 72 steps.
	/// </summary>
	private void FixedUpdate()
	{
		float targetX = panelBlueprint.transform.localPosition.x;
		if (showPanelBlueprint)
			targetX -= Time.fixedDeltaTime * panelBlueprintMoveSpeed;
		else
			targetX += Time.fixedDeltaTime * panelBlueprintMoveSpeed;
		targetX = Mathf.Clamp(targetX, 0f, panelBlueprintInitialPos.x);
		panelBlueprint.transform.localPosition = Vector3.right * targetX;

		// The view widens only once the blueprint is within 1 unit of 0, and narrows while it is
		// away. So it opens after arriving and closes before leaving.
		float targetWidth = panelBlueprintContents.width;
		if (targetX < 1f)
			targetWidth += panelBlueprintContentsViewWidthAdjustRate * Time.fixedDeltaTime;
		else
			targetWidth -= panelBlueprintContentsViewWidthAdjustRate * Time.fixedDeltaTime;
		targetWidth = Mathf.Clamp(targetWidth, 0f, panelBlueprintContentsViewWidth);
		panelBlueprintContents.SetRect(0f, 0f, targetWidth, panelBlueprintContentsViewHeight);
		// Keeps the two side pieces on the view edges, 4 units inside; at a width of 800 they sit
		// at ±396.
		panelBlueprintSideLeft.transform.localPosition = Vector3.left * (targetWidth * 0.5f - 4f);
		panelBlueprintSideRight.transform.localPosition = Vector3.right * (targetWidth * 0.5f - 4f);

		// The laptop moves against the blueprint, between panelLaptopInitialPos.y and 0, rising
		// while the blueprint is shown.
		float targetY = panelLaptop.transform.localPosition.y;
		if (showPanelBlueprint)
			targetY += Time.fixedDeltaTime * panelLaptopMoveSpeed;
		else
			targetY -= Time.fixedDeltaTime * panelLaptopMoveSpeed;
		targetY = Mathf.Clamp(targetY, panelLaptopInitialPos.y, 0f);
		panelLaptop.transform.localPosition = Vector3.up * targetY;

		// While the player is not dragging, each wheel eases back to its rest position and zero
		// clip offset. This is what animates a digit step after the input loop offsets both.
		if (!isChangingAnswer)
		{
			for (int i = 0; i < panelAnswerUnit.Length; i++)
			{
				panelAnswerUnit[i].transform.localPosition = Vector3.Lerp(panelAnswerUnit[i].transform.localPosition, panelAnswerUnitInitialPos[i], panelAnswerUnitResetLerpRate * Time.fixedDeltaTime);
				panelAnswerUnit[i].clipOffset = Vector3.Lerp(panelAnswerUnit[i].clipOffset, Vector3.zero, panelAnswerUnitResetLerpRate * Time.fixedDeltaTime);
			}
		}
	}

	/// <summary>
	/// Wired to the submit button; the input loop and tutorial waits consume and clear the flag.
	/// </summary>
	public void TapButtonSubmit()
	{
		tappedSubmit = true;
	}

	/// <summary>
	/// Called at the start and end of a wheel drag; the input loop acts only after DragOff.
	/// </summary>
	public void DragOn()
	{
		isChangingAnswer = true;
	}

	public void DragOff()
	{
		isChangingAnswer = false;
	}

	/// <summary>
	/// Builds and shows one question, then polls the wheels each frame until a nonzero answer is
	/// submitted and passes it to SubmitAnswer.
	/// </summary>
	private IEnumerator GameLoopAnswerInput()
	{
		yield return null;

		if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
			yield return new WaitForSeconds(0.5f);

		ResponseQuestion_P254 _question = GetCurrentQuestion();
		labelQuestion.text = GameSetting.GetLocalizedString(_question.question);
		currentAnswer = 0;
		int currentUnit1 = 0;
		int currentUnit2 = 0;
		string length1 = _question.question_length_a;
		string length2 = _question.question_length_b;
		string width1 = _question.question_width_a;
		string width2 = _question.question_width_b;
		string area1 = _question.question_area_a;
		bool createSquaresOutsideArea1Instead = false;
		// Difficulty 3 always shows the outlined area form, and difficulty 5 shows it half the
		// time, since Random.Range(0, 2) gives 0 or 1.
		if (_question.difficulty == "3" || (_question.difficulty == "5" && UnityEngine.Random.Range(0, 2) == 0))
		{
			createSquaresOutsideArea1Instead = true;
		}
		int parseResult = 0;
		int intLength1 = 0;
		int intLength2 = 0;
		int.TryParse(length2, out intLength2);
		int intWidth1 = 0;
		int intWidth2 = 0;
		int.TryParse(width2, out intWidth2);
		// When both second-rectangle sides are positive, the two-rectangle layout is always used.
		if (intLength2 > 0 && intWidth2 > 0)
		{
			createSquaresOutsideArea1Instead = false;
		}
		// A side given as "?" fails to parse and is derived as area divided by the other side. For
		// the tutorial question, length "?" with width 3 and area 9 gives 9 / 3 = 3.
		if (int.TryParse(length1, out parseResult))
			intLength1 = parseResult;
		else
			intLength1 = int.Parse(area1) / int.Parse(width1);
		if (int.TryParse(width1, out parseResult))
			intWidth1 = parseResult;
		else
			intWidth1 = int.Parse(area1) / int.Parse(length1);

		bool changeAnswer = false;
		tappedSubmit = false;
		floatIdleTimer = 0f;

		// A side given as "0" parses as 0 above, so it is recomputed here and shown as "?" in the
		// equation.
		if (width1 == "0")
		{
			width1 = "?";
			intWidth1 = int.Parse(area1) / int.Parse(length1);
		}
		if (length1 == "0")
		{
			length1 = "?";
			intLength1 = int.Parse(area1) / int.Parse(width1);
		}
		if (area1 == "0")
		{
			area1 = "?";
		}

		// Written as width x length = area, with unknowns shown as "?".
		labelQuestionEquation.text = width1 + " x " + length1 + " = " + area1;
		labelDisplayFormula.text = GameSetting.GetLocalizedString("W x L = A");
		// Tiles from the previous question are destroyed before the new grid is built.
		foreach (UI2DSprite sprite in listSpriteSquare)
		{
			Destroy(sprite.gameObject);
		}
		listSpriteSquare.Clear();
		if (!createSquaresOutsideArea1Instead)
		{
			Debug.Log("Creating actual area. Dimensions are " + intWidth1 + " by " + intLength1 + ".");
			for (int w = 0; w < intWidth1; w++)
			{
				for (int l = 0; l < intLength1; l++)
				{
					UI2DSprite instance = Instantiate(prefabSpriteSquare);
					listSpriteSquare.Add(instance);
					instance.transform.parent = panelBlueprintContents.transform;
					instance.transform.localScale = Vector3.one;
					// Centres the grid on positionSpriteSquareInitial. With widths 3 and 0 and
					// spacing p, columns land at −p, 0 and p; the length axis is centred the same
					// way.
					instance.transform.localPosition = positionSpriteSquareInitial
						- new Vector3(positionSpriteSquarePerOther.x * 0.5f * (intWidth1 + intWidth2), positionSpriteSquarePerOther.y * 0.5f * intLength1)
						+ new Vector3(positionSpriteSquarePerOther.x * (0.5f + w), positionSpriteSquarePerOther.y * (0.5f + l));
				}
			}

			// The second rectangle uses the alternate tile and starts at column intWidth1, so it
			// sits right of the first. The horizontal centring used both widths, so the pair is
			// centred together.
			if (intLength2 > 0 && intWidth2 > 0)
			{
				Debug.Log("Creating second area. Dimensions are " + intWidth2 + " by " + intLength2 + ".");
				labelQuestionEquation.text += ", " + width2 + " x " + length2 + " = ?";
				labelDisplayFormula.text = GameSetting.GetLocalizedString("W x L = A1") + "\n" + GameSetting.GetLocalizedString("W x L = A2") + "\n" + GameSetting.GetLocalizedString("A1 + A2 = ?");
				for (int w = 0; w < intWidth2; w++)
				{
					for (int l = 0; l < intLength2; l++)
					{
						UI2DSprite instance = Instantiate(prefabSpriteSquareAlternate);
						listSpriteSquare.Add(instance);
						instance.transform.parent = panelBlueprintContents.transform;
						instance.transform.localScale = Vector3.one;
						// Vertical centring still uses intLength1, so a second rectangle with a
						// different length keeps its first row level with the first rectangle's.
						instance.transform.localPosition = positionSpriteSquareInitial
							- new Vector3(positionSpriteSquarePerOther.x * 0.5f * (intWidth1 + intWidth2), positionSpriteSquarePerOther.y * 0.5f * intLength1)
							+ new Vector3(positionSpriteSquarePerOther.x * (0.5f + intWidth1 + w), positionSpriteSquarePerOther.y * (0.5f + l));
					}
				}
			}
		}
		else
		{
			Debug.Log("Creating highlighting area. Dimensions are " + intWidth1 + " by " + intLength1 + ". Referenced parameter will surround this area.");
			UI2DSprite instanceHighlight = Instantiate(prefabSpriteSquareHighlightOnly);
			listSpriteSquare.Add(instanceHighlight);
			instanceHighlight.transform.parent = panelBlueprintContents.transform;
			// A single highlight sprite scaled to width × length marks the unknown area, with no
			// separate tiles inside.
			instanceHighlight.transform.localScale = Vector3.right * intWidth1 + Vector3.up * intLength1;
			instanceHighlight.transform.localPosition = positionSpriteSquareInitial;
			// Loops one cell beyond each edge and places reference tiles only on that outer ring.
			// For 3 × 3 the loop covers 5 × 5 = 25 cells and places 16.
			for (int rw = -1; rw < intWidth1 + 1; rw++)
			{
				for (int rl = -1; rl < intLength1 + 1; rl++)
				{
					if (rl == -1 || rl == intLength1 || rw == -1 || rw == intWidth1)
					{
						UI2DSprite instance = Instantiate(prefabSpriteSquareReference);
						listSpriteSquare.Add(instance);
						instance.transform.parent = panelBlueprintContents.transform;
						instance.transform.localScale = Vector3.one;
						instance.transform.localPosition = positionSpriteSquareInitial
							- new Vector3(positionSpriteSquarePerOther.x * 0.5f * intWidth1, positionSpriteSquarePerOther.y * 0.5f * intLength1)
							+ new Vector3(positionSpriteSquarePerOther.x * (0.5f + rw), positionSpriteSquarePerOther.y * (0.5f + rl));
					}
				}
			}
		}

		// Fades the cover in at 1.5 alpha per second (about 0.67 s), resets the site and wheels
		// while covered, then fades it out again.
		spriteScreenCover.gameObject.SetActive(true);
		for (float i = 0f; i < 1f; i += Time.deltaTime * 1.5f)
		{
			spriteScreenCover.alpha = i;
			yield return null;
		}
		spriteScreenCover.alpha = 1f;

		foundationConstruction.SetActive(true);
		foreach (GameObject entry in foundationBuildingCorrect)
			entry.SetActive(false);
		foundationBuildingWrong.SetActive(false);

		// Both wheels start at 0, with neighbours 9 and 1.
		RefreshInputValues(0, 0);

		yield return new WaitForSeconds(0.2f);

		for (float i = 1f; i > 0f; i -= Time.deltaTime * 1.5f)
		{
			spriteScreenCover.alpha = i;
			yield return null;
		}
		spriteScreenCover.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.7f);

		// The blueprint slides in only after the cover is gone; adaptive mode is then told the
		// question can be answered.
		showPanelBlueprint = true;

		if (GameSetting.IsAdaptiveLearningMode())
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();

		while (true)
		{
			// A change is handled once, on the first frame after a drag ends. The sign of each
			// wheel's clip offset picks one step down or up; offsets within ±0.01 mean no change.
			if (!isChangingAnswer && changeAnswer)
			{
				changeAnswer = false;

				int moveAmount = labelAnswerUnitSwitchVerticalMove;
				float threshold = 0.01f;

				Debug.Log(panelAnswerUnit[0].clipOffset.y + ", " + panelAnswerUnit[1].clipOffset.y);

				if (panelAnswerUnit[0].clipOffset.y <= -threshold)
				{
					GetSoundManager().PlaySoundEffect(clipInput);
					currentUnit1--;
					panelAnswerUnit[0].transform.localPosition += Vector3.down * moveAmount;
					panelAnswerUnit[0].clipOffset += Vector2.up * moveAmount;
				}
				else if (panelAnswerUnit[0].clipOffset.y >= threshold)
				{
					GetSoundManager().PlaySoundEffect(clipInput);
					currentUnit1++;
					panelAnswerUnit[0].transform.localPosition += Vector3.up * moveAmount;
					panelAnswerUnit[0].clipOffset += Vector2.down * moveAmount;
				}

				if (panelAnswerUnit[1].clipOffset.y <= -threshold)
				{
					GetSoundManager().PlaySoundEffect(clipInput);
					currentUnit2--;
					panelAnswerUnit[1].transform.localPosition += Vector3.down * moveAmount;
					panelAnswerUnit[1].clipOffset += Vector2.up * moveAmount;
				}
				else if (panelAnswerUnit[1].clipOffset.y >= threshold)
				{
					GetSoundManager().PlaySoundEffect(clipInput);
					currentUnit2++;
					panelAnswerUnit[1].transform.localPosition += Vector3.up * moveAmount;
					panelAnswerUnit[1].clipOffset += Vector2.down * moveAmount;
				}

				// Digits wrap inside 0–9, so stepping below 0 gives 9 and above 9 gives 0.
				if (currentUnit1 < 0)
					currentUnit1 = 9;
				if (currentUnit1 > 9)
					currentUnit1 = 0;
				if (currentUnit2 < 0)
					currentUnit2 = 9;
				if (currentUnit2 > 9)
					currentUnit2 = 0;

				RefreshInputValues(currentUnit1, currentUnit2);
			}
			else if (isChangingAnswer)
			{
				// While dragging, the change is only flagged and the idle timer held at 0.
				changeAnswer = true;
				floatIdleTimer = 0f;
			}

			// Answer = tens × 10 + units, e.g. 2 and 7 give 27. Submitting with both wheels at 0
			// plays the sound but keeps the loop running.
			if (tappedSubmit)
			{
				tappedSubmit = false;
				GetSoundManager().PlaySoundEffect(clipInput);
				if (currentUnit1 > 0 || currentUnit2 > 0)
					currentAnswer = currentUnit1 * 10 + currentUnit2;
				if (currentAnswer > 0)
					break;
			}

			// The hint hand appears after 5 idle seconds at difficulty 1 and after 10 seconds at
			// any other difficulty.
			if (objectPremotionHand.Length > 0)
			{
				if (!isChangingAnswer)
					floatIdleTimer += Time.deltaTime;
				foreach (GameObject entry in objectPremotionHand)
					entry.SetActive(((GetPlayingDifficultyLevel() == 1) && floatIdleTimer > 5f) || floatIdleTimer > 10f);
			}

			yield return null;
		}

		if (objectPremotionHand.Length > 0)
		{
			foreach (GameObject entry in objectPremotionHand)
				entry.SetActive(false);
		}

		Debug.Log("Answer submitted: " + currentAnswer);
		GetSoundManager().PlaySoundEffect(clipConstruction);
		// The answer is stored as decimal text before SubmitAnswer so the result step can compare
		// strings.
		userAnswerInput = currentAnswer.ToString();
		SubmitAnswer();
	}

	/// <summary>
	/// Plays the construction sequence, shows a building for right or wrong, then scores. In the
	/// tutorial it either starts the game or replays the tutorial.
	/// </summary>
	private IEnumerator GameLoopAnswerResult(bool isTutorial = false)
	{
		GameManager_ZapZapMath.JsonAnswer userAnswer = new GameManager_ZapZapMath.JsonAnswer();

		foundationSmoke.Play();
		shakeObjects = true;

		showPanelBlueprint = false;

		GetSoundManager().PlaySoundEffect(clipClose);
		// The gate closes with smoke and shaking for 2 s, then reopens and the shake stops.
		foreach (UITweener entry in tweenPositionGate)
			entry.PlayReverse();
		yield return new WaitForSeconds(2f);

		ResponseQuestion_P254 _currentQuestion = GetCurrentQuestion();

		foreach (UITweener entry in tweenPositionGate)
			entry.PlayForward();

		shakeObjects = false;
		foundationConstruction.SetActive(false);

		// A plain string comparison of the dialled number's text with the answer field.
		bool isAnswerCorrect = (userAnswerInput == _currentQuestion.answer);
		if (isAnswerCorrect)
		{
			// One of the correct buildings is chosen at random; Random.Range with ints excludes
			// the upper bound.
			foundationBuildingCorrect[UnityEngine.Random.Range(0, foundationBuildingCorrect.Length)].SetActive(true);
		}
		else
		{
			foundationBuildingWrong.SetActive(true);
		}

		yield return new WaitForSeconds(1.5f);

		if (GameSetting.IsNormalGameMode())
		{
			if (isAnswerCorrect)
			{
				GetSoundManager().PlaySoundEffect(winningSoundClip);
				if (!isTutorial)
					IncreaseUserCorrectCount();
				userAnswer.correct = "1";
				ShowCorrect();
				// Each correct answer is worth 1000 points on the score label.
				UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = (GetUserCorrectCount() * 1000).ToString();

				yield return new WaitForSeconds(2f);

				if (!isTutorial)
				{
					UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
				}
				else
				{
					objectTutorialResult[0].SetActive(true);
					tappedSubmit = false;
					// The tutorial waits for a submit tap to close the result panel.
					yield return new WaitUntil(() => tappedSubmit);
					objectTutorialResult[0].SetActive(false);
				}
			}
			else
			{
				GetSoundManager().PlaySoundEffect(losingSoundClip);
				userAnswer.correct = "0";
				ShowWrong();

				yield return new WaitForSeconds(2f);

				if (!isTutorial)
				{
					UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
				}
				else
				{
					objectTutorialResult[1].SetActive(true);
					tappedSubmit = false;
					yield return new WaitUntil(() => tappedSubmit);
					objectTutorialResult[1].SetActive(false);
				}
			}
			if (!isTutorial)
			{
				userAnswer.question_id = _currentQuestion.id;
				userAnswer.answer = userAnswerInput;
				AddUserAnswerIntoList(userAnswer);
				// In accuracy mode, the first wrong answer resets the score and ends the
				// game.
				if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
				{
					ResetUserCorrectCount();
					EndGame();
				}
				else
					NextQuestion();
			}
			else
			{
				// A correct tutorial answer starts the real game; a wrong one restarts the
				// tutorial from step 0.
				if (isAnswerCorrect)
					StartGame();
				else
				{
					tutorialIndex = 0;
					ProceedToGameTutorial();
				}
			}
		}
		else if (GameSetting.IsAdaptiveLearningMode())
		{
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
				labelAnswerDisplayA.text = GameSetting.GetLocalizedString(_currentQuestion.question);
				// Splits the expected answer into tens and units for the correction panel, e.g. 27
				// gives 2 and 7.
				labelAnswerDisplayB.text = (int.Parse(_currentQuestion.answer) / 10).ToString();
				labelAnswerDisplayC.text = (int.Parse(_currentQuestion.answer) % 10).ToString();
				yield return new WaitForSeconds(1.5f);
				panelAnswerDisplay.PlayCorrectPanelIn();
				yield return new WaitForSeconds(3f);
				panelAnswerDisplay.PlayCorrectPanelOut();
				yield return new WaitForSeconds(0.5f);
			}
			// Waits at least one frame, then until the adaptive feedback animation ends, before
			// updating progress.
			do
			{
				yield return null;
			}
			while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
			userAnswer.question_id = _currentQuestion.id;
			userAnswer.answer = userAnswerInput;
			UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
		}
	}

	/// <summary>
	/// Hides every step object and shows the one at tutorialIndex. Past the last step it hides the
	/// blueprint and starts question input.
	/// </summary>
	public void GoToNextTutorialStep()
	{
		foreach (GameObject entry in tutorialStepObjectList)
			entry.SetActive(false);

		if (tutorialIndex < tutorialStepObjectList.Count)
		{
			showPanelBlueprint = true;
			tutorialStepObjectList[tutorialIndex].SetActive(true);
		}
		else
		{
			showPanelBlueprint = false;
			RunNextQuestionAnimation();
		}

		// The index only advances during the tutorial; outside it, it returns to 0.
		if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
			tutorialIndex++;
		else
			tutorialIndex = 0;
	}

	/// <summary>
	/// Sets each wheel's current digit and its wrapped neighbours above and below, e.g. 0 shows 9
	/// and 1, 9 shows 8 and 0.
	/// </summary>
	private void RefreshInputValues(int unit1, int unit2)
	{
		labelAnswerUnitCurrent[0].text = unit1.ToString();
		labelAnswerUnitCurrent[1].text = unit2.ToString();
		if (unit1 > 0)
			labelAnswerUnitPrevious[0].text = (unit1 - 1).ToString();
		else
			labelAnswerUnitPrevious[0].text = "9";
		if (unit1 < 9)
			labelAnswerUnitNext[0].text = (unit1 + 1).ToString();
		else
			labelAnswerUnitNext[0].text = "0";
		if (unit2 > 0)
			labelAnswerUnitPrevious[1].text = (unit2 - 1).ToString();
		else
			labelAnswerUnitPrevious[1].text = "9";
		if (unit2 < 9)
			labelAnswerUnitNext[1].text = (unit2 + 1).ToString();
		else
			labelAnswerUnitNext[1].text = "0";
	}

	/// <summary>
	/// While shakeObjects is true, it moves every listed object by shakeObjectDirection and then
	/// back. Each cycle leaves them where they started.
	/// </summary>
	private IEnumerator ShakeEffect()
	{
		yield return null;

		while (true)
		{
			if (shakeObjects)
			{
				foreach (GameObject entry in listObjectShake)
				{
					entry.transform.localPosition += shakeObjectDirection;
				}
				// Each half-step lasts 1 / shakeObjectIntensity seconds; at 50 that is 20 ms, or
				// 25 full shakes per second.
				yield return new WaitForSeconds(1f / shakeObjectIntensity);
				foreach (GameObject entry in listObjectShake)
				{
					entry.transform.localPosition -= shakeObjectDirection;
				}
				yield return new WaitForSeconds(1f / shakeObjectIntensity);
			}
			else
			{
				yield return null;
			}
		}
	}
}
