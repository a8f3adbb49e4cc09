/*
 * Runs one round type of a number-sequence puzzle: five stacked steps show a counting sequence
 * with some values blanked, and the player drags answer cards into the blanks. The question comes
 * from deserialized JSON, the dummy list, or a fixed tutorial sequence, and InitializeQuestion
 * lays out the board for the player's difficulty. Update polls the empty flags and, once every
 * step is filled, calls SubmitAnswer; the overrides then start a coroutine that compares step
 * labels with the options, animates the climb or the fall, scores, and calls NextQuestion.
 * Tutorial progress is shared through tutorialIndex between Update, GoToNextTutorialStep and the
 * tutorial coroutine.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameManager_P197 : GameManager_ZapZapMath
{
	/// <summary>
	/// Newtonsoft fills data from the JSON "data" key; GetQuestionResponseData hands it to the base
	/// class as a plain ResponseData.
	/// </summary>
	public class JsonResponse_P197 : JsonResponse
	{
		public ResponseData_P197 data
		{
			get;
			set;
		}
	}

	/// <summary>
	/// The list is indexed by GetCurrentQuestionIndex, so its order is the order questions are
	/// played in.
	/// </summary>
	public class ResponseData_P197 : ResponseData
	{
		public List<ResponseQuestion_P197> questions
		{
			get;
			set;
		}
	}

	/// <summary>
	/// The five option fields hold the sequence in step order, option 1 for step1 through option 5
	/// for step5. InitializeQuestion parses options 1 and 5 as integers for the filler range, while
	/// submission compares step labels with them as strings, so "05" would not match "5".
	/// </summary>
	public class ResponseQuestion_P197 : ResponseQuestion
	{
		public string question_option_1;

		public string question_option_2;

		public string question_option_3;

		public string question_option_4;

		public string question_option_5;
	}

	/// <summary>
	/// Set only by DeserializeObjectFromJson; GetCurrentQuestion reads it outside the tutorial when
	/// useDummyData is false, so it has to be loaded first.
	/// </summary>
	private JsonResponse_P197 questionData;

	/// <summary>
	/// Built by GenerateDummyQuestions and read instead of questionData when useDummyData is true.
	/// </summary>
	private List<ResponseQuestion_P197> dummyQuestionList;

	/// <summary>
	/// Tutorial overlays; GoToNextTutorialStep shows the one at tutorialIndex and hides the rest.
	/// </summary>
	public List<GameObject> tutorialStepObjectList = new List<GameObject>();

	/// <summary>
	/// Index of the next tutorial overlay to show. It is 0 only before the first step or after a
	/// failed tutorial attempt, which is when a click in Update advances the tutorial.
	/// </summary>
	private int tutorialIndex;

	/// <summary>
	/// The five step sprites. InitializeQuestion places step1 highest (y 126) and step5 lowest (y
	/// -375); the character climbs from step5 upward, and a failed step is tweened down and reset
	/// on the next question.
	/// </summary>
	public UI2DSprite step1;

	public UI2DSprite step2;

	public UI2DSprite step3;

	public UI2DSprite step4;

	public UI2DSprite step5;

	/// <summary>
	/// Starting platform; its depth is reset to 10 per question and raised to 40 as the character
	/// falls.
	/// </summary>
	public UI2DSprite startpoint;

	/// <summary>
	/// Answer card sprites, drawn at depth 51 so they sit above every step.
	/// </summary>
	public UI2DSprite ans1;

	public UI2DSprite ans2;

	public UI2DSprite ans3;

	public UI2DSprite ans4;

	/// <summary>
	/// Texts on the five steps. Their final contents are the player's answer, compared in order
	/// with the five options.
	/// </summary>
	public UILabel label1;

	public UILabel label2;

	public UILabel label3;

	public UILabel label4;

	public UILabel label5;

	/// <summary>
	/// Texts on the four answer cards; two or three carry the correct missing values and the rest
	/// get random fillers.
	/// </summary>
	public UILabel anslabel1;

	public UILabel anslabel2;

	public UILabel anslabel3;

	public UILabel anslabel4;

	/// <summary>
	/// Filled with the correct sequence when an answer is wrong, shown under the correct overlays.
	/// </summary>
	public UILabel correctlabel1;

	public UILabel correctlabel2;

	public UILabel correctlabel3;

	public UILabel correctlabel4;

	public UILabel correctlabel5;

	/// <summary>
	/// True while a step is blank. InitializeQuestion sets the flags of the blanked steps, and
	/// Update submits only when all five are false, so filling a step has to clear its flag.
	/// </summary>
	public bool empty1;

	public bool empty2;

	public bool empty3;

	public bool empty4;

	public bool empty5;

	/// <summary>
	/// Draggable cards; InitializeQuestion resets their position, answeredin and space each
	/// question.
	/// </summary>
	public GameP197_Drag drag1;

	public GameP197_Drag drag2;

	public GameP197_Drag drag3;

	public GameP197_Drag drag4;

	/// <summary>
	/// One tween reused for every hop: from is set to the current position, then ResetToBeginning
	/// and PlayForward replay it toward the new target.
	/// </summary>
	public TweenPosition jonestweenpos;

	/// <summary>
	/// Shown only during the tutorial question and hidden when the tutorial answer is submitted.
	/// </summary>
	public GameObject highlightbridge;

	public GameObject highlight1;

	public GameObject highlight2;

	public GameObject highlight3;

	public GameObject highlight4;

	/// <summary>
	/// Overlays faded in over each step that was wrong and faded back out when the next question is
	/// set up.
	/// </summary>
	public GameObject correct1;

	public GameObject correct2;

	public GameObject correct3;

	public GameObject correct4;

	public GameObject correct5;

	public Animator jonesanim;

	public Animator scrollanim;

	public Animator chestanim;

	public AudioClip traptrigger;

	public AudioClip falling;

	public AudioClip jump;

	/// <summary>
	/// One-shot latch: set by InitializeQuestion and cleared by Update right after SubmitAnswer, so
	/// a filled board submits once per question.
	/// </summary>
	private bool submitready;

	public BoxCollider2D submitcollider;

	public BoxCollider2D resetcollider;

	public GameObject transition;

	public GameObject tutorialsuccess;

	public bool submit;

	public bool input;

	/// <summary>
	/// Set after a failed tutorial attempt, before the question is set up again.
	/// </summary>
	public bool playedtutorial;

	/// <summary>
	/// True while the tutorial question is on the board; reset at the start of each
	/// InitializeQuestion.
	/// </summary>
	public bool istutorial;

	private Vector3 submittextup;

	private Vector3 resettextup;

	public float timer;

	public float timelimit;

	private string[] split;

	/// <summary>
	/// Option fields are public fields matched by name, so JSON keys must be question_option_1 to
	/// question_option_5.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P197>(jsonString);
	}

	protected override ResponseData GetQuestionResponseData()
	{
		return questionData.data;
	}

	/// <summary>
	/// Returns the fixed tutorial question in TUTORIAL status, otherwise the live or dummy question
	/// at the current index.
	/// </summary>
	protected ResponseQuestion_P197 GetCurrentQuestion()
	{
		if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
		{
			if (!useDummyData)
			{
				return questionData.data.questions[GetCurrentQuestionIndex()];
			}
			return dummyQuestionList[GetCurrentQuestionIndex()];
		}
		// A new object is built on every call, but its values never change, so the layout and the
		// later comparison see the same 5, 10, 15, 20, 25.
		return new ResponseQuestion_P197
		{
			question_option_1 = "5",
			question_option_2 = "10",
			question_option_3 = "15",
			question_option_4 = "20",
			question_option_5 = "25",
			difficulty = "1"
		};
	}

	/// <summary>
	/// Background music starts here; game setup waits for the base class to call the other
	/// overrides.
	/// </summary>
	protected override void OnStart()
	{
		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
	}

	protected override void SetUpGame()
	{
	}

	protected override void OnJsonDataDeserialized()
	{
	}

	/// <summary>
	/// Lays out the first question once the game starts.
	/// </summary>
	protected override void OnGameStarted()
	{
		InitializeQuestion();
	}

	protected override void OnGameEnded()
	{
	}

	/// <summary>
	/// Resets every piece of board state, then picks blanks and answer cards by difficulty. It runs
	/// for each new question, so any value left from the previous round, such as a dropped step or
	/// a raised depth, must be restored here.
	/// </summary>
	protected override void InitializeQuestion()
	{
		istutorial = false;
		ResponseQuestion_P197 currentQuestion = GetCurrentQuestion();
		submitready = true;
		// Unity's integer Random.Range excludes the upper bound, so each slot is 1 to 4, one per
		// answer card.
		int addop1 = UnityEngine.Random.Range(1, 5);
		int addop2;
		// Redraws until addop2 differs from addop1, so the two correct values never land on the
		// same card.
		do
		{
			addop2 = UnityEngine.Random.Range(1, 5);
		}
		while (addop2 == addop1);
		int addop3;
		// addop3 differs from both others; only the difficulty 5 branch uses it.
		do
		{
			addop3 = UnityEngine.Random.Range(1, 5);
		}
		while (addop3 == addop1 || addop3 == addop2);
		// All labels are cleared first because the filler step below fills every card still equal
		// to string.Empty.
		anslabel1.text = string.Empty;
		anslabel2.text = string.Empty;
		anslabel3.text = string.Empty;
		anslabel4.text = string.Empty;
		label1.text = string.Empty;
		label2.text = string.Empty;
		label3.text = string.Empty;
		label4.text = string.Empty;
		label5.text = string.Empty;
		// Flags start false and each branch marks only the steps it blanks.
		empty1 = false;
		empty2 = false;
		empty3 = false;
		empty4 = false;
		empty5 = false;
		drag1.gameObject.SetActive(value: true);
		drag2.gameObject.SetActive(value: true);
		drag3.gameObject.SetActive(value: true);
		drag4.gameObject.SetActive(value: true);
		highlight1.SetActive(value: true);
		highlight2.SetActive(value: true);
		highlight3.SetActive(value: true);
		highlight4.SetActive(value: true);
		// Cards return to a 2×2 grid: x ±175, rows at y 539 and 368.
		drag1.transform.localPosition = new Vector3(-175f, 539f, 0f);
		drag2.transform.localPosition = new Vector3(175f, 539f, 0f);
		drag3.transform.localPosition = new Vector3(-175f, 368f, 0f);
		drag4.transform.localPosition = new Vector3(175f, 368f, 0f);
		// Restores step positions, since a wrong answer tweens steps about 1200 units down.
		step1.transform.localPosition = new Vector3(0f, 126f, 0f);
		step2.transform.localPosition = new Vector3(0f, 6f, 0f);
		step3.transform.localPosition = new Vector3(0f, -119f, 0f);
		step4.transform.localPosition = new Vector3(0f, -245f, 0f);
		step5.transform.localPosition = new Vector3(0f, -375f, 0f);
		// Each step gets depth 3(n−1) with its label one above it, so step5 and its label draw
		// over lower depths; startpoint shares depth 10 with label4.
		step1.depth = 0;
		label1.depth = 1;
		step2.depth = 3;
		label2.depth = 4;
		step3.depth = 6;
		label3.depth = 7;
		step4.depth = 9;
		label4.depth = 10;
		step5.depth = 12;
		label5.depth = 13;
		startpoint.depth = 10;
		// answeredin marks a card dropped into a step; Update hides those cards at submission.
		drag1.answeredin = false;
		drag2.answeredin = false;
		drag3.answeredin = false;
		drag4.answeredin = false;
		// Cards at 51 and their texts at 52 draw above the steps even after the fall sequence
		// raises step depths into the 40s.
		ans1.depth = 51;
		ans2.depth = 51;
		ans3.depth = 51;
		ans4.depth = 51;
		anslabel1.depth = 52;
		anslabel2.depth = 52;
		anslabel3.depth = 52;
		anslabel4.depth = 52;
		// Fades the correct overlays to alpha 0 over 0.2 s, undoing the last wrong answer.
		TweenAlpha.Begin(correct1, 0.2f, 0f, 0f);
		TweenAlpha.Begin(correct2, 0.2f, 0f, 0f);
		TweenAlpha.Begin(correct3, 0.2f, 0f, 0f);
		TweenAlpha.Begin(correct4, 0.2f, 0f, 0f);
		TweenAlpha.Begin(correct5, 0.2f, 0f, 0f);
		// The tutorial uses the same layout as difficulty 1 and 3, plus the bridge highlight.
		if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
		{
			istutorial = true;
			highlightbridge.SetActive(value: true);
			// Blank steps are drawn at alpha 0.4; Update restores full alpha at submission.
			step3.color = new Vector4(1f, 1f, 1f, 0.4f);
			step5.color = new Vector4(1f, 1f, 1f, 0.4f);
			step1.color = new Vector4(1f, 1f, 1f, 1f);
			step2.color = new Vector4(1f, 1f, 1f, 1f);
			step4.color = new Vector4(1f, 1f, 1f, 1f);
			// Steps 3 and 5 are blank, so options 3 and 5 go onto cards addop1 and addop2.
			empty3 = true;
			empty5 = true;
			label1.text = currentQuestion.question_option_1;
			label2.text = currentQuestion.question_option_2;
			label4.text = currentQuestion.question_option_4;
			// With the fixed question, e.g. addop1 = 2 and addop2 = 4 put "15" on card 2 and "25"
			// on card 4, and cards 1 and 3 get fillers.
			if (addop1 == 1)
			{
				anslabel1.text = currentQuestion.question_option_3;
			}
			if (addop1 == 2)
			{
				anslabel2.text = currentQuestion.question_option_3;
			}
			if (addop1 == 3)
			{
				anslabel3.text = currentQuestion.question_option_3;
			}
			if (addop1 == 4)
			{
				anslabel4.text = currentQuestion.question_option_3;
			}
			if (addop2 == 1)
			{
				anslabel1.text = currentQuestion.question_option_5;
			}
			if (addop2 == 2)
			{
				anslabel2.text = currentQuestion.question_option_5;
			}
			if (addop2 == 3)
			{
				anslabel3.text = currentQuestion.question_option_5;
			}
			if (addop2 == 4)
			{
				anslabel4.text = currentQuestion.question_option_5;
			}
		}
		else if (GetPlayerCurrentDifficulty() == "1" || GetPlayerCurrentDifficulty() == "3")
		{
			// Difficulty "1" or "3": steps 3 and 5 are blank and dimmed, steps 1, 2 and 4 show
			// their values, and options 3 and 5 go onto two random cards.
			step3.color = new Vector4(1f, 1f, 1f, 0.4f);
			step5.color = new Vector4(1f, 1f, 1f, 0.4f);
			step1.color = new Vector4(1f, 1f, 1f, 1f);
			step2.color = new Vector4(1f, 1f, 1f, 1f);
			step4.color = new Vector4(1f, 1f, 1f, 1f);
			empty3 = true;
			empty5 = true;
			label1.text = currentQuestion.question_option_1;
			label2.text = currentQuestion.question_option_2;
			label4.text = currentQuestion.question_option_4;
			if (addop1 == 1)
			{
				anslabel1.text = currentQuestion.question_option_3;
			}
			if (addop1 == 2)
			{
				anslabel2.text = currentQuestion.question_option_3;
			}
			if (addop1 == 3)
			{
				anslabel3.text = currentQuestion.question_option_3;
			}
			if (addop1 == 4)
			{
				anslabel4.text = currentQuestion.question_option_3;
			}
			if (addop2 == 1)
			{
				anslabel1.text = currentQuestion.question_option_5;
			}
			if (addop2 == 2)
			{
				anslabel2.text = currentQuestion.question_option_5;
			}
			if (addop2 == 3)
			{
				anslabel3.text = currentQuestion.question_option_5;
			}
			if (addop2 == 4)
			{
				anslabel4.text = currentQuestion.question_option_5;
			}
		}
		else if (GetPlayerCurrentDifficulty() == "2" || GetPlayerCurrentDifficulty() == "4")
		{
			// Difficulty "2" or "4" blanks the even steps instead, so options 2 and 4 are the
			// cards to place.
			step2.color = new Vector4(1f, 1f, 1f, 0.4f);
			step4.color = new Vector4(1f, 1f, 1f, 0.4f);
			step1.color = new Vector4(1f, 1f, 1f, 1f);
			step3.color = new Vector4(1f, 1f, 1f, 1f);
			step5.color = new Vector4(1f, 1f, 1f, 1f);
			empty2 = true;
			empty4 = true;
			label1.text = currentQuestion.question_option_1;
			label3.text = currentQuestion.question_option_3;
			label5.text = currentQuestion.question_option_5;
			if (addop1 == 1)
			{
				anslabel1.text = currentQuestion.question_option_2;
			}
			if (addop1 == 2)
			{
				anslabel2.text = currentQuestion.question_option_2;
			}
			if (addop1 == 3)
			{
				anslabel3.text = currentQuestion.question_option_2;
			}
			if (addop1 == 4)
			{
				anslabel4.text = currentQuestion.question_option_2;
			}
			if (addop2 == 1)
			{
				anslabel1.text = currentQuestion.question_option_4;
			}
			if (addop2 == 2)
			{
				anslabel2.text = currentQuestion.question_option_4;
			}
			if (addop2 == 3)
			{
				anslabel3.text = currentQuestion.question_option_4;
			}
			if (addop2 == 4)
			{
				anslabel4.text = currentQuestion.question_option_4;
			}
		}
		else if (GetPlayerCurrentDifficulty() == "5")
		{
			// Difficulty "5" blanks steps 3, 4 and 5, leaving only the first two values as a
			// pattern, so three cards carry correct values and one is a filler.
			step3.color = new Vector4(1f, 1f, 1f, 0.4f);
			step4.color = new Vector4(1f, 1f, 1f, 0.4f);
			step5.color = new Vector4(1f, 1f, 1f, 0.4f);
			step1.color = new Vector4(1f, 1f, 1f, 1f);
			step2.color = new Vector4(1f, 1f, 1f, 1f);
			empty3 = true;
			empty4 = true;
			empty5 = true;
			label1.text = currentQuestion.question_option_1;
			label2.text = currentQuestion.question_option_2;
			if (addop1 == 1)
			{
				anslabel1.text = currentQuestion.question_option_3;
			}
			if (addop1 == 2)
			{
				anslabel2.text = currentQuestion.question_option_3;
			}
			if (addop1 == 3)
			{
				anslabel3.text = currentQuestion.question_option_3;
			}
			if (addop1 == 4)
			{
				anslabel4.text = currentQuestion.question_option_3;
			}
			if (addop2 == 1)
			{
				anslabel1.text = currentQuestion.question_option_5;
			}
			if (addop2 == 2)
			{
				anslabel2.text = currentQuestion.question_option_5;
			}
			if (addop2 == 3)
			{
				anslabel3.text = currentQuestion.question_option_5;
			}
			if (addop2 == 4)
			{
				anslabel4.text = currentQuestion.question_option_5;
			}
			// addop3 takes option 4 here; it differs from the other two slots, so no correct value
			// is overwritten.
			if (addop3 == 1)
			{
				anslabel1.text = currentQuestion.question_option_4;
			}
			if (addop3 == 2)
			{
				anslabel2.text = currentQuestion.question_option_4;
			}
			if (addop3 == 3)
			{
				anslabel3.text = currentQuestion.question_option_4;
			}
			if (addop3 == 4)
			{
				anslabel4.text = currentQuestion.question_option_4;
			}
		}
		// Any other difficulty string matches no branch: no step is blanked or labelled and all
		// four cards get fillers.
		if (anslabel1.text == string.Empty)
		{
			do
			{
				// Fillers come from option 1 up to option 5 minus one; with 5 and 25 that is 5 to
				// 24. Each is redrawn until its text differs from the other three cards, though it
				// is not checked against the step labels.
				anslabel1.text = UnityEngine.Random.Range(int.Parse(currentQuestion.question_option_1), int.Parse(currentQuestion.question_option_5)).ToString();
			}
			while (!(anslabel1.text != anslabel2.text) || !(anslabel1.text != anslabel3.text) || !(anslabel1.text != anslabel4.text));
		}
		if (anslabel2.text == string.Empty)
		{
			do
			{
				anslabel2.text = UnityEngine.Random.Range(int.Parse(currentQuestion.question_option_1), int.Parse(currentQuestion.question_option_5)).ToString();
			}
			while (!(anslabel2.text != anslabel1.text) || !(anslabel2.text != anslabel3.text) || !(anslabel2.text != anslabel4.text));
		}
		if (anslabel3.text == string.Empty)
		{
			do
			{
				anslabel3.text = UnityEngine.Random.Range(int.Parse(currentQuestion.question_option_1), int.Parse(currentQuestion.question_option_5)).ToString();
			}
			while (!(anslabel3.text != anslabel1.text) || !(anslabel3.text != anslabel2.text) || !(anslabel3.text != anslabel4.text));
		}
		if (anslabel4.text == string.Empty)
		{
			do
			{
				anslabel4.text = UnityEngine.Random.Range(int.Parse(currentQuestion.question_option_1), int.Parse(currentQuestion.question_option_5)).ToString();
			}
			while (!(anslabel4.text != anslabel1.text) || !(anslabel4.text != anslabel2.text) || !(anslabel4.text != anslabel3.text));
		}
		// space is reset on every card along with answeredin.
		drag1.space = 0;
		drag2.space = 0;
		drag3.space = 0;
		drag4.space = 0;
		// The character goes back to the start below the steps, since the climb or fall left it
		// elsewhere.
		jonesanim.transform.localPosition = new Vector3(0f, -640f, 0f);
		jonesanim.Play("ExplorerJ_Idle");
		scrollanim.Play("Scrollin");
		// Plays the chest's default state so an opened chest closes again.
		chestanim.Play("New State");
		StartCoroutine(RunAnimationOfInitializingQuestion());
	}

	/// <summary>
	/// The tutorial board is set up before the first overlay; GoToNextTutorialStep then shows
	/// overlay 0 and moves tutorialIndex to 1.
	/// </summary>
	protected override void ProceedToGameTutorial()
	{
		InitializeQuestion();
		tutorialIndex = 0;
		GoToNextTutorialStep();
	}

	/// <summary>
	/// The board is laid out before StartGame.
	/// </summary>
	protected override void ProceedToPlayingGame()
	{
		InitializeQuestion();
		StartGame();
	}

	protected override void OnAnswerSubmitted()
	{
	}

	/// <summary>
	/// The base class calls this after SubmitAnswer outside the tutorial.
	/// </summary>
	protected override void RunSubmittingAnswer()
	{
		StartCoroutine(RunAnimationOfSubmittingAnswer());
	}

	/// <summary>
	/// Tutorial counterpart; its coroutine records nothing and moves tutorialIndex instead.
	/// </summary>
	protected override void RunSubmittingAnswerForTutorial()
	{
		StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
	}

	/// <summary>
	/// A new question is only a fresh layout, as InitializeQuestion restores every piece of board
	/// state.
	/// </summary>
	protected override void RunNextQuestionAnimation()
	{
		InitializeQuestion();
	}

	/// <summary>
	/// These dummy questions set id, question and difficulty, and each counts by its question in
	/// its five option fields, which InitializeQuestion reads and parses: "3" gives 3, 6, 9, 12, 15.
	/// </summary>
	protected override void GenerateDummyQuestions()
	{
		// Five dummy questions with difficulties "1" to "5", one per layout branch in
		// InitializeQuestion.
		ResponseQuestion_P197 responseQuestion_P = new ResponseQuestion_P197();
		responseQuestion_P.id = "1";
		responseQuestion_P.question = "3";
		responseQuestion_P.difficulty = "1";
		dummyQuestionList = new List<ResponseQuestion_P197>();
		dummyQuestionList.Add(responseQuestion_P);
		ResponseQuestion_P197 responseQuestion_P2 = new ResponseQuestion_P197();
		responseQuestion_P2.id = "2";
		responseQuestion_P2.question = "6";
		responseQuestion_P2.difficulty = "2";
		dummyQuestionList.Add(responseQuestion_P2);
		ResponseQuestion_P197 responseQuestion_P3 = new ResponseQuestion_P197();
		responseQuestion_P3.id = "3";
		responseQuestion_P3.question = "2";
		responseQuestion_P3.difficulty = "3";
		dummyQuestionList.Add(responseQuestion_P3);
		ResponseQuestion_P197 responseQuestion_P4 = new ResponseQuestion_P197();
		responseQuestion_P4.id = "4";
		responseQuestion_P4.question = "7";
		responseQuestion_P4.difficulty = "4";
		dummyQuestionList.Add(responseQuestion_P4);
		ResponseQuestion_P197 responseQuestion_P5 = new ResponseQuestion_P197();
		responseQuestion_P5.id = "5";
		responseQuestion_P5.question = "5";
		responseQuestion_P5.difficulty = "5";
		dummyQuestionList.Add(responseQuestion_P5);
		foreach (ResponseQuestion_P197 dummyQuestion in dummyQuestionList)
		{
			// int.Parse throws on a non-numeric question, so every dummy question must be an
			// integer string.
			int step = int.Parse(dummyQuestion.question);
			dummyQuestion.question_option_1 = step.ToString();
			dummyQuestion.question_option_2 = (step * 2).ToString();
			dummyQuestion.question_option_3 = (step * 3).ToString();
			dummyQuestion.question_option_4 = (step * 4).ToString();
			dummyQuestion.question_option_5 = (step * 5).ToString();
		}
	}

	/// <summary>
	/// Polls each frame for tutorial clicks and for a completely filled board.
	/// </summary>
	private void Update()
	{
		// Any click hides the tutorial success panel.
		if (Input.GetMouseButtonDown(0) && tutorialsuccess.activeInHierarchy)
		{
			tutorialsuccess.SetActive(value: false);
		}
		// GoToNextTutorialStep acts only in TUTORIAL status, so outside the tutorial this click
		// does nothing.
		if (Input.GetMouseButtonDown(0) && tutorialIndex == 0)
		{
			GoToNextTutorialStep();
		}
		// Fires once when the latch is set and no step is still blank.
		if (submitready && !empty1 && !empty2 && !empty3 && !empty4 && !empty5)
		{
			// Restores full alpha on the dimmed steps and makes sure all labels show before the
			// answer animation.
			step1.alpha = 1f;
			step2.alpha = 1f;
			step3.alpha = 1f;
			step4.alpha = 1f;
			step5.alpha = 1f;
			label1.enabled = true;
			label2.enabled = true;
			label3.enabled = true;
			label4.enabled = true;
			label5.enabled = true;
			// Cards that were dropped into steps are hidden; unused cards stay visible.
			if (drag1.answeredin)
			{
				drag1.gameObject.SetActive(value: false);
			}
			if (drag2.answeredin)
			{
				drag2.gameObject.SetActive(value: false);
			}
			if (drag3.answeredin)
			{
				drag3.gameObject.SetActive(value: false);
			}
			if (drag4.answeredin)
			{
				drag4.gameObject.SetActive(value: false);
			}
			// submitready is cleared right after, so later frames do not submit again while the
			// animation runs.
			SubmitAnswer();
			submitready = false;
		}
	}

	/// <summary>
	/// Hoare-style partition of numbers[left..right] around the first element. For [3,1,2] from 0
	/// to 2, pivot 3: 3 and 2 swap to [2,1,3], then left moves to index 2, the scans meet, and 2 is
	/// returned with the pivot in place.
	/// </summary>
	public static int Partition(int[] numbers, int left, int right)
	{
		int num = numbers[left];
		while (true)
		{
			while (numbers[left] < num)
			{
				left++;
			}
			while (numbers[right] > num)
			{
				right--;
			}
			// Crossing pointers end the pass; right is then the split point.
			if (left >= right)
			{
				break;
			}
			int num2 = numbers[right];
			numbers[right] = numbers[left];
			numbers[left] = num2;
			// After a swap, two equal values would keep trading places forever; stepping left past
			// one breaks that. For [2,2] the swap leaves both 2s, left moves to 1, and 1 is
			// returned.
			if (numbers[left] == numbers[right])
			{
				left++;
			}
		}
		return right;
	}

	/// <summary>
	/// Sorts arr[left..right] in place by recursing on each side of the split. For [3,1,2] over
	/// 0..2 the split is 2, so 0..1 ([2,1]) is sorted next; that split is 1, neither side recurses,
	/// and the result is [1,2,3].
	/// </summary>
	public static void QuickSort_Recursive(int[] arr, int left, int right)
	{
		if (left < right)
		{
			int num = Partition(arr, left, right);
			// The left side recurses only when the split index is above 1, and the right side only
			// when more than one element lies past the split.
			if (num > 1)
			{
				QuickSort_Recursive(arr, left, num - 1);
			}
			if (num + 1 < right)
			{
				QuickSort_Recursive(arr, num + 1, right);
			}
		}
	}

	/// <summary>
	/// Yields a single frame and ends; InitializeQuestion starts it but nothing waits on it.
	/// </summary>
	private IEnumerator RunAnimationOfInitializingQuestion()
	{
		yield return null;
	}

	/// <summary>
	/// Grades the board, plays the climb or fall, updates the score, records the answer and then
	/// calls NextQuestion. It reads the question again, so the question index must not change while
	/// it runs.
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswer()
	{
		bool isAnswerCorrect = false;
		JsonAnswer userAnswer = new JsonAnswer();
		ResponseQuestion_P197 _currentQuestion = GetCurrentQuestion();
		// Correct only if all five step labels match the options as exact strings in order.
		if (label1.text == _currentQuestion.question_option_1 && label2.text == _currentQuestion.question_option_2 && label3.text == _currentQuestion.question_option_3 && label4.text == _currentQuestion.question_option_4 && label5.text == _currentQuestion.question_option_5)
		{
			isAnswerCorrect = true;
		}
		// The scroll leaves 0.5 s before the character moves.
		scrollanim.Play("ScrollOut");
		yield return new WaitForSeconds(0.5f);
		// A correct answer takes six hops of the same tween: 0.25 s wind-up, five hops of 0.833 s
		// and a last one of 0.5833 s, about 5 s before the chest opens.
		if (isAnswerCorrect)
		{
			jonesanim.Play("ExplorerJ_Jumping");
			yield return new WaitForSeconds(0.25f);
			GetSoundManager().PlaySoundEffect(jump);
			// Each hop starts from the current position, so a hop still in progress cannot snap
			// the character back.
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -260f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -124f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, 6f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, 123f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, 245f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			// The last target, y 420, is above step1 at the chest.
			jonestweenpos.to = new Vector3(0f, 420f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.5833f);
			jonesanim.Play("ExplorerJ_Succeed");
			chestanim.Play("ChestOpen");
			GetSoundManager().PlaySoundEffect(winningSoundClip);
			// The score is rebuilt from the count, not added to: the third correct answer sets
			// "3000".
			IncreaseUserCorrectCount();
			SetUserScore((GetUserCorrectCount() * 1000).ToString());
			ShowCorrect();
			yield return new WaitForSeconds(2.5f);
			// The result goes to the progress bar and the answer list with an empty answer field;
			// only correct "1" or "0" and the question id are sent.
			UpdateCurrentQuestionInProgressBar(isCorrect: true, string.Empty, string.Empty);
			userAnswer.correct = "1";
			userAnswer.question_id = _currentQuestion.id;
			userAnswer.answer = string.Empty;
			AddUserAnswerIntoList(userAnswer);
			// Switching the transition off and on restarts its enable-time behavior even if it was
			// already active, 0.5 s before NextQuestion.
			transition.SetActive(value: false);
			transition.SetActive(value: true);
			yield return new WaitForSeconds(0.5f);
			NextQuestion();
			yield break;
		}
		// The correct labels are filled on every wrong answer; only the overlays of wrong steps
		// are faded in later.
		correctlabel1.text = _currentQuestion.question_option_1;
		correctlabel2.text = _currentQuestion.question_option_2;
		correctlabel3.text = _currentQuestion.question_option_3;
		correctlabel4.text = _currentQuestion.question_option_4;
		correctlabel5.text = _currentQuestion.question_option_5;
		bool wrong = false;
		bool wrong2 = false;
		bool wrong3 = false;
		bool wrong4 = false;
		bool wrong5 = false;
		// Each flag records whether one step is wrong; they decide which other steps drop and
		// which overlays appear.
		if (label5.text != _currentQuestion.question_option_5)
		{
			wrong5 = true;
		}
		if (label4.text != _currentQuestion.question_option_4)
		{
			wrong4 = true;
		}
		if (label3.text != _currentQuestion.question_option_3)
		{
			wrong3 = true;
		}
		if (label2.text != _currentQuestion.question_option_2)
		{
			wrong2 = true;
		}
		if (label1.text != _currentQuestion.question_option_1)
		{
			wrong = true;
		}
		// The branch is the first wrong step counting up from step5, which sets how far the
		// character climbs: step5 wrong means one hop, step4 two, down to step1 with five.
		if (label5.text != _currentQuestion.question_option_5)
		{
			jonesanim.Play("ExplorerJ_Jumping");
			yield return new WaitForSeconds(0.25f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -260f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(traptrigger);
			jonesanim.Play("ExplorerJ_Idle");
			// The failing step and every other wrong step are tweened over 0.5 s to 1200 below the
			// character's current height.
			TweenPosition.Begin(step5.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			if (wrong)
			{
				TweenPosition.Begin(step1.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong2)
			{
				TweenPosition.Begin(step2.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong3)
			{
				TweenPosition.Begin(step3.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong4)
			{
				TweenPosition.Begin(step4.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			yield return new WaitForSeconds(0.5f);
			GetSoundManager().PlaySoundEffect(falling);
			// startpoint rises to depth 40 as the character plays its fall and is tweened to y
			// -1200.
			startpoint.depth = 40;
			jonesanim.Play("ExplorerJ_Failed");
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -1200f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
		}
		else if (label4.text != _currentQuestion.question_option_4)
		{
			// Step5 was right, so the character makes two hops and the trap is on step4.
			jonesanim.Play("ExplorerJ_Jumping");
			yield return new WaitForSeconds(0.25f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -260f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -124f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			jonesanim.Play("ExplorerJ_Idle");
			GetSoundManager().PlaySoundEffect(traptrigger);
			// The crossed step5 and its label move to depths 40 and 41, above the original step
			// depths 0 to 13, while the failing step keeps its depth.
			step5.depth = 40;
			label5.depth = 41;
			TweenPosition.Begin(step4.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			if (wrong)
			{
				TweenPosition.Begin(step1.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong2)
			{
				TweenPosition.Begin(step2.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong3)
			{
				TweenPosition.Begin(step3.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong5)
			{
				TweenPosition.Begin(step5.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			yield return new WaitForSeconds(0.5f);
			startpoint.depth = 40;
			GetSoundManager().PlaySoundEffect(falling);
			jonesanim.Play("ExplorerJ_Failed");
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -1200f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
		}
		else if (label3.text != _currentQuestion.question_option_3)
		{
			// Steps 5 and 4 were right: three hops, trap on step3.
			jonesanim.Play("ExplorerJ_Jumping");
			yield return new WaitForSeconds(0.25f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -260f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -124f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, 6f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			jonesanim.Play("ExplorerJ_Idle");
			GetSoundManager().PlaySoundEffect(traptrigger);
			// Crossed steps are raised with the lowest highest: step5 to 42/43 and step4 to 40/41.
			step5.depth = 42;
			label5.depth = 43;
			step4.depth = 40;
			label4.depth = 41;
			TweenPosition.Begin(step3.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			if (wrong)
			{
				TweenPosition.Begin(step1.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong2)
			{
				TweenPosition.Begin(step2.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong5)
			{
				TweenPosition.Begin(step5.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong4)
			{
				TweenPosition.Begin(step4.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			yield return new WaitForSeconds(0.5f);
			GetSoundManager().PlaySoundEffect(falling);
			startpoint.depth = 40;
			jonesanim.Play("ExplorerJ_Failed");
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -1200f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
		}
		else if (label2.text != _currentQuestion.question_option_2)
		{
			// Steps 5 to 3 were right: four hops, trap on step2.
			jonesanim.Play("ExplorerJ_Jumping");
			yield return new WaitForSeconds(0.25f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -260f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -124f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, 6f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, 123f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			jonesanim.Play("ExplorerJ_Idle");
			GetSoundManager().PlaySoundEffect(traptrigger);
			// Depths 44, 42 and 40 for steps 5, 4 and 3, each label one above its step.
			step5.depth = 44;
			label5.depth = 45;
			step4.depth = 42;
			label4.depth = 43;
			step3.depth = 40;
			label3.depth = 41;
			TweenPosition.Begin(step2.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			if (wrong)
			{
				TweenPosition.Begin(step1.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong3)
			{
				TweenPosition.Begin(step3.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong5)
			{
				TweenPosition.Begin(step5.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong4)
			{
				TweenPosition.Begin(step4.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			yield return new WaitForSeconds(0.5f);
			GetSoundManager().PlaySoundEffect(falling);
			startpoint.depth = 40;
			jonesanim.Play("ExplorerJ_Failed");
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -1200f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
		}
		else if (label1.text != _currentQuestion.question_option_1)
		{
			// Only step1 is wrong: five hops, trap just below the chest.
			jonesanim.Play("ExplorerJ_Jumping");
			yield return new WaitForSeconds(0.25f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -260f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -124f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, 6f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, 123f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, 245f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			jonesanim.Play("ExplorerJ_Idle");
			GetSoundManager().PlaySoundEffect(traptrigger);
			// All four crossed steps are raised, from 46/47 for step5 to 40/41 for step2.
			step5.depth = 46;
			label5.depth = 47;
			step4.depth = 44;
			label4.depth = 45;
			step3.depth = 42;
			label3.depth = 43;
			step2.depth = 40;
			label2.depth = 41;
			// By the else-if order every step below the failing one is correct, so only the
			// failing step and wrong steps above it drop.
			TweenPosition.Begin(step1.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			if (wrong2)
			{
				TweenPosition.Begin(step2.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong3)
			{
				TweenPosition.Begin(step3.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong5)
			{
				TweenPosition.Begin(step5.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong4)
			{
				TweenPosition.Begin(step4.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			yield return new WaitForSeconds(0.5f);
			GetSoundManager().PlaySoundEffect(falling);
			startpoint.depth = 40;
			jonesanim.Play("ExplorerJ_Failed");
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -1200f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
		}
		// Each wrong step's correct overlay fades to alpha 1 over 0.5 s, revealing the correct
		// label under it.
		if (wrong)
		{
			TweenAlpha.Begin(correct1, 0.5f, 1f, 0f);
		}
		if (wrong2)
		{
			TweenAlpha.Begin(correct2, 0.5f, 1f, 0f);
		}
		if (wrong3)
		{
			TweenAlpha.Begin(correct3, 0.5f, 1f, 0f);
		}
		if (wrong5)
		{
			TweenAlpha.Begin(correct5, 0.5f, 1f, 0f);
		}
		if (wrong4)
		{
			TweenAlpha.Begin(correct4, 0.5f, 1f, 0f);
		}
		// The wrong path shares its tail with all five fall branches and waits 2.5 s for feedback.
		GetSoundManager().PlaySoundEffect(losingSoundClip);
		ShowWrong();
		yield return new WaitForSeconds(2.5f);
		// A wrong answer is recorded with correct "0" in the same shape as the correct path.
		UpdateCurrentQuestionInProgressBar(isCorrect: false, string.Empty, string.Empty);
		userAnswer.correct = "0";
		userAnswer.question_id = _currentQuestion.id;
		userAnswer.answer = string.Empty;
		AddUserAnswerIntoList(userAnswer);
		transition.SetActive(value: false);
		transition.SetActive(value: true);
		yield return new WaitForSeconds(0.5f);
		NextQuestion();
	}

	/// <summary>
	/// Same grading and animation as a normal submission, but it clears the tutorial overlays
	/// first, records nothing to the progress bar or answer list, and ends by moving tutorialIndex
	/// instead of only moving on.
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
	{
		bool isAnswerCorrect = false;
		// Waits one frame before hiding the tutorial overlays.
		yield return null;
		foreach (GameObject step in tutorialStepObjectList)
		{
			step.SetActive(value: false);
		}
		// The bridge and card highlights are hidden here; InitializeQuestion turns the card
		// highlights back on for the next board.
		highlightbridge.SetActive(value: false);
		highlight1.SetActive(value: false);
		highlight2.SetActive(value: false);
		highlight3.SetActive(value: false);
		highlight4.SetActive(value: false);
		ResponseQuestion_P197 _currentQuestion = GetCurrentQuestion();
		if (label1.text == _currentQuestion.question_option_1 && label2.text == _currentQuestion.question_option_2 && label3.text == _currentQuestion.question_option_3 && label4.text == _currentQuestion.question_option_4 && label5.text == _currentQuestion.question_option_5)
		{
			isAnswerCorrect = true;
		}
		if (isAnswerCorrect)
		{
			jonesanim.Play("ExplorerJ_Jumping");
			yield return new WaitForSeconds(0.25f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -260f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -124f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, 6f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, 123f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, 245f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, 420f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.5833f);
			jonesanim.Play("ExplorerJ_Succeed");
			chestanim.Play("ChestOpen");
			GetSoundManager().PlaySoundEffect(winningSoundClip);
			// The tutorial's correct answer still counts toward the correct count and score.
			IncreaseUserCorrectCount();
			SetUserScore((GetUserCorrectCount() * 1000).ToString());
			ShowCorrect();
			yield return new WaitForSeconds(2.5f);
			transition.SetActive(value: false);
			transition.SetActive(value: true);
			yield return new WaitForSeconds(0.5f);
			// After NextQuestion, tutorialIndex 8 makes GoToNextTutorialStep show overlay 8 if the
			// list is that long, or otherwise start the game and set up a question.
			NextQuestion();
			tutorialIndex = 8;
			tutorialsuccess.SetActive(value: true);
			GoToNextTutorialStep();
			yield break;
		}
		// A wrong tutorial answer plays the same feedback as the normal path, then sends the
		// player back through the tutorial.
		correctlabel1.text = _currentQuestion.question_option_1;
		correctlabel2.text = _currentQuestion.question_option_2;
		correctlabel3.text = _currentQuestion.question_option_3;
		correctlabel4.text = _currentQuestion.question_option_4;
		correctlabel5.text = _currentQuestion.question_option_5;
		bool wrong = false;
		bool wrong2 = false;
		bool wrong3 = false;
		bool wrong4 = false;
		bool wrong5 = false;
		if (label5.text != _currentQuestion.question_option_5)
		{
			wrong5 = true;
		}
		if (label4.text != _currentQuestion.question_option_4)
		{
			wrong4 = true;
		}
		if (label3.text != _currentQuestion.question_option_3)
		{
			wrong3 = true;
		}
		if (label2.text != _currentQuestion.question_option_2)
		{
			wrong2 = true;
		}
		if (label1.text != _currentQuestion.question_option_1)
		{
			wrong = true;
		}
		if (label5.text != _currentQuestion.question_option_5)
		{
			jonesanim.Play("ExplorerJ_Jumping");
			yield return new WaitForSeconds(0.25f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -260f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(traptrigger);
			jonesanim.Play("ExplorerJ_Idle");
			TweenPosition.Begin(step5.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			if (wrong)
			{
				TweenPosition.Begin(step1.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong2)
			{
				TweenPosition.Begin(step2.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong3)
			{
				TweenPosition.Begin(step3.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong4)
			{
				TweenPosition.Begin(step4.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			yield return new WaitForSeconds(0.5f);
			GetSoundManager().PlaySoundEffect(falling);
			startpoint.depth = 40;
			jonesanim.Play("ExplorerJ_Failed");
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -1200f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
		}
		else if (label4.text != _currentQuestion.question_option_4)
		{
			jonesanim.Play("ExplorerJ_Jumping");
			yield return new WaitForSeconds(0.25f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -260f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -124f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			jonesanim.Play("ExplorerJ_Idle");
			GetSoundManager().PlaySoundEffect(traptrigger);
			step5.depth = 40;
			label5.depth = 41;
			TweenPosition.Begin(step4.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			if (wrong)
			{
				TweenPosition.Begin(step1.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong2)
			{
				TweenPosition.Begin(step2.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong3)
			{
				TweenPosition.Begin(step3.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong5)
			{
				TweenPosition.Begin(step5.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			yield return new WaitForSeconds(0.5f);
			startpoint.depth = 40;
			GetSoundManager().PlaySoundEffect(falling);
			jonesanim.Play("ExplorerJ_Failed");
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -1200f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
		}
		else if (label3.text != _currentQuestion.question_option_3)
		{
			jonesanim.Play("ExplorerJ_Jumping");
			yield return new WaitForSeconds(0.25f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -260f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -124f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, 6f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			jonesanim.Play("ExplorerJ_Idle");
			GetSoundManager().PlaySoundEffect(traptrigger);
			step5.depth = 42;
			label5.depth = 43;
			step4.depth = 40;
			label4.depth = 41;
			TweenPosition.Begin(step3.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			if (wrong)
			{
				TweenPosition.Begin(step1.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong2)
			{
				TweenPosition.Begin(step2.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong5)
			{
				TweenPosition.Begin(step5.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong4)
			{
				TweenPosition.Begin(step4.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			yield return new WaitForSeconds(0.5f);
			GetSoundManager().PlaySoundEffect(falling);
			startpoint.depth = 40;
			jonesanim.Play("ExplorerJ_Failed");
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -1200f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
		}
		else if (label2.text != _currentQuestion.question_option_2)
		{
			jonesanim.Play("ExplorerJ_Jumping");
			yield return new WaitForSeconds(0.25f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -260f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -124f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, 6f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, 123f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			jonesanim.Play("ExplorerJ_Idle");
			GetSoundManager().PlaySoundEffect(traptrigger);
			step5.depth = 44;
			label5.depth = 45;
			step4.depth = 42;
			label4.depth = 43;
			step3.depth = 40;
			label3.depth = 41;
			TweenPosition.Begin(step2.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			if (wrong)
			{
				TweenPosition.Begin(step1.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong3)
			{
				TweenPosition.Begin(step3.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong5)
			{
				TweenPosition.Begin(step5.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong4)
			{
				TweenPosition.Begin(step4.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			yield return new WaitForSeconds(0.5f);
			GetSoundManager().PlaySoundEffect(falling);
			startpoint.depth = 40;
			jonesanim.Play("ExplorerJ_Failed");
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -1200f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
		}
		else if (label1.text != _currentQuestion.question_option_1)
		{
			jonesanim.Play("ExplorerJ_Jumping");
			yield return new WaitForSeconds(0.25f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -260f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -124f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, 6f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, 123f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			GetSoundManager().PlaySoundEffect(jump);
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, 245f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
			yield return new WaitForSeconds(0.833f);
			jonesanim.Play("ExplorerJ_Idle");
			GetSoundManager().PlaySoundEffect(traptrigger);
			step5.depth = 46;
			label5.depth = 47;
			step4.depth = 44;
			label4.depth = 45;
			step3.depth = 42;
			label3.depth = 43;
			step2.depth = 40;
			label2.depth = 41;
			TweenPosition.Begin(step1.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			if (wrong2)
			{
				TweenPosition.Begin(step2.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong3)
			{
				TweenPosition.Begin(step3.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong5)
			{
				TweenPosition.Begin(step5.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			if (wrong4)
			{
				TweenPosition.Begin(step4.gameObject, 0.5f, new Vector3(0f, jonesanim.transform.localPosition.y - 1200f, 0f));
			}
			yield return new WaitForSeconds(0.5f);
			GetSoundManager().PlaySoundEffect(falling);
			startpoint.depth = 40;
			jonesanim.Play("ExplorerJ_Failed");
			jonestweenpos.from = jonestweenpos.transform.localPosition;
			jonestweenpos.to = new Vector3(0f, -1200f, 0f);
			jonestweenpos.ResetToBeginning();
			jonestweenpos.PlayForward();
		}
		if (wrong)
		{
			TweenAlpha.Begin(correct1, 0.5f, 1f, 0f);
		}
		if (wrong2)
		{
			TweenAlpha.Begin(correct2, 0.5f, 1f, 0f);
		}
		if (wrong3)
		{
			TweenAlpha.Begin(correct3, 0.5f, 1f, 0f);
		}
		if (wrong5)
		{
			TweenAlpha.Begin(correct5, 0.5f, 1f, 0f);
		}
		if (wrong4)
		{
			TweenAlpha.Begin(correct4, 0.5f, 1f, 0f);
		}
		GetSoundManager().PlaySoundEffect(losingSoundClip);
		ShowWrong();
		yield return new WaitForSeconds(2.5f);
		transition.SetActive(value: false);
		transition.SetActive(value: true);
		yield return new WaitForSeconds(0.5f);
		// Index 1 shows overlay 1 and leaves the index at 2; it is then reset to 0, so the next
		// click in Update shows overlay 0 again.
		tutorialIndex = 1;
		GoToNextTutorialStep();
		tutorialIndex = 0;
		playedtutorial = true;
		// The board is laid out again so the tutorial question can be retried.
		RunNextQuestionAnimation();
	}

	/// <summary>
	/// Yields a single frame and ends.
	/// </summary>
	private IEnumerator RunAnimationOfShowingNextQuestion()
	{
		yield return null;
	}

	/// <summary>
	/// Shows the tutorial overlay at tutorialIndex and moves the index on, but only in TUTORIAL
	/// status; at other times it changes nothing.
	/// </summary>
	public void GoToNextTutorialStep()
	{
		if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
		{
			// Every overlay is hidden first, so at most one is visible after the call.
			foreach (GameObject tutorialStepObject in tutorialStepObjectList)
			{
				tutorialStepObject.SetActive(value: false);
			}
			// Past the end of the list, the tutorial ends: the success panel shows, StartGame runs
			// and a question is set up, in that order.
			if (tutorialIndex < tutorialStepObjectList.Count)
			{
				tutorialStepObjectList[tutorialIndex].SetActive(value: true);
			}
			else
			{
				Debug.Log(tutorialIndex + "gg");
				tutorialsuccess.SetActive(value: true);
				StartGame();
				InitializeQuestion();
			}
			// The index moves on after both branches, so index 8 becomes 9 once the tutorial ends.
			tutorialIndex++;
		}
	}
}
