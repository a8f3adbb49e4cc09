/*
 * Runs a minigame in which the player adds a duration to a shown clock time. It deserializes the
 * question JSON and lays out a tray of clocks, one of which shows the answer. The player drags a
 * clock into a submit slot. GameLoopAnswerInput builds each round, stores the dropped clock's time
 * in userAnswerInput and calls SubmitAnswer. GameResult, started from RunSubmittingAnswer or its
 * tutorial variant, parses that time, plays feedback and then advances through NextQuestion,
 * EndGame, StartGame or the progress bar. The coroutines share isDigital, isDragging and
 * tappedSubmit, and LateUpdate relies on OnStart having recorded one rest position per drag clock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class GameManager_TimesUpV2 : GameManager_ZapZapMath
{
    /// <summary>
    /// Typed wrapper so the response's data field deserializes into ResponseData_P235 with its
    /// extra question lists.
    /// </summary>
    public class JsonResponse_P235 : JsonResponse
    {
        public ResponseData_P235 data { get; set; }
    }

    public class ResponseData_P235 : ResponseData
    {
        /// <summary>
        /// Flat list used in normal mode, indexed by the base class's current question index.
        /// </summary>
        public List<ResponseQuestion_P235> questions { get; set; }

		public List<ResponseData_P235_Question> all_questions { get; set; } // For Adaptive Learning
    }

    public class ResponseData_P235_Question
    {
        /// <summary>
        /// Kept as text: DeserializeObjectFromJson int.Parses it, and GetQuestions matches it
        /// against the level's ToString, so it must be a plain integer such as "2".
        /// </summary>
        public string difficulty { get; set; }
		public List<ResponseQuestion_P235> questions { get; set; }   
	}

    public class ResponseQuestion_P235 : ResponseQuestion
    {
		/// <summary>
		/// Duration to add, written "h:mm" and split on ':'; for example "1:05" is 1 hour and 5
		/// minutes.
		/// </summary>
		public string question_object_1;
		/// <summary>
		/// Meridiem marker, "am" or "pm" in the code paths here; an empty string turns off the
		/// meridiem flag passed to ChangeTime.
		/// </summary>
		public string question_object_2;
	}

	private JsonResponse_P235 questionData;

    [Header("TimesUp GM Setting")]

	public UILabel labelCurrentQuestion;

	public UILabel labelCurrentQuestionAdd;

	/// <summary>
	/// Tray clocks; index i pairs with listDragClock[i] and with entry i of the round's selectable
	/// answers.
	/// </summary>
	public ObjectClock_TellingTime[] listObjectClock;

	/// <summary>
	/// Drag handles parallel to listObjectClock; releasing one within positionClockSubmitRadius of
	/// positionClockSubmit selects it.
	/// </summary>
	public UIDragObject[] listDragClock;

	public ObjectClock_TellingTime objectClockSubmit;

	public Transform positionClockSubmit;

	public UITweener tweenerTray;

	public TweenScale tweenerQuestionBubble;

	public TweenRotation[] tweenerGear;

	public Animator animatorCharacter;

	public ParticleSystem[] listParticleCorrectSparks;

	public GameObject objectAnswerSlotDigital;

	public GameObject objectAnswerSlotAnalog;

	public UI2DSprite spriteScreenCover;

	public GameObject[] objectTutorialResult;
	/// <summary>
	/// Step counter for GoToNextTutorialStep, reset to zero when a tutorial round is answered
	/// wrongly.
	/// </summary>
	int tutorialIndex = 0;

	public CorrectAnswerDisplay panelAnswerDisplay;

	public UILabel labelAnswerDisplay;

	public ObjectClock_TellingTime objectClockAnswerDisplay;

	public AudioClip clipTraySlideIn;

	public AudioClip clipDragClockStart;

	public AudioClip clipClockInsert;

	public AudioClip clipGearRotate;

	public AudioClip clipClockFallStart;

	public AudioClip clipClockFallEnd;

	public GameObject objectPremotionHand;

	/// <summary>
	/// Seconds spent without dragging, used to decide when the hint hand appears.
	/// </summary>
	float floatIdleTimer;

	List<ResponseQuestion_P235> dummyQuestionList = new List<ResponseQuestion_P235> ();

	/// <summary>
	/// Rest position of each drag clock, filled in OnStart and read by LateUpdate by index.
	/// </summary>
	List<Vector3> listDragClockPosInit = new List<Vector3> ();

	/// <summary>
	/// Lerp factor per unscaled second; at 60 fps each frame closes about 27% of the remaining gap
	/// (16 / 60 ≈ 0.267).
	/// </summary>
	public float floatDragClockReturnRate = 16f;

	public float positionClockSubmitRadius = 200f;

	/// <summary>
	/// Spin rate per drag clock in degrees per second, cleared each round; the input loop rotates a
	/// clock only when this list has an entry at its index.
	/// </summary>
	List<float> floatCurrentClockRotationRate = new List<float>();

	/// <summary>
	/// Set by the submit button and also used as the continue signal for tutorial steps and
	/// tutorial result panels, so it is reset before each wait.
	/// </summary>
	bool tappedSubmit;
    bool isDragging;

	/// <summary>
	/// Chosen once per round and reused by GameResult, so the submitted clock matches the tray's
	/// digital or analog style.
	/// </summary>
	bool isDigital;

	public float spriteScreenCoverOpacityAdjustRate = 1.2f;

	public List<GameObject> tutorialStepObjectList = new List<GameObject> ();

	/// <summary>
	/// Two-digit "HH:mm" text of the dropped clock, written at the end of GameLoopAnswerInput and
	/// parsed in GameResult.
	/// </summary>
	string userAnswerInput = string.Empty;

    protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P235> (jsonString);

		if (GameSetting.IsAdaptiveLearningMode ()) {
			if (AdaptiveLearningManager.Instance.GetIsOnline ()) {
				AdaptiveLearningManager.Instance.SetUpForOnline (
					//This, The Game Manager
					this,
					//Response Data, Question Response
					questionData.data,
					//Total Game Time if not Flash
					totalGameTime);
			}

			// Maps each difficulty to its question count; Add throws on two groups with the same
			// difficulty, and int.Parse throws on non-numeric text.
			Dictionary<int, int> totalQuestionsDictionary = new Dictionary<int, int>();
			for (int i = 0, count = questionData.data.all_questions.Count; i < count; i++)
				totalQuestionsDictionary.Add(
					int.Parse(questionData.data.all_questions[i].difficulty),
					questionData.data.all_questions[i].questions.Count /*total questions with each difficulty*/);
			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsDictionary);
		}

	}

	/// <summary>
	/// Returns the first group whose difficulty text matches, or null when none does, in which case
	/// the indexer in GetCurrentQuestion throws.
	/// </summary>
	List<ResponseQuestion_P235> GetQuestions(string difficulty)
	{
		for (int i = 0, count = questionData.data.all_questions.Count; i < count; i++)
			if (questionData.data.all_questions[i].difficulty == difficulty)
				return questionData.data.all_questions[i].questions;

		return null;
	}

	protected override ResponseData GetQuestionResponseData()
	{
		return questionData.data;
	}

	protected ResponseQuestion_P235 GetCurrentQuestion()
	{
		// Tutorial status, and any mode that is neither normal nor adaptive, falls through to the
		// fixed sample question below.
		if (GetCurrentGameStatus () != GameStatus.TUTORIAL) {
            if(!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[this.GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
				{
                    // The adaptive manager supplies both the difficulty and the index within that
                    // difficulty's list, rather than GetCurrentQuestionIndex.
                    return GetQuestions(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel().ToString())[AdaptiveLearningManager.Instance.GetCurrentQuestionIndex()];
				}
            }
            else
            {
                return dummyQuestionList[this.GetCurrentQuestionIndex()];
            }
        }

		// Sample: 12:00 pm plus 0:30 gives 12:30.
		return new ResponseQuestion_P235 () {
			id = "0",
			difficulty = "1",
			question = "12:00",
			question_object_1 = "0:30",
			question_object_2 = "pm",
			answer = "12:30"
		};
	}

    protected override void OnStart()
	{
		spriteScreenCover.gameObject.SetActive (true);

		objectClockSubmit.gameObject.SetActive (false);
		tweenerTray.gameObject.SetActive (true);
		// Rewinds the tray tween so the round's PlayForward slides it in from its start state.
		tweenerTray.ResetToBeginning ();
		objectClockSubmit.gameObject.SetActive (false);

		tweenerQuestionBubble.gameObject.SetActive (true);
		tweenerQuestionBubble.ResetToBeginning ();

		foreach (TweenRotation tweener in tweenerGear) {
			tweener.enabled = false;
		}

		if (objectPremotionHand != null) {
			objectPremotionHand.SetActive (false);
		}

		foreach (var clock in listObjectClock) {
			clock.gameObject.SetActive (false);
		}

		foreach (var clock in listDragClock) {
			// Each call appends, and LateUpdate reads the first listDragClock.Length entries.
			this.listDragClockPosInit.Add (clock.transform.localPosition);
		}

		if (SingletonForScene<VoiceOverAssetBundleManager>.Instance != null) {
			SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize ();
		}
	}

	protected override void SetUpGame()
	{
		if (GameSetting.IsAdaptiveLearningMode())
		{
			// In adaptive mode, rounds are started by the manager through these callbacks after it
			// prepares or replays a question.
			AdaptiveLearningManager.Instance.onQuestionInitialized = ProceedToPlayingGame;
			AdaptiveLearningManager.Instance.onQuestionReplayed = ProceedToPlayingGame;
		}
	}

	protected override void OnJsonDataDeserialized()
	{
		this.GetSoundManager().PlayBackgroundMusic(this.backgroundMusicClip);
	}

    protected override void OnGameStarted() {
		StartCoroutine(GameLoopAnswerInput());
	}

	protected override void OnGameEnded() {}

	protected override void InitializeQuestion() {}

    protected override void ProceedToGameTutorial()
	{
		StartCoroutine(GameLoopAnswerInput (true));
	}
	protected override void ProceedToPlayingGame()
	{
		StartCoroutine(GameLoopAnswerInput (false));
	}

    protected override void OnAnswerSubmitted() { }
    protected override void RunSubmittingAnswer() {
		StartCoroutine (GameResult ());
	}

	protected override void RunSubmittingAnswerForTutorial()
	{
		StartCoroutine (GameResult (true));
	}

	protected override void RunNextQuestionAnimation()
	{
		// Each following question reruns the whole round coroutine, which rebuilds every clock.
		StartCoroutine(GameLoopAnswerInput());
	}

    protected override void GenerateDummyQuestions()
    {
        // Five identical sample questions with ids "0" to "4", each logged as it is added.
        for (int i = 0; i < 5; ++i)
        {
			ResponseQuestion_P235 question = new ResponseQuestion_P235 ();
			question.id = i.ToString ();
			question.difficulty = "1";
			question.question = "12:00";
			question.question_object_1 = "0:30";
			question.question_object_2 = "pm";
			question.answer = "12:30";
			dummyQuestionList.Add (question);

			Debug.Log ((i + 1) + ": " + question.question + " | " + question.answer);
        }
    }

	void LateUpdate()
	{
		// While nothing is held, each drag clock eases back toward its rest position; unscaled
		// time keeps this moving even when timeScale is zero.
		if (!isDragging) {
			if(listDragClock.Length > 0)
			{
				for(int i = 0 ; i < listDragClock.Length ; i++)
				{
					listDragClock[i].transform.localPosition = Vector3.Lerp(listDragClock[i].transform.localPosition, listDragClockPosInit[i], floatDragClockReturnRate * Time.unscaledDeltaTime);
				}
			}
		}
	}

	public void DragClockOn()
	{
		// The input loop tests drop distance only while this is false, so a selection happens on
		// release.
		isDragging = true;
		GetSoundManager ().PlaySoundEffect (clipDragClockStart, 1);
	}

	public void DragClockOff()
	{
		isDragging = false;

	}

	public void TapButtonSubmit()
	{
		tappedSubmit = true;
	}

	public void TapClock1()
	{
		GrowClock (0);
	}

	public void TapClock2()
	{
		GrowClock (1);
	}
	public void TapClock3()
	{
		GrowClock (2);
	}
	public void TapClock4()
	{
		GrowClock (3);
	}

	/// <summary>
	/// Enlarges a tapped clock; the input loop plays the same tween in reverse for clocks left
	/// outside the slot.
	/// </summary>
	public void GrowClock(int clock)
	{
		listDragClock [clock].GetComponent<TweenScale> ().PlayForward ();
	}

	IEnumerator GameLoopAnswerInput(bool isTutorial = false)
	{
		ResponseQuestion_P235 _question = GetCurrentQuestion();

		Debug.Log ("Question: " + _question.question + " " + _question.question_object_2);
		Debug.Log ("Add: " + _question.question_object_1);
		Debug.Log ("Answer: " + _question.answer);

		// Both strings need a colon; without one, index [1] below throws.
		string[] stringClockQuestionAdd = _question.question_object_1.Split (':');
		string[] stringClockAnswer = _question.answer.Split (':');

		int difficulty = GetPlayingDifficultyLevel();
		// Integer Random.Range excludes its maximum, so this picks a slot from 0 to Length-1.
		int correctClock = UnityEngine.Random.Range(0, listObjectClock.Length);
		int hourAdd   = int.Parse(stringClockQuestionAdd[0]);
		int minuteAdd = int.Parse(stringClockQuestionAdd[1]);
		int hourCorrect    = int.Parse(stringClockAnswer[0]);
		int minuteCorrect  = int.Parse(stringClockAnswer[1]);

		isDragging = false;

		labelCurrentQuestion.text = _question.question + " " + _question.question_object_2;

		labelCurrentQuestionAdd.text = string.Empty;

		// The label reads "1 hour and 5 minutes" for "1:05" and "30 minutes" for "0:30"; with zero
		// hours the hour part is left empty.
		if (hourAdd > 0) {
			if (hourAdd == 1) {
				labelCurrentQuestionAdd.text = hourAdd + " " + GameSetting.GetLocalizedString ("hour and") + " ";
			} else {
				labelCurrentQuestionAdd.text = hourAdd + " " + GameSetting.GetLocalizedString ("hours and") + " ";
			}
		}

		if (minuteAdd == 1) {
			labelCurrentQuestionAdd.text += minuteAdd + " " + GameSetting.GetLocalizedString ("minute");
		} else {
			labelCurrentQuestionAdd.text += minuteAdd + " " + GameSetting.GetLocalizedString ("minutes");
		}

        if(GameSetting.IsAdaptiveLearningMode() && labelAnswerDisplay != null)
        {
            labelAnswerDisplay.text = labelCurrentQuestion.text + " + " + labelCurrentQuestionAdd.text;
        }

		List<string> listSelectableAnswers = new List<string> ();

		int selectedClock = -1;

		// Difficulty below 3 is digital, 5 is a coin flip each round, and the rest are analog.
		if (difficulty == 5) { // mixed questions for difficulty = 5
			isDigital = UnityEngine.Random.Range (0, 2) == 0;
		} else {
			isDigital = difficulty < 3;
		}

		foreach (TweenRotation _tweener in tweenerGear) {
			_tweener.enabled = false;
		}

		// Clears the fail flag that GameResult sets to drop a wrong clock.
		objectClockSubmit.GetComponentInParent<Animator>().SetBool("fail", false);
		objectClockSubmit.gameObject.SetActive (false);

		floatCurrentClockRotationRate.Clear ();

		objectAnswerSlotDigital.SetActive (isDigital);
		objectAnswerSlotAnalog.SetActive (!isDigital);
		for (int i = 0; i < listObjectClock.Length; i++) {
			listObjectClock [i].gameObject.SetActive (true);

			int hour = 0;
			int minute = 0;

			// The correct clock is shifted to 24-hour form before noon when the marker is pm: an
			// answer of 3:15 pm becomes hour 15.
			if (i == correctClock) {
				hour = hourCorrect;
				minute = minuteCorrect;
				if (_question.question_object_2 == "pm" && hour < 12)
					hour += 12;
			} else {
				// Distractors draw an hour from 1 to 24 and a minute from 0 to 59. The loop exits
				// once the hour differs from the correct hour and its 12-hour offsets. Otherwise
				// it redraws only while the minute matches, so for 3:15 a draw of 3:20 is kept
				// while 15:15 is redrawn.
				do {
					hour = UnityEngine.Random.Range (1, 25);
					minute = UnityEngine.Random.Range (0, 60);

					if (hour != hourCorrect && hour != (hourCorrect - 12) && hour != (hourCorrect + 12))
					{
						break;
					}
				} while (minute == minuteCorrect);
			}

			// Yields one frame per clock, so laying out the tray takes listObjectClock.Length
			// frames.
			yield return null;

            // 12 am is passed to ChangeTime as hour 24, while the stored answer text keeps the
            // hour as 12.
            if(_question.question_object_2 == "am" && hour == 12)
            {
                listObjectClock [i].ChangeTime (24, minute, 0, isDigital, _question.question_object_2 != string.Empty, _question.question_object_2);
            }
            else
            {
                listObjectClock [i].ChangeTime (hour, minute, 0, isDigital, _question.question_object_2 != string.Empty, _question.question_object_2);
            }

			// At difficulty 1, afternoon hours are stored in 12-hour form, so hour 15 with minute
			// 15 is recorded as "03:15".
			if (hour > 12 && difficulty == 1)
				hour -= 12;

			listSelectableAnswers.Add (hour.ToString ("00") + ":" + minute.ToString ("00"));
		}

		if (GameSetting.IsAdaptiveLearningMode() && objectClockAnswerDisplay != null)
		{
			objectClockAnswerDisplay.ChangeTime (hourCorrect, minuteCorrect, 0, isDigital, _question.question_object_2 != string.Empty, _question.question_object_2);
		}

		StartCoroutine (ScreenCoverFadeOut ());
		animatorCharacter.Play ("GeneralIdle 01");
		GetSoundManager ().PlaySoundEffect (clipTraySlideIn, 1);

		// Lets the cover fade and the slide-in sound start before the tray and question bubble
		// tween in.
		yield return new WaitForSeconds (1.0f);
		
		tweenerTray.PlayForward ();
		tweenerQuestionBubble.PlayForward ();

		tappedSubmit = false;

		if (isTutorial) {
			// Each tutorial step stays visible until the submit button is tapped, then the next
			// one is shown.
			for (int i = 0; i < tutorialStepObjectList.Count; i++) {
				tappedSubmit = false;
				tutorialStepObjectList[i].SetActive (true);

				while (!tappedSubmit)
					yield return null;

				tutorialStepObjectList[i].SetActive (false);
			}

		}

        if (GameSetting.IsAdaptiveLearningMode())
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        
        // Every frame, undragged clocks are checked against the slot. The first one inside is
        // hidden and selected, and the others shrink back.
        while (true)
        {
			for (int i = 0; i < listDragClock.Length; i++) {
				if (!isDragging) {
					float dist = Vector3.Distance (listDragClock [i].transform.localPosition, positionClockSubmit.localPosition);
					if (dist <= positionClockSubmitRadius) {
						Debug.Log(dist.ToString("f2") + " < " + positionClockSubmitRadius.ToString("f2") + " (" + listObjectClock[i].name + ")");
						listObjectClock [i].gameObject.SetActive(false);
						selectedClock = i;
						break;
					} else {
						listDragClock [i].GetComponent<TweenScale> ().PlayReverse ();
					}
				}

				if (i < floatCurrentClockRotationRate.Count) {
					listDragClock [i].transform.Rotate (Vector3.forward * floatCurrentClockRotationRate [i] * Time.deltaTime);
				}
			}

			// Break if a clock was dropped into the slot
			if (selectedClock > -1)
				break;

			if (objectPremotionHand != null) {
				if (isDragging) {
					floatIdleTimer = 0;
				} else {
					floatIdleTimer += Time.deltaTime;
				}
                // The hint hand appears after 5 idle seconds at difficulty 1 and after 10 seconds
                // otherwise, and any drag resets the timer.
                objectPremotionHand.SetActive((difficulty == 1 && floatIdleTimer > 5f) || floatIdleTimer > 10f);
			}

			yield return null;
        }

		if (objectPremotionHand != null) {
			objectPremotionHand.SetActive (false);
		}

		GetSoundManager ().PlaySoundEffect (clipClockInsert, 1);

		isDragging = false;

        // selectedClock indexes answers built in clock order, so it maps to the time shown on the
        // dropped clock.
        userAnswerInput = listSelectableAnswers[selectedClock];

		tweenerTray.PlayReverse();
		tweenerQuestionBubble.PlayReverse();

		this.SubmitAnswer();
    }

	IEnumerator GameResult (bool isTutorial = false)
	{
		JsonAnswer userAnswer = new JsonAnswer ();

		ResponseQuestion_P235 _question = GetCurrentQuestion();

        string finalAnswer = _question.answer;
		string[] stringClockAnswer = finalAnswer.Split (':');
		int hourCorrect    = int.Parse(stringClockAnswer[0]);
		int minuteCorrect  = int.Parse(stringClockAnswer[1]);

		// Even difficulties append a space; int.Parse accepts trailing whitespace, so "03:15 "
		// still yields minute 15.
		if (GetPlayingDifficultyLevel() % 2 == 0) {
			userAnswerInput += " ";
		}
		string[] userAnswerSplit = userAnswerInput.Split (':');

		bool isAnswerCorrect = false;
		int useranswerhour = int.Parse (userAnswerSplit [0]);
		int useranswerminute = int.Parse (userAnswerSplit [1]);

		// Compared as numbers, so "03:15" matches an answer of "3:15" while "15:15" does not.
		isAnswerCorrect = (useranswerhour == hourCorrect && useranswerminute == minuteCorrect);

		Debug.Log ("[" + userAnswerInput + "] = [" + finalAnswer + "] ?  " + isAnswerCorrect);

		objectClockSubmit.gameObject.SetActive (true);

		yield return null;

		if (_question.question_object_2 != "pm")
			useranswerhour += 12;

		// Shows the chosen time on the submit clock in the round's style and meridiem.
		objectClockSubmit.ChangeTime (
			int.Parse (userAnswerSplit [0]),
			int.Parse(userAnswerSplit[1]), 
			0, 
			isDigital,
			_question.question_object_2 != string.Empty,
			_question.question_object_2);

		yield return new WaitForSeconds (0.6f);

		// A correct answer gets a short gear burst, sparks, the win animation and resumed gears,
		// about 1.7 s after the 0.6 s pause. A wrong answer drops the clock and plays the lose
		// animation over about 2.4 s.
		if (isAnswerCorrect) {

			yield return new WaitForSeconds (0.1f);

			GetSoundManager ().PlaySoundEffect (clipGearRotate, 1);

			foreach (TweenRotation _tweener in tweenerGear) {
				_tweener.enabled = true;
			}

			foreach (ParticleSystem particle in listParticleCorrectSparks) {
				particle.Play ();
			}

			yield return new WaitForSeconds (0.1f);

			foreach (TweenRotation _tweener in tweenerGear) {
				_tweener.enabled = false;
			}

			yield return new WaitForSeconds (0.7f);

			animatorCharacter.Play("GeneralWin");

			foreach (TweenRotation _tweener in tweenerGear) {
				_tweener.enabled = true;
			}

			yield return new WaitForSeconds (0.8f);

		} else {

			GetSoundManager ().PlaySoundEffect (clipClockFallStart, 1);

			objectClockSubmit.GetComponentInParent<Animator>().SetBool("fail", true);

			yield return new WaitForSeconds (0.4f);

			animatorCharacter.Play("GeneralLose");

			yield return new WaitForSeconds (2.0f);

			GetSoundManager ().PlaySoundEffect (clipClockFallEnd, 1);
		}

		if (GameSetting.IsNormalGameMode ()) {
			if (isAnswerCorrect) {
				this.GetSoundManager ().PlaySoundEffect (this.winningSoundClip);
				if(!isTutorial)
					this.IncreaseUserCorrectCount();

				userAnswer.correct = "1";

				this.ShowCorrect();

				// Score is the correct count times 1000; three correct answers show 3000.
				UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = (this.GetUserCorrectCount() * 1000).ToString();

				yield return new WaitForSeconds (1.0f);

				StartCoroutine (ScreenCoverFadeIn ());
				yield return new WaitForSeconds (1.0f);

				if (!isTutorial) {
					this.UpdateCurrentQuestionInProgressBar (isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
				} else {
					// Tutorial result panel 0 is for a correct answer and panel 1 for a wrong one,
					// and each waits for a submit tap.
					objectTutorialResult[0].SetActive (true);
					tappedSubmit = false;
					yield return new WaitUntil (() => tappedSubmit);
					objectTutorialResult[0].SetActive (false);
				}
            }
			else
            {
				this.GetSoundManager().PlaySoundEffect(this.losingSoundClip);

				userAnswer.correct = "0";

				this.ShowWrong();

				yield return new WaitForSeconds (1.0f);

				StartCoroutine (ScreenCoverFadeIn ());
				yield return new WaitForSeconds (1.0f);

                if(!isTutorial)
				    this.UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
				else
				{
					objectTutorialResult[1].SetActive (true);
					tappedSubmit = false;
					yield return new WaitUntil (() => tappedSubmit);
					objectTutorialResult[1].SetActive (false);
				}
            }

			yield return null;

			if (!isTutorial) {
				userAnswer.question_id = _question.id;
				userAnswer.answer = userAnswerInput;

				this.AddUserAnswerIntoList (userAnswer);

				// In accuracy mode one wrong answer clears the correct count and ends the game.
				if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
				{
					this.ResetUserCorrectCount ();
					this.EndGame ();
				}
				else
					this.NextQuestion ();
			}
			else {
				// A correct tutorial answer starts the real game, and a wrong one replays the
				// tutorial round from its first step.
				if (isAnswerCorrect) {
					this.StartGame();
				} else {
					tutorialIndex = 0;
					ProceedToGameTutorial();
				}
			}
		}
		else if (GameSetting.IsAdaptiveLearningMode()) {

			// The cover fades while feedback plays. A wrong answer also shows the correct time on
			// the answer panel for 3 seconds.
			StartCoroutine (ScreenCoverFadeIn());

			if (isAnswerCorrect)
            {
				this.GetSoundManager().PlaySoundEffect(this.winningSoundClip);
				this.IncreaseUserCorrectCount();

                userAnswer.correct = "1";

                this.ShowCorrect();
            }
            else
            {
				this.GetSoundManager().PlaySoundEffect(this.losingSoundClip);

                userAnswer.correct = "0";

                this.ShowWrong();

                yield return new WaitForSeconds(1.5f);

				
				panelAnswerDisplay.PlayCorrectPanelIn();

				yield return new WaitForSeconds(0.01f);

                if (objectClockAnswerDisplay != null)
                {
                    objectClockAnswerDisplay.ChangeTime(hourCorrect, minuteCorrect, 0, 
                        isDigital,
                        _question.question_object_2 != string.Empty,
                        _question.question_object_2);
                }
                
				yield return new WaitForSeconds (3.0f);

				panelAnswerDisplay.PlayCorrectPanelOut ();
				yield return new WaitForSeconds (0.5f);
				
            }

            // Waits at least one frame, then until the feedback animation ends, before reporting
            // the result to the progress bar.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
            userAnswer.question_id = _question.id;
            userAnswer.answer = userAnswerInput;

            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
		}
	}

	/// <summary>
	/// Raises alpha from 0 by rate × deltaTime each frame; at 1.2 per second this takes about 0.83
	/// s, and alpha is then set to exactly 1.
	/// </summary>
	IEnumerator ScreenCoverFadeIn()
	{
		StopCoroutine (ScreenCoverFadeOut ());
		yield return null;
		spriteScreenCover.gameObject.SetActive (true);

		Color tc = spriteScreenCover.color;

		for (float f = 0; f < 1.0f; f += (spriteScreenCoverOpacityAdjustRate * Time.deltaTime)) {
			tc.a = f;
			spriteScreenCover.color = tc;
			yield return null;
		}

		tc.a = 1;
		spriteScreenCover.color = tc;
	}
	/// <summary>
	/// Lowers alpha from 1 at the same rate, then deactivates the cover instead of setting a final
	/// alpha.
	/// </summary>
	IEnumerator ScreenCoverFadeOut()
	{
		StopCoroutine (ScreenCoverFadeIn ());
		yield return null;
		spriteScreenCover.gameObject.SetActive (true);

		Color tc = spriteScreenCover.color;

		for (float f = 1.0f; f > 0; f -= (spriteScreenCoverOpacityAdjustRate * Time.deltaTime)) {
			tc.a = f;
			spriteScreenCover.color = tc;
			yield return null;
		}

		spriteScreenCover.gameObject.SetActive (false);
	}

	/// <summary>
	/// Hides every step, shows the one at tutorialIndex while it is in range, and advances the
	/// index only during tutorial status; otherwise it returns the index to 0.
	/// </summary>
	public void GoToNextTutorialStep()
	{
		foreach(GameObject _g in this.tutorialStepObjectList)
		{
			_g.SetActive (false);
		}

		if (tutorialIndex < tutorialStepObjectList.Count) {
			this.tutorialStepObjectList [tutorialIndex].SetActive (true);
		} else {
			// End of tutorial
		}

		if (GetCurrentGameStatus () == GameStatus.TUTORIAL) {
			tutorialIndex++;
		} else {
			tutorialIndex = 0;
		}
	}
}
