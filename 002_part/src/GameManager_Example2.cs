/*
 * Runs a comparison game: each question sets a left value against a right value, such as the
 * fractions "1/2" and "1/3", and each side may add an operator and a second fraction. The player
 * answers with ">", "=" or "<" by placing a button in a slot. The class overrides hooks of
 * GameManager_ZapZapMath. Questions come either from JSON deserialized into the nested response
 * classes or from a locally built list, and GetCurrentQuestion picks one by the base class's
 * current index. Presenting a question runs a coroutine that animates the scene, fills the labels
 * and then sets isNextQuestionReady, which gates both the countdown in Update and submission in
 * checkResult. Submitting runs animGear, or Tutorial_AnimSubmit during the tutorial, which maps
 * the chosen button to a symbol, plays the gear and walk animation, scores and records the answer,
 * and then calls NextQuestion or EndGame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;

/// <summary>
/// Several scene arrays are read at fixed indexes. posArr is used up to index 5, and chestArr,
/// lblSymbols and btnP07Arr up to index 2, so the inspector must give them at least that many
/// entries or the coroutines throw IndexOutOfRangeException.
/// </summary>
public class GameManager_Example2 : GameManager_ZapZapMath
{
	#region Variables
    /// <summary>
    /// Picks one of two layouts. P07 shows each side as one concatenated label, while P07ReSkin
    /// splits fractions into numerator and denominator labels and uses different hinge positions.
    /// </summary>
    public enum GameType { P07, P07ReSkin };
	public GameType currentGameType;
    /// <summary>
    /// Tutorial panels, shown one at a time by Tutorial_NextStep at index int_TutorialInt; all
    /// others are hidden.
    /// </summary>
    public System.Collections.Generic.List<GameObject> list_TutorialSteps = new System.Collections.Generic.List<GameObject>();

	/// <summary>
	/// Filled by DeserializeObjectFromJson and read by GetQuestionResponseData and
	/// GetCurrentQuestion when useDummyData is false; it stays null until deserialization runs.
	/// </summary>
	JsonResponse_Example2 questionData;
	/// <summary>
	/// Built by GenerateDummyQuestions and indexed by GetCurrentQuestion when useDummyData is true.
	/// </summary>
	List<ResponseQuestion_Example2> dummyQuestionList;

	/// <summary>
	/// The nested classes mirror the JSON shape data.questions[], where each entry carries a
	/// questions object and an answers object. Newtonsoft fills them by property name.
	/// </summary>
	public class JsonResponse_Example2 : JsonResponse
	{
		public ResponseData_Example2 data { get; set; }
	}

	public class ResponseData_Example2 : ResponseData
	{
		public List<ResponseQuestion_Example2> questions { get; set; }
	}

	public class ResponseQuestion_Example2 : ResponseQuestion
	{
		/// <summary>
		/// Holds the two sides to compare; see QuestionsQuestion for the per-side parts.
		/// </summary>
		public QuestionsQuestion questions { get; set; }
		public QuestionsAnswer answers { get; set; }
	}

	/// <summary>
	/// Each side has three parts. Part _1 is a fraction "a/b", part _2 is an operator text shown
	/// between fractions, and part _3 is a second fraction. In the P07ReSkin layout, a non-empty _2
	/// makes the code split _3 on '/', so _3 must then hold a '/' as well.
	/// </summary>
	public class QuestionsQuestion
	{
		public string left_question_1 { get; set; }
		public string left_question_2 { get; set; }
		public string left_question_3 { get; set; }
		public string right_question_1 { get; set; }
		public string right_question_2 { get; set; }
		public string right_question_3 { get; set; }

	}

	public class QuestionsAnswer
	{
		/// <summary>
		/// One of "&gt;", "=" or "&lt;", compared to userAnswer by exact string equality, so
		/// surrounding spaces or other symbols never match.
		/// </summary>
		public string answer { get; set; }
	}


	protected override void DeserializeObjectFromJson(string jsonString)
	{
		// Use JsonConvert to deserialized object using class that you created above
		questionData = JsonConvert.DeserializeObject<JsonResponse_Example2>(jsonString);
	}

	/// <summary>
	/// Needs DeserializeObjectFromJson to have run first; otherwise questionData is null and
	/// reading .data throws.
	/// </summary>
	protected override ResponseData GetQuestionResponseData()
	{
		// You need to return the data object that you deserialized in the above function
		return questionData.data;
	}

	/// <summary>
	/// The tutorial branch builds a new object on every call. Repeated calls during the tutorial
	/// therefore always give the same 1/2 versus 1/3 question with answer "&gt;", and nothing a
	/// caller changes on it carries over.
	/// </summary>
	protected ResponseQuestion_Example2 GetCurrentQuestion()
	{
		// 1 GetCurrentQuestionIndex() is function that returns you current question index
		// 2 GetQuestionResponseData() .questions[] is the list of questions that you should use while generating your questions
		if (GetCurrentGameStatus () == GameStatus.TUTORIAL) {
			ResponseQuestion_Example2 tutorial = new ResponseQuestion_Example2();
			tutorial.id = "0";
			tutorial.question = string.Empty;
			tutorial.questions = new QuestionsQuestion ();
			tutorial.questions.left_question_1 = "1/2";
			tutorial.questions.left_question_2 = string.Empty;
			tutorial.questions.left_question_3 = string.Empty;
			tutorial.questions.right_question_1 = "1/3";
			tutorial.questions.right_question_2 = string.Empty;
			tutorial.questions.right_question_3 = string.Empty;
			tutorial.answers = new QuestionsAnswer ();
			tutorial.answers.answer = ">";
			tutorial.difficulty = "0";

			return tutorial;
		} else {
			// The index from GetCurrentQuestionIndex must lie inside whichever list is chosen. The
			// local list has exactly five entries, so indexes 0 to 4 are valid there.
			if(!useDummyData)
				return questionData.data.questions [GetCurrentQuestionIndex ()];
			else
				return dummyQuestionList [GetCurrentQuestionIndex ()];
		}

	}
	#endregion


	#region ZapZap Functions
	protected override void OnStart()
	{
		GetSoundManager ().PlayBackgroundMusic (backgroundMusicClip);
	}

	protected override void SetUpGame()
	{
		// Starts the countdown full; Update lowers gameTime toward zero from here.
		gameTime = totalGameTime;
		// Buttons stay undraggable until animStart or the next-question coroutines re-enable their
		// colliders once the question is on screen.
		foreach (GameObject item in btnP07Arr)
		{
			item.GetComponent<BoxCollider2D>().enabled = false;
		}

		// posHinge is the resting spot the hinge tweens to each time a question appears; the
		// next-question coroutines first jump it further left, to -400 or -450, so it slides in.
		if (currentGameType == GameType.P07) {
			posHinge = new Vector3 (-220, 0, 0);
		}
		else if (currentGameType == GameType.P07ReSkin) {
			posHinge = new Vector3 (-265, -10, 0);

			// The reskin shows split fraction labels instead, so the single-line labels are
			// hidden.
			lblLeft1.SetActive (false);
			lblRight1.SetActive (false);
		}
	}

	protected override void OnJsonDataDeserialized()
	{
	}

	protected override void OnGameStarted()
	{
		// hasGoneThroughTutorial is set only by ProceedToGameTutorial. After the tutorial, the
		// scene already went through animStart, so only the next-question animation runs; without
		// the tutorial, the full intro runs.
		if (!hasGoneThroughTutorial) {
			InitializeQuestion ();
		} else {
			RunNextQuestionAnimation ();
		}

		//Start Timer Sound
		StartTimerSound ();
	}

	protected override void OnGameEnded()
	{
	}

	protected override void InitializeQuestion()
	{
		// animStart also resets the base class's question index, so calling this mid-game restarts
		// from the first question.
		StartCoroutine (animStart ());
	}

	protected override void ProceedToGameTutorial()
	{
		// Set before the intro starts, so that OnGameStarted later skips the intro and runs the
		// next-question animation.
		hasGoneThroughTutorial = true;
		InitializeQuestion ();
		// Shows tutorial step int_TutorialInt, normally 0, and advances the counter.
		Tutorial_NextStep ();
	}

	protected override void ProceedToPlayingGame()
	{
		StartGame ();
	}

	protected override void OnAnswerSubmitted()
	{
		print ("Answered");
		GetSoundManager ().PlaySoundEffect (pickUpGearAudio, 1f);
		// Clearing the flag pauses the countdown in Update and makes checkResult refuse further
		// submissions until a next-question coroutine sets it back to true.
		isNextQuestionReady = false;

		//STOP Timer Sound
		GetSoundManager ().StopSoundEffectInLoop (TIMER_SOUND_ID);
	}

	protected override void RunSubmittingAnswer()
	{
		StartCoroutine (animGear ());
	}

	protected override void RunSubmittingAnswerForTutorial()
	{
		StartCoroutine (Tutorial_AnimSubmit ());
	}

	protected override void RunNextQuestionAnimation()
	{
		Debug.Log("next question");
		// Returns every answer button, including the one in the answer slot, to the panel and
		// straightens its rotation; animNextQuestion later calls UIGrid.Reposition to lay them out
		// again.
		foreach (GameObject item in btnP07Arr)
		{
			item.transform.parent = userAnswerPanel.transform;
			TweenRotation.Begin (item, 0.1f, Quaternion.Euler (new Vector3 (0, 0, 0)));

		}

		// The three symbol labels were detached during submission so they would not spin with the
		// button. This puts them back under the first three buttons at a fixed offset, and the
		// off/on toggle re-runs their OnDisable and OnEnable handlers.
		for (int i = 0; i < 3; i++) {
			lblSymbols [i].transform.parent = btnP07Arr [i].transform;
			lblSymbols [i].transform.localPosition = new Vector3 (0, -11f, 0);
			lblSymbols [i].SetActive (false);
			lblSymbols [i].SetActive (true);
		}
		StartCoroutine (animNextQuestion ());
	}

	//We need to create questions locally since there is no API.
	protected override void GenerateDummyQuestions()
	{
		// Five questions in the same shape as the JSON ones. For example, the first compares 2/5
		// with 4/5, and since 0.4 is less than 0.8 its answer is "<"; the third compares 1/2 with
		// 2/4, which are equal, so its answer is "=".
		dummyQuestionList = new List<ResponseQuestion_Example2> ();

		ResponseQuestion_Example2 dummy1 = new ResponseQuestion_Example2();
		dummy1.id = "1";
		dummy1.question = string.Empty;
		dummy1.questions = new QuestionsQuestion();
		dummy1.questions.left_question_1 = "2/5";
		dummy1.questions.left_question_2 = string.Empty;
		dummy1.questions.left_question_3 = string.Empty;
		dummy1.questions.right_question_1 = "4/5";
		dummy1.questions.right_question_2 = string.Empty;
		dummy1.questions.right_question_3 = string.Empty;
		dummy1.answers = new QuestionsAnswer();
		dummy1.answers.answer = "<";
		dummy1.difficulty = "1";
		dummyQuestionList.Add (dummy1);

		ResponseQuestion_Example2 dummy2 = new ResponseQuestion_Example2();
		dummy2.id = "2";
		dummy2.question = string.Empty;
		dummy2.questions = new QuestionsQuestion();
		dummy2.questions.left_question_1 = "1/3";
		dummy2.questions.left_question_2 = string.Empty;
		dummy2.questions.left_question_3 = string.Empty;
		dummy2.questions.right_question_1 = "1/2";
		dummy2.questions.right_question_2 = string.Empty;
		dummy2.questions.right_question_3 = string.Empty;
		dummy2.answers = new QuestionsAnswer();
		dummy2.answers.answer = "<";
		dummy2.difficulty = "1";
		dummyQuestionList.Add (dummy2);

		ResponseQuestion_Example2 dummy3 = new ResponseQuestion_Example2();
		dummy3.id = "2";
		dummy3.question = string.Empty;
		dummy3.questions = new QuestionsQuestion();
		dummy3.questions.left_question_1 = "1/2";
		dummy3.questions.left_question_2 = string.Empty;
		dummy3.questions.left_question_3 = string.Empty;
		dummy3.questions.right_question_1 = "2/4";
		dummy3.questions.right_question_2 = string.Empty;
		dummy3.questions.right_question_3 = string.Empty;
		dummy3.answers = new QuestionsAnswer();
		dummy3.answers.answer = "=";
		dummy3.difficulty = "1";
		dummyQuestionList.Add (dummy3);

		ResponseQuestion_Example2 dummy4 = new ResponseQuestion_Example2();
		dummy4.id = "2";
		dummy4.question = string.Empty;
		dummy4.questions = new QuestionsQuestion();
		dummy4.questions.left_question_1 = "2/3";
		dummy4.questions.left_question_2 = string.Empty;
		dummy4.questions.left_question_3 = string.Empty;
		dummy4.questions.right_question_1 = "2/5";
		dummy4.questions.right_question_2 = string.Empty;
		dummy4.questions.right_question_3 = string.Empty;
		dummy4.answers = new QuestionsAnswer();
		dummy4.answers.answer = ">";
		dummy4.difficulty = "1";
		dummyQuestionList.Add (dummy4);

		ResponseQuestion_Example2 dummy5 = new ResponseQuestion_Example2();
		dummy5.id = "2";
		dummy5.question = string.Empty;
		dummy5.questions = new QuestionsQuestion();
		dummy5.questions.left_question_1 = "4/7";
		dummy5.questions.left_question_2 = string.Empty;
		dummy5.questions.left_question_3 = string.Empty;
		dummy5.questions.right_question_1 = "4/5";
		dummy5.questions.right_question_2 = string.Empty;
		dummy5.questions.right_question_3 = string.Empty;
		dummy5.answers = new QuestionsAnswer();
		dummy5.answers.answer = "<";
		dummy5.difficulty = "1";
		dummyQuestionList.Add (dummy5);
	}

	#endregion


	#region Functions

	/// <summary>
	/// Tutorial step counter. After the first step it is 1. A correct answer raises it to 2, so
	/// Tutorial_NextStep shows step 2 and leaves 3. A wrong answer shows step 1, which leaves 2,
	/// and is then decremented back to 1, so each retry shows step 1 again.
	/// </summary>
	int int_TutorialInt = 0;
	void Update()
	{
		// Counts down whenever the game is not over, independent of the question timer; the check
		// happens before subtracting, so the value can end a frame slightly below zero.
		if (timeBonus > 0 && GetCurrentGameStatus() != GameStatus.GAME_ENDED) {
			timeBonus -= Time.deltaTime;
		}

		// The question timer runs only when it is enabled, a question is fully shown and the
		// tutorial is over.
		if(isTimerOn && isNextQuestionReady && GetCurrentGameStatus() != GameStatus.TUTORIAL)
		{
			//if not exceed total game time
			if (gameTime >= 0) {
				gameTime -= Time.deltaTime;
				// Fraction of time left. For example, with totalGameTime 10 and gameTime 4 it is
				// 0.4, which falls in the middle band and sets the second colour; below 0.2 the
				// third colour is set. Exactly 0.5 or 0.2 changes nothing.
				gameTimeFloat = gameTime / totalGameTime;

				if (gameTimeFloat < 0.5f && gameTimeFloat > 0.2f) {
					fillTimer.GetComponent<UI2DSprite> ().color = new Color32 (219, 201, 45, 255);
				} else if (gameTimeFloat < 0.2f) {
					fillTimer.GetComponent<UI2DSprite> ().color = new Color32 (219, 45, 63, 255);
				}
			
				fillTimer.GetComponent<UI2DSprite> ().fillAmount = gameTimeFloat;
			} else if (gameTime < 0 && GetCurrentGameStatus() != GameStatus.GAME_ENDED) {
				// Clearing the flag first stops this branch from firing again on the next frame
				// while timeOut runs, and the timer is refilled at once.
				isNextQuestionReady = false;
				gameTime = totalGameTime;
				// Turns on the timer's scale and rotation tweens; the next-question coroutines
				// turn them off and restore the scale and rotation.
				objTimer.GetComponent<TweenScale> ().enabled = true;
				objTimer.GetComponent<TweenRotation> ().enabled = true;
				StartCoroutine (timeOut ());
			}
		}
	}

	//Timer
	#region timer sound

	public AudioClip s_Timer;
	public AudioClip pickUpGearAudio;
	public AudioClip charWalkingAudio;
	public AudioClip wheelSpinningAudio;

	/// <summary>
	/// Keys naming each looped effect, so StopSoundEffectInLoop can stop the same loop that
	/// PlaySoundEffectInLoop started; they must stay distinct.
	/// </summary>
	private const string TIMER_SOUND_ID = "1";
	private const string CHAR_WALKING_ID = "2";

	/// <summary>
	/// Looped until OnAnswerSubmitted or timeOut stops it.
	/// </summary>
	private void StartTimerSound()
	{
		GetSoundManager ().PlaySoundEffectInLoop (TIMER_SOUND_ID, s_Timer, 1f);
	}

	public void PlayPickUpGearSound()
	{
		GetSoundManager ().PlaySoundEffect (pickUpGearAudio, 1f);
	}

	#endregion

	/// <summary>
	/// Intro for the first question: slide the hinge in, walk the player to posArr[3], fill the
	/// labels, pulse them, then enable answering.
	/// </summary>
	IEnumerator animStart()
	{
		Debug.Log("animStart");
		// Starts the question sequence at the first index, so the question read below is the first
		// one.
		ResetCurrentQuestionIndex();

		if (currentGameType == GameType.P07ReSkin) {
			// Arranges the reskin layout before the labels are filled, using the same current
			// question.
			checkQuestion();
		}

		UITweener tp = TweenPosition.Begin(imgHinge, 1f, posHinge);
		tp.method = UITweener.Method.EaseIn;
		yield return new WaitForSeconds (1f);
		TweenAlpha.Begin (spriteGear, 1f, 1f, 0f);
		spritePlayer.GetComponent<UISprite> ().spriteName = "hero1@sprite";
		spritePlayer.GetComponent<UISpriteAnimation> ().namePrefix = "hero";
		spritePlayer.GetComponent<UISpriteAnimation> ().enabled = true;
		spritePlayer.GetComponent<UISpriteAnimation> ().Play ();
		TweenPosition.Begin (objPlayer, 1f, posArr [3].transform.localPosition);
		yield return new WaitForSeconds (1f);
		spritePlayer.GetComponent<UISpriteAnimation> ().Pause ();
		spritePlayer.GetComponent<UISprite> ().spriteName = "stand@sprite";
		spritePlayer.GetComponent<UISprite> ().MakePixelPerfect ();

		particleSlot.SetActive (true);

		ResponseQuestion_Example2 _currentQuestion = GetCurrentQuestion();

		if (currentGameType == GameType.P07) {
			// Empty parts add nothing to the concatenation, so a single fraction shows as just
			// "1/2".
			lblLeft1.GetComponent<UILabel> ().text = _currentQuestion.questions.left_question_1 + _currentQuestion.questions.left_question_2 + _currentQuestion.questions.left_question_3;
			lblRight1.GetComponent<UILabel> ().text = _currentQuestion.questions.right_question_1 + _currentQuestion.questions.right_question_2 + _currentQuestion.questions.right_question_3;
		} else if (currentGameType == GameType.P07ReSkin) {
			// For example, "3/4" splits into "3" and "4". A string without '/' gives a one-element
			// array, and index 1 then throws.
			string[] leftArray = _currentQuestion.questions.left_question_1.Split ('/');

			string LeftUp = leftArray[0];
			string LeftDown = leftArray[1];

			lblLeftUpside.GetComponent<UILabel> ().text = LeftUp;
			lblLeftDownside.GetComponent<UILabel> ().text = LeftDown;

			string[] rightArray = _currentQuestion.questions.right_question_1.Split ('/');

			string RightUp = rightArray[0];
			string RightDown = rightArray[1];
			lblRightUpside.GetComponent<UILabel> ().text = RightUp;
			lblRightDownside.GetComponent<UILabel> ().text = RightDown;

			print ("rightUp : " + RightUp);
			print ("rightDown : " + RightDown);

			print ("_currentQuestion.questions.left_question_2 : " + _currentQuestion.questions.left_question_2);
			print ("_currentQuestion.Answer : " + _currentQuestion.answers.answer);
			// Compares against an empty string, so a null part (such as a key missing from the
			// JSON) also counts as present and leads to splitting part _3.
			if (_currentQuestion.questions.left_question_2 != string.Empty) {
				print ("Left Side Have Extra");
				lblLeftEquation.GetComponent<UILabel> ().text = _currentQuestion.questions.left_question_2;

				string[] leftArray2 = _currentQuestion.questions.left_question_3.Split ('/');

				string LeftUp2 = leftArray2[0];
				string LeftDown2 = leftArray2[1];
				lblLeftUpside2.GetComponent<UILabel> ().text = LeftUp2;
				lblLeftDownside2.GetComponent<UILabel> ().text = LeftDown2;
			} 

			if (_currentQuestion.questions.right_question_2 != string.Empty) {
				print ("Right Side Have Extra");
				lblRightEquation.GetComponent<UILabel> ().text = _currentQuestion.questions.right_question_2;

				string[] rightArray2 = _currentQuestion.questions.right_question_3.Split ('/');

				string RightUp2 = rightArray2[0];
				string RightDown2 = rightArray2[1];
				lblRightUpside2.GetComponent<UILabel> ().text = RightUp2;
				lblRightDownside2.GetComponent<UILabel> ().text = RightDown2;
			}

		} 

		// Pulses the left side, then the right side, each scaling to 1.5 for 0.3 seconds and back.
		TweenScale.Begin (lblLeftAll, 0.3f, new Vector3 (1.5f, 1.5f, 1.5f));
		yield return new WaitForSeconds (0.3f);
		TweenScale.Begin (lblLeftAll, 0.3f, new Vector3 (1f, 1f, 1f));
		TweenScale.Begin (lblRightAll, 0.3f, new Vector3 (1.5f, 1.5f, 1.5f));
		yield return new WaitForSeconds (0.3f);
		TweenScale.Begin (lblRightAll, 0.5f, new Vector3 (1f, 1f, 1f));
		// Colliders and the ready flag are switched on last, so the timer and checkResult act only
		// once the question is fully visible.
		foreach (GameObject item in btnP07Arr)
		{
			item.GetComponent<BoxCollider2D>().enabled = true;
		}
			
		isNextQuestionReady = true;
	}

	/// <summary>
	/// Tutorial version of animGear: it plays the same animation, but it scores nothing and records
	/// no answer, and on a wrong answer it replays the same tutorial question.
	/// </summary>
	IEnumerator Tutorial_AnimSubmit()
	{
		Debug.Log("Tutorial Submit");
		foreach (GameObject item in btnP07Arr)
		{
			item.GetComponent<BoxCollider2D>().enabled = false;
		}

		// The name of the button dropped into the slot decides the answer symbol, the gear angle
		// and the destination. btnMore gives ">", 120 degrees and index 0; btnEqual gives "=", 90
		// and 1; btnLess gives "<", 60 and 2. Any other name keeps the previous values.
		switch(userAnswerSlot.transform.GetChild (0).gameObject.name)
		{
		case "btnMore":
			userAnswer = ">";
			degreeOfGear = 120;
			finalDestinationIndex = 0;
			break;
		case "btnEqual":
			userAnswer = "=";
			degreeOfGear = 90;
			finalDestinationIndex = 1;
			break;
		case "btnLess":
			userAnswer = "<";
			degreeOfGear = 60;
			finalDestinationIndex = 2;
			break;
		default:
			Debug.Log("Eeerrror");
			break;
		}

		ResponseQuestion_Example2 _currentQuestion = GetCurrentQuestion();

		print ("userAnswer : " + userAnswer);
		print ("_currentQuestion.answers.answer : " + _currentQuestion.answers.answer);

		yield return new WaitForSeconds(1.0f);

		// Detaches the symbols so the spinning answer button below does not rotate them;
		// RunNextQuestionAnimation reattaches them.
		for (int i = 0; i < 3; i++) {
			lblSymbols[i].transform.parent = null;
		}

		TweenRotation.Begin(userAnswerSlot.transform.GetChild(0).gameObject, 2.3f, Quaternion.Euler(new Vector3(0, 0, 359)));
		GetSoundManager ().PlaySoundEffect (wheelSpinningAudio, 1f);

		TweenRotation.Begin(imgGear, 1.0f, Quaternion.Euler(new Vector3(0, 0, degreeOfGear)));

		foreach(GameObject item in bgGearsClockwise)
		{
			TweenRotation.Begin(item, 1.0f, Quaternion.Euler(new Vector3(0, 0, 179)));
		}

		foreach(GameObject item in bgGearsCounterClockwise)
		{
			TweenRotation.Begin(item, 1.0f, Quaternion.Euler(new Vector3(0, 0, 16.3f)));
		}

		yield return new WaitForSeconds(1.0f);
		spritePlayer.GetComponent<UISprite> ().spriteName = "hero1@sprite";
		spritePlayer.GetComponent<UISpriteAnimation> ().namePrefix = "hero";
		spritePlayer.GetComponent<UISpriteAnimation> ().enabled = true;

		GetSoundManager ().PlaySoundEffectInLoop (CHAR_WALKING_ID, charWalkingAudio, 1f);

		// The player walks first to posArr[5] and then to the destination for the chosen symbol,
		// so posArr[0..2] must match the chests in the same order.
		TweenPosition.Begin (objPlayer, 0.5f, posArr [5].transform.localPosition);

		spritePlayer.GetComponent<UISpriteAnimation> ().Play ();

		yield return new WaitForSeconds (0.5f);

		TweenPosition.Begin (objPlayer, 1f, posArr [finalDestinationIndex].transform.localPosition);

		yield return new WaitForSeconds (1f);

		spritePlayer.GetComponent<UISpriteAnimation> ().Pause ();
		spritePlayer.GetComponent<UISprite> ().spriteName = "stand@sprite";
		spritePlayer.GetComponent<UISprite> ().MakePixelPerfect ();

		GetSoundManager ().StopSoundEffectInLoop (CHAR_WALKING_ID);

		yield return new WaitForSeconds (0.5f);

		if (userAnswer == _currentQuestion.answers.answer)
		{
			Debug.Log("Correct !");
			spritePlayer.GetComponent<UISprite>().spriteName = "Win";
			spritePlayer.GetComponent<UISprite> ().MakePixelPerfect ();
			GetSoundManager ().PlaySoundEffect (winningSoundClip, 1f);
			// chestArr follows the same order as finalDestinationIndex: 0 for ">", 1 for "=" and 2
			// for "<".
			switch (userAnswer) {
			case ">":
				chestArr [0].GetComponent<P07ChestScript> ().win ();
				break;
			case "=":
				chestArr [1].GetComponent<P07ChestScript> ().win ();
				break;
			case "<":
				chestArr [2].GetComponent<P07ChestScript> ().win ();
				break;
			}
			yield return new WaitForSeconds (1f);

			ShowCorrect();

			yield return new WaitForSeconds (1.5f);
			// This extra increment on top of the one inside Tutorial_NextStep skips one step, so a
			// correct answer moves past the step that a wrong answer shows.
			int_TutorialInt++;
			Tutorial_NextStep ();
			//Continue to next Tutorial
		}
		else
		{
			GetSoundManager ().PlaySoundEffect (losingSoundClip, 1f);
			Debug.Log("Sure Kena One...");

			spritePlayer.GetComponent<UISprite> ().spriteName = "Vector Smart Object@sprite";
			spritePlayer.GetComponent<UISprite> ().MakePixelPerfect ();
			spritePlayer.GetComponent<UISprite> ().color = Color.grey;
			switch (userAnswer) {
			case ">":
				chestArr [0].GetComponent<P07ChestScript> ().lose ();
				break;
			case "=":
				chestArr [1].GetComponent<P07ChestScript> ().lose ();
				break;
			case "<":
				chestArr [2].GetComponent<P07ChestScript> ().lose ();
				break;
			}
			yield return new WaitForSeconds (0.5f);

			ShowWrong();

			yield return new WaitForSeconds (1.5f);
			// Shows the retry step and then undoes its increment, so the counter returns to where
			// it was; RunNextQuestionAnimation then replays the same fixed tutorial question.
			Tutorial_NextStep ();
			int_TutorialInt--;
			Debug.Log("tutorial next...");
			RunNextQuestionAnimation ();
		}

		// Runs after either branch has finished its waits, so the chest stays in its win or lose
		// state while the feedback shows.
		foreach (GameObject item in chestArr) {
			item.GetComponent<P07ChestScript> ().reset ();
		}
	}

	public void Tutorial_NextStep()
	{
		// Hides every step, then shows the one at the counter; once the counter reaches the list's
		// count, the real game starts instead.
		Debug.Log("Tutorial Step " + int_TutorialInt);
		foreach (GameObject item in list_TutorialSteps)
		{
			item.SetActive (false);
		}
		Debug.Log (int_TutorialInt + " < " + list_TutorialSteps.Count);
		if (int_TutorialInt < list_TutorialSteps.Count) {
			list_TutorialSteps [int_TutorialInt].SetActive (true);
		} else {
			Debug.Log ("Start Game");
			StartGame ();
		}

		// While still in the tutorial the counter moves on by one; if the status has changed, for
		// example after StartGame, it resets to 0 for a later run.
		if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
			int_TutorialInt++;
		else
			int_TutorialInt = 0;
	}

	int currentQuestionCount = 0;
	float gameTime;
	float gameTimeFloat;
	string userAnswer;
	float degreeOfGear;

	float multiplier;
	/// <summary>
	/// Counted down each frame in Update until the game ends.
	/// </summary>
	float timeBonus = 240f; 
	bool isAcquiredSpeedBadge = false;
	bool isAcquiredAccuracyBadge = false;

	bool isPassed = false;
	int rank;
	bool isGameEnded = false;
	/// <summary>
	/// True only while a question is on screen and answerable; set at the end of the presenting
	/// coroutines and cleared on submission and timeout.
	/// </summary>
	bool isNextQuestionReady;
	/// <summary>
	/// Set by ProceedToGameTutorial; OnGameStarted reads it to choose between the intro and the
	/// next-question animation.
	/// </summary>
	bool hasGoneThroughTutorial;
	/// <summary>
	/// Distance the background slides left for each answered question in animGear.
	/// </summary>
	float sizeOfBg = 1656f;
	/// <summary>
	/// Index into posArr and chestArr chosen by the answer symbol.
	/// </summary>
	int finalDestinationIndex;
	GameObject loading;

	/// <summary>
	/// Set in SetUpGame per layout; the final hinge position for every question.
	/// </summary>
	Vector3 posHinge;
	/// <summary>
	/// Handles the countdown reaching zero: the question is counted as wrong, recorded, and the
	/// next question is presented without the gear walk.
	/// </summary>
	IEnumerator timeOut()
	{
		//STOP Timer Sound
		GetSoundManager ().StopSoundEffectInLoop (TIMER_SOUND_ID);

		// Blocks dragging while the wrong feedback plays; the next question re-enables the
		// colliders.
		foreach (GameObject item in btnP07Arr)
		{
			item.GetComponent<BoxCollider2D>().enabled = false;
		}

		ShowWrong();

		yield return new WaitForSeconds(1.5f);

		// No symbol is chosen on a timeout, so the recorded answer is whatever userAnswer last
		// held.
		JsonAnswer userAnswerP07 = new JsonAnswer();
		userAnswerP07.correct = "0";
		userAnswerP07.question_id = GetCurrentQuestion().id;
		userAnswerP07.answer = userAnswer;

		AddUserAnswerIntoList(userAnswerP07);

		UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);

		StartCoroutine(animNextQuestionForTimeOut());
	}

	/// <summary>
	/// Full submission for a question in play: resolve the chosen symbol, animate, score, record,
	/// then either end or move on.
	/// </summary>
	IEnumerator animGear()
	{
		JsonAnswer userAnswerP07 = new JsonAnswer();

		bool isCorrect = false;
		foreach (GameObject item in btnP07Arr)
		{
			item.GetComponent<BoxCollider2D>().enabled = false;
		}

		// Same mapping as in Tutorial_AnimSubmit: the button name sets the symbol, gear angle and
		// destination index together.
		switch(userAnswerSlot.transform.GetChild (0).gameObject.name)
		{
		case "btnMore":
			userAnswer = ">";
			degreeOfGear = 120;
			finalDestinationIndex = 0;
			break;
		case "btnEqual":
			userAnswer = "=";
			degreeOfGear = 90;
			finalDestinationIndex = 1;
			break;
		case "btnLess":
			userAnswer = "<";
			degreeOfGear = 60;
			finalDestinationIndex = 2;
			break;
		default:
			Debug.Log("Eeerrror");
			break;
		}

		ResponseQuestion_Example2 _currentQuestion = GetCurrentQuestion();

		print ("userAnswer : " + userAnswer);
		print ("_currentQuestion.answers.answer : " + _currentQuestion.answers.answer);

		yield return new WaitForSeconds(1.0f);

		for (int i = 0; i < 3; i++) {
			lblSymbols[i].transform.parent = null;
		}

		TweenRotation.Begin(userAnswerSlot.transform.GetChild(0).gameObject, 2.3f, Quaternion.Euler(new Vector3(0, 0, 359)));
		GetSoundManager ().PlaySoundEffect (wheelSpinningAudio, 1f);

		TweenRotation.Begin(imgGear, 1.0f, Quaternion.Euler(new Vector3(0, 0, degreeOfGear)));

		foreach(GameObject item in bgGearsClockwise)
		{
			TweenRotation.Begin(item, 1.0f, Quaternion.Euler(new Vector3(0, 0, 179)));
		}

		foreach(GameObject item in bgGearsCounterClockwise)
		{
			TweenRotation.Begin(item, 1.0f, Quaternion.Euler(new Vector3(0, 0, 16.3f)));
		}

		yield return new WaitForSeconds(1.0f);

		// Read before NextQuestion is called, so this is the index of the question just answered.
		int currentQuestionId = GetCurrentQuestionIndex();

		TweenPosition.Begin(bgObj, 1.5f, new Vector3(bgObj.transform.localPosition.x - sizeOfBg, bgObj.transform.localPosition.y, bgObj.transform.localPosition.z));

		// Every background gets a colour chosen by that index. Indexes 3 and 4 share a colour, and
		// index 5 or more leaves the colour unchanged.
		foreach(GameObject item in bgArr)
		{
			//Image_BG_1
			if (currentQuestionId == 0) {
				TweenColor.Begin (item, 1f, HexToColor ("C8C8C8FF"));

			}
			//Image_BG_2
			else if (currentQuestionId == 1) {
				TweenColor.Begin (item, 1f, HexToColor ("888888FF"));

			}
			//Image_BG_3
			else if (currentQuestionId == 2) {
				TweenColor.Begin (item, 1f, HexToColor ("656565FF"));
			}
			//Image_BG_4
			else if (currentQuestionId == 3) {
				TweenColor.Begin (item, 1f, HexToColor ("343434FF"));
			}
			//Image_BG_4
			else if (currentQuestionId == 4) {
				TweenColor.Begin (item, 1f, HexToColor ("343434FF"));
			}
		}


		spritePlayer.GetComponent<UISprite> ().spriteName = "hero1@sprite";
		spritePlayer.GetComponent<UISpriteAnimation> ().namePrefix = "hero";
		spritePlayer.GetComponent<UISpriteAnimation> ().enabled = true;

		GetSoundManager ().PlaySoundEffectInLoop (CHAR_WALKING_ID, charWalkingAudio, 1f);

		TweenPosition.Begin (objPlayer, 0.5f, posArr [5].transform.localPosition);

		spritePlayer.GetComponent<UISpriteAnimation> ().Play ();

		yield return new WaitForSeconds (0.5f);

		TweenPosition.Begin (objPlayer, 1f, posArr [finalDestinationIndex].transform.localPosition);

		yield return new WaitForSeconds (1f);

		spritePlayer.GetComponent<UISpriteAnimation> ().Pause ();
		spritePlayer.GetComponent<UISprite> ().spriteName = "stand@sprite";
		spritePlayer.GetComponent<UISprite> ().MakePixelPerfect ();

		GetSoundManager ().StopSoundEffectInLoop (CHAR_WALKING_ID);

		yield return new WaitForSeconds (0.5f);

		if (userAnswer == _currentQuestion.answers.answer)
		{
			Debug.Log("Correct !");
			isCorrect = true;
			spritePlayer.GetComponent<UISprite>().spriteName = "Win";
			spritePlayer.GetComponent<UISprite> ().MakePixelPerfect ();

			// The answer record stores correctness as the strings "1" and "0".
			userAnswerP07.correct = "1";
			IncreaseUserCorrectCount();
			GetSoundManager ().PlaySoundEffect (winningSoundClip, 1f);
			switch (userAnswer) {
			case ">":
				chestArr [0].GetComponent<P07ChestScript> ().win ();
				break;
			case "=":
				chestArr [1].GetComponent<P07ChestScript> ().win ();
				break;
			case "<":
				chestArr [2].GetComponent<P07ChestScript> ().win ();
				break;
			}

			yield return new WaitForSeconds (1f);
			ShowCorrect();

			yield return new WaitForSeconds (1.5f);
			UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
		}
		else
		{
			GetSoundManager ().PlaySoundEffect (losingSoundClip, 1f);
			Debug.Log("Sure Kena One...");
			isCorrect = false;

			spritePlayer.GetComponent<UISprite> ().spriteName = "Vector Smart Object@sprite";
			spritePlayer.GetComponent<UISprite> ().MakePixelPerfect ();
			spritePlayer.GetComponent<UISprite> ().color = Color.grey;
			userAnswerP07.correct = "0";

			switch (userAnswer) {
			case ">":
				chestArr [0].GetComponent<P07ChestScript> ().lose ();
				break;
			case "=":
				chestArr [1].GetComponent<P07ChestScript> ().lose ();
				break;
			case "<":
				chestArr [2].GetComponent<P07ChestScript> ().lose ();
				break;
			}
			yield return new WaitForSeconds (0.5f);

			ShowWrong();

			yield return new WaitForSeconds (1.5f);
			UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
		}

		foreach (GameObject item in chestArr) {
			item.GetComponent<P07ChestScript> ().reset ();
		}

		GameObject _lblUserScore = GetUserScoreObject();

		TweenScale.Begin (_lblUserScore, 0.5f, new Vector3 (2, 2, 2));

		yield return new WaitForSeconds(0.5f);

		// The score shown is the correct count times 1000; for example, 3 correct answers show
		// "3000".
		string userScore = (GetUserCorrectCount() * 1000).ToString ();
		_lblUserScore.GetComponent<UILabel> ().text = userScore;

		TweenScale.Begin (_lblUserScore, 0.5f, new Vector3 (1, 1, 1));

		// The answer is recorded only after all animations, so its question_id comes from the
		// question captured at the start of this coroutine.
		userAnswerP07.question_id = _currentQuestion.id;
		userAnswerP07.answer = userAnswer;

		AddUserAnswerIntoList(userAnswerP07);

		//if wrong answer is selected, the game will end.
		if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
			ResetUserCorrectCount ();
			EndGame ();
		} else {
			NextQuestion ();
		}
	}

	/// <summary>
	/// Transition to the next question: refill the timer, walk the player off, reset the scenery,
	/// walk back in, fill the labels, then enable answering.
	/// </summary>
	IEnumerator animNextQuestion()
	{
		// Restores the timer to full with its base colour and undoes the shake from a timeout, so
		// Update starts the new question from the top.
		if(isTimerOn) {
			gameTime = totalGameTime;
			fillTimer.GetComponent<UI2DSprite>().color = new Color32(45, 219, 134, 255);
			fillTimer.GetComponent<UI2DSprite>().fillAmount = 1f;

			objTimer.GetComponent<TweenScale>().enabled = false;
			objTimer.GetComponent<TweenRotation>().enabled = false;

			objTimer.transform.localScale = Vector3.one;
			objTimer.transform.localRotation = Quaternion.Euler(Vector3.zero);
		}

		if (currentGameType == GameType.P07ReSkin) {
			// Lays out the reskin labels for the question the base class now points at, before the
			// labels are filled below.
			checkQuestion ();
		}
			
		spritePlayer.GetComponent<UISprite> ().spriteName = "hero1@sprite";
		spritePlayer.GetComponent<UISpriteAnimation> ().namePrefix = "hero";
		spritePlayer.GetComponent<UISpriteAnimation> ().enabled = true;
		// Walks the player 600 units to the right over 0.5 seconds; after the 1-second wait it
		// jumps to posArr[4].
		TweenPosition.Begin (objPlayer, 0.5f, new Vector3 (objPlayer.transform.localPosition.x + 600, objPlayer.transform.localPosition.y, objPlayer.transform.localPosition.z));
		spritePlayer.GetComponent<UISpriteAnimation> ().Play ();

		yield return new WaitForSeconds(1.0f);

		objPlayer.transform.localPosition = posArr [4].transform.localPosition;
		spriteGear.GetComponent<UISprite> ().alpha = 0f;

		if (currentGameType == GameType.P07) {
			// Puts the hinge left of posHinge so the tween near the end slides it back into place.
			imgHinge.transform.localPosition = new Vector3 (-400, 0, 0);
		} else if (currentGameType == GameType.P07ReSkin) {
			imgHinge.transform.localPosition = new Vector3 (-450, -10, 0);
		}

		yield return new WaitForSeconds (0.3f);

		//Means it will be the last question
		//Check if current question count has reach total question, if not, continue
		if(currentQuestionCount == totalQuestions)
		{
			EndGame();
		}

		foreach (GameObject item in bgGearsClockwise)
		{
			TweenRotation.Begin (item, 0.1f, Quaternion.Euler (new Vector3 (0, 0, 0)));
		}

		foreach (GameObject item in bgGearsCounterClockwise)
		{
			TweenRotation.Begin (item, 0.1f, Quaternion.Euler (new Vector3 (0, 0, 162.3f)));
		}

		// Lays out the buttons that RunNextQuestionAnimation returned to the panel.
		userAnswerPanel.GetComponent<UIGrid> ().Reposition ();

		imgTransition.transform.localPosition = new Vector3(2000, 150, 0f);

		spritePlayer.GetComponent<UISprite> ().spriteName = "hero1@sprite";
		// Clears the grey tint a wrong answer applied to the player sprite.
		spritePlayer.GetComponent<UISprite> ().color = Color.white;
		spritePlayer.GetComponent<UISpriteAnimation> ().namePrefix = "hero";
		spritePlayer.GetComponent<UISpriteAnimation> ().enabled = true;
		spritePlayer.GetComponent<UISpriteAnimation> ().Play ();
		TweenPosition.Begin (objPlayer, 0.5f, posArr [3].transform.localPosition);
		// Turns the gear back to 180 degrees from the angle set by the last answer.
		TweenRotation.Begin (imgGear, 0.5f, Quaternion.Euler (new Vector3 (0, 0, 180)));

		yield return new WaitForSeconds (0.5f);

		spritePlayer.GetComponent<UISpriteAnimation> ().Pause ();
		spritePlayer.GetComponent<UISprite> ().spriteName = "stand@sprite";
		spritePlayer.GetComponent<UISprite> ().MakePixelPerfect ();

		ResponseQuestion_Example2 _currentQuestion = GetCurrentQuestion();

		if (currentGameType == GameType.P07) {
			lblLeft1.GetComponent<UILabel> ().text = _currentQuestion.questions.left_question_1 + _currentQuestion.questions.left_question_2 + _currentQuestion.questions.left_question_3;
			lblRight1.GetComponent<UILabel> ().text = _currentQuestion.questions.right_question_1 + _currentQuestion.questions.right_question_2 + _currentQuestion.questions.right_question_3;
		} else if (currentGameType == GameType.P07ReSkin) {
			string[] leftArray = _currentQuestion.questions.left_question_1.Split ('/');

			string LeftUp = leftArray[0];
			string LeftDown = leftArray[1];

			lblLeftUpside.GetComponent<UILabel> ().text = LeftUp;
			lblLeftDownside.GetComponent<UILabel> ().text = LeftDown;

			string[] rightArray = _currentQuestion.questions.right_question_1.Split ('/');

			string RightUp = rightArray[0];
			string RightDown = rightArray[1];
			lblRightUpside.GetComponent<UILabel> ().text = RightUp;
			lblRightDownside.GetComponent<UILabel> ().text = RightDown;

			print ("rightUp : " + RightUp);
			print ("rightDown : " + RightDown);

			print ("_currentQuestion.questions.left_question_2 : " + _currentQuestion.questions.left_question_2);

			if (_currentQuestion.questions.left_question_2 != string.Empty) {
				print ("Left Side Have Extra");
				lblLeftEquation.GetComponent<UILabel> ().text = _currentQuestion.questions.left_question_2;

				string[] leftArray2 = _currentQuestion.questions.left_question_3.Split ('/');

				string LeftUp2 = leftArray2[0];
				string LeftDown2 = leftArray2[1];
				lblLeftUpside2.GetComponent<UILabel> ().text = LeftUp2;
				lblLeftDownside2.GetComponent<UILabel> ().text = LeftDown2;
			} 

			if (_currentQuestion.questions.right_question_2 != string.Empty) {
				print ("Right Side Have Extra");
				lblRightEquation.GetComponent<UILabel> ().text = _currentQuestion.questions.right_question_2;

				string[] rightArray2 = _currentQuestion.questions.right_question_3.Split ('/');

				string RightUp2 = rightArray2[0];
				string RightDown2 = rightArray2[1];
				lblRightUpside2.GetComponent<UILabel> ().text = RightUp2;
				lblRightDownside2.GetComponent<UILabel> ().text = RightDown2;
			}

		} 

		TweenScale.Begin (lblLeftAll, 0.3f, new Vector3 (1.5f, 1.5f, 1.5f));
		yield return new WaitForSeconds (0.3f);
		TweenScale.Begin (lblLeftAll, 0.3f, new Vector3 (1f, 1f, 1f));
		TweenScale.Begin (lblRightAll, 0.3f, new Vector3 (1.5f, 1.5f, 1.5f));
		yield return new WaitForSeconds (0.3f);
		TweenScale.Begin (lblRightAll, 0.5f, new Vector3 (1f, 1f, 1f));
		// The hinge slides to posHinge, and then the gear's alpha, which was set to 0 above, is
		// tweened back to 1.
		UITweener tp = TweenPosition.Begin (imgHinge, 1f, posHinge);
		tp.method = UITweener.Method.EaseIn;
		yield return new WaitForSeconds (0.5f);
		TweenAlpha.Begin (spriteGear, 0.5f, 1f, 0f);

		foreach (GameObject item in btnP07Arr)
		{
			item.GetComponent<BoxCollider2D>().enabled = true;
		}

		isNextQuestionReady = true;
	}

	/// <summary>
	/// Timeout version of animNextQuestion. The player skips the walk-off and is placed at
	/// posArr[4] right away; the rest matches the normal transition.
	/// </summary>
	IEnumerator animNextQuestionForTimeOut()
	{
		if(isTimerOn) {
			gameTime = totalGameTime;
			fillTimer.GetComponent<UI2DSprite>().color = new Color32(45, 219, 134, 255);
			fillTimer.GetComponent<UI2DSprite>().fillAmount = 1f;

			objTimer.GetComponent<TweenScale>().enabled = false;
			objTimer.GetComponent<TweenRotation>().enabled = false;

			objTimer.transform.localScale = Vector3.one;
			objTimer.transform.localRotation = Quaternion.Euler(Vector3.zero);
		}

		if (currentGameType == GameType.P07ReSkin) {
			// In the reskin layout this path also calls the base class's SubmitAnswer, which the
			// P07 layout does not do here.
			SubmitAnswer ();
		}

		objPlayer.transform.localPosition = posArr [4].transform.localPosition;
		spriteGear.GetComponent<UISprite> ().alpha = 0f;

		if (currentGameType == GameType.P07) {
			imgHinge.transform.localPosition = new Vector3(-400, 0, 0);
		}
		else if (currentGameType == GameType.P07ReSkin) {
			imgHinge.transform.localPosition = new Vector3 (-450, -10, 0);
		}

		yield return new WaitForSeconds(0.3f);

		//Means it will be the last question
		//Check if current question count has reach total question, if not, continue
		if(currentQuestionCount == totalQuestions)
		{
			EndGame();
		}

		foreach (GameObject item in bgGearsClockwise)
		{
			TweenRotation.Begin (item, 0.1f, Quaternion.Euler (new Vector3 (0, 0, 0)));
		}

		foreach (GameObject item in bgGearsCounterClockwise)
		{
			TweenRotation.Begin (item, 0.1f, Quaternion.Euler (new Vector3 (0, 0, 162.3f)));
		}

		userAnswerPanel.GetComponent<UIGrid> ().Reposition ();

		imgTransition.transform.localPosition = new Vector3(2000, 150, 0f);

	
		spritePlayer.GetComponent<UISprite> ().spriteName = "hero1@sprite";
		spritePlayer.GetComponent<UISprite> ().color = Color.white;
		spritePlayer.GetComponent<UISpriteAnimation> ().namePrefix = "hero";
		spritePlayer.GetComponent<UISpriteAnimation> ().enabled = true;
		spritePlayer.GetComponent<UISpriteAnimation> ().Play ();
		TweenPosition.Begin (objPlayer, 0.5f, posArr [3].transform.localPosition);
		TweenRotation.Begin (imgGear, 0.5f, Quaternion.Euler (new Vector3 (0, 0, 180)));

		yield return new WaitForSeconds (0.5f);

		spritePlayer.GetComponent<UISpriteAnimation> ().Pause ();
		spritePlayer.GetComponent<UISprite> ().spriteName = "stand@sprite";
		spritePlayer.GetComponent<UISprite> ().MakePixelPerfect ();

		ResponseQuestion_Example2 _currentQuestion = GetCurrentQuestion();

		if (currentGameType == GameType.P07) {
			lblLeft1.GetComponent<UILabel> ().text = _currentQuestion.questions.left_question_1 + _currentQuestion.questions.left_question_2 + _currentQuestion.questions.left_question_3;
			lblRight1.GetComponent<UILabel> ().text = _currentQuestion.questions.right_question_1 + _currentQuestion.questions.right_question_2 + _currentQuestion.questions.right_question_3;
		} else if (currentGameType == GameType.P07ReSkin) {
			string[] leftArray = _currentQuestion.questions.left_question_1.Split ('/');

			string LeftUp = leftArray[0];
			string LeftDown = leftArray[1];

			lblLeftUpside.GetComponent<UILabel> ().text = LeftUp;
			lblLeftDownside.GetComponent<UILabel> ().text = LeftDown;

			string[] rightArray = _currentQuestion.questions.right_question_1.Split ('/');

			string RightUp = rightArray[0];
			string RightDown = rightArray[1];
			lblRightUpside.GetComponent<UILabel> ().text = RightUp;
			lblRightDownside.GetComponent<UILabel> ().text = RightDown;

			print ("rightUp : " + RightUp);
			print ("rightDown : " + RightDown);

			print ("_currentQuestion.questions.left_question_2 : " + _currentQuestion.questions.left_question_2);

			if (_currentQuestion.questions.left_question_2 != string.Empty) {
				print ("Left Side Have Extra");
				lblLeftEquation.GetComponent<UILabel> ().text = _currentQuestion.questions.left_question_2;

				string[] leftArray2 = _currentQuestion.questions.left_question_3.Split ('/');

				string LeftUp2 = leftArray2[0];
				string LeftDown2 = leftArray2[1];
				lblLeftUpside2.GetComponent<UILabel> ().text = LeftUp2;
				lblLeftDownside2.GetComponent<UILabel> ().text = LeftDown2;
			} 

			if (_currentQuestion.questions.right_question_2 != string.Empty) {
				print ("Right Side Have Extra");
				lblRightEquation.GetComponent<UILabel> ().text = _currentQuestion.questions.right_question_2;

				string[] rightArray2 = _currentQuestion.questions.right_question_3.Split ('/');

				string RightUp2 = rightArray2[0];
				string RightDown2 = rightArray2[1];
				lblRightUpside2.GetComponent<UILabel> ().text = RightUp2;
				lblRightDownside2.GetComponent<UILabel> ().text = RightDown2;
			}

		} 

		TweenScale.Begin (lblLeftAll, 0.3f, new Vector3 (1.5f, 1.5f, 1.5f));
		yield return new WaitForSeconds (0.3f);
		TweenScale.Begin (lblLeftAll, 0.3f, new Vector3 (1f, 1f, 1f));
		TweenScale.Begin (lblRightAll, 0.3f, new Vector3 (1.5f, 1.5f, 1.5f));
		yield return new WaitForSeconds (0.3f);
		TweenScale.Begin (lblRightAll, 0.5f, new Vector3 (1f, 1f, 1f));
		UITweener tp = TweenPosition.Begin (imgHinge, 1f, posHinge);
		tp.method = UITweener.Method.EaseIn;
		yield return new WaitForSeconds (0.5f);
		TweenAlpha.Begin (spriteGear, 0.5f, 1f, 0f);

		foreach (GameObject item in btnP07Arr)
		{
			item.GetComponent<BoxCollider2D>().enabled = true;
		}

		isNextQuestionReady = true;
	}

	/// <summary>
	/// Positions each reskin side for one fraction or for two. An empty part _2 centres the first
	/// fraction at x 3 and hides the operator and second fraction. Any other value shows both, at x
	/// -121 and 121 with the operator between them.
	/// </summary>
	void checkQuestion()
	{
		ResponseQuestion_Example2 _question = GetCurrentQuestion();
		if (_question.questions.left_question_2 == string.Empty) {
			print ("Left Side Part 2 Is Empty");
			lblLeftEquation.SetActive (false);
			left1.transform.localPosition = new Vector3 (3, 3, 0);
			left2.SetActive (false);
		} else {
			print ("Left Side part 2 Got Stuff");
			lblLeftEquation.SetActive (true);
			left1.transform.localPosition = new Vector3 (-121, 3, 0);
			left2.SetActive (true);
			left2.transform.localPosition = new Vector3 (121, 3, 0);
		}
		if (_question.questions.right_question_2 == string.Empty) {
			print ("Right part 2 Is Empty");
			lblRightEquation.SetActive (false);
			right1.transform.localPosition = new Vector3 (3, 3, 0);
			right2.SetActive (false);
		} else {
			print ("Right part 2 have question");
			lblRightEquation.SetActive (true);
			right1.transform.localPosition = new Vector3 (-121, 3, 0);
			right2.SetActive (true);
			right2.transform.localPosition = new Vector3 (121, 3, 0);
		}

	}

	/// <summary>
	/// Submits only when something sits in the answer slot and a question is ready. Otherwise every
	/// button snaps back to the panel with its rotation cleared.
	/// </summary>
	public void checkResult()
	{
		if (userAnswerSlot.transform.childCount > 0 && isNextQuestionReady == true) {
			SubmitAnswer ();

		} else {
			print ("Not Yet Answer");
			foreach (GameObject item in btnP07Arr)
			{
				item.transform.parent = userAnswerPanel.transform;
				TweenRotation.Begin (item, 0.1f, Quaternion.Euler (new Vector3 (0, 0, 0)));
			}
		}
	}

	/// <summary>
	/// The first child's GameObject name decides the submitted answer, so button names must stay
	/// btnMore, btnEqual and btnLess.
	/// </summary>
	public GameObject userAnswerSlot;
	public GameObject userAnswerPanel;
	public GameObject lblQuestion;
	public GameObject lblLeft1;
	public GameObject lblRight1;
	public GameObject imgGear;
	public GameObject spriteGear;
	/// <summary>
	/// Used at indexes 0 to 2 (answer destinations), 3 (standing spot), 4 (re-entry point) and 5
	/// (first walk point).
	/// </summary>
	public GameObject[] posArr;
	public GameObject objPlayer;
	public GameObject spritePlayer;
	public GameObject[] btnP07Arr;
	public GameObject bgBack;
	public GameObject bgFront;
	public GameObject imgTransition;
	public GameObject imgHinge;
	public GameObject[] bgGearsClockwise;
	public GameObject[] bgGearsCounterClockwise;
	public GameObject particleSlot;
	public GameObject[] objPlayerHealthArr;
	public Sprite[] storyCardSpriteArray;
	public GameObject[] chestArr;
	public GameObject bgObj;
	public GameObject[] bgArr;
	/// <summary>
	/// Three symbol labels, reattached under the first three entries of btnP07Arr for each
	/// question.
	/// </summary>
	public GameObject[] lblSymbols;
	public GameObject left1;
	public GameObject left2;
	public GameObject right1;
	public GameObject right2;
	public GameObject lblLeftUpside;
	public GameObject lblLeftUpside2;
	public GameObject lblLeftDownside;
	public GameObject lblLeftDownside2;
	public GameObject lblLeftEquation;
	public GameObject lblRightUpside;
	public GameObject lblRightUpside2;
	public GameObject lblRightDownside;
	public GameObject lblRightDownside2;
	public GameObject lblRightEquation;
	public GameObject lblLeftAll;
	public GameObject lblRightAll;

	//ZapZap Main Game
	public bool isTimerOn;

	public GameObject objTimer;
	public GameObject fillTimer;

	#region Color Converter

	/// <summary>
	/// Reads only the first six hex digits as red, green and blue; the alpha is always 255. For
	/// example, "102030FF" gives 16, 32, 48 and 255, and the trailing "FF" is ignored.
	/// </summary>
	Color HexToColor(string hex)
	{
		byte a = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
		byte c = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
		return new Color32(a,b,c, 255);
	}

	#endregion
	#endregion
}
