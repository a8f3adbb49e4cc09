/*
 * Runs one math mini-game: a spy character reaches a control panel, two question lines type out,
 * and the player picks one of five numeric options and presses submit. Question data arrives as
 * JSON through DeserializeObjectFromJson. Question_SetUp takes the current question from server
 * data, adaptive-learning difficulty buckets or a generated dummy list, builds five options and
 * starts Anim_Start. A tap on an option runs Button_Anim, which copies the number into a_Label.
 * Submitting runs Anim_Submit and then Question_Submit, which records the answer and, in normal
 * mode, moves on or ends the game. The coroutines share bool_Submitting as a lock, so taps made
 * during animations are ignored.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;
using UnityEngine;
using Newtonsoft.Json;

public class GameManager_P242_AL : GameManager_ZapZapMath
{
	//For Deserialized Data
	JsonResponse_P242 questionData;
	/// <summary>
	/// Five generated questions, read in the tutorial, when useDummyData is set, or when neither
	/// game mode matches in GetCurrentQuestion.
	/// </summary>
	List<ResponseQuestion_P242> dummyQuestionList;

	/// <summary>
	/// Raw question text whose two display lines are separated by a comma, e.g. "9-4=?,?+4=9";
	/// Question_SetUp splits it into splitQuestion.
	/// </summary>
	string question;
	/// <summary>
	/// Expected answer as text; compared by exact string with a_Label on submit and parsed with
	/// int.Parse when options are built, so it must be an integer string.
	/// </summary>
	string answer;

	string difficulty;

	/// <summary>
	/// Written by Anim_Submit and read afterwards by Question_Submit, so it always reflects the
	/// most recent submission.
	/// </summary>
	bool bool_QuestionCorrect;
	/// <summary>
	/// Input lock checked by Anim_Submit, Button_Anim and Button_Pressed. It starts true in OnStart
	/// and is cleared near the end of Anim_Start or at the end of Button_Anim.
	/// </summary>
	bool bool_Submitting;

	/// <summary>
	/// The five option strings; entry i is written onto child i of answer_Parent, so that parent
	/// needs at least five children.
	/// </summary>
	public List<string> list_Answers = new List<string>();

	AudioSource audioSource;

	public UILabel q_Label1;
	public UILabel q_Label2;
	/// <summary>
	/// Shows the currently picked option; Reset sets it to "0", and Anim_Submit compares its text
	/// with answer.
	/// </summary>
	public UILabel a_Label;

	public Transform world;
	public Transform hand;
	public Transform door_Parent;
	public Transform answer_Parent;
	public Transform button_Submit;

	public Animator spyAnimator;
	public Animator guardAnimator;
	public Animator controlPanelAnimator;
	Animator buttonSubmit_Animator;

	public TweenPosition fingerTweenPos;

	public AudioClip audio_Success;
	public AudioClip audio_DoorOpening;
	public AudioClip audio_RemovePanel;
	public AudioClip audio_Beep;
	public AudioClip audio_Buzzer;
	public AudioClip audio_Type;
	public AudioClip audio_Rattle;

	/// <summary>
	/// Element 0 is typed into q_Label1 and element 1 into q_Label2, so every question needs at
	/// least one comma.
	/// </summary>
	string[] splitQuestion;

	#region Animation Variables
	/// <summary>
	/// Cached in OnStart; Anim_Start plays these tweens forward and Anim_Submit plays them in
	/// reverse, in the opposite order.
	/// </summary>
	TweenPosition worldTweenPos;
	TweenPosition handTweenPos;

	TweenScale worldTweenSca;
	TweenScale handHologramTweenSca;

	TweenAlpha spyTweenAlpha;
	TweenAlpha handHologramUiTweenAlpha;

	/// <summary>
	/// AudioSource on world, enabled only during the alarm part of Anim_Start.
	/// </summary>
	AudioSource alarmAudioSource;
	#endregion

	#region Correct Answer Display
	public CorrectAnswerDisplay correctAnsDisplay;
	/// <summary>
	/// Found under correctAnsDisplay in OnStart; after a wrong answer they show the second question
	/// line and the expected answer.
	/// </summary>
	UILabel correctAnsDisplay_AnsLabel1;
	UILabel correctAnsDisplay_AnsLabel2;
	#endregion

	#region Voice Over

	/// <summary>
	/// Blocks the question-audio buttons while a voice-over coroutine runs; OnStart sets it true,
	/// so they stay blocked until the intro audio clears it.
	/// </summary>
	private bool isPlayingVO = false;

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;

    public NumberStatementVoiceOver numberStatementVO;

	#endregion

	/// <summary>
	/// In adaptive mode this also maps each difficulty level to the number of questions at that
	/// level; buckets "1" with 8 questions and "2" with 6 give {1:8, 2:6}. Each difficulty string
	/// must parse as int, and Dictionary.Add throws if two buckets share a level.
	/// </summary>
	protected override void DeserializeObjectFromJson (string jsonString)
	{
        questionData = JsonConvert.DeserializeObject<JsonResponse_P242>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

			// This count map is built whether or not the manager is online.
			Dictionary<int, int> totalQuestionsForDifficulties = new Dictionary<int, int>();
            int listCount = questionData.data.all_questions.Count;
            for (int i = 0; i < listCount; ++i)
            {
				totalQuestionsForDifficulties.Add(
					int.Parse(questionData.data.all_questions[i].difficulty),
					questionData.data.all_questions[i].questions.Count
				);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulties);
        }
	}
	
	#region Protected Functions
	/// <summary>
	/// Linear search for the bucket whose difficulty string equals the argument exactly, so "3"
	/// does not match "03". Returns null when no bucket matches.
	/// </summary>
	List<ResponseQuestion_P242> GetQuestions(string difficulty)
	{
		int listCount = questionData.data.all_questions.Count;
		for (int i = 0; i < listCount; ++i)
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
	/// Outside the tutorial, normal mode indexes data.questions with the base class's question
	/// index. Adaptive mode takes the bucket for the manager's current difficulty and indexes it
	/// with the manager's own question index.
	/// </summary>
	protected ResponseQuestion_P242 GetCurrentQuestion()
	{
		if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
		{
            if (!useDummyData && questionData != null)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    int currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P242> questions = GetQuestions(currentDifficulty.ToString());

                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[questionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
		}

        // In the tutorial, the question is read from the dummy list instead.
        return dummyQuestionList[GetCurrentQuestionIndex()];
	}
	
	/// <summary>
	/// Caches tweens and components, then resets every tween to its start pose before the first
	/// question. Reset at the end clears labels and puts the animators into their "Null" state.
	/// </summary>
	protected override void OnStart ()
	{
		GetSoundManager ().PlayBackgroundMusic (backgroundMusicClip);
		bool_Submitting = true;
		audioSource = GetComponent<AudioSource> ();
		#region Get Components
		correctAnsDisplay_AnsLabel1 = correctAnsDisplay.animStuff_Parent.GetChild (0).GetChild (0).GetComponent<UILabel> ();
		correctAnsDisplay_AnsLabel2 = correctAnsDisplay.animStuff_Parent.GetChild (0).GetChild (1).GetComponent<UILabel> ();

        numberStatementVO.Initialize();

        VoiceOverAssetBundleManager.Instance.Initialize();
        isPlayingVO = true;

        //Door
        foreach (Transform child in door_Parent) {
			child.GetChild (0).GetComponent<TweenScale> ().ResetToBeginning ();
		}

		//World
		worldTweenSca = world.GetComponent<TweenScale> ();
		worldTweenSca.ResetToBeginning ();
		worldTweenPos = world.GetComponent<TweenPosition> ();
		// Moves world by the panel's local position times the negative target scale, plus 200 up.
		// With uniform scale, the zoomed panel lands at (0, 200) in world's parent. A panel at
		// (100,0,0) with scale 2 gives (-200,200,0).
		worldTweenPos.to = controlPanelAnimator.transform.localPosition * -worldTweenSca.to.x + new Vector3 (0, 200, 0);
		worldTweenPos.ResetToBeginning ();

		spyTweenAlpha = spyAnimator.transform.parent.GetComponent<TweenAlpha> ();
		spyTweenAlpha.ResetToBeginning ();

		// The chained assignment copies worldTweenPos.duration to the scale and fade tweens so all
		// three finish together; Anim_Start waits for that one duration.
		spyTweenAlpha.duration = worldTweenSca.duration = worldTweenPos.duration;

		//Hand
		handTweenPos = hand.GetComponent<TweenPosition> ();
		handTweenPos.ResetToBeginning ();

		//Answer
		handHologramTweenSca = answer_Parent.parent.GetChild (1).GetComponent<TweenScale> ();
		handHologramTweenSca.ResetToBeginning ();
		handHologramUiTweenAlpha = answer_Parent.parent.GetChild (1).GetChild (1).GetComponent<TweenAlpha> ();
		handHologramUiTweenAlpha.ResetToBeginning ();

		fingerTweenPos.ResetToBeginning ();

		alarmAudioSource = world.GetComponent<AudioSource> ();
		alarmAudioSource.enabled = false;

		// Each answer button and the panel's animation-event script get a back-reference to this
		// manager.
		foreach (Transform child in answer_Parent) {
			child.GetComponent<AnswerButton_P242_AL> ().gameManager = this;
		}

		controlPanelAnimator.GetComponent<AnswerButtonAnimEvents_P242_AL> ().gameManager = this;

		buttonSubmit_Animator = button_Submit.GetComponent<Animator> ();
		// Kept off until Button_Anim enables it after the first pick.
		buttonSubmit_Animator.enabled = false;
		#endregion

		Reset ();
	}
	
	/// <summary>
	/// In adaptive mode both the manager's question-initialized and question-replayed callbacks
	/// route to InitializeQuestion, so the manager decides when a question restarts.
	/// </summary>
	protected override void SetUpGame ()
	{
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
	}
	
	protected override void OnJsonDataDeserialized ()
	{
	}
	
	protected override void OnGameReady ()
	{
		base.OnGameReady ();
	}
	
	protected override void OnGameStarted ()
	{
		InitializeQuestion ();
	}
	
	protected override void OnGameEnded ()
	{
	}
	
	#region Activities
	/// <summary>
	/// Tutorial entry, game start, next-question animation and the adaptive callbacks all funnel
	/// into Question_SetUp here.
	/// </summary>
	protected override void InitializeQuestion ()
	{
		Question_SetUp ();
	}
	
	protected override void ProceedToGameTutorial ()
	{
		InitializeQuestion ();
	}
	
	protected override void ProceedToPlayingGame ()
	{
		StartGame ();
	}

	protected override void OnAnswerSubmitted ()
	{
	}
	#endregion
	#endregion
	
	#region Override Functions
	/// <summary>
	/// Normal and tutorial submissions run the same animation.
	/// </summary>
	protected override void RunSubmittingAnswer ()
	{
		StartCoroutine (Anim_Submit ());
	}
	
	protected override void RunSubmittingAnswerForTutorial ()
	{
		StartCoroutine (Anim_Submit ());
	}
	
	protected override void RunNextQuestionAnimation ()
	{
		InitializeQuestion ();
	}
	
	/// <summary>
	/// Builds five subtraction questions with num1 in 5..10 and num2 in 1..9, since the upper bound
	/// of integer Random.Range is exclusive. For example, 9 and 4 give "9-4=?,?+4=9" with answer
	/// "5". The question and answer fields keep the last generated values, and Question_SetUp uses
	/// them when no server data exists.
	/// </summary>
	protected override void GenerateDummyQuestions ()
	{
		Debug.Log ("Dummy Question Used");
		dummyQuestionList = new List<ResponseQuestion_P242>();
		for (int i = 0; i < 5; i++) {
            ResponseQuestion_P242 dummyQuestion = new ResponseQuestion_P242();
            dummyQuestion.id = i.ToString();
            int num1 = UnityEngine.Random.Range(5, 11);
            int num2 = UnityEngine.Random.Range(1, 10);

            question = num1 + "-" + num2 + "=?," + "?+" + num2 + "=" + num1;
			answer = (num1 - num2).ToString();
			dummyQuestion.question = question;
			dummyQuestion.answer = answer;
			dummyQuestionList.Add(dummyQuestion);
		}
	}
	#endregion
	
	/// <summary>
	/// Intro sequence. It freezes the option buttons, sounds the alarm, runs the spy in, zooms
	/// world onto the panel and removes its cover. Then it brings in the hand and hologram and
	/// types each question line at one character per 0.05 s with a key sound. Only after typing
	/// does it start voice-over, notify the adaptive manager and unlock input.
	/// </summary>
	IEnumerator Anim_Start ()
	{
		Debug.Log ("Anim Start");
		foreach (Transform child in answer_Parent) {
			child.GetComponent<Animator> ().enabled = false;
		}

		alarmAudioSource.enabled = true;

		yield return new WaitForSeconds (1);
		
		spyAnimator.Play ("Character_RunIn");
		
		yield return new WaitForSeconds (1.4f);
		
		worldTweenPos.PlayForward ();
		worldTweenSca.PlayForward ();

		spyTweenAlpha.PlayForward ();
		
		// Waits for the shared zoom duration set in OnStart.
		yield return new WaitForSeconds (worldTweenPos.duration);
		
		controlPanelAnimator.Play ("Machine_RemovePanel");
		
		yield return new WaitForSeconds (2);
		
		alarmAudioSource.enabled = false;
		
		handTweenPos.PlayForward ();
		
		yield return new WaitForSeconds (handTweenPos.duration);
		
		handHologramTweenSca.PlayForward ();
		
		yield return new WaitForSeconds (handHologramTweenSca.duration);
		
		handHologramUiTweenAlpha.PlayForward ();
		
		yield return new WaitForSeconds (handHologramUiTweenAlpha.duration + 0.25f);
		
		string tempString = splitQuestion [0];
		
		for (int i = 0; i < tempString.Length; i++) {
			char letter = tempString [i];
			
			q_Label1.text += letter;
			audioSource.PlayOneShot (audio_Type);
			yield return new WaitForSeconds (0.05f);
		}
		
		yield return new WaitForSeconds (0.25f);
		
		tempString = splitQuestion [1];
		
		for (int i = 0; i < tempString.Length; i++) {
			char letter = tempString [i];
			
			q_Label2.text += letter;
			audioSource.PlayOneShot (audio_Type);
			yield return new WaitForSeconds (0.05f);
		}
		
		StartCoroutine (RunIntroAudio ());

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

		// The lock is cleared before the buttons re-enable 0.2 s apart, so a tap can already be
		// accepted during the staggered reveal.
		bool_Submitting = false;
		foreach (Transform child in answer_Parent) {
			child.GetComponent<Animator> ().enabled = true;
			yield return new WaitForSeconds (0.2f);
		}
		
	}
	
	/// <summary>
	/// Does nothing while bool_Submitting is set. Once started it leaves the lock set, and the next
	/// Anim_Start clears it. It reverses the hologram, hand and zoom tweens, plays success and door
	/// sounds or a buzzer, plays the reactions and then starts Question_Submit.
	/// </summary>
	IEnumerator Anim_Submit ()
	{
		if (!bool_Submitting) {
			
			bool_Submitting = true;

			buttonSubmit_Animator.enabled = false;

			foreach (Transform child in answer_Parent)
			{
				child.GetComponent<Animator>().enabled = false;
			}
			
			// Exact string comparison, so "05" against "5" counts as wrong.
			if (a_Label.text == answer) {
				bool_QuestionCorrect = true;
			} else {
				bool_QuestionCorrect = false;
			}
			
			yield return new WaitForSeconds (0.5f);
			
			handHologramUiTweenAlpha.PlayReverse ();
			
			yield return new WaitForSeconds (handHologramUiTweenAlpha.duration);
			
			handHologramTweenSca.PlayReverse ();
			
			yield return new WaitForSeconds (handHologramTweenSca.duration);
			
			handTweenPos.PlayReverse ();
			
			yield return new WaitForSeconds (handTweenPos.duration);
			
			worldTweenPos.PlayReverse ();
			worldTweenSca.PlayReverse ();
			
			spyTweenAlpha.PlayReverse ();
			
			yield return new WaitForSeconds (worldTweenPos.duration + 0.25f);
			
			if (bool_QuestionCorrect) {
				audioSource.PlayOneShot (audio_Success);
				
				yield return new WaitForSeconds (0.6f);
				
				audioSource.PlayOneShot (audio_DoorOpening);
				
				yield return new WaitForSeconds (0.2f);
				
				foreach (Transform child in door_Parent) {
					child.GetChild (0).GetComponent<TweenScale> ().PlayForward ();
				}
				
				// Waits using only the first door's scale tween duration.
				yield return new WaitForSeconds (door_Parent.GetChild (0).GetChild (0).GetComponent<TweenScale> ().duration);
			} else {
				audioSource.PlayOneShot (audio_Buzzer);
				yield return new WaitForSeconds (0.5f);
			}
			
			yield return new WaitForSeconds (0.25f);
			
			// State names come from the bool's string form: "Character_True" or "Character_False",
			// and "Guard_True" or "Guard_False". These states must exist in the controllers.
			spyAnimator.Play ("Character_" + bool_QuestionCorrect);
			guardAnimator.Play ("Guard_" + bool_QuestionCorrect);
			
			if (bool_QuestionCorrect) {
				yield return new WaitForSeconds (2.5f);
			} else {
				yield return new WaitForSeconds (1.2f);
			}
			
			StartCoroutine (Question_Submit ());
		}
	}

	/// <summary>
	/// Both replay buttons are ignored while any voice-over coroutine holds isPlayingVO.
	/// </summary>
	public void OnClickQuestionAudio()
	{
		if (!isPlayingVO)
		{
			StartCoroutine (RunQuestionAudio());
		}
	}

	public void OnClickQuestionAudio2()
	{
		if (!isPlayingVO)
		{
			StartCoroutine (RunQuestionAudio2());
		}
	}

    /// <summary>
    /// Waits for the intro voice-over using the value PlayVoiceOverByContext returns plus 0.2 s,
    /// then clears isPlayingVO and chains straight into RunQuestionAudio.
    /// </summary>
    IEnumerator RunIntroAudio()
    {
		yield return new WaitForSeconds(0.5f);

		gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen");
		yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen") + 0.2f);
	
		isPlayingVO = false;

		//Run question audio after this
		StartCoroutine(RunQuestionAudio());
        
    }

    /// <summary>
    /// Sets isPlayingVO itself so replay clicks made while it plays are ignored.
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
	/// Entry point for the submit button; the lock check happens inside Anim_Submit.
	/// </summary>
	public void Button_Submit ()
	{
		StartCoroutine (Anim_Submit ());
	}
	
	/// <summary>
	/// Hides child 0 of the submit button and beeps only when input is unlocked; Button_Released
	/// restores that child in every case.
	/// </summary>
	public void Button_Pressed ()
	{
		if (!bool_Submitting) {
			button_Submit.transform.GetChild (0).gameObject.SetActive (false);
			audioSource.PlayOneShot (audio_Beep);
		}
	}
	
	public void Button_Released ()
	{
		button_Submit.transform.GetChild (0).gameObject.SetActive (true);
	}
	
	/// <summary>
	/// Handles a pick of one option. It locks input and slides the finger to the button's x (panel
	/// x plus button x, y 60). It highlights the tapped option in teal, 0,151,165 out of 255, after
	/// resetting all options to black and white. It copies the number into a_Label, withdraws the
	/// finger, enables the submit animator and unlocks.
	/// </summary>
	public IEnumerator Button_Anim (Transform button)
	{
		if (!bool_Submitting) {
			bool_Submitting = true;
			
			GameObject enQ = button.GetChild (0).gameObject;
			
			fingerTweenPos.to = new Vector2 (answer_Parent.parent.localPosition.x + button.localPosition.x, 60);
			// Keeps the start y but aligns the start x with the target, so the finger moves
			// straight vertically.
			fingerTweenPos.from = new Vector2 (fingerTweenPos.to.x, fingerTweenPos.from.y);
			
			fingerTweenPos.PlayForward ();
			
			yield return new WaitForSeconds (fingerTweenPos.duration);
			
			enQ.SetActive (false);
			
			foreach (Transform child in answer_Parent) {
				child.GetChild (0).GetChild (0).GetComponent<UILabel> ().color = Color.black;
				child.GetChild (1).GetChild (0).GetComponent<UILabel> ().color = Color.white;
			}
			
			UILabel buttonLabelA = button.GetChild (0).GetChild (0).GetComponent<UILabel> ();
			Color labelColor = new Color (0, (float)151 / 255, (float)165 / 255);
			
			button.GetChild (1).GetChild (0).GetComponent<UILabel> ().color = labelColor;
			buttonLabelA.color = labelColor;
			
			// Reads the label under the button's child 0, which Question_SetUp filled with the
			// option text.
			a_Label.text = enQ.transform.GetChild (0).GetComponent<UILabel> ().text;
			
			audioSource.PlayOneShot (audio_Beep);
			
			yield return new WaitForSeconds (0.05f);
			enQ.SetActive (true);
			
			fingerTweenPos.PlayReverse ();
			
			yield return new WaitForSeconds (fingerTweenPos.duration);
			
			if (!buttonSubmit_Animator.enabled) {

                buttonSubmit_Animator.enabled = true;
            }
			
			bool_Submitting = false;
		}
	}
	
	/// <summary>
	/// Clears the question lines, shows "0" as the pick, closes the doors, restores default option
	/// colors and puts the three animators into "Null".
	/// </summary>
	void Reset ()
	{
		#region Reset Props
		// Null text lets Anim_Start append characters to an empty label.
		q_Label1.text = q_Label2.text = null;
		a_Label.text = "0";
		
		foreach (Transform child in door_Parent) {
			child.GetChild (0).GetComponent<TweenScale> ().ResetToBeginning ();
		}
		
		foreach (Transform child in answer_Parent) {
			child.GetChild (0).GetChild (0).GetComponent<UILabel> ().color = Color.black;
			child.GetChild (1).GetChild (0).GetComponent<UILabel> ().color = Color.white;
		}
		
		spyAnimator.Play ("Null");
		guardAnimator.Play ("Null");
		controlPanelAnimator.Play ("Null");
		#endregion
	}

	#region Method : To_Calculate
	/// <summary>
	/// Evaluates a simple arithmetic string through XPath. It turns x or X into * and ÷ into /,
	/// spaces out + - *, rewrites / as div and % as mod, then evaluates number(...). For example,
	/// "12÷4+1" becomes "12 div 4 + 1", which gives 4. Any exception during evaluation logs a
	/// message and returns 0.
	/// </summary>
	public double Evaluate(string expression)
	{
		if (expression.Contains("x"))
		{
			expression = expression.Replace("x", "*");
		}
		if (expression.Contains("x"))
		{
			expression = expression.Replace("x", "*");
		}
		if (expression.Contains("X"))
		{
			expression = expression.Replace("X", "*");
		}
		if(expression.Contains("÷"))
		{
			expression = expression.Replace("÷", "/");
		}
		// An empty "<r/>" document exists only to supply a navigator whose expression evaluator is
		// used.
		XPathDocument doc = new XPathDocument(new StringReader("<r/>"));
		XPathNavigator nav = doc.CreateNavigator();
		string toCompute = @expression;
		// Spaces are needed because an XPath name may contain hyphens, so "9-4" would not read as
		// subtraction.
		toCompute = new Regex(@"([\+\-\*])").Replace(toCompute, " ${1} ");
		
		toCompute = toCompute.Replace("/", " div ").Replace("%", " mod ");
		try
		{
			return (double)nav.Evaluate("number(" + toCompute + ")");
		}
		catch
		{
			Debug.Log("Evaluation Failed");
			return 0;
		}
	}
	#endregion

	#region Method : To_Set_Up_Q
	/// <summary>
	/// Resets props, loads question and answer, builds five distinct options, shuffles them and
	/// writes each onto its button. It then splits the question and starts Anim_Start.
	/// </summary>
	void Question_SetUp ()
	{
		Debug.Log ("Setting Up Question");
		Reset ();
		
		if (questionData != null) {
            // Difficulty is used here only in the debug log.
            difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel().ToString();
        }
		else {
			difficulty = "5";
		}
		
		if (questionData == null) {
			GenerateDummyQuestions ();
		}
        else {
			Debug.Log ("Question Found");
			
			question = GetCurrentQuestion ().question;
			answer = GetCurrentQuestion ().answer;
        }
		
		Debug.Log ("Q : " + question + ", A: " + answer + ", D: " + difficulty);
		
		list_Answers.Clear ();
		list_Answers.Add (answer);
		// Options are the answer plus random integers from answer-10 to answer+10 inclusive,
		// rejecting duplicates and values below 1. For answer "3", candidates span -7..13, and
		// only 1..13 can be accepted until five exist.
		while (list_Answers.Count < 5) {
			bool bool_Contain = false;
			
			string newMeal = UnityEngine.Random.Range (int.Parse (answer) - 10, int.Parse (answer) + 11).ToString ();
			
			foreach (string meal in list_Answers) {
				if (newMeal == meal || int.Parse (newMeal) < 1) {
					bool_Contain = true;
					break;
				}
			}
			
			if (!bool_Contain) {
				list_Answers.Add (newMeal);
			}
		}
		
		// Shuffle
		for (int i = 0; i < list_Answers.Count; i++) {
			string temp = list_Answers [i];
			int randomIndex = UnityEngine.Random.Range (i, list_Answers.Count);
			list_Answers [i] = list_Answers [randomIndex];
			list_Answers [randomIndex] = temp;
		}
		
		for (int i = 0; i < list_Answers.Count; i++) {
			// Both labels of a button get the same text; Button_Anim reads the child-0 label and
			// recolors both.
			UILabel returnLabel = answer_Parent.GetChild (i).GetChild (0).GetChild (0).GetComponent<UILabel> ();
			string meal = list_Answers [i];
			UILabel hiddenLabel = answer_Parent.GetChild (i).GetChild (1).GetChild (0).GetComponent<UILabel> ();
			
			hiddenLabel.text = meal;
			returnLabel.text = meal;
			
			// Button animators stay off until Anim_Start re-enables them one by one.
			answer_Parent.GetChild (i).GetComponent<Animator> ().enabled = false;
		}
		
		splitQuestion = question.Split (','); //"aaa,bbb" --->  2 words : "aaa" , "bbb"
		
		
		StartCoroutine (Anim_Start());
	}
	#endregion

	#region Method : To_Submit_Q
	/// <summary>
	/// Plays the win or lose sound, counts correct answers and marks the answer "1" or "0". It then
	/// waits 1.5 s in normal mode, or until the adaptive feedback animation stops. A wrong answer
	/// slides a correct-answer panel in from x 2000, holds it 2 s and slides it out to -2000.
	/// Finally it records the answer and advances in normal mode.
	/// </summary>
	IEnumerator Question_Submit ()
	{
		Debug.Log ("Question Submit");
		
		JsonAnswer userAnswer = new JsonAnswer ();
		
		if (bool_QuestionCorrect) {
			
			GetSoundManager ().PlaySoundEffect (winningSoundClip, 1f);
			IncreaseUserCorrectCount ();
			
			userAnswer.correct = "1";
			ShowCorrect ();
		} else {
			
			GetSoundManager ().PlaySoundEffect (losingSoundClip, 1f);
			
			userAnswer.correct = "0";
			ShowWrong ();
		}

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // The do-while yields at least one frame before polling the feedback animation.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        if (!bool_QuestionCorrect) {
           
			correctAnsDisplay.corrAnsUi_qLabel ().text =  q_Label1.text;
			correctAnsDisplay_AnsLabel1.text = q_Label2.text;
			correctAnsDisplay_AnsLabel2.text = answer;
			
			correctAnsDisplay.panel.gameObject.SetActive (true);
			// Setup Correct Answer Tween & values Here
			correctAnsDisplay.corrAnsUi_TweenPos ().from = new Vector2 (2000, 0);
			correctAnsDisplay.corrAnsUi_TweenPos ().to = Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos ().ResetToBeginning ();
			correctAnsDisplay.corrAnsUi_TweenPos ().PlayForward ();

            yield return new WaitForSeconds (correctAnsDisplay.corrAnsUi_TweenPos ().duration + 0.25f);
         
			yield return new WaitForSeconds (2f);

			correctAnsDisplay.corrAnsUi_TweenPos ().from = Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos ().to = new Vector2 (-2000, 0);
			correctAnsDisplay.corrAnsUi_TweenPos ().ResetToBeginning ();
			correctAnsDisplay.corrAnsUi_TweenPos ().PlayForward ();

			yield return new WaitForSeconds (correctAnsDisplay.corrAnsUi_TweenPos ().duration);

			correctAnsDisplay.panel.gameObject.SetActive (false);
        }
		
		// Re-reads the current question, so the id comes from the indices as they stand now;
		// NextQuestion runs only after this.
		userAnswer.question_id = GetCurrentQuestion ().id;
		userAnswer.answer = a_Label.text;
		
		AddUserAnswerIntoList (userAnswer);

        UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, userAnswer.question_id, userAnswer.answer);

        Debug.Log ("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);


        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f); // time delay to next question to allow user to read the feedback 

            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

            // In accuracy mode, the first wrong answer ends the run and resets the streak.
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
	#endregion

	#region Json Response Data
	/// <summary>
	/// JSON models: normal mode reads data.questions, while adaptive mode reads all_questions,
	/// grouped by difficulty string.
	/// </summary>
	public class JsonResponse_P242 : JsonResponse {
		public ResponseData_P242 data { get; set; }
	}
	
	public class ResponseData_P242 : ResponseData {
		public List<ResponseQuestion_P242> questions { get; set; }
		public List<ResponseData_P242_Question> all_questions {get; set;}
	}

    public class ResponseData_P242_Question
	{
		public string difficulty {get; set;}
		public List<ResponseQuestion_P242> questions { get; set;}
	}
	
	/// <summary>
	/// Declares no members of its own; the id, question and answer fields used above come from
	/// ResponseQuestion.
	/// </summary>
	public class ResponseQuestion_P242 : ResponseQuestion {
        
    }


    #endregion
}
