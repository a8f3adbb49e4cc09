/*
 * Runs one round of a measuring game: a junk item is drawn at a width equal to the first answer
 * times a pixels-per-unit scale, and the player measures it with tools and sets two counts with
 * knobs. Start fetches server questions, or in debug builds builds dummy ones, and either path
 * reaches GameSetup, which fills parallel question lists and shows the tutorial panel. TutorialYes
 * or TutorialNo starts GameRun, which reads those lists by currentQuestion - 1, treats
 * tappedSubmit as the one input for both submitting and dismissing prompts, and collects answers.
 * After five scored questions StartCalculateResult scores the run, posts it and shows the result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Newtonsoft.Json;
using UnityEngine.UI;
using System;
using System.Globalization;
using TMPro;


public class GameManager_JunkUniter : MonoBehaviour
{
	/// <summary>
	/// Only in a debug build does this skip the server: Start then reads the difficulty locally and
	/// GenerateQuestion builds random questions.
	/// </summary>
	public bool useDummyQuestion;

	/// <summary>
	/// Difficulty level starting at 1; used as globalPixelPerUnitMultiplier[currentDifficulty - 1],
	/// to pick the tool kind in EnableTool, and to choose dummy and tutorial answers. The server
	/// reply overwrites it.
	/// </summary>
	public int currentDifficulty;
	/// <summary>
	/// Deserialized server reply; it stays null on the dummy path, which the answer id lookup and
	/// StartCalculateResult check for.
	/// </summary>
	public JsonResponseP240 sQuestions;

	/// <summary>
	/// Draggable measuring tools, one per index; index 0 measures the first answer and index 1 the
	/// second. Start saves their positions and GameRun restores them each question.
	/// </summary>
	public GameObject[] objectMeasuringTool;
	public UI2DSprite[] objectMeasuringToolSprite;
	public GameObject[] objectMeasuringToolIcon;
	public UILabel[] objectMeasuringToolIconLabel;
	public GameObject[] objectMeasuringToolIconRuler;
	public GameObject[] objectMeasuringToolIconAlt1;
	public GameObject[] objectMeasuringToolIconAlt2;
	/// <summary>
	/// Custom1 sprites are the phone/transistor tool bodies and Custom2 the frame/soda ones; each
	/// body has two shadow copies placed one height above and one below it.
	/// </summary>
	public UI2DSprite[] objectMeasuringToolCustom1Sprite;
	public UI2DSprite[] objectMeasuringToolCustom1Shadow1Sprite;
	public UI2DSprite[] objectMeasuringToolCustom1Shadow2Sprite;
	public UI2DSprite[] objectMeasuringToolCustom2Sprite;
	public UI2DSprite[] objectMeasuringToolCustom2Shadow1Sprite;
	public UI2DSprite[] objectMeasuringToolCustom2Shadow2Sprite;
	/// <summary>
	/// Half-extents of the box the tools are clamped to every input frame: x stays within ±border.x
	/// and y within ±border.y.
	/// </summary>
	public Vector2 objectMeasuringToolBorder;

	/// <summary>
	/// Candidate junk sprites; one is picked at random per question and its width is set to encode
	/// the first answer.
	/// </summary>
	public UI2DSprite[] spriteMeasureJunk;
	public Vector3 spriteMeasureJunkStartPos;
	public Vector3 spriteMeasureJunkCenterPos;
	public Vector3 spriteMeasureJunkSubmitPos;

	public UI2DSprite spriteLeverHandleSubmit;
	public UI2DSprite spriteLeverKnobSubmit;
	public UI2DSprite spriteLeverKnobGlow;
	/// <summary>
	/// Two knobs, index 0 for the first answer and 1 for the second; GameRun reads
	/// currentAdjustment and pushes draggableBox back after each step.
	/// </summary>
	public AnswerKnob_JunkRecycler[] listAnswerKnob;

	public GameObject[] objectShakeOnSubmit;
	/// <summary>
	/// Set while a question waits for input; ShakeObjectsPassively only bumps the machine while
	/// this is true.
	/// </summary>
	bool objectShakePassive;

	public GameObject[] spriteResultCorrect;
	public Vector3 spriteResultSpawnPos;
	public UI2DSprite spriteResultAttention;
	public UI2DSprite[] spriteFailSmoke;
	public UI2DSprite spriteScreenCover;

	/// <summary>
	/// 1-based number of the question being played; 6 selects the tutorial entry, and it is reset
	/// to 0 after each tutorial attempt so the scored run starts at 1.
	/// </summary>
	int currentQuestion;

	public UILabel labelCurrentQuestion;
	public GameObject objectCurrentQuestionWindow;
	public UILabel labelCurrentAnswer1;
	public UILabel[] labelCurrentAnswerUnit1;
	public UILabel labelCurrentAnswer2;
	public UILabel[] labelCurrentAnswerUnit2;

	public UILabel labelStoryText;

	bool isPlayingTutorial;
	public GameObject[] objectTutorialStep;

	public AudioSource audioSourceBGM;
	public AudioSource audioSourceSFX;
	public AudioClip clipAnswerChange;
	public AudioClip clipLeverActivate;
	public AudioClip clipJunkDrop;
	public AudioClip clipMachineShake;
	public AudioClip clipProducePart;
	public AudioClip clipMachineBreak;
	public AudioClip clipResultRight;
	public AudioClip clipResultWrong;

	public GameObject panelLoading;
	public GameObject panelTutorial;
	public GameObject panelGeneralUI;
	public ProgressBar panelProgressBar;
	public GameObject[] panelFeedback;
	public ResultPageScript panelResult;
	public UILabel labelPlayerScore;
	public UILabel labelWorldRecord;
	/// <summary>
	/// Count of correct scored answers; Update shows it times 1000 and StartCalculateResult passes
	/// it to the result calculation.
	/// </summary>
	int playerScore;
	public string[] listUserRankNames = { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };

	const string gameTitle = "Junk Difference";
	public string overrideDifficulty = string.Empty;

	/// <summary>
	/// One entry per scored question in play order, serialized into the result JSON.
	/// </summary>
	List<AnswerP240> listUserAnswer = new List<AnswerP240>();

	/// <summary>
	/// Junk angle in degrees, drawn per question from 45 to 65; EnableTool turns the tools to match
	/// it.
	/// </summary>
	float randomRotation;
	/// <summary>
	/// Set by TapSubmit and cleared by whichever wait consumes it; GameRun uses it for the lever
	/// submit, for advancing tutorial prompts and for the after-tutorial prompts.
	/// </summary>
	bool tappedSubmit;

	#region VARIABLE - Problem Setup
	/// <summary>
	/// Parallel lists indexed alike: entries 0 to 4 are the five questions and entry 5 is the
	/// tutorial question that GenerateQuestion appends last.
	/// </summary>
	List<string> listQuestionDisplay = new List<string>();
	List<int> listAnswer1 = new List<int>();
	List<string> listAnswerType1 = new List<string>();
	List<int> listAnswer2 = new List<int>();
	List<string> listAnswerType2 = new List<string>();
	#endregion

	List<Vector3> objectMeasuringToolInitialPosition = new List<Vector3>();

	/// <summary>
	/// Fraction of the remaining distance the junk's Lerp covers per second; at 60 frames per
	/// second that is 16 × (1/60) ≈ 0.27 of the gap each frame.
	/// </summary>
	public float spriteMeasureJunkLerpRate = 16f;

	/// <summary>
	/// Lever squash speed in scale units per second; LeverAnimation shrinks the handle at this rate
	/// and grows it back at twice this rate.
	/// </summary>
	public float spriteLeverSubmitAdjustRate = 1f;
	public float spriteLeverSubmitAdjustTarget = 0.4f;

	/// <summary>
	/// Per-difficulty factor applied to every pixels-per-unit value, selected by currentDifficulty
	/// - 1.
	/// </summary>
	public float[] globalPixelPerUnitMultiplier = { 1f, 1f, 1f, 1f, 1f };
	/// <summary>
	/// Pixels for one unit of length: an item of n units is drawn n times this wide, e.g. 3 in at
	/// multiplier 1 is 127 × 3 = 381 pixels.
	/// </summary>
	public int pixelPerUnitCentimeters = 50;
	public int pixelPerUnitInches = 127;
	public int pixelPerUnitFeet = 1524;
	/// <summary>
	/// Pixel size of one phone, transistor, frame and soda; phone/transistor is 50/25 = 2 and
	/// frame/soda is 60/20 = 3, the same ratios the dummy questions use for the second answer.
	/// </summary>
	public int pixelPerUnitCustomObject1 = 50;
	public int pixelPerUnitCustomObject2 = 25;
	public int pixelPerUnitCustomObject3 = 60;
	public int pixelPerUnitCustomObject4 = 20;

	/// <summary>
	/// ShakeObjects moves the parts down by Strength, waits Intensity seconds, moves them back up,
	/// waits again, and repeats until Duration seconds have passed.
	/// </summary>
	public float objectShakeOnSubmitStrength = 10f;
	public float objectShakeOnSubmitIntensity = 0.04f;
	public float objectShakeOnSubmitDuration = 0.6f;
	public float objectShakePassiveBetweenBumps = 1.3f;

	/// <summary>
	/// The correct-part sprite starts falling at 200 units per second and slows by 150 per second,
	/// so it moves for about 1.33 seconds and covers about 133 units.
	/// </summary>
	public float spriteResultDescendSpeedInitial = 200f;
	public float spriteResultDescendSpeedDecreaseRate = 150f;
	/// <summary>
	/// Cover alpha changes by this much per second, so a full fade takes about 1 / 1.2 ≈ 0.83
	/// seconds.
	/// </summary>
	public float spriteScreenCoverOpacityAdjustRate = 1.2f;

	const string gameID = "45";
	const string planetID = "240";
	string stringStoryText = "Hey Mathling, help us recycle junk and make them into usable parts.";

	/// <summary>
	/// Seconds left for the time bonus; it counts down only while GameRun waits for knob input, and
	/// what remains is passed to the result calculation.
	/// </summary>
	float timeBonus = 240f;

	/// <summary>
	/// Puts every tool, icon, label and junk sprite into its hidden starting state, records the
	/// tool positions, then loads questions locally or from the server; both routes end in
	/// GameSetup.
	/// </summary>
	void Start()
	{
		panelLoading.SetActive(true);
		panelTutorial.SetActive(false);
		objectCurrentQuestionWindow.SetActive(false);
		spriteScreenCover.gameObject.SetActive(true);

		spriteLeverKnobGlow.gameObject.SetActive(false);

		labelCurrentAnswer1.text = "0";
		labelCurrentAnswer2.text = "0";
		foreach (var label in labelCurrentAnswerUnit1) label.text = "-";
		foreach (var label in labelCurrentAnswerUnit2) label.text = "-";

		// Must happen before GameRun, which restores these positions by index at the start of each
		// question.
		for (var i = 0; i < objectMeasuringTool.Length; i++)
			objectMeasuringToolInitialPosition.Add(objectMeasuringTool[i].transform.localPosition);

		foreach (var toolIcon in objectMeasuringToolIcon)
			toolIcon.SetActive(true);
		foreach (var toolRuler in objectMeasuringToolIconRuler)
			toolRuler.SetActive(false);
		foreach (var toolIconAlt1 in objectMeasuringToolIconAlt1)
			toolIconAlt1.SetActive(false);
		foreach (var toolIconAlt2 in objectMeasuringToolIconAlt2)
			toolIconAlt2.SetActive(false);
		foreach (var toolSprite in objectMeasuringToolSprite)
			toolSprite.gameObject.SetActive(false);
		foreach (var toolCustom1 in objectMeasuringToolCustom1Sprite)
			toolCustom1.gameObject.SetActive(false);
		foreach (var toolCustom1Shadow in objectMeasuringToolCustom1Shadow1Sprite)
			toolCustom1Shadow.gameObject.SetActive(false);
		foreach (var toolCustom1Shadow in objectMeasuringToolCustom1Shadow2Sprite)
			toolCustom1Shadow.gameObject.SetActive(false);
		foreach (var toolCustom2 in objectMeasuringToolCustom2Sprite)
			toolCustom2.gameObject.SetActive(false);
		foreach (var toolCustom2Shadow in objectMeasuringToolCustom2Shadow1Sprite)
			toolCustom2Shadow.gameObject.SetActive(false);
		foreach (var toolCustom2Shadow in objectMeasuringToolCustom2Shadow2Sprite)
			toolCustom2Shadow.gameObject.SetActive(false);

		foreach (var sample in spriteMeasureJunk)
			sample.gameObject.SetActive(false);

		// Colliders stay off until a question starts, so the tools can't be dragged during loading
		// or the tutorial choice.
		foreach (var measuredObject in objectMeasuringTool)
			measuredObject.GetComponent<BoxCollider2D>().enabled = false;

		// Debug-only offline path: the difficulty comes from the saved preference, or from
		// overrideDifficulty when it is set, and is parsed as an integer; otherwise the server is
		// asked.
		if (Debug.isDebugBuild && useDummyQuestion)
		{
			var containString = PlayerPrefs.GetString("playerSelectedDiff");

			if (Debug.isDebugBuild && overrideDifficulty != string.Empty)
				containString = overrideDifficulty;

			currentDifficulty = int.Parse(containString);

			StartCoroutine(GameSetup());
		}
		else
			GETQuestion();
	}

	/// <summary>
	/// Waits one frame, fills the question lists, then hides the loading panel and shows the
	/// tutorial choice; on the server path it runs only after ConvertedReturnGETJSON has set
	/// sQuestions and currentDifficulty.
	/// </summary>
	IEnumerator GameSetup()
	{
		yield return null;

		labelStoryText.text = GameSetting.GetLocalizedString(stringStoryText);

		GenerateQuestion();

		panelLoading.SetActive(false);
		panelTutorial.SetActive(true);
		audioSourceBGM.Play();
	}

	/// <summary>
	/// Appends six entries to the parallel lists: five questions, random in the dummy path and from
	/// sQuestions otherwise, then a fixed tutorial question for the current difficulty. It never
	/// clears the lists, so it must run once per session for GameRun to find the tutorial at index
	/// 5.
	/// </summary>
	void GenerateQuestion()
	{
		var questionText = string.Empty;
		var answerValue = 0;
		var answerType = string.Empty;
		var answerValue2 = 0;
		var answerType2 = string.Empty;

		if (Debug.isDebugBuild && useDummyQuestion)
		{
			Debug.Log("Generating questions for offline use...");

			// When running offline, questions will be generated.
			for (int i = 0; i < 5; i++)
			{
				questionText = "Input the lengths of this item!";

				switch (currentDifficulty)
				{
					case 1:
						// Random.Range with ints excludes the upper bound, so answerValue is 1 to
						// 5 and the transistor count is double it, e.g. 3 phones = 6 transistors.
						answerValue = UnityEngine.Random.Range(1, 6);
						answerValue2 = answerValue * 2;

						answerType = "phone";
						answerType2 = "transistor";

						break;
					case 2:
						// Frames 1 to 5 with three sodas per frame, e.g. 4 frames = 12 sodas.
						answerValue = UnityEngine.Random.Range(1, 6);
						answerValue2 = answerValue * 3;

						answerType = "frame";
						answerType2 = "soda";

						break;
					// For any other difficulty the values keep what they held, so every dummy
					// entry stays 0 with an empty unit.
					default:
						break;
				}

				listQuestionDisplay.Add(questionText);
				listAnswer1.Add(answerValue);
				listAnswerType1.Add(answerType);
				listAnswer2.Add(answerValue2);
				listAnswerType2.Add(answerType2);

				Debug.Log(
					(i + 1) + ": " + questionText +
					" | " + answerValue + " " + answerType +
					" | " + answerValue2 + " " + answerType2
				);
			}
		}
		else
		{
			Debug.Log("Using online-generated questions...");

			// Generate the question listing data, which include the string and integer.
			for (int i = 0; i < 5; i++)
			{
				// Reads entries 0 to 4 of the reply's question list, so the reply must hold at
				// least five questions.
				questionText = sQuestions.data.questions[i].question;
				// Server answers are strings that may hold decimals and are rounded to whole
				// numbers, since the knobs only step by one. float.Parse uses the invariant culture.
				answerValue = Mathf.RoundToInt(float.Parse(sQuestions.data.questions[i].answer_1, CultureInfo.InvariantCulture));
				answerType = sQuestions.data.questions[i].answer_1_unit;
				answerValue2 = Mathf.RoundToInt(float.Parse(sQuestions.data.questions[i].answer_2, CultureInfo.InvariantCulture));
				answerType2 = sQuestions.data.questions[i].answer_2_unit;

				listQuestionDisplay.Add(questionText);
				listAnswer1.Add(answerValue);
				listAnswerType1.Add(answerType);
				listAnswer2.Add(answerValue2);
				listAnswerType2.Add(answerType2);

				Debug.Log(
					(i + 1) + ": " + questionText +
					" | " + answerValue + " " + answerType +
					" | " + answerValue2 + " " + answerType2
				);
			}
		}

		//	Generate the tutorial question.
		questionText = "Input the lengths of this item!";

		// Tutorial answers are fixed per difficulty; in the default case 2 in and 5 cm describe
		// nearly the same length.
		switch (currentDifficulty)
		{
			case 1:
				answerValue = 2;
				answerValue2 = 4;

				answerType = "phone";
				answerType2 = "transistor";

				break;
			case 2:
				answerValue = 1;
				answerValue2 = 3;

				answerType = "frame";
				answerType2 = "soda";

				break;
			default:
				answerValue = 2;
				answerValue2 = 5;

				answerType = "in";
				answerType2 = "cm";

				break;
		}

		listQuestionDisplay.Add(questionText);
		listAnswer1.Add(answerValue);
		listAnswerType1.Add(answerType);
		listAnswer2.Add(answerValue2);
		listAnswerType2.Add(answerType2);

		Debug.Log(
			"Tutorial: " + questionText +
			" | " + answerValue + " " + answerType +
			" | " + answerValue2 + " " + answerType2
		);
	}

	/// <summary>
	/// The score label is rebuilt every frame as playerScore × 1000, e.g. 3 correct answers show
	/// 3000.
	/// </summary>
	void Update()
	{
		labelPlayerScore.text = (playerScore * 1000).ToString();
	}

	#region SUBPROGRAM
	/// <summary>
	/// Plays a one-shot on the effects source and does nothing when either the source or the clip
	/// is unassigned.
	/// </summary>
	void PlaySound(AudioClip clip)
	{
		if (audioSourceSFX != null && clip != null)
			audioSourceSFX.PlayOneShot(clip);
	}

	/// <summary>
	/// Squashes the lever handle's y scale from 1 down to spriteLeverSubmitAdjustTarget and back,
	/// keeping the knob at the handle's top (height × scale above the handle). With rate 1 and
	/// target 0.4 the way down takes about 0.6 seconds and the way up about 0.3.
	/// </summary>
	IEnumerator LeverAnimation()
	{
		yield return null;
		PlaySound(clipLeverActivate);

		var floatCorrectScaleY = 1f;

		while (floatCorrectScaleY > spriteLeverSubmitAdjustTarget)
		{
			spriteLeverHandleSubmit.transform.localScale =
				new Vector3(1f, floatCorrectScaleY, 1f);
			spriteLeverKnobSubmit.transform.localPosition =
				spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height * floatCorrectScaleY;

			yield return null;
			floatCorrectScaleY -= spriteLeverSubmitAdjustRate * Time.deltaTime;
		}

		// Snaps to the target so the rise starts from the same scale regardless of how far the
		// last frame overshot.
		floatCorrectScaleY = spriteLeverSubmitAdjustTarget;

		while (floatCorrectScaleY < 1f)
		{
			spriteLeverHandleSubmit.transform.localScale =
				new Vector3(1f, floatCorrectScaleY, 1f);
			spriteLeverKnobSubmit.transform.localPosition =
				spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height * floatCorrectScaleY;

			yield return null;
			floatCorrectScaleY += (spriteLeverSubmitAdjustRate * Time.deltaTime) * 2;
		}

		// Clampdown
		spriteLeverKnobSubmit.transform.localPosition =
			spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height;
		// Ends at full size with the knob at the handle's full height, since the rising loop can
		// stop past 1.
		spriteLeverHandleSubmit.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Each down-up cycle lasts about twice objectShakeOnSubmitIntensity; with 0.04 and 0.6 that is
	/// about 0.08 seconds per cycle, roughly seven or eight cycles. Every move down is matched by a
	/// move up, so the parts end where they began.
	/// </summary>
	IEnumerator ShakeObjects()
	{
		yield return null;
		PlaySound(clipMachineShake);

		var shakeTime = 0f;

		while (shakeTime < objectShakeOnSubmitDuration)
		{
			foreach (var obj in objectShakeOnSubmit)
				obj.transform.localPosition += Vector3.down * objectShakeOnSubmitStrength;

			for (var float1 = 0f; float1 < objectShakeOnSubmitIntensity; float1 += Time.deltaTime)
			{
				shakeTime += Time.deltaTime;
				yield return null;
			}

			foreach (var obj in objectShakeOnSubmit)
				obj.transform.localPosition += Vector3.up * objectShakeOnSubmitStrength;

			for (var float1 = 0f; float1 < objectShakeOnSubmitIntensity; float1 += Time.deltaTime)
			{
				shakeTime += Time.deltaTime;
				yield return null;
			}
		}
	}

	/// <summary>
	/// Runs for the life of the component once GameRun starts it: every
	/// objectShakePassiveBetweenBumps seconds, while objectShakePassive is set, it drops the parts
	/// by half the submit strength (5 units by default) for 1.2 × Intensity seconds and raises them
	/// back.
	/// </summary>
	IEnumerator ShakeObjectsPassively()
	{
		yield return null;

		while (true)
		{
			yield return new WaitForSeconds(objectShakePassiveBetweenBumps);

			if (objectShakePassive)
			{
				foreach (var obj in objectShakeOnSubmit)
					obj.transform.localPosition += Vector3.down * 0.5f * objectShakeOnSubmitStrength;

				yield return new WaitForSeconds(objectShakeOnSubmitIntensity * 1.2f);

				foreach (var obj in objectShakeOnSubmit)
					obj.transform.localPosition += Vector3.up * 0.5f * objectShakeOnSubmitStrength;
			}
		}
	}
	#endregion

	#region GAMEPLAY_FUNCTION
	/// <summary>
	/// Drives the whole session: each pass sets up one question, polls the knobs until a valid
	/// submit, animates the outcome, then records the answer or replays the tutorial. The loop ends
	/// when currentQuestion reaches 5 outside tutorial mode.
	/// </summary>
	IEnumerator GameRun()
	{
		yield return null;
		StartCoroutine(ShakeObjectsPassively());

		while (currentQuestion < 5)
		{
			currentQuestion++;

			//	If it's tutorial, skip all printing question sequences and go straight to the tutorial #7
			if (isPlayingTutorial)
				currentQuestion = 6;

			Debug.Log("Question " + (currentQuestion) + ".");

			var currentAnswer1 = 0;
			var currentAnswer2 = 0;
			// Index currentQuestion - 1 maps questions 1 to 5 onto entries 0 to 4 and the
			// tutorial's 6 onto entry 5.
			var currentUnit1 = listAnswerType1[currentQuestion - 1];
			var currentUnit2 = listAnswerType2[currentQuestion - 1];
			var correctAnswer1 = listAnswer1[currentQuestion - 1];
			var correctAnswer2 = listAnswer2[currentQuestion - 1];
			var junkItemUse = UnityEngine.Random.Range(0, spriteMeasureJunk.Length);
			var objWidth = 0;

			// The idle bumps run while the player is answering and are switched off after submit.
			objectShakePassive = true;
			randomRotation = UnityEngine.Random.Range(45f, 65f);
			// Starts as the difficulty's multiplier; the phone and frame branches below replace it
			// with a later entry when currentDifficulty is 5, before the second tool and the junk
			// width use it.
			var finalGlobalPPUMultiplier = globalPixelPerUnitMultiplier[currentDifficulty - 1];

			for (var i = 0; i < objectMeasuringTool.Length; i++)
				objectMeasuringTool[i].transform.localPosition = objectMeasuringToolInitialPosition[i];

			// Generate question
			objectCurrentQuestionWindow.SetActive(true);
			labelCurrentQuestion.text = GameSetting.GetLocalizedString(listQuestionDisplay[currentQuestion - 1]);
			foreach (var toolRuler in objectMeasuringToolIconRuler)
				toolRuler.SetActive(false);
			foreach (var toolIconAlt1 in objectMeasuringToolIconAlt1)
				toolIconAlt1.SetActive(false);
			foreach (var toolIconAlt2 in objectMeasuringToolIconAlt2)
				toolIconAlt2.SetActive(false);
			foreach (var toolSprite in objectMeasuringToolSprite)
				toolSprite.gameObject.SetActive(false);
			foreach (var toolCustom1 in objectMeasuringToolCustom1Sprite)
				toolCustom1.gameObject.SetActive(false);
			// Shadows are switched on here while the bodies stay off; EnableTool shows the
			// matching body when the tool icon is tapped.
			foreach (var toolCustom1Shadow1 in objectMeasuringToolCustom1Shadow1Sprite)
				toolCustom1Shadow1.gameObject.SetActive(true);
			foreach (var toolCustom1Shadow2 in objectMeasuringToolCustom1Shadow2Sprite)
				toolCustom1Shadow2.gameObject.SetActive(true);
			foreach (var toolCustom2 in objectMeasuringToolCustom2Sprite)
				toolCustom2.gameObject.SetActive(false);
			foreach (var toolCustom2Shadow1 in objectMeasuringToolCustom2Shadow1Sprite)
				toolCustom2Shadow1.gameObject.SetActive(true);
			foreach (var toolCustom2Shadow2 in objectMeasuringToolCustom2Shadow2Sprite)
				toolCustom2Shadow2.gameObject.SetActive(true);

			// Unit labels are shown by default and hidden again below for phone and frame
			// questions.
			labelCurrentAnswerUnit1[0].gameObject.SetActive(true);
			labelCurrentAnswerUnit2[0].gameObject.SetActive(true);

			// Loops over the icons but also indexes the tools and the sprite arrays with i, so
			// those arrays need at least as many entries as objectMeasuringToolIcon.
			for (int i = 0; i < objectMeasuringToolIcon.Length; i++)
			{
				objectMeasuringTool[i].GetComponent<BoxCollider2D>().enabled = true;
				objectMeasuringTool[i].transform.rotation = Quaternion.Euler(Vector3.zero);

				objectMeasuringToolIcon[i].SetActive(true);
				objectMeasuringToolIcon[i].GetComponent<TweenPosition>().enabled = true;
				objectMeasuringToolIcon[i].GetComponent<TweenPosition>().ResetToBeginning();
				objectMeasuringToolIcon[i].GetComponent<TweenPosition>().PlayForward();
				objectMeasuringToolIcon[i].GetComponent<TweenScale>().ResetToBeginning();
				objectMeasuringToolIcon[i].GetComponent<TweenScale>().PlayForward();
				objectMeasuringToolIcon[i].GetComponent<UIWidget>().alpha = 1f;

				// Use unique tools. These contain the shadows to not look flat.
				// Phone
				if (i == 0 && currentUnit1 == "phone")
				{
					if (currentDifficulty == 5)
						finalGlobalPPUMultiplier = globalPixelPerUnitMultiplier[5];

					foreach (var toolIconAlt1 in objectMeasuringToolIconAlt1)
						toolIconAlt1.SetActive(true);

					var currentSprite = objectMeasuringToolCustom1Sprite[i];
					// calculatedHeight is the pixel height of one unit, e.g. 50 × 1 = 50; the body
					// and both shadows take this height, and the shadows are placed one height
					// above and below, so the tool shows three units stacked.
					var calculatedHeight = Mathf.RoundToInt(pixelPerUnitCustomObject1 * finalGlobalPPUMultiplier);

					objectMeasuringToolCustom1Shadow2Sprite[i].height = calculatedHeight;
					objectMeasuringToolCustom1Shadow1Sprite[i].height =
					currentSprite.height = calculatedHeight;

					objectMeasuringToolCustom1Shadow1Sprite[i].transform.localPosition =
						Vector3.up * objectMeasuringToolCustom1Shadow1Sprite[i].height;
					objectMeasuringToolCustom1Shadow2Sprite[i].transform.localPosition =
						Vector3.down * objectMeasuringToolCustom1Shadow2Sprite[i].height;

					// Both tool labels are set here while i is 0, since the unit pair is fixed for
					// the question.
					objectMeasuringToolIconLabel[0].text = GameSetting.GetLocalizedString("Phone");
					objectMeasuringToolIconLabel[1].text = GameSetting.GetLocalizedString("Transistor");

					// Element 0 of each unit label array is hidden for custom objects; the
					// remaining elements get the localized plural name further down.
					labelCurrentAnswerUnit1[0].gameObject.SetActive(false);
					labelCurrentAnswerUnit2[0].gameObject.SetActive(false);
				}
				else if (i == 1 && currentUnit2 == "transistor")
				{
					var currentSprite = objectMeasuringToolCustom1Sprite[i];
					var calculatedHeight = Mathf.RoundToInt(pixelPerUnitCustomObject2 * finalGlobalPPUMultiplier);

					// A chained assignment gives the body and both shadows the same height, 25
					// pixels at multiplier 1.
					objectMeasuringToolCustom1Shadow2Sprite[i].height =
					objectMeasuringToolCustom1Shadow1Sprite[i].height =
					currentSprite.height = calculatedHeight;

					objectMeasuringToolCustom1Shadow1Sprite[i].transform.localPosition =
						Vector3.up * objectMeasuringToolCustom1Shadow1Sprite[i].height;
					objectMeasuringToolCustom1Shadow2Sprite[i].transform.localPosition =
						Vector3.down * objectMeasuringToolCustom1Shadow2Sprite[i].height;
				}
				// Frame
				else if (i == 0 && currentUnit1 == "frame")
				{
					if (currentDifficulty == 5)
						finalGlobalPPUMultiplier = globalPixelPerUnitMultiplier[6];

					foreach (var toolIconAlt2 in objectMeasuringToolIconAlt2)
						toolIconAlt2.SetActive(true);

					var currentSprite = objectMeasuringToolCustom2Sprite[i];
					// One frame is 60 pixels tall at multiplier 1.
					var calculatedHeight = Mathf.RoundToInt(pixelPerUnitCustomObject3 * finalGlobalPPUMultiplier);

					objectMeasuringToolCustom2Shadow2Sprite[i].height = calculatedHeight;
					objectMeasuringToolCustom2Shadow1Sprite[i].height =
					currentSprite.height = calculatedHeight;

					objectMeasuringToolCustom2Shadow1Sprite[i].transform.localPosition =
						Vector3.up * objectMeasuringToolCustom2Shadow1Sprite[i].height;
					objectMeasuringToolCustom2Shadow2Sprite[i].transform.localPosition =
						Vector3.down * objectMeasuringToolCustom2Shadow2Sprite[i].height;

					objectMeasuringToolIconLabel[0].text = GameSetting.GetLocalizedString("Frame");
					objectMeasuringToolIconLabel[1].text = GameSetting.GetLocalizedString("Soda");

					labelCurrentAnswerUnit1[0].gameObject.SetActive(false);
					labelCurrentAnswerUnit2[0].gameObject.SetActive(false);
				}
				else if (i == 1 && currentUnit2 == "soda")
				{
					var currentSprite = objectMeasuringToolCustom2Sprite[i];
					// One soda is 20 pixels tall at multiplier 1, so 3 sodas span 1 frame.
					var calculatedHeight = Mathf.RoundToInt(pixelPerUnitCustomObject4 * finalGlobalPPUMultiplier);

					objectMeasuringToolCustom2Shadow2Sprite[i].height = calculatedHeight;
					objectMeasuringToolCustom2Shadow1Sprite[i].height =
						currentSprite.height = calculatedHeight;

					objectMeasuringToolCustom2Shadow1Sprite[i].transform.localPosition =
						Vector3.up * objectMeasuringToolCustom2Shadow1Sprite[i].height;
					objectMeasuringToolCustom2Shadow2Sprite[i].transform.localPosition =
						Vector3.down * objectMeasuringToolCustom2Shadow2Sprite[i].height;
				}
				else
				{
					// Use rulers for anything else
					foreach (var toolRuler in objectMeasuringToolIconRuler)
						toolRuler.SetActive(true);
					// Every tool label reads Ruler as soon as any tool falls into this branch.
					foreach (var toolIconLabel in objectMeasuringToolIconLabel)
						toolIconLabel.text = GameSetting.GetLocalizedString("Ruler");

					//	Identify the unit measured by this tool.
					var objectUnit = string.Empty;

					if (i == 0)
						objectUnit = currentUnit1;
					else
						objectUnit = currentUnit2;

					// Scale relative to a 50-pixel base: for inches 127 × 1 / 50 = 2.54 and for
					// feet 1524 / 50 = 30.48. A unit not listed leaves 0, which shrinks the ruler
					// sprite to nothing.
					var rulerScale = 0f;

					switch (objectUnit)
					{
						case "in":
							rulerScale = 1f * pixelPerUnitInches * finalGlobalPPUMultiplier / 50;
							break;
						case "ft":
							rulerScale = 1f * pixelPerUnitFeet * finalGlobalPPUMultiplier / 50;
							break;
						case "cm":
							rulerScale = 1f * pixelPerUnitInches * finalGlobalPPUMultiplier / 50;
							break;
						default:
							break;
					}

					objectMeasuringToolSprite[i].transform.localScale = Vector3.one * rulerScale;

					Debug.Log(objectUnit + " ruler scale: " + rulerScale + "x");
				}

			}

			// Generate Measureable Item
			foreach (var sample in spriteMeasureJunk)
				sample.transform.localPosition = spriteMeasureJunkStartPos;

			// Only the chosen junk is activated; all of them were moved to the start position
			// above, and the used one is hidden again after submit.
			spriteMeasureJunk[junkItemUse].gameObject.SetActive(true);
			spriteMeasureJunk[junkItemUse].transform.rotation = Quaternion.Euler(0f, 0f, randomRotation);

			// The junk width encodes only the first answer in the first unit's pixels per unit,
			// e.g. 2 phones at multiplier 1 give 50 × 2 = 100 pixels; the second answer has to be
			// found with the second tool.
			switch (currentUnit1)
			{
				case "in":
					objWidth = Mathf.RoundToInt(pixelPerUnitInches * correctAnswer1 * finalGlobalPPUMultiplier);

					foreach (var mesLabel in labelCurrentAnswerUnit1)
						mesLabel.text = currentUnit1;
					foreach (var mesLabel in labelCurrentAnswerUnit2)
						mesLabel.text = currentUnit2;

					break;

				case "ft":
					objWidth = Mathf.RoundToInt(pixelPerUnitFeet * correctAnswer1 * finalGlobalPPUMultiplier);

					foreach (var mesLabel in labelCurrentAnswerUnit1)
						mesLabel.text = currentUnit1;
					foreach (var mesLabel in labelCurrentAnswerUnit2)
						mesLabel.text = currentUnit2;

					break;

				case "cm":
					objWidth = Mathf.RoundToInt(pixelPerUnitCentimeters * correctAnswer1 * finalGlobalPPUMultiplier);

					foreach (var mesLabel in labelCurrentAnswerUnit1)
						mesLabel.text = currentUnit1;
					foreach (var mesLabel in labelCurrentAnswerUnit2)
						mesLabel.text = currentUnit2;

					break;
				case "phone":
					objWidth = Mathf.RoundToInt(pixelPerUnitCustomObject1 * correctAnswer1 * finalGlobalPPUMultiplier);

					// Custom units get a pluralized key, e.g. phone becomes phones, looked up
					// through GetLocalizedString.
					foreach (var mesLabel in labelCurrentAnswerUnit1)
						mesLabel.text = GameSetting.GetLocalizedString(currentUnit1 + "s");
					foreach (var mesLabel in labelCurrentAnswerUnit2)
						mesLabel.text = GameSetting.GetLocalizedString(currentUnit2 + "s");

					break;
				case "frame":
					objWidth = Mathf.RoundToInt(pixelPerUnitCustomObject3 * correctAnswer1 * finalGlobalPPUMultiplier);

					foreach (var mesLabel in labelCurrentAnswerUnit1)
						mesLabel.text = GameSetting.GetLocalizedString(currentUnit1 + "s");
					foreach (var mesLabel in labelCurrentAnswerUnit2)
						mesLabel.text = GameSetting.GetLocalizedString(currentUnit2 + "s");

					break;
				// Any other unit leaves objWidth at 0 and the unit labels as they were from the
				// previous question.
				default:
					break;
			}

			spriteMeasureJunk[junkItemUse].width = objWidth;

			foreach (var successPart in spriteResultCorrect)
				successPart.SetActive(false);
			// Each knob is reset before this question's input loop reads it.
			foreach (var knob in listAnswerKnob)
				knob.Reset();

			// Fades away the cover, which Start made visible or the previous result's fade-in
			// raised.
			StartCoroutine(ScreenCoverFadeOut());

			if (isPlayingTutorial)
			{
				// Prompts 0 and 1 are kept for the after-tutorial questions, so the step prompts
				// start at index 2; each waits for one TapSubmit while the junk keeps sliding to
				// the centre.
				var currentTutorialPrompt = 2;

				while (currentTutorialPrompt < objectTutorialStep.Length)
				{
					objectTutorialStep[currentTutorialPrompt].SetActive(true);
					tappedSubmit = false;

					while (!tappedSubmit)
					{
						// Move the junk towards the center.
						spriteMeasureJunk[junkItemUse].transform.localPosition = Vector3.Lerp
						(
							spriteMeasureJunk[junkItemUse].transform.localPosition,
							spriteMeasureJunkCenterPos, spriteMeasureJunkLerpRate * Time.deltaTime
						);

						yield return null;
					}

					objectTutorialStep[currentTutorialPrompt].SetActive(false);

					currentTutorialPrompt++;
				}
			}

			// Input loop: knob values change by one per threshold crossing, and a submit is only
			// accepted when both answers are nonzero.
			while (true)
			{
				timeBonus -= Time.deltaTime;

				labelCurrentAnswer1.text = currentAnswer1.ToString();
				labelCurrentAnswer2.text = currentAnswer2.ToString();

				if (tappedSubmit)
				{
					// Cleared either way, so a rejected tap with a zero answer doesn't count again
					// on the next frame.
					tappedSubmit = false;

					// Cannot submit if at least one is zero.
					if (currentAnswer1 != 0 && currentAnswer2 != 0)
						break;
				}

				// Past ±1 the knob counts one step: the answer changes by one and the drag box is
				// pushed back by dragRequirementToSwitch the other way, so a long drag gives
				// several steps, at most one per knob per frame.
				if (listAnswerKnob[0].currentAdjustment < -1f)
				{
					listAnswerKnob[0].draggableBox.transform.localPosition +=
						Vector3.right * listAnswerKnob[0].dragRequirementToSwitch;

					PlaySound(clipAnswerChange);

					currentAnswer1--;
				}
				if (listAnswerKnob[0].currentAdjustment > 1f)
				{
					listAnswerKnob[0].draggableBox.transform.localPosition +=
						Vector3.left * listAnswerKnob[0].dragRequirementToSwitch;

					PlaySound(clipAnswerChange);

					currentAnswer1++;
				}
				if (listAnswerKnob[1].currentAdjustment < -1f)
				{
					listAnswerKnob[1].draggableBox.transform.localPosition +=
						Vector3.right * listAnswerKnob[1].dragRequirementToSwitch;

					PlaySound(clipAnswerChange);

					currentAnswer2--;
				}
				if (listAnswerKnob[1].currentAdjustment > 1f)
				{
					listAnswerKnob[1].draggableBox.transform.localPosition +=
						Vector3.left * listAnswerKnob[1].dragRequirementToSwitch;

					PlaySound(clipAnswerChange);

					currentAnswer2++;
				}

				// Clamped after the knob steps, so answers stay in 0 to 102 and turning below 0
				// has no effect.
				currentAnswer1 = Mathf.Clamp(currentAnswer1, 0, 102);
				currentAnswer2 = Mathf.Clamp(currentAnswer2, 0, 102);

				// Move the junk towards the center.
				spriteMeasureJunk[junkItemUse].transform.localPosition = Vector3.Lerp
				(
					spriteMeasureJunk[junkItemUse].transform.localPosition,
					spriteMeasureJunkCenterPos, spriteMeasureJunkLerpRate * Time.deltaTime
				);

				// Keeps each dragged tool inside the border box.
				foreach (var measureObj in objectMeasuringTool)
				{
					// Clamps down pos on screen.
					var tempPos = measureObj.transform.localPosition;

					tempPos.x = Mathf.Clamp(
						tempPos.x,
						-objectMeasuringToolBorder.x,
						objectMeasuringToolBorder.x);
					tempPos.y = Mathf.Clamp(
						tempPos.y,
						-objectMeasuringToolBorder.y,
						objectMeasuringToolBorder.y);

					measureObj.transform.localPosition = tempPos;
				}

				// The glow is on exactly when a submit would be accepted.
				if (currentAnswer1 != 0 && currentAnswer2 != 0)
					// Turn on the glow.
					spriteLeverKnobGlow.gameObject.SetActive(true);
				else
					// Turn off the glow.
					spriteLeverKnobGlow.gameObject.SetActive(false);

				yield return null;
			}

			// Input is closed: colliders off, tool bodies hidden, and icons left of centre slide
			// back by reversing their tween.
			objectShakePassive = false;
			objectCurrentQuestionWindow.SetActive(false);

			foreach (var measures in objectMeasuringTool)
				measures.GetComponent<BoxCollider2D>().enabled = false;

			foreach (var toolIcon in objectMeasuringToolIcon)
				if (toolIcon.activeSelf)
					if (toolIcon.transform.localPosition.x < 0)
						toolIcon.GetComponent<TweenPosition>().PlayReverse();

			foreach (var toolSprite in objectMeasuringToolSprite)
				toolSprite.gameObject.SetActive(false);
			foreach (var toolCustom1 in objectMeasuringToolCustom1Sprite)
				toolCustom1.gameObject.SetActive(false);
			foreach (var toolCustom2 in objectMeasuringToolCustom2Sprite)
				toolCustom2.gameObject.SetActive(false);

			// The lever animation runs alongside; the junk drop starts 0.4 seconds in.
			StartCoroutine(LeverAnimation());
			spriteLeverKnobGlow.gameObject.SetActive(false);

			yield return new WaitForSeconds(0.4f);

			PlaySound(clipJunkDrop);

			// Frame-time loop of about 0.8 seconds that pulls the junk toward the submit position.
			for (float i = 0f; i < 0.8f; i += Time.deltaTime)
			{
				spriteMeasureJunk[junkItemUse].transform.localPosition = Vector3.Lerp
				(
					spriteMeasureJunk[junkItemUse].transform.localPosition,
					spriteMeasureJunkSubmitPos, Time.deltaTime * spriteMeasureJunkLerpRate
				);

				yield return null;
			}

			spriteMeasureJunk[junkItemUse].gameObject.SetActive(false);

			StartCoroutine(ShakeObjects());

			// Waits out the shake plus one more second before judging.
			for (float i = 0f; i < 1 + objectShakeOnSubmitDuration; i += Time.deltaTime)
				yield return null;

			var userAnswer = new AnswerP240();
			// The question id is read using the same index as the question lists, only for
			// server questions outside the tutorial; only non-tutorial answers are stored.
			if (!isPlayingTutorial && sQuestions != null)
				userAnswer.question_id = sQuestions.data.questions[currentQuestion - 1].id.ToString();
			// Stored answer text, e.g. 3 phones and 6 transistors give "3 phone + 6 transistor".
			userAnswer.answer = currentAnswer1 + " " + currentUnit1 + " + " + currentAnswer2 + " " + currentUnit2;

			var questionCorrect = false;

			// Both counts must match exactly; there is no partial credit.
			if (currentAnswer1 == correctAnswer1 && currentAnswer2 == correctAnswer2)
			{
				Debug.Log("Success!");
				PlaySound(clipProducePart);

				spriteResultAttention.GetComponent<TweenScale>().ResetToBeginning();
				spriteResultAttention.GetComponent<TweenScale>().PlayForward();
				spriteResultAttention.GetComponent<TweenAlpha>().ResetToBeginning();
				spriteResultAttention.GetComponent<TweenAlpha>().PlayForward();

				var correctItem = UnityEngine.Random.Range(0, spriteResultCorrect.Length);

				spriteResultCorrect[correctItem].SetActive(true);
				spriteResultCorrect[correctItem].transform.localPosition = spriteResultSpawnPos;

				// Speed drops linearly with frame time, so the loop ends when speed reaches 0,
				// independent of frame rate.
				for (var descendSpeed = spriteResultDescendSpeedInitial;
						descendSpeed > 0f; descendSpeed -= spriteResultDescendSpeedDecreaseRate * Time.deltaTime)
				{
					spriteResultCorrect[correctItem].transform.localPosition +=
						Vector3.down * descendSpeed * Time.deltaTime;

					yield return null;
				}

				panelFeedback[0].SetActive(true);

				PlaySound(clipResultRight);

				for (var float1 = 0f; float1 < 1.2f; float1 += Time.deltaTime)
					yield return null;

				// Tutorial results change neither the progress bar nor the score.
				if (!isPlayingTutorial)
				{
					// Progress slots are zero-based, so question 1 fills slot 0.
					panelProgressBar.UpdateProgressBar(currentQuestion - 1, true);
					playerScore++;
				}

				for (var float1 = 0f; float1 < 0.3f; float1 += Time.deltaTime)
					yield return null;

				// The cover fades in over the last second so the next question is set up behind
				// it.
				StartCoroutine(ScreenCoverFadeIn());

				for (var float1 = 0f; float1 < 1f; float1 += Time.deltaTime)
					yield return null;

				panelFeedback[0].SetActive(false);

				userAnswer.correct = "1";
				questionCorrect = true;
			}
			else
			{
				Debug.Log("Failure...");
				PlaySound(clipMachineBreak);

				foreach (var smoke in spriteFailSmoke)
				{
					smoke.gameObject.SetActive(true);
					smoke.GetComponent<TweenAlpha>().ResetToBeginning();
					smoke.GetComponent<TweenPosition>().ResetToBeginning();
				}

				// Smoke tweens are reset and the break sound plays; the wrong-answer panel appears
				// 1.4 seconds later.
				yield return new WaitForSeconds(1.4f);

				panelFeedback[1].SetActive(true);

				PlaySound(clipResultWrong);

				for (var float1 = 0f; float1 < 1.2f; float1 += Time.deltaTime)
					yield return null;
				
				if (!isPlayingTutorial)
					panelProgressBar.UpdateProgressBar(currentQuestion - 1, false);

				for (var float1 = 0f; float1 < 0.3f; float1 += Time.deltaTime)
					yield return null;

				StartCoroutine(ScreenCoverFadeIn());

				for (var float1 = 0f; float1 < 1f; float1 += Time.deltaTime)
					yield return null;

				panelFeedback[1].SetActive(false);

				foreach (var smoke in spriteFailSmoke)
					smoke.gameObject.SetActive(false);

				userAnswer.correct = "0";
				questionCorrect = false;
			}

			// If it's tutorial, ask whether the player wants to continue with the questions.
			// If it's correct during tutorial, proceed to game start.
			//	If it's wrong during tutorial, ask again.
			if (isPlayingTutorial)
			{
				// A correct tutorial ends tutorial mode and waits for a tap on prompt 0; a wrong
				// one keeps tutorial mode on and shows prompt 1, so the next pass replays the
				// tutorial question.
				if (questionCorrect)
				{
					isPlayingTutorial = false;
					objectTutorialStep[0].SetActive(true);

					tappedSubmit = false;
					yield return new WaitUntil(() => tappedSubmit);

					objectTutorialStep[0].SetActive(false);
				}
				else
				{
					objectTutorialStep[1].SetActive(true);

					tappedSubmit = false;
					yield return new WaitUntil(() => tappedSubmit);

					objectTutorialStep[1].SetActive(false);
				}

				// Reset to 0 so the while test passes and the next pass either replays the
				// tutorial (set back to 6) or starts scored question 1.
				currentQuestion = 0;
			}
			else
			{
				// Only scored answers are stored, in the order they were asked.
				listUserAnswer.Add(userAnswer);
			}

			yield return null;
		}

		// Short pause before results; a tutorial pass never gets here because it resets
		// currentQuestion.
		for (var float1 = 0f; float1 < 0.5f; float1 += Time.deltaTime)
			yield return null;

		Debug.Log("Game run ended. Remaining time bonus: " + timeBonus.ToString("f2") + " seconds");

		StartCoroutine(StartCalculateResult());
	}

	/// <summary>
	/// UI hook; sets the flag GameRun reads both as the lever submit and as the confirm for
	/// tutorial prompts.
	/// </summary>
	public void TapSubmit()
	{
		tappedSubmit = true;
	}

	/// <summary>
	/// Icon buttons for tools 0, 1 and 2.
	/// </summary>
	public void TapIconMeasurement1() { EnableTool(0); }
	public void TapIconMeasurement2() { EnableTool(1); }
	public void TapIconMeasurement3() { EnableTool(2); }

	/// <summary>
	/// Hides the icon and shows the tool body: phone/transistor bodies on difficulty 1, frame/soda
	/// on 2, a ruler otherwise. Custom bodies are turned 90 degrees less than the junk and rulers
	/// match the junk angle, e.g. junk at 50 degrees gives -40 or 50.
	/// </summary>
	void EnableTool(int i)
	{
		objectMeasuringToolIcon[i].GetComponent<UIWidget>().alpha = 0f;

		switch (currentDifficulty)
		{
			case 1:
				objectMeasuringTool[i].transform.rotation = Quaternion.Euler(0f, 0f, randomRotation - 90f);
				objectMeasuringToolCustom1Sprite[i].gameObject.SetActive(true);
				break;
			case 2:
				objectMeasuringTool[i].transform.rotation = Quaternion.Euler(0f, 0f, randomRotation - 90f);
				objectMeasuringToolCustom2Sprite[i].gameObject.SetActive(true);
				break;
			default:
				objectMeasuringTool[i].transform.rotation = Quaternion.Euler(0f, 0f, randomRotation);
				objectMeasuringToolSprite[i].gameObject.SetActive(true);
				break;
		}
	}

	/// <summary>
	/// Activates the cover and raises its alpha from 0 toward 1 at
	/// spriteScreenCoverOpacityAdjustRate per second, then pins it at 1, since the loop stops just
	/// below.
	/// </summary>
	IEnumerator ScreenCoverFadeIn()
	{
		StopCoroutine(ScreenCoverFadeOut());

		yield return null;

		spriteScreenCover.gameObject.SetActive(true);

		var tempColor = spriteScreenCover.color;

		for (var opacityAlter = 0f; opacityAlter < 1f;
			opacityAlter += spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
		{
			tempColor.a = opacityAlter;

			spriteScreenCover.color = tempColor;

			yield return null;
		}


		tempColor.a = 1f;
		spriteScreenCover.color = tempColor;
	}

	/// <summary>
	/// Lowers alpha from 1 toward 0 at the same rate, then deactivates the cover so it stops
	/// drawing.
	/// </summary>
	IEnumerator ScreenCoverFadeOut()
	{
		StopCoroutine(ScreenCoverFadeIn());

		yield return null;

		var tempColor = spriteScreenCover.color;

		for (var opacityAlter = 1f; opacityAlter > 0f;
			opacityAlter -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
		{
			tempColor.a = opacityAlter;

			spriteScreenCover.color = tempColor;

			yield return null;
		}

		spriteScreenCover.gameObject.SetActive(false);
	}

	#endregion

	#region UI_FUNCTION
	/// <summary>
	/// Tutorial mode makes GameRun's first pass use the tutorial entry at index 5.
	/// </summary>
	public void TutorialYes()
	{
		panelTutorial.SetActive(false);
		isPlayingTutorial = true;

		StartCoroutine(GameRun());
	}

	/// <summary>
	/// Goes straight to scored question 1.
	/// </summary>
	public void TutorialNo()
	{
		panelTutorial.SetActive(false);
		isPlayingTutorial = false;

		StartCoroutine(GameRun());
	}
	#endregion

	/// <summary>
	/// Requests this planet's questions with the debug override difficulty when set, otherwise the
	/// saved preference, or "NULL" when none is saved; the reply arrives in ConvertedReturnGETJSON.
	/// </summary>
	public void GETQuestion()
	{
		ServerRequest sr = new ServerRequest();
		sr.Callback_GET += ConvertedReturnGETJSON;
		if (Debug.isDebugBuild && overrideDifficulty != string.Empty)
			StartCoroutine(sr.wwwGETQuestion(planetID, overrideDifficulty));
		else
			StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
	}

	/// <summary>
	/// Parses the reply, takes the difficulty from the server status rather than the local choice,
	/// stores it with SetPlanetDiff, fills the world record from the first top-score entry when
	/// online, then continues to GameSetup.
	/// </summary>
	void ConvertedReturnGETJSON(string jsonStr)
	{
		print("jsonStr : " + jsonStr);
		sQuestions = JsonConvert.DeserializeObject<JsonResponseP240>(jsonStr);
		currentDifficulty = sQuestions.data.status.difficulty;

		GameSetting.SetPlanetDiff(planetID, currentDifficulty.ToString());

		if (GameSetting.isOnline())
		{
			// An empty top-score list leaves the record label as it was.
			if (sQuestions.data.planet_top_score.Count != 0)
			{
				labelWorldRecord.text = sQuestions.data.planet_top_score[0].score.ToString();
				panelResult.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
			}
		}
		else
			labelWorldRecord.text = "Offline";

		OnStoryPanelAfterGetQuestion();
	}

	/// <summary>
	/// Stops the music, computes the result from the score, the final question count, the time
	/// bonus left and 60, builds and posts the result JSON, then fills the result page. The bool
	/// values are stored with ToString, so they become "True" or "False".
	/// </summary>
	IEnumerator StartCalculateResult()
	{
		audioSourceBGM.GetComponent<AudioSource>().Stop();
		// The difficulty is the server response's, or in a dummy run the one chosen in Start, and
		// the planet is this game's, so a dummy run with no sQuestions gets a result too.
		var diff = currentDifficulty.ToString();

		yield return new WaitForSeconds(0.2f);

		GameResult gr = new GameResult();
		gr = GameUtilZap.calculateGameResult(planetID, diff, playerScore, currentQuestion, timeBonus, 60);
		print("gr.userScore : " + gr.userScore);

		var jr = new JsonResultP240();
		var badges = new BadgesP240();

		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
		badges.speed = gr.isAcquiredSpeedBadge.ToString();

		jr.score = gr.userScore.ToString();
		jr.status = gr.isPassed.ToString();
		jr.difficulty = diff;
		jr.badges = badges;
		jr.answers = listUserAnswer;

		var serializedResult = JsonConvert.SerializeObject(jr);
		ServerRequest sr = new ServerRequest();
		sr.Callback_POST += sr_PostCallBack;
		StartCoroutine(sr.wwwPOSTGameResult(planetID, serializedResult));
		panelResult.gameObject.SetActive(true);
		panelGeneralUI.SetActive(false);
		panelResult.GetComponent<ResultPageScript>().setScore(
			planetID,
			gr.userAccuracy,
			gr.userScore,
			gr.rank,
			gr.isAcquiredSpeedBadge,
			gr.isAcquiredAccuracyBadge,
			gr.isPassed,
			diff,
			gameTitle,
			listUserRankNames,
			labelWorldRecord.text,
			sQuestions != null ? sQuestions.data.coin_rewards : null);
	}

	/// <summary>
	/// Only logs the server's reply to the post.
	/// </summary>
	void sr_PostCallBack(string postResult)
	{
		print("postResult : " + postResult);
	}

	/// <summary>
	/// Runs after the question reply is parsed; sets the story text and starts GameSetup.
	/// </summary>
	public void OnStoryPanelAfterGetQuestion()
	{
		labelStoryText.text = GameSetting.GetLocalizedString(stringStoryText);
		StartCoroutine(GameSetup());
	}

	#region Json Response P240
	/// <summary>
	/// Shape of the question reply; Newtonsoft matches these property names to the JSON keys.
	/// </summary>
	public class JsonResponseP240
	{
		public string status { get; set; }
		public ResponseDataP240 data { get; set; }
	}

	public class ResponseDataP240
	{
		public ResponsePlanetP240 planet { get; set; }
		public ResponseStatusP240 status { get; set; }
		public List<PlanetTopScoreP240> planet_top_score { get; set; }
		public List<ResponseQuestionsP240> questions { get; set; }
		public ResponseCoinReward coin_rewards { get; set; }
	}

	public class PlanetTopScoreP240
	{
		public string nickname1 { get; set; }
		public string nickname2 { get; set; }
		public string avatar { get; set; }
		public int score { get; set; }
	}

	/// <summary>
	/// One server question; answer_1 and answer_2 are numeric strings parsed with the invariant
	/// culture in GenerateQuestion, and the unit strings pick the tools and pixel scales in
	/// GameRun.
	/// </summary>
	public class ResponseQuestionsP240
	{
		public int id { get; set; }
		public string question { get; set; }
		public string question_unit { get; set; }
		public string answer_1 { get; set; }
		public string answer_1_unit { get; set; }
		public string answer_2 { get; set; }
		public string answer_2_unit { get; set; }
		public int difficulty { get; set; }
	}

	public class ResponsePlanetP240
	{
		public int id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public int question_count { get; set; }
		public BadgeGetP240 badges { get; set; }
	}

	public class SubjectP240
	{
		public string subject_code { get; set; }
		public string name { get; set; }
		public string description { get; set; }
	}

	public class ResponseSubjectsP240
	{
		public string id { get; set; }
		public string code { get; set; }
	}

	public class ResponseStatusP240
	{
		public int star { get; set; }
		/// <summary>
		/// This value replaces currentDifficulty when the reply is parsed.
		/// </summary>
		public int difficulty { get; set; }
		public int top_score { get; set; }
	}

	public class BadgeGetP240
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}

	/// <summary>
	/// Result body posted by StartCalculateResult.
	/// </summary>
	public class JsonResultP240
	{
		public string score { get; set; }
		public string status { get; set; }
		public string difficulty { get; set; }

		public BadgesP240 badges { get; set; }
		public List<AnswerP240> answers { get; set; }
	}
	public class AnswerP240
	{
		/// <summary>
		/// Stays null for answers recorded without server questions.
		/// </summary>
		public string question_id { get; set; }
		public string answer { get; set; }
		public string correct { get; set; }
	}

	/// <summary>
	/// Badge flags as "True" or "False" strings from bool.ToString.
	/// </summary>
	public class BadgesP240
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
	}
	#endregion
}
