/*
 * Runs a unit-measuring minigame: a junk item of a given length drops into a machine, and the
 * player sets a number and a unit on two knobs, then pulls a lever to submit. Start resets the
 * scene and then either builds five offline questions (debug builds with useDummyQuestion) or
 * requests them from the server, whose callback leads to GameSetup. GameSetup fills the question
 * lists and shows the tutorial prompt, and TutorialYes or TutorialNo starts the GameRun coroutine.
 * GameRun runs every round: it reads the tap flags that the public Tap methods and knob drags
 * raise, judges each answer and records it in listUserAnswer. After five questions it hands
 * playerScore, currentQuestion and timeBonus to StartCalculateResult, which posts the result and
 * opens the result page; units are integer codes throughout, 0 cm, 1 m, 2 in and 3 ft.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class GameManager_JunkRecycler : MonoBehaviour
{
	/// <summary>
	/// Takes effect only in a debug build; then Start parses the difficulty locally and
	/// GenerateQuestion makes random questions instead of asking the server.
	/// </summary>
	public bool useDummyQuestion;
	/// <summary>
	/// In a debug build a non-empty value replaces the stored "playerSelectedDiff", both for
	/// offline generation and for the server request.
	/// </summary>
	public string overrideDifficulty = string.Empty;
	/// <summary>
	/// Selects the question ranges in GenerateQuestion (cases 1 to 5) and the starting unit in
	/// GameRun: 2 starts on inches, and above 2 starts on a random one of cm, in or ft.
	/// </summary>
	public int currentDifficulty;
	/// <summary>
	/// One entry per real question, added at the end of each non-tutorial round and serialized into
	/// the posted result.
	/// </summary>
	private List<AnswerP219> listUserAnswer = new List<AnswerP219>();
	/// <summary>
	/// Passed to the result page together with the rank from the score calculation.
	/// </summary>
	public string[] listUserRankNames = new string[5] { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };
	const string gameTitle = "Junk Recycler";
	const string gameID = "39";
	const string planetID = "219";
	/// <summary>
	/// Server response; it stays null in a dummy run, which is why the question id and coin rewards
	/// are read only when it is set.
	/// </summary>
	public JsonResponseP219 sQuestions;

	//Machine
	public GameObject[] objectGroupJunkPiles;
	public GameObject[] objectMeasuringTool;
	public UI2DSprite[] objectMeasuringToolSprite;
	public GameObject[] objectMeasuringToolIcon;
	public Vector2 objectMeasuringToolBorder;
	/// <summary>
	/// Filled in Start in the same order as objectMeasuringTool, so index i restores tool i at the
	/// start of each question.
	/// </summary>
	private List<Vector3> objectMeasuringToolInitialPosition = new List<Vector3>();
	public float objectMeasuringToolReturnSpeed = 8.0f;
	public UILabel[] labelMeasuringUnitSmall;
	public UILabel[] labelMeasuringUnitLarge;

	//Junk
	public UI2DSprite[] spriteMeasureJunkSmall;
	public UI2DSprite[] spriteMeasureJunkMedium;
	public UI2DSprite[] spriteMeasureJunkLarge;
	public float spriteMeasureJunkWidthMin = 500.0f;
	public float spriteMeasureJunkWidthMax = 800.0f;
	public MeasuringTape_JunkRecycler measuringTape;
	public Vector3 spriteMeasureJunkStartPosition;
	public Vector3 spriteMeasureJunkMoveToPosition;
	/// <summary>
	/// Used two ways: doubled for the slide into the machine, and as a plain downward speed while
	/// the junk falls out for spriteMeasureJunkDescendPeriod seconds after submission.
	/// </summary>
	public float spriteMeasureJunkDescendSpeed;
	public float spriteMeasureJunkDescendPeriod;

	//Pixel Per Unit
	public int pixelPerUnitCentimeters = 50;
	/// <summary>
	/// Pixels drawn per unit of length, picked in GameRun by unit code; at the defaults a 7 in item
	/// is 50 * 7 = 350 pixels wide.
	/// </summary>
	public int pixelPerUnitMeters = 60;
	public int pixelPerUnitInches = 50;
	/// <summary>
	/// Used for unit code 3, which the labels show as ft.
	/// </summary>
	public int pixelPerUnitYards = 60;
	public int pixelPerUnitSmall = 50;
	public int pixelPerUnitLarge = 60;

	//Switches
	public AnswerKnob_JunkRecycler[] listAnswerKnob;
	public UILabel[] listAnswerSliderLabel;
	public UI2DSprite spriteLeverHandleSubmit;
	public UI2DSprite spriteLeverKnobSubmit;
	public UI2DSprite spriteLeverKnobGlow;
	/// <summary>
	/// Fraction of handle height per second: at 1.0 the lever takes about 0.6 s to go from 1 down
	/// to 0.4, then about 0.3 s back at double rate.
	/// </summary>
	public float spriteLeverSubmitAdjustRate = 1.0f;
	public float spriteLeverSubmitAdjustTarget = 0.4f;
	public GameObject[] objectShakeOnSubmit;
	/// <summary>
	/// Offset of each shake bump; the passive shake uses half of it.
	/// </summary>
	public float objectShakeOnSubmitStrength = 10.0f;
	/// <summary>
	/// Seconds each shake position is held; the passive bump holds 1.2 times this.
	/// </summary>
	public float objectShakeOnSubmitIntensity = 0.04f;
	public float objectShakeOnSubmitDuration = 0.6f;
	/// <summary>
	/// Set while the player is answering and cleared on submit; ShakeObjectsPassively checks it
	/// once per interval.
	/// </summary>
	private bool objectShakePassive = false;
	public float objectShakePassiveBetweenBumps = 1.3f;

	//Results
	public GameObject[] spriteResultCorrectSmall;
	public GameObject[] spriteResultCorrectLarge;
	public Vector3 spriteResultSpawnPos;
	public UI2DSprite spriteResultAttention;
	public UI2DSprite[] spriteFailSmoke;
	/// <summary>
	/// With the defaults the speed falls from 200 to 0 in about 1.33 s, so the part drops roughly
	/// 200 * 200 / (2 * 150) ≈ 133 units before it stops.
	/// </summary>
	public float spriteResultDescendSpeedInitial = 200.0f;
	public float spriteResultDescendSpeedDecreaseRate = 150.0f;
	/// <summary>
	/// Each flash shows red, then clear, for flashesDelayPeriod seconds each, so 4 flashes at 0.3 s
	/// last 2.4 s.
	/// </summary>
	public int flashesQuantity = 4;
	public float flashesDelayPeriod = 0.3f;

	//Screen Cover (fade in-out)
	public UI2DSprite spriteScreenCover;
	/// <summary>
	/// Alpha change per second; at 1.0 a fade takes about one second.
	/// </summary>
	public float spriteScreenCoverOpacityAdjustRate = 1.0f;

	/// <summary>
	/// 1-based index of the question being played; during the tutorial the value 6 selects the
	/// extra sixth entry in the question lists.
	/// </summary>
	private int currentQuestion = 0;
	public UILabel labelCurrentQuestion;
	public GameObject objectCurrentQuestionWindow;
	/// <summary>
	/// Parallel lists: entry k holds the text, the numeric answer and the unit string of question k
	/// + 1, and GenerateQuestion adds six entries, the last being the tutorial question.
	/// </summary>
	private List<string> listQuestionDisplay = new List<string>();
	private List<string> listAnswer1 = new List<string>();
	private List<string> listAnswer2 = new List<string>();
	public UILabel labelCurrentAnswer1;
	public UILabel labelCurrentAnswer2;
	public UILabel labelStoryText;
	private string stringStoryText = "Hey Mathling, help us recycle junk and make them into usable parts.";

	/// <summary>
	/// Set by TutorialYes; while true the round uses the tutorial question, skips the time bonus
	/// countdown and accepts only a correct answer.
	/// </summary>
	private bool isPlayingTutorial = false;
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
	public UILabel labelPlayerScore, labelWorldRecord;
	private int playerScore = 0;

	/// <summary>
	/// Angle in degrees, drawn from 45 to 65 once per question; the medium and large junk and every
	/// enabled measuring tool are turned to it.
	/// </summary>
	private float randomRotation;
	/// <summary>
	/// Raised by UI callbacks or knob drags and cleared by the GameRun loop when applied, so each
	/// raise gives at most one step per frame.
	/// </summary>
	private bool tappedSubmit, tappedIncreaseValue, tappedDecreaseValue, tappedIncreaseType, tappedDecreaseType;
	/// <summary>
	/// Seconds of bonus left, counted down only in non-tutorial answering frames and passed to the
	/// score calculation.
	/// </summary>
	private float timeBonus = 240.0f;

	// Use this for initialization
	void Start()
	{
		// Puts the scene in its pre-game state (loading panel shown, screen covered, tools hidden
		// and not draggable, knobs locked, junk invisible), so nothing responds before GameRun
		// enables it.
		panelLoading.SetActive(true);
		panelTutorial.SetActive(false);
		objectCurrentQuestionWindow.SetActive(false);
		spriteScreenCover.gameObject.SetActive(true);
		objectGroupJunkPiles[0].SetActive(true);
		objectGroupJunkPiles[1].SetActive(false);
		// Must run before anything moves the tools, because GameRun restores these positions by
		// index at every question.
		for (int i = 0; i < objectMeasuringTool.Length; i++)
		{
			objectMeasuringToolInitialPosition.Add(objectMeasuringTool[i].transform.localPosition);
		}
		foreach (UI2DSprite component in objectMeasuringToolSprite)
		{
			component.gameObject.SetActive(false);
		}
		foreach (GameObject component in objectMeasuringTool)
		{
			component.GetComponent<BoxCollider2D>().enabled = false;
		}
		foreach (GameObject component in spriteResultCorrectSmall)
		{
			component.SetActive(false);
		}
		foreach (GameObject component in spriteResultCorrectLarge)
		{
			component.SetActive(false);
		}
		foreach (UI2DSprite component in spriteFailSmoke)
		{
			component.gameObject.SetActive(false);
		}
		listAnswerKnob[0].draggableBox.enabled = false;
		listAnswerKnob[1].draggableBox.enabled = false;
		foreach (GameObject component in objectMeasuringToolIcon)
		{
			component.GetComponent<TweenPosition>().ResetToBeginning();
			component.SetActive(false);
		}
		foreach (UI2DSprite component in spriteMeasureJunkSmall)
		{
			component.color = Color.clear;
		}
		foreach (UI2DSprite component in spriteMeasureJunkMedium)
		{
			component.color = Color.clear;
		}
		foreach (UI2DSprite component in spriteMeasureJunkLarge)
		{
			component.color = Color.clear;
		}
		labelCurrentAnswer1.text = "0";
		labelCurrentAnswer2.text = "-";
		// Places the knob on top of the full-height handle, the same rest position LeverAnimation
		// returns to.
		spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + (Vector3.up * spriteLeverHandleSubmit.height);
		spriteLeverKnobGlow.gameObject.SetActive(false);

		// Offline path: the difficulty comes from the override or the stored preference and must
		// be an integer string, as Int32.Parse throws otherwise; the server path reaches GameSetup
		// through ConvertedReturnGETJSON instead.
		if (Debug.isDebugBuild && useDummyQuestion)
		{
			string getDiffFromPref = PlayerPrefs.GetString("playerSelectedDiff");

			if (Debug.isDebugBuild && overrideDifficulty != string.Empty)
			{
				getDiffFromPref = overrideDifficulty;
			}
			currentDifficulty = Int32.Parse(getDiffFromPref);
			StartCoroutine(GameSetup());
		}
		else
		{
			GETQuestion();
		}
	}

	/// <summary>
	/// Runs once the questions are available (offline from Start, or after the server callback),
	/// fills the question lists after a one-frame wait and shows the tutorial prompt, whose buttons
	/// start GameRun.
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
	/// Appends five questions plus the tutorial question to the three parallel lists, which GameRun
	/// reads by currentQuestion - 1.
	/// </summary>
	void GenerateQuestion()
	{
		string qText = string.Empty;
		string aText1 = string.Empty;
		string aText2 = string.Empty;
		if (Debug.isDebugBuild && useDummyQuestion)
		{
			Debug.Log("Generating questions for offline use...");
			// Integer Random.Range excludes its upper bound, so numbers come out as 3 to 10 or 3
			// to 18.
			for (int i = 0; i < 5; i++)
			{
				int rngNum = 0;
				int rngUnit = 0;
				switch (currentDifficulty)
				{
					case 1: //Centimeters small
						rngNum = UnityEngine.Random.Range(3, 11);
						rngUnit = 0;
						break;
					case 2: //Inches small
						rngNum = UnityEngine.Random.Range(3, 11);
						rngUnit = 2;
						break;
					case 3: //Centimeters large
						rngNum = UnityEngine.Random.Range(3, 19);
						rngUnit = 0;
						break;
					// Unit 2 or 3, inches or feet.
					case 4: //Different units small
						rngNum = UnityEngine.Random.Range(3, 11);
						rngUnit = 2 + UnityEngine.Random.Range(0, 2);
						break;
					// Picks 0, 1 or 2 and maps 1 and 2 to 2 and 3, so mixed questions use cm, in
					// or ft and never meters.
					case 5: //Mixed mode
						rngUnit = UnityEngine.Random.Range(0, 3);
						if (rngUnit == 0)
						{
							rngNum = UnityEngine.Random.Range(3, 19);
						}
						else
						{
							rngUnit++;
							rngNum = UnityEngine.Random.Range(3, 11);
						}
						break;
				}
				switch (rngUnit)
				{
					case 0:
						qText = "Measure This in Centimeters!";
						aText2 = "cm";
						break;
					case 1:
						qText = "Measure This in Meters!";
						aText2 = "m";
						break;
					case 2:
						qText = "Measure This in Inches!";
						aText2 = "in";
						break;
					case 3:
						qText = "Measure This in Feet!";
						aText2 = "ft";
						break;
				}
				// Numbers 11 to 18 become tens: 11 gives (11 - 9) * 10 = 20 and 18 gives 90, so
				// large answers run 20 to 90 in steps of 10, matching the stepping in GameRun.
				if (rngNum < 11)
				{
					aText1 = rngNum.ToString();
				}
				else
				{
					aText1 = ((rngNum - 9) * 10).ToString();
				}
				listQuestionDisplay.Add(qText);
				listAnswer1.Add(aText1);
				listAnswer2.Add(aText2);
				Debug.Log((i + 1) + ": " + qText + " | " + aText1 + " | " + aText2);
			}
		}
		else
		{
			Debug.Log("Using online-generated questions...");
			// Reads the first five server questions, so the response must hold at least five;
			// answer must parse as an integer, and question_unit must be "cm", "in", "m" or "ft"
			// for GameRun.
			for (int i = 0; i < 5; i++)
			{
				qText = sQuestions.data.questions[i].question;
				aText1 = sQuestions.data.questions[i].answer;
				aText2 = sQuestions.data.questions[i].question_unit;
				listQuestionDisplay.Add(qText);
				listAnswer1.Add(aText1);
				listAnswer2.Add(aText2);
				Debug.Log((i + 1) + ": " + qText + " | " + aText1 + " | " + aText2);
			}
		}
		// The sixth entry is the tutorial question, reached when GameRun sets currentQuestion to
		// 6.
		qText = "Measure this in centimeters!";
		aText1 = "3";
		aText2 = "cm";
		listQuestionDisplay.Add(qText);
		listAnswer1.Add(aText1);
		listAnswer2.Add(aText2);
	}

	// Update is called once per frame
	void Update()
	{
		// Shows 1000 points per correct answer, refreshed every frame.
		labelPlayerScore.text = (playerScore * 1000).ToString();
	}

	/// <summary>
	/// Does nothing if the audio source or the clip is not assigned.
	/// </summary>
	void PlaySound(AudioClip clip)
	{
		if (audioSourceSFX != null && clip != null)
		{
			audioSourceSFX.PlayOneShot(clip);
		}
	}

	/// <summary>
	/// Squashes the handle's y scale from 1 down to spriteLeverSubmitAdjustTarget, then back at
	/// double speed, placing the knob at height * scale so it stays on the handle top; the closing
	/// lines snap both to rest because the loops stop short of exact values.
	/// </summary>
	IEnumerator LeverAnimation()
	{
		yield return null;
		PlaySound(clipLeverActivate);
		for (float i = 1.0f; i > spriteLeverSubmitAdjustTarget; i -= spriteLeverSubmitAdjustRate * Time.deltaTime)
		{
			spriteLeverHandleSubmit.transform.localScale = new Vector3(1.0f, i, 1.0f);
			spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + (Vector3.up * spriteLeverHandleSubmit.height * i);
			yield return null;
		}
		for (float i = spriteLeverSubmitAdjustTarget; i < 1.0f; i += spriteLeverSubmitAdjustRate * Time.deltaTime * 2)
		{
			spriteLeverHandleSubmit.transform.localScale = new Vector3(1.0f, i, 1.0f);
			spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + (Vector3.up * spriteLeverHandleSubmit.height * i);
			yield return null;
		}
		spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + (Vector3.up * spriteLeverHandleSubmit.height);
		spriteLeverHandleSubmit.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Lasts for the rest of the scene: every objectShakePassiveBetweenBumps seconds it nudges the
	/// shaking objects down by half the shake strength and back, but only while objectShakePassive
	/// is set, and each bump is undone so positions do not drift.
	/// </summary>
	IEnumerator ShakeObjectsPassively()
	{
		yield return null;
		while (true)
		{
			yield return new WaitForSeconds(objectShakePassiveBetweenBumps);
			if (objectShakePassive)
			{
				foreach (GameObject component in objectShakeOnSubmit)
				{
					component.transform.localPosition += Vector3.down * 0.5f * objectShakeOnSubmitStrength;
				}
				yield return new WaitForSeconds(objectShakeOnSubmitIntensity * 1.2f);
				foreach (GameObject component in objectShakeOnSubmit)
				{
					component.transform.localPosition += Vector3.up * 0.5f * objectShakeOnSubmitStrength;
				}
			}
		}
	}

	/// <summary>
	/// Plays the questions in order: for each it sets up the junk and tools, waits for a
	/// submission, animates the machine, judges the answer and records it; a chosen tutorial round
	/// comes first and then resets the counter.
	/// </summary>
	IEnumerator GameRun()
	{
		// Started here so the passive shake runs alongside all rounds.
		StartCoroutine(ShakeObjectsPassively());
		while (currentQuestion < 5)
		{
			currentQuestion++;
			// The tutorial takes the first pass with the sixth, extra question; afterwards
			// currentQuestion goes back to 0 so the loop plays questions 1 to 5.
			if (isPlayingTutorial)
			{
				currentQuestion = 6;
			}
			Debug.Log("Question " + currentQuestion + ".");
			StartCoroutine(ScreenCoverFadeOut());
			// The player's number and unit code shown on the labels; the unit never starts on 1
			// (m): difficulty 2 starts on in, higher ones on a random one of cm, in or ft.
			int currentAnswer1 = 0;
			int currentAnswer2 = 0;
			if (currentDifficulty == 2)
			{
				currentAnswer2 = 2;
			}
			if (currentDifficulty > 2)
			{
				currentAnswer2 = UnityEngine.Random.Range(0, 3);
				if (currentAnswer2 > 0)
				{
					currentAnswer2++;
				}
				//Don't include metres for now
			}
			// Parsing throws on a non-integer answer; a unit string other than the four below is
			// logged and treated as cm.
			int correctAnswer1 = Int32.Parse(listAnswer1[currentQuestion - 1]);
			//Do switch case for B, convert each unit to int
			int correctAnswer2 = 0;
			switch (listAnswer2[currentQuestion - 1])
			{
				case "cm":
					correctAnswer2 = 0;
					break;
				case "in":
					correctAnswer2 = 2;
					break;
				case "m":
					correctAnswer2 = 1;
					break;
				case "ft":
					correctAnswer2 = 3;
					break;
				default:
					Debug.LogError("ERROR: Answer B does not match any measurable unit in the list. Answer B: " + listAnswer2[currentQuestion - 1]);
					break;
			}
			// Sets the unit labels on the tools and picks the junk pile: cm and m show the second
			// pile only for answers above 10, inches always show the first and feet always the
			// second.
			switch (correctAnswer2) //Junk pile size and unit type check
			{
				case 0: //If question is in cm
				case 1: //If question is in m
					foreach (UILabel label in labelMeasuringUnitSmall)
					{
						label.text = "cm";
					}
					foreach (UILabel label in labelMeasuringUnitLarge)
					{
						label.text = "cm";
					}
					if (correctAnswer1 > 10)
					{
						objectGroupJunkPiles[0].SetActive(false);
						objectGroupJunkPiles[1].SetActive(true);
					}
					else
					{
						objectGroupJunkPiles[0].SetActive(true);
						objectGroupJunkPiles[1].SetActive(false);
					}
					break;
				case 2: //In
					foreach (UILabel label in labelMeasuringUnitSmall)
					{
						label.text = "in";
					}
					foreach (UILabel label in labelMeasuringUnitLarge)
					{
						label.text = "in";
					}
					objectGroupJunkPiles[0].SetActive(true);
					objectGroupJunkPiles[1].SetActive(false);
					break;
				case 3: //Ft
					foreach (UILabel label in labelMeasuringUnitSmall)
					{
						label.text = "ft";
					}
					foreach (UILabel label in labelMeasuringUnitLarge)
					{
						label.text = "ft";
					}
					objectGroupJunkPiles[0].SetActive(false);
					objectGroupJunkPiles[1].SetActive(true);
					break;
			}
			// Clears the tap flags left from the previous round so a late tap does not count in
			// this question.
			objectShakePassive = true;
			tappedSubmit = false;
			tappedIncreaseValue = false;
			tappedIncreaseType = false;
			tappedDecreaseValue = false;
			tappedDecreaseType = false;
			randomRotation = UnityEngine.Random.Range(45.0f, 65.0f);
			int length = 0;
			// length here is pixels per unit, not the item's length.
			switch (correctAnswer2)
			{
				case 0:
					length = pixelPerUnitCentimeters;
					break;
				case 1:
					length = pixelPerUnitMeters;
					break;
				case 2:
					length = pixelPerUnitInches;
					break;
				case 3:
					length = pixelPerUnitYards;
					break;
			}
			// Large answers are drawn scaled down: for 50 cm, scaleDivisor = 0.092 * 50 = 4.6, the
			// junk is RoundToInt(2500 / 4.6) = 543 pixels wide, the tape gap is 50 / 4.6 ≈ 10.9
			// pixels per unit and the tool sprites are scaled by 1 / 4.6; up to 10 the divisor
			// stays 1.
			float scaleDivisor = 1.0f;
			if (correctAnswer1 > 10)
			{
				scaleDivisor = 0.092f * correctAnswer1;
			}
			//Show question on top of the screen
			labelCurrentQuestion.text = GameSetting.GetLocalizedString(listQuestionDisplay[currentQuestion - 1]);
			labelCurrentAnswer1.text = "0";
			labelCurrentAnswer2.text = "-";
			foreach (GameObject component in spriteResultCorrectSmall)
			{
				component.SetActive(false);
			}
			foreach (GameObject component in spriteResultCorrectLarge)
			{
				component.SetActive(false);
			}
			foreach (UI2DSprite component in spriteFailSmoke)
			{
				component.gameObject.SetActive(false);
			}
			for (int i = 0; i < objectMeasuringTool.Length; i++)
			{
				objectMeasuringTool[i].transform.localPosition = objectMeasuringToolInitialPosition[i];
			}
			foreach (UI2DSprite component in objectMeasuringToolSprite)
			{
				component.gameObject.SetActive(false);
			}
			listAnswerKnob[0].Reset();
			listAnswerKnob[1].Reset();
			listAnswerKnob[0].draggableBox.enabled = true;
			listAnswerKnob[1].draggableBox.enabled = true;
			// Enables only the tools that fit this question: icon 0 is skipped for answers above
			// 10, icon 1 for answers up to 10, and the last icon when difficulty is above 4; the
			// rest get draggable colliders and their slide-in tween.
			for (int i = 0; i < objectMeasuringToolIcon.Length; i++)
			{
				if (correctAnswer1 > 10 && i == 0)
				{
					continue;
				}
				if (correctAnswer1 <= 10 && i == 1)
				{
					continue;
				}
				if (currentDifficulty > 4 && i == objectMeasuringToolIcon.Length - 1)
				{
					continue;
				}
				objectMeasuringTool[i].GetComponent<BoxCollider2D>().enabled = true;
				objectMeasuringToolIcon[i].SetActive(true);
				objectMeasuringToolIcon[i].GetComponent<TweenPosition>().enabled = true;
				objectMeasuringToolIcon[i].GetComponent<TweenPosition>().PlayForward();
				objectMeasuringToolIcon[i].GetComponent<TweenScale>().ResetToBeginning();
				objectMeasuringToolIcon[i].GetComponent<UIWidget>().alpha = 1;
			}
			objectMeasuringToolSprite[0].transform.localScale = Vector3.one * (1 / scaleDivisor);
			objectMeasuringToolSprite[1].transform.localScale = Vector3.one * (1 / scaleDivisor);
			// Called after the tool sprites are rescaled; the tape's gap per unit is set further
			// down, once the junk has landed.
			measuringTape.Initialize();
			foreach (UI2DSprite component in spriteMeasureJunkSmall)
			{
				component.transform.localPosition = spriteMeasureJunkStartPosition;
			}
			foreach (UI2DSprite component in spriteMeasureJunkMedium)
			{
				component.transform.localPosition = spriteMeasureJunkStartPosition;
			}
			foreach (UI2DSprite component in spriteMeasureJunkLarge)
			{
				component.transform.localPosition = spriteMeasureJunkStartPosition;
			}
			// Junk size follows the answer: up to 6 gives small junk (sized by height, turned a
			// further -90 degrees), 7 to 10 medium and up to 100 large (both sized by width); each
			// slides toward spriteMeasureJunkMoveToPosition at double descend speed until it
			// passes the target height, then snaps onto it.
			int itemNumber = 0;
			if (correctAnswer1 <= 6) //Spawn small junk //6
			{
				itemNumber = UnityEngine.Random.Range(0, spriteMeasureJunkSmall.Length);
				spriteMeasureJunkSmall[itemNumber].color = Color.white;
				spriteMeasureJunkSmall[itemNumber].transform.rotation = Quaternion.Euler(0, 0, randomRotation - 90.0f);
				spriteMeasureJunkSmall[itemNumber].height = Mathf.RoundToInt(length * correctAnswer1 / scaleDivisor);
				while (spriteMeasureJunkSmall[itemNumber].transform.localPosition.y > spriteMeasureJunkMoveToPosition.y)
				{
					yield return null;
					spriteMeasureJunkSmall[itemNumber].transform.localPosition += (spriteMeasureJunkMoveToPosition - spriteMeasureJunkSmall[itemNumber].transform.localPosition).normalized * spriteMeasureJunkDescendSpeed * 2.0f * Time.deltaTime;
				}
				spriteMeasureJunkSmall[itemNumber].transform.localPosition = spriteMeasureJunkMoveToPosition;
			}
			else if (correctAnswer1 <= 10) //Spawn medium junk //10
			{
				itemNumber = UnityEngine.Random.Range(0, spriteMeasureJunkMedium.Length);
				spriteMeasureJunkMedium[itemNumber].color = Color.white;
				spriteMeasureJunkMedium[itemNumber].transform.rotation = Quaternion.Euler(0, 0, randomRotation);
				spriteMeasureJunkMedium[itemNumber].width = Mathf.RoundToInt(length * correctAnswer1 / scaleDivisor);
				while (spriteMeasureJunkMedium[itemNumber].transform.localPosition.y > spriteMeasureJunkMoveToPosition.y)
				{
					yield return null;
					spriteMeasureJunkMedium[itemNumber].transform.localPosition += (spriteMeasureJunkMoveToPosition - spriteMeasureJunkMedium[itemNumber].transform.localPosition).normalized * spriteMeasureJunkDescendSpeed * 2.0f * Time.deltaTime;
				}
				spriteMeasureJunkMedium[itemNumber].transform.localPosition = spriteMeasureJunkMoveToPosition;
			}
			else if (correctAnswer1 <= 100) //Spawn large junk //100
			{
				itemNumber = UnityEngine.Random.Range(0, spriteMeasureJunkLarge.Length);
				spriteMeasureJunkLarge[itemNumber].color = Color.white;
				spriteMeasureJunkLarge[itemNumber].transform.rotation = Quaternion.Euler(0, 0, randomRotation);
				spriteMeasureJunkLarge[itemNumber].width = Mathf.RoundToInt(length * correctAnswer1 / scaleDivisor);
				while (spriteMeasureJunkLarge[itemNumber].transform.localPosition.y > spriteMeasureJunkMoveToPosition.y)
				{
					yield return null;
					spriteMeasureJunkLarge[itemNumber].transform.localPosition += (spriteMeasureJunkMoveToPosition - spriteMeasureJunkLarge[itemNumber].transform.localPosition).normalized * spriteMeasureJunkDescendSpeed * 2.0f * Time.deltaTime;
				}
				spriteMeasureJunkLarge[itemNumber].transform.localPosition = spriteMeasureJunkMoveToPosition;
			}
			else
			{
				// Above 100 no junk is shown and the round goes on.
				Debug.LogError("ERROR: Invalid object length. Length: " + correctAnswer1);
			}
			//Reset measuring tool rotation
			foreach (GameObject anObject in objectMeasuringTool)
			{
				anObject.transform.rotation = Quaternion.Euler(0, 0, 0);
			}
			// The window appears only after the junk has landed; the tape gap set next must use
			// the same length and divisor as the junk so the tape reads the answer's number of
			// units.
			objectCurrentQuestionWindow.SetActive(true);
			//Recalculate gap per unit in pixels
			measuringTape.spritePerUnitGapDistance = (1.0f * length / scaleDivisor);
			// Each tutorial step from index 2 on stays until a submit tap; tappedSubmit is cleared
			// first so an earlier tap cannot skip a step.
			if (isPlayingTutorial)
			{
				for (int i = 2; i < objectTutorialStep.Length; i++)
				{
					objectTutorialStep[i].SetActive(true);
					tappedSubmit = false;
					yield return new WaitUntil(() => tappedSubmit);
					objectTutorialStep[i].SetActive(false);
				}
			}
			// Runs once per frame until an accepted submission breaks out.
			while (true) //Main loop for game
			{
				if (!isPlayingTutorial)
				{
					timeBonus -= Time.deltaTime;
				}
				if (tappedSubmit)
				{
					// A submission while the number is still 0 is ignored; only the flag is
					// cleared.
					Debug.Log("Tapped submit button.");
					tappedSubmit = false;
					//Check if player fiddled with the sliders before submitting
					if (currentAnswer1 > 0)
					{
						if (isPlayingTutorial)
						{
							// In the tutorial only an exact answer ends the loop, and a wrong one
							// shows step 1 while the player keeps adjusting; so the failure branch
							// below is reached only in real rounds.
							if (currentAnswer1 == correctAnswer1 && currentAnswer2 == correctAnswer2)
							{
								objectTutorialStep[1].SetActive(false);
								break;
							}
							else
							{
								objectTutorialStep[1].SetActive(true);
							}
						}
						else
						{
							objectCurrentQuestionWindow.SetActive(false);
							break;
						}
					}
				}
				// Knob 0 sets the number and knob 1 the unit; a drag past one unit either way
				// becomes one step, as the draggable box is shifted by dragRequirementToSwitch
				// against the drag and the matching flag is raised, so the step applies below in
				// this same frame.
				if (listAnswerKnob[0].currentAdjustment < -1.0f)
				{
					listAnswerKnob[0].draggableBox.transform.localPosition += Vector3.right * listAnswerKnob[0].dragRequirementToSwitch;
					PlaySound(clipAnswerChange);
					tappedDecreaseValue = true;
				}
				if (listAnswerKnob[0].currentAdjustment > 1.0f)
				{
					listAnswerKnob[0].draggableBox.transform.localPosition += Vector3.left * listAnswerKnob[0].dragRequirementToSwitch;
					PlaySound(clipAnswerChange);
					tappedIncreaseValue = true;
				}
				if (listAnswerKnob[1].currentAdjustment < -1.0f)
				{
					listAnswerKnob[1].draggableBox.transform.localPosition += Vector3.right * listAnswerKnob[1].dragRequirementToSwitch;
					PlaySound(clipAnswerChange);
					tappedDecreaseType = true;
				}
				if (listAnswerKnob[1].currentAdjustment > 1.0f)
				{
					listAnswerKnob[1].draggableBox.transform.localPosition += Vector3.left * listAnswerKnob[1].dragRequirementToSwitch;
					PlaySound(clipAnswerChange);
					tappedIncreaseType = true;
				}
				// For answers above 10 each step is 1 + 9 = 10, so the number runs 0, 10, 20 up to
				// 90; otherwise it moves by 1 up to 10.
				if (tappedIncreaseValue)
				{
					PlaySound(clipAnswerChange);
					tappedIncreaseValue = false;
					currentAnswer1++;
					if (correctAnswer1 > 10)
					{
						currentAnswer1 += 9;

					}
				}
				if (tappedDecreaseValue)
				{
					PlaySound(clipAnswerChange);
					tappedDecreaseValue = false;
					currentAnswer1--;
					if (correctAnswer1 > 10)
					{
						currentAnswer1 -= 9;
					}
				}
				// Unit steps skip code 1 (m) both ways: 0 up becomes 2, and 2 down becomes 0.
				if (tappedIncreaseType)
				{
					PlaySound(clipAnswerChange);
					tappedIncreaseType = false;
					currentAnswer2++;
					if (currentAnswer2 == 1)
					{
						currentAnswer2++;
					}
				}
				if (tappedDecreaseType)
				{
					PlaySound(clipAnswerChange);
					tappedDecreaseType = false;
					currentAnswer2--;
					if (currentAnswer2 == 1)
					{
						currentAnswer2--;
					}
				}
				// The number is clamped to 0..90 for large answers and 0..10 otherwise; the unit
				// wraps instead, so 3 up gives 4 and becomes 0, and 0 down gives -1 and becomes 3.
				if (currentAnswer1 < 0)
				{
					currentAnswer1 = 0;
				}
				if (currentAnswer1 > 90 && correctAnswer1 > 10)
				{
					currentAnswer1 = 90;
				}
				if (currentAnswer1 > 10 && correctAnswer1 <= 10)
				{
					currentAnswer1 = 10;
				}
				if (currentAnswer2 < 0)
				{
					currentAnswer2 = 3;
				}
				if (currentAnswer2 > 3)
				{
					currentAnswer2 = 0;
				}
				labelCurrentAnswer1.text = currentAnswer1.ToString();
				switch (currentAnswer2)
				{
					case 0:
						labelCurrentAnswer2.text = "cm";
						break;
					case 1:
						labelCurrentAnswer2.text = "m";
						break;
					case 2:
						labelCurrentAnswer2.text = "in";
						break;
					case 3:
						labelCurrentAnswer2.text = "ft";
						break;
					default:
						labelCurrentAnswer2.text = currentAnswer2.ToString();
						break;
				}
				// The lever glows exactly when a submission would be accepted.
				if(currentAnswer1 > 0)
				{
					spriteLeverKnobGlow.gameObject.SetActive(true);
				}
				else
				{
					spriteLeverKnobGlow.gameObject.SetActive(false);
				}

				// Keeps each tool within ±objectMeasuringToolBorder of its parent's origin while
				// it is dragged.
				foreach (GameObject aTool in objectMeasuringTool)
				{
					Vector3 tempClampWhilstDragging = aTool.transform.localPosition;
					tempClampWhilstDragging.x = Mathf.Clamp(tempClampWhilstDragging.x, -objectMeasuringToolBorder.x, objectMeasuringToolBorder.x);
					tempClampWhilstDragging.y = Mathf.Clamp(tempClampWhilstDragging.y, -objectMeasuringToolBorder.y, objectMeasuringToolBorder.y);
					aTool.transform.localPosition = tempClampWhilstDragging;
				}
				yield return null;
			}
			// Every control is locked after submission so the answer cannot change during the
			// animations.
			objectShakePassive = false;
			spriteLeverKnobGlow.gameObject.SetActive(false);
			foreach (GameObject component in objectMeasuringTool)
			{
				component.GetComponent<BoxCollider2D>().enabled = false;
			}
			listAnswerKnob[0].draggableBox.enabled = false;
			listAnswerKnob[1].draggableBox.enabled = false;
			// Only icons still left of centre slide back.
			foreach (GameObject component in objectMeasuringToolIcon)
			{
				if (component.activeSelf)
				{
					if (component.transform.localPosition.x < 0)
					{
						component.GetComponent<TweenPosition>().PlayReverse();
					}
				}
			}
			foreach (UI2DSprite component in objectMeasuringToolSprite)
			{
				component.gameObject.SetActive(false);
			}
			// The lever animates in parallel, and the fixed 0.6 s wait lets it finish before the
			// junk falls.
			StartCoroutine(LeverAnimation());
			for (float i = 0; i < 0.6f; i += Time.deltaTime)
			{
				yield return null;
			}
			// Moves all junk sprites down, hidden ones included, for the set period, then hides
			// them.
			for (float i = 0; i < spriteMeasureJunkDescendPeriod; i += Time.deltaTime)
			{
				foreach (UI2DSprite component in spriteMeasureJunkSmall)
				{
					component.transform.localPosition += Vector3.down * Time.deltaTime * spriteMeasureJunkDescendSpeed; 
				}
				foreach (UI2DSprite component in spriteMeasureJunkMedium)
				{
					component.transform.localPosition += Vector3.down * Time.deltaTime * spriteMeasureJunkDescendSpeed; 
				}
				foreach (UI2DSprite component in spriteMeasureJunkLarge)
				{
					component.transform.localPosition += Vector3.down * Time.deltaTime * spriteMeasureJunkDescendSpeed; 
				}
				yield return null;
			}
			foreach(UI2DSprite component in spriteMeasureJunkSmall)
			{
				component.color = Color.clear;
			}
			foreach(UI2DSprite component in spriteMeasureJunkMedium)
			{
				component.color = Color.clear;
			}
			foreach(UI2DSprite component in spriteMeasureJunkLarge)
			{
				component.color = Color.clear;
			}
			PlaySound(clipJunkDrop);
			yield return new WaitForSeconds(0.8f);
			PlaySound(clipMachineShake);
			// Each cycle moves the objects down by the full strength for
			// objectShakeOnSubmitIntensity seconds and back up for as long, adding frame time to
			// shakeTime; at the defaults that is about eight cycles, and every down is paired with
			// an up so positions come back.
			float shakeTime = 0.0f;
			while (shakeTime < objectShakeOnSubmitDuration)
			{
				foreach (GameObject component in objectShakeOnSubmit)
				{
					component.transform.localPosition += Vector3.down * objectShakeOnSubmitStrength;
				}
				for (float j = 0; j < objectShakeOnSubmitIntensity; j += Time.deltaTime)
				{
					shakeTime += Time.deltaTime;
					yield return null;
				}
				foreach (GameObject component in objectShakeOnSubmit)
				{
					component.transform.localPosition += Vector3.up * objectShakeOnSubmitStrength;
				}
				for (float j = 0; j < objectShakeOnSubmitIntensity; j += Time.deltaTime)
				{
					shakeTime += Time.deltaTime;
					yield return null;
				}
			}
			for (float i = 0; i < 1.0f; i += Time.deltaTime)
			{
				yield return null;
			}
			// The answer is recorded before judging, using the unit label text, because the
			// failure branch overwrites the labels with the correct answer; in dummy runs and in
			// the tutorial question_id stays null.
			AnswerP219 tempAnswer = new AnswerP219();
			if (!isPlayingTutorial && sQuestions != null)
			{
				tempAnswer.question_id = sQuestions.data.questions[currentQuestion - 1].id.ToString();
			}
			tempAnswer.answer = (currentAnswer1.ToString() + " " + labelCurrentAnswer2.text);
			//Check answer
			if (currentAnswer1 == correctAnswer1 && currentAnswer2 == correctAnswer2)
			{
				// Reached only when both number and unit code match; a right number in the wrong
				// unit counts as wrong.
				Debug.Log("Success!");
				PlaySound(clipProducePart);
				//Show attention animation
				spriteResultAttention.GetComponent<TweenScale>().ResetToBeginning();
				spriteResultAttention.GetComponent<TweenScale>().PlayForward();
				spriteResultAttention.GetComponent<TweenAlpha>().ResetToBeginning();
				spriteResultAttention.GetComponent<TweenAlpha>().PlayForward();
				//Show result
				if (correctAnswer1 > 10)
				{
					// Large answers produce a random large part, others a small one; it falls from
					// spriteResultSpawnPos with speed dropping linearly until zero.
					int correctItem = UnityEngine.Random.Range(0, spriteResultCorrectLarge.Length);
					spriteResultCorrectLarge[correctItem].SetActive(true);
					spriteResultCorrectLarge[correctItem].transform.localPosition = spriteResultSpawnPos;
					//Drop down like previous version
					for (float descendSpeed = spriteResultDescendSpeedInitial; descendSpeed > 0; descendSpeed -= spriteResultDescendSpeedDecreaseRate * Time.deltaTime)
					{
						spriteResultCorrectLarge[correctItem].transform.localPosition += Vector3.down * descendSpeed * Time.deltaTime;
						yield return null;
					}
				}
				else
				{
					int correctItem = UnityEngine.Random.Range(0, spriteResultCorrectSmall.Length);
					spriteResultCorrectSmall[correctItem].SetActive(true);
					spriteResultCorrectSmall[correctItem].transform.localPosition = spriteResultSpawnPos;
					//Drop down like previous version
					for (float descendSpeed = spriteResultDescendSpeedInitial; descendSpeed > 0; descendSpeed -= spriteResultDescendSpeedDecreaseRate * Time.deltaTime)
					{
						spriteResultCorrectSmall[correctItem].transform.localPosition += Vector3.down * descendSpeed * Time.deltaTime;
						yield return null;
					}
				}
				panelFeedback[0].SetActive(true);
				PlaySound(clipResultRight);
				for (float i = 0; i < 1.2f; i += Time.deltaTime)
				{
					yield return null;
				}
				// The progress bar and the score count only real rounds.
				if (!isPlayingTutorial)
				{
					panelProgressBar.UpdateProgressBar((currentQuestion - 1), true);
					playerScore++;
				}
				for (float i = 0; i < 0.8f; i += Time.deltaTime)
				{
					yield return null;
				}
				StartCoroutine(ScreenCoverFadeIn());
				for (float i = 0; i < 1.0f; i += Time.deltaTime)
				{
					yield return null;
				}
				panelFeedback[0].SetActive(false);
				tempAnswer.correct = "1";
			}
			else
			{
				Debug.Log("Failure...");
				PlaySound(clipMachineBreak);
				foreach (UI2DSprite component in spriteFailSmoke)
				{
					component.gameObject.SetActive(true);
					component.GetComponent<TweenAlpha>().ResetToBeginning();
					component.GetComponent<TweenPosition>().ResetToBeginning();
				}
				// Shows the correct answer and flashes only the wrong parts in red, leaving them
				// red until the colours are restored below.
				labelCurrentAnswer1.text = correctAnswer1.ToString();
				switch (correctAnswer2)
				{
					case 0:
						labelCurrentAnswer2.text = "cm";
						break;
					case 1:
						labelCurrentAnswer2.text = "m";
						break;
					case 2:
						labelCurrentAnswer2.text = "in";
						break;
					case 3:
						labelCurrentAnswer2.text = "ft";
						break;
					default:
						labelCurrentAnswer2.text = correctAnswer2.ToString();
						break;
				}
				Color tColor = labelCurrentAnswer1.color;
				for (int i = 0; i < flashesQuantity; i++)
				{
					if (currentAnswer1 != correctAnswer1)
					{
						labelCurrentAnswer1.color = Color.red;
					}
					if (currentAnswer2 != correctAnswer2)
					{
						labelCurrentAnswer2.color = Color.red;
					}
					yield return new WaitForSeconds(flashesDelayPeriod);
					if (currentAnswer1 != correctAnswer1)
					{
						labelCurrentAnswer1.color = Color.clear;
					}
					if (currentAnswer2 != correctAnswer2)
					{
						labelCurrentAnswer2.color = Color.clear;
					}
					yield return new WaitForSeconds(flashesDelayPeriod);
				}
				if (currentAnswer1 != correctAnswer1)
				{
					labelCurrentAnswer1.color = Color.red;
				}
				if (currentAnswer2 != correctAnswer2)
				{
					labelCurrentAnswer2.color = Color.red;
				}
				panelFeedback[1].SetActive(true);
				PlaySound(clipResultWrong);
				for (float i = 0; i < 1.2f; i += Time.deltaTime)
				{
					yield return null;
				}
				panelProgressBar.UpdateProgressBar((currentQuestion - 1), false);
				for (float i = 0; i < 0.8f; i += Time.deltaTime)
				{
					yield return null;
				}
				StartCoroutine(ScreenCoverFadeIn());
				for (float i = 0; i < 1.0f; i += Time.deltaTime)
				{
					yield return null;
				}
				panelFeedback[1].SetActive(false);
				tempAnswer.correct = "0";
				// Both labels take back label 1's original colour.
				labelCurrentAnswer1.color = tColor;
				labelCurrentAnswer2.color = tColor;
			}
			foreach (GameObject component in objectMeasuringToolIcon)
			{
				component.SetActive(false);
			}
			// After the tutorial round the counter restarts at 0, and step 0 waits for a submit
			// tap before question 1.
			if (isPlayingTutorial)
			{
				isPlayingTutorial = false;
				currentQuestion = 0;
				objectTutorialStep[0].SetActive(true);
				tappedSubmit = false;
				yield return new WaitUntil(() => tappedSubmit);
				objectTutorialStep[0].SetActive(false);
			}
			else
			{
				// Only real rounds are sent to the server.
				listUserAnswer.Add(tempAnswer);
			}
		}
		//Result panel appears
		for (float i = 0; i < 0.5f; i += Time.deltaTime)
		{
			yield return null;
		}
		Debug.Log("Game run ended. Remaining time bonus: " + timeBonus.ToString("f2") + " seconds");
		// currentQuestion is 5 when the loop ends and goes to the score calculation with
		// playerScore and the remaining timeBonus.
		StartCoroutine(StartCalculateResult());
	}

	/// <summary>
	/// The public handlers only raise flags that GameRun applies on its next frame, so several taps
	/// within one frame count once.
	/// </summary>
	public void TapSubmit()
	{
		tappedSubmit = true;
	}

	public void TapValueUp()
	{
		tappedIncreaseValue = true;
	}

	public void TapValueDown()
	{
		tappedDecreaseValue = true;
	}

	public void TapTypeUp()
	{
		tappedDecreaseType = true;
	}

	public void TapTypeDown()
	{
		tappedIncreaseType = true;
	}

	/// <summary>
	/// Each icon tap shows the tool sprite with the same index, hides its icon with alpha 0 and
	/// turns the tool to this question's randomRotation, the angle of medium and large junk.
	/// </summary>
	public void TapIconMeasurement1()
	{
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

	public void PressOnTool1()
	{
	}

	public void PressOffTool1()
	{
	}

	public void PressOnTool2()
	{
	}

	public void PressOffTool2()
	{
	}

	public void PressOnTool3()
	{
	}

	public void PressOffTool3()
	{
	}

	void EnableTool(int i)
	{
		objectMeasuringToolSprite[i].gameObject.SetActive(true);
		objectMeasuringToolIcon[i].GetComponent<UIWidget>().alpha = 0;
		objectMeasuringTool[i].transform.rotation = Quaternion.Euler(0, 0, randomRotation);
	}

	/// <summary>
	/// Ramps the cover's alpha from 0 to 1 and ends fully opaque; it activates the cover first
	/// because ScreenCoverFadeOut deactivates it when done; started at the end of each judged
	/// round.
	/// </summary>
	IEnumerator ScreenCoverFadeIn()
	{
		StopCoroutine(ScreenCoverFadeOut());
		yield return null;
		spriteScreenCover.gameObject.SetActive(true);
		Color tc = spriteScreenCover.color;
		for (float i = 0; i < 1.0f; i += spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
		{
			tc.a = i;
			spriteScreenCover.color = tc;
			yield return null;
		}
		tc.a = 1.0f;
		spriteScreenCover.color = tc;
	}

	/// <summary>
	/// Ramps alpha from 1 down to 0 at the start of each question, then deactivates the cover.
	/// </summary>
	IEnumerator ScreenCoverFadeOut()
	{
		StopCoroutine(ScreenCoverFadeIn());
		yield return null;
		Color tc = spriteScreenCover.color;
		for (float i = 1.0f; i > 0.0f; i -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
		{
			tc.a = i;
			spriteScreenCover.color = tc;
			yield return null;
		}
		spriteScreenCover.gameObject.SetActive(false);
	}

	/// <summary>
	/// Both buttons hide the prompt and start GameRun; TutorialYes puts a tutorial round before the
	/// five questions.
	/// </summary>
	public void TutorialYes()
	{
		panelTutorial.SetActive(false);
		isPlayingTutorial = true;
		StartCoroutine(GameRun());
	}

	public void TutorialNo()
	{
		panelTutorial.SetActive(false);
		isPlayingTutorial = false;
		StartCoroutine(GameRun());
	}

	/// <summary>
	/// Requests the questions, which arrive in ConvertedReturnGETJSON; with no stored preference
	/// the difficulty is sent as the string "NULL".
	/// </summary>
	public void GETQuestion()
	{
		ServerRequest sr = new ServerRequest();
		sr.Callback_GET += ConvertedReturnGETJSON;
		if (Debug.isDebugBuild && overrideDifficulty != string.Empty)
		{
			StartCoroutine(sr.wwwGETQuestion(planetID, overrideDifficulty));
		}
		else
		{
			StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
		}
	}

	/// <summary>
	/// Takes the server's difficulty over the requested one and stores it for the planet, shows the
	/// top score when online and at least one came back (or "Offline" when not online), then starts
	/// setup.
	/// </summary>
	void ConvertedReturnGETJSON(string jsonStr)
	{
		print("jsonStr : " + jsonStr);
		sQuestions = JsonConvert.DeserializeObject<JsonResponseP219>(jsonStr);
		currentDifficulty = sQuestions.data.status.difficulty;
		GameSetting.SetPlanetDiff(planetID, currentDifficulty.ToString());
		if (GameSetting.isOnline())
		{
			if (sQuestions.data.planet_top_score.Count != 0)
			{
				labelWorldRecord.text = sQuestions.data.planet_top_score[0].score.ToString();
				panelResult.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
			}
		}
		else
		{
			labelWorldRecord.text = "Offline";
		}
		OnStoryPanelAfterGetQuestion();
	}

	/// <summary>
	/// Stops the music, waits 0.2 s, computes the result, posts it with every recorded answer and
	/// opens the result page; the POST reply is only logged.
	/// </summary>
	IEnumerator StartCalculateResult()
	{
		audioSourceBGM.GetComponent<AudioSource>().Stop();
		// The difficulty is the server response's, or in a dummy run the one chosen in Start, and
		// the planet is this game's, so a dummy run with no sQuestions gets a result too.
		string diff = currentDifficulty.ToString();
		yield return new WaitForSeconds(0.2f);
		GameResult gr = new GameResult();
		gr = GameUtilZap.calculateGameResult(planetID, diff, playerScore, currentQuestion, timeBonus, 60);
		print("gr.userScore : " + gr.userScore);
		JsonResultP219 jr = new JsonResultP219();
		BadgesP219 badges = new BadgesP219();
		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
		badges.speed = gr.isAcquiredSpeedBadge.ToString();
		jr.score = gr.userScore.ToString();
		jr.status = gr.isPassed.ToString();
		jr.difficulty = diff;
		jr.badges = badges;
		jr.answers = listUserAnswer;
		string serializedResult = JsonConvert.SerializeObject(jr);
		ServerRequest sr = new ServerRequest();
		sr.Callback_POST += sr_PostCallBack;
		StartCoroutine(sr.wwwPOSTGameResult(planetID, serializedResult));
		panelResult.gameObject.SetActive(true);
		panelGeneralUI.SetActive(false);
		// Coin rewards are passed only when a server response exists, so a dummy run passes null.
		panelResult.GetComponent<ResultPageScript>().setScore(planetID, gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, listUserRankNames, labelWorldRecord.text,sQuestions != null ? sQuestions.data.coin_rewards : null);
	}

	void sr_PostCallBack(string postResult)
	{
		print("postResult : " + postResult);
	}

	public void OnStoryPanelAfterGetQuestion()
	{
		labelStoryText.text = GameSetting.GetLocalizedString(stringStoryText);
		StartCoroutine(GameSetup());
	}

	/// <summary>
	/// Shape of the question response that ConvertedReturnGETJSON deserializes; property names must
	/// match the JSON keys.
	/// </summary>
	public class JsonResponseP219
	{
		public string status { get; set; }
		public ResponseDataP219 data { get; set; }
	}

	public class ResponseDataP219
	{
		public ResponsePlanetP219 planet { get; set; }
		public ResponseStatusP219 status { get; set; }
		public List<PlanetTopScoreP219> planet_top_score { get; set; }
		public List<ResponseQuestionsP219> questions { get; set; }
		public ResponseCoinReward coin_rewards { get; set; }
	}

	public class PlanetTopScoreP219
	{
		public string nickname1 { get; set; }
		public string nickname2 { get; set; }
		public string avatar { get; set; }
		public int score { get; set; }
	}

	/// <summary>
	/// id goes back as question_id, answer must parse as an integer, and question_unit must be one
	/// of the four unit strings GameRun knows.
	/// </summary>
	public class ResponseQuestionsP219
	{
		public int id { get; set; }
		public string question { get; set; }
		public string question_unit { get; set; }
		public string answer { get; set; }
		public int difficulty { get; set; }
	}

	public class ResponsePlanetP219
	{
		public int id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public int question_count { get; set; }
		public BadgeGetP219 badges { get; set; }
	}

	public class SubjectP219
	{
		public string subject_code { get; set; }
		public string name { get; set; }
		public string description { get; set; }
	}

	public class ResponseSubjectsP219
	{
		public string id { get; set; }
		public string code { get; set; }
	}

	public class ResponseStatusP219
	{
		public int star { get; set; }
		public int difficulty { get; set; }
		public int top_score { get; set; }
	}

	public class BadgeGetP219
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}


	/// <summary>
	/// Body posted by StartCalculateResult after Newtonsoft.Json serialization.
	/// </summary>
	public class JsonResultP219
	{
		public string score { get; set; }
		public string status { get; set; }
		public string difficulty { get; set; }
		public BadgesP219 badges { get; set; }
		
		public List<AnswerP219> answers { get; set; }
	}

	/// <summary>
	/// One judged question: answer holds the number and unit text, such as "20 cm", and correct is
	/// "1" or "0".
	/// </summary>
	public class AnswerP219
	{
		public string question_id { get; set; }
		public string answer { get; set; }
		public string correct { get; set; }
	}

	public class BadgesP219
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
	}
}
