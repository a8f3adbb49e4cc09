/*
 * Runs one pizza-sharing division round: a question such as "3/4" becomes 3 pizzas slid onto the
 * counter and 4 characters walked in, and the player cuts the pizzas before pressing submit.
 * Question_SetUp parses the question, lays out characters, pizzas and the answer panel, then
 * starts Anim_Start, which opens input by clearing bool_Submitting. Anim_Submit counts pizzas by
 * their divisor, judges the round and starts Question_Submit, which records the answer, shows the
 * worked solution after a wrong answer and, in normal mode, moves on. Reset must run before each
 * setup because the counters, character pool and pizza states carry over between rounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using UnityEngine.UI;
using Newtonsoft.Json;

/// <summary>
/// Game manager for the pizza division game, built on the shared GameManager_ZapZapMath flow of
/// deserialize, set up, start, submit and next question.
/// </summary>
public class GameManager_P310_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Payload: `questions` is the flat list used in normal mode, and `all_questions` groups
    /// questions by difficulty for adaptive mode.
    /// </summary>
    public class ResponseData_P310 : ResponseData
    {
        public List<ResponseQuestion_P310> questions { get; set; }
        public List<ResponseData_P310_Question> all_questions { get; set; }
    }
    /// <summary>
    /// One difficulty bucket. `difficulty` is kept as a string and is matched by string equality in
    /// GetQuestions.
    /// </summary>
    public class ResponseData_P310_Question{
        public string difficulty { get; set; }
        public List<ResponseQuestion_P310> questions { get; set; }
    }
    public class ResponseQuestion_P310 : ResponseQuestion {
    }
    
	public class JsonResponse_P310 : JsonResponse {
		public ResponseData_P310 data { get; set; }
	}

	/// <summary>
	/// Null until JSON arrives. Question_SetUp treats null as the signal to use the dummy "3/4"
	/// question.
	/// </summary>
	private JsonResponse_P310 questionData;
	/// <summary>
	/// Filled only by GenerateDummyQuestions. GetCurrentQuestion indexes into it during the
	/// tutorial and in some other modes, so it must exist by then.
	/// </summary>
	private List<ResponseQuestion_P310> dummyQuestionList;

	/// <summary>
	/// Question text in "pizzas/characters" form, for example "3/4". The dummy generator also
	/// writes it.
	/// </summary>
	string question;
	/// <summary>
	/// Expected value as text with two decimals, for example "0.75" for "3/4". It fills the
	/// per-pizza labels on the correct-answer panel.
	/// </summary>
	string answer;
	/// <summary>
	/// Comma-separated counts of pizzas cut into 1 to 6 pieces, built in Anim_Submit and parsed
	/// again in Question_Submit.
	/// </summary>
	string submission;
	/// <summary>
	/// Difficulty kept as a string. "3" and "4" lock one pizza, and "4" and "5" show the fraction
	/// layout instead of the sentence.
	/// </summary>
	string difficulty;
	bool bool_QuestionCorrect;
	/// <summary>
	/// Input gate. While it is true, Anim_Submit does nothing and Button_Pressed leaves the button
	/// alone. Anim_Start clears it once the scene is ready.
	/// </summary>
	public bool bool_Submitting;
	AudioSource audioSource;

	/// <summary>
	/// Character prefabs. OnStart copies them into char_Pool, and each round draws from there.
	/// </summary>
	public List<Transform> list_Char = new List<Transform>();

	public Transform pizza;
	public Transform char_Pool, char_Parent;
	public Transform pizza_Parent, pizza_Pan;
	public Transform speechBubble;
	public Transform button_Submit;
	public ChefAnimEvents_P310_AL chefScript;

	/// <summary>
	/// Rebuilt each round by Question_SetUp in the order characters were drawn. Index 0 also
	/// anchors the speech bubble.
	/// </summary>
	List<TweenPosition> list_CharTweenPos = new List<TweenPosition>();
	/// <summary>
	/// Filled once in OnStart in pizza_Parent child order. The first pizzaNo entries are the pizzas
	/// in play.
	/// </summary>
	List<TweenPosition> list_PizzaTweenPos = new List<TweenPosition>();
	/// <summary>
	/// Both come from the question: pizzaNo is the numerator and charNo is the denominator.
	/// </summary>
	int charNo, pizzaNo;
	/// <summary>
	/// Index of the pizza that is pre-cut into charNo slices, or -1 when no pizza is locked this
	/// round.
	/// </summary>
	int lockedPizzaNo;
	/// <summary>
	/// Per-round tallies of pizzas by divisor, 1 to 6. Only Reset zeroes them, so they must be
	/// cleared before each submit.
	/// </summary>
	int pizza1No, pizza2No, pizza3No, pizza4No, pizza5No, pizza6No;
	UILabel q_Label1;
	Transform q_Label2;
	TweenPosition pizza_Pan_TweenPos;
	TweenScale speechBubbleTweenScale;
	public TweenScale fadeToBlackTweenScale;

	public AudioClip audio_Slide, audio_Slice, audio_Squish, audio_Ding, audio_Hello, audio_Yay, audio_Nay;

	public CorrectAnswerDisplay correctAnsDisplay;
	UILabel correctAnsDisplay_QLabel1;
	Transform correctAnsDisplay_QLabel2;

	/// <summary>
	/// Set while a voice-over coroutine runs, so the on-screen audio buttons do not stack clips.
	/// </summary>
	bool isPlayingVO = false;

	public VoiceOverAssetBundleHandler gameVoiceOverHandler;
	public VoiceOverAssetBundleHandler numberVoiceOverHandler;
	public NumberStatementVoiceOver numberStatementVO;

	#region Base Game Functions
	/// <summary>
	/// Runs when the JSON arrives. In adaptive mode it also tells the adaptive manager how many
	/// questions each difficulty holds.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString){
		questionData = JsonConvert.DeserializeObject<JsonResponse_P310>(jsonString);
		if (GameSetting.IsAdaptiveLearningMode ()) {
			if (AdaptiveLearningManager.Instance.GetIsOnline ()) {
				AdaptiveLearningManager.Instance.SetUpForOnline (this, questionData.data, totalGameTime);
			}
			// Maps each numeric difficulty to its question count. A non-numeric difficulty makes
			// int.Parse throw, and a repeated difficulty makes Add throw.
			Dictionary<int, int> tempTotalDifficultyQuestions = new Dictionary<int, int> ();
			for (int i = 0, maxi = questionData.data.all_questions.Count; i < maxi; i++) {
				tempTotalDifficultyQuestions.Add (int.Parse(questionData.data.all_questions [i].difficulty), questionData.data.all_questions [i].questions.Count);
			}
			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties (tempTotalDifficultyQuestions);
		}
	}
	/// <summary>
	/// Linear search by exact string match, so "3" matches only "3". Returns null when no bucket
	/// matches.
	/// </summary>
	List<ResponseQuestion_P310> GetQuestions(string difficulty){
		for (int i = 0, maxi = questionData.data.all_questions.Count; i < maxi; i++) {
			if(questionData.data.all_questions[i].difficulty == difficulty){
				return questionData.data.all_questions [i].questions;
			}
		}
		return null;
	}
	protected override ResponseData GetQuestionResponseData ()
	{
		return questionData.data;
	}
	/// <summary>
	/// During the tutorial, and in any mode that is neither normal nor adaptive, the dummy list is
	/// used, which must already exist.
	/// </summary>
	protected ResponseQuestion_P310 GetCurrentQuestion(){
		// Normal mode reads the flat list at the base index. Adaptive mode reads the bucket for
		// the manager's current difficulty at the manager's own index. Any other non-dummy mode
		// falls through to the dummy list below.
		if (GetCurrentGameStatus () != GameStatus.TUTORIAL) {
			if (!useDummyData) {
				if (GameSetting.IsNormalGameMode ()) {
					return questionData.data.questions [GetCurrentQuestionIndex ()];
				} else {
					if (GameSetting.IsAdaptiveLearningMode ()) {
						int tempSelectedDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel ();
						List<ResponseQuestion_P310> tempList = GetQuestions (tempSelectedDifficulty.ToString ());
						int tempQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex ();
						return tempList [tempQuestionIndex];
					}
				}
			} else {
				return dummyQuestionList [GetCurrentQuestionIndex ()];
			}
		}
		return dummyQuestionList [GetCurrentQuestionIndex ()];
	}
	/// <summary>
	/// One-time scene wiring, which must happen before the first Question_SetUp because the label
	/// and tween references it caches are used there.
	/// </summary>
	protected override void OnStart(){
        GetSoundManager ().PlayBackgroundMusic(backgroundMusicClip);

		bool_Submitting = true;
		audioSource = GetComponent<AudioSource>();

		correctAnsDisplay_QLabel1 = correctAnsDisplay.q_Label.GetChild(0).GetComponent<UILabel> ();
		correctAnsDisplay_QLabel2 = correctAnsDisplay.q_Label.GetChild(1);

		numberStatementVO.Initialize ();
		SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize ();
		isPlayingVO = false;

		chefScript.gameManager = this;

		fadeToBlackTweenScale.ResetToBeginning();

		// Clears both character holders and fills the inactive pool with fresh copies of the
		// prefabs. Because the pool stays inactive, unused characters stay hidden.
		NGUITools.DestroyChildren(char_Pool);
		NGUITools.DestroyChildren(char_Parent);
		char_Pool.gameObject.SetActive(false);
		foreach(Transform child in list_Char){
			NGUITools.AddChild(char_Pool.gameObject, child.gameObject);
		}

		pizza_Pan_TweenPos = pizza_Pan.GetComponent<TweenPosition>();
		pizza_Pan_TweenPos.ResetToBeginning();

		pizza.GetComponent<Animator>().enabled = false;

		// Each pizza's rotation tween is given the same duration as its position tween so the two
		// end together. Both pizza scripts get a back-reference to this manager.
		foreach(Transform child in pizza_Parent){
			TweenPosition tempTweenPos = child.GetComponent<TweenPosition>();
			list_PizzaTweenPos.Add(tempTweenPos);
			child.GetComponent<TweenRotation>().duration = tempTweenPos.duration;
			child.GetComponent<Pizza_P310_AL>().gameManager = child.GetChild(0).GetComponent<PizzaAnimEvents_P310_AL>().gameManager = this;
		}

		speechBubbleTweenScale = speechBubble.GetChild(0).GetComponent<TweenScale>();
		speechBubbleTweenScale.ResetToBeginning();

		q_Label1 = speechBubble.GetChild(0).GetChild(0).GetComponent<UILabel>();
		q_Label2 = speechBubble.GetChild(0).GetChild(1);

		q_Label1.gameObject.SetActive(false);
		q_Label2.gameObject.SetActive(false);

		// The submit button starts inert. Anim_Start enables its collider once the round is ready.
		button_Submit.GetComponent<Animator>().enabled = button_Submit.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;

		// Puts pizzas and characters into their base state before the first question.
		Reset();
	}
	protected override void SetUpGame(){
		if (GameSetting.IsAdaptiveLearningMode ()) {
			// In adaptive mode, both a new question and a replay go through the same setup path.
			AdaptiveLearningManager.Instance.onQuestionInitialized = this.InitializeQuestion;
			AdaptiveLearningManager.Instance.onQuestionReplayed = this.InitializeQuestion;
		}
	}
	protected override void OnJsonDataDeserialized(){
	}
	protected override void OnGameReady(){
		base.OnGameReady ();
	}
	protected override void OnGameStarted(){
		InitializeQuestion ();
	}
	protected override void OnGameEnded(){
	}
	protected override void InitializeQuestion(){
		Question_SetUp();
	}
	protected override void ProceedToGameTutorial (){
		InitializeQuestion();
	}
	protected override void ProceedToPlayingGame (){
		StartGame();
	}
	protected override void OnAnswerSubmitted (){
	}
	protected override void RunSubmittingAnswer (){
		StartCoroutine (Anim_Submit());
	}
	protected override void RunSubmittingAnswerForTutorial (){
		StartCoroutine (Anim_Submit());
	}
	protected override void RunNextQuestionAnimation (){
		InitializeQuestion();
	}
	/// <summary>
	/// Builds five placeholder questions with ids "0" to "4". Only the shared `question` field
	/// receives text, so every dummy round plays "3/4".
	/// </summary>
	protected override void GenerateDummyQuestions(){
		Debug.Log("Dummy Question Used");
		dummyQuestionList = new List<ResponseQuestion_P310>();
		for (int i=0; i<5; i++) {
			ResponseQuestion_P310 tempQuestion = new ResponseQuestion_P310 ();
			tempQuestion.id = (i).ToString ();
			question = "3/4";
			dummyQuestionList.Add(tempQuestion);
		}
	}

	/// <summary>
	/// Waits half a second, plays the intro line, waits for the length PlayVoiceOverByContext
	/// returns plus 0.2 s, then chains into the question prompt.
	/// </summary>
	IEnumerator RunIntroAudio(){
		yield return new WaitForSeconds (0.5f);
		gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen");
		yield return new WaitForSeconds (gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen") + 0.2f);
		isPlayingVO = false;
		StartCoroutine (RunQuestionAudio());
	}

	//on screen buttons
	public void OnClickQuestionAudio(){
		if(!isPlayingVO){
			StartCoroutine (RunQuestionAudio ());
		}
	}

	public void OnClickQuestionAudio2(){
		if(!isPlayingVO){
			StartCoroutine (RunQuestionAudio2 ());
		}
	}

	/// <summary>
	/// The value returned by PlayVoiceOverByContext is used as the wait length in seconds.
	/// isPlayingVO stays true until that wait ends.
	/// </summary>
	IEnumerator RunQuestionAudio(){
		isPlayingVO = true;
		gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10");
		yield return new WaitForSeconds (gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10") + 0.2f);
		isPlayingVO = false;
	}

	IEnumerator RunQuestionAudio2(){
		isPlayingVO = true;
		gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal");
		yield return new WaitForSeconds (gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal") + 0.2f);
		isPlayingVO = false;
	}
	#endregion

	/// <summary>
	/// Entrance sequence. It uncovers the fade, walks characters in, brings the chef in, slides
	/// each pizza in on the pan, shows the speech bubble and only then enables input.
	/// </summary>
	IEnumerator Anim_Start(){
		Debug.Log("Anim Start");

		yield return new WaitForSeconds(1.0f);

		fadeToBlackTweenScale.PlayReverse();
		yield return new WaitForSeconds(fadeToBlackTweenScale.duration);

		// Characters start 0.1 s apart. SetIdle switches each one to a random idle after its own
		// walk tween ends.
		foreach(TweenPosition tweenPos in list_CharTweenPos){
			tweenPos.PlayForward();

			tweenPos.transform.GetChild(0).GetComponent<Animator>().Play("Character_Walk");
			StartCoroutine(SetIdle(tweenPos.transform));

			yield return new WaitForSeconds(0.1f);
		}

		// Waits for the first character's walk plus a margin before the chef enters. The 3.75 s
		// that follows covers the chef's entry.
		yield return new WaitForSeconds(list_CharTweenPos[0].duration + 0.25f);
		chefScript.GetComponent<Animator>().Play("Chef_Enter");
		yield return new WaitForSeconds(3.75f);

		audioSource.PlayOneShot(audio_Ding);
		yield return new WaitForSeconds(audio_Ding.length + 0.1f);

		// Each pizza rides the pan: it is parented to the pan at the pan's origin, and the pan
		// plays that pizza's from-to path. The pizza is then handed back to pizza_Parent at
		// sibling index i and the pan returns empty.
		for(int i=0;i<pizzaNo;i++){
			list_PizzaTweenPos[i].transform.parent = pizza_Pan;
			list_PizzaTweenPos[i].transform.localPosition = Vector2.zero;
			pizza_Pan_TweenPos.from = list_PizzaTweenPos[i].from;
			pizza_Pan_TweenPos.to = list_PizzaTweenPos[i].to;
			pizza_Pan_TweenPos.PlayForward();

			audioSource.PlayOneShot(audio_Slide);
			yield return new WaitForSeconds(pizza_Pan_TweenPos.duration + 0.1f);

			list_PizzaTweenPos[i].transform.parent = pizza_Parent;
			list_PizzaTweenPos[i].transform.SetSiblingIndex(i);
			list_PizzaTweenPos[i].GetComponent<TweenScale>().PlayForward();
			yield return new WaitForSeconds(0.1f);

			pizza_Pan_TweenPos.PlayReverse();
			yield return new WaitForSeconds(pizza_Pan_TweenPos.duration);
		}

		// At difficulties 3 and 4 the locked pizza cannot be clicked and plays its slice animation
		// for charNo pieces, so its divisor, set in Question_SetUp, matches what is shown.
		if(difficulty == "3" || difficulty == "4"){
			if(pizzaNo > 1){
				Debug.Log("Playing locked pizza anim "+lockedPizzaNo);
				pizza_Parent.GetChild(lockedPizzaNo).GetComponent<BoxCollider2D>().enabled = false;
				pizza_Parent.GetChild(lockedPizzaNo).GetChild(0).GetComponent<Animator>().Play("Pizza_Slice"+(charNo).ToString());
				yield return new WaitForSeconds(0.6f);
			}
		}

		speechBubbleTweenScale.PlayForward();
		yield return new WaitForSeconds(speechBubbleTweenScale.duration);

		// Input opens only here, after the whole entrance. Clearing bool_Submitting allows
		// Anim_Submit to run.
		button_Submit.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
		if (GameSetting.IsAdaptiveLearningMode ()) {
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered ();
		}
		bool_Submitting = false;

		// Starts each pizza's Animator with a 0.2 s stagger.
		for(int i=0;i<pizzaNo;i++){
			list_PizzaTweenPos[i].GetComponent<Animator>().enabled = true;
			yield return new WaitForSeconds(0.2f);
		}
	}
	/// <summary>
	/// Runs once per round: the bool_Submitting guard makes repeat presses and the base-class
	/// submit calls no-ops until Anim_Start reopens input.
	/// </summary>
	IEnumerator Anim_Submit(){
		if (!bool_Submitting) {
			bool_Submitting = true;

			button_Submit.GetComponent<Animator>().enabled = button_Submit.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;

			foreach(Transform pizzaChild in pizza_Parent){
				pizzaChild.GetComponent<Animator>().enabled = false;
			}

			bool_QuestionCorrect = false;
			// Tallies pizzas in play by divisor. A divisor of 1 or less counts as whole, and a
			// divisor above 6 falls into no bucket.
			for(int i=0;i<pizzaNo;i++){
				int tempDivisor = list_PizzaTweenPos[i].GetComponent<Pizza_P310_AL>().divisor;
				if (tempDivisor <= 1) {
					pizza1No++;
				} else if (tempDivisor == 2) {
					pizza2No++;
				} else if (tempDivisor == 3) {
					pizza3No++;
				} else if (tempDivisor == 4) {
					pizza4No++;
				} else if (tempDivisor == 5) {
					pizza5No++;
				} else if (tempDivisor == 6) {
					pizza6No++;
				}
			}

			// Correct when each bucket's total piece count divides evenly among charNo characters.
			// For 3 pizzas and 4 characters, all cut in 4 gives 3*4=12 and 12%4=0, so the answer
			// is correct. All cut in 2 gives 3*2=6 and 6%4=2, so it is wrong.
			if (pizza1No%charNo==0 && pizza2No*2%charNo==0 && pizza3No*3%charNo==0 && pizza4No*4%charNo==0 && pizza5No*5%charNo==0 && pizza6No*6%charNo==0) {
				bool_QuestionCorrect = true;
			}
			// For the example above, the string is "0,0,0,3,0,0". Question_Submit reads the
			// positions back as divisors 1 to 6.
			submission = (pizza1No) + "," + (pizza2No) + "," + (pizza3No) + "," + (pizza4No) + "," + (pizza5No)+ "," + (pizza6No);

			// Sets IdleInt to 0 on every character before the result animation plays.
			foreach(Transform charParentChild in char_Parent){
				charParentChild.GetChild(0).GetComponent<Animator>().SetInteger("IdleInt", 0);
			}

			speechBubbleTweenScale.PlayReverse();
			yield return new WaitForSeconds(speechBubbleTweenScale.duration);

			if (bool_QuestionCorrect) {
				foreach(Transform charParentChild in char_Parent){
					charParentChild.GetChild(0).GetComponent<Animator>().Play("Character_Succeed");
				}
				audioSource.PlayOneShot(audio_Yay);
				yield return new WaitForSeconds(1.25f);
			} else {
				foreach(Transform charParentChild in char_Parent){
					charParentChild.GetChild(0).GetComponent<Animator>().Play("Character_Failed");
				}
                audioSource.PlayOneShot(audio_Nay);
				yield return new WaitForSeconds(1.00f);
			}
			// Started without waiting, so scoring and feedback run alongside the fade below, which
			// starts 2 s later.
			StartCoroutine(Question_Submit());

			yield return new WaitForSeconds(2.00f);
			fadeToBlackTweenScale.PlayForward();
			yield return new WaitForSeconds(fadeToBlackTweenScale.duration);
		}
	}

	//event for buttons
	public void Button_Submit(){
		// Same guarded path the base class uses, so tapping during a round in progress does
		// nothing.
		StartCoroutine(Anim_Submit());
	}
	public void Button_Pressed(){
		// Hides the button's child only while input is open. Button_Released always shows it
		// again.
		if (!bool_Submitting) {
			button_Submit.GetChild(0).gameObject.SetActive(false);
		}
	}
	public void Button_Released(){
        button_Submit.GetChild(0).gameObject.SetActive(true);
	}

	/// <summary>
	/// Returns the scene to a neutral state for the next round. It does not touch `question` or
	/// list_PizzaTweenPos.
	/// </summary>
	public void Reset(){
		chefScript.GetComponent<Animator>().Play("Null");

		list_CharTweenPos.Clear();
		// Moves the last child back to the pool each pass. Reparenting lowers childCount, so the
		// loop ends when char_Parent is empty.
		while(char_Parent.childCount>0){
			char_Parent.GetChild(char_Parent.childCount-1).parent = char_Pool;
		}

		// Zeroing here is what keeps Anim_Submit's tallies per round.
		pizza1No = pizza2No = pizza3No = pizza4No = pizza5No = pizza6No = 0;
		foreach(Transform child in pizza_Parent){
			child.GetComponent<Pizza_P310_AL>().divisor = 1;
			child.GetComponent<BoxCollider2D>().enabled = true;
			child.GetComponent<TweenPosition>().ResetToBeginning();
			child.GetComponent<TweenScale>().ResetToBeginning();
			child.GetComponent<Animator>().enabled = false;
			child.GetChild(0).GetComponent<Animator>().Play("Null");

			// Turns off every piece under the pizza's slice holder, then turns on children 0 and
			// 6.
			foreach(Transform child2 in child.GetChild(0).GetChild(0)){
				child2.gameObject.SetActive(false);
			}
			child.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
			child.GetChild(0).GetChild(0).GetChild(6).gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Evaluates simple arithmetic text by turning it into an XPath expression. "3/4" becomes "3
	/// div 4", which gives 0.75.
	/// </summary>
	public double Evaluate (string expression)
	{
		
		if(expression.Contains("x")){
			expression = expression.Replace("x", "*");
		}
		if(expression.Contains("x")){
			expression = expression.Replace("x", "*");
		}
		if(expression.Contains("X")){
			expression = expression.Replace("X", "*");
		}
		if(expression.Contains("÷")){
			expression = expression.Replace("÷", "/");
		}
			
		// An empty one-element document is enough to get a navigator whose Evaluate handles
		// arithmetic.
		System.Xml.XPath.XPathDocument tempDoc = new XPathDocument(new System.IO.StringReader("<r/>"));
		System.Xml.XPath.XPathNavigator tempNav = tempDoc.CreateNavigator();
		string tempExpression = expression;
		// Puts spaces around +, - and * so XPath reads them as operators, for example "2-1"
		// becomes "2 - 1".
		tempExpression = new Regex(@"([\+\-\*])").Replace(tempExpression, " ${1} ");
		// XPath has no / or % arithmetic, so they become div and mod.
		tempExpression = tempExpression.Replace("/", " div ").Replace("%", " mod ");
		try{
			Debug.Log("Evaluating: "+tempExpression);
			return (double)tempNav.Evaluate("number(" + tempExpression + ")");
		}catch{
			Debug.Log("Evaluation Failed");
			return 0;
		}
	}

	/// <summary>
	/// Waits for the character's walk-in tween, then picks a random idle from 1 to 6 (Random.Range
	/// with an int upper bound excludes 7).
	/// </summary>
	IEnumerator SetIdle(Transform obj){
		yield return new WaitForSeconds(obj.GetComponent<TweenPosition>().duration);
		obj.GetChild(0).GetComponent<Animator>().SetInteger("IdleInt", Random.Range(1,7));
	}

	#region Specific Game Functions
	/// <summary>
	/// Builds one round from the current question and ends by starting Anim_Start. The question
	/// must be in "a/b" integer form with a no greater than 5 and b no greater than 6, because
	/// fixed layouts and child indices cover only those counts.
	/// </summary>
	void Question_SetUp(){
		Debug.Log ("Setting Up Question");

		// Must run before the draw below, which pulls characters back out of the pool Reset just
		// refilled.
		Reset();

		//Set difficulty.
		if (questionData != null) {
			// With data present, difficulty always comes from the adaptive manager, whatever the
			// mode. Without data, difficulty "5" selects the fraction display.
			difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel().ToString();
		} else {
			difficulty = "5";
		}
		// With no data the dummy generator runs, and it is what sets `question` to "3/4".
		if(questionData == null){
			GenerateDummyQuestions();
		}else{
			question = GetCurrentQuestion().question;
		}
		answer = Evaluate(question).ToString("F2");
		Debug.Log("Q: "+question+", A: "+answer+", D: "+difficulty);

		// "3/4" splits into pizzaNo=3 and charNo=4. int.Parse throws on a missing or non-numeric
		// part.
		string[] tempQuestionArray = question.Split('/');
		pizzaNo = int.Parse(tempQuestionArray[0]);
		charNo = int.Parse(tempQuestionArray[1]);

		// Draws random pooled characters until there are charNo. Depth is set by count after
		// adding: the first three get 3, the 4th and 5th get 2, and the rest get 1.
		while(char_Parent.childCount < charNo){
			Transform tempChild = char_Pool.GetChild(Random.Range(0,char_Pool.childCount));
			tempChild.parent = char_Parent;
			tempChild.GetChild(0).GetComponent<Animator>().Play("Null");
			list_CharTweenPos.Add(tempChild.GetComponent<TweenPosition>());
			if(char_Parent.childCount<4){
                tempChild.GetComponent<UIPanel>().depth = 3;
			}else if(char_Parent.childCount < 6){
                tempChild.GetComponent<UIPanel>().depth = 2;
			}else{
                tempChild.GetComponent<UIPanel>().depth = 1;
			}
		}

		//Set positions of characters
		if(charNo==1){
			// Up to three characters stand in a bottom row, then two above, then one on top, each
			// row centered.
			list_CharTweenPos[0].to = Vector2.zero;
		}else if(charNo==2){
			list_CharTweenPos[0].to = new Vector2(-200, 0);
			list_CharTweenPos[1].to = new Vector2(200, 0);
		}else if(charNo>=3){
			list_CharTweenPos[0].to = new Vector2(-325, 0);
			list_CharTweenPos[1].to = new Vector2(0, 0);
			list_CharTweenPos[2].to = new Vector2(325, 0);
			if(charNo>=4){
				list_CharTweenPos[3].to = new Vector2(-200, 200);
				if(charNo>=5){
					list_CharTweenPos[4].to = new Vector2(200, 200);
					if(charNo>=6){
						list_CharTweenPos[5].to = new Vector2(0, 400);
					}
				}
			}
		}
		// Each character starts 2000 units right of its target, at the same height, so it walks in
		// horizontally.
		foreach(TweenPosition tweenPos in list_CharTweenPos){
			tweenPos.from = new Vector2(2000 + tweenPos.to.x, tweenPos.to.y);
			tweenPos.ResetToBeginning();
		}

		//Set positions of pizzas
		if(pizzaNo==1){
			// Layouts are one row for up to 3 pizzas, and 2+2 or 3+2 rows for 4 and 5.
			list_PizzaTweenPos[0].to = new Vector2(0,-450);
		}else if(pizzaNo==2){
			list_PizzaTweenPos[0].to = new Vector2(-300,-450);
			list_PizzaTweenPos[1].to = new Vector2(300,-450);
		}else if(pizzaNo==3){
			list_PizzaTweenPos[0].to = new Vector2(-360,-450);
			list_PizzaTweenPos[1].to = new Vector2(0,-450);
			list_PizzaTweenPos[2].to = new Vector2(360,-450);
		}else if(pizzaNo>=4){
			list_PizzaTweenPos[0].to = new Vector2(-300,-375);
			list_PizzaTweenPos[1].to = new Vector2(300,-375);
			list_PizzaTweenPos[2].to = new Vector2(-360,-765);
			list_PizzaTweenPos[3].to = new Vector2(360,-765);
			if(pizzaNo>=5){
				list_PizzaTweenPos[0].to = new Vector2(-360,-375);
				list_PizzaTweenPos[1].to = new Vector2(0,-375);
				list_PizzaTweenPos[2].to = new Vector2(360,-375);
				list_PizzaTweenPos[3].to = new Vector2(-360,-765);
				list_PizzaTweenPos[4].to = new Vector2(360,-765);
			}
		}
		foreach(TweenPosition tweenPos in list_PizzaTweenPos){
			// Pizzas start 2000 units below their targets. These from/to pairs are also the path
			// the pan follows in Anim_Start.
			tweenPos.from = new Vector2(tweenPos.to.x, -2000 + tweenPos.to.y);
			tweenPos.ResetToBeginning();
			tweenPos.GetComponent<TweenRotation>().ResetToBeginning();
		}

		// Starts at -1 so Anim_Start and the answer labels ignore the locked-pizza path unless a
		// lock is chosen.
		lockedPizzaNo = -1;
		if(difficulty == "3" || difficulty == "4"){
			if(pizzaNo > 1){
				// Random.Range(0, pizzaNo) picks an index from 0 to pizzaNo-1. Setting its divisor
				// to charNo makes the locked pizza already count as a correct cut.
				lockedPizzaNo = Random.Range(0, pizzaNo);
				Debug.Log("Locked a pizza "+lockedPizzaNo);
				pizza_Parent.GetChild(lockedPizzaNo).GetComponent<Pizza_P310_AL>().divisor = charNo;
			}
		}

		// The bubble sits 100 right of and 175 above the first character's target spot.
		speechBubble.localPosition = list_CharTweenPos[0].to + new Vector3(100,175,0);
		// Difficulties 4 and 5 show the fraction layout with both numbers and "= a ÷ b,". Lower
		// difficulties show a localized sentence.
		if(difficulty == "4" || difficulty == "5"){
			q_Label1.gameObject.SetActive(false);
			q_Label2.gameObject.SetActive(true);
			q_Label2.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = tempQuestionArray[0];
			q_Label2.transform.GetChild(1).GetChild(2).GetComponent<UILabel>().text = tempQuestionArray[1];
			q_Label2.transform.GetChild(2).GetComponent<UILabel>().text = "= "+ tempQuestionArray[0]+" ÷ "+tempQuestionArray[1] + ",";
		}else{
			q_Label1.gameObject.SetActive(true);
			q_Label2.gameObject.SetActive(false);
			// For zh-CN the sentence puts the character count first and the pizza count second.
			// Either way, the singular or plural pizza phrase follows the pizza count.
			if(GameUtilZap.GetSelectedLanguageCode() == "zh-CN")
			{
				q_Label1.text = GameSetting.GetLocalizedString("Help us divide this") + " " + tempQuestionArray[1] + " ";
				if(int.Parse(tempQuestionArray[0]) > 1)
				{
					q_Label1.text = q_Label1.text + GameSetting.GetLocalizedString("pizzas with");
				}
				else
				{
					q_Label1.text = q_Label1.text + GameSetting.GetLocalizedString("pizza with");
				}
				q_Label1.text = q_Label1.text + " " + tempQuestionArray[0] + " " + GameSetting.GetLocalizedString("of us?");
			}
			else
			{
				q_Label1.text = GameSetting.GetLocalizedString("Help us divide this") + " " + tempQuestionArray[0] + " ";
				if(int.Parse(tempQuestionArray[0]) > 1)
				{
					q_Label1.text = q_Label1.text + GameSetting.GetLocalizedString("pizzas with");
				}
				else
				{
					q_Label1.text = q_Label1.text + GameSetting.GetLocalizedString("pizza with");
				}
				q_Label1.text = q_Label1.text + " " + tempQuestionArray[1] + " " + GameSetting.GetLocalizedString("of us?");
			}
		}

		// Deactivates each answer slot and toggles its Animator off and on, so slots from earlier
		// rounds start hidden.
		foreach(Transform child in correctAnsDisplay.animStuff_Parent){
			child.GetChild(1).GetComponent<Animator>().enabled = false;
			child.gameObject.SetActive(false);
			child.GetChild(1).GetComponent<Animator>().enabled = true;
		}

		//Corr Ans
		for(int i=0; i<pizzaNo; i++){
			// Shows one answer slot per pizza in play.
			Transform tempChild = correctAnsDisplay.animStuff_Parent.GetChild(i);
			tempChild.gameObject.SetActive(true);
			// lockedPizzaNo is -1 when no pizza was locked this round, so this branch then never
			// matches.
			if(i==lockedPizzaNo){
				tempChild.GetChild(0).GetComponent<UILabel>().text = charNo.ToString();
			}else{
				tempChild.GetChild(0).GetComponent<UILabel>().text = answer;
			}
		}

		// The answer slots use the same 1, 2, 3, 2+2 and 3+2 arrangements as the pizzas, at panel
		// scale.
		if(pizzaNo==1){
			correctAnsDisplay.animStuff_Parent.GetChild(0).localPosition = Vector2.zero;
		}else if(pizzaNo==2){
			correctAnsDisplay.animStuff_Parent.GetChild(0).localPosition = new Vector2(-87.5f,0);
			correctAnsDisplay.animStuff_Parent.GetChild(1).localPosition = new Vector2(87.5f,0);
		}else if(pizzaNo==3){
			correctAnsDisplay.animStuff_Parent.GetChild(0).localPosition = new Vector2(-175,0);
			correctAnsDisplay.animStuff_Parent.GetChild(1).localPosition = new Vector2(0,0);
			correctAnsDisplay.animStuff_Parent.GetChild(2).localPosition = new Vector2(175,0);
		}else if(pizzaNo==4){
			correctAnsDisplay.animStuff_Parent.GetChild(0).localPosition = new Vector2(-87.5f,85);
			correctAnsDisplay.animStuff_Parent.GetChild(1).localPosition = new Vector2(87.5f,85);
			correctAnsDisplay.animStuff_Parent.GetChild(2).localPosition = new Vector2(-87.5f,-85);
			correctAnsDisplay.animStuff_Parent.GetChild(3).localPosition = new Vector2(87.5f,-85);
		}else if(pizzaNo==5){
			correctAnsDisplay.animStuff_Parent.GetChild(0).localPosition = new Vector2(-175,85);
			correctAnsDisplay.animStuff_Parent.GetChild(1).localPosition = new Vector2(0,85);
			correctAnsDisplay.animStuff_Parent.GetChild(2).localPosition = new Vector2(175,85);
			correctAnsDisplay.animStuff_Parent.GetChild(3).localPosition = new Vector2(-87.5f,-85);
			correctAnsDisplay.animStuff_Parent.GetChild(4).localPosition = new Vector2(87.5f,-85);
		}

		// Mirrors the speech bubble text on the answer panel. The fraction line here has no
		// trailing comma.
		if(difficulty == "4" || difficulty == "5"){
			correctAnsDisplay_QLabel1.gameObject.SetActive(false);
			correctAnsDisplay_QLabel2.gameObject.SetActive(true);
			correctAnsDisplay_QLabel2.GetChild(1).GetChild(0).GetComponent<UILabel>().text = tempQuestionArray[0];
			correctAnsDisplay_QLabel2.GetChild(1).GetChild(2).GetComponent<UILabel>().text = tempQuestionArray[1];
			correctAnsDisplay_QLabel2.GetChild(2).GetComponent<UILabel>().text = "= "+ tempQuestionArray[0]+" ÷ "+tempQuestionArray[1];
		}else{
			correctAnsDisplay_QLabel1.gameObject.SetActive(true);
			correctAnsDisplay_QLabel2.gameObject.SetActive(false);
			if(GameUtilZap.GetSelectedLanguageCode() == "zh-CN")
			{
				correctAnsDisplay_QLabel1.text = GameSetting.GetLocalizedString("Help us divide this") + " " + tempQuestionArray[1] + " ";
				if(int.Parse(tempQuestionArray[0]) > 1)
				{
					correctAnsDisplay_QLabel1.text = correctAnsDisplay_QLabel1.text + GameSetting.GetLocalizedString("pizzas with");
				}
				else
				{
					correctAnsDisplay_QLabel1.text = correctAnsDisplay_QLabel1.text + GameSetting.GetLocalizedString("pizza with");
				}
				correctAnsDisplay_QLabel1.text = correctAnsDisplay_QLabel1.text + " " + tempQuestionArray[0] + " " + GameSetting.GetLocalizedString("of us?");
			}
			else
			{
				correctAnsDisplay_QLabel1.text = GameSetting.GetLocalizedString("Help us divide this") + " " + tempQuestionArray[0] + " ";
				if(int.Parse(tempQuestionArray[0]) > 1)
				{
					correctAnsDisplay_QLabel1.text = correctAnsDisplay_QLabel1.text + GameSetting.GetLocalizedString("pizzas with");
				}
				else
				{
					correctAnsDisplay_QLabel1.text = correctAnsDisplay_QLabel1.text + GameSetting.GetLocalizedString("pizza with");
				}
				correctAnsDisplay_QLabel1.text = correctAnsDisplay_QLabel1.text + " " + tempQuestionArray[1] + " " + GameSetting.GetLocalizedString("of us?");
			}
		}
				
		// Input stays closed until this sequence finishes.
		StartCoroutine(Anim_Start());
	}

	/// <summary>
	/// Scores the round and reports it. The normal-mode branch also advances or ends the game after
	/// feedback.
	/// </summary>
	IEnumerator Question_Submit(){
		Debug.Log ("Question Submit");

			JsonAnswer tempAnswer = new JsonAnswer();
		
		if(bool_QuestionCorrect){
			base.GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
			IncreaseUserCorrectCount();
			tempAnswer.correct = "1";
			ShowCorrect();
		}else{
			base.GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
			tempAnswer.correct = "0";
			ShowWrong();
		}

        // Normal mode waits a fixed 1.5 s. Adaptive mode polls every frame until the feedback
        // controller's animation ends.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

		// After a wrong answer, the panel slides in from the right, each visible slot plays the
		// charNo slice animation, and the panel slides out to the left.
		if(!bool_QuestionCorrect){
			correctAnsDisplay.panel.gameObject.SetActive(true);

			correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000,0);
			correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
			yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

			Debug.Log("Pizza No.: "+pizzaNo+", Locked Pizza No.: "+lockedPizzaNo);
			for(int i=0; i<pizzaNo; i++){
				Transform currChild = correctAnsDisplay.animStuff_Parent.GetChild(i);
				if(currChild.gameObject.activeSelf){
					currChild.GetChild(1).GetComponent<Animator>().Play("Pizza_Slice"+(charNo).ToString());	
					yield return new WaitForSeconds(0.6f);
				}
			}

			yield return new WaitForSeconds(2f);

			correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000,0);
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
			yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
            correctAnsDisplay.panel.gameObject.SetActive(false);
		}

        // Must be read after the waits above, since GetCurrentQuestion depends on the current
        // index.
        tempAnswer.question_id = GetCurrentQuestion().id;
        Debug.Log(submission);
        // Counts total pieces from the submission: each bucket adds count times its divisor. Whole
        // pizzas on a correct answer count as charNo pieces each.
        int noOfPieces = 0;
		string[] splitSubmission = submission.Split(',');
		for(int i=0; i<splitSubmission.Length; i++){
			if(int.Parse(splitSubmission[i])>0){
				if(i==0 && bool_QuestionCorrect){
					noOfPieces += int.Parse(splitSubmission[i]) * charNo;
				}else{
					noOfPieces += int.Parse(splitSubmission[i]) * (i+1);
				}
				Debug.Log(noOfPieces);
			}
		}


		// The loop leaves the largest i from 2 to 6 that divides noOfPieces, or 0 if none does.
		// With 12 pieces it ends at 6.
		int smallestDivisor = 0;
		for(int i=2; i<7; i++){
			if(i>smallestDivisor && noOfPieces/i >= 1 && noOfPieces%i == 0){
				smallestDivisor = i;
			}
		}

        // For 3 pizzas cut in 4 and shared by 4 characters: 12/4=3, so the recorded answer is
        // "3/6". The integer division drops any remainder.
        tempAnswer.answer = (noOfPieces / charNo).ToString() + "/" + smallestDivisor;
        AddUserAnswerIntoList(tempAnswer);
		UpdateCurrentQuestionInProgressBar (bool_QuestionCorrect, tempAnswer.question_id, tempAnswer.answer);
		Debug.Log("Adding answer to userAnswer list: "+tempAnswer.question_id+", "+tempAnswer.answer);

        // Only normal mode updates the score and moves on from here.
        if (GameSetting.IsNormalGameMode()){
			yield return new WaitForSeconds(0.5f);

			yield return StartCoroutine(base.UpdateUserScore());
			yield return new WaitForSeconds(0.2f);
			// In accuracy mode a wrong answer ends the game. Otherwise play goes on to the next
			// question.
			if(!bool_QuestionCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY){
				ResetUserCorrectCount();
				EndGame();
			}else{
				NextQuestion();
			}
		}
	}
	#endregion
}
