/*
 * Runs a time-telling minigame. Five questions come either from a server request or, in a debug
 * build with the dummy flag set, from local random generation, and a fixed sixth question is added
 * for the tutorial. Control passes from Start either through GETQuestion, ConvertedReturnGETJSON
 * and OnStoryPanelAfterGetQuestion, or straight into GameSetup, which fills the parallel question
 * lists and shows the tutorial prompt. TutorialYes and TutorialNo start the GameRun coroutine,
 * which reads tap flags set by the public Tap handlers and animates each result;
 * StartCalculateResult then scores, posts and shows the result page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

public class GameManager_TellingTime : MonoBehaviour
{
	//DEBUG
	public bool useDummyQuestion = false;
	/// <summary>
	/// In a debug build a non-empty value replaces the player's stored difficulty, both for the
	/// dummy generator, which parses it as an int, and for the server request.
	/// </summary>
	public string overrideDifficulty = string.Empty;

	//QUESTION
	public JsonResponseP235 sQuestions = null;
	/// <summary>
	/// Holds one record per scored question; tutorial rounds never add to it, and the list is
	/// posted unchanged as the answers field.
	/// </summary>
	private List<AnswerP235> listUserAnswer = new List<AnswerP235>();
	/// <summary>
	/// The four lists are parallel, so index i in each describes the same question. Times are
	/// "h:mm" strings that GameRun splits on ':'. Indices 0-4 hold the generated or server
	/// questions and index 5 holds the fixed tutorial question.
	/// </summary>
	private List<string> listQuestionTime = new List<string>();
	private List<string> listQuestionIncrement = new List<string>();
	private List<string> listQuestionZone = new List<string>();
	private List<string> listAnswer = new List<string>();
	/// <summary>
	/// A value from 1 to 5 that picks the question format in both GenerateQuestion and GameRun. It
	/// comes from PlayerPrefs or the override in dummy mode, otherwise from the server status.
	/// </summary>
	public int currentDifficulty = 0;
	/// <summary>
	/// 1-based while a question is shown: GameRun reads list index currentQuestion - 1 and leaves
	/// its loop once this reaches 5.
	/// </summary>
	private int currentQuestion = 0;
	private string stringStoryText = "Hey Mathling, help us pick the correct time to travel to.";
	/// <summary>
	/// Seconds left for the speed bonus. It drops by frame time only while GameRun waits for a
	/// choice, and the remainder is passed to the result calculation.
	/// </summary>
	private float timeBonus = 240f;

	//VISUAL
	public ObjectClock_TellingTime[] objectClock;
	public UI2DSprite spriteScreenCover = null;
	public UI2DSprite[] spriteShipStripe = null;
	public ParticleSystem particleSystemCorrect = null;
	public TweenAlpha spriteScreenFlash = null;
	public TweenAlpha spriteCrackCenter = null;
	public TweenAlpha[] spriteCrackFragment = null;
	/// <summary>
	/// Alpha change per second for the correct-answer cover fade. The fade-in uses this rate and
	/// the fade-out uses twice it, so 0.6 gives about 1.67 s in and 0.83 s out.
	/// </summary>
	public float spriteScreenCoverOpacityAdjustRate = 0.6f;
	public float lengthAnimationIncorrectAnswer = 1.5f;
	public GameObject objectButtonSubmit = null;
	/// <summary>
	/// Resting position, captured in Start. Update moves the button between this point and this
	/// point plus objectButtonSubmitShowMoveAddPos.
	/// </summary>
	private Vector3 objectButtonInitialPosition;
	/// <summary>
	/// Local units per second. It also sets the snap distance in Update at 1% of its value, which
	/// is 30 units at 3000.
	/// </summary>
	public float objectButtonSubmitMoveSpeed = 3000f;
	public UI2DSprite spriteClockGlow = null;
	public Vector3 objectButtonSubmitShowMoveAddPos = Vector3.up * 300f;
	/// <summary>
	/// Needs at least seven labels. With an am/pm zone, indices 0-4 show hour tens, hour ones,
	/// colon, minute tens and minute ones, and 5-6 show the zone letters. Without a zone the same
	/// digits shift to indices 1-5.
	/// </summary>
	public UILabel[] labelQuestionChar = null;
	public UILabel labelQuestionIncrement = null;
	public UILabel labelStoryText = null;

	//TUTORIAL
	private bool isPlayingTutorial = false;
	/// <summary>
	/// GameRun uses index 0 for the first prompt, 1 for the submit prompt, 2 after a correct
	/// tutorial answer and 3 after a wrong one.
	/// </summary>
	public GameObject[] objectTutorialStep = null;

	//AUDIO
	public AudioSource audioSourceBGM;
	public AudioSource audioSourceSFX;
	public AudioClip clipPickClock;
	public AudioClip clipTeleportation;
	public AudioClip clipShatter;
	public AudioClip clipResultRight;
	public AudioClip clipResultWrong;

	//PANEL
	public GameObject panelLoading = null;
	public GameObject panelTutorial = null;
	public GameObject panelGeneralUI = null;
	public ProgressBar panelProgressBar = null;
	/// <summary>
	/// Index 0 is shown for a correct answer and index 1 for a wrong one.
	/// </summary>
	public GameObject[] panelFeedback = null;
	public ResultPageScript panelResult = null;

	//SCORE
	public UILabel labelPlayerScore = null;
	public UILabel labelWorldRecord = null;
	/// <summary>
	/// Counts correct non-tutorial answers; Update shows it multiplied by 1000.
	/// </summary>
	private int playerScore = 0;
	public String[] listUserRankNames = new string[] { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };

	//BUTTON
	private bool showSubmitButton = false;
	/// <summary>
	/// Set by the public Tap handlers and read by GameRun, which clears each flag on the frame it
	/// acts on it, so one tap is handled only once.
	/// </summary>
	private bool tappedSubmit = false;
	private bool tappedClock1 = false;
	private bool tappedClock2 = false;
	private bool tappedClock3 = false;
	private bool tappedClock4 = false;

	//INITIAL
	private const string gameTitle = "Time's Up";
	private const string gameID = "46";
	private const string planetID = "235";

	//Initialize
	void Start()
	{
		panelLoading.SetActive(true);
		panelTutorial.SetActive(false);
		particleSystemCorrect.gameObject.SetActive(false);
		spriteClockGlow.gameObject.SetActive(false);
		foreach(UILabel questionCharLabel in labelQuestionChar)
		{
			questionCharLabel.text = "-";
		}
		labelQuestionIncrement.text = string.Empty;
		// Captured before Update first runs, because Update moves the button relative to this
		// position.
		objectButtonInitialPosition = objectButtonSubmit.transform.localPosition;

		// The local generator is used only in a debug build with the dummy flag. Its difficulty
		// comes from the stored "playerSelectedDiff" unless overridden, and int.Parse throws if
		// the chosen string is not a number. The other path reaches GameSetup through the request
		// callback.
		if(Debug.isDebugBuild && useDummyQuestion)
		{
			string tempDifficulty = PlayerPrefs.GetString("playerSelectedDiff");
			if(Debug.isDebugBuild && overrideDifficulty != string.Empty)
			{
				tempDifficulty = overrideDifficulty;
			}
			currentDifficulty = int.Parse(tempDifficulty);
			StartCoroutine(GameSetup());
		}
		else
		{
			GETQuestion();
		}
	}

	//Start
	IEnumerator GameSetup()
	{
		// Waits one frame before filling the lists and showing the tutorial panel.
		yield return null;

		labelStoryText.text = GameSetting.GetLocalizedString(stringStoryText);
		// Adds to the question lists without clearing them, so this setup is meant to run once per
		// scene.
		GenerateQuestion();
		panelLoading.SetActive(false);
		// The buttons on this panel call TutorialYes or TutorialNo, and either one starts GameRun.
		panelTutorial.SetActive(true);
		audioSourceBGM.Play();
	}

	//Generate questions
	void GenerateQuestion() 
	{
		//Define holder variables
		string questionTime = string.Empty;
		string questionIncrement = string.Empty;
		string questionZone = string.Empty;
		string answer = string.Empty;

		// Builds five random questions. In each one, the start hour plus the split increment gives
		// the answer, minutes of 60 or more are carried into the hour, and the hour is folded back
		// into range.
		if(Debug.isDebugBuild && useDummyQuestion)
		{
			Debug.Log("Generating questions for offline use...");
			for (int j = 0; j < 5; j++)
			{
				bool use24 = false;
				int hour = 0;
				int minute = 0;
				int hourIncrement = 0;
				int minuteIncrement = 0;
				int answerHour = 0;
				int answerMinute = 0;
				questionZone = string.Empty;

				//Classify question types by difficulties
				switch(currentDifficulty)
				{
					// Range with int arguments excludes the upper bound, so this case gives hours
					// 1-12, a start on the hour, increments of 1-59 minutes and a random am or pm
					// zone.
					case 1:
						hour = UnityEngine.Random.Range(1, 13);
						minuteIncrement = UnityEngine.Random.Range(1, 60);
						//12-Hour Digital am/pm
						switch (UnityEngine.Random.Range(0, 2))
						{
							case 0:
								questionZone = "am";
								break;
							case 1:
								questionZone = "pm";
								break;
						}
						break;
					// Hours 1-24, start minute 0 or 30, and increments of 1-119 minutes, which the
					// block below splits into hours and minutes.
					case 2:
						hour = UnityEngine.Random.Range(1, 25);
						minute = UnityEngine.Random.Range(0, 2) * 30;
						minuteIncrement = UnityEngine.Random.Range(1, 120);
						//24-Hour Digital
						break;
					case 3:
						hour = UnityEngine.Random.Range(1, 13);
						minuteIncrement = UnityEngine.Random.Range(1, 60);
						//12-Hour Analog
						break;
					case 4:
						hour = UnityEngine.Random.Range(1, 25);
						minute = UnityEngine.Random.Range(0, 2) * 30;
						minuteIncrement = UnityEngine.Random.Range(1, 120);
						//24-Hour Analog
						break;
					// Same hour range and am/pm pick as case 1, but with a random start minute and
					// increments of 1-59.
					case 5:
						hour = UnityEngine.Random.Range(1, 13);
						minute = UnityEngine.Random.Range(0, 120);
						minuteIncrement = UnityEngine.Random.Range(1, 60);
						//Mixed
						switch (UnityEngine.Random.Range(0, 2))
						{
							case 0:
								questionZone = "am";
								break;
							case 1:
								questionZone = "pm";
								break;
						}
						break;
				}
				//Convert minuteIncrement to hourIncrement and minuteIncrement if total minute increment exceeds 60
				if (minuteIncrement >= 60)
				{
					// Example: an increment of 95 becomes 1 hour and 35 minutes.
					hourIncrement = minuteIncrement / 60;
					minuteIncrement = minuteIncrement % 60;
				}
				// Traced for case 2 with a start of 10:30 and an increment of 95: answerHour is 11
				// and answerMinute is 65. The carry makes that 12:05. While use24 is false, as
				// this loop leaves it, hours above 12 are reduced by 12.
				answerHour = hour + hourIncrement;
				answerMinute = minute + minuteIncrement;
				while(answerMinute >= 60)
				{
					answerMinute -= 60;
					answerHour++;
				}
				//Get rid of extra hours if answerHour exceeds 12 or 24
				while (answerHour > 12 && !use24)
				{
					answerHour -= 12;
				}
				while (answerHour > 24 && use24)
				{
					answerHour -= 24;
				}

				// Hours are unpadded and minutes use two digits, giving strings such as "9:05" or
				// "1:35" that GameRun splits on ':'.
				questionTime = hour.ToString() + ":" + minute.ToString("d2");
				questionIncrement = hourIncrement.ToString() + ":" + minuteIncrement.ToString("d2");
				answer = answerHour.ToString() + ":" + answerMinute.ToString("d2");

				listQuestionTime.Add(questionTime);
				listQuestionIncrement.Add(questionIncrement);
				listQuestionZone.Add(questionZone);
				listAnswer.Add(answer);

				Debug.Log((j + 1).ToString() + ": " + questionTime + " | " + questionIncrement + " | " + questionZone + " | " + answer);
			}
		}
		else
		{
			Debug.Log("Using online-generated questions...");
			for(int i = 0; i < 5; i++)
			{
				// Reads entries 0-4, so the response needs at least five questions.
				// question_object_1 fills the increment list and question_object_2 fills the zone
				// list.
				questionTime = sQuestions.data.questions[i].question;
				questionIncrement = sQuestions.data.questions[i].question_object_1;
				questionZone = sQuestions.data.questions[i].question_object_2;
				answer = sQuestions.data.questions[i].answer;

				listQuestionTime.Add(questionTime);
				listQuestionIncrement.Add(questionIncrement);
				listQuestionZone.Add(questionZone);
				listAnswer.Add(answer);

				Debug.Log((i + 1).ToString() + ": " + questionTime + " | " + questionIncrement + " | " + questionZone + " | " + answer);
			}
		}

		//Add final hardcoded question
		questionTime = "12:00";
		// This entry sits at index 5, which GameRun reads in the tutorial because it forces
		// currentQuestion to 6 there.
		questionIncrement = "00:30";
		questionZone = "pm";
		answer = "12:30";

		listQuestionTime.Add(questionTime);
		listQuestionIncrement.Add(questionIncrement);
		listQuestionZone.Add(questionZone);
		listAnswer.Add(answer);
	}

	//Update
	void Update()
	{
		// The score label refreshes every frame, so it follows playerScore without being told.
		labelPlayerScore.text = (playerScore * 1000).ToString();

		//Submit button movement
		Vector3 finalButtonPosition = Vector3.zero;
		if (showSubmitButton)
		{
			finalButtonPosition = objectButtonInitialPosition + objectButtonSubmitShowMoveAddPos;
		}
		else
		{
			finalButtonPosition = objectButtonInitialPosition;
		}

		// Within 1% of the speed from the target, the button snaps into place. Otherwise it moves
		// toward the target by speed times frame time.
		if (Vector3.Distance(finalButtonPosition, objectButtonSubmit.transform.localPosition) < objectButtonSubmitMoveSpeed * 0.01f)
		{
			objectButtonSubmit.transform.localPosition = finalButtonPosition;
		}
		else
		{
			objectButtonSubmit.transform.localPosition = objectButtonSubmit.transform.localPosition + (finalButtonPosition - objectButtonSubmit.transform.localPosition).normalized * objectButtonSubmitMoveSpeed * Time.deltaTime;
		}

	}

	void PlaySound(AudioClip clip)
	{
		// Does nothing if the SFX source or the clip is unassigned.
		if(audioSourceSFX != null && clip != null)
		{
			audioSourceSFX.PlayOneShot(clip);
		}
	}

	//Results: Correct animation
	IEnumerator ResultCorrectAnimation()
	{
		// GameRun starts this without waiting for it and runs its own timers alongside. The
		// sequence is: spin the clocks, wait 0.5 s, fade the cover in, reset the clocks while they
		// are hidden, wait 0.3 s, then fade out.
		yield return null;

		particleSystemCorrect.gameObject.SetActive(true);
		particleSystemCorrect.Play();
		foreach (ObjectClock_TellingTime oc in objectClock)
		{
			oc.spinClock = true;
		}
		PlaySound(clipTeleportation);

		yield return new WaitForSeconds(0.5f);

		spriteScreenCover.gameObject.SetActive(true);
		Color tempColor = Color.white;
		// Opacity rises once per frame. The loop stops below 1, so the line after it sets exactly
		// 1.
		for (float pOpacity = 0f; pOpacity < 1f; pOpacity += spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
		{
			tempColor.a = pOpacity;
			spriteScreenCover.color = tempColor;
			yield return null;
		}
		tempColor.a = 1f;
		spriteScreenCover.color = tempColor;
		// Resetting under a fully opaque cover hides the clocks jumping back to their initial
		// positions.
		foreach(ObjectClock_TellingTime oc in objectClock)
		{
			oc.selectedObject = false;
			oc.showObject = false;
			oc.spinClock = false;
			oc.transform.localPosition = oc.initialPosition;
		}
		particleSystemCorrect.Stop();
		particleSystemCorrect.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.3f);

		for (float pOpacity = 1f; pOpacity > 0f; pOpacity -= spriteScreenCoverOpacityAdjustRate*2f * Time.deltaTime)
		{
			tempColor.a = pOpacity;
			spriteScreenCover.color = tempColor;
			yield return null;
		}
		tempColor.a = 0f;
		spriteScreenCover.color = tempColor;
		spriteScreenCover.gameObject.SetActive(false);
	}

	//Results: Wrong animation
	IEnumerator ResultWrongAnimation()
	{
		yield return null;

		PlaySound(clipShatter);

		spriteScreenFlash.gameObject.SetActive(true);
		// Each tween is reset before playing, so the effect replays from the start on every wrong
		// answer.
		spriteScreenFlash.ResetToBeginning();
		spriteScreenFlash.PlayForward();

		spriteCrackCenter.gameObject.SetActive(true);
		spriteCrackCenter.ResetToBeginning();
		spriteCrackCenter.PlayForward();

		for(int i = 0; i < spriteCrackFragment.Length; i++)
		{
			spriteCrackFragment[i].gameObject.SetActive(true);
			spriteCrackFragment[i].ResetToBeginning();
			spriteCrackFragment[i].PlayForward();
			// Each crack fragment object must also carry a TweenPosition component, since it is
			// fetched and played here.
			spriteCrackFragment[i].GetComponent<TweenPosition>().ResetToBeginning();
			spriteCrackFragment[i].GetComponent<TweenPosition>().PlayForward();
		}
	}

	//GameRun
	IEnumerator GameRun()
	{
		yield return null;

		// Normal play runs currentQuestion from 1 to 5. The tutorial forces 6 to use the fixed
		// question, then resets to 0 so the five real questions follow.
		while (currentQuestion < 5)
		{
			//Increment Current Question
			currentQuestion++;

			//Override while using tutorial
			if (isPlayingTutorial)
			{
				currentQuestion = 6;
				objectTutorialStep[0].SetActive(true);
			}

			//Debugs
			Debug.Log("Question " + (currentQuestion).ToString() + ".");

			//Holder variables
			int currentAnswer = -1;
			bool isDigital = false;
			string[] currentQuestionTime = listQuestionTime[currentQuestion - 1].Split(':');
			string[] currentQuestionIncrement = listQuestionIncrement[currentQuestion - 1].Split(':');
			string currentQuestionZone = listQuestionZone[currentQuestion - 1];
			string correctAnswer = listAnswer[currentQuestion - 1];
			string[] correctAnswerSplit = correctAnswer.Split(':');
			// One of the four clock slots, chosen at random, shows the correct time. The four Tap
			// handlers and the selection indices 0-3 assume exactly four clocks.
			int correctClockNumber = UnityEngine.Random.Range(0, 4);
			List<string> listAnswerString = new List<string>();

			//Reset Tap
			tappedSubmit = tappedClock1 = tappedClock2 = tappedClock3 = tappedClock4 = false;

			switch (currentDifficulty)
			{
				case 1:
				case 2:
					isDigital = true;
					break;
				case 3:
				case 4:
					isDigital = false;
					break;
				case 5:
					// At difficulty 5, each question picks digital or analog on its own.
					isDigital = UnityEngine.Random.Range(0, 2) == 0 ? true : false;
					break;
			}

			//Reset Visuals
			particleSystemCorrect.gameObject.SetActive(false);
			foreach (UILabel questionCharLabel in labelQuestionChar)
			{
				questionCharLabel.text = " ";
			}
			foreach (ObjectClock_TellingTime oc in objectClock)
			{
				oc.showObject = true;
				oc.selectedObject = false;
				oc.shrinkClock = false;
				oc.transform.localPosition = oc.initialPosition;
			}
			foreach (UI2DSprite shipStripe in spriteShipStripe)
			{
				shipStripe.color = Color.white;
			}

			//Generate Wrong Answers
			for (int j = 0; j < objectClock.Length; j++)
			{
				// A wrong clock redraws its hour (1-24) and minute (1-59) until the pair differs
				// from the correct answer.
				int hour = int.Parse(correctAnswerSplit[0]);
				int minute = int.Parse(correctAnswerSplit[1]);
				//If current clock is NOT the assigned correct clock, generate wrong answer
				if (j != correctClockNumber)
				{
					do
					{
						hour = UnityEngine.Random.Range(1, 25);
						minute = UnityEngine.Random.Range(1, 60);
					}
					while (hour == int.Parse(correctAnswerSplit[0]) && minute == int.Parse(correctAnswerSplit[1]));
				}
				//If the correct answer should have PM indicator but hour has not been converted to 24-hour, do it manually
				else
				{
					// Example: "1:15" with a pm zone becomes 13:15 before it reaches the clock,
					// while 12 is left as is. listAnswerString stores the same converted value,
					// and that value is what gets submitted.
					if(currentQuestionZone == "pm" && hour < 12)
					{
						hour += 12;
					}
				}
				// The fifth argument tells the clock whether an am/pm zone applies, based on
				// whether the question has one.
				objectClock[j].ChangeTime(hour, minute, 0, isDigital, currentQuestionZone != string.Empty, "");
				listAnswerString.Add(hour.ToString() + ":" + minute.ToString("d2"));
				Debug.Log(listAnswerString[j]);
			}

			//Change Time Question Visual
			if(currentQuestionZone != string.Empty)
			{
				// Splits the numbers into digits, so hour 9 shows "0" and "9", and minute "05"
				// shows "0" and "5".
				labelQuestionChar[0].text = (int.Parse(currentQuestionTime[0]) / 10).ToString();
				labelQuestionChar[1].text = (int.Parse(currentQuestionTime[0]) % 10).ToString();
				labelQuestionChar[2].text = ":";
				labelQuestionChar[3].text = (int.Parse(currentQuestionTime[1]) / 10).ToString();
				labelQuestionChar[4].text = (int.Parse(currentQuestionTime[1]) % 10).ToString();
				labelQuestionChar[5].text = string.Empty;
				switch (currentQuestionZone)
				{
					case "am":
					labelQuestionChar[5].text = "a";
					labelQuestionChar[6].text = "m";
					break;
					case "pm":
					labelQuestionChar[5].text = "p";
					labelQuestionChar[6].text = "m";
					break;
				}
			}
			else
			{
				labelQuestionChar[1].text = (int.Parse(currentQuestionTime[0]) / 10).ToString();
				labelQuestionChar[2].text = (int.Parse(currentQuestionTime[0]) % 10).ToString();
				labelQuestionChar[3].text = ":";
				labelQuestionChar[4].text = (int.Parse(currentQuestionTime[1]) / 10).ToString();
				labelQuestionChar[5].text = (int.Parse(currentQuestionTime[1]) % 10).ToString();
			}

			//Update Instruction Label
			string incrementDisplay = GameSetting.GetLocalizedString("Add the time above by") + " ";
			if (int.Parse(currentQuestionIncrement[0]) > 0)
			{
				if (int.Parse(currentQuestionIncrement[0]) != 1)
				{
					incrementDisplay += int.Parse(currentQuestionIncrement[0]).ToString() + " " + GameSetting.GetLocalizedString("hours and") + " ";
				}
				else
				{
					incrementDisplay += int.Parse(currentQuestionIncrement[0]).ToString() + " " + GameSetting.GetLocalizedString("hour and") + " ";
				}
			}
			if (int.Parse(currentQuestionIncrement[1]) != 1)
			{
				incrementDisplay += int.Parse(currentQuestionIncrement[1]).ToString() + " " + GameSetting.GetLocalizedString("minutes");
			}
			else
			{
				incrementDisplay += int.Parse(currentQuestionIncrement[1]).ToString() + " " + GameSetting.GetLocalizedString("minute");
			}

			labelQuestionIncrement.text = incrementDisplay;

			//Tutorial run
			if (isPlayingTutorial)
			{
				objectTutorialStep[0].SetActive(true);
				// The tutorial needs two submit taps before play. The flag is cleared after each
				// one so a single tap cannot pass both waits.
				yield return new WaitUntil(() => tappedSubmit);
				tappedSubmit = false;
				objectTutorialStep[0].SetActive(false);

				objectTutorialStep[1].SetActive(true);
				showSubmitButton = true;
				yield return new WaitUntil(() => tappedSubmit);
				tappedSubmit = false;
				objectTutorialStep[1].SetActive(false);
			}

			//Game Phase
			while (true)
			{
				// Runs one pass per frame until a submit arrives with a clock selected.
				timeBonus -= Time.deltaTime;

				//Submit
				if (tappedSubmit || (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Space)))
				{
					tappedSubmit = false;
					// A submit with nothing selected is dropped, but the flag is still cleared.
					if (currentAnswer != -1)
					{
						break;
					}
				}
				//Clock taps
				if (tappedClock1)
				{
					// Tapping the selected clock deselects it, and tapping another moves the
					// selection. If several flags arrive in one frame, the later clock in this
					// order wins.
					tappedClock1 = false;
					PlaySound(clipPickClock);
					if (currentAnswer == 0)
					{
						currentAnswer = -1;
					}
					else
					{
						currentAnswer = 0;
					}
				}
				if (tappedClock2)
				{
					tappedClock2 = false;
					PlaySound(clipPickClock);
					if (currentAnswer == 1)
					{
						currentAnswer = -1;
					}
					else
					{
						currentAnswer = 1;
					}
				}
				if (tappedClock3)
				{
					tappedClock3 = false;
					PlaySound(clipPickClock);
					if (currentAnswer == 2)
					{
						currentAnswer = -1;
					}
					else
					{
						currentAnswer = 2;
					}
				}
				if (tappedClock4)
				{
					tappedClock4 = false;
					PlaySound(clipPickClock);
					if (currentAnswer == 3)
					{
						currentAnswer = -1;
					}
					else
					{
						currentAnswer = 3;
					}
				}

				//Visual update
				for (int j = 0; j < objectClock.Length; j++)
				{
					if (j == currentAnswer)
					{
						objectClock[j].selectedObject = true;
					}
					else
					{
						objectClock[j].selectedObject = false;
					}
				}
				// The submit button and glow appear only while a clock is selected.
				showSubmitButton = (currentAnswer == -1) ? false : true;
				spriteClockGlow.gameObject.SetActive((currentAnswer == -1) ? false : true);

				yield return null;
			}

			// Tutorial rounds leave this record empty and never store it. In dummy mode there is
			// no sQuestions, so question_id stays null.
			AnswerP235 userAnswer = new AnswerP235();
			if (!isPlayingTutorial)
			{
				if (sQuestions != null)
				{
					userAnswer.question_id = sQuestions.data.questions[currentQuestion - 1].id.ToString();
				}
				// Stores the time shown on the chosen clock, not its index.
				userAnswer.answer = listAnswerString[currentAnswer];
			}

			//Results
			showSubmitButton = false;
			spriteClockGlow.gameObject.SetActive(false);
			bool questionCorrect = false;
			if (currentAnswer == correctClockNumber)
			{
				Debug.Log("Success!");
				foreach (ObjectClock_TellingTime oc in objectClock)
				{
					if (!oc.selectedObject)
					{
						oc.showObject = false;
					}
					else
					{
						oc.shrinkClock = true;
					}
				}
				foreach (UI2DSprite shipStripe in spriteShipStripe)
				{
					shipStripe.color = Color.green;
				}

				panelFeedback[0].SetActive(true);
				PlaySound(clipResultRight);
				StartCoroutine(ResultCorrectAnimation());

				// All waits here count frame time. 1.2 s plus 1.5 / 0.6 = 2.5 s gives 3.7 s, which
				// outlasts the roughly 3.3 s of ResultCorrectAnimation, so the cover has faded
				// before the next question is set up.
				for (float pWaitLength = 0f; pWaitLength < 1.2f; pWaitLength += Time.deltaTime)
				{
					yield return null;
				}

				if (!isPlayingTutorial)
				{
					// Marks progress slot currentQuestion - 1 as passed.
					panelProgressBar.UpdateProgressBar(currentQuestion - 1, true);
					playerScore++;
				}

				for (float pWaitLength = 0f; pWaitLength < 1.5f / spriteScreenCoverOpacityAdjustRate; pWaitLength += Time.deltaTime)
				{
					yield return null;
				}
				panelFeedback[0].SetActive(false);
				userAnswer.correct = "1";
				questionCorrect = true;
			}
			else
			{
				Debug.Log("Failure...");
				foreach (UI2DSprite shipStripe in spriteShipStripe)
				{
					shipStripe.color = Color.red;
				}

				StartCoroutine(ResultWrongAnimation());
				// The shatter effect plays for lengthAnimationIncorrectAnswer before the clocks
				// are hidden and the wrong-answer panel shows for 1.2 s plus 1.3 s.
				yield return new WaitForSeconds(lengthAnimationIncorrectAnswer);

				foreach(ObjectClock_TellingTime oc in objectClock)
				{
					oc.selectedObject = false;
					oc.showObject = false;
				}
				panelFeedback[1].SetActive(true);
				PlaySound(clipResultWrong);

				for (float pWaitLength = 0f; pWaitLength < 1.2f; pWaitLength += Time.deltaTime)
				{
					yield return null;
				}

				if (!isPlayingTutorial)
				{
					panelProgressBar.UpdateProgressBar(currentQuestion - 1, false);
				}

				for(float pWaitLength = 0f; pWaitLength < 1.3f; pWaitLength += Time.deltaTime)
				{
					yield return null;
				}
				panelFeedback[1].SetActive(false);
				userAnswer.correct = "0";
				questionCorrect = false;
			}

			//If in tutorial, wait for user to press something before continuing
			if (isPlayingTutorial)
			{
				// A wrong tutorial answer keeps isPlayingTutorial true, and the reset to 0 below
				// makes the loop repeat the tutorial question. Only a correct answer ends the
				// tutorial.
				if (!questionCorrect)
				{
					objectTutorialStep[3].SetActive(true);
					tappedSubmit = false;
					yield return new WaitUntil(() => tappedSubmit);
					objectTutorialStep[3].SetActive(false);
				}
				else
				{
					isPlayingTutorial = false;

					objectTutorialStep[2].SetActive(true);
					tappedSubmit = false;
					yield return new WaitUntil(() => tappedSubmit);
					objectTutorialStep[2].SetActive(false);
				}
				// Resetting to 0 means the following pass starts the scored questions at 1.
				currentQuestion = 0;

			}
			//Otherwise, add result to list
			else
			{
				listUserAnswer.Add(userAnswer);
			}

			yield return null;
		}

		// A 0.5 s pause in frame time before the results are calculated.
		for (float pWaitLength = 0f; pWaitLength < 0.5f; pWaitLength += Time.deltaTime)
		{
			yield return null;
		}

		Debug.Log("Game run ended. Remaining time bonus: " + timeBonus.ToString("f2") + " seconds");
		StartCoroutine(StartCalculateResult());
	}

	//Tap event
	public void TapSubmit()
	{
		// These handlers only raise flags; GameRun decides what a tap means at that moment.
		tappedSubmit = true;
	}

	//Clock select event
	public void TapClock1()
	{
		tappedClock1 = true;
	}
	public void TapClock2()
	{
		tappedClock2 = true;
	}
	public void TapClock3()
	{
		tappedClock3 = true;
	}
	public void TapClock4()
	{
		tappedClock4 = true;
	}

	//Turorial buttons events
	public void TutorialYes()
	{
		// Each call starts a new GameRun coroutine.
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

	//Server requests
	public void GETQuestion()
	{
		ServerRequest sr = new ServerRequest(); //always declare ServerRequest when needed
		sr.Callback_GET += ConvertedReturnGETJSON; //remember to add ("+=")new method first before start routine
													   //and finish callback function itself
		if (Debug.isDebugBuild && overrideDifficulty != String.Empty)
		{
			// Requests questions for this planet at the override difficulty in debug builds,
			// otherwise at the stored selection, sending "NULL" when none is stored.
			StartCoroutine(sr.wwwGETQuestion(planetID, overrideDifficulty));
		}
		else
		{
			StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
		}
	}

	// Convert returned JSON into game variable on callback
	private void ConvertedReturnGETJSON(string jsonStr)
	{
		print("jsonStr : " + jsonStr);
		// The server's difficulty replaces any local value and is saved for this planet through
		// GameSetting.
		sQuestions = JsonConvert.DeserializeObject<JsonResponseP235>(jsonStr);
		currentDifficulty = sQuestions.data.status.difficulty;
		GameSetting.SetPlanetDiff(planetID, currentDifficulty.ToString());

		if (GameSetting.isOnline())
		{
			// The world record comes from the first top-score entry, and only when online and the
			// list is non-empty. Offline, the label text "Offline" is what later reaches the
			// result page.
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

		// Continues into GameSetup, which fills the lists from sQuestions.
		OnStoryPanelAfterGetQuestion();
	}

	// Calculate result and prepare JSON for post
	IEnumerator StartCalculateResult()
	{
		audioSourceBGM.GetComponent<AudioSource>().Stop();
		// The difficulty is the server response's, or in a dummy run the one chosen in Start, and
		// the planet is this game's, so a dummy run with no sQuestions gets a result too.
		string diff = currentDifficulty.ToString();
		yield return new WaitForSeconds(0.2f);
		GameResult gr = new GameResult();
		
		// At this point currentQuestion is 5, and playerScore is the count of correct scored
		// answers.
		gr = GameUtilZap.calculateGameResult (planetID,
			diff, playerScore, currentQuestion, timeBonus, 60);
		print ("gr.userScore : " + gr.userScore);

		/*  Start POST Credit Earned From Minigame and start playing */
		JsonResultP235 jr = new JsonResultP235();
		BadgesP235 badges = new BadgesP235();

		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
		badges.speed = gr.isAcquiredSpeedBadge.ToString();

		jr.score = gr.userScore.ToString();
		jr.status = gr.isPassed.ToString();
		jr.difficulty = diff;
		jr.badges = badges;
		jr.answers = listUserAnswer;

		// The POST runs in the background; the result page opens straight away, without waiting
		// for sr_PostCallBack.
		var serializedResult = JsonConvert.SerializeObject(jr);

		ServerRequest sr = new ServerRequest();
		sr.Callback_POST += sr_PostCallBack;
		StartCoroutine (sr.wwwPOSTGameResult (planetID, serializedResult));

		/* END POST Credit and start playing */
		/* Start Game Over Result Page */
		panelResult.gameObject.SetActive(true);
		panelGeneralUI.SetActive(false);

		// coin_rewards is passed only when server data exists, so a dummy run passes null.
		panelResult.GetComponent<ResultPageScript> ().setScore (planetID, 
			gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, listUserRankNames, labelWorldRecord.text, sQuestions != null ? sQuestions.data.coin_rewards : null);

		/* END Game Over*/
	}

	// POST response JSON
	private void sr_PostCallBack(string postResult)
	{
		// Only logs the server's reply.
		print ("postResult : " + postResult);
	}

	public void OnStoryPanelAfterGetQuestion()
	{
		// GameSetup sets the same story text again after its one-frame wait.
		labelStoryText.text = GameSetting.GetLocalizedString(stringStoryText);
		StartCoroutine(GameSetup());
	}

	//*************************
	//* DATA HANDLING CLASSES *
	//*************************
	// Classes for converting JSON into game variables
	public class JsonResponseP235
	{
		/// <summary>
		/// Property names match the JSON field names, which Newtonsoft uses to fill these classes
		/// when deserializing.
		/// </summary>
		public string status { get; set; }
		public ResponseDataP235 data { get; set; }
	}

	public class ResponseDataP235
	{
		public ResponsePlanetP235 planet { get; set; }
		public ResponseStatusP235 status { get; set; }
		public List<PlanetTopScoreP235> planet_top_score { get; set; }
		public List<ResponseQuestionsP235> questions { get; set; }
		public ResponseCoinReward coin_rewards { get; set; }

	}
	public class PlanetTopScoreP235
	{
		public string nickname1 { get; set; }
		public string nickname2 { get; set; }
		public string avatar { get; set; }
		public int score { get; set; }
	}

	/// <summary>
	/// As GenerateQuestion uses it: question is the start time, question_object_1 the "h:mm"
	/// increment, question_object_2 the zone ("am", "pm" or empty), and answer the "h:mm" result.
	/// </summary>
	public class ResponseQuestionsP235
	{
		public int id { get; set; }
		public string question { get; set; }
		public string question_object_1 { get; set; }
		public string question_object_2 { get; set; }
		public string answer { get; set; }
		public int difficulty { get; set; }
	}

	public class ResponsePlanetP235
	{
		public int id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public int question_count { get; set; }
		public BadgeGetP235 badges { get; set; }
	}

	public class SubjectP235
	{
		public string subject_code { get; set; }
		public string name { get; set; }
		public string description { get; set; }
	}

	public class ResponseSubjectsP235
	{
		public string id { get; set; }
		public string code { get; set; }
	}

	public class ResponseStatusP235
	{
		public int star { get; set; }
		public int difficulty { get; set; }
		public int top_score { get; set; }
	}

	public class BadgeGetP235
	{
		public string speed {get;set;}
		public string accuracy {get;set;}
		public string score_mul_base {get;set;}
		public string score_mul_accuracy {get;set;}
		public string score_mul_speed {get;set;}
	}

	//Base classes for serializing data and POST to server
	public class JsonResultP235
	{
		/// <summary>
		/// Every field is a string, so the numbers and flags are sent as their ToString text.
		/// </summary>
		public string score { get; set; }
		public string status { get; set; }
		public string difficulty { get; set; }
		public BadgesP235 badges { get; set; }
		public List<AnswerP235> answers { get; set; }
	}

	public class AnswerP235
	{
		public string question_id { get; set; }
		public string answer { get; set; }
		/// <summary>
		/// Set to "1" for a correct answer and "0" for a wrong one in GameRun.
		/// </summary>
		public string correct { get; set; }
	}

	public class BadgesP235
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
	}
}
