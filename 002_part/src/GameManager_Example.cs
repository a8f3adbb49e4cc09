/*
 * Runs a number-line round where a marker is placed along a line, adjustUFO rounds it to a whole
 * step and moves the UFO above it, and submitting compares that step count with the question's
 * answer. Questions come from deserialized JSON, a dummy list or a fixed tutorial question, and
 * InitializeQuestion turns each one's range into a scale of local units per step. Update counts
 * down the timer and submits automatically when it runs out, while isGameReady decides whether the
 * UFO and submit colliders take input. A normal submit runs animSubmit, which records the answer,
 * updates the score and then ends the game or moves on. A tutorial submit runs
 * Tutorial_AnimSubmit, which moves an index through a list of step objects instead.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Collections;

public partial class GameManager_Example : GameManager_ZapZapMath {

	/// <summary>
	/// Filled by DeserializeObjectFromJson and read outside the tutorial when useDummyData is
	/// false.
	/// </summary>
	private JsonResponse_Example questionData;
	/// <summary>
	/// Built by GenerateDummyQuestions and indexed by the current question index when useDummyData
	/// is true.
	/// </summary>
	private List<ResponseQuestion_Example> dummyQuestionList;

	/// <summary>
	/// Upper end of the number line, overwritten for each question from option_until_total;
	/// adjustUFO clamps distance to it.
	/// </summary>
	public float total = 10.0f;
	public int numOfQuestions = 5;

	public GameObject startPoint;
	public GameObject endPoint;
	public GameObject distancePoint;
	public GameObject ufo;
	public GameObject lblQuestion;
	public GameObject ufoLight;
	public GameObject rescueObject;

	public GameObject btnSubmit;
	public bool isTimerOn;
	public GameObject objTimer;
	public GameObject fillTimer;
	public GameObject ruler;
	public AudioClip s_wave;
	public AudioClip s_Timer;
	/// <summary>
	/// InitializeQuestion sets this and OnAnswerSubmitted clears it; Update enables the UFO and
	/// submit colliders only while it is true.
	/// </summary>
	private bool isGameReady;

	private float gameTime;
	private float gameTimeFloat;
	/// <summary>
	/// startPosX is the local x of the line's zero, unitBase is local units per whole step, and
	/// distance is the marker's current value in steps.
	/// </summary>
	private float startPosX, unitBase, distance;
	/// <summary>
	/// The same key is passed to the looping play and the stop call, so OnAnswerSubmitted stops the
	/// loop that StartTimerSound began.
	/// </summary>
	private const string TIMER_SOUND_ID = "1";



	//  TUTORIAL

	public List<GameObject> list_TutorialSteps = new List<GameObject>();
	/// <summary>
	/// Index of the next tutorial step; Tutorial_NextStep shows list_TutorialSteps at this index
	/// and then advances or resets it.
	/// </summary>
	int int_TutorialInt;

	protected override void DeserializeObjectFromJson(string jsonString) 
	{
		this.questionData = JsonConvert.DeserializeObject<JsonResponse_Example>(jsonString);
	}

	protected override ResponseData GetQuestionResponseData() {
		return this.questionData.data;
	}


	/// <summary>
	/// Outside the tutorial this picks from the JSON or dummy list by the current index. In the
	/// tutorial it builds a new fixed question on every call: answer "5" on a 0 to 10 line.
	/// </summary>
	protected ResponseQuestion_Example GetCurrentQuestion() {
		if (GetCurrentGameStatus() != GameStatus.TUTORIAL) {
			if (!useDummyData) {
				return this.questionData.data.questions [GetCurrentQuestionIndex ()];
			} else {
				return this.dummyQuestionList [GetCurrentQuestionIndex ()];
			}
		} else {
			Debug.Log ("tutorial");
			return new ResponseQuestion_Example () {
				id = "0",
				question ="5",
				option_from = "0",
				option_until_total = 10.0f,
				answer = "5",
				ruler_type = "1",
				difficulty= "0"
			};
		}
	}

	/*
	 * The functions below are used to specify the exact action that the
	 * app should do when a function is invoked in the base class
	 * */

	#region The logic that handles how the game should work follows here

	protected override void OnStart() {
		GetSoundManager().PlayBackgroundMusic(this.backgroundMusicClip);
	}

	protected override void SetUpGame() {
		// The countdown starts full, and isTimerOn stays false until InitializeQuestion runs
		// outside the tutorial.
		this.gameTime = this.totalGameTime;
		this.isTimerOn = false;
	}

	protected override void OnJsonDataDeserialized() {
	}

	protected override void OnGameStarted() {
	
		InitializeQuestion ();

		StartTimerSound ();
	}

	protected override void OnGameEnded() {
	}

	protected override void InitializeQuestion() {

		Debug.Log("status = " + GetCurrentGameStatus());

		// Depending on the game status and the question index, set the question and the answer.
		ResponseQuestion_Example _currentQuestion = GetCurrentQuestion ();
		this.total = _currentQuestion.option_until_total;
		this.startPosX = this.startPoint.transform.localPosition.x;
		// Example: with start and end 800 local units apart and option_until_total 10, unitBase is
		// 80, so each whole number sits 80 units further along.
		this.unitBase = Vector3.Distance(this.startPoint.transform.localPosition, this.endPoint.transform.localPosition) / this.total;

		print ("unitBase : " + this.unitBase);
		this.distance = Vector3.Distance(this.startPoint.transform.localPosition, this.distancePoint.transform.localPosition) / this.unitBase;

		// The label reads, for example, "7 from 0"; for planet IDs 138 and 139 only the question
		// text is shown.
		string strQuestion = _currentQuestion.question + " from " + _currentQuestion.option_from;
		if (this.planetID == "138" || this.planetID == "139") {
			strQuestion = _currentQuestion.question;
		}

		this.lblQuestion.GetComponent<UILabel> ().text = strQuestion;
		Debug.Log ("lblQuestion.GetComponent<UILabel>().text = " + this.lblQuestion.GetComponent<UILabel> ().text);

		// ruler_type picks the line sprite, so "1" gives "NumberLineType1@sprite".
		this.ruler.GetComponent<UISprite>().spriteName = "NumberLineType" + _currentQuestion.ruler_type + "@sprite";
		print ("ruler.GetComponent<UISprite>().spriteName : " + ruler.GetComponent<UISprite> ().spriteName);

		// The marker and the UFO slide back to zero over 0.2 s and distance returns to 0, so every
		// question starts from zero.
		TweenPosition.Begin(this.distancePoint, 0.2f, new Vector3(this.startPosX, this.distancePoint.transform.localPosition.y, 0));
		TweenPosition.Begin(this.ufo, 0.2f, new Vector3(this.startPosX, this.ufo.transform.localPosition.y, 0));
		this.distance = 0;

		this.isGameReady = true;

		// Only questions outside the tutorial start the countdown, so tutorial questions never
		// time out.
		if (GetCurrentGameStatus () != GameStatus.TUTORIAL) {
			this.isTimerOn = true;
			StartTimerSound ();
		}
	}

	protected override void ProceedToGameTutorial() {
		// Shows the first tutorial hint before setting up the fixed tutorial question.
		Tutorial_NextStep ();
		InitializeQuestion ();
	}

	// Go to the playing game mode from the game tutorial mode.
	protected override void ProceedToPlayingGame() {

		InitializeQuestion ();

		StartGame ();
	}



	protected override void OnAnswerSubmitted () {

		// Clearing isGameReady makes Update disable the UFO and submit colliders, which blocks
		// input until the next InitializeQuestion.
		isGameReady = false;
		GetSoundManager().StopSoundEffectInLoop(TIMER_SOUND_ID);

	}



	protected override void RunSubmittingAnswer () {
		StartCoroutine (animSubmit ());
	}

	protected override void RunSubmittingAnswerForTutorial() {
		StartCoroutine(Tutorial_AnimSubmit());
	}

	protected override void RunNextQuestionAnimation() {
		Debug.Log ("Run next anim");
		InitializeQuestion ();
		// For planet IDs 138 and 139 the timer refills and its fill colour, scale and rotation
		// reset for each question; for other planets gameTime carries over from the previous
		// question.
		if (this.planetID == "138" || this.planetID == "139") {
			this.gameTime = this.totalGameTime;
			this.fillTimer.GetComponent<UI2DSprite> ().color = new Color32 (45, 219, 134, 255);
			this.objTimer.GetComponent<TweenScale> ().enabled = false;
			this.objTimer.GetComponent<TweenRotation> ().enabled = false;
			this.objTimer.transform.localScale = Vector3.one;
			this.objTimer.transform.localRotation = Quaternion.Euler ( Vector3.zero);
		}
		Debug.Log ("lblQuestion.GetComponent<UILabel>().text = " + this.lblQuestion.GetComponent<UILabel> ().text);

		TweenPosition.Begin(this.distancePoint, 0.2f, new Vector3(this.startPosX, this.distancePoint.transform.localPosition.y, 0));
		TweenPosition.Begin(this.ufo, 0.2f, new Vector3(this.startPosX, this.ufo.transform.localPosition.y, 0));
		this.distance = 0;

	}

	protected override void GenerateDummyQuestions() {
		
		// Five questions, all on a 0 to 10 line with ruler type 1, each with an answer equal to
		// its question text.
		this.dummyQuestionList = new List<ResponseQuestion_Example>();

		ResponseQuestion_Example dummyQuestion1 = new ResponseQuestion_Example();
		dummyQuestion1.id = "1";
		dummyQuestion1.question = "7";
		dummyQuestion1.option_from = "0";
		dummyQuestion1.option_until_total= 10f;
		dummyQuestion1.answer = "7";
		dummyQuestion1.ruler_type = "1";
		dummyQuestion1.difficulty = "1";
		this.dummyQuestionList.Add (dummyQuestion1);

		ResponseQuestion_Example dummyQuestion2 = new ResponseQuestion_Example();
		dummyQuestion2.id = "2";
		dummyQuestion2.question = "2";
		dummyQuestion2.option_from = "0";
		dummyQuestion2.option_until_total= 10f;
		dummyQuestion2.answer = "2";
		dummyQuestion2.ruler_type = "1";
		dummyQuestion2.difficulty = "1";
		this.dummyQuestionList.Add (dummyQuestion2);

		ResponseQuestion_Example dummyQuestion3 = new ResponseQuestion_Example();
		dummyQuestion3.id = "3";
		dummyQuestion3.question = "5";
		dummyQuestion3.option_from = "0";
		dummyQuestion3.option_until_total = 10f;
		dummyQuestion3.answer = "5";
		dummyQuestion3.ruler_type = "1";
		dummyQuestion3.difficulty = "1";
		this.dummyQuestionList.Add (dummyQuestion3);

		ResponseQuestion_Example dummyQuestion4 = new ResponseQuestion_Example();
		dummyQuestion4.id = "4";
		dummyQuestion4.question = "3";
		dummyQuestion4.option_from = "0";
		dummyQuestion4.option_until_total = 10f;
		dummyQuestion4.answer = "3";
		dummyQuestion4.ruler_type = "1";
		dummyQuestion4.difficulty = "1";
		this.dummyQuestionList.Add (dummyQuestion4);

		ResponseQuestion_Example dummyQuestion5 = new ResponseQuestion_Example();
		dummyQuestion5.id = "5";
		dummyQuestion5.question = "9";
		dummyQuestion5.option_from = "0";
		dummyQuestion5.option_until_total = 10f;
		dummyQuestion5.answer = "9";
		dummyQuestion5.ruler_type = "1";
		dummyQuestion5.difficulty = "1";
		this.dummyQuestionList.Add (dummyQuestion5);
	}

	#endregion
		
	void Update() {

		if (this.isGameReady) {
			ufo.GetComponent<BoxCollider2D> ().enabled = true;
			btnSubmit.GetComponent<BoxCollider2D> ().enabled = true;
			// The countdown ticks only when isTimerOn is set and the game is not in the tutorial;
			// the colliders above stay enabled either way.
			if (this.isTimerOn) {
				if (gameTime >= 0) {
					if (GetCurrentGameStatus () != GameStatus.TUTORIAL) {

						gameTime -= Time.deltaTime;
						// gameTimeFloat is the fraction of time left: 12 s left of 30 gives 0.4,
						// which picks the middle colour. Below 0.2 the last colour is used, and
						// the fill bar shows the same fraction.
						gameTimeFloat = gameTime / totalGameTime;

						if (gameTimeFloat < 0.5f && gameTimeFloat > 0.2f) {
							fillTimer.GetComponent<UI2DSprite> ().color = new Color32 (219, 201, 45, 255);
						} else if (gameTimeFloat < 0.2f) {
							fillTimer.GetComponent<UI2DSprite> ().color = new Color32 (219, 45, 63, 255);
						}

						fillTimer.GetComponent<UI2DSprite> ().fillAmount = gameTimeFloat;
					}
				} else if (gameTime < 0 && GetCurrentGameStatus() != GameStatus.GAME_ENDED) {
					this.objTimer.GetComponent<TweenScale> ().enabled = true;
					this.objTimer.GetComponent<TweenRotation> ().enabled = true;
					SubmitAnswer ();
				}
			}  
		} else {
			ufo.GetComponent<BoxCollider2D> ().enabled =false;
			btnSubmit.GetComponent<BoxCollider2D>().enabled = false;
		}
	}

	IEnumerator animSubmit() {
		ResponseQuestion _currentQuestion = GetCurrentQuestion ();
		JsonAnswer userAnswerP18 = new JsonAnswer ();
		bool isCorrect = false;

		// Sequence: the UFO light fades and the wave sound plays for 2 s. The object then rises to
		// y -400, flies into the UFO while shrinking, and is parked at y -1100 before the result
		// sound plays.
		this.rescueObject.transform.localPosition = new Vector3(this.ufo.transform.localPosition.x, -1100f, 0);
		this.ufoLight.SetActive (true);

		TweenAlpha.Begin (this.ufoLight, 1.5f, 1, 0);
		this.GetSoundManager ().PlaySoundEffect (this.s_wave, 1f);
		yield return new WaitForSeconds (2f);


		Debug.Log ("distance = " + distance.ToString ());
		Debug.Log ("_currentQuestion.answer = " + _currentQuestion.answer);
		// The comparison is done on text, so it matches only whole numbers as adjustUFO leaves
		// them. For example, 7 becomes "7" and matches answer "7".
		if (distance.ToString () == _currentQuestion.answer) {

			print ("Correct !");

			isCorrect = true;

			IncreaseUserCorrectCount();
			userAnswerP18.correct = "1";

			// Random.Range with int arguments excludes the upper bound, so this picks pet sprites
			// 1 to 9.
			int rand = Random.Range (1, 10);
			this.rescueObject.GetComponent<UISprite> ().spriteName = "P18_AlienPet0" + rand;
			this.rescueObject.GetComponent<UIWidget> ().MakePixelPerfect ();
			TweenPosition.Begin (this.rescueObject, 0.5f, new Vector3 (this.rescueObject.transform.localPosition.x, -400f, this.rescueObject.transform.localPosition.z));

			yield return new WaitForSeconds (1f);
			TweenPosition.Begin (this.rescueObject, 1f, this.ufo.transform.localPosition);
			TweenScale.Begin (this.rescueObject, 1f, Vector3.zero);

			yield return new WaitForSeconds (2f);
			this.rescueObject.transform.localPosition = new Vector3 (0, -1100f, 0);
			this.rescueObject.transform.localScale = Vector3.one;

			GetSoundManager().PlaySoundEffect(this.winningSoundClip, 1);
			ShowCorrect ();
			yield return new WaitForSeconds (1.5f);

			UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);

		} else {

			print ("Wrong!");

			isCorrect = false;
			userAnswerP18.correct = "0";

			// Picks trash sprites 1 to 4, since the upper bound is exclusive.
			int rand = Random.Range (1, 5);
			this.rescueObject.GetComponent<UISprite>().spriteName = "P18_Trash0" + rand +"@sprite";
			print ("rescueObject.GetComponent<UISprite>().spriteName : " + this.rescueObject.GetComponent<UISprite>().name);
			this.rescueObject.GetComponent<UIWidget> ().MakePixelPerfect ();
			TweenPosition.Begin (this.rescueObject, 0.5f, new Vector3 (this.rescueObject.transform.localPosition.x, -400f, this.rescueObject.transform.localPosition.z));

			yield return new WaitForSeconds (1f);
			TweenPosition.Begin (this.rescueObject, 1f, this.ufo.transform.localPosition);
			TweenScale.Begin (this.rescueObject, 1f, Vector3.zero);
			this.rescueObject.transform.localScale = Vector3.one;

			yield return new WaitForSeconds (2f);
			this.rescueObject.transform.localPosition = new Vector3 (0, -1100f, 0);

			GetSoundManager().PlaySoundEffect(this.losingSoundClip, 1);
			ShowWrong ();
			yield return new WaitForSeconds (1.5f);

			UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);

		}

		userAnswerP18.question_id = _currentQuestion.id;
		print("Adding userAnswerP18.question_id : " + userAnswerP18.question_id);

		// The submitted answer is the rounded distance as text, so 7.0 is stored as "7".
		userAnswerP18.answer = Mathf.Round (distance).ToString();

		AddUserAnswerIntoList (userAnswerP18);

		yield return new WaitForSeconds (1f);

		int _userCorrectCount = GetUserCorrectCount ();

		// The score is the correct count with three zeros appended, so 3 correct shows "3000".
		// With no correct answers the score is left unchanged.
		if (_userCorrectCount > 0) {
			SetUserScore (_userCorrectCount.ToString () + "000");
		}

		GameObject _userScoreObject = GetUserScoreObject ();
		// Pulses the score display up to 1.3 and back to 1 over 0.8 s.
		TweenScale.Begin (_userScoreObject, 0.4f, new Vector3 (1.3f, 1.3f, 1.3f));

		yield return new WaitForSeconds (0.4f);
		TweenScale.Begin (_userScoreObject, 0.4f, Vector3.one);

		// When the user answers a question incorrectly while the user is in the Accuracy mode, End the game.
		if (isCorrect == false && this.gameTypeID == GameSetting.GameTypeID.ACCURACY) {
			ResetUserCorrectCount();
			EndGame ();
		} else {
			Debug.Log ("Next question.");

			// If the game has more questions, go to the next question.
			NextQuestion();

			this.ufoLight.GetComponent<UISprite>().alpha = 0;
			this.ufoLight.SetActive (false);
		}
	}


	/// <summary>
	/// Plays the same rescue animation as animSubmit but records no answer and no score; instead it
	/// moves the tutorial step index.
	/// </summary>
	IEnumerator Tutorial_AnimSubmit() {

		Debug.Log ("Tutorial Submit");

		//reset tutorial
		foreach (GameObject t in list_TutorialSteps) {
			t.SetActive (false);
		}

		this.rescueObject.transform.localPosition = new Vector3(this.ufo.transform.localPosition.x, -1100f, 0);
		this.ufoLight.SetActive (true);

		TweenAlpha.Begin (this.ufoLight, 1.5f, 1, 0);
		this.GetSoundManager ().PlaySoundEffect (this.s_wave, 1f);

		yield return new WaitForSeconds (2f);

		ResponseQuestion_Example _currentQuestion = GetCurrentQuestion ();
		bool isAnswerCorrect = false;

		print ("distance : " + distance);
		print ("sQuestions.data.questions[currentQID].answer : " + _currentQuestion.answer);
			
		//answer correct
		if (distance.ToString () == _currentQuestion.answer ) {
			isAnswerCorrect = true;
		}


		if (isAnswerCorrect) {
			print ("Correct !");

			int rand = Random.Range (1, 10);
			this.rescueObject.GetComponent<UISprite> ().spriteName = "P18_AlienPet0" + rand;
			this.rescueObject.GetComponent<UIWidget> ().MakePixelPerfect ();
			TweenPosition.Begin (this.rescueObject, 0.5f, new Vector3 (this.rescueObject.transform.localPosition.x, -400f, this.rescueObject.transform.localPosition.z));

			yield return new WaitForSeconds (1f);
			TweenPosition.Begin (this.rescueObject, 1f, ufo.transform.localPosition);
			TweenScale.Begin (this.rescueObject, 1f, Vector3.zero);

			yield return new WaitForSeconds (2f);
			this.rescueObject.transform.localPosition = new Vector3 (0, -1100f, 0);
			this.rescueObject.transform.localScale = Vector3.one;

			GetSoundManager().PlaySoundEffect(this.winningSoundClip, 1);
			ShowCorrect ();

			yield return new WaitForSeconds (2.9f);
			// Example: after the first hint the index is 1, so this makes it 2. Tutorial_NextStep
			// then shows step 2 and leaves the index at 3, or starts the game if no step 2 exists.
			this.int_TutorialInt += 1;
			Tutorial_NextStep ();

		} else {
			print ("Wrong!");

			int rand = Random.Range (1, 5);
			this.rescueObject.GetComponent<UISprite>().spriteName = "P18_Trash0" + rand +"@sprite";
			print ("rescueObject.GetComponent<UISprite>().spriteName : " + this.rescueObject.GetComponent<UISprite>().name);
			this.rescueObject.GetComponent<UIWidget> ().MakePixelPerfect ();
			TweenPosition.Begin (this.rescueObject, 0.5f, new Vector3 (this.rescueObject.transform.localPosition.x, -400f, this.rescueObject.transform.localPosition.z));

			yield return new WaitForSeconds (1f);
			TweenPosition.Begin (this.rescueObject, 1f, this.ufo.transform.localPosition);
			TweenScale.Begin (this.rescueObject, 1f, Vector3.zero);
			this.rescueObject.transform.localScale = Vector3.one;

			yield return new WaitForSeconds (2f);
			this.rescueObject.transform.localPosition = new Vector3 (0, -1100f, 0);

			GetSoundManager().PlaySoundEffect(this.losingSoundClip, 1);
			ShowWrong ();

			yield return new WaitForSeconds (2.9f);
			Tutorial_NextStep ();

			// Tutorial_NextStep has just shown the step at the current index and advanced it, and
			// this undoes the advance. At index 1 it shows step 1 and leaves 1, so a retry repeats
			// that step; RunNextQuestionAnimation then resets the tutorial question.
			this.int_TutorialInt -= 1;
			Debug.Log("--> next");
			RunNextQuestionAnimation ();

		}
		this.ufoLight.GetComponent<UISprite>().alpha = 0;
		this.ufoLight.SetActive (false);
	}

	//  TUTORIAL  ------------------------------------------------------------------------------------


	public void Tutorial_NextStep() {

		Debug.Log ("Tutorial Step " + int_TutorialInt);

		//reset tutorial
		foreach (GameObject t in list_TutorialSteps) {
			t.SetActive (false);
		}

		// Past the last step the tutorial ends and StartGame is called instead of showing a hint.
		if (this.int_TutorialInt < list_TutorialSteps.Count) {

			list_TutorialSteps [int_TutorialInt].SetActive (true);

		} else {
			// end tutorial and start game
			Debug.Log("start game");
			StartGame ();
			Debug.Log("status = " + GetCurrentGameStatus());
		}

		// The index advances only while the status is still TUTORIAL; otherwise it resets to 0.
		if (GetCurrentGameStatus () == GameStatus.TUTORIAL) {
			
			int_TutorialInt++;
		} else {
			int_TutorialInt = 0;
		}

	}

	private void StartTimerSound() {
		// No timer loop plays for planet ID 138.
		if (this.planetID != "138") {
			GetSoundManager ().PlaySoundEffectInLoop(TIMER_SOUND_ID, this.s_Timer, 1.0f);
		}
	}

	/// <summary>
	/// Snaps the marker to a whole number. The raw distance in steps is rounded, capped at total,
	/// and set to 0 when the marker sits left of zero; both objects then tween to that step.
	/// </summary>
	public void adjustUFO() {

		distance = Vector3.Distance(this.startPoint.transform.localPosition, this.distancePoint.transform.localPosition) / this.unitBase;

		print ("distance :" + distance);
		distance = Mathf.Round (distance);
		print ("Round distance :" + distance);
		// Example with unitBase 80: a marker 590 units away gives 7.375, which rounds to 7, so
		// both objects move to startPosX + 560. A marker 960 units away gives 12, which is capped
		// at 10.
		if (distance > total)
			distance = total;
		else if (this.distancePoint.transform.localPosition.x < startPosX)
			distance = 0;

		TweenPosition.Begin(this.distancePoint, 0.2f, new Vector3(startPosX + distance * this.unitBase, this.distancePoint.transform.localPosition.y, 0));
		TweenPosition.Begin(this.ufo, 0.2f, new Vector3(startPosX + distance * this.unitBase, this.ufo.transform.localPosition.y, 0));
	}
}
