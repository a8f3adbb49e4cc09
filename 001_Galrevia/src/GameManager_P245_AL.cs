/*
 * Runs a multiple-choice arithmetic round. Each question is parsed, four distinct distractors are
 * generated around the answer, and five answer nodes are laid out under the spy's arm before
 * Anim_Start plays the intro. Control goes InitializeQuestion → Question_SetUp → Anim_Start. A
 * node press runs Button_Anim, which copies the picked value into the submission label. A submit
 * runs Anim_Submit → Question_Submit, which records the result and, in normal mode, calls
 * NextQuestion or EndGame. The public bool_Submitting flag is shared with the answer nodes as a
 * lock: it is set from OnStart and through each submission, and only the end of Anim_Start or of
 * Button_Anim clears it.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class GameManager_P245_AL : GameManager_ZapZapMath
{

    /// <summary>
    /// These types mirror the JSON: data.questions is the flat list read in normal mode, and
    /// data.all_questions groups questions by difficulty for adaptive mode.
    /// </summary>
    public class JsonResponse_P245 : JsonResponse
    {
        public ResponseData_P245 data { get; set; }
    }

    public class ResponseData_P245 : ResponseData
    {
        public List<ResponseQuestion_P245> questions { get; set; }

        public List<ResponseData_P245_Question> all_questions { get; set; }
    }

	public class ResponseData_P245_Question
	{
		public string difficulty { get; set; }

		public List<ResponseQuestion_P245> questions { get; set; }
	}

    public class ResponseQuestion_P245: ResponseQuestion{}

    /// <summary>
    /// Stays null until DeserializeObjectFromJson runs; Question_SetUp treats null as the cue to
    /// generate dummy questions.
    /// </summary>
    JsonResponse_P245 questionData = null;
    List<ResponseQuestion_P245> dummyQuestionList;

    /// <summary>
    /// question always starts with a comma so that Split(',')[1] in Question_SetUp is the text to
    /// show; answer is compared as a string against the picked label.
    /// </summary>
    string question;
    string answer;
    /// <summary>
    /// Set in Anim_Submit and read again in Question_Submit after several yields.
    /// </summary>
    bool bool_QuestionCorrect;
    public bool bool_Submitting;

    public int int_QuestionInt;
    bool isAnimating;
    UILabel nodeUILabel;
    float totalNodeWidth;
    string string_Submit;

		/// <summary>
		/// In adaptive mode, builds a map from each difficulty level to its question count. For
		/// example, groups "1" with 8 questions and "2" with 6 give {1: 8, 2: 6}. int.Parse throws
		/// on a non-numeric difficulty, and Dictionary.Add throws if two groups share a level.
		/// </summary>
		protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P245>(jsonString);

		if (GameSetting.IsAdaptiveLearningMode())
		{
			if (AdaptiveLearningManager.Instance.GetIsOnline())
			{
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
			}

			Dictionary<int, int> totalQuestionPerLevel = new Dictionary<int, int>();
			for (int i = 0, length = questionData.data.all_questions.Count; i < length; i++)
			{
				totalQuestionPerLevel.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
			}

			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionPerLevel);
		}
    }

	/// <summary>
	/// Linear search with exact string equality, so level 1 from GetCurrentQuestion matches "1" but
	/// not "01"; returns null when no group matches.
	/// </summary>
	private List<ResponseQuestion_P245> GetQuestions(string difficulty)
	{
		for (int i = 0, length = questionData.data.all_questions.Count; i < length; i++)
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
		/// Picks the current question by mode: from the flat list by the base index in normal mode,
		/// from the adaptive manager's level and index in adaptive mode, and from the dummy list in
		/// the tutorial or when useDummyData is set.
		/// </summary>
		protected ResponseQuestion_P245 GetCurrentQuestion()
		{
			if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
			{
				if (!useDummyData)
				{
					if (GameSetting.IsNormalGameMode())
					{
						return questionData.data.questions[GetCurrentQuestionIndex()];
					}
					else if (GameSetting.IsAdaptiveLearningMode())
					{
						int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                        List<ResponseQuestion_P245> questionList = GetQuestions(currentDifficultyLevel.ToString());
                        int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
						return questionList[currentQuestionIndex];
					}
				}
				else
				{
                    return dummyQuestionList[GetCurrentQuestionIndex()];
                }
			}

            // This line is reached during GameStatus.TUTORIAL, and also when neither mode flag is
            // set.
            return dummyQuestionList[GetCurrentQuestionIndex()];
		}

	List<GameObject> list_Blanks = new List<GameObject>();
    /// <summary>
    /// Holds the five label values for the current question, the correct answer among them, and is
    /// rebuilt by each Question_SetUp.
    /// </summary>
    List<string> list_AnswersToSpawn = new List<string>();





    public GameObject panel_Game;
    public GameObject spy;
    public GameObject spy_Arm;
    public GameObject spy_Hand;
    public GameObject guard;
    public GameObject controlPanel_Part1;
    public GameObject controlPanel_Panel;
    public GameObject answer_HologramBg;
    public GameObject answer_HologramBgUI;
    public GameObject alarm;
    public GameObject particles_Part1;
    public GameObject particles_Part2;
    public GameObject door1;
    public GameObject door2;
    public GameObject node1;
    public GameObject node_Parent1;
    public GameObject node_Parent2;
    public GameObject answer_Node;
    public GameObject answer_Parent;
    public GameObject submission_Object;
    public Animator buttonSubmit_Animator;
    public AudioClip audio_Alarm;
    public AudioClip audio_Success;
    public AudioClip audio_DoorOpening;
    public AudioClip audio_RemovePanel;
    public AudioClip audio_Beep;
    public AudioClip audio_Buzzer;

    public CorrectAnswerDisplay correctAnsDisplay;
    UILabel correctAnsDisplay_AnsLabel;
    bool isPlayingVO;
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;





    /// <summary>
    /// Resets every tween to its first frame so that a replayed round starts from the same layout.
    /// It also sets bool_Submitting and isPlayingVO, so node presses and question-audio clicks are
    /// ignored until the intro sequence clears them.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        bool_Submitting = true;
        correctAnsDisplay_AnsLabel = correctAnsDisplay.animStuff_Parent.GetChild(0).GetChild(0).GetComponent<UILabel>();

        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        isPlayingVO = true;

        alarm.SetActive(false);
        particles_Part1.SetActive(false);
        particles_Part2.SetActive(false);
        panel_Game.transform.localPosition = Vector2.zero;
        guard.GetComponent<TweenPosition>().ResetToBeginning();
        door1.GetComponent<TweenPosition>().ResetToBeginning();
        door2.GetComponent<TweenPosition>().ResetToBeginning();
        spy_Arm.GetComponent<TweenPosition>().ResetToBeginning();
        answer_HologramBg.GetComponent<TweenScale>().ResetToBeginning();
        answer_HologramBgUI.GetComponent<TweenAlpha>().ResetToBeginning();
        controlPanel_Panel.GetComponent<TweenScale>().ResetToBeginning();
        controlPanel_Panel.GetComponent<TweenRotation>().ResetToBeginning();
        controlPanel_Panel.GetComponent<TweenPosition>().ResetToBeginning();
		// Setting the reference on answer_Node means each node that Question_SetUp copies from it
		// already points at this manager.
		answer_Node.GetComponent<AnswerNode_P245_AL>().gameManager = this;
        // The submit button stays disabled until the first answer is picked in Button_Anim.
        buttonSubmit_Animator.enabled = false;
    }

    protected override void SetUpGame()
	{
		if (GameSetting.IsAdaptiveLearningMode())
		{
			// In adaptive mode the learning manager triggers InitializeQuestion itself, both for a
			// new question and for a replay.
			AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
			AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
		}
	}

    protected override void OnJsonDataDeserialized()
    {

    }

    protected override void OnGameReady()
    {
        base.OnGameReady();
    }

    protected override void OnGameStarted()
    {
		InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }

    /// <summary>
    /// OnGameStarted, ProceedToGameTutorial, RunNextQuestionAnimation and the adaptive callbacks
    /// all lead here, so every question is built by Question_SetUp.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Question_SetUp();
    }

    protected override void ProceedToGameTutorial()
	{
        InitializeQuestion();
	}

	protected override void ProceedToPlayingGame()
	{
		base.StartGame();
	}

    protected override void OnAnswerSubmitted()
    {

    }

	/// <summary>
	/// Both submit paths run the same animation; Anim_Submit ignores the call while bool_Submitting
	/// is set.
	/// </summary>
	protected override void RunSubmittingAnswer()
	{
		StartCoroutine(Anim_Submit());
	}

	protected override void RunSubmittingAnswerForTutorial()
	{
		StartCoroutine(Anim_Submit());
	}

	protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }

	/// <summary>
	/// Builds five questions of the form ",?+b=sum", with a in 5..10 and b in 1..9, because
	/// Random.Range excludes its int upper bound. For example, a = 7 and b = 4 give ",?+4=11" with
	/// answer "7". Only id and answer are stored on each item.
	/// </summary>
	protected override void GenerateDummyQuestions()
	{
        Debug.Log("Dummy Question Used");

        dummyQuestionList = new List<ResponseQuestion_P245>();

        for (int i = 0; i < 5; i++)
        {
            ResponseQuestion_P245 dummyQuestion = new ResponseQuestion_P245();
            dummyQuestion.id = i.ToString();

            int randomNum1 = Random.Range(5, 11);
            int randomNum2 = Random.Range(1, 10);

            question = ",?+" + randomNum2.ToString() + "=" + (randomNum1 + randomNum2);
            answer = randomNum1.ToString();
            dummyQuestion.answer = answer;
            dummyQuestionList.Add(dummyQuestion);
        }
	}

	/// <summary>
	/// Plays the intro for a question, with each wait matched to the tween it follows so the steps
	/// run in order. Only at the end does it clear bool_Submitting and enable the node label
	/// animators one by one, 0.2 s apart.
	/// </summary>
	IEnumerator Anim_Start()
    {
		Debug.Log("Anim Start");

        alarm.SetActive(true);
        panel_Game.transform.localPosition = Vector2.zero;

        // Label animators stay off during the intro and are switched back on at the end.
        foreach (Transform child in answer_Parent.transform)
        {
            child.GetChild(1).GetComponent<Animator>().enabled = false;
        }

        guard.GetComponent<TweenPosition>().ResetToBeginning();
        door1.GetComponent<TweenPosition>().ResetToBeginning();
        door2.GetComponent<TweenPosition>().ResetToBeginning();
        controlPanel_Panel.GetComponent<TweenScale>().ResetToBeginning();
        controlPanel_Panel.GetComponent<TweenPosition>().ResetToBeginning();
        controlPanel_Panel.GetComponent<TweenRotation>().ResetToBeginning();
        controlPanel_Part1.transform.GetChild(0).gameObject.SetActive(true);
        spy.GetComponent<Animator>().Play("Scientist_Run");

        yield return new WaitForSeconds(1.0f);

		yield return new WaitForSeconds(0.25f);
        // panel_Game is moved to (0, 3000) here and back to the origin in Anim_Submit.
        panel_Game.transform.localPosition = new Vector2(0, 3000);

		yield return new WaitForSeconds(0.5f);

		controlPanel_Panel.GetComponent<TweenScale>().PlayForward();
        panel_Game.GetComponent<AudioSource>().PlayOneShot(audio_RemovePanel);
        yield return new WaitForSeconds(controlPanel_Panel.GetComponent<TweenScale>().duration);
        particles_Part1.SetActive(true);
        particles_Part2.SetActive(true);
		controlPanel_Panel.GetComponent<TweenRotation>().PlayForward();
        // The position tween starts halfway through the rotation, so the two overlap.
        yield return new WaitForSeconds(controlPanel_Panel.GetComponent<TweenRotation>().duration/2);
		controlPanel_Panel.GetComponent<TweenPosition>().PlayForward();
        controlPanel_Part1.transform.GetChild(0).gameObject.SetActive(false);
        yield return new WaitForSeconds(controlPanel_Panel.GetComponent<TweenPosition>().duration + 0.25f);


        spy_Arm.GetComponent<TweenPosition>().PlayForward();
        yield return new WaitForSeconds(spy_Arm.GetComponent<TweenPosition>().duration);
        answer_HologramBg.GetComponent<TweenScale>().PlayForward();
        yield return new WaitForSeconds(answer_HologramBg.GetComponent<TweenScale>().duration);
        answer_HologramBgUI.GetComponent<TweenAlpha>().PlayForward();
        yield return new WaitForSeconds(answer_HologramBgUI.GetComponent<TweenAlpha>().duration);
        alarm.SetActive(false);

		// Started, not awaited, so the voice-over runs while the nodes are switched on below.
		StartCoroutine(RunIntroAudio());

		if (GameSetting.IsAdaptiveLearningMode())
		{
			// Tells the adaptive manager the question can be answered, just before presses are
			// unlocked.
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}

		bool_Submitting = false;

        foreach (Transform child in answer_Parent.transform)
        {
            child.GetChild(1).GetComponent<Animator>().enabled = true;
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Does nothing while bool_Submitting is set, so a submit during a node press or an earlier
    /// submission is dropped. The flag stays set after this runs; the next Anim_Start clears it.
    /// </summary>
    IEnumerator Anim_Submit()
    {
        if (!bool_Submitting)
        {
            Debug.Log("Anim Submit");
            bool_Submitting = true;

            buttonSubmit_Animator.enabled = false;
            foreach (Transform child in answer_Parent.transform)
            {
                child.GetChild(1).GetComponent<Animator>().enabled = false;
            }

            GetComponent<AudioSource>().PlayOneShot(audio_Beep);
            guard.GetComponent<Animator>().Play("Idle");
            bool_QuestionCorrect = true;

            // Exact string comparison. The label holds text copied from a node in Button_Anim, and
            // the correct node's text is answer itself, so picking it always matches; the initial
            // "?" counts as wrong.
            if (submission_Object.transform.GetChild(0).GetComponent<UILabel>().text != answer)
            {
                bool_QuestionCorrect = false;
            }

            answer_HologramBgUI.GetComponent<TweenAlpha>().PlayReverse();
            yield return new WaitForSeconds(answer_HologramBgUI.GetComponent<TweenAlpha>().duration);
            answer_HologramBg.GetComponent<TweenScale>().PlayReverse();
            yield return new WaitForSeconds(answer_HologramBg.GetComponent<TweenScale>().duration);
            spy_Arm.GetComponent<TweenPosition>().PlayReverse();
            yield return new WaitForSeconds(spy_Arm.GetComponent<TweenPosition>().duration);


            panel_Game.transform.localPosition = Vector2.zero;
            yield return new WaitForSeconds(0.5f);

            if (bool_QuestionCorrect)
			{
                panel_Game.GetComponent<AudioSource>().PlayOneShot(audio_Success);
                yield return new WaitForSeconds(0.6f);
				door1.GetComponent<TweenPosition>().PlayForward();
                door2.GetComponent<TweenPosition>().PlayForward();
                panel_Game.GetComponent<AudioSource>().PlayOneShot(audio_DoorOpening);
                yield return new WaitForSeconds(door1.GetComponent<TweenPosition>().duration);
                guard.GetComponent<TweenPosition>().ResetToBeginning();
                guard.GetComponent<TweenPosition>().PlayForward();
				guard.GetComponent<Animator>().Play("Monster");
                spy.GetComponent<Animator>().Play("Scientist_Succeed");
            }
			else
			{
                guard.GetComponent<Animator>().Play("Monster");
                guard.GetComponent<TweenPosition>().ResetToBeginning();
                guard.GetComponent<TweenPosition>().PlayForward();
                GetComponent<AudioSource>().PlayOneShot(audio_Buzzer);
                spy.GetComponent<Animator>().Play("Idle");
                yield return new WaitForSeconds(0.01f);
                spy.GetComponent<Animator>().Play("Scientist_Failed");
                guard.GetComponent<Animator>().Play("Monster_Failed");
            }

			// A correct answer holds 2.5 s and a wrong one 2.0 s before the scene is cleared.
			if (bool_QuestionCorrect)
			{
				yield return new WaitForSeconds(2.5f);
			}
			else
			{
				yield return new WaitForSeconds(2.0f);
			}

            list_Blanks.Clear();

            particles_Part1.SetActive(false);
            particles_Part2.SetActive(false);

            // Removes the nodes spawned for this question so that Question_SetUp can place new
            // ones by child count. Unity's Destroy takes effect at the end of the frame, and
            // Question_Submit yields before the next setup.
            foreach (Transform child in node_Parent1.transform)
            {
                Destroy(child.gameObject);
            }

            foreach (Transform child in answer_Parent.transform)
            {
                Destroy(child.gameObject);
            }

			StartCoroutine(Question_Submit());
        }
    }

	/// <summary>
	/// Waits half a second, then plays the intro voice-over. The wait uses the value returned by
	/// the second PlayVoiceOverByContext call plus 0.2 s, and only afterwards does isPlayingVO
	/// clear and the question voice-over start.
	/// </summary>
	IEnumerator RunIntroAudio()
	{
		yield return new WaitForSeconds(0.5f);

		gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen");
		yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen") + 0.2f);

		isPlayingVO = false;

		StartCoroutine(RunQuestionAudio()); //This calls the first question vocal after the alarm has finished playing.
	}

	/// <summary>
	/// Both click handlers are ignored while isPlayingVO is set, so a click cannot start a clip
	/// while one of these coroutines is still waiting.
	/// </summary>
	public void OnClickQuestionAudio()
	{
        if (!isPlayingVO)
        {
            StartCoroutine(RunQuestionAudio());
        }
	}

    public void OnClickQuestionAudio2()
    {
        if (!isPlayingVO)
        {
            StartCoroutine(RunQuestionAudio2());
        }
    }

	/// <summary>
	/// Keeps isPlayingVO set for its whole wait, which is the value returned by the second call
	/// plus 0.2 s.
	/// </summary>
	IEnumerator RunQuestionAudio()
	{
        isPlayingVO = true;

		gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10");
		yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10") + 0.2f);

        isPlayingVO = false;
	}

    IEnumerator RunQuestionAudio2()
    {
        isPlayingVO = true;

        gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal");
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal") + 0.2f);

        isPlayingVO = false;
	}

    /// <summary>
    /// Handles one node press under the bool_Submitting lock. The hand tweens up from y = -2000 to
    /// the node, and the labels are recoloured. The pressed label's text goes into the submission
    /// label, then the hand returns and the submit button is enabled.
    /// </summary>
    public IEnumerator Button_Anim(Transform button)
    {
        if (!bool_Submitting)
        {
            bool_Submitting = true;

            TweenPosition fingerTweenPos = spy_Hand.GetComponent<TweenPosition>();

            // Node size is read from the first child. For example, node x -270, node width 100 and
            // hand height 200 give -270 + 50 - 50 - 50 = -320.
            float handX = button.localPosition.x + answer_Parent.transform.GetChild(0).GetComponent<UIWidget>().width / 2 - spy_Hand.GetComponent<UIWidget>().height / 4 - 50;
            float handY = button.localPosition.y - spy_Hand.GetComponent<UIWidget>().width / 2 - answer_Parent.transform.GetChild(0).GetComponent<UIWidget>().height - 300;

            fingerTweenPos.to = new Vector2(handX, handY);
            fingerTweenPos.from = new Vector2(handX, -2000);
            fingerTweenPos.PlayForward();
            yield return new WaitForSeconds(fingerTweenPos.duration);


            foreach (Transform child in answer_Parent.transform)
            {
                // RGB 140,0,163 out of 255 marks unpicked labels; 0,155,218 marks the picked one.
                child.GetChild(1).GetComponent<UILabel>().color = new Color(140.0f / 255, 0.0f, 163.0f / 255);
            }
            button.GetChild(1).GetComponent<UILabel>().color = new Color(0.0f, 155.0f / 255, 218.0f / 255);
            // This copied text is what Anim_Submit compares with answer.
            submission_Object.transform.GetChild(0).GetComponent<UILabel>().text = button.GetChild(1).GetComponent<UILabel>().text;

            GetComponent<AudioSource>().PlayOneShot(audio_Beep);

            yield return new WaitForSeconds(0.05f);
            fingerTweenPos.PlayReverse();
            yield return new WaitForSeconds(fingerTweenPos.duration);


            if (!buttonSubmit_Animator.enabled)
            {
                buttonSubmit_Animator.enabled = true;
            }

            bool_Submitting = false;
        }
    }

	/// <summary>
	/// Ends the game once int_QuestionInt is above 4. Otherwise it builds the question text and
	/// five answer values and spawns one node per value before starting Anim_Start.
	/// </summary>
	void Question_SetUp()
    {
		Debug.Log("Setting Up Question");

        if (int_QuestionInt > 4)
        {
            EndGame();
        }
        else
        {
			// With no JSON data, the dummy list is generated, and the question and answer fields
			// keep the last dummy item's values.
			if (questionData == null)
			{
				GenerateDummyQuestions();
			}
			else
			{
				Debug.Log("Question Found");
				// The leading comma makes Split(',')[1] the question text. For example, "3+?=10"
				// becomes ",3+?=10" and splits into "" and "3+?=10"; a comma inside the question
				// would cut the shown text there.
				question = ("," + GetCurrentQuestion().question);
				answer = GetCurrentQuestion().answer;
			}

            string[] splitQuestion = question.Split(',');

            list_AnswersToSpawn.Clear();

            list_AnswersToSpawn.Add(answer);

            // Adds distractors until five values exist. Each candidate is drawn from answer - 10
            // to answer + 10 inclusive and rejected if already present or below 1, so answer 7
            // allows 1 to 17. answer must parse as an int or this throws.
            while (list_AnswersToSpawn.Count < 5)
            {
                bool isSame = false;
                string tempString = Random.Range(int.Parse(answer) - 10, int.Parse(answer) + 11).ToString();
                foreach (string item in list_AnswersToSpawn)
                {
                    if (tempString == item || int.Parse(tempString) < 1)
                    {
                        isSame = true;
                        break;
                    }
                }
                if (!isSame)
                {
                    list_AnswersToSpawn.Add(tempString);
                }
            }

            //Randomise
            for (int i = 0; i < list_AnswersToSpawn.Count; i++)
            {
                // Forward Fisher-Yates shuffle: position i swaps with a random index from i to the
                // end, so the correct answer lands in a random slot.
                string temp = list_AnswersToSpawn[i];
                int randIndex = Random.Range(i, list_AnswersToSpawn.Count);

                list_AnswersToSpawn[i] = list_AnswersToSpawn[randIndex];
                list_AnswersToSpawn[randIndex] = temp;
            }


            node_Parent1.SetActive(false);
            // node_Parent1 is hidden, and the question text goes to node_Parent2's label, which
            // Question_Submit later reuses.
            node_Parent2.GetComponent<UILabel>().text = splitQuestion[1];

			Debug.Log(node_Parent2.GetComponent<UILabel>().text);

			foreach (string item in list_AnswersToSpawn)
			{
				NGUITools.AddChild(answer_Parent, answer_Node);
				// The newest child of answer_Parent is the node just added, and its index also
				// sets its slot below.
				GameObject holdObject = answer_Parent.transform.GetChild(answer_Parent.transform.childCount - 1).gameObject;
				holdObject.transform.GetChild(1).GetComponent<Animator>().enabled = false;
				holdObject.transform.GetChild(1).GetComponent<UILabel>().text = item;
				// Nodes share (arm width - 115) in slots of 1.1 node widths. For example, arm
				// width 665 and five nodes give width 550 / 5.5 = 100, and x values -270, -160,
				// -50, 60, 170.
				holdObject.GetComponent<UIWidget>().width = (int)((spy_Arm.GetComponent<UIWidget>().width - 115) / (list_AnswersToSpawn.Count * 1.1f));

				holdObject.transform.localPosition = new Vector2(-(spy_Arm.GetComponent<UIWidget>().width - 115) / 2 + (holdObject.GetComponent<UIWidget>().width * 0.05f) + (holdObject.GetComponent<UIWidget>().width * (answer_Parent.transform.childCount - 1) * 1.1f),
																 answer_Node.transform.localPosition.y);
			}

            submission_Object.SetActive(true);
            // "?" shows that nothing has been picked yet and never equals a numeric answer.
            submission_Object.transform.GetChild(0).GetComponent<UILabel>().text = "?";

            Debug.Log("Question : " + splitQuestion[1] + ", Answer : " + answer);
            StartCoroutine(Anim_Start());
        }
    }

	/// <summary>
	/// Scores the result, then waits for feedback: 1.5 s in normal mode, or frame by frame until
	/// the adaptive feedback animation stops. On a wrong result it shows the correct answer. It
	/// then records the answer and, in normal mode, updates the score before moving on.
	/// </summary>
	IEnumerator Question_Submit()
	{
		Debug.Log("Question Submit");

		JsonAnswer userAnswer = new JsonAnswer();

		if (bool_QuestionCorrect)
		{
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);

			IncreaseUserCorrectCount();
			userAnswer.correct = "1";

			ShowCorrect();
		}
		else
		{
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);

			userAnswer.correct = "0";

			ShowWrong();
		}

		if (GameSetting.IsNormalGameMode())
		{
			yield return new WaitForSeconds(1.5f);
		}
		else if (GameSetting.IsAdaptiveLearningMode())
		{
			// The do-while yields at least one frame before checking the feedback controller.
			do
			{
				yield return null;
			}
			while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
		}

		if (!bool_QuestionCorrect)
		{
			// The correct-answer panel slides in from x = 2000 to 0, stays about 2 s, slides out
			// to -2000 and is hidden again.
			correctAnsDisplay.corrAnsUi_qLabel().text = node_Parent2.GetComponent<UILabel>().text;
			correctAnsDisplay_AnsLabel.text = answer;

			correctAnsDisplay.panel.gameObject.SetActive(true);
			correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000f, 0f);
			correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
			yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

			yield return new WaitForSeconds(2.0f);

			correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000f, 0f);
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
			yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
			correctAnsDisplay.panel.gameObject.SetActive(false);
		}

		userAnswer.question_id = GetCurrentQuestion().id;
		// The recorded answer is the expected answer string, not the picked label text.
		userAnswer.answer = answer;
		AddUserAnswerIntoList(userAnswer);

		UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, userAnswer.question_id, userAnswer.answer);

		Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);

		// In adaptive mode, nothing in this method moves to the next question after recording.
		if (GameSetting.IsNormalGameMode())
		{
			yield return new WaitForSeconds(0.5f);

			// Waits for the UpdateUserScore coroutine to finish before deciding whether to
			// continue.
			yield return StartCoroutine(UpdateUserScore());
			yield return new WaitForSeconds(0.2f);

			// In accuracy mode one wrong answer resets the streak and ends the game.
			if (!bool_QuestionCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
			{
				ResetUserCorrectCount();
				EndGame();
			}
			else
			{
				NextQuestion();
			}
		}
	}

}
