/*
 * Runs one fraction question at a time. The player adds counts to five value columns (fractions or
 * whole numbers) so that their total equals a target such as "3 x 1/4". Question data comes from
 * JSON read in DeserializeObjectFromJson into questionData. GetCurrentQuestion picks the active
 * question by mode: an index into a plain list, a difficulty group plus an index, a dummy list, or
 * a fixed tutorial question. InitializeQuestion rebuilds the board and restarts the countdown that
 * Update runs. The submit coroutines read the counts back from the count labels' text, which is
 * the only store of the player's choices, then compare, animate, record and advance.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class GameManager_P273_AL : GameManager_ZapZapMath {
	/// <summary>
	/// Top-level JSON envelope whose data member carries the question set for this game.
	/// </summary>
	public class JsonResponse_P273 : JsonResponse {
		public ResponseData_P273 data { get; set; }
	}

	/// <summary>
	/// Holds two views of the questions: a flat list used in normal mode, and lists grouped by
	/// difficulty used in adaptive learning mode.
	/// </summary>
	public class ResponseData_P273 : ResponseData {
		public List<ResponseQuestion_P273> questions { get; set; }
		public List<ResponseQuestion_P273_Question> all_questions { get; set; }
	}

	/// <summary>
	/// One difficulty group. difficulty is kept as a string and matched by exact string equality in
	/// GetQuestions, so "2" and "02" are different groups.
	/// </summary>
	public class ResponseQuestion_P273_Question {
		public string difficulty { get; set; }
		public List<ResponseQuestion_P273> questions { get; set; }
	}

	/// <summary>
	/// question holds the target, either "N x a/b" or "a/b". The five params are the column values,
	/// "a/b" for a fraction or a short whole number. answer starts with the target value and, for
	/// the wrong-answer display, carries the expected counts after a dash, as in "3/4 - 0,0,3,0,0".
	/// </summary>
	public class ResponseQuestion_P273 : ResponseQuestion {
		public string question_param_1 { get; set; }
		public string question_param_2 { get; set; }
		public string question_param_3 { get; set; }
		public string question_param_4 { get; set; }
		public string question_param_5 { get; set; }
	}

	/// <summary>
	/// Set only by DeserializeObjectFromJson; every non-tutorial, non-dummy question lookup reads
	/// through it.
	/// </summary>
	private JsonResponse_P273 questionData;
	/// <summary>
	/// Filled by GenerateDummyQuestions and read by GetCurrentQuestion only while useDummyData is
	/// set.
	/// </summary>
	private List<ResponseQuestion_P273> dummyQuestionList;

	/// <summary>
	/// Always keeps the parsed response. In adaptive mode it also tells the adaptive manager how
	/// many questions exist per difficulty level.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString) {
		
		questionData = JsonConvert.DeserializeObject<JsonResponse_P273>(jsonString);

		if(GameSetting.IsAdaptiveLearningMode()) {
			if(AdaptiveLearningManager.Instance.GetIsOnline()) {
				// The online setup gets the full response data and the total game time before the
				// per-difficulty counts are sent.
				AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
			}

			Dictionary<int, int> _numberOfQuestionsForDifficultyDictionary = new Dictionary<int, int>();
			
			int _numberOfQuestionList = questionData.data.all_questions.Count;
			
			for(int i = 0; i < _numberOfQuestionList; i++) {
				// The key is the group's difficulty string parsed as an int. int.Parse throws on a
				// non-numeric difficulty, and Dictionary.Add throws if two groups share a
				// difficulty. For example, groups "1" with 10 questions and "2" with 8 give {1:10,
				// 2:8}.
				_numberOfQuestionsForDifficultyDictionary.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
			}
			
			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(_numberOfQuestionsForDifficultyDictionary);
		}
	}

	/// <summary>
	/// Linear scan over the difficulty groups that returns the first list whose difficulty string
	/// equals the argument. Returns null if no group matches, and GetCurrentQuestion would then
	/// fail when it indexes the result.
	/// </summary>
	private List<ResponseQuestion_P273> GetQuestions(string difficulty) {
		int _numberOfQuestionList = questionData.data.all_questions.Count;
		for(int i = 0; i < _numberOfQuestionList; i++) {
			if(questionData.data.all_questions[i].difficulty == difficulty) {
				return questionData.data.all_questions[i].questions;
			}
		}

		return null;
	}

	protected override ResponseData GetQuestionResponseData() {
		return questionData.data;
	}

	/// <summary>
	/// Tutorial status, and any mode that is neither normal nor adaptive, fall through to a freshly
	/// built fixed question. Outside the tutorial, dummy data takes priority over both real-data
	/// paths.
	/// </summary>
	protected ResponseQuestion_P273 GetCurrentQuestion() {
		if(GetCurrentGameStatus() != GameStatus.TUTORIAL) {
			if(!useDummyData) {
				if(GameSetting.IsNormalGameMode()) {
					return questionData.data.questions[GetCurrentQuestionIndex()];
				}
				else if(GameSetting.IsAdaptiveLearningMode()) {
					// The adaptive manager owns both the difficulty level and the index within
					// that level; this class only turns them into a list lookup.
					int _currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();

					List<ResponseQuestion_P273> questions = GetQuestions(_currentDifficultyLevel.ToString());

					int _currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
					return questions[_currentQuestionIndex];
				}
			}
			else {
				return dummyQuestionList[GetCurrentQuestionIndex()];
			}
		}

		// Fixed tutorial question. Its answer reads as value 3/4, and the tail after the dash
		// gives the expected counts per column: three of the 1/4 column, which the wrong-answer
		// branch shows to the player.
		return new ResponseQuestion_P273 {
			question = "3 x 1/4",
			question_param_1 = "1/2",
			question_param_2 = "1/3",
			question_param_3 = "1/4",
			question_param_4 = "1/5",
			question_param_5 = "1/6",
			answer = "3/4 - 0,0,3,0,0",
			difficulty = "1"
		};
	}

	/// <summary>
	/// Sound clips played at the result stages of the submit coroutines.
	/// </summary>
	public AudioClip powerup;
	public AudioClip powerdown;
	public AudioClip glassbreak;
	public AudioClip buttondownsound;
	public AudioClip coreexplode;
	public AudioClip corestabalize;

	/// <summary>
	/// Labels for the target at the top of the board. Basic holds the whole-number multiplier, top
	/// and bottom hold the fraction's numerator and denominator, and q0X is the multiplication
	/// sign.
	/// </summary>
	public GameObject q0divideline;
	public UILabel q0toplabel;
	public UILabel q0botlabel;
	public UILabel q0basiclabel;
	public UILabel q0X;

	/// <summary>
	/// Each of the five columns has a top/bottom pair for a fraction value, a basic label for a
	/// whole-number value, and a count label. The count label's text is the player's current count
	/// for that column.
	/// </summary>
	public UILabel q1toplabel;
	public UILabel q1botlabel;
	public UILabel q1basiclabel;
	public UILabel q1countlabel;

	public UILabel q2toplabel;
	public UILabel q2botlabel;
	public UILabel q2basiclabel;
	public UILabel q2countlabel;

	public UILabel q3toplabel;
	public UILabel q3botlabel;
	public UILabel q3basiclabel;
	public UILabel q3countlabel;

	public UILabel q4toplabel;
	public UILabel q4botlabel;
	public UILabel q4basiclabel;
	public UILabel q4countlabel;

	public UILabel q5toplabel;
	public UILabel q5botlabel;
	public UILabel q5basiclabel;
	public UILabel q5countlabel;
	
	/// <summary>
	/// Fraction bars for the five columns, shown only when the column value is a fraction.
	/// </summary>
	public GameObject q1line;
	public GameObject q2line;
	public GameObject q3line;
	public GameObject q4line;
	public GameObject q5line;

	public UILabel timerlabel;

	/// <summary>
	/// Line animators that visibly carry each column with a non-zero count into the core during
	/// submission.
	/// </summary>
	public Animator subline1;
	public Animator subline2;
	public Animator subline3;
	public Animator subline4;
	public Animator subline5;

	public Animator coreline;
	public Animator coreline2;

	public Animator robotanim;
	public Animator hazmatanim;

	public UI2DSprite indicator1;
	public UI2DSprite indicator2;
	public UI2DSprite indicator3;
	public UI2DSprite indicator4;
	public UI2DSprite indicator5;
	
	/// <summary>
	/// Result glows and the indicator colour tweens. Their "to" colour is set to green or red at
	/// submit time before they are replayed.
	/// </summary>
	public TweenAlpha glowgreen;
	public TweenAlpha glowred;
	public TweenColor indicatortw1;
	public TweenColor indicatortw2;
	public TweenColor indicatortw3;
	public TweenColor indicatortw4;
	public TweenColor indicatortw5;

	/// <summary>
	/// The duration of glowscale is shortened by Update as the countdown runs low.
	/// </summary>
	public TweenScale glowscale;
	public TweenScale explodescale;
	public UI2DSprite coretop;
	public UI2DSprite corebot;

	public GameObject explosionparticles;

	public List<GameObject> explosions = new List<GameObject>();
	/// <summary>
	/// OnStart reads indices 0 to 3, so this list needs at least four entries.
	/// </summary>
	public List<TweenAlpha> explodeglow = new List<TweenAlpha>();

	public GameObject core;
	public GameObject explodemark;

	public GameObject highlight1;
	public GameObject highlight2;
	public GameObject highlight3;
	public GameObject highlight4;
	public GameObject highlight5;

	/// <summary>
	/// These colliders are enabled in InitializeQuestion and disabled once a submission starts, so
	/// counts cannot change while the answer is being checked.
	/// </summary>
	public BoxCollider2D submitcollider;
	public BoxCollider2D resetcollider;
	public BoxCollider2D count1plus;
	public BoxCollider2D count2plus;
	public BoxCollider2D count3plus;
	public BoxCollider2D count4plus;
	public BoxCollider2D count5plus;

	/// <summary>
	/// Per-column contribution, value times count, filled during submission. Reset to zero per
	/// question, so whole-number columns, which are never assigned, add nothing to the sum.
	/// </summary>
	float q1total;
	float q2total;
	float q3total;
	float q4total;
	float q5total;

	/// <summary>
	/// UI2DSprite components cached in OnStart from the first four explodeglow tweens so their
	/// colour can be switched between red and green.
	/// </summary>
	UI2DSprite eglow1;
	UI2DSprite eglow2;
	UI2DSprite eglow3;
	UI2DSprite eglow4;

	/// <summary>
	/// Make the two glow-speed changes in Update happen once per question. InitializeQuestion
	/// clears them.
	/// </summary>
	bool glowchange1 = false;
	bool glowchange2 = false;

	public List<GameObject> tutorialStepObjectList = new List<GameObject>();
	public GameObject transition;
	public GameObject tutorialsuccess;

	/// <summary>
	/// The cq labels mirror the board on the correct-answer panel, which slides in after a wrong
	/// answer in normal play.
	/// </summary>
	public CorrectAnswerDisplay correctAnsDisplay;
	public UILabel cq0toplabel;
	public UILabel cq0botlabel;
	public UILabel cq0basiclabel;

	public UILabel cq1toplabel;
	public UILabel cq1botlabel;
	public UILabel cq1basiclabel;
	public UILabel cq1countlabel;

	public UILabel cq2toplabel;
	public UILabel cq2botlabel;
	public UILabel cq2basiclabel;
	public UILabel cq2countlabel;

	public UILabel cq3toplabel;
	public UILabel cq3botlabel;
	public UILabel cq3basiclabel;
	public UILabel cq3countlabel;

	public UILabel cq4toplabel;
	public UILabel cq4botlabel;
	public UILabel cq4basiclabel;
	public UILabel cq4countlabel;

	public UILabel cq5toplabel;
	public UILabel cq5botlabel;
	public UILabel cq5basiclabel;
	public UILabel cq5countlabel;
	
	public GameObject cq1line;
	public GameObject cq2line;
	public GameObject cq3line;
	public GameObject cq4line;
	public GameObject cq5line;

	/// <summary>
	/// While false, Update counts the timer down. OnStart sets it true so nothing ticks before the
	/// first question, InitializeQuestion clears it, and a timeout sets it again.
	/// </summary>
	bool submit;
	bool input;

	Vector3 submittextdown = new Vector3();
	Vector3 submittextup;
	Vector3 resettextdown = new Vector3();
	Vector3 resettextup;

	/// <summary>
	/// Seconds left for the current question: 15 by default, 25 at difficulty levels 4 and 5.
	/// </summary>
	public float timer;
	/// <summary>
	/// Shared scratch array, overwritten by every parse of a question, parameter or answer string.
	/// </summary>
	public string[] split;

	/// <summary>
	/// Caches the glow sprites before any question is built, because InitializeQuestion writes
	/// their colours.
	/// </summary>
	protected override void OnStart() {
		submit = true;

		eglow1 = explodeglow[0].GetComponent<UI2DSprite>();
		eglow2 = explodeglow[1].GetComponent<UI2DSprite>();
		eglow3 = explodeglow[2].GetComponent<UI2DSprite>();
		eglow4 = explodeglow[3].GetComponent<UI2DSprite>();

		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

		SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
	}
	
	/// <summary>
	/// In adaptive mode both a new question and a replayed question re-run the full board setup
	/// through InitializeQuestion.
	/// </summary>
	protected override void SetUpGame() {
		if(GameSetting.IsAdaptiveLearningMode()) {
			AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
			AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
		}
	}

	protected override void OnJsonDataDeserialized() {
	}
	
	protected override void OnGameStarted() {
		InitializeQuestion();
	}
	
	protected override void OnGameEnded() {
	}
	
	/// <summary>
	/// Resets every piece of per-question state, parses the current question into the labels, and
	/// restarts the countdown. It is used for the first question, each next question, and tutorial
	/// retries.
	/// </summary>
	protected override void InitializeQuestion() {
		submitcollider.enabled = true;
		q1total = 0;
		q2total = 0;
		q3total = 0;
		q4total = 0;
		q5total = 0;

		// Restores the normal count colour, which the wrong-answer branch turns red.
		q1countlabel.color = new Vector4(0.59f, 0.32f, 0.098f, 1f);
		q2countlabel.color = new Vector4(0.59f, 0.32f, 0.098f, 1f);
		q3countlabel.color = new Vector4(0.59f, 0.32f, 0.098f, 1f);
		q4countlabel.color = new Vector4(0.59f, 0.32f, 0.098f, 1f);
		q5countlabel.color = new Vector4(0.59f, 0.32f, 0.098f, 1f);

		// Red with alpha 0, so the explosion glows stay invisible until their tweens raise the
		// alpha.
		eglow1.color = new Vector4(255f/255f, 0, 0, 0);
		eglow2.color = new Vector4(255f/255f, 0, 0, 0);
		eglow3.color = new Vector4(255f/255f, 0, 0, 0);
		eglow4.color = new Vector4(255f/255f, 0, 0, 0);
		
		// Puts every line animator back into the state named "New State". Without this, the
		// Subline and Coreline clips played on the last submission would remain on screen.
		subline1.Play("New State");
		subline2.Play("New State");
		subline3.Play("New State");
		subline4.Play("New State");
		subline5.Play("New State");
		coreline.Play("New State");
		coreline2.Play("New State");
		hazmatanim.Play("Roboto");
		robotanim.Play("Roboto");

		core.SetActive(true);
		explodemark.SetActive(false);

		resetcollider.enabled = true;
		count1plus.enabled = true;
		count2plus.enabled = true;
		count3plus.enabled = true;
		count4plus.enabled = true;
		count5plus.enabled = true;

		glowgreen.enabled = false;
		glowred.enabled = false;
		glowgreen.GetComponent<UI2DSprite>().alpha = 0;
		glowred.GetComponent<UI2DSprite>().alpha = 0;

		// Indicator base colour; the submit coroutines tween from here to green or red.
		indicator1.color = new Vector4(0.035f, 0.365f, 0.631f, 1f);
		indicator2.color = new Vector4(0.035f, 0.365f, 0.631f, 1f);
		indicator3.color = new Vector4(0.035f, 0.365f, 0.631f, 1f);
		indicator4.color = new Vector4(0.035f, 0.365f, 0.631f, 1f);
		indicator5.color = new Vector4(0.035f, 0.365f, 0.631f, 1f);

		// Re-arms each explosion glow to fade once from 0 to 0.678. pingpongglow later switches
		// the same tweens to a 0.678–1 ping-pong, so the settings must be restored here.
		foreach(TweenAlpha glowalpha in explodeglow) {
			glowalpha.gameObject.SetActive(false);
			glowalpha.from = 0;
			glowalpha.to = 0.678f;
			glowalpha.style = UITweener.Style.Once;
			glowalpha.ResetToBeginning();
		}

		ResponseQuestion_P273 _currentQuestion = GetCurrentQuestion();
		Debug.Log(_currentQuestion.question);
		Debug.Log(_currentQuestion.question.Length);
		// A question of length 4 matches neither branch, and the q0 labels keep whatever they
		// showed before.
		if(_currentQuestion.question.Length >= 5) {
			// Expects "N x a/b", spaced or not. Splitting "3 x 1/4" or "3x1/4" on '/', 'x' and ' '
			// and dropping the empty entries gives "3","1","4", so the numerator sits at index 1
			// and the denominator at index 2. Only the first character of each piece is used, so
			// every number must be one digit.
			split = _currentQuestion.question.Split(new char[] {'/', 'x', ' '}, System.StringSplitOptions.RemoveEmptyEntries);
			q0X.gameObject.SetActive(true);
			
			q0basiclabel.text = split[0][0].ToString();
			q0toplabel.text = split[1][0].ToString();
			q0botlabel.text = split[2][0].ToString();

			cq0basiclabel.text = split[0][0].ToString();
			cq0toplabel.text = split[1][0].ToString();
			cq0botlabel.text = split[2][0].ToString();
			cq0basiclabel.gameObject.SetActive(true);
			
			// Shifts the answer-panel numerator right to make room for the whole-number
			// multiplier; the plain-fraction branch centres it at 0 instead.
			cq0toplabel.transform.localPosition = new Vector3(46+40f, 220, 0);
		}
		else if(_currentQuestion.question.Length == 3) {
			// Plain "a/b" such as "1/4" splits into "1","4" with no multiplier, so the basic label
			// is cleared and the divide line is centred.
			split = _currentQuestion.question.Split(new char[] {'/', 'x', ' '});
			Debug.Log(split.Length);
			q0divideline.transform.localPosition = new Vector3(0, q0divideline.transform.localPosition.y, 0);
			q0basiclabel.text = string.Empty;
			q0X.gameObject.SetActive(false);
			
			q0toplabel.text = split[0][0].ToString();
			q0botlabel.text = split[1][0].ToString();

			cq0toplabel.text = split[0][0].ToString();
			cq0botlabel.text = split[1][0].ToString();
			cq0basiclabel.gameObject.SetActive(false);
			
			cq0toplabel.transform.localPosition = new Vector3(0, 220, 0);
		}
		q0divideline.SetActive(true);
		q0X.gameObject.SetActive(true);

		// A value of three or more characters is drawn as a fraction: "1/2" gives top "1" and
		// bottom "2". Anything shorter, such as "2", goes in the basic label with no bar. The same
		// rule is applied to each of the five columns.
		if(_currentQuestion.question_param_1.Length >= 3) {
			q1basiclabel.gameObject.SetActive(false);
			q1line.gameObject.SetActive(true);
			q1toplabel.gameObject.SetActive(true);
			q1botlabel.gameObject.SetActive(true);
			split = _currentQuestion.question_param_1.Split(new char[] {'/', 'x'});
			q1toplabel.text = split[0][0].ToString();
			q1botlabel.text = split[1][0].ToString();

			cq1basiclabel.gameObject.SetActive(false);
			cq1line.gameObject.SetActive(true);
			cq1toplabel.gameObject.SetActive(true);
			cq1botlabel.gameObject.SetActive(true);
			cq1toplabel.text = q1toplabel.text;
			cq1botlabel.text = q1botlabel.text;
		}
		else {
			q1basiclabel.gameObject.SetActive(true);
			q1toplabel.gameObject.SetActive(false);
			q1botlabel.gameObject.SetActive(false);
			q1line.gameObject.SetActive(false);
			q1basiclabel.text = _currentQuestion.question_param_1;

			cq1basiclabel.gameObject.SetActive(true);
			cq1toplabel.gameObject.SetActive(false);
			cq1botlabel.gameObject.SetActive(false);
			cq1line.gameObject.SetActive(false);
			cq1basiclabel.text = _currentQuestion.question_param_1;
		}

		if(_currentQuestion.question_param_2.Length >= 3) {
			q2basiclabel.gameObject.SetActive(false);
			q2toplabel.gameObject.SetActive(true);
			q2botlabel.gameObject.SetActive(true);
			q2line.gameObject.SetActive(true);
			split = _currentQuestion.question_param_2.Split(new char[] {'/', 'x'});
			q2toplabel.text = split[0][0].ToString();
			q2botlabel.text = split[1][0].ToString();

			cq2basiclabel.gameObject.SetActive(false);
			cq2line.gameObject.SetActive(true);
			cq2toplabel.gameObject.SetActive(true);
			cq2botlabel.gameObject.SetActive(true);
			cq2toplabel.text = q2toplabel.text;
			cq2botlabel.text = q2botlabel.text;
		}
		else {
			q2basiclabel.gameObject.SetActive(true);
			q2toplabel.gameObject.SetActive(false);
			q2botlabel.gameObject.SetActive(false);
			q2line.gameObject.SetActive(false);
			q2basiclabel.text = _currentQuestion.question_param_2;

			cq2basiclabel.gameObject.SetActive(true);
			cq2toplabel.gameObject.SetActive(false);
			cq2botlabel.gameObject.SetActive(false);
			cq2line.gameObject.SetActive(false);
			cq2basiclabel.text = _currentQuestion.question_param_2;
		}

		if(_currentQuestion.question_param_3.Length >= 3) {
			q3basiclabel.gameObject.SetActive(false);
			q3toplabel.gameObject.SetActive(true);
			q3botlabel.gameObject.SetActive(true);
			q3line.gameObject.SetActive(true);
			split = _currentQuestion.question_param_3.Split(new char[] {'/', 'x'});
			q3toplabel.text = split[0][0].ToString();
			q3botlabel.text = split[1][0].ToString();

			cq3basiclabel.gameObject.SetActive(false);
			cq3line.gameObject.SetActive(true);
			cq3toplabel.gameObject.SetActive(true);
			cq3botlabel.gameObject.SetActive(true);
			cq3toplabel.text = q3toplabel.text;
			cq3botlabel.text = q3botlabel.text;
		}
		else {
			q3basiclabel.gameObject.SetActive(true);
			q3toplabel.gameObject.SetActive(false);
			q3botlabel.gameObject.SetActive(false);
			q3line.gameObject.SetActive(false);
			q3basiclabel.text = _currentQuestion.question_param_3;

			cq3basiclabel.gameObject.SetActive(true);
			cq3toplabel.gameObject.SetActive(false);
			cq3botlabel.gameObject.SetActive(false);
			cq3line.gameObject.SetActive(false);
			cq3basiclabel.text = _currentQuestion.question_param_3;
		}

		if(_currentQuestion.question_param_4.Length >= 3) {
			q4basiclabel.gameObject.SetActive(false);
			q4toplabel.gameObject.SetActive(true);
			q4botlabel.gameObject.SetActive(true);
			q4line.gameObject.SetActive(true);
			split = _currentQuestion.question_param_4.Split(new char[] {'/', 'x'});
			q4toplabel.text = split[0][0].ToString();
			q4botlabel.text = split[1][0].ToString();

			cq4basiclabel.gameObject.SetActive(false);
			cq4line.gameObject.SetActive(true);
			cq4toplabel.gameObject.SetActive(true);
			cq4botlabel.gameObject.SetActive(true);
			cq4toplabel.text = q4toplabel.text;
			cq4botlabel.text = q4botlabel.text;
		}
		else {
			q4basiclabel.gameObject.SetActive(true);
			q4toplabel.gameObject.SetActive(false);
			q4botlabel.gameObject.SetActive(false);
			q4line.gameObject.SetActive(false);
			q4basiclabel.text = _currentQuestion.question_param_4;

			cq4basiclabel.gameObject.SetActive(true);
			cq4toplabel.gameObject.SetActive(false);
			cq4botlabel.gameObject.SetActive(false);
			cq4line.gameObject.SetActive(false);
			cq4basiclabel.text = _currentQuestion.question_param_4;
		}

		if(_currentQuestion.question_param_5.Length >= 3) {
			q5basiclabel.gameObject.SetActive(false);
			q5toplabel.gameObject.SetActive(true);
			q5botlabel.gameObject.SetActive(true);
			q5line.gameObject.SetActive(true);
			split = _currentQuestion.question_param_5.Split(new char[] {'/', 'x'});
			q5toplabel.text = split[0][0].ToString();
			q5botlabel.text = split[1][0].ToString();

			cq5basiclabel.gameObject.SetActive(false);
			cq5line.gameObject.SetActive(true);
			cq5toplabel.gameObject.SetActive(true);
			cq5botlabel.gameObject.SetActive(true);
			cq5toplabel.text = q5toplabel.text;
			cq5botlabel.text = q5botlabel.text;
		}
		else {
			q5basiclabel.gameObject.SetActive(true);
			q5toplabel.gameObject.SetActive(false);
			q5botlabel.gameObject.SetActive(false);
			q5line.gameObject.SetActive(false);
			q5basiclabel.text = _currentQuestion.question_param_5;

			cq5basiclabel.gameObject.SetActive(true);
			cq5toplabel.gameObject.SetActive(false);
			cq5botlabel.gameObject.SetActive(false);
			cq5line.gameObject.SetActive(false);
			cq5basiclabel.text = _currentQuestion.question_param_5;
		}

		// Count labels are the running tallies that increasecount parses and increments, so they
		// must start at "0".
		q1countlabel.text = "0";
		q2countlabel.text = "0";
		q3countlabel.text = "0";
		q4countlabel.text = "0";
		q5countlabel.text = "0";

		// Clearing submit lets Update start the countdown for this question.
		submit = false;

		timer = 15;

		glowchange1 = false;
		glowchange2 = false;

		// Difficulty 4 also moves the target fraction to x = -1 and hides the multiplication sign.
		if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4) {
			q0toplabel.transform.localPosition = new Vector3(-1, q0toplabel.transform.localPosition.y, 0);
			q0botlabel.transform.localPosition = new Vector3(-1, q0botlabel.transform.localPosition.y, 0);
			q0X.gameObject.SetActive(false);
			timer = 25;
		}
		if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5) {
			timer = 25;
		}

		if(GameSetting.IsAdaptiveLearningMode()) {
			// Tells the adaptive manager the board is built and answerable. This comes after all
			// setup, including the timer.
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}

		StartCoroutine(RunAnimationOfInitializingQuestion());
	}

	/// <summary>
	/// InitializeQuestion runs first so the board exists. tutorialIndex is then rewound to 0, and
	/// GoToNextTutorialStep shows step 0 and leaves the index at 1.
	/// </summary>
	protected override void ProceedToGameTutorial() {
		InitializeQuestion();
		tutorialIndex = 0;
		GoToNextTutorialStep();
	}
	
	/// <summary>
	/// Builds the board before StartGame.
	/// </summary>
	protected override void ProceedToPlayingGame() {
		InitializeQuestion();
		StartGame();
	}
	
	protected override void OnAnswerSubmitted() {
	}
	
	protected override void RunSubmittingAnswer() {
		StartCoroutine(RunAnimationOfSubmittingAnswer());
	}
	
	protected override void RunSubmittingAnswerForTutorial() {
		StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
	}
	
	/// <summary>
	/// No separate transition animation; the next question is simply rebuilt in place.
	/// </summary>
	protected override void RunNextQuestionAnimation() {
		InitializeQuestion();
	}

	/// <summary>
	/// Five offline questions, all difficulty 2 and all with the same columns 1/2 to 1/6. They are
	/// picked by GetCurrentQuestionIndex when useDummyData is set.
	/// </summary>
	protected override void GenerateDummyQuestions() {
		//Create fake list of question
		dummyQuestionList = new List<ResponseQuestion_P273>();

		//1
		ResponseQuestion_P273 dummyQuestion = new ResponseQuestion_P273();
		dummyQuestion.id = "1";
		dummyQuestion.question = "3x2/3";
		dummyQuestion.question_param_1 = "1/2";
		dummyQuestion.question_param_2 = "1/3";
		dummyQuestion.question_param_3 = "1/4";
		dummyQuestion.question_param_4 = "1/5";
		dummyQuestion.question_param_5 = "1/6";
		dummyQuestion.answer = "2";
		dummyQuestion.difficulty = "2";
		dummyQuestionList.Add (dummyQuestion);

		//2
		ResponseQuestion_P273 dummyQuestion2 = new ResponseQuestion_P273();
		dummyQuestion2.id = "2";
		dummyQuestion2.question = "2x5/6";
		dummyQuestion2.question_param_1 = "1/2";
		dummyQuestion2.question_param_2 = "1/3";
		dummyQuestion2.question_param_3 = "1/4";
		dummyQuestion2.question_param_4 = "1/5";
		dummyQuestion2.question_param_5 = "1/6";
		dummyQuestion2.answer = "10/6";
		dummyQuestion2.difficulty = "2";
		dummyQuestionList.Add (dummyQuestion2);

		//3
		ResponseQuestion_P273 dummyQuestion3 = new ResponseQuestion_P273();
		dummyQuestion3.id = "3";
		dummyQuestion3.question = "3x1/2";
		dummyQuestion3.question_param_1 = "1/2";
		dummyQuestion3.question_param_2 = "1/3";
		dummyQuestion3.question_param_3 = "1/4";
		dummyQuestion3.question_param_4 = "1/5";
		dummyQuestion3.question_param_5 = "1/6";
		dummyQuestion3.answer = "3/2";
		dummyQuestion3.difficulty = "2";
		dummyQuestionList.Add (dummyQuestion3);

		//4
		ResponseQuestion_P273 dummyQuestion4 = new ResponseQuestion_P273();
		dummyQuestion4.id = "4";
		dummyQuestion4.question = "3x2/5";
		dummyQuestion4.question_param_1 = "1/2";
		dummyQuestion4.question_param_2 = "1/3";
		dummyQuestion4.question_param_3 = "1/4";
		dummyQuestion4.question_param_4 = "1/5";
		dummyQuestion4.question_param_5 = "1/6";
		dummyQuestion4.answer = "6/5";
		dummyQuestion4.difficulty = "2";
		dummyQuestionList.Add (dummyQuestion4);

		//5
		ResponseQuestion_P273 dummyQuestion5 = new ResponseQuestion_P273();
		dummyQuestion5.id = "5";
		dummyQuestion5.question = "3x3/4";
		dummyQuestion5.question_param_1 = "1/2";
		dummyQuestion5.question_param_2 = "1/3";
		dummyQuestion5.question_param_3 = "1/4";
		dummyQuestion5.question_param_4 = "1/5";
		dummyQuestion5.question_param_5 = "1/6";
		dummyQuestion5.answer = "9/4";
		dummyQuestion5.difficulty = "2";
		dummyQuestionList.Add (dummyQuestion5);
	}

	/// <summary>
	/// Frame-driven countdown, active only while submit is false. Time.deltaTime is scaled, so
	/// speedup makes it run five times faster.
	/// </summary>
	void Update(){
		if(!submit){
			timer = timer - Time.deltaTime;
			// Rounds up, so 14.2 seconds left shows "15".
			timerlabel.text = Mathf.CeilToInt(timer).ToString();
			if(timer <= 1 && timer > 0){
				timerlabel.text = "1";
			}
			// On timeout the answer is submitted with whatever counts are on the board. The time
			// scale is also restored to 1, since speedup may have raised it.
			if(timer <= 0){
				submit = true;
				SubmitAnswer();
				Time.timeScale = 1;
				timerlabel.text = "0";
			}
			// Glow pulse speeds up in three bands: 1 s at 10 or more seconds left, 0.75 s from 5
			// to 10, and 0.5 s from 0 to 5. The last band also reveals the explosion glows. The
			// two later changes apply once per question through the glowchange flags.
			if(timer >= 10){
				glowscale.duration = 1;
			}
			if(timer >= 5 && timer <= 10 && glowchange1 == false){
				glowscale.duration = 0.75f;
				glowchange1 = true;
			}
			if(timer >= 0 && timer <= 5 && glowchange2 == false){
				foreach(TweenAlpha glowalpha in explodeglow) {
					glowalpha.gameObject.SetActive(true);
				}
				glowscale.duration = 0.5f;
				glowchange2 = true;
			}
		}
	}

	/// <summary>
	/// Fast-forwards the countdown by raising the global time scale, only while the question is
	/// still open.
	/// </summary>
	public void speedup(){
		if(!submit){
			Time.timeScale = 5;
		}
	}

	/// <summary>
	/// Moves the pressed button's text to submittextdown, which is the zero vector as declared.
	/// </summary>
	public void submitpressed(GameObject theobject){
		theobject.transform.localPosition = submittextdown;
	}

	public void resetpressed(GameObject theobject){
		theobject.transform.localPosition = resettextdown;
	}

	/// <summary>
	/// Adds one to a column by parsing the label's text, so the label must always hold an integer.
	/// The click tween is rewound before enabling so it replays on every press.
	/// </summary>
	public void increasecount(UILabel count, TweenAlpha clicktweenalpha){
		GetSoundManager().PlaySoundEffect(buttondownsound);
		count.text = (int.Parse(count.text) + 1).ToString();
		clicktweenalpha.ResetToBeginning();
		clicktweenalpha.enabled = true;
	}

	/// <summary>
	/// Clearing the labels is enough, because the column totals are only computed from them at
	/// submit time.
	/// </summary>
	public void resetcount(){
		GetSoundManager().PlaySoundEffect(buttondownsound);
		q1countlabel.text = "0";
		q2countlabel.text = "0";
		q3countlabel.text = "0";
		q4countlabel.text = "0";
		q5countlabel.text = "0";
	}

	/// <summary>
	/// Turns a glow tween into a continuous 0.678–1 pulse, continuing from the alpha that
	/// InitializeQuestion's one-shot fade reaches.
	/// </summary>
	public void pingpongglow(TweenAlpha glow){
		glow.from = 0.678f;
		glow.to = 1;
		glow.style = UITweener.Style.PingPong;
		glow.enabled = true;
	}

	IEnumerator RunAnimationOfInitializingQuestion() {
		yield return null;
	}

	/// <summary>
	/// Normal and adaptive submit sequence: lock input, animate the flow from columns to core,
	/// compute the board total, compare it with the answer, play the correct or wrong result,
	/// record the answer, then update progress and, in normal mode, score or end the game.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswer() {
		bool isAnswerCorrect = false;
		GameManager_ZapZapMath.JsonAnswer userAnswer = new GameManager_ZapZapMath.JsonAnswer();

		highlight1.SetActive(false);
		highlight2.SetActive(false);
		highlight3.SetActive(false);
		highlight4.SetActive(false);
		highlight5.SetActive(false);

		submitcollider.enabled = false;
		// Waits one frame after locking the submit collider before reading the question and
		// counts.
		yield return null;

		ResponseQuestion_P273 _currentQuestion = GetCurrentQuestion();

		resetcollider.enabled = false;
		count1plus.enabled = false;
		count2plus.enabled = false;
		count3plus.enabled = false;
		count4plus.enabled = false;
		count5plus.enabled = false;

		// A column's line animates only if its count is at least 1.
		if(int.Parse(q1countlabel.text) >= 1) {subline1.Play("Subline1");}
		if(int.Parse(q2countlabel.text) >= 1) {subline2.Play("Subline2");}
		if(int.Parse(q3countlabel.text) >= 1) {subline3.Play("Subline3");}
		if(int.Parse(q4countlabel.text) >= 1) {subline4.Play("Subline4");}
		if(int.Parse(q5countlabel.text) >= 1) {subline5.Play("Subline5");}
		yield return new WaitForSeconds(0.75f);

		// The core lines play only if any column has a non-zero count. The labels are parsed again
		// at each stage.
		if(int.Parse(q1countlabel.text) >= 1 || int.Parse(q2countlabel.text) >= 1 || int.Parse(q3countlabel.text) >= 1 || int.Parse(q4countlabel.text) >= 1 || int.Parse(q5countlabel.text) >= 1) {coreline.Play("Coreline");}
		yield return new WaitForSeconds(0.5f);

		if(int.Parse(q1countlabel.text) >= 1 || int.Parse(q2countlabel.text) >= 1 || int.Parse(q3countlabel.text) >= 1 || int.Parse(q4countlabel.text) >= 1 || int.Parse(q5countlabel.text) >= 1) {coreline2.Play("Coreline");}
		yield return new WaitForSeconds(0.5f);
		
		// Contribution is the column's value times its count. For example, "1/4" with count 3
		// gives 1/4 × 3 = 0.75. Only the first digit of numerator and denominator is read.
		if(_currentQuestion.question_param_1.Length >= 3) {
			split = _currentQuestion.question_param_1.Split(new char[] {'/', 'x', ' '});
			q1total = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString())*float.Parse(q1countlabel.text);
		}

		if(_currentQuestion.question_param_2.Length >= 3) {
			split = _currentQuestion.question_param_2.Split(new char[] {'/', 'x', ' '});
			q2total = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString())*float.Parse(q2countlabel.text);
		}

		if(_currentQuestion.question_param_3.Length >= 3) {
			split = _currentQuestion.question_param_3.Split(new char[] {'/', 'x', ' '});
			q3total = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString())*float.Parse(q3countlabel.text);
		}

		if(_currentQuestion.question_param_4.Length >= 3) {
			split = _currentQuestion.question_param_4.Split(new char[] {'/', 'x', ' '});
			q4total = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString())*float.Parse(q4countlabel.text);
		}

		if(_currentQuestion.question_param_5.Length >= 3) {
			split = _currentQuestion.question_param_5.Split(new char[] {'/', 'x', ' '});
			q5total = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString())*float.Parse(q5countlabel.text);
		}

		float tempanswer;
		// The branch is picked from the pieces of the answer. Single-digit parts read the answer as
		// a/b, e.g. "3/4 - ..." gives 0.75. A two-digit first part reads two characters, e.g.
		// "10/6" gives 1.6667. Anything else takes the first digit as a whole number.
		split = _currentQuestion.answer.Split(new char[] {'/', 'x', ' '});
		if(split.Length > 1 && split[0].Length == 1 && split[1].Length == 1) {
			split = _currentQuestion.answer.Split(new char[] {'/', 'x', ' '});
			tempanswer = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString());
		}
		else if(split.Length > 1 && split[0].Length == 2 && split[1].Length == 1) {
			split = _currentQuestion.answer.Split(new char[] {'/', 'x', ' '});
			string temp = split[0][0].ToString() + split[0][1].ToString();
			tempanswer = float.Parse(temp)/float.Parse(split[1][0].ToString());
		}
		else {
			tempanswer = float.Parse(split[0][0].ToString());
		}

		Debug.Log((q1total + q2total + q3total + q4total + q5total).ToString());
		Debug.Log(tempanswer.ToString());
		// Compares the formatted sums rather than the floats. Any mix of columns whose total
		// prints the same as the answer counts as correct; for target 0.75, three of 1/4 and one
		// 1/2 plus one 1/4 both match.
		if((q1total + q2total + q3total + q4total + q5total).ToString() == tempanswer.ToString()) {
			isAnswerCorrect = true;
		}
		else {
			isAnswerCorrect = false;
		}

		if(isAnswerCorrect){
			// Adds to the correct count and flashes every indicator green, then records the
			// expected answer string as the player's answer.
			IncreaseUserCorrectCount();
			hazmatanim.Play("RobotoWin");
			robotanim.Play("RobotoWin");

			GetSoundManager().PlaySoundEffect(winningSoundClip);
			indicatortw1.to = new Vector4(0f, 0.92f, 0f, 1);
			indicatortw2.to = new Vector4(0f, 0.92f, 0f, 1);
			indicatortw3.to = new Vector4(0f, 0.92f, 0f, 1);
			indicatortw4.to = new Vector4(0f, 0.92f, 0f, 1);
			indicatortw5.to = new Vector4(0f, 0.92f, 0f, 1);

			indicatortw1.ResetToBeginning();
			indicatortw1.enabled = true;

			indicatortw2.ResetToBeginning();
			indicatortw2.enabled = true;

			indicatortw3.ResetToBeginning();
			indicatortw3.enabled = true;

			indicatortw4.ResetToBeginning();
			indicatortw4.enabled = true;

			indicatortw5.ResetToBeginning();
			indicatortw5.enabled = true;

			// Green with alpha 0, so the glow tweens still fade the explosion glows in rather than
			// showing them at once.
			eglow1.color = new Vector4(0f, 0.639f, 0.215f, 0);
			eglow2.color = new Vector4(0f, 0.639f, 0.215f, 0);
			eglow3.color = new Vector4(0f, 0.639f, 0.215f, 0);
			eglow4.color = new Vector4(0f, 0.639f, 0.215f, 0);

			foreach(TweenAlpha glowalpha in explodeglow) {
				glowalpha.gameObject.SetActive(true);
			}

			glowgreen.enabled = true;
			yield return new WaitForSeconds(1.0f);
			GetSoundManager().PlaySoundEffect(winningSoundClip);
			ShowCorrect();

			userAnswer.correct = "1";
			userAnswer.question_id = _currentQuestion.id;
			userAnswer.answer = _currentQuestion.answer;
			AddUserAnswerIntoList(userAnswer);

		}
		else {
			GetSoundManager().PlaySoundEffect(losingSoundClip);
			GetSoundManager().PlaySoundEffect(powerdown);
			eglow1.color = new Vector4(1, 0, 0, 0);
			eglow2.color = new Vector4(1, 0, 0, 0);
			eglow3.color = new Vector4(1, 0, 0, 0);
			eglow4.color = new Vector4(1, 0, 0, 0);

			// Without RemoveEmptyEntries, "3/4 - 0,0,3,0,0" splits into
			// "3","4","","","0","0","3","0","0". Indices 4 to 8 are therefore the five expected
			// counts, which fill the answer panel.
			split = _currentQuestion.answer.Split(new char[] {'/', 'x', ' ', '-', ','});
			Debug.Log(split[4][0]);
			Debug.Log(split[5][0]);
			Debug.Log(split[6][0]);
			Debug.Log(split[7][0]);
			Debug.Log(split[8][0]);
			cq1countlabel.text = split[4][0].ToString();
			cq2countlabel.text = split[5][0].ToString();
			cq3countlabel.text = split[6][0].ToString();
			cq4countlabel.text = split[7][0].ToString();
			cq5countlabel.text = split[8][0].ToString();

			// The player's own counts turn red; InitializeQuestion restores their colour.
			q1countlabel.color = new Vector4(1f, 0f, 0f, 1);
			q2countlabel.color = new Vector4(1f, 0f, 0f, 1);
			q3countlabel.color = new Vector4(1f, 0f, 0f, 1);
			q4countlabel.color = new Vector4(1f, 0f, 0f, 1);
			q5countlabel.color = new Vector4(1f, 0f, 0f, 1);

			foreach(TweenAlpha glowalpha in explodeglow) {
				glowalpha.gameObject.SetActive(true);
			}

			glowred.enabled = true;
			yield return new WaitForSeconds(0.9f);

			indicatortw1.to = new Vector4(1, 0, 0, 1);
			indicatortw2.to = new Vector4(1, 0, 0, 1);
			indicatortw3.to = new Vector4(1, 0, 0, 1);
			indicatortw4.to = new Vector4(1, 0, 0, 1);
			indicatortw5.to = new Vector4(1, 0, 0, 1);

			indicatortw1.ResetToBeginning();
			indicatortw1.enabled = true;
			
			indicatortw2.ResetToBeginning();
			indicatortw2.enabled = true;
			
			indicatortw3.ResetToBeginning();
			indicatortw3.enabled = true;
			
			indicatortw4.ResetToBeginning();
			indicatortw4.enabled = true;
			
			indicatortw5.ResetToBeginning();
			indicatortw5.enabled = true;

			GetSoundManager().PlaySoundEffect(glassbreak);
			yield return new WaitForSeconds(0.1f);
			GetSoundManager().PlaySoundEffect(coreexplode);
			explodescale.ResetToBeginning();
			explodescale.enabled = true;
			hazmatanim.Play("RobotoLose");
			robotanim.Play("RobotoLose");
			yield return new WaitForSeconds(0.25f);

			// Swaps the core for the explosion mark after the scale tween has started.
			core.SetActive(false);
			explodemark.SetActive(true);
			yield return new WaitForSeconds(0.75f);

			userAnswer.correct = "0";
			userAnswer.question_id = _currentQuestion.id;
			// The wrong answer is recorded as the player's formatted total, for example "0.5",
			// rather than the expected answer.
			userAnswer.answer = (q1total + q2total + q3total + q4total + q5total).ToString();
			AddUserAnswerIntoList(userAnswer);

			ShowWrong();

			yield return new WaitForSeconds(1.45f);

			correctAnsDisplay.panel.gameObject.SetActive(true);

			// Slides the correct-answer panel in from x = 2000. It waits the tween duration plus
			// 0.25 s, holds for 2 s, slides it out to -2000, then hides it.
			correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
			correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(0, 0);
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
			yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

			yield return new WaitForSeconds(2.0f);
			correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(0, 0);
			correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
			yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);

			correctAnsDisplay.panel.gameObject.SetActive(false);
		}

		// After the result, normal mode pauses a fixed 1.5 s. Adaptive mode polls every frame, at
		// least once, until the adaptive feedback animation stops.
		yield return new WaitForSeconds(0.5f);
		if(GameSetting.IsNormalGameMode()) {
			yield return new WaitForSeconds(1.5f);
		}
		else if(GameSetting.IsAdaptiveLearningMode()) {
			do {
				yield return null;
			}while(AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
		}

		// Called in both modes, with the recorded question id and answer.
		UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

		if(GameSetting.IsNormalGameMode()) {
			// The score update finishes before the game either ends or moves to the next question.
			// In adaptive mode this coroutine does not call NextQuestion.
			yield return StartCoroutine(UpdateUserScore());

			// In accuracy mode one wrong answer resets the correct count and ends the game.
			// Otherwise play moves on.
			if(!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
				ResetUserCorrectCount();
				EndGame();
			}
			else {
				NextQuestion();
			}
		}
	}

	/// <summary>
	/// Tutorial submit sequence with the same flow and result effects as the normal one. It records
	/// no answer and keeps no score, and it moves the tutorial on instead.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial() {
		bool isAnswerCorrect = false;
		
		submitcollider.enabled = false;

		yield return null;

		// Hides the first two tutorial steps, so the step list needs at least two entries.
		tutorialStepObjectList[0].gameObject.SetActive(false);
		tutorialStepObjectList[1].gameObject.SetActive(false);

		highlight1.SetActive(false);
		highlight2.SetActive(false);
		highlight3.SetActive(false);
		highlight4.SetActive(false);
		highlight5.SetActive(false);

		// In tutorial status this returns the fixed tutorial question.
		ResponseQuestion_P273 _currentQuestion = GetCurrentQuestion();

		resetcollider.enabled = false;
		count1plus.enabled = false;
		count2plus.enabled = false;
		count3plus.enabled = false;
		count4plus.enabled = false;
		count5plus.enabled = false;

		if(int.Parse(q1countlabel.text) >= 1) {subline1.Play("Subline1");}
		if(int.Parse(q2countlabel.text) >= 1) {subline2.Play("Subline2");}
		if(int.Parse(q3countlabel.text) >= 1) {subline3.Play("Subline3");}
		if(int.Parse(q4countlabel.text) >= 1) {subline4.Play("Subline4");}
		if(int.Parse(q5countlabel.text) >= 1) {subline5.Play("Subline5");}
		yield return new WaitForSeconds(0.75f);
		
		if(int.Parse(q1countlabel.text) >= 1 || int.Parse(q2countlabel.text) >= 1 || int.Parse(q3countlabel.text) >= 1 || int.Parse(q4countlabel.text) >= 1 || int.Parse(q5countlabel.text) >= 1) {coreline.Play("Coreline");}
		yield return new WaitForSeconds(0.5f);
		
		if(int.Parse(q1countlabel.text) >= 1 || int.Parse(q2countlabel.text) >= 1 || int.Parse(q3countlabel.text) >= 1 || int.Parse(q4countlabel.text) >= 1 || int.Parse(q5countlabel.text) >= 1) {coreline2.Play("Coreline");}
		yield return new WaitForSeconds(0.5f);
		
		if(_currentQuestion.question_param_1.Length >= 3) {
			split = _currentQuestion.question_param_1.Split(new char[] {'/', 'x', ' '});
			q1total = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString())*float.Parse(q1countlabel.text);
		}
		
		if(_currentQuestion.question_param_2.Length >= 3) {
			split = _currentQuestion.question_param_2.Split(new char[] {'/', 'x', ' '});
			q2total = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString())*float.Parse(q2countlabel.text);
		}
		
		if(_currentQuestion.question_param_3.Length >= 3) {
			split = _currentQuestion.question_param_3.Split(new char[] {'/', 'x', ' '});
			q3total = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString())*float.Parse(q3countlabel.text);
		}
		
		if(_currentQuestion.question_param_4.Length >= 3) {
			split = _currentQuestion.question_param_4.Split(new char[] {'/', 'x', ' '});
			q4total = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString())*float.Parse(q4countlabel.text);
		}
		
		if(_currentQuestion.question_param_5.Length >= 3) {
			split = _currentQuestion.question_param_5.Split(new char[] {'/', 'x', ' '});
			q5total = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString())*float.Parse(q5countlabel.text);
		}
		
		float tempanswer = 0;
		if(split[0].Length == 1 && split[1].Length == 1) {
			split = _currentQuestion.answer.Split(new char[] {'/', 'x', ' '});
			tempanswer = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString());
		}
		else if(split[0].Length == 2 && split[1].Length == 1) {
			split = _currentQuestion.answer.Split(new char[] {'/', 'x', ' '});
			string temp = split[0][0].ToString() + split[0][1].ToString();
			tempanswer = float.Parse(temp)/float.Parse(split[1][0].ToString());
		}
		else {
			tempanswer = float.Parse(split[0][0].ToString());
		}

		Debug.Log((q1total + q2total + q3total + q4total + q5total).ToString());
		Debug.Log(tempanswer.ToString());
		if((q1total + q2total + q3total + q4total + q5total).ToString() == tempanswer.ToString()) {
			isAnswerCorrect = true;
		}
		else {
			isAnswerCorrect = false;
		}
		
		if(isAnswerCorrect){
			hazmatanim.Play("RobotoWin");
			robotanim.Play("RobotoWin");
			GetSoundManager().PlaySoundEffect(winningSoundClip);
			indicatortw1.to = new Vector4(0f, 0.92f, 0f, 1);
			indicatortw2.to = new Vector4(0f, 0.92f, 0f, 1);
			indicatortw3.to = new Vector4(0f, 0.92f, 0f, 1);
			indicatortw4.to = new Vector4(0f, 0.92f, 0f, 1);
			indicatortw5.to = new Vector4(0f, 0.92f, 0f, 1);
			
			indicatortw1.ResetToBeginning();
			indicatortw1.enabled = true;
			
			indicatortw2.ResetToBeginning();
			indicatortw2.enabled = true;
			
			indicatortw3.ResetToBeginning();
			indicatortw3.enabled = true;
			
			indicatortw4.ResetToBeginning();
			indicatortw4.enabled = true;
			
			indicatortw5.ResetToBeginning();
			indicatortw5.enabled = true;
			
			eglow1.color = new Vector4(0f, 0.639f, 0.215f, 0);
			eglow2.color = new Vector4(0f, 0.639f, 0.215f, 0);
			eglow3.color = new Vector4(0f, 0.639f, 0.215f, 0);
			eglow4.color = new Vector4(0f, 0.639f, 0.215f, 0);
			
			foreach(TweenAlpha glowalpha in explodeglow) {
				glowalpha.gameObject.SetActive(true);
			}

			GetSoundManager().PlaySoundEffect(powerup);
			glowgreen.enabled = true;
			yield return new WaitForSeconds(1.0f);

			ShowCorrect();

			yield return new WaitForSeconds(2.5f);
			
			// Turning the transition off and on again restarts whatever it does when enabled.
			transition.SetActive(false);
			transition.SetActive(true);

			yield return new WaitForSeconds(0.5f);
			
			NextQuestion();

			// Sets the index before advancing, so the next call shows step 4 and leaves the index
			// at 5. If the list has four or fewer steps, the call ends the tutorial and starts the
			// game.
			tutorialIndex = 4;
			GoToNextTutorialStep();
		}
		else {
			GetSoundManager().PlaySoundEffect(losingSoundClip);
			GetSoundManager().PlaySoundEffect(powerdown);

			eglow1.color = new Vector4(1, 0, 0, 0);
			eglow2.color = new Vector4(1, 0, 0, 0);
			eglow3.color = new Vector4(1, 0, 0, 0);
			eglow4.color = new Vector4(1, 0, 0, 0);

			split = _currentQuestion.answer.Split(new char[] {'/', 'x', ' ', '-', ','});
			Debug.Log(split[4][0]);
			Debug.Log(split[5][0]);
			Debug.Log(split[6][0]);
			Debug.Log(split[7][0]);
			Debug.Log(split[8][0]);

			// In the tutorial the expected counts go straight onto the player's own count labels,
			// in red, instead of onto a separate panel.
			q1countlabel.text = split[4][0].ToString();
			q2countlabel.text = split[5][0].ToString();
			q3countlabel.text = split[6][0].ToString();
			q4countlabel.text = split[7][0].ToString();
			q5countlabel.text = split[8][0].ToString();

			q1countlabel.color = new Vector4(1f, 0f, 0f, 1);
			q2countlabel.color = new Vector4(1f, 0f, 0f, 1);
			q3countlabel.color = new Vector4(1f, 0f, 0f, 1);
			q4countlabel.color = new Vector4(1f, 0f, 0f, 1);
			q5countlabel.color = new Vector4(1f, 0f, 0f, 1);
			
			foreach(TweenAlpha glowalpha in explodeglow) {
				glowalpha.gameObject.SetActive(true);
			}
			
			glowred.enabled = true;
			yield return new WaitForSeconds(0.9f);
			
			indicatortw1.to = new Vector4(1, 0, 0, 1);
			indicatortw2.to = new Vector4(1, 0, 0, 1);
			indicatortw3.to = new Vector4(1, 0, 0, 1);
			indicatortw4.to = new Vector4(1, 0, 0, 1);
			indicatortw5.to = new Vector4(1, 0, 0, 1);
			
			indicatortw1.ResetToBeginning();
			indicatortw1.enabled = true;
			
			indicatortw2.ResetToBeginning();
			indicatortw2.enabled = true;
			
			indicatortw3.ResetToBeginning();
			indicatortw3.enabled = true;
			
			indicatortw4.ResetToBeginning();
			indicatortw4.enabled = true;
			
			indicatortw5.ResetToBeginning();
			indicatortw5.enabled = true;
			
			GetSoundManager().PlaySoundEffect(glassbreak);

			yield return new WaitForSeconds(0.1f);
			
			GetSoundManager().PlaySoundEffect(coreexplode);
			explodescale.ResetToBeginning();
			explodescale.enabled = true;
			hazmatanim.Play("RobotoLose");
			robotanim.Play("RobotoLose");
			yield return new WaitForSeconds(0.25f);
			
			core.SetActive(false);
			explodemark.SetActive(true);
			yield return new WaitForSeconds(0.75f);
			
			ShowWrong();

			yield return new WaitForSeconds(2.5f);

			transition.SetActive(false);
			transition.SetActive(true);
			
			yield return new WaitForSeconds(0.5f);
			
			// Shows the step at the current index and advances. The index is then set to 1, and
			// the board is rebuilt so the player can try again.
			GoToNextTutorialStep();
			tutorialIndex = 1;
			RunNextQuestionAnimation();
		}
	}

	IEnumerator RunAnimationOfShowingNextQuestion() {
		yield return null;
	}
	
	/// <summary>
	/// Does nothing outside tutorial status. It shows only the step at tutorialIndex, or, once the
	/// index passes the last step, shows the success object, starts the game and builds the first
	/// real question. The index always advances afterwards.
	/// </summary>
	public void GoToNextTutorialStep()
	{
		if(GetCurrentGameStatus() == GameStatus.TUTORIAL) {
			foreach(GameObject g in tutorialStepObjectList)
			{
				g.SetActive (false);
			}
			if(tutorialIndex < tutorialStepObjectList.Count)
			{
				tutorialStepObjectList [tutorialIndex].SetActive (true);
			}
			else
			{
				Debug.Log(tutorialIndex.ToString() + "gg");
				tutorialsuccess.SetActive (true);
				StartGame ();
				InitializeQuestion();
			}
			tutorialIndex++;
			Debug.Log(tutorialIndex.ToString() + "ll");
		}
	}
	/// <summary>
	/// Index of the next tutorial step to show. It is read and then incremented by
	/// GoToNextTutorialStep, and set directly by the tutorial flow.
	/// </summary>
	int tutorialIndex;
}
