/*
 * Runs a minigame in which the player sets a length from 0 to 10 and a character is then lowered
 * that many steps toward an objective, over an optional tutorial round and five scored questions.
 * Start either builds dummy questions (debug builds only) or requests questions through
 * ServerRequest, whose GET callback deserializes the JSON with Json.NET and leads to GameSetup.
 * GameSetup fills the parallel question and answer lists and shows the tutorial choice panel,
 * whose buttons start the GameRun coroutine. GameRun reads per-frame flags set by the UI handlers,
 * animates each outcome and records one AnswerP215 per scored round. After the fifth round
 * StartCalculateResult scores the run, posts it and fills the result panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;


public class GameManager_DatalienMission : MonoBehaviour
{
	const string gameTitle = "Datalien Mission";
	const string gameID = "24";

	/// <summary>
	/// Sent with both the question GET and the result POST, and passed to result calculation and
	/// the result page.
	/// </summary>
	const string planetID = "215";
	static public string token;

	/// <summary>
	/// Read only in debug builds; when non-empty it replaces the PlayerPrefs difficulty in the
	/// question request.
	/// </summary>
	public string overrideDifficulty = string.Empty;
	/// <summary>
	/// Honoured only in debug builds, where it skips the server and creates five questions whose
	/// answers are 3 to 10, because the int overload of Random.Range excludes its upper bound.
	/// </summary>
	public bool useDummyQuestion;

	/// <summary>
	/// Set from the response's status.difficulty, so a dummy run keeps the inspector value. GameRun
	/// compares it with 2, 4 and 5 to pick how the case behaves when released, and with values up
	/// to 2 to show the slot highlight.
	/// </summary>
	public int currentDifficulty;
	public JsonResponseP215 sQuestions;

	public CaseObject_DatalienMission objectCase;

	public GameObject objectAnswerSubmitButton;
	public UILabel labelCurrentLength;
	/// <summary>
	/// Position of step zero; step n is objectCaseSnapInitial + n * objectCaseSnapPerOther, and the
	/// objective sits at step n for an answer of n.
	/// </summary>
	public Vector3 objectCaseSnapInitial;
	public Vector3 objectCaseSnapPerOther;
	public GameObject objectCaseHighlight;
	public UI2DSprite objectCaseSlot;
	public UI2DSprite objectCaseSlotHighlight;
	public float objectCaseSlotHighlightOffsetPositionY;
	public UI2DSprite spriteObjective;
	public UI2DSprite spriteMeasuringLine;
	public UI2DSprite spriteMeasuringLineEnd;
	public float spriteMeasuringLineOffset;
	public float spriteMeasuringLineEndOffset;
	/// <summary>
	/// The case counts as over the slot only while its absolute local x is below this value.
	/// </summary>
	public float objectCaseSnapThresholdPositionX = 30;
	public float objectCaseReturnLerpRate = 8;

	public float objectiveDropEndAtPosition = -545;
	public Vector3 objectiveDropDirection = new Vector3(0.6f, -1);
	public float objectiveDropSpeed = 300;
	public float objectiveDropRotateRate = -240;
	public UI2DSprite spriteScreenCover;
	public float spriteScreenCoverOpacityAdjustRate = 1.2f;

    /// <summary>
    /// One-based round index inside GameRun; the tutorial round sets it to 6 so it reads the sixth,
    /// fixed entry of the lists below.
    /// </summary>
    private int currentQuestion;
	/// <summary>
	/// Index i of both lists belongs to question i + 1; GenerateQuestion appends a sixth entry for
	/// the tutorial.
	/// </summary>
	private List<string> listQuestionDisplay = new List<string>();
	private List<string> listAnswer = new List<string>();

	public UILabel labelCurrentQuestion;
	public GameObject objectCurrentQuestionWindow;
	public UI2DSprite objectCharacter;
	private Vector3 objectCharacterInitialPos;
	public float objectCharacterMoveSpeed = 200;
	public float spriteObjectiveRisePeriod = 0.6f;
	public float spriteObjectiveRiseSpeed = 100;

	public UI2DSprite[] objectGuard;
	public Sprite[] objectGuardSprite;
	public float objectGuardScale = 0.6f;
	public List<UI2DSprite> objectGuardExclamationMark;
	public float objectGuardExclamationMarkRiseSpeed = 100;
	public float objectGuardExclamationMarkOpacityDecreaseRate = 0.8f;
	public TweenAlpha spriteScreenFlash;

	public UILabel labelStoryText;
	private string stringStoryText = "Agent, you are required to somehow obtain the bad guys’ plan for world domination";
	private bool isPlayingTutorial;
	public GameObject[] objectTutorialStep;
	public GameObject objectTutorialArrow;
	public AudioSource audioSourceBGM;
	public AudioSource audioSourceSFX;
	public AudioSource audioSourceRopeLoop;
	public AudioClip clipButtonPress;
	public AudioClip clipSubmit;
	public AudioClip clipRopeShake;
	public AudioClip clipGuardLaugh;
	public AudioClip clipKnockIntoObjective;
	public AudioClip clipObjectiveDrop;
	public AudioClip clipCaseSnap;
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
	public string[] listUserRankNames = new string[] { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };

	private int playerScore;
	/// <summary>
	/// Seconds, reduced on every frame spent waiting for an answer in every round, tutorial
	/// included; nothing stops it going below zero before it is passed to result calculation.
	/// </summary>
	private float timeBonus = 180;
	private bool draggingCase;
	/// <summary>
	/// These input flags are set by the public handlers and consumed by the GameRun loop at most
	/// once per frame.
	/// </summary>
	private bool tappedLeft;
	private bool tappedRight;
	private bool isAnswerSubmitted;


	void Start()
	{
		panelLoading.SetActive(true);
		panelTutorial.SetActive(false);

		objectCase.gameObject.SetActive(false);
		objectAnswerSubmitButton.SetActive(false);
		objectCaseHighlight.SetActive(false);
		objectCurrentQuestionWindow.SetActive(false);
		spriteMeasuringLine.gameObject.SetActive(false);
		objectCaseSlot.gameObject.SetActive(false);
		objectCaseSlotHighlight.gameObject.SetActive(false);
		spriteScreenCover.gameObject.SetActive(true);
		spriteScreenFlash.gameObject.SetActive(false);
		audioSourceRopeLoop.Stop();

		labelCurrentQuestion.text = string.Empty;

		foreach (UI2DSprite exclam in objectGuardExclamationMark)
			exclam.gameObject.SetActive(false);

		// Captured before any round moves the character, since each round lerps the character back
		// to this point.
		objectCharacterInitialPos = objectCharacter.transform.localPosition;

		// Without dummy questions, GameSetup is reached only through the GET callback chain, after
		// the response has been deserialized.
		if (Debug.isDebugBuild && useDummyQuestion)
			StartCoroutine(GameSetup());
		else
			GETQuestion();
	}

	IEnumerator GameSetup()
	{
		yield return null; // wait for GETQuestion()

		labelStoryText.text = GameSetting.GetLocalizedString(stringStoryText);
		labelCurrentLength.text = "0";

		GenerateQuestion();

		panelLoading.SetActive(false);
		panelTutorial.SetActive(true);
		audioSourceBGM.Play();
	}

	/// <summary>
	/// Answers are kept as strings and parsed with int.Parse in GameRun, so each one must be an
	/// integer string. The online path indexes questions 0 to 4, so a response with fewer than five
	/// questions throws here.
	/// </summary>
	void GenerateQuestion()
	{
		string answer = string.Empty;
		string question = string.Empty;

		if (Debug.isDebugBuild && useDummyQuestion)
		{
			Debug.Log("Generating questions for offline use...");
			for (int question_count = 0; question_count < 5; question_count++)
			{
				answer = UnityEngine.Random.Range(3, 11).ToString();
				question = "How far do I need to drop?";
				listQuestionDisplay.Add(question);
				listAnswer.Add(answer);
				Debug.Log((question_count + 1) + ": " + question + " | " + answer);
			}

		}
		else
		{
			Debug.Log("Using online-generated questions...");
			for (int question_count = 0; question_count < 5; question_count++)
			{
				answer = sQuestions.data.questions[question_count].answer;
				question = sQuestions.data.questions[question_count].question;
				listQuestionDisplay.Add(question);
				listAnswer.Add(answer);
				Debug.Log((question_count + 1) + ": " + question + " | " + answer);
			}
		}

		// Sixth entry, answer 3, reached only by the tutorial round through currentQuestion = 6.
		answer = 3.ToString();
		question = "How far do I need to drop?";
		listQuestionDisplay.Add(question);
		listAnswer.Add(answer);
	}

	/// <summary>
	/// Missing clips or a missing source are skipped silently, so any of the clip fields may be
	/// left unassigned.
	/// </summary>
	void PlaySound(AudioClip clip)
	{
		if (audioSourceSFX != null && clip != null)
			audioSourceSFX.PlayOneShot(clip);
	}

	IEnumerator MoveCharacterBackUpwards()
	{
		yield return null;

		while (objectCharacter.transform.localPosition.y < 960) // out of screen
		{
			objectCharacter.transform.localPosition += Vector3.up * Time.deltaTime * objectCharacterMoveSpeed * 1.6f;
			yield return null;
		}
	}

	/// <summary>
	/// Runs alongside GameRun, moving the objective along the normalized drop direction and
	/// spinning it at objectiveDropRotateRate degrees per second until its y reaches
	/// objectiveDropEndAtPosition.
	/// </summary>
	IEnumerator DropObjective()
	{
		PlaySound(clipKnockIntoObjective);
		yield return null;

		while (spriteObjective.transform.localPosition.y > objectiveDropEndAtPosition)
		{
			spriteObjective.transform.localPosition += objectiveDropDirection.normalized * objectiveDropSpeed * Time.deltaTime;
			spriteObjective.transform.Rotate(0, 0, Time.deltaTime * objectiveDropRotateRate);

			yield return null;
		}

		PlaySound(clipObjectiveDrop);
	}

	/// <summary>
	/// With the tutorial chosen, the first pass raises currentQuestion to 1 and then sets it to 6.
	/// When the tutorial ends it is reset to 0, so the loop still runs five scored rounds, 1 to 5.
	/// </summary>
	IEnumerator GameRun()
	{
		yield return null; // wait for GameSetup()

		currentQuestion = 0;
		while (currentQuestion < 5)
		{
			currentQuestion++;

			// tutorial
			if (isPlayingTutorial)
			{
				currentQuestion = 6;
				objectTutorialStep[0].SetActive(true);
				spriteMeasuringLine.gameObject.SetActive(false);
			}
			else
			{
				spriteMeasuringLine.gameObject.SetActive(true);
			}

			Debug.Log("QUESTION " + currentQuestion);


			// reset stuff
			Color tempObjectiveColor = spriteObjective.color;
			tempObjectiveColor.a = 1;
			spriteObjective.color = tempObjectiveColor;

			// Clears input from the previous round, so a stray tap or submit cannot carry over.
			tappedLeft = tappedRight = draggingCase = isAnswerSubmitted = false;
			// The character starts 500 units above its rest point and is lerped down by the wait
			// loop.
			objectCharacter.transform.localPosition = objectCharacterInitialPos + Vector3.up * 500;

			objectCase.gameObject.SetActive(true);
			objectAnswerSubmitButton.SetActive(false);
			objectCaseHighlight.SetActive(true);
			objectCurrentQuestionWindow.SetActive(true);
			objectCaseSlot.gameObject.SetActive(false);
			objectCaseSlotHighlight.gameObject.SetActive(false);
			spriteObjective.transform.rotation = Quaternion.identity;

			objectGuard[0].flip = UIBasicSprite.Flip.Nothing;
			objectGuard[1].flip = UIBasicSprite.Flip.Horizontally;

			audioSourceRopeLoop.Stop();

			foreach (UI2DSprite gd in objectGuard)
			{
				// Restores the first guard sprite, which a failed round replaces with the second.
				gd.sprite2D = objectGuardSprite[0];
				gd.width = Mathf.RoundToInt(objectGuardSprite[0].rect.width * objectGuardScale);
				gd.height = Mathf.RoundToInt(objectGuardSprite[0].rect.height * objectGuardScale);
			}
			
			// get question
			labelCurrentQuestion.text = GameSetting.GetLocalizedString(listQuestionDisplay[currentQuestion - 1]);
			objectCase.ReturnToStartPosition();
			objectCaseHighlight.transform.localPosition = objectCase.transform.localPosition;
			StartCoroutine(ScreenCoverFadeOut());

			int currentCaseLength = 0;
			// Example: initial y 300, per-step y -50 and answer 4 put the objective at y 100 on
			// the next lines.
			int correctAnswer = int.Parse(listAnswer[currentQuestion - 1]);
			float dragOffTimer = 0;
			int lastIteration = -1;

			spriteObjective.transform.localPosition = objectCaseSnapInitial + objectCaseSnapPerOther * correctAnswer;
			// Spans from the line's own y down to the objective; with the line at 320, the
			// objective at 100 and a zero offset the height is 220.
			spriteMeasuringLine.height = Mathf.RoundToInt(spriteMeasuringLine.transform.localPosition.y - spriteObjective.transform.localPosition.y + spriteMeasuringLineOffset);
			spriteMeasuringLineEnd.transform.localPosition = spriteObjective.transform.localPosition + Vector3.up * spriteMeasuringLineEndOffset;



			// One pass per frame; only a submit ends it, so the round has no time limit.
			while (true)
			{
				// check for timebonus
				timeBonus -= Time.deltaTime;


				// tutorial exception (if on step 1)
				if (draggingCase == true)
				{
					// Dragging resets the idle timer used by difficulty 4 and hides the hint
					// highlight and arrow.
					dragOffTimer = 0;
					objectCaseHighlight.SetActive(false);
					objectTutorialArrow.SetActive(false);

					if (isPlayingTutorial && objectTutorialStep[0].activeSelf)
					{
						objectTutorialStep[0].SetActive(false);
						objectTutorialStep[1].SetActive(true);
						spriteMeasuringLine.gameObject.SetActive(true);
					}
				}
				else
				{
					// difficulty 3, 6: lower the gumball when the player releases it
					if (currentDifficulty == 2 || currentDifficulty == 5)
					{
						if (isPlayingTutorial == false)
						{
							objectCaseSlotHighlight.gameObject.SetActive(false);
							objectCase.transform.localPosition = Vector3.Lerp(objectCase.transform.localPosition, objectCase.startPosition, objectCaseReturnLerpRate * Time.deltaTime);
						}
					}
	                
					// difficulty 5: lower the gumball automatically after 2 seconds untouched
					if (currentDifficulty == 4 && isPlayingTutorial == false)
					{
						// The timer grows only while the case is released; after 2 seconds the
						// lerp back to the start position runs every frame until the case is
						// dragged again.
						dragOffTimer += Time.deltaTime;
						if (dragOffTimer > 2)
						{
							objectCase.transform.localPosition = Vector3.Lerp(objectCase.transform.localPosition, objectCase.startPosition, objectCaseReturnLerpRate * Time.deltaTime);
						}
					}
				}


				// snapping
				bool isSnapped = false;
				// A snap range exists only when objectCaseSnapPerOther.y * correctAnswer is
				// negative. With the example values and a zero offset, the case snaps while |x| <
				// 30 and 100 < y < 300.
				if (Mathf.Abs(objectCase.transform.localPosition.x) < objectCaseSnapThresholdPositionX) // x pos close to the center
				{
					if (objectCase.transform.localPosition.y > objectCaseSnapInitial.y + (objectCaseSnapPerOther.y * correctAnswer) + objectCaseSlotHighlightOffsetPositionY) // y pos have exceeded objective
					{
						if (objectCase.transform.localPosition.y < objectCaseSnapInitial.y - (objectCaseSnapPerOther.y * 0) + objectCaseSlotHighlightOffsetPositionY) // not below the point it should reside in
						{
							objectCaseSlot.gameObject.SetActive(true);
							objectCase.spriteRenderer.color = Color.clear;

							// Picks the first step whose y lies below the case y minus one step,
							// or the last step. Example: case y 190, step -50, so the threshold is
							// 240 and steps 0 (300) and 1 (250) fail. Step 2 (200) passes. The
							// sound plays only when the chosen step changes.
							for (int bar = 0; bar <= (correctAnswer - 1); bar++)
							{
								objectCaseSlot.transform.localPosition = objectCaseSnapInitial + objectCaseSnapPerOther * bar + Vector3.up * objectCaseSlotHighlightOffsetPositionY;
								if (objectCaseSlot.transform.localPosition.y < (objectCase.transform.localPosition.y - objectCaseSnapPerOther.y) || bar >= correctAnswer - 1)
								{
									if (bar != lastIteration)
									{
										lastIteration = bar;
										PlaySound(clipCaseSnap);
									}

									break;
								}
							}

							// difficulty break off
							if (currentDifficulty <= 2)
							{
								objectCaseSlotHighlight.gameObject.SetActive(true);
								// Starts at step 1 and stops at the first step below the case
								// itself. With case y 190 and answer 4, steps 1 (250) and 2 (200)
								// fail, and step 3 is taken because it is the last.
								for (int bar = 1; bar <= (correctAnswer - 1); bar++)
								{
									objectCaseSlotHighlight.transform.localPosition = objectCaseSnapInitial + objectCaseSnapPerOther * bar + Vector3.up * objectCaseSlotHighlightOffsetPositionY;
									if (objectCaseSlotHighlight.transform.localPosition.y < objectCase.transform.localPosition.y || bar >= correctAnswer - 1)
										break;
								}
							}

							isSnapped = true;
						}
					}
				}
				if (!isSnapped)
				{
					// lastIteration is cleared only once the slot was already hidden, so leaving
					// the snap zone and re-entering it plays the snap sound again.
					if (!objectCaseSlot.gameObject.activeSelf)
						lastIteration = -1;

					objectCase.spriteRenderer.color = Color.white;
					objectCaseSlot.gameObject.SetActive(false);
					objectCaseSlotHighlight.gameObject.SetActive(false);
				}

				// bound detection
				Vector3 tempCasePos = objectCase.transform.localPosition;
				float boundX = 400;
				float boundY = 450;

				// The case is clamped every frame to x in [-400, 400] and y in [-450, 450],
				// whatever dragged or lerped it.
				tempCasePos.x = Mathf.Clamp(tempCasePos.x, -boundX, boundX);
				tempCasePos.y = Mathf.Clamp(tempCasePos.y, -boundY, boundY);

				objectCase.transform.localPosition = tempCasePos;


				// button presses
				if (tappedLeft)
				{
					tappedLeft = false;
					PlaySound(clipButtonPress);
					currentCaseLength--;
				}
				if (tappedRight)
				{
					tappedRight = false;
					PlaySound(clipButtonPress);
					currentCaseLength++;
				}


				// check if answer is within bounds
				if (currentCaseLength < 0)
					currentCaseLength = 0;
				if (currentCaseLength > 10)
					currentCaseLength = 10;


				// show "SUBMIT" button only when the player
				if (currentCaseLength > 0)
					objectAnswerSubmitButton.SetActive(true);
				else
					objectAnswerSubmitButton.SetActive(false);


				// check if player wants to submit answer
				if ((isAnswerSubmitted && !draggingCase) || (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Space)))
				{
					Debug.Log("Submitted answer.");
					isAnswerSubmitted = false;

					if (isPlayingTutorial == false)
					{
						PlaySound(clipSubmit);
						break;
					}
					else
					{
						// In the tutorial a submit is ignored while step 0 shows, and a wrong
						// length shows step 2 and continues. The tutorial round therefore leaves
						// this loop only with the correct length, Space included.
						if (objectTutorialStep[0].activeSelf == false)
						{
							if (currentCaseLength == correctAnswer)
								break;

							objectTutorialStep[1].SetActive(false);
							objectTutorialStep[2].SetActive(true);
						}
					}
				}


				objectCharacter.transform.localPosition = Vector3.Lerp(objectCharacter.transform.localPosition, objectCharacterInitialPos, Time.deltaTime * 4);
				labelCurrentLength.text = currentCaseLength.ToString();
				yield return null;
			}

			objectCharacter.transform.localPosition = objectCharacterInitialPos;
			objectAnswerSubmitButton.SetActive(false);
			objectCaseHighlight.SetActive(false);
			// Turns off the case's collision object so it cannot be dragged during the outcome
			// animation.
			objectCase.collision.SetActive(false);
			objectCurrentQuestionWindow.SetActive(false);
			spriteMeasuringLine.gameObject.SetActive(false);
			objectCaseSlot.gameObject.SetActive(false);
			objectCaseSlotHighlight.gameObject.SetActive(false);
			objectTutorialStep[0].SetActive(false);
			objectTutorialStep[1].SetActive(false);
			objectTutorialStep[2].SetActive(false);
			objectCase.spriteRenderer.color = Color.clear;
			audioSourceRopeLoop.Play();

			// With objective y 100, step -50 and answer 4, a length of 2 gives 200, two steps
			// short. A length of 6 gives 0, but the second check below stops the character first,
			// at the objective's lower edge (100 minus half its height).
			float targetPosY = spriteObjective.transform.localPosition.y - ((correctAnswer - currentCaseLength) * objectCaseSnapPerOther.y);
			while (true)
			{
				objectCharacter.transform.localPosition += Vector3.down * Time.deltaTime * objectCharacterMoveSpeed;

				if (objectCharacter.transform.localPosition.y < targetPosY
					|| objectCharacter.transform.localPosition.y < spriteObjective.transform.localPosition.y - (spriteObjective.height * 0.5f))
				{
					break;
				}

				yield return null;
			}

			// gumball length lower than objective
			if (currentCaseLength < correctAnswer)
			{
				audioSourceRopeLoop.Stop();
				for (float time = 0; time < 0.5f; time += Time.deltaTime)
					yield return null;

				PlaySound(clipRopeShake);
				for (int shake = 0; shake < 4; shake++)
				{
					objectCharacter.transform.localPosition += Vector3.right * 10;
					for (float time = 0; time < 0.06f; time += Time.deltaTime)
						yield return null;
					// Subtracting x itself sets x to 0 rather than back to the initial x.
					objectCharacter.transform.localPosition += Vector3.left * objectCharacter.transform.localPosition.x;
					for (float time = 0; time < 0.06f; time += Time.deltaTime)
						yield return null;
				}
			}

			// gumball length more than objective
			if (currentCaseLength > correctAnswer)
			{
				StartCoroutine(DropObjective());

				for (float time = 0; time < 0.3f; time += Time.deltaTime)
				{
					objectCharacter.transform.localPosition += Vector3.down * Time.deltaTime * objectCharacterMoveSpeed;
					yield return null;
				}

				audioSourceRopeLoop.Stop();
			}

			for (float time = 0; time < 0.2f; time += Time.deltaTime)
				yield return null;

			AnswerP215 tempAnswer = new AnswerP215();
			// The tutorial round and the dummy-question debug path have no server question, so no
			// id is read from sQuestions for them. A dummy run's sQuestions is the scene's empty one,
			// with no data.
			tempAnswer.question_id = (isPlayingTutorial || sQuestions.data == null) ? string.Empty : sQuestions.data.questions[currentQuestion - 1].id.ToString();
			// The submitted length is sent as the answer, whether it is right or wrong.
			tempAnswer.answer = currentCaseLength.ToString();

			if (currentCaseLength == correctAnswer) // correct answer
			{
				Debug.Log("Success!");

				audioSourceRopeLoop.Stop();

				// The objective rises for spriteObjectiveRisePeriod seconds; with the defaults
				// that is 0.6 × 100 = 60 units, before it is made invisible.
				for (float time = 0; time < spriteObjectiveRisePeriod; time += Time.deltaTime)
				{
					spriteObjective.transform.localPosition += Vector3.up * Time.deltaTime * spriteObjectiveRiseSpeed;
					yield return null;
				}

				tempObjectiveColor.a = 0;
				spriteObjective.color = tempObjectiveColor;
				StartCoroutine(MoveCharacterBackUpwards());


				// feedback positive
				panelFeedback[0].SetActive(true);
				PlaySound(clipResultRight);
				for (float time = 0; time < 1.2f; time += Time.deltaTime)
					yield return null;
				// Only scored rounds move the progress bar and add to playerScore, so the score
				// stays within 0 to 5.
				if (isPlayingTutorial == false)
				{
					panelProgressBar.UpdateProgressBar(currentQuestion - 1, true);
					playerScore++;
				}
				for (float time = 0; time < 0.2f; time += Time.deltaTime)
					yield return null;

				// The cover fades in here and fades out again at the start of the next round; at
				// the default rate of 1.2 the fade takes about 0.83 seconds, inside the 1-second
				// wait.
				StartCoroutine(ScreenCoverFadeIn());
				for (float time = 0; time < 1; time += Time.deltaTime)
					yield return null;

				panelFeedback[0].SetActive(false);

				tempAnswer.correct = "1";
			}
			else // incorrect answer
			{
				Debug.Log("Failure...");


				audioSourceRopeLoop.Stop();
				for (float time = 0; time < 0.4f; time += Time.deltaTime)
					yield return null;

				// Reverses both guards' facing from the values set at the start of each round.
				objectGuard[0].flip = UIBasicSprite.Flip.Horizontally;
				objectGuard[1].flip = UIBasicSprite.Flip.Nothing;

				for (float time = 0; time < 1; time += Time.deltaTime)
					yield return null;

				spriteScreenFlash.gameObject.SetActive(true);
				spriteScreenFlash.ResetToBeginning();
				spriteScreenFlash.PlayForward();

				PlaySound(clipGuardLaugh);
				foreach (UI2DSprite gl in objectGuard)
				{
					gl.sprite2D = objectGuardSprite[1];
					gl.width = Mathf.RoundToInt(objectGuardSprite[1].rect.width * objectGuardScale);
					gl.height = Mathf.RoundToInt(objectGuardSprite[1].rect.height * objectGuardScale);
				}
				foreach (UI2DSprite exclam in objectGuardExclamationMark)
					exclam.gameObject.SetActive(true);

				// Fades the marks from opacity 1 to 0 while they rise; at the default rate of 0.8
				// this lasts about 1.25 seconds.
				for (float opacity = 1; opacity > 0; opacity -= Time.deltaTime * objectGuardExclamationMarkOpacityDecreaseRate)
				{
					foreach (UI2DSprite exclam in objectGuardExclamationMark)
					{
						exclam.transform.localPosition += Vector3.up * Time.deltaTime * objectGuardExclamationMarkRiseSpeed;
						tempObjectiveColor = Color.white;
						tempObjectiveColor.a = opacity;
						exclam.color = tempObjectiveColor;
					}
					yield return null;
				}

				foreach (UI2DSprite exclam in objectGuardExclamationMark)
				{
					exclam.gameObject.SetActive(false);
					// Moving down by y + 396 puts every mark at y = -396, however far it rose,
					// ready for the next failure.
					exclam.transform.localPosition += Vector3.down * (exclam.transform.localPosition.y + 396);
				}

				// feedback negative
				panelFeedback[1].SetActive(true);
				PlaySound(clipResultWrong);
				for (float time = 0; time < 1.2f; time += Time.deltaTime)
					yield return null;
				panelProgressBar.UpdateProgressBar(currentQuestion - 1, false);
				for (float time = 0; time < 0.2f; time += Time.deltaTime)
					yield return null;

				StartCoroutine(ScreenCoverFadeIn());
				for (float time = 0; time < 1; time += Time.deltaTime)
					yield return null;

				panelFeedback[1].SetActive(false);

				tempAnswer.correct = "0";
				spriteScreenFlash.gameObject.SetActive(false);
			}

			// The end of the tutorial waits for SubmitAnswer again. The flag is cleared first so
			// an earlier press cannot skip step 3.
			if (isPlayingTutorial)
			{
				objectTutorialStep[3].SetActive(true);
				isAnswerSubmitted = false;
				while (!isAnswerSubmitted)
					yield return null;
				objectTutorialStep[3].SetActive(false);
				isPlayingTutorial = false;
				currentQuestion = 0;
			}
			else
			{
				// Only scored rounds are recorded, so the list holds five answers in question
				// order.
				listUserAnswer.Add(tempAnswer);
			}

			yield return null;
		}

		for (float time = 0; time < 0.5f; time += Time.deltaTime)  // just in case we have delay on score register
			yield return null;
		Debug.Log("Game run ended. Remaining time bonus: " + timeBonus.ToString("f2") + " seconds");
		StartCoroutine(StartCalculateResult());
	}

	/// <summary>
	/// Filled by GameRun and sent as the answers array of the result POST.
	/// </summary>
	private List<AnswerP215> listUserAnswer = new List<AnswerP215>();

	/// <summary>
	/// Turns the cover on and raises its alpha from 0 toward 1 by the adjust rate per second, then
	/// sets it to exactly 1.
	/// </summary>
	IEnumerator ScreenCoverFadeIn()
	{
		StopCoroutine(ScreenCoverFadeOut());
		yield return null;

		spriteScreenCover.gameObject.SetActive(true);
		Color tempCoverColor = spriteScreenCover.color;
		for (float opacity = 0; opacity < 1; opacity += spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
		{
			tempCoverColor.a = opacity;
			spriteScreenCover.color = tempCoverColor;
			yield return null;
		}
		tempCoverColor.a = 1;
		spriteScreenCover.color = tempCoverColor;
	}

	/// <summary>
	/// Lowers the cover's alpha from 1 and then deactivates the cover, so it no longer draws over
	/// the scene.
	/// </summary>
	IEnumerator ScreenCoverFadeOut()
	{
		StopCoroutine(ScreenCoverFadeIn());
		yield return null;

		Color tempCoverColor = spriteScreenCover.color;
		for (float opacity = 1; opacity > 0; opacity -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
		{
			tempCoverColor.a = opacity;
			spriteScreenCover.color = tempCoverColor;
			yield return null;
		}

		spriteScreenCover.gameObject.SetActive(false);
	}

	/// <summary>
	/// While this is true the case is not pulled back and any submit is held until DragCaseOff.
	/// </summary>
	public void DragCaseOn()
	{
		draggingCase = true;
	}

	public void DragCaseOff()
	{
		draggingCase = false;
	}

	/// <summary>
	/// Sets a one-shot flag that the GameRun loop reads and clears; the length change happens
	/// there, not here.
	/// </summary>
	public void TapOnLeft()
	{
		tappedLeft = true;
	}

	public void TapOnRight()
	{
		tappedRight = true;
	}

	/// <summary>
	/// Submits the round and also serves as the continue action on the last tutorial step.
	/// </summary>
	public void SubmitAnswer()
	{
		isAnswerSubmitted = true;
	}

	/// <summary>
	/// Starts GameRun with the tutorial round first, which uses the fixed sixth question.
	/// </summary>
	public void TutorialYes()
	{
		panelTutorial.SetActive(false);
		isPlayingTutorial = true;
		StartCoroutine(GameRun());
	}

	/// <summary>
	/// Starts GameRun directly with the five scored rounds.
	/// </summary>
	public void TutorialNo()
	{
		panelTutorial.SetActive(false);
		isPlayingTutorial = false;
		StartCoroutine(GameRun());
	}

	
	/***** POST/GET *****/

	// response jsons
	[System.Serializable]
	public class JsonResponseP215
	{
		/// <summary>
		/// Json.NET matches these property names to the response keys, so names such as
		/// planet_top_score must equal the server's field names.
		/// </summary>
		public string status { get; set; }
		public ResponseDataP215 data { get; set; }
	}

	[System.Serializable]
	public class ResponseDataP215
	{
		public ResponsePlanetP215 planet { get; set; }
		public ResponseStatusP215 status { get; set; }

		/// <summary>
		/// Entry 0's score is shown as the world record when the game is online.
		/// </summary>
		public List<PlanetTopScoreP215> planet_top_score { get; set; }
		/// <summary>
		/// GenerateQuestion reads entries 0 to 4, and GameRun reads each entry's id when recording
		/// answers.
		/// </summary>
		public List<ResponseQuestionsP215> questions { get; set; }

		/// <summary>
		/// Passed to the result page; a dummy run, whose data is null, passes null instead.
		/// </summary>
		public ResponseCoinReward coin_rewards { get; set; }
	}

	[System.Serializable]
	public class PlanetTopScoreP215
	{
		public string nickname1 { get; set; }
		public string nickname2 { get; set; }
		public string avatar { get; set; }
		public int score { get; set; }
	}

	[System.Serializable]
	public class ResponseQuestionsP215
	{
		public int id { get; set; }
		public string question { get; set; }
		public string answer { get; set; }
		public int difficulty { get; set; }
	}

	[System.Serializable]
	public class ResponsePlanetP215
	{
		public int id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public int question_count { get; set; }
		public BadgeGetP215 badges { get; set; }
	}

	[System.Serializable]
	public class SubjectP215
	{
		public string subject_code { get; set; }
		public string name { get; set; }
		public string description { get; set; }
	}

	[System.Serializable]
	public class ResponseSubjectsP215
	{
		public string id { get; set; }
		public string code { get; set; }
	}

	[System.Serializable]
	public class ResponseStatusP215
	{
		public int star { get; set; }
		public int difficulty { get; set; }
		public int top_score { get; set; }
	}

	[System.Serializable]
	public class BadgeGetP215
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}

	// request jsons
	[System.Serializable]
	public class JsonResultP215
	{
		/// <summary>
		/// Filled from GameResult through ToString, so the bool fields become "True" or "False".
		/// </summary>
		public string score { get; set; }
		public string status { get; set; }
		public string difficulty { get; set; }
		public BadgesP215 badges { get; set; }
		public List<AnswerP215> answers { get; set; }
	}

	[System.Serializable]
	public class AnswerP215
	{
		public string question_id { get; set; }
		public string answer { get; set; }
		/// <summary>
		/// Set to "1" or "0" by GameRun.
		/// </summary>
		public string correct { get; set; }
	}

	[System.Serializable]
	public class BadgesP215
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
	}

	/// <summary>
	/// The difficulty is the debug override when set, otherwise the stored player choice, or the
	/// string "NULL" when none is stored. The response comes back through Callback_GET to
	/// ConvertedReturnGETJSON.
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

	void ConvertedReturnGETJSON(string jsonStr)
	{
		print("jsonStr : " + jsonStr);

		// The response must include data.status, which is read on the next line.
		sQuestions = JsonConvert.DeserializeObject<JsonResponseP215>(jsonStr);

		currentDifficulty = sQuestions.data.status.difficulty;
		// Stores the difficulty the server used under this planet's id.
		GameSetting.SetPlanetDiff(planetID, currentDifficulty.ToString());

		// When online with an empty top-score list, the world record label keeps its scene text;
		// offline it shows "Offline".
		if (GameSetting.isOnline())
		{
            if (sQuestions.data.planet_top_score.Count != 0)
            {
                labelWorldRecord.text = sQuestions.data.planet_top_score[0].score.ToString();
                panelResult.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
            }
        }
		else
			labelWorldRecord.text = "Offline";

		// Continues to GameSetup, so questions are generated only after sQuestions is set.
		OnStoryPanelAfterGetQuestion();
	}

	IEnumerator StartCalculateResult()
	{
		// The music stops before the result is scored, posted and shown.
		audioSourceBGM.GetComponent<AudioSource>().Stop();
		// The difficulty is the server response's, or in a dummy run the scene's, and the planet is
		// this game's, so a dummy run with no server data gets a result too.
		string diff = currentDifficulty.ToString();

		yield return new WaitForSeconds(.2f);
		GameResult gr = new GameResult();
		// playerScore is 0 to 5, currentQuestion is 5 after the last round, and timeBonus is
		// whatever is left of its 180 seconds.
		gr = GameUtilZap.calculateGameResult(planetID, diff, playerScore, currentQuestion, timeBonus, 60);
		print("gr.userScore : " + gr.userScore);

		JsonResultP215 jr = new JsonResultP215();
		BadgesP215 badges = new BadgesP215();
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
		// The POST runs without being awaited, and the result panel below is filled at once; its
		// callback only logs the reply.
		StartCoroutine(sr.wwwPOSTGameResult(planetID, serializedResult));

		panelResult.gameObject.SetActive(true);
        panelGeneralUI.SetActive(false);

		// labelWorldRecord.text carries the server's top score, "Offline", or the label's own
		// scene text.
		panelResult.GetComponent<ResultPageScript>().setScore(planetID,
                                                              gr.userAccuracy,
		                                                      gr.userScore,
		                                                      gr.rank,
                                                              gr.isAcquiredSpeedBadge,
                                                              gr.isAcquiredAccuracyBadge,
                                                              gr.isPassed,
															  diff, gameTitle, listUserRankNames, labelWorldRecord.text, sQuestions.data != null ? sQuestions.data.coin_rewards : null);
	}

	void sr_PostCallBack(string postResult)
	{
		// Only logs the reply; the result panel does not depend on it.
		print("postResult : " + postResult);
	}

    /***** event handlers *****/
    public void OnStoryPanelAfterGetQuestion()
    {
        // Called from the GET callback; GameSetup then sets the same story text again.
        labelStoryText.text = GameSetting.GetLocalizedString(stringStoryText);
        StartCoroutine(GameSetup());
    }
}
