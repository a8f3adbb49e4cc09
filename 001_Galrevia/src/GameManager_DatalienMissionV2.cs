/*
 * Runs one measuring round per question for a ZapZapMath-based game: the player drags a case into
 * snap slots as a guide, sets a length from 0 to 10 with left and right taps, and submits it. The
 * base class drives the flow through the overrides, each of which starts a coroutine.
 * GameLoopAnswerInput places the objective at the correct slot, reads input every frame and stores
 * the chosen length in userAnswerInput before calling SubmitAnswer. GameResult then compares that
 * string with the answer, plays the short, long or correct animation, and moves to the next
 * question, ends the game, or restarts the tutorial. UI callbacks only raise bool flags, which the
 * coroutines read and clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine.Android;
using UnityEngine.UI;
using System.Runtime;
using System;

/// <summary>
/// This game manager inherits from GameManager_ZapZapMath and implements its functions.
/// </summary>
public class GameManager_DatalienMissionV2 : GameManager_ZapZapMath
{
	#region Necessary Classes
	/// <summary>
	/// This JsonResponse class can be expanded to fit with the needs of the specific game.
	/// </summary>
	public class JsonResponse_Example : JsonResponse
	{
		// This object variable represents the ResponseData_Example class, instead of the original ResponseData class.
		public ResponseData_Example data { get; set; }
	}

	/// <summary>
	/// This ResponseData class can be expanded to suit with the needs of the specific game.
	/// </summary>
	public class ResponseData_Example : ResponseData
	{
		// This list variable represents the ResponseQuestion_Example class, instead of the original ResponseQuestion class.
		public List<ResponseQuestion_Example> questions { get; set; }
	}

	/// <summary>
	/// This ResponseQuestion class can be expanded to suit with the needs of the specific game.
	/// </summary>
	public class ResponseQuestion_Example : ResponseQuestion { }

	/// <summary>
	/// This function can be used to return the current question of new class type. You can get private variables of the current question here.
	/// </summary>
	/// <returns></returns>
	protected ResponseQuestion_Example GetCurrentQuestion()
	{

		// In the tutorial the question is fixed and does not depend on the question index:
		// difficulty "1", answer "3".
		if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
		{
			return new ResponseQuestion_Example() { id = "0", difficulty = "1", question = "How far do I need to drop?", answer = "3" };
		}

		// The index from GetCurrentQuestionIndex must stay below the count of whichever list is
		// chosen here.
		if (!useDummyData)
		{
			return questionData.data.questions[GetCurrentQuestionIndex()];
		}
		else
		{
			return dummyQuestionList[GetCurrentQuestionIndex()];
		}
	}
	#endregion

	#region Private/Protected Variables
	/// <summary>
	/// Stays null until DeserializeObjectFromJson runs, and both GetQuestionResponseData and the
	/// non-dummy branch of GetCurrentQuestion read it.
	/// </summary>
	private JsonResponse_Example questionData;


	#endregion


	[Header("Reference Object")]
	public CaseObject_DatalienMission objectCase;
	public GameObject objectAnswerSubmitButton;

	public UILabel labelCurrentLength;

	/// <summary>
	/// Slot i sits at objectCaseSnapInitial + objectCaseSnapPerOther * i, so slot 0 is the top and
	/// each step moves by PerOther. The objective is placed at slot "answer".
	/// </summary>
	public Vector3 objectCaseSnapInitial;
	public Vector3 objectCaseSnapPerOther;
	/// <summary>
	/// The case can only snap while the absolute value of its local x is below this value.
	/// </summary>
	[Range(0, 100)] public float objectCaseSnapThresholdPositionX = 30f;

	public GameObject objectCaseHighlight;
	public UI2DSprite objectCaseSlot;
	public UI2DSprite objectCaseSlotHighlight;
	/// <summary>
	/// Added to the y of every slot position, both when testing the snap range and when placing the
	/// slot sprites.
	/// </summary>
	public float objectCaseSlotHighlightOffsetPositionY;

	[Range(0, 50)] public float objectCaseReturnLerpRate = 8f;

	public UI2DSprite spriteObjective;
	public UI2DSprite spriteMeasuringLine;
	public UI2DSprite spriteMeasuringLineStart;
	public UI2DSprite spriteMeasuringLineEnd;
	public float spriteMeasuringLineOffsetX;
	public float spriteMeasuringLineOffsetY;
	public float spriteMeasuringLineEndOffsetY;

	/// <summary>
	/// DropObjective keeps moving the objective until its local y is at or below this value.
	/// </summary>
	[Range(0, 800)] public float objectiveDropEndAtPosition = -545f;
	/// <summary>
	/// Normalized before use, so only its direction matters and objectiveDropSpeed alone sets the
	/// pace.
	/// </summary>
	public Vector3 objectiveDropDirection = new Vector3(0.6f, -1f);
	public float objectiveDropSpeed = 300f;
	public float objectiveDropRotateRate = -240f;

	public UILabel labelCurrentQuestion;
	public GameObject objectCurrentQuestionWindow;

	public UI2DSprite objectCharacter;
	/// <summary>
	/// Captured once in OnStart. Each round starts 500 units above it, and results reset or ease
	/// the character back to it.
	/// </summary>
	private Vector3 objectCharacterInitialPos;
	[Range(0, 500)] public float objectCharacterMoveSpeed = 200f;
	public float spriteObjectiveRisePeriod = 0.6f;
	public float spriteObjectiveRiseSpeed = 100f;

	public UI2DSprite[] objectGuard;
	/// <summary>
	/// Entry 0 is the normal guard sprite, set at the start of each round. Entry 1 replaces it
	/// after a wrong answer.
	/// </summary>
	public Sprite[] objectGuardSprite;
	public float objectGuardScale = 0.6f;

	/// <summary>
	/// After a wrong answer these rise and fade, then are hidden and parked at a fixed y.
	/// </summary>
	public List<UI2DSprite> objectGuardExclamationMark;
	public float objectGuardExclamationMarkRiseSpeed = 100f;
	public float objectGuardExclamationMarkOpacityDecreaseRate = 0.8f;

	public TweenAlpha spriteScreenFlash;
	public UI2DSprite spriteScreenCover;
	public float spriteScreenCoverOpacityAdjustRate = 1.2f;

    public GameObject[] objectTutorialResult;
    /// <summary>
    /// Advanced by GoToNextTutorialStep and set back to 0 after a wrong tutorial answer.
    /// </summary>
    int tutorialIndex = 0;
    public GameObject objectTutorialArrow;
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    public AudioClip clipRopeLoop;
    public AudioClip clipButtonPress;
    public AudioClip clipSubmit;
    public AudioClip clipRopeShake;
    public AudioClip clipGuardLaugh;
    public AudioClip clipKnockIntoObjective;
    public AudioClip clipCaseSnap;
    public AudioClip clipObjectiveDrop;
    /// <summary>
    /// These four flags are set by the public UI callbacks and consumed by the coroutines. Each is
    /// cleared when read, so one tap counts once.
    /// </summary>
    bool tappedSubmit = false;
    bool draggingCase = false;
	bool tappedLeft = false;
	bool tappedRight = false;

	/// <summary>
	/// Written when the input loop ends and compared as a string with the question's answer in
	/// GameResult; for example "3" matches "3".
	/// </summary>
	private string userAnswerInput = string.Empty;

	private List<ResponseQuestion_Example> dummyQuestionList = new List<ResponseQuestion_Example>();

	/// <summary>
	/// This function parses the JSON string into an object. Please ensure that you are parsing the JSON string into the correct class type.
	/// </summary>
	/// <param name="jsonString"></param>
	protected override void DeserializeObjectFromJson(string jsonString)
	{
		// Deserializing into the subclass gives the question list the ResponseQuestion_Example
		// type that GetCurrentQuestion returns.
		questionData = JsonConvert.DeserializeObject<JsonResponse_Example>(jsonString);
	}

	/// <summary>
	/// This function returns the ResponseData data from parsed JsonResponse class.
	/// </summary>
	/// <returns></returns>
	protected override ResponseData GetQuestionResponseData()
	{
		return questionData.data;
	}

	/// <summary>
	/// Hides all round objects and shows the screen cover, which the first input loop then fades
	/// out.
	/// </summary>
	protected override void OnStart()
	{
		objectCase.gameObject.SetActive(false);
		objectAnswerSubmitButton.SetActive(false);

		objectCaseHighlight.SetActive(false);
		objectCurrentQuestionWindow.SetActive(false);

		spriteMeasuringLine.gameObject.SetActive(false);
		// The x offset is applied only here, and the round setup does not reset the line's
		// position afterwards.
		spriteMeasuringLine.transform.localPosition += Vector3.right * spriteMeasuringLineOffsetX;

		objectCaseSlot.gameObject.SetActive(false);
		objectCaseSlotHighlight.gameObject.SetActive(false);

		spriteScreenCover.gameObject.SetActive(true);
		spriteScreenFlash.gameObject.SetActive(false);

		labelCurrentQuestion.text = string.Empty;

		foreach (var guardExclaim in objectGuardExclamationMark)
			guardExclaim.gameObject.SetActive(false);

		// Must be read before any coroutine moves the character, because every later position is
		// based on it.
		objectCharacterInitialPos = objectCharacter.transform.localPosition;

		labelCurrentLength.text = "0";
	}

	protected override void SetUpGame()
	{

	}

	protected override void OnJsonDataDeserialized()
	{
		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
	}

	protected override void OnGameStarted()
	{
		// Like ProceedToPlayingGame and RunNextQuestionAnimation, this starts a non-tutorial input
		// loop.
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
        // The only caller that passes true, which enables the tutorial step objects and turns off
        // the difficulty return behaviours.
        StartCoroutine(GameLoopAnswerInput(true));
    }

	protected override void ProceedToPlayingGame()
	{
        StartCoroutine(GameLoopAnswerInput());
	}

    protected override void OnAnswerSubmitted()
	{
     
	}

    protected override void RunSubmittingAnswer()
	{
		// Runs the result sequence. Its last step starts the next input loop or ends the game.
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
	/// The demo example for generating dummy questions.
	/// </summary>
	protected override void GenerateDummyQuestions()
	{
		// Creates five questions, each with difficulty "1" and answer "1", for ids "0" to "4".
		for (var i = 0; i < 5; i++)
		{
			ResponseQuestion_Example responseQuestion = new ResponseQuestion_Example();

			responseQuestion.id = i.ToString();
			responseQuestion.difficulty = "1";
			responseQuestion.question = "Solve this equation!";
			responseQuestion.answer = "1";

			dummyQuestionList.Add(responseQuestion);

			Debug.Log((i + 1).ToString() + ": " + responseQuestion.question + " | " + responseQuestion.answer);
		}
	}

	private void Update()
	{
    }

	/// <summary>
	/// The UI handlers below only set flags. All effects happen on the next frame of the running
	/// coroutine.
	/// </summary>
	public void TapButtonSubmit()
    {
		tappedSubmit = true;
    }
	public void DragCaseOn()
	{
		draggingCase = true;
	}
	public void DragCaseOff()
	{
		draggingCase = false;
	}
	public void TapOnLeft()
	{
		tappedLeft = true;
	}
	public void TapOnRight()
	{
		tappedRight = true;
	}

    private IEnumerator GameLoopAnswerInput(bool isTutorial = false)
    {
        ResponseQuestion_Example _question = GetCurrentQuestion();
		Debug.Log("Question: " + _question.question);
		Debug.Log("Answer: " + _question.answer);

		// int.Parse throws a FormatException if difficulty or answer is not an integer string,
		// which ends the coroutine.
		int difficulty = int.Parse(_question.difficulty);
		int currentLength = 0;
		int correctAnswer = int.Parse(_question.answer);
		float dragOffTimer = 0f;

		int lastIteration = -1;

		// The character starts 500 units up and eases back to its rest position each frame of the
		// loop.
		objectCharacter.transform.localPosition = objectCharacterInitialPos + Vector3.up*500f;

		objectCase.gameObject.SetActive(true);
		objectAnswerSubmitButton.SetActive(false);

		objectCaseHighlight.SetActive(true);
		objectCurrentQuestionWindow.SetActive(true);

		objectCaseSlot.gameObject.SetActive(false);
		objectCaseSlotHighlight.gameObject.SetActive(false);

		spriteObjective.transform.rotation = Quaternion.identity;

		// Restores guard flips and sprites in case a previous wrong answer changed them.
		objectGuard[0].flip = UIBasicSprite.Flip.Nothing;
		objectGuard[1].flip = UIBasicSprite.Flip.Horizontally;

		foreach (var guard in objectGuard)
		{
			guard.sprite2D = objectGuardSprite[0];
			guard.width = Mathf.RoundToInt(objectGuardSprite[0].rect.width * objectGuardScale);
			guard.height = Mathf.RoundToInt(objectGuardSprite[0].rect.height * objectGuardScale);
		}

		labelCurrentQuestion.text = GameSetting.GetLocalizedString(_question.question);

		objectCase.ReturnToStartPosition();

		objectCaseHighlight.transform.localPosition = objectCase.transform.localPosition;
		// Example with Initial y = 300, PerOther y = -60 and answer 3: the objective sits at y =
		// 300 - 180 = 120.
		spriteObjective.transform.localPosition = objectCaseSnapInitial + objectCaseSnapPerOther * correctAnswer;

		// Stretches the measuring line from its own y down to the objective, plus an offset.
		spriteMeasuringLine.height = Mathf.RoundToInt(spriteMeasuringLine.transform.localPosition.y - spriteObjective.transform.localPosition.y + spriteMeasuringLineOffsetY);
		spriteMeasuringLineEnd.transform.localPosition = spriteObjective.transform.localPosition + Vector3.up * spriteMeasuringLineEndOffsetY;

		spriteObjective.color = Color.white;

		// The fade runs alongside the one-second wait, and input is ignored until the wait ends.
		StartCoroutine(ScreenCoverFadeOut());

		yield return new WaitForSeconds(1f);

		// Discards any taps made during the intro wait.
		tappedLeft = tappedRight = draggingCase = tappedSubmit = false;

		// In the tutorial the measuring line stays hidden until the first drag moves to step 1.
		if (isTutorial)
		{
			tutorialStepObjectList[0].SetActive(true);
			spriteMeasuringLine.gameObject.SetActive(false);
		}
		else spriteMeasuringLine.gameObject.SetActive(true);
		

		// One iteration per frame. The only exit is a submit made while the case is not being
		// dragged.
		while (true)
		{
			if (draggingCase)
			{
				// Restarting the timer here means the difficulty 4 return countdown starts fresh
				// after each release.
				dragOffTimer = 0f;
				objectCaseHighlight.SetActive(false);
				objectTutorialArrow.SetActive(false);

				if (isTutorial)
				{
					if (tutorialStepObjectList[0].activeSelf)
					{
						tutorialStepObjectList[0].SetActive(false);
						tutorialStepObjectList[1].SetActive(true);
						spriteMeasuringLine.gameObject.SetActive(true);
                    }
				}
			}
			else
			{
				// At difficulty 2 or 5, outside the tutorial, a released case eases back at once.
				// With rate 8 at 60 fps it covers about 13% of the remaining distance per frame.
				if (difficulty == 2 || difficulty == 5)
				{
					if (!isTutorial)
					{
						objectCaseSlotHighlight.gameObject.SetActive(false);
						objectCase.transform.localPosition = Vector3.Lerp(objectCase.transform.localPosition, objectCase.startPosition, objectCaseReturnLerpRate * Time.deltaTime);
					}
				}

				// At difficulty 4 the released case waits two seconds before it eases back.
				if (difficulty == 4 && !isTutorial)
				{
					dragOffTimer += Time.deltaTime;
					if (dragOffTimer > 2f)
					{
						objectCase.transform.localPosition = Vector3.Lerp(objectCase.transform.localPosition, objectCase.startPosition, objectCaseReturnLerpRate * Time.deltaTime);
					}
				}
			}

			bool caseSnapped = false;

			// Snapping needs |x| under the threshold and y between the objective's slot and slot
			// 0, both plus the offset. With PerOther y = -60 and answer 3, y must lie between 120
			// and 300 plus the offset.
			if (Mathf.Abs(objectCase.transform.localPosition.x) < objectCaseSnapThresholdPositionX)
			{
				if (objectCase.transform.localPosition.y > objectCaseSnapInitial.y + objectCaseSnapPerOther.y * correctAnswer + objectCaseSlotHighlightOffsetPositionY)
				{
					if (objectCase.transform.localPosition.y < objectCaseSnapInitial.y - objectCaseSnapPerOther.y * 0 + objectCaseSlotHighlightOffsetPositionY)
					{
						objectCaseSlot.gameObject.SetActive(true);
						objectCase.spriteRenderer.color = Color.clear;

						// Chooses the first slot below the case's y minus one step, capped at
						// answer - 1. With answer 1 or less, i = 0 breaks at once, so the loop
						// always ends.
						for (int i = 0; ; i++)
						{
							objectCaseSlot.transform.localPosition = objectCaseSnapInitial + objectCaseSnapPerOther * i + Vector3.up * objectCaseSlotHighlightOffsetPositionY;

							if (objectCaseSlot.transform.localPosition.y < objectCase.transform.localPosition.y - objectCaseSnapPerOther.y || i >= correctAnswer - 1)
							{
								// The snap sound plays only when the chosen slot index changes,
								// not on every frame spent in the same slot.
								if (i != lastIteration)
								{
									lastIteration = i;
									GetSoundManager().PlaySoundEffect(clipCaseSnap, 1f);
								}
								break;
							}
						}

						// At difficulty 1 and 2 a highlight also marks the first slot from 1
						// upward that lies below the case, with the same cap.
						if (difficulty <= 2)
						{
							objectCaseSlotHighlight.gameObject.SetActive(true);

							for (int i = 1; ; i++)
							{
								objectCaseSlotHighlight.transform.localPosition = objectCaseSnapInitial + objectCaseSnapPerOther * i + Vector3.up * objectCaseSlotHighlightOffsetPositionY;

								if (objectCaseSlotHighlight.transform.localPosition.y < objectCase.transform.localPosition.y || i >= correctAnswer - 1)
								{
									break;
								}
							}
						}

						caseSnapped = true;
					}
				}
			}

			if (!caseSnapped)
			{
				// lastIteration resets only after the slot was already hidden, so a single frame
				// outside the range does not replay the sound on return.
				if (!objectCaseSlot.gameObject.activeSelf)
				{
					lastIteration = -1;
				}

				objectCase.spriteRenderer.color = Color.white;
				objectCaseSlot.gameObject.SetActive(false);
				objectCaseSlotHighlight.gameObject.SetActive(false);
			}

			Vector3 tempCasePos = objectCase.transform.localPosition;

			// Keeps the case within ±400 by ±450 local units, whether it was dragged or lerped.
			float boundX = 400;
			float boundY = 450;
			tempCasePos.x = Mathf.Clamp(tempCasePos.x, -boundX, boundX);
			tempCasePos.y = Mathf.Clamp(tempCasePos.y, -boundY, boundY);

			objectCase.transform.localPosition = tempCasePos;

			if (tappedLeft)
			{
				tappedLeft = false;
				GetSoundManager().PlaySoundEffect(clipButtonPress, 1f);
				currentLength--;
			}

			if (tappedRight)
			{
				tappedRight = false;
				GetSoundManager().PlaySoundEffect(clipButtonPress, 1f);
				currentLength++;
			}

			// Clamps the length to 0 through 10. A tap at a bound still plays the click but does
			// not change the value.
			if (currentLength < 0)
			{
				currentLength = 0;
			}
			if (currentLength > 10)
			{
				currentLength = 10;
			}

			// The submit button is shown only for lengths of 1 or more.
			if (currentLength > 0)
				objectAnswerSubmitButton.SetActive(true);
			else
				objectAnswerSubmitButton.SetActive(false);

			if (tappedSubmit)
            {
				Debug.Log("Submitted answer.");
				tappedSubmit = false;

				// A submit during a drag is cleared without effect and must be tapped again.
				if (!draggingCase)
				{
					GetSoundManager().PlaySoundEffect(clipSubmit, 1f);
					break;
				}
			}

			objectCharacter.transform.localPosition = Vector3.Lerp(objectCharacter.transform.localPosition, objectCharacterInitialPos, Time.deltaTime * 4f);

			labelCurrentLength.text = currentLength.ToString();

			yield return null;
		}

		foreach (var tutorialStepObj in tutorialStepObjectList)
			tutorialStepObj.SetActive(false);

		// The answer is the tapped length, not where the case was dropped.
		userAnswerInput = currentLength.ToString();

		SubmitAnswer();
	}

	private IEnumerator GameResult(bool isTutorial = false)
	{
		JsonAnswer userAnswer;
		userAnswer = new JsonAnswer();

		ResponseQuestion_Example _question = GetCurrentQuestion();

		// A plain string compare, so the result depends on the exact text of the answer.
		bool isAnswerCorrect = (userAnswerInput == _question.answer);

		Debug.Log("Player answer: " + userAnswerInput);
		Debug.Log("Actual answer: " + _question.answer);

		Color tempColor = spriteObjective.color;
		tempColor.a = 1f;
		spriteObjective.color = tempColor;

		objectCharacter.transform.localPosition = objectCharacterInitialPos;
		objectAnswerSubmitButton.SetActive(false);

		objectCaseHighlight.SetActive(false);
		objectCase.collision.SetActive(false);
		objectCurrentQuestionWindow.SetActive(false);
		spriteMeasuringLine.gameObject.SetActive(false);

		objectCaseSlot.gameObject.SetActive(false);
		objectCaseSlotHighlight.gameObject.SetActive(false);

		objectCase.spriteRenderer.color = Color.clear;

		// The loop keyed "0" is stopped on the short path, the long path, or by
		// MoveCharacterBackUpwards on a correct answer.
		GetSoundManager().PlaySoundEffectInLoop("0", clipRopeLoop, 1f);

		// With objective y 120, answer 3, input 1, PerOther y -60 and height 100, the target is
		// 120 + 120 + 20 = 260, two slots above the objective.
		float targetPosY = spriteObjective.transform.localPosition.y - (int.Parse(_question.answer) - int.Parse(userAnswerInput)) * objectCaseSnapPerOther.y + 0.2f * (spriteObjective.height);
		
		Debug.Log(objectCharacter.transform.localPosition.y.ToString() + " > " + targetPosY);

		// The second bound stops the descent at the objective's lower half. For input 5 the target
		// of 20 gives way to a floor of 70.
		while (objectCharacter.transform.localPosition.y > targetPosY && objectCharacter.transform.localPosition.y > spriteObjective.transform.localPosition.y - 0.5f * spriteObjective.height)
		{
			objectCharacter.transform.localPosition += Vector3.down * Time.deltaTime * objectCharacterMoveSpeed;

			yield return null;
		}

		// Short answer: stop the rope, pause half a second, then shake four times.
		if (int.Parse(userAnswerInput) < int.Parse(_question.answer))
		{
			GetSoundManager().StopSoundEffectInLoop("0");

			{
				float tTimer = 0f;
				while (tTimer < 0.5f)
				{
					yield return null;
					tTimer += Time.deltaTime;
				}
			}

			GetSoundManager().PlaySoundEffect(clipRopeShake, 1f);

			for (int i = 0; i < 4; i++)
			{
				objectCharacter.transform.localPosition += Vector3.right * 10;

				{
					float tTimer = 0f;
					while (tTimer < 0.06f)
					{
						yield return null;
						tTimer += Time.deltaTime;
					}
				}

				// Subtracting the current x sets the character's x to 0, not back to its starting
				// x.
				objectCharacter.transform.localPosition += Vector3.left * objectCharacter.transform.localPosition.x;

				{
					float tTimer = 0f;
					while (tTimer < 0.06f)
					{
						yield return null;
						tTimer += Time.deltaTime;
					}
				}
			}
		}

		// Long answer: the objective drops on its own coroutine while the character keeps
		// descending for 0.3 seconds.
		if (int.Parse(userAnswerInput) > int.Parse(_question.answer))
		{
			StartCoroutine(DropObjective());

			float tTimer = 0f;
			while (tTimer < 0.3f)
			{
				objectCharacter.transform.localPosition += Vector3.down * Time.deltaTime * objectCharacterMoveSpeed;

				yield return null;
				tTimer += Time.deltaTime;
			}
			GetSoundManager().StopSoundEffectInLoop("0");
		}

		{
			float tTimer = 0f;
			while (tTimer < 0.2f)
			{
				yield return null;
				tTimer += Time.deltaTime;
			}
		}

		// On a correct answer the objective rises for spriteObjectiveRisePeriod, then turns fully
		// transparent.
		if (isAnswerCorrect)
		{
			{
				float tTimer = 0f;
				while (tTimer < spriteObjectiveRisePeriod)
				{
					spriteObjective.transform.localPosition += Vector3.up * Time.deltaTime * spriteObjectiveRiseSpeed;

					yield return null;
					tTimer += Time.deltaTime;
				}
			}

			tempColor.a = 0f;
			spriteObjective.color = tempColor;

			StartCoroutine(MoveCharacterBackUpwards());
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

			if (!isTutorial)
			{
				// Correct counts only grow outside the tutorial, and the score label shows count ×
				// 1000.
				IncreaseUserCorrectCount();
			}
				
			userAnswer.correct = "1";

			ShowCorrect();
			UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = (GetUserCorrectCount() * 1000).ToString();

			yield return new WaitForSeconds(1);

			StartCoroutine(ScreenCoverFadeIn());

			yield return new WaitForSeconds(1);

			if (!isTutorial)
				UpdateCurrentQuestionInProgressBar(true);
			else
            {
				objectTutorialResult[0].SetActive(true);

				// Clearing the flag first means an earlier tap cannot close the tutorial result
				// panel.
				tappedSubmit = false;
				yield return new WaitUntil(() => tappedSubmit);

				objectTutorialResult[0].SetActive(false);
			}

		}
		else
		{
			{
				float tTimer = 0f;
				while (tTimer < 0.4f)
				{
					yield return null;
					tTimer += Time.deltaTime;
				}
			}

			// Swaps the two guards' flips relative to the start of the round.
			objectGuard[0].flip = UIBasicSprite.Flip.Horizontally;
			objectGuard[1].flip = UIBasicSprite.Flip.Nothing;

			{
				float tTimer = 0f;
				while (tTimer < 1f)
				{
					yield return null;
					tTimer += Time.deltaTime;
				}
			}

			spriteScreenFlash.gameObject.SetActive(true);
			spriteScreenFlash.ResetToBeginning();
			spriteScreenFlash.PlayForward();

			GetSoundManager().PlaySoundEffect(clipGuardLaugh, 1f);

			foreach (var guard in objectGuard)
			{
				guard.sprite2D = objectGuardSprite[1];
				guard.width = Mathf.RoundToInt(objectGuardSprite[1].rect.width * objectGuardScale);
				guard.height = Mathf.RoundToInt(objectGuardSprite[1].rect.height * objectGuardScale);
			}

			foreach (var exclaim in objectGuardExclamationMark)
				exclaim.gameObject.SetActive(true);

			{
				// Alpha drops by 0.8 per second by default, so the rise and fade last about 1.25
				// seconds.
				float tAlpha = 1f;
				while (tAlpha > 0f)
				{
					foreach (var exclaim in objectGuardExclamationMark)
					{
						exclaim.transform.localPosition += Vector3.up * Time.deltaTime * objectGuardExclamationMarkRiseSpeed;

						tempColor = Color.white;
						tempColor.a = tAlpha;
						exclaim.color = tempColor;
					}

					yield return null;
					tAlpha -= Time.deltaTime * objectGuardExclamationMarkOpacityDecreaseRate;
				}
			}

			foreach (var exclaim in objectGuardExclamationMark)
			{
				exclaim.gameObject.SetActive(false);

				// Adding -(y + 396) sets every mark's y to -396, wherever it rose to.
				exclaim.transform.localPosition += Vector3.down * (exclaim.transform.localPosition.y + 396f);
			}

			GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);

			userAnswer.correct = "0";
			ShowWrong();
			yield return new WaitForSeconds(1f);

			StartCoroutine(ScreenCoverFadeIn());

			yield return new WaitForSeconds(1f);

			// The flash stays visible until the cover has faded in.
			spriteScreenFlash.gameObject.SetActive(false);

			if (!isTutorial)
				UpdateCurrentQuestionInProgressBar(false);
			else
			{
				objectTutorialResult[1].SetActive(true);

				tappedSubmit = false;
				yield return new WaitUntil(() => tappedSubmit);

				objectTutorialResult[1].SetActive(false);
			}
		}

		yield return null;

		// Only non-tutorial answers are recorded. In accuracy mode a wrong one ends the game, and
		// otherwise NextQuestion runs.
		if (!isTutorial)
		{
			userAnswer.question_id = _question.id;
			userAnswer.answer = userAnswerInput;
			AddUserAnswerIntoList(userAnswer);

			// Accuracy play ends on the first wrong answer and clears the correct count.
			if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
			{
				ResetUserCorrectCount();
				EndGame();
			}
			else
			{
				NextQuestion();
			}
		}
		else
		{
			if (isAnswerCorrect)
            {
				StartGame();
            }
			else
            {
				// A wrong tutorial answer restarts the tutorial loop from step 0. A correct one
				// starts the real game.
				tutorialIndex = 0;
				ProceedToGameTutorial();
			}
		}
	}

	/// <summary>
	/// Raises the cover alpha from 0 by the rate times deltaTime; at rate 1.2 this takes about 0.83
	/// seconds. The cover stays active at full alpha.
	/// </summary>
	IEnumerator ScreenCoverFadeIn()
	{
		StopCoroutine(ScreenCoverFadeOut());
		yield return null;
		spriteScreenCover.gameObject.SetActive(true);

		Color tempColor = spriteScreenCover.color;

		{
			float tAlpha = 0f;
			while (tAlpha < 1f)
			{
				tempColor.a = tAlpha;
				spriteScreenCover.color = tempColor;

				yield return null;
				tAlpha += spriteScreenCoverOpacityAdjustRate * Time.deltaTime;
			}
		}

		tempColor.a = 1f;
		spriteScreenCover.color = tempColor;
	}

	/// <summary>
	/// Lowers the cover alpha from 1 at the same rate, then deactivates the cover.
	/// </summary>
	IEnumerator ScreenCoverFadeOut()
	{
		StopCoroutine(ScreenCoverFadeIn());
		yield return null;

		Color tempColor = spriteScreenCover.color;

		{
			float tAlpha = 1f;
			while (tAlpha > 0f)
			{
				tempColor.a = tAlpha;
				spriteScreenCover.color = tempColor;

				yield return null;
				tAlpha -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime;
			}
		}

		spriteScreenCover.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows only the step at tutorialIndex, if it exists. The index advances during the tutorial
	/// and resets to 0 otherwise.
	/// </summary>
	public void GoToNextTutorialStep()
	{
		foreach (var tObj in tutorialStepObjectList)
			tObj.SetActive(false);

		if (tutorialIndex < tutorialStepObjectList.Count)
		{
			tutorialStepObjectList[tutorialIndex].SetActive(true);
		}

		if (GetCurrentGameStatus() == GameStatus.TUTORIAL) tutorialIndex++;
		else tutorialIndex = 0;
	}

	/// <summary>
	/// Rises at 1.6 times the move speed until y reaches 960, then stops the rope loop.
	/// </summary>
	IEnumerator MoveCharacterBackUpwards()
	{
		yield return null;

		while (objectCharacter.transform.localPosition.y < 960f)
		{
			objectCharacter.transform.localPosition += Vector3.up * Time.deltaTime * objectCharacterMoveSpeed * 1.6f;
			yield return null;
		}

		GetSoundManager().StopSoundEffectInLoop("0");
	}

	/// <summary>
	/// Moves the objective along the normalized direction while rotating it, then plays the landing
	/// clip once it passes objectiveDropEndAtPosition.
	/// </summary>
	IEnumerator DropObjective()
	{
		GetSoundManager().PlaySoundEffect(clipKnockIntoObjective, 1f);

		yield return null;

		while (spriteObjective.transform.localPosition.y > objectiveDropEndAtPosition)
		{
			spriteObjective.transform.localPosition += objectiveDropDirection.normalized * objectiveDropSpeed * Time.deltaTime;
			spriteObjective.transform.Rotate(0f, 0f, Time.deltaTime * objectiveDropRotateRate);

			yield return null;
		}

		GetSoundManager().PlaySoundEffect(clipObjectiveDrop, 1f);
	}
}
