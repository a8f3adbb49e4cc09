using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class GameManager_P198_AL : GameManager_ZapZapMath
{
	/// <summary>
	/// Filled by GenerateDummyQuestions and read by index only when useDummyData is set.
	/// </summary>
	List<ResponseQuestion_P198> dummyQuestionList;
    /// <summary>
    /// Index of the next tutorial step to show. GoToNextTutorialStep shows this entry and then
    /// increments it.
    /// </summary>
    public int tutorialIndex;

	// new variables
	[HideInInspector]
    private JsonResponse_P198 questionData;
  	public UILabel questionlabel;
  	public UILabel rounduplabel;
  	public UILabel rounddownlabel;
    
    public UI2DSprite profbody;
    public UI2DSprite profarm1;
    public UI2DSprite profarm2;
    public UI2DSprite eyelid;
    public GameObject smokeparticle;

    public TweenScale maskscale;
    public TweenPosition tweenswitch;
    public Animator teleportlightanim;
    public Animator timemachineanim;
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public AudioClip clicksound;
    public AudioClip chargesound;
    public AudioClip teleportsound;
	public AudioClip teleportsound2;
	public AudioClip poofsound;

    /// <summary>
    /// Draggable handle whose release position sets roundup/rounddown before submitting. Its tweens
    /// and collider are reset here for each question.
    /// </summary>
    public TimeMachineDrag_AL answerdrag;

    /// <summary>
    /// True only until the first question is initialized, so the release sound is skipped on the
    /// very first setup.
    /// </summary>
    private bool firsttime;
    /// <summary>
    /// roundup and rounddown are written by the drag handle just before SubmitAnswer. Exactly one
    /// of them is expected to be true when an answer is judged.
    /// </summary>
    public bool roundup;
    public bool rounddown;
    /// <summary>
    /// True when the correct answer lies above the question number (round up), false when it lies
    /// below (round down).
    /// </summary>
    private bool trueupfalsedown;
    public GameObject transition;
    public GameObject tutorialsuccess;
    public bool submit;
	
    public bool input;
    public bool playedtutorial;
    
    Vector3 submittextup;
    Vector3 resettextup;
    public CorrectAnswerDisplay correctAnsDisplay;
    public UILabel showcorrectleft;
    public UILabel showcorrectright;
    public UILabel showcorrectquestion;
    public GameObject showcorrectslider;
    public GameObject hand;
    /// <summary>
    /// Seconds since the last player interaction. It is counted only while handbool is true, and
    /// zeroed by every input handler.
    /// </summary>
    public float handtimer;
    public bool handbool;
    public float timer;
    public float timelimit;

    protected override void DeserializeObjectFromJson(string jsonString)
	{
		// The parsed response is kept whole. Later lookups go through questionData.data, choosing
		// `questions` in normal mode or `all_questions` in adaptive mode.
		questionData = JsonConvert.DeserializeObject<JsonResponse_P198>(jsonString);
		if(GameSetting.IsAdaptiveLearningMode())
		{
			if(AdaptiveLearningManager.Instance.GetIsOnline())
			{
				AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
			}
			// Maps each difficulty level to how many questions it holds. A difficulty string that
			// is not an integer makes int.Parse throw, and a repeated one makes Dictionary.Add
			// throw.
			Dictionary<int, int> totalQuestionsDictionary = new Dictionary<int, int>();
			for(int k=0, lenK=questionData.data.all_questions.Count; k<lenK; k++)
			{
				totalQuestionsDictionary.Add(int.Parse(questionData.data.all_questions[k].difficulty), questionData.data.all_questions[k].questions.Count);
			}
			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsDictionary);
		}
	}
	/// <summary>
	/// Returns the first group whose difficulty string equals the argument exactly, or null when no
	/// group matches.
	/// </summary>
	private List<ResponseQuestion_P198> GetQuestions(string difficulty)
	{
		for(int i=0, len=questionData.data.all_questions.Count; i<len; i++)
		{
			if(questionData.data.all_questions[i].difficulty == difficulty)
			{
				return questionData.data.all_questions[i].questions;
			}
		}
		return null;
	}

	protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
	{
		return questionData.data;
	}

	/// <summary>
	/// Outside the tutorial, the source depends on the mode: normal mode indexes the flat list by
	/// the current question index, and adaptive mode indexes the group for the current difficulty
	/// by the adaptive manager's index. In the tutorial, or when neither mode applies, a fixed
	/// question is built each call (16, which rounds up to 20).
	/// </summary>
	protected ResponseQuestion_P198 GetCurrentQuestion()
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
					int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
					List<ResponseQuestion_P198> questionsForThisDifficulty = GetQuestions(currentDifficultyLevel.ToString());
					int currentIndexInDifficulty = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
					return questionsForThisDifficulty[currentIndexInDifficulty];
				}
			}
			else
			{
				return dummyQuestionList[GetCurrentQuestionIndex()];
			}
		}
		return  new ResponseQuestion_P198()
		{
			question = "16",
			answer = "20",
            question_param_1 = "4/3",
            question_param_2 = "1/3",
            answer_option_3 = "2/3",
            difficulty = "1"
		};
	}

	// Game manager methods
	protected override void OnStart()
	{
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        hand.SetActive(false);
        firsttime=true;
		SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
	}

	protected override void SetUpGame()
	{
		if(GameSetting.IsAdaptiveLearningMode())
		{
			// Both a new and a replayed adaptive question rebuild the board the same way.
			AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
			AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
		}
	}

	protected override void OnJsonDataDeserialized()
	{
	}

	protected override void OnGameStarted()
	{
		InitializeQuestion();
    }

	protected override void OnGameEnded()
	{
	}

	/// <summary>
	/// Restores the professor sprite, smoke, eyelid and mask that a previous failed or successful
	/// submit changed. It then derives the two choice labels from the question and answer.
	/// </summary>
	protected override void InitializeQuestion()
	{
		ResponseQuestion_P198 currentQuestion = GetCurrentQuestion();
        questionlabel.text=currentQuestion.question;
        profbody.gameObject.SetActive(true);
        smokeparticle.SetActive(false);
        eyelid.gameObject.SetActive(false);
        maskscale.transform.localScale = new Vector3(1,0,1);
        profbody.color=new Vector4(1,1,1,1);
        profarm1.color=new Vector4(1,1,1,1);
        profarm2.color=new Vector4(1,1,1,1);
        // When the question exceeds the answer, the answer is the lower ten. For example, question
        // 23 with answer 20 gives down = 20 and up = 30. Otherwise it is the upper ten: question
        // 16 with answer 20 gives up = 20 and down = 10.
        if(int.Parse(currentQuestion.question) > int.Parse(currentQuestion.answer))
        {
            trueupfalsedown=false;
            rounddownlabel.text=currentQuestion.answer;
            rounduplabel.text=(int.Parse(currentQuestion.answer)+10).ToString();
        }
        else
        {
            trueupfalsedown=true;
            rounduplabel.text=(currentQuestion.answer);
            rounddownlabel.text=(int.Parse(currentQuestion.answer)-10).ToString();
        }
        if(GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}

        StartCoroutine(RunAnimationOfInitializingQuestion());
    }

	/// <summary>
	/// The tutorial runs on the fixed question, because GetCurrentQuestion returns it while the
	/// status is TUTORIAL. Showing step 0 leaves tutorialIndex at 1.
	/// </summary>
	protected override void ProceedToGameTutorial()
	{
		InitializeQuestion();
        tutorialIndex = 0;
        GoToNextTutorialStep();
    }

	protected override void ProceedToPlayingGame()
	{
		StartGame();
	}

	protected override void OnAnswerSubmitted()
	{
	}
	
	protected override void RunSubmittingAnswer()
	{
		StartCoroutine(RunAnimationOfSubmittingAnswer());
	}

	protected override void RunSubmittingAnswerForTutorial()
	{
		StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
	}

	/// <summary>
	/// Moving to the next question rebuilds the board directly. RunAnimationOfShowingNextQuestion
	/// is not used for this.
	/// </summary>
	protected override void RunNextQuestionAnimation()
	{
		InitializeQuestion();
	}

	protected override void GenerateDummyQuestions()
	{
		dummyQuestionList = new List<ResponseQuestion_P198>();

		ResponseQuestion_P198 question1 = new ResponseQuestion_P198();
		question1.id = "1";
		question1.question = "16";
		question1.answer = "20";
        question1.question_param_1 = "11/4";
        question1.question_param_2 = "3/4";
        question1.answer_option_3 = "6";
        question1.difficulty = "1";
		dummyQuestionList.Add(question1);

		ResponseQuestion_P198 question2 = new ResponseQuestion_P198();
		question2.id = "2";
		question2.question = "23";
		question2.answer = "20";
        question2.question_param_1 = "1";
        question2.question_param_2 = "1/4";
        question2.answer_option_3 = "4";
        question2.difficulty = "2";
		dummyQuestionList.Add(question2);

		ResponseQuestion_P198 question3 = new ResponseQuestion_P198();
		question3.id = "3";
		question3.question = "47";
		question3.answer = "50";
        question3.question_param_1 = "1";
        question3.question_param_2 = "1/2";
        question3.answer_option_3 = "2";
        question3.difficulty = "3";
		dummyQuestionList.Add(question3);

		ResponseQuestion_P198 question4 = new ResponseQuestion_P198();
		question4.id = "4";
		question4.question = "82";
		question4.answer = "80";
		question3.question_param_1 = "1";
        question3.question_param_2 = "1/3";
        question3.answer_option_3 = "3";
        question4.difficulty = "4";
		dummyQuestionList.Add(question4);

		ResponseQuestion_P198 question5 = new ResponseQuestion_P198();
		question5.id = "5";
		question5.question = "65";
		question5.answer = "70";
		question3.question_param_1 = "1";
        question3.question_param_2 = "1/4";
        question3.answer_option_3 = "4";
        question5.difficulty = "5";
		dummyQuestionList.Add(question5);
    }

    /// <summary>
    /// Shows the hint hand after 5 idle seconds when the adaptive difficulty level is 1, otherwise
    /// after 10. The timer restarts each time the hand appears. The difficulty is read from the
    /// adaptive manager in every mode.
    /// </summary>
    void Update()
    {
        if(handbool)
        {
            handtimer+=Time.deltaTime;

            if((handtimer>=5)&&(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1) )
            {
                handtimer = 0;
                hand.SetActive(true);
            }
            else if(handtimer>=10)
            {
                handtimer = 0;
                hand.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Steps a single-digit label upward with wraparound, so 9 becomes 0. Any click hides the hint
    /// and restarts its timer.
    /// </summary>
    public void increasenumber(UILabel label)
    {
        handtimer = 0;
        hand.SetActive(false);
        label.text=(int.Parse(label.text)+1).ToString();
        if(label.text=="10")
        {
            label.text="0";
        }
        GetSoundManager().PlaySoundEffect(clicksound, 1f);
    }
    public void decreasenumber(UILabel label)
    {
        handtimer = 0;
        hand.SetActive(false);
        // Steps downward with wraparound, so 0 becomes -1 and is then turned into 9.
        label.text=(int.Parse(label.text)-1).ToString();
        if(label.text=="-1")
        {
            label.text="9";
        }
        GetSoundManager().PlaySoundEffect(clicksound, 1f);
    }

    /// <summary>
    /// Sends the handle back from its current position and restarts its idle pulse. The pulse
    /// ping-pongs between scale 1 and 1.2 over 3 seconds on the curve the handle saved at Start.
    /// The collider is re-enabled so the handle can be dragged again, and the hint timer starts
    /// counting from zero.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
	{
        if(!firsttime)
        {
            GetSoundManager().PlaySoundEffect(answerdrag.releasesound, 1f);
        }
        firsttime=false;
        answerdrag.selftwpos.from = answerdrag.transform.localPosition;
        answerdrag.selftwpos.enabled=true;
        answerdrag.selftwpos.ResetToBeginning();
        answerdrag.selftwpos.PlayForward();
        answerdrag.transform.localScale = new Vector3(1,1,1);
        answerdrag.twscale.enabled=false;
        answerdrag.twscale.to=new Vector3(1.2f,1.2f,1);
        answerdrag.twscale.from=new Vector3(1,1,1);
        answerdrag.twscale.duration=3f;
        answerdrag.twscale.animationCurve = answerdrag.tw;
        answerdrag.twscale.style = UITweener.Style.PingPong;
        answerdrag.twscale.ResetToBeginning();
        answerdrag.twscale.PlayForward();
        answerdrag.twscale.enabled=true;
        answerdrag.selfcollider.enabled=true;

        handtimer = 0;
        handbool = true;
        hand.SetActive(false);
        yield return null;
    }

	/// <summary>
	/// Judges the choice, plays the matching sequence, records the answer, then waits for feedback
	/// before advancing. The collider stays off throughout, so the handle cannot be dropped again
	/// during the sequence.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswer()
	{
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();

        answerdrag.selfcollider.enabled=false;
        handbool=false;
        handtimer = 0;
        hand.SetActive(false);

		ResponseQuestion_P198 _currentQuestion = GetCurrentQuestion();
        maskscale.ResetToBeginning();
        maskscale.enabled = true;
        // The answer is correct only when one side alone was chosen, that side matches the
        // expected direction, and the label still brackets the question. For question 16 with up
        // label 20: 20 >= 16, so choosing up is correct.
        if(roundup&&!rounddown&&trueupfalsedown&&(int.Parse(rounduplabel.text)>=int.Parse(_currentQuestion.question)))
        {
            isAnswerCorrect = true;
        }
        else if(!roundup&&rounddown&&!trueupfalsedown&&(int.Parse(rounddownlabel.text)<=int.Parse(_currentQuestion.question)))
        {
            isAnswerCorrect = true;
        }
        
		if(isAnswerCorrect)
		{
            GetSoundManager().PlaySoundEffect(chargesound, 1f);
            timemachineanim.Play("MachineRumble",0,0);
            yield return new WaitForSeconds(0.7f);
            profbody.gameObject.SetActive(false);
            
            yield return new WaitForSeconds(0.3f);
            GetSoundManager().PlaySoundEffect(teleportsound, 1f);
            GetSoundManager().PlaySoundEffect(teleportsound2, 1f);
            yield return new WaitForSeconds(0.5f);
            
			// play winning voice clip/sound effect
			GetSoundManager().PlaySoundEffect(winningSoundClip);

			IncreaseUserCorrectCount();
			// The score is the running correct count times 1000, so a third correct answer sets
			// "3000".
			SetUserScore((GetUserCorrectCount()*1000).ToString());
			ShowCorrect();

			userAnswer.correct = "1";
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = _currentQuestion.answer;
			AddUserAnswerIntoList(userAnswer);
		}
		else
		{
            GetSoundManager().PlaySoundEffect(chargesound, 1f);
            timemachineanim.Play("MachineRumbleFail",0,0);
            yield return new WaitForSeconds(1f);

            //smoke eyelid maskdrop
			GetSoundManager().PlaySoundEffect(poofsound);
            smokeparticle.SetActive(true);
            eyelid.gameObject.SetActive(true);
            profbody.color=new Vector4(0,0,0,1);
            profarm1.color=new Vector4(0,0,0,1);
            profarm2.color=new Vector4(0,0,0,1);
            
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
			ShowWrong();

			userAnswer.correct = "0";
            userAnswer.question_id = _currentQuestion.id;
            // A wrong answer records the label on the side the player chose.
            if(roundup)
            {
                userAnswer.answer = (rounduplabel.text);
            }
            else if(rounddown)
            {
                userAnswer.answer = (rounddownlabel.text);
            }
			AddUserAnswerIntoList(userAnswer);

            // Slides the correct-answer marker to the side the answer lies on: +174 for up, -174
            // for down.
            if(trueupfalsedown)
            {
                showcorrectslider.transform.localPosition = new Vector3(174,-23,0);
            }
            else
            {
                showcorrectslider.transform.localPosition = new Vector3(-174,-23,0);
            }
            showcorrectright.text = rounduplabel.text;
            showcorrectleft.text = rounddownlabel.text;
            showcorrectquestion.text = questionlabel.text;
            
            yield return new WaitForSeconds(1.45f);

            correctAnsDisplay.panel.gameObject.SetActive(true);
            // The correct-answer panel slides in from x = 2000. It holds for the tween duration
            // plus 0.25 s and a further 2 s, then slides out to -2000 before being hidden.
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000,0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(0,0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

            yield return new WaitForSeconds(2f);
            
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(0,0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000,0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
            correctAnsDisplay.panel.gameObject.SetActive(false);
		}
        yield return new WaitForSeconds(0.5f);
        if(GameSetting.IsNormalGameMode())
        {
            // this is to wait for correct/wrong voice over to finish
            yield return new WaitForSeconds(1.5f);
        }
        else if(GameSetting.IsAdaptiveLearningMode())
        {
            // do/while yields at least one frame before checking, giving the feedback animation a
            // chance to start before the loop tests whether it is still playing.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }


        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
        // Only normal mode advances from here. In adaptive mode, the coroutine ends after the
        // progress bar update without calling NextQuestion or EndGame.
        if(GameSetting.IsNormalGameMode())
        {
            yield return StartCoroutine(UpdateUserScore());

            // In accuracy mode, a wrong answer ends the game.
            if(!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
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

	/// <summary>
	/// Tutorial version of the submit sequence. It judges only the direction chosen, not the label
	/// value, and then jumps the tutorial to a fixed step: step 8 on success, step 1 on failure.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
	{
        bool isAnswerCorrect = false;

        tweenswitch.ResetToBeginning();
        tweenswitch.enabled = true;
		ResponseQuestion_P198 _currentQuestion = GetCurrentQuestion();

        GetSoundManager().PlaySoundEffect(clicksound, 1f);
        yield return new WaitForSeconds(0.5f);
        string potato="0";
        maskscale.ResetToBeginning();
        maskscale.enabled = true;
        // Correct only when the chosen side matches the expected direction.
        if((roundup&&!rounddown&&trueupfalsedown)||(!roundup&&rounddown&&!trueupfalsedown))
		{
            isAnswerCorrect=true;
        }
        if(isAnswerCorrect)
		{
            GetSoundManager().PlaySoundEffect(chargesound, 1f);
            timemachineanim.Play("MachineRumble",0,0);
            yield return new WaitForSeconds(1f);
            profbody.gameObject.SetActive(false);
            GetSoundManager().PlaySoundEffect(teleportsound, 1f);
            yield return new WaitForSeconds(1f);
			// play winning voice clip/sound effect
			GetSoundManager().PlaySoundEffect(winningSoundClip);

			IncreaseUserCorrectCount();
			SetUserScore((GetUserCorrectCount()*1000).ToString());
			ShowCorrect();
            
            yield return new WaitForSeconds(2.5f);
            // Turning the transition off and back on re-enables it, so it plays again each time.
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.3f);
            NextQuestion();
            // With the index at 8, GoToNextTutorialStep shows step 8 if the list has more than
            // eight entries. Otherwise it ends the tutorial and starts the game.
            tutorialIndex = 8;
            tutorialsuccess.SetActive(true);
            GoToNextTutorialStep();
		}
		else
		{
            GetSoundManager().PlaySoundEffect(chargesound, 1f);
            timemachineanim.Play("MachineRumbleFail",0,0);
            yield return new WaitForSeconds(1.3f);

            //smoke eyelid maskdrop
			GetSoundManager().PlaySoundEffect(poofsound);
            smokeparticle.SetActive(true);
            eyelid.gameObject.SetActive(true);
            profbody.color=new Vector4(0,0,0,1);
            profarm1.color=new Vector4(0,0,0,1);
            profarm2.color=new Vector4(0,0,0,1);
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
			ShowWrong();

            
            yield return new WaitForSeconds(2.5f);
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.3f);
            // A wrong tutorial answer returns to step 1 and rebuilds the same fixed question so
            // the player can retry.
            tutorialIndex = 1;
            GoToNextTutorialStep();
            playedtutorial=true;
            RunNextQuestionAnimation();
        }
    }

	IEnumerator RunAnimationOfShowingNextQuestion()
	{
        yield return null;
    }

    /// <summary>
    /// The JSON root. Its `data` holds both question layouts.
    /// </summary>
    public class JsonResponse_P198 : GameManager_ZapZapMath.JsonResponse
	{
        public ResponseData_P198 data
        {
			get;
			set;
		}
	}

    /// <summary>
    /// `questions` is the flat list used in normal mode. `all_questions` groups questions by
    /// difficulty for adaptive mode.
    /// </summary>
    public class ResponseData_P198 : GameManager_ZapZapMath.ResponseData
	{
		public List<ResponseQuestion_P198> questions
        {
			get;
			set;
		}

		public List<ResponseQuestion_P198_Question> all_questions
		{
			get;
			set;
		}
	}

	public class ResponseQuestion_P198_Question
	{
		public string difficulty
		{
			get;
			set;
		}
		public List<ResponseQuestion_P198> questions
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Question entry with three extra string parameters, set on the dummy and tutorial questions.
	/// </summary>
	public class ResponseQuestion_P198 : GameManager_ZapZapMath.ResponseQuestion
	{
        public string question_param_1;
        public string question_param_2;
        public string answer_option_3;
    }

    /// <summary>
    /// Does nothing outside the TUTORIAL status. It hides every step object, shows the one at
    /// tutorialIndex, then increments the index. Once the index passes the list's end, it shows the
    /// success object, starts the game and initializes a question instead.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            foreach(GameObject step in tutorialStepObjectList)
            {
                step.SetActive(false);
            }
            if(tutorialIndex < tutorialStepObjectList.Count)
            {
                tutorialStepObjectList[tutorialIndex].SetActive(true);
            }
            else
            {
                Debug.Log(tutorialIndex + "gg");
                tutorialsuccess.SetActive(true);
                StartGame();
                InitializeQuestion();
            }
            tutorialIndex++;
        }
    }
}
