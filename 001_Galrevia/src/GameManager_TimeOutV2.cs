/*
 * Runs a time-telling round in which the player reads a written time and drags one of two to four
 * analogue clocks onto a submit slot. Question data is deserialized from JSON and picked by
 * GetCurrentQuestion according to tutorial, dummy, normal or adaptive mode. GameLoopAnswerInput
 * lays out the clocks for the current difficulty, waits until a released clock lies inside the
 * slot radius, stores that clock's "h:mm" text in userAnswerInput and calls SubmitAnswer.
 * GameResult compares that text with the question's time, plays the win or fall animation and
 * moves on to the next question, the end of the game, the tutorial or the adaptive progress bar.
 * LateUpdate runs the session countdown and pulls released clocks back to the home positions
 * recorded in OnStart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Fills the hooks of GameManager_ZapZapMath with the clock-dragging game, driving each question
/// and its result through coroutines.
/// </summary>
public class GameManager_TimeOutV2 : GameManager_ZapZapMath
{
	#region Classes

	/// <summary>
	/// Typed wrapper so that the JSON "data" block deserializes into ResponseData_P151.
	/// </summary>
	public class JsonResponse_P151 : JsonResponse
	{
		public ResponseData_P151 data { get; set; }
	}

	public class ResponseData_P151 : ResponseData
	{
		/// <summary>
		/// Flat question list used in normal mode, indexed by GetCurrentQuestionIndex.
		/// </summary>
		public List<ResponseQuestion_P151> questions { get; set; }
		/// <summary>
		/// Questions grouped by difficulty for adaptive mode; each group's difficulty string must
		/// parse as an int and is matched as text in GetQuestions.
		/// </summary>
		public List<ResponseData_P151_Question> all_questions { get; set; }
	}

	public class ResponseData_P151_Question
	{
		public string difficulty { get; set; }
		public List<ResponseQuestion_P151> questions { get; set; }
    }

	public class ResponseQuestion_P151 : ResponseQuestion
	{
		/// <summary>
		/// Both option fields go through int.Parse, so they must hold plain numbers; they give the
		/// correct clock's time and, in GameResult, the expected answer text.
		/// </summary>
		public string option_hour = string.Empty;
		public string option_minute = string.Empty;
	}
	#endregion

	#region Variables

	#region Reference

	private JsonResponse_P151 questionData = null;

	public UILabel labelCurrentQuestion = null;

	/// <summary>
	/// listObjectClock and listDragClock are parallel: index i of each refers to the same clock,
	/// and that index is also the index into listSelectableAnswers.
	/// </summary>
	public ObjectClock_TellingTime[] listObjectClock = null;
	public UIDragObject[] listDragClock = null;
	public ObjectClock_TellingTime objectClockSubmit = null;
	public Transform positionClockSubmit = null;
	public UITweener tweenerTray = null;
	public TweenScale tweenerQuestionBubble = null;
	public TweenRotation[] tweenerGear = null;
	public Animator animatorCharacter = null;
	public ParticleSystem[] listParticleCorrectSparks = null;

	private List<ResponseQuestion_P151> dummyQuestionList = new List<ResponseQuestion_P151>();
	/// <summary>
	/// Home positions captured once in OnStart; entries 2 and 3 have their x rewritten on every
	/// question to show or park the third and fourth clocks.
	/// </summary>
	private List<Vector3> listDragClockPosInit = new List<Vector3>();

	/// <summary>
	/// True only while a non-tutorial question waits for input; LateUpdate drains the timer only
	/// while it is set.
	/// </summary>
	private bool depleteTimeLimit = false;
	public UI2DSprite spriteTimer = null;
	public UI2DSprite spriteScreenCover = null;

	public GameObject[] objectTutorialResult = null;


	private int tutorialIndex = 0;
	public UI2DSprite spriteTimerTutorial = null;


	public CorrectAnswerDisplay panelAnswerDisplay = null;
	public UILabel labelAnswerDisplay = null;
	public ObjectClock_TellingTime objectClockAnswerDisplay = null;

	public AudioClip clipTraySlideIn = null;
	public AudioClip clipDragClockStart = null;
	public AudioClip clipClockInsert = null;
	public AudioClip clipGearRotate = null;
	public AudioClip clipClockFallStart = null;
	public AudioClip clipClockFallEnd = null;

	/// <summary>
	/// Multiplied by the unscaled frame time to give the Lerp factor that returns a released clock
	/// to its home position.
	/// </summary>
	public float floatDragClockReturnRate = 16f;
	/// <summary>
	/// Local-space distance from positionClockSubmit within which a released clock counts as
	/// submitted.
	/// </summary>
	public float positionClockSubmitRadius = 200f;

	/// <summary>
	/// x is the minimum and y the maximum spin speed in degrees per second, used only at difficulty
	/// 5.
	/// </summary>
	public Vector2 floatMinAndMaxClockRotationRate = new Vector2 (20f, 120f);
	/// <summary>
	/// One signed spin rate per active clock, filled only at difficulty 5; clocks whose index lies
	/// beyond its count do not spin.
	/// </summary>
	private List<float> floatCurrentClockRotationRate = new List<float>();

	/// <summary>
	/// Seconds left for the whole session, not per question; it is decreased in LateUpdate and read
	/// by both coroutines to end the game.
	/// </summary>
	public float floatTimeLeft = 60f;
	/// <summary>
	/// Full duration, copied from floatTimeLeft in OnStart and used as the timer fill denominator;
	/// it starts at 1 so the ratio is never divided by zero.
	/// </summary>
	private float floatTimeLeftInit = 1f;
	public float spriteScreenCoverOpacityAdjustRate = 1.2f;

	public GameObject objectPremotionHand = null;
	/// <summary>
	/// Seconds without a drag, used to decide when the hint hand appears.
	/// </summary>
	private float floatIdleTimer = 0f;
	#endregion

	#region Generic

	#endregion

	#region Value/ref

	/// <summary>
	/// Set by TapButtonSubmit and cleared before each tutorial wait, so only a tap made after the
	/// wait began advances it.
	/// </summary>
	private bool tappedSubmit = false;


	/// <summary>
	/// Gates both the return Lerp and drop detection, so a clock counts as submitted only after it
	/// is released inside the radius.
	/// </summary>
	private bool isDragging = false;

	/// <summary>
	/// Time text of the chosen clock, e.g. "7:30", written by the answer loop and read by
	/// GameResult.
	/// </summary>
	private string userAnswerInput = string.Empty;
	#endregion

	#region Tutorial

	/// <summary>
	/// Tutorial panels shown one at a time, each waiting for a submit tap.
	/// </summary>
	public List<GameObject> tutorialStepObjectList = new List<GameObject>();

	#endregion

	#endregion

	#region Unity Callback

	
	#endregion

	#region Overrides

	/// <summary>
	/// Adaptive mode also tells the manager how many questions exist per difficulty; int.Parse
	/// throws on a non-numeric difficulty and Dictionary.Add throws if two groups share a
	/// difficulty.
	/// </summary>
	protected override void DeserializeObjectFromJson (string jsonString)
	{
		
		questionData = JsonConvert.DeserializeObject<JsonResponse_P151> (jsonString);

		if (GameSetting.IsAdaptiveLearningMode ())
		{
			if (AdaptiveLearningManager.Instance.GetIsOnline ())
				AdaptiveLearningManager.Instance.SetUpForOnline (this, questionData.data, totalGameTime);
				
			Dictionary<int, int> adaptiveTotalQuestions = new Dictionary<int, int> ();
			for (int i = 0, iMax = questionData.data.all_questions.Count; i < iMax; ++i)
			{
				adaptiveTotalQuestions.Add (int.Parse (questionData.data.all_questions [i].difficulty), questionData.data.all_questions [i].questions.Count);
			}
			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties (adaptiveTotalQuestions);
		}
	}

	/// <summary>
	/// Linear search of the difficulty groups; returns null when no group has the given difficulty
	/// text.
	/// </summary>
	List<ResponseQuestion_P151> GetQuestions (string difficulty)
	{
		for (int i = 0, iMax = questionData.data.all_questions.Count; i < iMax; ++i)
		{
			if (questionData.data.all_questions[i].difficulty == difficulty)
				return questionData.data.all_questions [i].questions;
		}
		return null;
	}

	protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData ()
	{
		return questionData.data;
	}

	/// <summary>
	/// Chooses the question source: the tutorial always gets a fixed 6:00 question (hour "6",
	/// minute "0"), dummy data is indexed by the base question index, normal mode reads the flat
	/// list and adaptive mode reads the group for the manager's current difficulty and index.
	/// </summary>
	protected ResponseQuestion_P151 GetCurrentQuestion ()
	{
		if (GetCurrentGameStatus () != GameStatus.TUTORIAL)
		{
			if (!useDummyData)
			{
				if (GameSetting.IsNormalGameMode ())
				{
					return questionData.data.questions [GetCurrentQuestionIndex ()];
				}
				else if (GameSetting.IsAdaptiveLearningMode ())
				{
					int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel ();
					List <ResponseQuestion_P151> questions = GetQuestions (difficulty.ToString ());
					int index = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex ();
					return questions [index];
				}
			}
			else
			{
				return dummyQuestionList [GetCurrentQuestionIndex ()];
			}
		}
		// Also reached outside the tutorial when real data is used but neither normal nor adaptive
		// mode is set.
		return new ResponseQuestion_P151 ()
		{
			id = "0",
			difficulty = "1",
			question = "6:00 a.m.",
			option_hour = "6",
			option_minute = "0",
			answer = string.Empty
		};
	}

	/// <summary>
	/// Prepares the scene before any question: the screen cover is shown so ScreenCoverFadeOut can
	/// reveal the first question, clocks are hidden and the drag home positions are recorded.
	/// </summary>
	protected override void OnStart ()
	{

	
		spriteScreenCover.gameObject.SetActive (true);

		{
			// Example: with floatTimeLeft 60 the timer sprite is full at start and half full with
			// 30 seconds left.
			floatTimeLeftInit = floatTimeLeft;
		
			objectClockSubmit.gameObject.SetActive (false);

			tweenerTray.gameObject.SetActive (true);
			tweenerTray.ResetToBeginning ();

			objectClockSubmit.gameObject.SetActive (false);

			tweenerQuestionBubble.gameObject.SetActive (true);
			tweenerQuestionBubble.ResetToBeginning ();

			for (int i = 0, iMax = tweenerGear.Length; i < iMax; ++i)
			{
				tweenerGear [i].enabled = false;
			}

			if (objectPremotionHand != null)
				objectPremotionHand.SetActive (false);

			for (int i = 0, iMax = listObjectClock.Length; i < iMax; ++i)
			{
				listObjectClock [i].gameObject.SetActive (false);
			}

			for (int i = 0, iMax = listDragClock.Length; i < iMax; ++i)
			{
				// GameLoopAnswerInput writes indexes 2 and 3 of this list, so listDragClock needs
				// at least four entries.
				listDragClockPosInit.Add (listDragClock [i].transform.localPosition);
			}
		}
		
		

		if (VoiceOverAssetBundleManager.Instance != null)
		{
			VoiceOverAssetBundleManager.Instance.Initialize ();
		}
	}

	protected override void SetUpGame ()
	{
	
		// In adaptive mode the manager, not this class, decides when the next question or a replay
		// starts the answer loop.
		if (GameSetting.IsAdaptiveLearningMode ())
		{
			AdaptiveLearningManager.Instance.onQuestionInitialized = ProceedToPlayingGame;
			AdaptiveLearningManager.Instance.onQuestionReplayed = ProceedToPlayingGame;
		}
		
	}

	protected override void OnJsonDataDeserialized ()
	{
		GetSoundManager ().PlayBackgroundMusic (backgroundMusicClip);
	}

	protected override void OnGameStarted ()
	{
		// Every non-tutorial question, first or later, runs through the same GameLoopAnswerInput
		// coroutine.
		StartCoroutine (GameLoopAnswerInput (false));
	}

	protected override void OnGameEnded ()
	{
		
	}

	protected override void InitializeQuestion ()
	{
		
	}

	protected override void ProceedToGameTutorial ()
	{
		
		
		// Same loop with the tutorial step panels and no countdown.
		StartCoroutine (GameLoopAnswerInput (isTutorial:true));
	}

	protected override void ProceedToPlayingGame ()
	{
		StartCoroutine (GameLoopAnswerInput (false));
	}

	protected override void OnAnswerSubmitted ()
	{
	}

	protected override void RunSubmittingAnswer ()
	{
		// Evaluation runs in GameResult, which also decides what follows the answer.
		StartCoroutine (GameResult (isTutorial:false));
	}

	protected override void RunSubmittingAnswerForTutorial ()
	{
		StartCoroutine (GameResult (isTutorial:true));
	}

	protected override void RunNextQuestionAnimation ()
	{
		// The next question starts directly with a new answer loop; the screen-cover fade inside
		// it is the transition.
		StartCoroutine (GameLoopAnswerInput (false)); 
	}

	/// <summary>
	/// Builds five placeholder questions with ids "0" to "4", all at difficulty "1" with answer
	/// "1".
	/// </summary>
	protected override void GenerateDummyQuestions ()
	{
		for (int i = 0; i < 5; ++i)
		{
			ResponseQuestion_P151 question = new ResponseQuestion_P151 ();
			question.id = i.ToString ();
			question.difficulty = "1";
			question.question = "Solve this equation!";
			question.answer = "1";
			dummyQuestionList.Add (question);
				Debug.Log ((i + 1).ToString () + ": " + question.question + " | " + question.answer);
		}
	}

	#endregion

	#region Game Loop
	/// <summary>
	/// Runs the countdown in normal mode only and returns released clocks to their home positions
	/// each frame.
	/// </summary>
	void LateUpdate ()
	{

		if (depleteTimeLimit && GameSetting.IsNormalGameMode ())
		{
			floatTimeLeft -= Time.deltaTime;
			// Example: with 60 seconds total and 14 left the fill is about 0.23, below 0.25, so
			// the timer's tweener is enabled; above a quarter it is reset and stopped.
			spriteTimer.fillAmount = floatTimeLeft / floatTimeLeftInit;

				if (spriteTimer.fillAmount < 0.25f)
				{
					UITweener timerTweener = spriteTimer.GetComponent<UITweener>();
					if (timerTweener != null)
					{
						timerTweener.enabled = true;
					}
				}
				else
				{
					UITweener timerTweener = spriteTimer.GetComponent<UITweener>();
					if (timerTweener != null)
					{
						timerTweener.ResetToBeginning();
						timerTweener.enabled = false;
					}
				}
		}

		if (!isDragging)
		{
			if (listDragClock.Length > 0)
			{
				for (int i = 0; i < listDragClock.Length; ++i)
				{
					// Uses unscaled time so clocks still return when the time scale is zero; at 60
					// fps the factor is about 0.27, closing roughly a quarter of the remaining gap
					// per frame, and Lerp clamps factors above 1 so a long frame snaps the clock
					// home.
					listDragClock [i].transform.localPosition = Vector3.Lerp (listDragClock [i].transform.localPosition, listDragClockPosInit [i], floatDragClockReturnRate * Time.unscaledDeltaTime);
				}
			}
		}
	}

	/// <summary>
	/// Marks a drag in progress, which stops the return Lerp and drop detection and resets the idle
	/// timer.
	/// </summary>
	public void DragClockOn ()
	{
		
		isDragging = true;
		GetSoundManager ().PlaySoundEffect (clipDragClockStart);
	}

	/// <summary>
	/// Releasing lets the answer loop test the clock against the submit radius on its next frame.
	/// </summary>
	public void DragClockOff ()
	{
		
		isDragging = false;
	}

	public void TapButtonSubmit ()
	{
		tappedSubmit = true;
	}


	/// <summary>
	/// Sets up one question, waits for a clock to be dropped on the slot and submits its time; it
	/// also ends the game if the session timer runs out while waiting.
	/// </summary>
	IEnumerator GameLoopAnswerInput (bool isTutorial = false)
	{
		ResponseQuestion_P151 _question = GetCurrentQuestion ();

		Debug.Log ("Question: " + _question.question);
		Debug.Log ("Hour: " + _question.option_hour);
		Debug.Log ("Minute: " + _question.option_minute);
		Debug.Log ("Answer: " + _question.answer);

		// Adaptive mode takes the manager's level; otherwise the player's difficulty string must
		// parse as an int.
		int difficulty = GameSetting.IsAdaptiveLearningMode () ? AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel () : int.Parse (GetPlayerCurrentDifficulty ());

		int correctClock = 0;

		int hourCorrect = int.Parse (_question.option_hour);
		int minuteCorrect = int.Parse (_question.option_minute);


		isDragging = false;



		labelCurrentQuestion.text = GameSetting.GetLocalizedString (_question.question);

		if (GameSetting.IsAdaptiveLearningMode () && labelAnswerDisplay != null)
		{
			labelAnswerDisplay.text = labelCurrentQuestion.text;
		}

		List<string> listSelectableAnswers = new List<string> ();

		int selectedClock = -1;
		int clockQuantity = 0;
		// Sets how many clocks are used and where slots 2 and 3 sit: x of plus or minus 1000000
		// parks a slot far off screen. Example: difficulty 2 or 3 gives three clocks with slot 2
		// centred; 4 or 5 gives four with slots 2 and 3 at x -246 and 246; any other value uses
		// the difficulty 1 layout.
		switch (difficulty)
		{
		default:
		case 1:
			{
				clockQuantity = 2;
				Vector3 clock = listDragClockPosInit [2];
				clock.x = -1000000;
				listDragClockPosInit [2] = clock;

				clock = listDragClockPosInit [3];
				clock.x = 1000000;
				listDragClockPosInit [3] = clock;
			}
			break;
		case 2:
		case 3:
			{
				clockQuantity = 3;
				Vector3 clock = listDragClockPosInit [2];
				clock.x = 0;
				listDragClockPosInit [2] = clock;

				clock = listDragClockPosInit [3];
				clock.x = 1000000;
				listDragClockPosInit [3] = clock;
			}
			break;
		case 4:
		case 5:
			{
				clockQuantity = 4;
				Vector3 clock = listDragClockPosInit [2];
				clock.x = -246;
				listDragClockPosInit [2] = clock;

				clock = listDragClockPosInit [3];
				clock.x = 246;
				listDragClockPosInit [3] = clock;
			}
			break;
		}
		// Integer Random.Range excludes the upper bound, so the correct clock is one of the active
		// indexes, e.g. 0 to 2 for three clocks.
		correctClock = UnityEngine.Random.Range (0, clockQuantity);

		for (int i = 0, iMax = tweenerGear.Length; i < iMax; ++i)
		{
			tweenerGear [i].enabled = false;
		}

		// Clears the fall state set by a wrong answer in GameResult before the submit clock is
		// hidden.
		objectClockSubmit.GetComponentInParent<Animator> ().SetBool ("fail", false);
		objectClockSubmit.gameObject.SetActive (false);

		floatCurrentClockRotationRate.Clear ();

		// Only active clocks are moved home and given a starting rotation.
		for (int i = 0, iMax = listDragClock.Length; i < iMax && i < clockQuantity; ++i)
		{
			listDragClock [i].transform.localPosition = listDragClockPosInit [i];



			// Difficulties 1 and 3 tilt clocks in 30-degree steps, 2 and 4 in 15-degree steps, and
			// 5 at any angle plus a spin rate of random sign between the configured limits.
			switch (difficulty)
			{
			default:
			case 1:
			case 3:
				listDragClock [i].transform.localRotation = Quaternion.Euler (Vector3.forward * UnityEngine.Random.Range (0, 12) * 30f);
				break;
			case 2:
			case 4:
				listDragClock [i].transform.localRotation = Quaternion.Euler (Vector3.forward * UnityEngine.Random.Range (0, 24) * 15f);
				break;
			case 5:
				listDragClock [i].transform.localRotation = Quaternion.Euler (Vector3.forward * UnityEngine.Random.Range (0, 360f));
				switch (UnityEngine.Random.Range (0, 2))
				{
				case 0:
					floatCurrentClockRotationRate.Add (UnityEngine.Random.Range (floatMinAndMaxClockRotationRate.x, floatMinAndMaxClockRotationRate.y));
					break;
				case 1:
					floatCurrentClockRotationRate.Add (UnityEngine.Random.Range (floatMinAndMaxClockRotationRate.x, floatMinAndMaxClockRotationRate.y) * -1);
					break;
				}
				break;
			}
		}

		// Every clock face gets a time, even the inactive ones, so listSelectableAnswers always
		// has one entry per face and selectedClock can index it directly.
		for (int i = 0, iMax = listObjectClock.Length; i < iMax; ++i)
		{
			
			listObjectClock [i].gameObject.SetActive (i < clockQuantity);

			int hour = 0;
			int minute = 0;

			if (i == correctClock)
			{
				hour = hourCorrect;
				minute = minuteCorrect;
			}
			else
			{
				// Wrong clocks get an hour from 1 to 12 and, except at difficulties 1 and 3, a
				// minute of 0 or 30; the draw repeats until it differs from the correct time,
				// though two wrong clocks may still show the same time.
				do 
				{
					hour = UnityEngine.Random.Range (0, 12) + 1;
					if (difficulty == 1 || difficulty == 3)
						minute = 0;
					else
						minute = UnityEngine.Random.Range (0, 2) * 30;
				}	while (hour == hourCorrect && minute == minuteCorrect);
			}

			listObjectClock [i].ChangeTime (hour, minute, 0, false, false, string.Empty);
			// Formats like GameResult's expected answer, e.g. hour 7 and minute 5 give "7:05".
			listSelectableAnswers.Add (hour.ToString () + ":" + minute.ToString ("00"));
		}

		if (GameSetting.IsAdaptiveLearningMode () && objectClockAnswerDisplay != null)
		{
			objectClockAnswerDisplay.ChangeTime (hourCorrect, minuteCorrect, 0, false, false, string.Empty);
		}

		// Runs alongside this coroutine, revealing the board while the tray is prepared.
		StartCoroutine (ScreenCoverFadeOut ());



		animatorCharacter.Play ("GeneralIdle 01");
		GetSoundManager ().PlaySoundEffect (clipTraySlideIn);
		// Lets the slide-in sound lead before the tray and question bubble tween in.
		yield return new WaitForSeconds (1f);
		tweenerTray.PlayForward ();
		tweenerQuestionBubble.PlayForward ();


		tappedSubmit = false;

		// The tutorial shows each step panel until a submit tap and never starts the countdown;
		// normal play starts it here.
		if (isTutorial)
		{
			for (int i = 0, iMax = tutorialStepObjectList.Count; i < iMax; ++i)
			{
				tappedSubmit = false;
				tutorialStepObjectList [i].SetActive (true);

				while (!tappedSubmit)
				{
					
					yield return null;
				}
				tutorialStepObjectList [i].SetActive (false);
			}
		}
		else
		{
			depleteTimeLimit = true;
		}


		#region Game Loop
		// Each frame: end the game if time is up, look for a released clock inside the slot
		// radius, spin difficulty-5 clocks and update the hint hand.
		while (true)
		{
			if (floatTimeLeft < 0 && GameSetting.IsNormalGameMode ())
			{
				// Time running out mid-question ends the game without submitting an answer.
				EndGame ();
				yield break;
			}

			for (int i = 0, iMax = listDragClock.Length; i < iMax && i < clockQuantity; ++i)
			{
				if (!isDragging)
				{
					// The first active clock in index order that is released within the radius is
					// taken; the break also skips spinning the later clocks that frame.
					float distanceToPositionClocSubmit = Vector3.Distance (listDragClock [i].transform.localPosition, positionClockSubmit.localPosition);

					if (distanceToPositionClocSubmit <= positionClockSubmitRadius)
					{
						Debug.Log (distanceToPositionClocSubmit.ToString ("f2") + " < " + positionClockSubmitRadius.ToString ("f2") + " (" + listObjectClock [i].name + ")");
						// The face is hidden because GameResult shows the chosen time on
						// objectClockSubmit instead.
						listObjectClock [i].gameObject.SetActive (false);
						selectedClock = i;
						break;
					}
				}

				if (i < floatCurrentClockRotationRate.Count)
				{

					listDragClock [i].transform.Rotate (Vector3.forward * floatCurrentClockRotationRate [i] * Time.deltaTime);
				}
			}

			if (selectedClock > -1)
				break;

			if (objectPremotionHand != null)
			{
				if (!isDragging)
					floatIdleTimer += Time.deltaTime;
				else
					floatIdleTimer = 0f;

				// The hint hand appears after 5 idle seconds at difficulty 1 and after 10 at any
				// difficulty.
				objectPremotionHand.SetActive (((difficulty == 1) && (floatIdleTimer > 5f)) || floatIdleTimer > 10);
			}

			yield return null;
		}

		if (objectPremotionHand != null)
			objectPremotionHand.SetActive (false);

		GetSoundManager ().PlaySoundEffect (clipClockInsert);

		isDragging = false;

		// Stops the countdown while the result animations play.
		depleteTimeLimit = false;

		// SubmitAnswer follows the tray reverse so the result sequence starts as the board slides
		// away.
		userAnswerInput = listSelectableAnswers [selectedClock];
		tweenerTray.PlayReverse ();
		tweenerQuestionBubble.PlayReverse ();
		SubmitAnswer ();
		#endregion
	}

	/// <summary>
	/// Compares the chosen time with the question's time as text, plays the correct or wrong
	/// sequence, records the answer and starts whatever comes next.
	/// </summary>
	IEnumerator GameResult (bool isTutorial = false)
	{


		JsonAnswer userAnswer = new JsonAnswer ();
		ResponseQuestion_P151 _question = GetCurrentQuestion ();

		// Example: hour "6" and minute "5" give "6:05"; the hour is used as written, so it must
		// have no leading zero to equal the answer loop's int-formatted text.
		string finalAnswer = _question.option_hour + ":" + int.Parse (_question.option_minute).ToString ("00");
		string[] userAnswerSplit = userAnswerInput.Split (':');

		bool isAnswerCorrect = userAnswerInput == finalAnswer;
		Debug.Log (userAnswerInput + " = " + finalAnswer + " ?  " + isAnswerCorrect);


		objectClockSubmit.gameObject.SetActive (true);
		objectClockSubmit.GetComponent<TweenPosition> ().ResetToBeginning ();
		objectClockSubmit.GetComponent<TweenPosition> ().PlayForward ();
		// Parses the chosen text back into hour and minute so the submitted clock shows the picked
		// time.
		objectClockSubmit.ChangeTime (int.Parse (userAnswerSplit [0]), int.Parse (userAnswerSplit [1]), 0, false, false, string.Empty);
	
		yield return new WaitForSeconds (0.6f);

		// Correct: the gears spin briefly with sparks, pause, then spin again under the win
		// animation.
		if (isAnswerCorrect)
		{
			yield return new WaitForSeconds (0.1f);

			GetSoundManager ().PlaySoundEffect (clipGearRotate);
			for (int i = 0, iMax = tweenerGear.Length; i < iMax; ++i)
			{
				tweenerGear [i].enabled = true;
			}
			foreach (ParticleSystem particle in listParticleCorrectSparks)
			{
				particle.Play ();
			}
			yield return new WaitForSeconds (0.1f);

			for (int i = 0, iMax = tweenerGear.Length; i < iMax; ++i)
			{
				tweenerGear [i].enabled = false;
			}

			yield return new WaitForSeconds (0.7f);

			animatorCharacter.Play ("GeneralWin");
			for (int i = 0, iMax = tweenerGear.Length; i < iMax; ++i)
			{
				tweenerGear [i].enabled = true;
			}

			yield return new WaitForSeconds (0.8f);
		}
		else
		{
			GetSoundManager ().PlaySoundEffect (clipClockFallStart);

			// The "fail" flag drives the submitted clock's fall; the answer loop clears it on the
			// next question.
			objectClockSubmit.GetComponentInParent<Animator> ().SetBool ("fail", true);
			yield return new WaitForSeconds (0.4f);

			animatorCharacter.Play ("GeneralLose");

			yield return new WaitForSeconds (2f);

			GetSoundManager ().PlaySoundEffect (clipClockFallEnd);
		}


		if (GameSetting.IsNormalGameMode ())
		{
			if (isAnswerCorrect)
			{
				GetSoundManager ().PlaySoundEffect (winningSoundClip);

				// Tutorial answers never add to the correct count.
				if (!isTutorial)
					IncreaseUserCorrectCount ();

				userAnswer.correct = "1";
				ShowCorrect ();
				// Score is 1000 per correct answer, e.g. 3 correct show 3000.
				UiManager_ZapZapMath.Instance.GetUserScoreLabel ().text = (GetUserCorrectCount () * 1000).ToString ();

				yield return new WaitForSeconds (1f);

				StartCoroutine (ScreenCoverFadeIn ());
				yield return new WaitForSeconds (1f);
				if (!isTutorial)
				{
					UpdateCurrentQuestionInProgressBar (isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
				}
				else
				{
					// Tutorial feedback: panel 0 after a correct answer, then panel 2 with the
					// looping demo timer; panel 1 after a wrong one. Each waits for a fresh submit
					// tap.
					objectTutorialResult [0].SetActive (true);
					tappedSubmit = false;
					yield return new WaitUntil (() => tappedSubmit);
					objectTutorialResult [0].SetActive (false);

					StartCoroutine (TutorialTimerDeplete ());

					objectTutorialResult [2].SetActive (true);
					tappedSubmit = false;
					yield return new WaitUntil (() => tappedSubmit);
					objectTutorialResult [2].SetActive (false);

				}

			}
			else
			{
				GetSoundManager ().PlaySoundEffect (losingSoundClip);

				userAnswer.correct = "0";
				ShowWrong ();
				yield return new WaitForSeconds (1f);

				StartCoroutine (ScreenCoverFadeIn ());
				yield return new WaitForSeconds (1f);
				if (!isTutorial)
				{
					UpdateCurrentQuestionInProgressBar (isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
				}
				else
				{
					objectTutorialResult [1].SetActive (true);
					tappedSubmit = false;
					yield return new WaitUntil (() => tappedSubmit);
					objectTutorialResult [1].SetActive (false);
				}
			}
			yield return null;

			if (!isTutorial)
			{
				userAnswer.question_id = _question.id;
				userAnswer.answer = userAnswerInput;
				// Only non-tutorial answers are stored.
				AddUserAnswerIntoList (userAnswer);

				// In accuracy mode a single wrong answer clears the score and ends the run.
				if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
				{
					ResetUserCorrectCount ();
					EndGame ();
				}
				else if (floatTimeLeft < 0)
				{
					EndGame ();
				}
				else
				{
					
					NextQuestion ();
				}
			}
			else
			{
				if (isAnswerCorrect)
				{
					// A correct tutorial answer starts the real game; a wrong one resets the step
					// index and reruns the tutorial question.
					StartGame ();
				}
				else
				{
					tutorialIndex = 0;
					ProceedToGameTutorial ();
				}
			}
		}
		else if (GameSetting.IsAdaptiveLearningMode ())
		{
			// Adaptive mode has no countdown; after a wrong answer it shows the correct time on
			// the answer panel for three seconds.
			StartCoroutine (ScreenCoverFadeIn ());
			
			if (isAnswerCorrect)
			{
				GetSoundManager ().PlaySoundEffect (winningSoundClip);
				IncreaseUserCorrectCount ();

				userAnswer.correct = "1";
				ShowCorrect ();
			}
			else
			{
				GetSoundManager ().PlaySoundEffect (losingSoundClip);
				userAnswer.correct = "0";
				
				ShowWrong ();

				yield return new WaitForSeconds (1.5f);

				panelAnswerDisplay.PlayCorrectPanelIn ();

				yield return new WaitForSeconds (0.01f);

				if (objectClockAnswerDisplay != null)
				{
					objectClockAnswerDisplay.ChangeTime (int.Parse (_question.option_hour), int.Parse (_question.option_minute), 0, false, false, string.Empty);
				}

				yield return new WaitForSeconds (3f);

				panelAnswerDisplay.PlayCorrectPanelOut ();

				yield return new WaitForSeconds (0.5f);

			}

			// Waits at least one frame and then until the adaptive feedback animation finishes
			// before reporting the answer.
			do
			{
				yield return null;
			} while (AdaptiveLearningManager.Instance.GetFeedbackController ().GetIsPlayingAnimation ());
			
			userAnswer.question_id = _question.id;
			userAnswer.answer = userAnswerInput;
			UpdateCurrentQuestionInProgressBar (isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
		}
	}

	/// <summary>
	/// Demo timer for the tutorial: drains 0.2 of the fill per second, so a cycle lasts 5 seconds,
	/// then refills and repeats.
	/// </summary>
	IEnumerator TutorialTimerDeplete ()
	{
		yield return null;
		while (true)
		{
			spriteTimerTutorial.fillAmount -= Time.deltaTime * 0.2f;
			if (spriteTimerTutorial.fillAmount < Mathf.Epsilon)
			{
				spriteTimerTutorial.fillAmount = 1f;
			}
			yield return null;
		}
	}

	

	/// <summary>
	/// Fades the cover from transparent to opaque; at rate 1.2 this takes about 0.83 seconds, and
	/// alpha is set to 1 after the loop because the last step exits before writing it.
	/// </summary>
	IEnumerator ScreenCoverFadeIn ()
	{
		StopCoroutine (ScreenCoverFadeOut ());

		yield return null;

		spriteScreenCover.gameObject.SetActive (true);
		Color tc = spriteScreenCover.color;

		for (float f = 0f; f < 1f; )
		{
			tc.a = f;
			spriteScreenCover.color = tc;
			yield return null;

			f += spriteScreenCoverOpacityAdjustRate * Time.deltaTime;
		}
		tc.a = 1f;
		spriteScreenCover.color = tc;
	}

	/// <summary>
	/// Fades the cover out at the same rate, then deactivates it so it is no longer shown.
	/// </summary>
	IEnumerator ScreenCoverFadeOut ()
	{
		StopCoroutine (ScreenCoverFadeIn ());

		yield return null;

		Color tc = spriteScreenCover.color;

		for (float f = 1f; f > 0f; )
		{
			tc.a = f;
			spriteScreenCover.color = tc;
			yield return null;

			f -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime;
		}
		spriteScreenCover.gameObject.SetActive (false);
	}

	#endregion

	#region Tutorial

	/// <summary>
	/// Hides every step panel, shows the one at tutorialIndex when in range, and advances the index
	/// only while the game status is TUTORIAL, otherwise resetting it to 0.
	/// </summary>
	public void GoToNextTutorialStep ()
	{
		for (int i = 0, iMax = tutorialStepObjectList.Count; i < iMax; ++i)
		{
			tutorialStepObjectList [i].SetActive (false);
		}


		if (tutorialIndex < tutorialStepObjectList.Count)
		{
			tutorialStepObjectList [tutorialIndex].SetActive (true);
		}

		if (GetCurrentGameStatus () == GameStatus.TUTORIAL)
			tutorialIndex++;
		else
			tutorialIndex = 0;
	}

	#endregion
}
