/*
 * Runs a telling-time minigame: the player reads a written time and drags one of several analog
 * clocks into a submit zone. Question data is parsed from JSON; normal mode takes questions by
 * index from a flat list, while adaptive mode groups them by difficulty and picks one from the
 * manager's current difficulty and index. Each question runs GameLoopAnswerInput, which sets up
 * the clocks and polls every frame until a released clock lies within the submit radius, then
 * calls SubmitAnswer; the submit overrides start GameResult, which animates the outcome, records
 * it and moves on. UI callbacks and LateUpdate share state with these coroutines through
 * isDragging, tappedSubmit, depleteTimeLimit and floatTimeLeft, and OnStart must run first to
 * record each drag clock's home position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class GameManager_TickTockV2 : GameManager_ZapZapMath
{
	//Question data from JSON
	private JsonResponse_P149 questionData;
	
	//UI
	public UILabel labelCurrentQuestion;
	/// <summary>
	/// Paired by index with listDragClock: the game loop hides listObjectClock[i] when
	/// listDragClock[i] lands, and the answer chosen is the one built for listObjectClock[i].
	/// </summary>
	public ObjectClock_TellingTime[] listObjectClock;
	public UIDragObject[] listDragClock;
	public ObjectClock_TellingTime objectClockSubmit;
	public Transform positionClockSubmit;
	public UITweener tweenerTray;
	public TweenScale tweenerQuestionBubble;
	public TweenRotation[] tweenerGear;
	public Animator animatorCharacter;
	public ParticleSystem[] listParticleCorrectSparks;
	/// <summary>
	/// True only while a non-tutorial question is waiting for input; LateUpdate drains
	/// floatTimeLeft only while it is set.
	/// </summary>
	private bool depleteTimeLimit;
	public UI2DSprite spriteTimer;
	public UI2DSprite spriteScreenCover;
	public GameObject[] objectTutorialResult;
	/// <summary>
	/// Advanced by GoToNextTutorialStep and set back to 0 when a tutorial answer is wrong.
	/// </summary>
	private int tutorialIndex = 0;
	public UI2DSprite spriteTimerTutorial;

	//UI Correct Answer Display
	public CorrectAnswerDisplay panelAnswerDisplay;
	public UILabel labelAnswerDisplay;
	public ObjectClock_TellingTime objectClockAnswerDisplay;
	
	//SFX
	public AudioClip clipTraySlideIn;
	public AudioClip clipDragClockStart;
	public AudioClip clipClockInsert;
	public AudioClip clipGearRotate;
	public AudioClip clipClockFallStart;
	public AudioClip clipClockFallEnd;
	
	//Pre-motion
	public GameObject objectPremotionHand;
	/// <summary>
	/// Counts seconds without a drag and is reset to zero only while a drag is in progress.
	/// </summary>
	private float floatIdleTimer;
	
	//Helper
	private bool tappedSubmit;
	/// <summary>
	/// While false, LateUpdate pulls every drag clock toward its home position and the game loop
	/// checks the submit zone.
	/// </summary>
	private bool isDragging;
	
	/// <summary>
	/// int.Parse throws on a non-numeric difficulty and Dictionary.Add throws on a repeated one.
	/// For example, groups "1" with 10 questions and "2" with 8 give the map {1:10, 2:8}.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P149>(jsonString);
		
		//Assign the total questions for each difficulty level
		if(GameSetting.IsAdaptiveLearningMode())
		{
			if (AdaptiveLearningManager.Instance.GetIsOnline())
			{
				AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
			}

            Dictionary<int, int> totalQuestionsForDifficulties = new Dictionary<int, int>();

            for (int i = 0, count = questionData.data.all_questions.Count; i < count; i++)
            {
                totalQuestionsForDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulties);
		}
	}

    /// <summary>
    /// Linear search by exact string match that returns the first matching group, or null when none
    /// matches; GetCurrentQuestion looks it up with the text of an int, so "1" matches while "01"
    /// would not.
    /// </summary>
    private List<ResponseQuestion_P149> GetQuestions(string difficulty)
    {
        for (int i = 0, count = questionData.data.all_questions.Count; i < count; i++)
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
	/// The tutorial always gets the fixed question below, and so does any mode that is neither
	/// normal nor adaptive. Otherwise the question comes from the dummy list or from the parsed
	/// data, picked by the base class's or the adaptive manager's index.
	/// </summary>
	protected ResponseQuestion_P149 GetCurrentQuestion()
	{
		if(GetCurrentGameStatus() != GameStatus.TUTORIAL)
		{
			if(!useDummyData)
			{
				if(GameSetting.IsNormalGameMode())
				{
					return questionData.data.questions[GetCurrentQuestionIndex()];
				}
				else if(GameSetting.IsAdaptiveLearningMode())
				{
                    int currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P149> questions = GetQuestions(currentDifficulty.ToString());
					int currentIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[currentIndex];
				}
			}
			else
			{
				return dummyQuestionList[GetCurrentQuestionIndex()];
			}
		}

		// GameResult builds the expected answer from option_hour and option_minute, not from
		// answer, so the empty answer does not matter; "6" and "0" give "6:00".
		return new ResponseQuestion_P149(){id = "0", difficulty = "1", question = "6:00 a.m.", option_hour = "6", option_minute = "0", answer = string.Empty};
	}
	
	/// <summary>
	/// Shows the screen cover at full so the first question can fade in, hides gears, hand hint and
	/// clocks, and records each drag clock's starting local position.
	/// </summary>
	protected override void OnStart()
	{
		spriteScreenCover.gameObject.SetActive(true);
		// Baseline for the timer fill: with 60 seconds, 15 seconds left gives a fill of 0.25.
		floatTimeLeftInit = floatTimeLeft;
		objectClockSubmit.gameObject.SetActive(false);
		tweenerTray.gameObject.SetActive(true);
		tweenerTray.ResetToBeginning();
		objectClockSubmit.gameObject.SetActive(false);
		tweenerQuestionBubble.gameObject.SetActive(true);
		tweenerQuestionBubble.ResetToBeginning();
		foreach(TweenRotation t in tweenerGear)
		{
			t.enabled = false;
		}
		if(objectPremotionHand != null)
		{
			objectPremotionHand.SetActive(false);
		}
		foreach(ObjectClock_TellingTime o in listObjectClock)
		{
			o.gameObject.SetActive(false);
		}
		foreach(UIDragObject d in listDragClock)
		{
			// LateUpdate and the game loop read this list by drag clock index, so it must be
			// filled before either runs.
			listDragClockPosInit.Add(d.transform.localPosition);
		}
		
		if(SingletonForScene<VoiceOverAssetBundleManager>.Instance != null)
		{
			SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
		}
	}
	
	/// <summary>
	/// In adaptive mode both a new and a replayed question restart the answer loop.
	/// </summary>
	protected override void SetUpGame()
	{
		if(GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.onQuestionInitialized = ProceedToPlayingGame;
			AdaptiveLearningManager.Instance.onQuestionReplayed = ProceedToPlayingGame;
		}
	}
	
	protected override void OnJsonDataDeserialized()
	{
		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
	}
	
	/// <summary>
	/// Each start of GameLoopAnswerInput handles exactly one question and ends in SubmitAnswer,
	/// which leads back here through RunSubmittingAnswer.
	/// </summary>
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
	/// GameResult reads userAnswerInput, which the game loop writes just before SubmitAnswer.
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
	
	/// <summary>
	/// Builds five identical 6:00 questions that differ only in id; they are used when useDummyData
	/// is set.
	/// </summary>
	protected override void GenerateDummyQuestions()
	{
		//Create the dummy questions
		for(int i = 0; i < 5; i++)
		{
			ResponseQuestion_P149 rq = new ResponseQuestion_P149();
			rq.id = i.ToString();
			rq.difficulty = "1";
			rq.question = "6 a.m.";
			rq.option_hour = "6";
			rq.option_minute = "0";
			rq.answer = string.Empty;
			dummyQuestionList.Add(rq);
			Debug.Log((i+1).ToString() + ": " + rq.question + " | " + rq.answer);
		}
	}

    private List<ResponseQuestion_P149> dummyQuestionList = new List<ResponseQuestion_P149>();
    private List<Vector3> listDragClockPosInit = new List<Vector3>();
    /// <summary>
    /// Lerp factor per second on unscaled time: at 16 and a 1/60 s frame, each frame closes about
    /// 27% of the remaining gap, even while timeScale is 0.
    /// </summary>
    public float floatDragClockReturnRate = 16f;
    /// <summary>
    /// Compared with the distance between the local positions of a drag clock and the submit
    /// marker.
    /// </summary>
    public float positionClockSubmitRadius = 200f;
    /// <summary>
    /// x is the slowest and y the fastest spin in degrees per second, used only at difficulty 5.
    /// </summary>
    public Vector2 floatMinAndMaxClockRotationRate = new Vector2(20f, 120f);
    /// <summary>
    /// One spin rate per drag clock, cleared each question and left empty unless the difficulty is
    /// 5.
    /// </summary>
    private List<float> floatCurrentClockRotationRate = new List<float>();
    public float floatTimeLeft = 60f; //Game will end when depleted
    /// <summary>
    /// Set from floatTimeLeft in OnStart and used as the denominator of the timer fill.
    /// </summary>
    private float floatTimeLeftInit = 1f;
    /// <summary>
    /// Alpha change per second for the screen cover; at 1.2 a full fade takes about 0.83 s.
    /// </summary>
    public float spriteScreenCoverOpacityAdjustRate = 1.2f;
    /// <summary>
    /// Tutorial panels shown one at a time, each waiting for a tap, before the first tutorial
    /// question can be answered.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
	
	// User input
	private string userAnswerInput = string.Empty;
	
	/// <summary>
	/// Runs after the coroutines each frame: drains the timer on scaled time while a question
	/// waits, and pulls every released clock back home.
	/// </summary>
	private void LateUpdate()
	{
		if(depleteTimeLimit)
		{
			floatTimeLeft = floatTimeLeft - Time.deltaTime;
			// With a 60 s start and 12 s left the fill is 0.2, below 0.25, so the warning tween is
			// turned on; above the mark it is reset and turned off each frame.
			spriteTimer.fillAmount = floatTimeLeft/floatTimeLeftInit;
			
			//Start warning animation
			if(spriteTimer.fillAmount < 0.25f)
			{
				UITweener t = spriteTimer.GetComponent<UITweener>();
				if(t != null)
				{
					t.enabled = true;
				}
			}
			else
			{
				UITweener t = spriteTimer.GetComponent<UITweener>();
				if(t != null)
				{
					t.ResetToBeginning();
					t.enabled = false;
				}
			}
		}
		// Because this pull runs every frame the drag is off, a clock released outside the zone
		// drifts back home, while one released inside the radius is caught by the game loop's
		// distance check.
		if(!isDragging)
		{
			if(listDragClock.Length > 0)
			{
				for(int i = 0; i < listDragClock.Length; i++)
				{
					listDragClock[i].transform.localPosition = Vector3.Lerp(listDragClock[i].transform.localPosition, listDragClockPosInit[i], floatDragClockReturnRate * Time.unscaledDeltaTime);
				}
			}
		}
	}
	
	/// <summary>
	/// Pauses the homing, the submit zone check and the idle hint timer.
	/// </summary>
	public void DragClockOn()
	{
		isDragging = true;
		GetSoundManager().PlaySoundEffect(clipDragClockStart, 1f);
	}
	
	public void DragClockOff()
	{
		isDragging = false;
		//Playing sound will be handled in the next coroutine
	}
	
	/// <summary>
	/// Only sets the flag; answers are submitted by landing a clock, and the flag is read by the
	/// tutorial waits.
	/// </summary>
	public void TapButtonSubmit()
	{
		tappedSubmit = true;
	}
	
	//Main Game Action!
	IEnumerator GameLoopAnswerInput(bool isTutorial = false)
	{
		// Sets up one question, shows it, then polls each frame for a released clock inside the
		// submit zone, stores its time and calls SubmitAnswer.
		ResponseQuestion_P149 _question = GetCurrentQuestion();
		
		Debug.Log("Question: " + _question.question);
		Debug.Log("Hour: " + _question.option_hour);
		Debug.Log("Minute: " + _question.option_minute);
		Debug.Log("Answer: " + _question.answer);

        // Difficulty comes from the adaptive manager, in normal mode from the player. It drives distractor
        // minutes, clock rotation and the hint timing.
        int difficulty = GetPlayingDifficultyLevel();
		
		//Set up next question
		int correctClock = Random.Range(0, listObjectClock.Length);
		//Hour is 12-hour format (1-12), Minute is 5 minute interval
		int hourCorrect = int.Parse(_question.option_hour);
		// Both values go through int.Parse, which throws on non-numeric text.
		int minuteCorrect = int.Parse(_question.option_minute);
		
		isDragging = false;
		// The question text goes through localization before it is shown.
		labelCurrentQuestion.text = GameSetting.GetLocalizedString(_question.question);

        if (GameSetting.IsAdaptiveLearningMode() && labelAnswerDisplay != null)
        {
            labelAnswerDisplay.text = labelCurrentQuestion.text;
        }
		
		List<string> listSelectableAnswers = new List<string>();
		// -1 means no clock chosen yet; the polling loop exits once this holds a clock index.
		int selectedClock = -1;
		
		//Reset gears that might be moving
		foreach(TweenRotation t in tweenerGear)
		{
			t.enabled = false;
		}

		// Clears the fail pose left by a previous wrong answer.
		objectClockSubmit.GetComponentInParent<Animator>().SetBool("fail", false);
		objectClockSubmit.gameObject.SetActive(false);
		floatCurrentClockRotationRate.Clear();
		
		// Puts each drag clock back home at once. Above difficulty 3 it gets a random tilt, and at
		// 5 also a spin: difficulty 4 only tilts, while 5 tilts and spins at 20 to 120 degrees per
		// second in either direction.
		for(int i = 0; i < listDragClock.Length; i++)
		{
			listDragClock[i].transform.localPosition = listDragClockPosInit[i];

			if (difficulty > 3)
			{
				listDragClock[i].transform.localRotation = Quaternion.Euler(Vector3.forward * Random.Range(0f, 360f));

				if (difficulty == 5)
				{
					// The integer Random.Range excludes its upper bound, so 0 and 1 are equally
					// likely and choose the spin direction.
					switch (Random.Range(0, 2))
					{
						case 0:	floatCurrentClockRotationRate.Add(Random.Range(floatMinAndMaxClockRotationRate.x, floatMinAndMaxClockRotationRate.y)); break;
						case 1:	floatCurrentClockRotationRate.Add(Random.Range(floatMinAndMaxClockRotationRate.x, floatMinAndMaxClockRotationRate.y) * -1f); break;
					}
				}
			}
			else
			{
				listDragClock[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
			}
		}
		
		//Spawn clocks
		for(int i = 0; i < listObjectClock.Length; i++)
		{
			// correctClock can be any index, so the right time lands on a random clock.
			listObjectClock[i].gameObject.SetActive(true);
			
			int tempHour = 0;
			int tempMinute = 0;
			
			//Slot for correct answer
			if(i == correctClock)
			{
				tempHour = hourCorrect;
				tempMinute = minuteCorrect;
			}
			else
			{
				//Make sure there are no dupes
				do
				{
					// Random.Range(0, 12) gives 0 to 11, so the hour is 1 to 12.
					tempHour = Random.Range(0, 12) + 1;
					if(difficulty > 2)
					{
						tempMinute = Random.Range(0, 12) * 5;
					}
					else if(difficulty > 1)
					{
						tempMinute = Random.Range(0, 2) * 30;
					}
					else
					{
						tempMinute = 0;
					}
				} while(tempHour == hourCorrect && tempMinute == minuteCorrect);
			}
			
			//Set up and bind data to UI clock
			listObjectClock[i].ChangeTime(tempHour, tempMinute);
			
			// Same "H:MM" format that GameResult builds for the expected answer: hour 7 and minute
			// 5 give "7:05".
			listSelectableAnswers.Add(tempHour.ToString() + ":" + tempMinute.ToString("00"));
		}

		//Set up answer display data
        if (GameSetting.IsAdaptiveLearningMode() && objectClockAnswerDisplay != null)
		{
			objectClockAnswerDisplay.ChangeTime(hourCorrect, minuteCorrect);
		}

		// The fade runs alongside this coroutine while the tray sound plays and the one-second
		// wait passes.
		StartCoroutine(ScreenCoverFadeOut());

		animatorCharacter.Play("GeneralIdle 01");
        GetSoundManager().PlaySoundEffect(clipTraySlideIn, 1f);
		yield return new WaitForSeconds(1f);
		
		//Start animation
		tweenerTray.PlayForward();
		tweenerQuestionBubble.PlayForward();
		// Discards taps made before this question so they cannot skip a tutorial step.
		tappedSubmit = false;
		
		// The tutorial shows each step until a tap and never starts the timer; normal play starts
		// draining at once.
		if(isTutorial)
		{
			for (int i = 0; i < tutorialStepObjectList.Count; i++)
			{
				tappedSubmit = false;
				tutorialStepObjectList[i].SetActive(true);
				while(!tappedSubmit)
				{
					yield return null;
				}
				tutorialStepObjectList[i].SetActive(false);
			}
		}
		else
		{
			depleteTimeLimit = true;
		}
		
		//For Adaptive Learning Mode only
		if(GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}
		
		// Polls once per frame. Only normal mode ends the game on timeout here; adaptive mode
		// waits with no limit.
		while(true)
		{
			//Exit if there is no time left
			if(floatTimeLeft < 0f && GameSetting.IsNormalGameMode())
			{
				EndGame();
				yield break;
			}
			
			//Check if any clock settled inside your submit zone
			if(listDragClock.Length > 0)
			{
				// A clock is only tested after release, and the first one inside the radius wins.
				// The break also skips spinning the later clocks for that frame.
				for(int i = 0; i < listDragClock.Length; i++)
				{
					if(!isDragging)
					{
						float distance = Vector3.Distance(listDragClock[i].transform.localPosition, positionClockSubmit.localPosition);
						if(distance <= positionClockSubmitRadius)
						{
							Debug.Log(distance.ToString("f2") + " < " + positionClockSubmitRadius.ToString("f2") + " (" + listObjectClock[i].name + ")");
                            // Hides the display clock that matches the dropped drag clock.
                            listObjectClock[i].gameObject.SetActive(false);
                            selectedClock = i;
							break;
						}
					}
					if(i < floatCurrentClockRotationRate.Count)
					{
						listDragClock[i].transform.Rotate(Vector3.forward * floatCurrentClockRotationRate[i] * Time.deltaTime);
					}
				}
			}
			
			if(selectedClock > -1)
			{
				break;
			}

			if(objectPremotionHand != null)
			{
				if(!isDragging)
				{
					floatIdleTimer += Time.deltaTime;
				}
				else
				{
					floatIdleTimer = 0f;
				}
				
				// At difficulty 1 the hand hint shows after 5 idle seconds, otherwise after 10: 7
				// idle seconds shows it at difficulty 1 but not at 2.
				objectPremotionHand.SetActive((difficulty == 1 && floatIdleTimer > 5f) || floatIdleTimer > 10f);
			}
			
			yield return null;
		}

		if(objectPremotionHand != null)
		{
			objectPremotionHand.SetActive(false);
		}
		
		//Clock settle animation
		GetSoundManager().PlaySoundEffect(clipClockInsert, 1f);
		isDragging = false;
		// Stops the timer so the result animation does not use up play time.
		depleteTimeLimit = false;
		
		//Save selected answer
		userAnswerInput = listSelectableAnswers[selectedClock];
		
		//Stop animation
		tweenerTray.PlayReverse();
		tweenerQuestionBubble.PlayReverse();
		
		//Game result
		SubmitAnswer();
	}
	
	/// <summary>
	/// Compares the stored "H:MM" text with the expected time, animates the submit clock and gears,
	/// then in normal mode records the answer and either ends the game, moves to the next question
	/// or repeats the tutorial; in adaptive mode it shows feedback and reports progress.
	/// </summary>
	IEnumerator GameResult(bool isTutorial = false)
	{
		//Result evaluation
		JsonAnswer userAnswer = new JsonAnswer();
		ResponseQuestion_P149 _question = GetCurrentQuestion();
		// Pads the minute to two digits: "6" and "0" give "6:00".
		string finalAnswer = _question.option_hour + ":" + int.Parse(_question.option_minute).ToString("00");
		string[] userAnswerSplit = userAnswerInput.Split(':');
		bool isAnswerCorrect = (userAnswerInput == finalAnswer);
		
		Debug.Log(userAnswerInput + " = " + finalAnswer + " ?  " + isAnswerCorrect);
		objectClockSubmit.gameObject.SetActive(true);
		objectClockSubmit.GetComponent<TweenPosition>().ResetToBeginning();
		objectClockSubmit.GetComponent<TweenPosition>().PlayForward();
		// Splits "H:MM" back into numbers to show the chosen time on the submit clock.
		objectClockSubmit.ChangeTime(int.Parse(userAnswerSplit[0]), int.Parse(userAnswerSplit[1]));
		
		yield return new WaitForSeconds(0.6f);
		
		// A correct answer spins, pauses and restarts the gears over 1.7 s; a wrong one plays the
		// fail pose and waits 2.4 s.
		if(isAnswerCorrect)
		{
			//Raise gears
			yield return new WaitForSeconds(0.1f);
			GetSoundManager().PlaySoundEffect(clipGearRotate, 1f);
			foreach(TweenRotation t in tweenerGear)
			{
				t.enabled = true;
			}
			
			//Play Particle
			foreach(ParticleSystem p in listParticleCorrectSparks)
			{
				p.Play();
			}

			//Dampen gear
			yield return new WaitForSeconds(0.1f);
			foreach(TweenRotation t in tweenerGear)
			{
				t.enabled = false;
			}
			yield return new WaitForSeconds(0.7f);
			animatorCharacter.Play("GeneralWin");
			
			//Revive gear
			foreach(TweenRotation t in tweenerGear)
			{
				t.enabled = true;
			}
			yield return new WaitForSeconds(0.8f);
		}
		else
		{
			//Lower gears
			GetSoundManager().PlaySoundEffect(clipClockFallStart, 1f);
			objectClockSubmit.GetComponentInParent<Animator>().SetBool("fail", true);
			yield return new WaitForSeconds(0.4f);
			animatorCharacter.Play("GeneralLose");
            yield return new WaitForSeconds(2f);
			GetSoundManager().PlaySoundEffect(clipClockFallEnd, 1f);
		}

        
		if(GameSetting.IsNormalGameMode())
        {
            //Play sound depending on the status
            if (isAnswerCorrect)
            {
                GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

                //Do not count this as correct if it is only tutorial
                if (!isTutorial)
                {
                    // Tutorial answers never raise the correct count.
                    IncreaseUserCorrectCount();
                }
                userAnswer.correct = "1";

                ShowCorrect();
                // The score shown is 1000 per correct answer: 3 correct shows 3000.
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
                    // A tutorial success shows result panel 0, then panel 2 with the demo timer,
                    // each waiting for a tap; a failure shows panel 1.
                    objectTutorialResult[0].SetActive(true);
                    tappedSubmit = false;
                    yield return new WaitUntil(() => tappedSubmit);
                    objectTutorialResult[0].SetActive(false);
                    StartCoroutine(TutorialTimerDeplete());
                    objectTutorialResult[2].SetActive(true);
                    tappedSubmit = false;
                    yield return new WaitUntil(() => tappedSubmit);
                    objectTutorialResult[2].SetActive(false);
                }
            }
            else
            {
                GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);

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
                    yield return new WaitUntil(() => tappedSubmit);
                    objectTutorialResult[1].SetActive(false);
                }
            }

            yield return null;

            // Only real questions are recorded; accuracy mode ends on the first wrong answer, and
            // other modes go on unless the timer is already below zero.
            if (!isTutorial)
            {
                //Flow decider
                userAnswer.question_id = _question.id;
                userAnswer.answer = userAnswerInput;
                AddUserAnswerIntoList(userAnswer);

                // In accuracy mode, a single wrong answer resets the correct count and ends the game.
                if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
                {
                    ResetUserCorrectCount();
                    EndGame();
                }
                else
                {
                    if (floatTimeLeft < 0f)
                    {
                        EndGame();
                    }
                    else
                    {
                        NextQuestion();
                    }
                }
            }
            else
            {
                // A correct tutorial answer starts the real game; a wrong one reruns the tutorial
                // from its first step.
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
        else if(GameSetting.IsAdaptiveLearningMode())
        {
            // Adaptive mode fades the cover at once; a wrong answer also shows the correct time in
            // the answer panel for 3 s.
            StartCoroutine(ScreenCoverFadeIn());

            if (isAnswerCorrect)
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
				
				yield return new WaitForSeconds(1.5f);

                panelAnswerDisplay.PlayCorrectPanelIn();

				yield return new WaitForSeconds(0.01f);

				if(objectClockAnswerDisplay != null)
				{
					objectClockAnswerDisplay.ChangeTime(int.Parse(_question.option_hour), int.Parse(_question.option_minute));
				}

                //Wait for player to read the correct answer
                yield return new WaitForSeconds(3f);

                panelAnswerDisplay.PlayCorrectPanelOut();

				yield return new WaitForSeconds(0.5f);
            }
			
			//Wait for the feedback system to finish
			do
			{
				// The do-while waits at least one frame before checking the feedback animation.
				yield return null;
			}
			while(AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
			
			//Track progress regardless
            userAnswer.question_id = _question.id;
            userAnswer.answer = userAnswerInput;
			// Progress is reported for both correct and wrong answers.
			UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
        }
	}
	
	/// <summary>
	/// Drains the tutorial timer by 0.2 per second, so each cycle lasts 5 s, then refills it and
	/// repeats without end.
	/// </summary>
	IEnumerator TutorialTimerDeplete()
	{
		yield return null;

		while(true)
		{
			spriteTimerTutorial.fillAmount -= Time.deltaTime * 0.2f;
			if(spriteTimerTutorial.fillAmount < Mathf.Epsilon)
			{
				spriteTimerTutorial.fillAmount = 1f;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Raises the cover's alpha from 0 by rate times deltaTime each frame, then sets it to exactly
	/// 1, because the loop stops just short of 1.
	/// </summary>
	IEnumerator ScreenCoverFadeIn()
	{
        StopCoroutine(ScreenCoverFadeOut());

        yield return null;

		spriteScreenCover.gameObject.SetActive(true);
		Color tc = spriteScreenCover.color;
		for(float i = 0f; i < 1f; i += spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
		{
			tc.a = i;
			spriteScreenCover.color = tc;
			yield return null;
		}
		tc.a = 1f;
		spriteScreenCover.color = tc;
	}
	
	/// <summary>
	/// Lowers alpha from 1 the same way and then hides the cover, so it no longer covers the scene.
	/// </summary>
	IEnumerator ScreenCoverFadeOut()
	{
        StopCoroutine(ScreenCoverFadeIn());

        yield return null;

        spriteScreenCover.gameObject.SetActive(true);
        Color tc = spriteScreenCover.color;
		for(float i = 1f; i > 0f; i -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
		{
			tc.a = i;
			spriteScreenCover.color = tc;
			yield return null;
		}
		spriteScreenCover.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Hides every step, shows the one at tutorialIndex if it is in range, then moves the index on
	/// during the tutorial or resets it otherwise. For example, index 0 in the tutorial shows step
	/// 0 and becomes 1.
	/// </summary>
	public void GoToNextTutorialStep()
	{
		foreach(GameObject o in tutorialStepObjectList)
		{
			o.SetActive(false);
		}
		if(tutorialIndex < tutorialStepObjectList.Count)
		{
			tutorialStepObjectList[tutorialIndex].SetActive(true);
		}
		
		if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
		{
			tutorialIndex++;
		}
		else
		{
			tutorialIndex = 0;
		}
	}
	
	//-----JSON-----
	
    public class JsonResponse_P149 : JsonResponse
    {
        public JsonResponse_P149()
        {
        }
        /// <summary>
        /// Root payload read by both modes.
        /// </summary>
        public ResponseData_P149 data { get; set; }
    }

    public class ResponseData_P149 : ResponseData
    {
        public ResponseData_P149()
        {
        }
		/// <summary>
		/// Flat list used by normal mode, indexed by the current question number.
		/// </summary>
		public List<ResponseQuestion_P149> questions { get; set; }
        /// <summary>
        /// Questions grouped by difficulty, used by adaptive mode.
        /// </summary>
        public List<ResponseData_P149_Question> all_questions { get; set; }
    }

    public class ResponseData_P149_Question
    {
        public ResponseData_P149_Question()
        {
        }
        /// <summary>
        /// Kept as text: parsed with int.Parse for the count map and matched as a string in
        /// GetQuestions.
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P149> questions { get; set; }
    }

    public class ResponseQuestion_P149 : ResponseQuestion
    {
        /// <summary>
        /// Text that the game parses with int.Parse into the correct hour and minute.
        /// </summary>
        public string option_hour = string.Empty;
        public string option_minute = string.Empty;
    }
}
