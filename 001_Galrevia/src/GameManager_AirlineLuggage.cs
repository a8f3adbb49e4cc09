/*
 * Runs one round of an arithmetic mini-game: a question "a op b = ?" is shown, four draggable
 * containers carry candidate answers (one correct, at a random slot), and the player picks one by
 * releasing it near the last container. GameLoopPart1 sets up the scene, waits for that drop and
 * calls SubmitAnswer. RunSubmittingAnswer then starts GameLoopPart2, which spells the equation out
 * on the machine display, judges the answer and routes to the next question, the end of the game
 * or the tutorial. The two coroutines and Update share the flags isInSubmitLoop, isDragging and
 * tappedSubmit and the chosen value in userAnswerInput. Questions come from the JSON response,
 * from generated dummy data or from a fixed tutorial question.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using Newtonsoft.Json;

public class GameManager_AirlineLuggage : GameManager_ZapZapMath {

    /// <summary>
    /// Typed wrapper, so that JsonConvert fills data as a ResponseData_P262 rather than the base
    /// type.
    /// </summary>
    public class JsonResponse_P262 : JsonResponse {
        public ResponseData_P262 data { get; set; }
    }

    /// <summary>
    /// Normal mode reads questions by the current question index. Adaptive mode reads
    /// all_questions, which holds one group per difficulty.
    /// </summary>
    public class ResponseData_P262 : ResponseData {
        public List<ResponseQuestion_P262> questions { get; set; }
        public List<ResponseData_P262_Question> all_questions {get; set;}
    }

    /// <summary>
    /// difficulty is kept as text. DeserializeObjectFromJson parses it with int.Parse, while
    /// GetQuestions compares it as a string against the level number's ToString().
    /// </summary>
    public class ResponseData_P262_Question {
        public string difficulty {get; set;}
        public List<ResponseQuestion_P262> questions {get; set;}
    }

    /// <summary>
    /// The two operands and the operator go to separate labels and to the machine display. The
    /// inherited answer is compared to the chosen label's text as a plain string.
    /// </summary>
    public class ResponseQuestion_P262 : ResponseQuestion {
        public string question_number1;
        public string question_operator;
        public string question_number2;
    }
	/// <summary>
	/// Set once in DeserializeObjectFromJson; every non-dummy question lookup reads from it.
	/// </summary>
	private JsonResponse_P262 questionData;

    /// <summary>
    /// Holds the label text of the chosen container. GameLoopPart1 writes it, and GameLoopPart2
    /// both displays it and judges it.
    /// </summary>
    private string userAnswerInput = string.Empty;

    /// <summary>
    /// Filled by GenerateDummyQuestions and indexed by GetCurrentQuestionIndex when useDummyData is
    /// set.
    /// </summary>
    private List<ResponseQuestion_P262> dummyQuestionList = new List<ResponseQuestion_P262>();

    public UI2DSprite spriteScreenCover;                            // the cover picture of the screen that run animation
    public float spriteScreenCoverOpacityAdjustRate = 1.2f;         // fade in and out rate

    /// <summary>
    /// Indices 0 to 3 are the four answer choices. The last element is the target container that a
    /// choice is dropped on.
    /// </summary>
    public UITweener[] objectContainer;                                     // the group of container to move around
    public BoxCollider2D[] objectContainerCollider;                         // the collider of the containers. We need to make them not clickable during some animation
    /// <summary>
    /// Filled in OnStart in the same order as objectContainer; Update reads the first four entries
    /// as the home positions of the choices.
    /// </summary>
    private List<Vector3> objectContainerPosInitial = new List<Vector3>();  // the initial positions of the containers
    public float objectContainerPosInitialLerpRate = 8f;                 // rate when lerp back the container to their initial position
    /// <summary>
    /// Example: a released choice whose centre is 150 units from the target is within 200, so it is
    /// submitted; at 250 it is not.
    /// </summary>
    public float objectContainerSubmitRange = 200f;                         // the area that within the last container plus this range will proceed to Submit the answer (in pixel in 1280x720 resolution)
    /// <summary>
    /// Each frame of the wait loop clamps every container to x in [-400, 400] and y in [-750, 750],
    /// so a container dragged to x = 520 is put back at 400.
    /// </summary>
    public Vector2 objectContainerAreaBound = new Vector2(400f, 750f);      // the valid area where the container will be clamped at so it's not go out of the play area

    /// <summary>
    /// Indices 0 to 3 label the choices, 4 and 5 the two operands, and 6 the answer slot, which
    /// shows "?" until a choice is dropped.
    /// </summary>
    public UILabel[] objectContainerLabel;                                  // the label on the containers that store the number
    /// <summary>
    /// At question start only the first six are shown; the last one is turned on when the answer is
    /// submitted.
    /// </summary>
    public GameObject[] objectContainerContents;                            // the container's content
    public GameObject[] objectContainerContent1Set;                         // the container's content for 1st box
    public GameObject[] objectContainerContent2Set;                         // the container's content for 2nd box
    public GameObject[] objectContainerContent3Set;                         // the container's content for 3rd box
    public GameObject[] objectContainerContent4Set;                         // the container's content for 4th box
    public GameObject[] objectContainerContent5Set;                         // the container's content for 5th box
    public GameObject[] objectContainerContent6Set;                         // the container's content for 6th box
    public GameObject[] objectContainerContent7Set;                         // the container's content for 7th box

    public UI2DSprite spriteContainerAnswer;                        // the sprite for the chosen correct answer container
    /// <summary>
    /// Set at question start and raised to 1 once a container is dropped.
    /// </summary>
    public float spriteContainerAnswerInactiveAlpha = 0.5f;         // this is the alpha of the sprite when it's pending for answer
    public ParticleSystem particleSystemContainerAnswer;            // particleSystem that run when the container arrives

    /// <summary>
    /// The drop bump moves the target container down by the intensity after one duration, then back
    /// up after a second one: 20 units down and back over 0.2 s with the defaults.
    /// </summary>
    public float objectContainerAnswerBumpDuration = 0.1f;            // the time between container bump
    public float objectContainerAnswerBumpIntensity = 20f;          // the pixel of the bump intensity

    public GameObject[] objectSign;                                     // opearator sign
    public GameObject[] objectSignOperator;                             // storing operator sign, + or -
    public UILabel[] objectSignLabel;                                   // operator label for operator_sign and equal_sign

    public GameObject[] listGroupMovableScene;                      // list of group of objects that will be move on the right after container's drop

    public float listGroupMovableSceneDelay = 0.7f;                     // delay before starting to move the object
    public float listGroupMovableSceneSpeed = 1800f;                    // the speed that the group is moving right

    public GameObject[] listObjectMoveAway;                         // list of objects that will be moving away and soon destroyed

    public float listObjectMoveAwaySpeed = 1000f;                           // speed of the object move away

    public GameObject[] listMachineResultIcon;                      // list of icon to be display at the machine when the result us out

    public UILabel labelMachineDisplay;                             // label on screen that showing the question

    public float delayBeforeDisplayingResult = 3.5f;                // the delay between the answer being submitted and the machine results

	// TUTORIAL STUFF
	public GameObject[] objectTutorialResult;
	/// <summary>
	/// Advanced by GoToNextTutorialStep while the game status is TUTORIAL; set back to 0 after a
	/// wrong tutorial answer.
	/// </summary>
	int tutorialIndex = 0;
	public List<GameObject> tutorialStepObjectList = new List<GameObject>(); 

    [Header("Adaptive Learning Addiotnal Settings")]
    public CorrectAnswerDisplay panelAnswerDisplay;                         // panel to display the correct answer
    public GameObject[] objectAnswerDisplayOperator;                         // storing operator sign, + or -
	public UILabel[] labelAnswerDisplay;                                    // answer display label

	[Header("SFX")]
	public AudioClip clipBeltMove;
	public AudioClip clipLuggageDrop;
	public AudioClip clipMachineBeep;
	public AudioClip clipMachineRight;
	public AudioClip clipMachineWrong;

    [Header("Pro-motion Hand")]
    public GameObject objectPremotionHand;
    /// <summary>
    /// Counts seconds without dragging during the wait loop and decides when the hand hint appears.
    /// </summary>
    float floatIdleTimer = 0f;


    /// <summary>
    /// Besides storing the response, adaptive mode builds a map from each difficulty to its
    /// question count. A non-numeric difficulty makes int.Parse throw, and a repeated difficulty
    /// makes Dictionary.Add throw.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<GameManager_AirlineLuggage.JsonResponse_P262>(jsonString);
        if(GameSetting.IsAdaptiveLearningMode())
        {
	        if(AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }
            
            Dictionary<int, int> totalQuestionsForDifficulties = new Dictionary<int, int>();
            for(int i = 0; i < questionData.data.all_questions.Count; i++)
            {
                totalQuestionsForDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulties);
        }
	}

    /// <summary>
    /// Linear scan that returns the first group whose difficulty text matches, or null when no
    /// group matches.
    /// </summary>
    private List<ResponseQuestion_P262> GetQuestions(string difficulty)
    {
        for(int i =  0; i < questionData.data.all_questions.Count; i++)
        {
            if(questionData.data.all_questions[i].difficulty == difficulty)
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
    /// Picks the question source in order: the fixed tutorial question during TUTORIAL, dummy data,
    /// the normal-mode list by index, or the adaptive group for the current level by the manager's
    /// index. If none of these applies, it falls through to the same fixed 20 + 10 = 30 question.
    /// </summary>
    protected ResponseQuestion_P262 GetCurrentQuestion()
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
                    int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P262> questions = GetQuestions(difficulty.ToString());
                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[questionIndex];
                }
	        }
	        else
	        {
	        	return dummyQuestionList[GetCurrentQuestionIndex()];
	        }
        }

        // dummy data
        ResponseQuestion_P262 qn = new ResponseQuestion_P262();
        qn.id = "0";
        qn.question = "Solve this equation!";
        qn.question_number1 = "20";
        qn.question_operator = "+";
        qn.question_number2 = "10";
        qn.answer = "30";
        qn.difficulty = "1";
        return qn;
    }

	/// <summary>
	/// The cover starts visible so that the first ScreenCoverFadeOut has something to fade.
	/// Colliders stay off until GameLoopPart1 finishes the belt animation.
	/// </summary>
	protected override void OnStart()
	{
        if(objectPremotionHand != null)
        {
           objectPremotionHand.SetActive(false);
        }
		spriteScreenCover.gameObject.SetActive(true);
		foreach(UITweener o in objectContainer)
		{
			o.gameObject.SetActive(true);
			// Positions are captured here, before any tween or drag moves the containers, and
			// Update later lerps choices back to them.
			objectContainerPosInitial.Add(o.transform.localPosition);
		}

		foreach(BoxCollider2D c in objectContainerCollider)
		{
			c.enabled = false;
		}

        if(SingletonForScene<VoiceOverAssetBundleManager>.Instance != null)
            SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

	}

    /// <summary>
    /// In adaptive mode the manager's question callbacks start a new round through
    /// ProceedToPlayingGame.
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
	/// Every entry point below just starts one of the two coroutines; the tutorial variants pass
	/// true.
	/// </summary>
	protected override void OnGameStarted()
	{
		StartCoroutine(GameLoopPart1());
	}

	protected override void OnGameEnded()
	{
	}

	protected override void InitializeQuestion()
	{
	}

	protected override void ProceedToGameTutorial()
	{
		StartCoroutine(GameLoopPart1(true));
	}

	protected override void ProceedToPlayingGame()
	{
        StartCoroutine(GameLoopPart1());
	}

    protected override void OnAnswerSubmitted()
    {
    }

	protected override void RunSubmittingAnswer()
	{
		StartCoroutine(GameLoopPart2());
	}

	protected override void RunSubmittingAnswerForTutorial()
	{
		StartCoroutine(GameLoopPart2(true));
	}

	protected override void RunNextQuestionAnimation()
	{
        StartCoroutine(GameLoopPart1());
	}
	
	/// <summary>
	/// Builds five questions with a 50/50 chance of + or -, using operands from 1 to 99. Addition
	/// rerolls until the sum is at most 100 (70 + 40 is rejected). Subtraction rerolls until num1
	/// is greater than num2, so every difference is at least 1.
	/// </summary>
	protected override void GenerateDummyQuestions()
	{
		for(int h = 0; h < 5; h++)
		{
			int randomOp = UnityEngine.Random.Range(0, 2);
			bool isMinus = (randomOp == 0);

			ResponseQuestion_P262 qn = new ResponseQuestion_P262();
			qn.id = h.ToString();
	        qn.question = "Solve this equation!";

	        if(!isMinus)
	        {
		        int num1 = 0; 
		        int num2 = 0;

		        do 
		        {
		        	num1 = UnityEngine.Random.Range(1, 100);
		        	num2 = UnityEngine.Random.Range(1, 100);
		        } while(num1 + num2 > 100);

		        qn.question_number1 = num1.ToString();
	        	qn.question_operator = "+";
		        qn.question_number2 = num2.ToString();
		        qn.answer = (num1 + num2).ToString();
		    }
		    else
		    {
		    	int num1 = 0; 
		        int num2 = 0;

		        do 
		        {
		        	num1 = UnityEngine.Random.Range(1, 100);
		        	num2 = UnityEngine.Random.Range(1, 100);
		        } while(num1 - num2 <= 0);

		        // swap
		        if(num2 > num1)
		        {
		        	int temp = num1;
		        	num1 = num2;
		        	num2 = temp;
		        }

		        qn.question_number1 = num1.ToString();
	        	qn.question_operator = "-";
		        qn.question_number2 = num2.ToString();
		        qn.answer = (num1 - num2).ToString();
		    }

	        qn.difficulty = "1";

	        dummyQuestionList.Add(qn);

	        // Logs each generated question with its answer, numbered from 1.
	        Debug.Log((h+1).ToString() + ": " + qn.question + " | " + qn.answer);
		}
	}

    /// <summary>
    /// While answers are accepted and nothing is being dragged, each choice moves a fraction of the
    /// way home every frame. At 60 fps that fraction is about 1/60 * 8 ≈ 0.13, so a released
    /// container glides back unless the wait loop submits it first.
    /// </summary>
    private void Update()
    {
        if(isInSubmitLoop && !isDragging)
        {
            for(int i = 0; i < 4; i++)
            {
                objectContainer[i].transform.localPosition = Vector3.Lerp(objectContainer[i].transform.localPosition, 
                    objectContainerPosInitial[i], Time.deltaTime * objectContainerPosInitialLerpRate );
            }
        }
    }

	/// <summary>
	/// Shared signal: set by the button and by the proximity check, and cleared before each wait so
	/// that an old tap cannot end it.
	/// </summary>
	bool tappedSubmit = false;

	public void TapButtonSubmit()
	{
		tappedSubmit = true;
	}

	/// <summary>
	/// Set and cleared by DragOn and DragOff; it pauses both the homing in Update and the proximity
	/// check.
	/// </summary>
	bool isDragging = false;
	public void DragOn()
	{
		isDragging = true;
	}

	public void DragOff()
	{
		isDragging = false;
	}

	/// <summary>
	/// Cleared at the start of GameLoopPart1 and set once the choices become clickable; Update only
	/// moves containers while it is true.
	/// </summary>
	bool isInSubmitLoop = false;

	// when the question is shown
	IEnumerator GameLoopPart1(bool isTutorial = false)
	{
		// Delays setup by one frame after the coroutine is started.
		yield return null;

		// -1 means no container has been chosen yet.
		int selectedContainerID = -1;

		// Integer Range excludes the upper bound, so the correct answer lands in slot 0, 1, 2 or
		// 3.
		int correctContainer = UnityEngine.Random.Range(0, 4);

		isInSubmitLoop = false;

        floatIdleTimer = 0;

		StopCoroutine(MoveObjectsAway());

		// get the question data + set up the scene

		ResponseQuestion_P262 _question = GetCurrentQuestion();

		// question
		objectContainerLabel[4].text = _question.question_number1;
		objectContainerLabel[5].text = _question.question_number2;
		objectContainerLabel[6].text = "?";

		objectSignLabel[0].text = _question.question_operator;
		objectSignLabel[1].text = "=";

		// Only "+" and "-" show a sign object; any other operator text appears only in the label.
		objectSignOperator[0].SetActive(_question.question_operator == "+");
		objectSignOperator[1].SetActive(_question.question_operator == "-");

        // Fills in the correct-answer panel in advance, because GameLoopPart2 shows it after a
        // wrong answer in adaptive mode.
        if(GameSetting.IsAdaptiveLearningMode())
        {
            if(labelAnswerDisplay.Length > 0)
            {
                labelAnswerDisplay[0].text = _question.question_number1;
                labelAnswerDisplay[1].text = _question.question_number2;
                labelAnswerDisplay[2].text = _question.answer;
            }

            if(objectAnswerDisplayOperator.Length > 0)
            {
		        objectAnswerDisplayOperator[0].SetActive(_question.question_operator == "+");
		        objectAnswerDisplayOperator[1].SetActive(_question.question_operator == "-");
            }
        }

		// deactivate all random stuff
		foreach(GameObject g in objectContainerContents) g.SetActive(false);

		foreach(GameObject g in objectContainerContent1Set) g.SetActive(false);
		foreach(GameObject g in objectContainerContent2Set) g.SetActive(false);
		foreach(GameObject g in objectContainerContent3Set) g.SetActive(false);
		foreach(GameObject g in objectContainerContent4Set) g.SetActive(false);
		foreach(GameObject g in objectContainerContent5Set) g.SetActive(false);
		foreach(GameObject g in objectContainerContent6Set) g.SetActive(false);
		foreach(GameObject g in objectContainerContent7Set) g.SetActive(false);

		foreach(GameObject g in listMachineResultIcon) g.SetActive(false);

		// activate random stuff
		objectContainerContent1Set[UnityEngine.Random.Range(0, objectContainerContent1Set.Length)].SetActive(true);
		objectContainerContent2Set[UnityEngine.Random.Range(0, objectContainerContent2Set.Length)].SetActive(true);
		objectContainerContent3Set[UnityEngine.Random.Range(0, objectContainerContent3Set.Length)].SetActive(true);
		objectContainerContent4Set[UnityEngine.Random.Range(0, objectContainerContent4Set.Length)].SetActive(true);
		objectContainerContent5Set[UnityEngine.Random.Range(0, objectContainerContent5Set.Length)].SetActive(true);
		objectContainerContent6Set[UnityEngine.Random.Range(0, objectContainerContent6Set.Length)].SetActive(true);
		objectContainerContent7Set[UnityEngine.Random.Range(0, objectContainerContent7Set.Length)].SetActive(true);

		// set the answer container to its pending alpha
		spriteContainerAnswer.alpha = spriteContainerAnswerInactiveAlpha;

		// first 6 contents only
		for(int c = 0; c < 6; c++) objectContainerContents[c].SetActive(true);

		// reset positions

		foreach(GameObject g in listGroupMovableScene) g.transform.localPosition = Vector3.zero;

		// Replays each container's entry tween from its start.
		foreach(UITweener o in objectContainer) 
		{
			o.gameObject.SetActive(true);
			o.ResetToBeginning();
			o.PlayForward();
		}

		foreach(GameObject o in objectSign) 
		{
			o.SetActive(true);
			o.GetComponent<TweenPosition>().ResetToBeginning();
			o.GetComponent<TweenPosition>().PlayForward();

			o.GetComponent<TweenRotation>().ResetToBeginning();
			o.GetComponent<TweenRotation>().PlayForward();
		}

		// display choices
		for(int f = 0; f < 4; f++)
		{
			if(f == correctContainer) 
			{
				objectContainerLabel[f].text = _question.answer;
			}
			else
			{
				do {
					objectContainerLabel[f].text = UnityEngine.Random.Range(1, 100).ToString();
				} while (objectContainerLabel[f].text == _question.answer);
			}
		}

		// Fades the cover out while the containers tween in.
		StartCoroutine(ScreenCoverFadeOut());

		if(clipBeltMove != null)
			GetSoundManager().PlaySoundEffectInLoop("clipBeltMove", clipBeltMove);

		// The belt sound plays for 1.4 s, then there is a further 2.1 s wait, so the choices
		// become clickable about 3.5 s after setup.
		yield return new WaitForSeconds(0.4f + 1f);

		if(clipBeltMove != null)
			GetSoundManager().StopSoundEffectInLoop("clipBeltMove");

		yield return new WaitForSeconds(2.1f);

		for(int g = 0; g < 4; g++)
		{
			objectContainerCollider[g].enabled = true;
		}

		// Clears input left over from earlier, so that a stale tap or drag does not affect the new
		// wait.
		tappedSubmit = false;
		isDragging = false;
		
		isInSubmitLoop = true;
		if(isTutorial)
			GoToNextTutorialStep();

        if(GameSetting.IsAdaptiveLearningMode())
        {
		AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

		// Polls once per frame until a choice is released within range of the last container. The
		// lowest index within range wins.
		while(true)
		{
			if(!isDragging)
			{
				for(int g = 0; g < 4; g++)
				{

					if(Vector3.Distance(objectContainer[g].transform.localPosition, 
						objectContainer[objectContainer.Length-1].transform.localPosition) 
						< objectContainerSubmitRange)
					{
						selectedContainerID = g;
						Debug.Log("Submitting answer with container #" + g);
						tappedSubmit = true;
						break;
					}
				}
			}

			// A button tap alone, with no container chosen, is ignored and the loop keeps waiting.
			if(tappedSubmit && selectedContainerID >= 0)
			{
				break;
			}
			tappedSubmit = false;

			// clamp position
			foreach(UITweener o in objectContainer)
			{
				Vector3 _p = o.transform.localPosition;
				_p.x = Mathf.Clamp(_p.x, -objectContainerAreaBound.x, objectContainerAreaBound.x);
				_p.y = Mathf.Clamp(_p.y, -objectContainerAreaBound.y, objectContainerAreaBound.y);

				o.transform.localPosition = _p;
			}

			if(tappedSubmit && Debug.isDebugBuild == true)
				break;

            // The idle timer grows only while nothing is dragged and resets as soon as a drag
            // starts.
            if (objectPremotionHand != null)
            {
                if (isDragging == false)
                {
                    floatIdleTimer += Time.deltaTime;
                }
                else
                {
                    floatIdleTimer = 0;
                }
            }

            if (objectPremotionHand != null)
                objectPremotionHand.SetActive( (GetPlayingDifficultyLevel() == 1 && floatIdleTimer > 5.0f) || floatIdleTimer > 10.0f );

			yield return null;
		}

        if(objectPremotionHand != null)
            objectPremotionHand.SetActive(false);
		// submits the answer
		for(int g = 0; g < 4; g++)
		{
			objectContainerCollider[g].enabled = false;
		}

		// The chosen container is hidden and its value moves to the answer slot. The chained
		// assignment also stores it in userAnswerInput.
		objectContainer[selectedContainerID].gameObject.SetActive(false);
		spriteContainerAnswer.alpha = 1f;
		objectContainerContents[objectContainerContents.Length-1].SetActive(true);
		objectContainerLabel[6].text = userAnswerInput = objectContainerLabel[selectedContainerID].text;
		objectContainerLabel[selectedContainerID].text = "0";

		if(particleSystemContainerAnswer != null) particleSystemContainerAnswer.Play();

		Debug.Log("The container has value \"" + userAnswerInput + "\".");

		if(clipLuggageDrop != null)
			GetSoundManager().PlaySoundEffect(clipLuggageDrop);

		// A short down-and-up nudge of the target container, timed to the drop sound.
		yield return new WaitForSeconds(objectContainerAnswerBumpDuration);
		objectContainer[objectContainer.Length-1].transform.localPosition += Vector3.down * objectContainerAnswerBumpIntensity;
		yield return new WaitForSeconds(objectContainerAnswerBumpDuration);
		objectContainer[objectContainer.Length-1].transform.localPosition += Vector3.up * objectContainerAnswerBumpIntensity;

		// Hands the chosen value on through the inherited submit path.
		SubmitAnswer();

	}

	// after answer is being submitted
	IEnumerator GameLoopPart2(bool isTutorial = false)
	{
		JsonAnswer userAnswer = new JsonAnswer();
		var _currentQuestion = GetCurrentQuestion();

        labelMachineDisplay.text = string.Empty;

		yield return new WaitForSeconds(0.5f);

		StartCoroutine(MoveObjectsAway());
		StartCoroutine(MoveGroupMovableScene());
		// This wait covers both the 0.5 s before the scroll starts and the scroll itself, so the
		// machine display starts about 4 s after submission with the defaults.
		yield return new WaitForSeconds(delayBeforeDisplayingResult);

		// Each level shortens the beep gap by 0.03 s: 0.25 s at level 1, and 0.25 - 2 * 0.03 =
		// 0.19 s at level 3.
		float waitPeriod = 0.25f - ((GetPlayingDifficultyLevel()-1)*0.03f);
		labelMachineDisplay.text = _currentQuestion.question_number1; 
		if(clipMachineBeep != null)
			GetSoundManager().PlaySoundEffect(clipMachineBeep);

		yield return new WaitForSeconds(waitPeriod);
		labelMachineDisplay.text += " " + _currentQuestion.question_operator; 
		if(clipMachineBeep != null)
			GetSoundManager().PlaySoundEffect(clipMachineBeep);

		yield return new WaitForSeconds(waitPeriod);
		labelMachineDisplay.text += " " + _currentQuestion.question_number2; 
		if(clipMachineBeep != null)
			GetSoundManager().PlaySoundEffect(clipMachineBeep);

		yield return new WaitForSeconds(waitPeriod);
		labelMachineDisplay.text += " ="; 
		if(clipMachineBeep != null)
			GetSoundManager().PlaySoundEffect(clipMachineBeep);

		yield return new WaitForSeconds(waitPeriod);
		labelMachineDisplay.text += " " + userAnswerInput;
		if(clipMachineBeep != null)
			GetSoundManager().PlaySoundEffect(clipMachineBeep);

		yield return new WaitForSeconds(waitPeriod*2);
		// Plain string equality, so "30" matches only "30" and not "030" or "30 ".
		bool isAnswerCorrect = (userAnswerInput == _currentQuestion.answer);

		if(isAnswerCorrect)
		{
			GetSoundManager().PlaySoundEffect(clipMachineRight);
			listMachineResultIcon[0].SetActive(true);
			listMachineResultIcon[0].GetComponent<TweenScale>().ResetToBeginning();
			listMachineResultIcon[0].GetComponent<TweenScale>().PlayForward();
			yield return new WaitForSeconds(1.2f);
		}
		else
		{
			GetSoundManager().PlaySoundEffect(clipMachineWrong);
			listMachineResultIcon[1].SetActive(true);
			listMachineResultIcon[1].GetComponent<TweenScale>().ResetToBeginning();
			listMachineResultIcon[1].GetComponent<TweenScale>().PlayForward();
			yield return new WaitForSeconds(1.2f);
		}
		
		// Normal mode shows the feedback, fades the cover in, and then either records progress or,
		// in the tutorial, waits for a button tap.
		if (GameSetting.IsNormalGameMode())
        {
            // THIS IS TO DISPLAY FEEDBACK
            if (isAnswerCorrect)
            {
                // sound
                GetSoundManager().PlaySoundEffect(winningSoundClip);

                if (!isTutorial) {
                    IncreaseUserCorrectCount();
                }

                userAnswer.correct = "1";
                ShowCorrect();

                // The score is the correct count times 1000, so 3 correct answers show "3000".
                UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = (GetUserCorrectCount() * 1000).ToString();

                yield return new WaitForSeconds(1);
                StartCoroutine(ScreenCoverFadeIn());
                yield return new WaitForSeconds(1);

                if (!isTutorial) {
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                }
                else {
                    objectTutorialResult[0].SetActive(true);

                    // Cleared before the wait so that only a new tap dismisses the tutorial
                    // result.
                    tappedSubmit = false;
                    yield return new WaitUntil(()=>tappedSubmit == true);

                    objectTutorialResult[0].SetActive(false);
                }
            }
            else
            {
                // sound
                GetSoundManager().PlaySoundEffect(losingSoundClip);
                
                userAnswer.correct = "0";

                ShowWrong();

                yield return new WaitForSeconds(1);

                StartCoroutine(ScreenCoverFadeIn());
                yield return new WaitForSeconds(1);

                if (!isTutorial) {
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                }
                else {
                    objectTutorialResult[1].SetActive(true);

                    tappedSubmit = false;
                    yield return new WaitUntil(()=>tappedSubmit == true);

                    objectTutorialResult[1].SetActive(false);
                }
            }


            // Outside the tutorial, the answer is recorded before the game either ends or moves
            // on.
            if (!isTutorial) {
                userAnswer.question_id = _currentQuestion.id;
                userAnswer.answer = userAnswerInput;
                AddUserAnswerIntoList(userAnswer);
                            
                // In accuracy mode the first wrong answer resets the correct count and ends the
                // game.
                if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
                    ResetUserCorrectCount();
                    EndGame();
                }
                else
                    NextQuestion();
            }
            else {
                // A correct tutorial answer starts the real game; a wrong one restarts the
                // tutorial from step 0.
                if (isAnswerCorrect)
                {
                    StartGame();
                }
                else {
                    tutorialIndex = 0;
                    ProceedToGameTutorial();
                }
            }
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // The cover starts fading at once. A wrong answer also shows the correct-answer panel
            // for 3 s before the sequence continues.
            StartCoroutine(ScreenCoverFadeIn());

            if (isAnswerCorrect)
            {
                GetSoundManager().PlaySoundEffect(winningSoundClip);
                IncreaseUserCorrectCount();
                userAnswer.correct = "1";
                ShowCorrect();
            }
            else 
            {
                GetSoundManager().PlaySoundEffect(losingSoundClip);
                userAnswer.correct = "0";
                ShowWrong();

                yield return new WaitForSeconds(1.5f);

                panelAnswerDisplay.PlayCorrectPanelIn();
                yield return new WaitForSeconds(3f);
                panelAnswerDisplay.PlayCorrectPanelOut();
                yield return new WaitForSeconds(0.5f);
            }

            // do-while waits at least one frame, then until the adaptive feedback animation
            // finishes, before progress is reported.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());

            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = userAnswerInput;
            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
        }
	}

    /// <summary>
    /// Raises the cover alpha from 0 by the rate per second: about 0.83 s at 1.2. The final
    /// assignment pins it to exactly 1, because the loop can stop just short.
    /// </summary>
    IEnumerator ScreenCoverFadeIn()
    {
		StopCoroutine(ScreenCoverFadeOut());
		yield return null;

        spriteScreenCover.gameObject.SetActive(true);

        Color tc = spriteScreenCover.color;
        for(float f = 0; f < 1;)
        {
            tc.a = f;
            spriteScreenCover.color = tc;

            yield return null;
            f += spriteScreenCoverOpacityAdjustRate * Time.deltaTime;
        }
        tc.a = 1;
        spriteScreenCover.color = tc;
    }

    /// <summary>
    /// Lowers the alpha from 1 by the same rate, then deactivates the cover without writing a final
    /// 0. The next fade in restarts from 0.
    /// </summary>
    IEnumerator ScreenCoverFadeOut()
    {
		StopCoroutine(ScreenCoverFadeIn());
		yield return null;

        Color tc = spriteScreenCover.color;
        for(float f = 1; f > 0;)
        {
            tc.a = f;
            spriteScreenCover.color = tc;

            yield return null;
            f -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime;
        }
        spriteScreenCover.gameObject.SetActive(false);
    }

	/// <summary>
	/// Hides every step and shows the one at tutorialIndex; an index past the end shows none. The
	/// index advances only while the status is TUTORIAL and is reset to 0 otherwise.
	/// </summary>
	public void GoToNextTutorialStep()
	{

		foreach(GameObject g in tutorialStepObjectList)
		{
			g.SetActive(false);
		}

		if(tutorialIndex < tutorialStepObjectList.Count)
		{
			tutorialStepObjectList[tutorialIndex].SetActive(true);
		}

		if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
			tutorialIndex++;
		else
			tutorialIndex = 0;

	}

	/// <summary>
	/// Moves the objects right each frame until the accumulated distance reaches 1440 units, about
	/// 1.44 s at speed 1000, with the belt sound looping meanwhile. Their positions are not reset
	/// here.
	/// </summary>
	IEnumerator MoveObjectsAway()
	{
		yield return null;

		if(clipBeltMove != null)
			GetSoundManager().PlaySoundEffectInLoop("clipBeltMove", clipBeltMove);

		for(float f = 0; f < 1440;)
		{
			foreach(GameObject o in listObjectMoveAway)
			{
				o.transform.localPosition += Vector3.right * Time.deltaTime * listObjectMoveAwaySpeed;
			}
			
			yield return null;
			f += Time.deltaTime * listObjectMoveAwaySpeed ;
		}

		if(clipBeltMove != null)
			GetSoundManager().StopSoundEffectInLoop("clipBeltMove");
	}

	/// <summary>
	/// After the delay, sets the group's position from the distance travelled rather than adding to
	/// it. At 1800 units per second it reaches 1440 in about 0.8 s.
	/// </summary>
	IEnumerator MoveGroupMovableScene()
	{
		yield return new WaitForSeconds(listGroupMovableSceneDelay);

		for(float f = 0; f < 1440;)
		{
			foreach(GameObject o in listGroupMovableScene)
			{
				o.transform.localPosition = Vector3.left * f;
			}
			
			yield return null;
			f += Time.deltaTime * listGroupMovableSceneSpeed ;
		}

		// Snaps the group to exactly -1440, since the last frame's step can stop short of it.
		foreach(GameObject o in listGroupMovableScene)
		{
			o.transform.localPosition = Vector3.left * 1440;
		}
	
	}
}
