/*
 * Runs a weighing game round. The player taps two buttons that each drop a load of fixed mass into
 * a container, then submits when the container's total should equal the target mass. OnStart
 * prepares the scene state and a one-question tutorial set. InitializeQuestion clears the scene
 * and reads masses from the tutorial question or the current fetched question, depending on game
 * status; a coroutine then animates the scene in and turns the buttons back on. Submitting
 * compares the container's mass with the target and runs either the scored result animation, which
 * records the answer and then advances or ends the game, or tutorial feedback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class P48_GameManager_246 : GameManager_ZapZapMath {

	/// <summary>
	/// Shape of the fetched JSON; Newtonsoft fills the data property from the matching key in
	/// DeserializeObjectFromJson.
	/// </summary>
	public class JsonResponse_P246 : JsonResponse{
		public ResponseData_P246 data { set; get;}
	} // JsonResponse

	public class ResponseData_P246 : ResponseData{
		public List<ResponseQuestion_P246> questions { set; get;}
	} // ResponseData

	/// <summary>
	/// question_object_1 is the mass each left tap adds and question_object_2 the mass each right
	/// tap adds; both, like question, are read as a whole number followed by g or kg.
	/// </summary>
	public class ResponseQuestion_P246 : ResponseQuestion{
		public string question_object_1;
		public string  question_object_2;
	} // ResponseQuestion

	JsonResponse_P246 questionData;
	List<ResponseQuestion_P246> dummyQuestionList;

	/// <summary>
	/// Set by SetUpRealQuestion; RunAnimationOfSubmittingAnswer reads its id when recording the
	/// answer.
	/// </summary>
	ResponseQuestion_P246 currentQuestionClass = new ResponseQuestion_P246();
	public bool isCorrect;
	public int currentQuestionId;
	public UILabel storyLabelClass;
	public UILabel continueGameLabelClass;
	int tutorialIndex;

	protected override void DeserializeObjectFromJson (string jsonString){
		questionData = JsonConvert.DeserializeObject<JsonResponse_P246> (jsonString);
	}

	protected override ResponseData GetQuestionResponseData (){
		return questionData.data;
	}

	/// <summary>
	/// Indexes the fetched questions, or the dummy list when useDummyData is set, with the base
	/// class's current index; the dummy list is built in OnStart and holds one question.
	/// </summary>
	protected ResponseQuestion_P246 GetCurrentQuestion (){
		if (!useDummyData) {
			return questionData.data.questions [GetCurrentQuestionIndex ()]; 
		} else {
			return dummyQuestionList [GetCurrentQuestionIndex ()]; 
		}
	}

	string storyTextArray = "We are packaging oranges in box.";

	string tutorialText1 = "Read the question and put in the correct weight of oranges.";
	string tutorialWrongFeedbackString = "That's not right. Try again.";
	public  List<GameObject> tutorialStepObjectList = new List<GameObject>();
	string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

	/// <summary>
	/// The tutorial question; OnStart fills its fields and SetUpDummyQuestion reads them directly.
	/// </summary>
	ResponseQuestion_P246 dummyQuestion1 = new ResponseQuestion_P246 ();

	protected override void OnStart (){
		GetSoundManager ().PlayBackgroundMusic (backgroundMusicClip);

		isInteractiveTutorial = false;
		isCorrect = false;
		ResetCurrentQuestionIndex ();
		currentQuestionId = GetCurrentQuestionIndex ();
		// Captured here, before ResetObjectsBeforeQuestion first parks the weights off screen, so
		// every question can slide them back to this spot.
		initialWeightParentPosition = weightObjectsParent.transform.localPosition; 

		// Must run before any call to OnOffBottomMovingBelt, since that only enables the tweens
		// configured here.
		SetUpRowingBeltObjectTweenPosition ();

		OnOffAllInteractiveTutorialObjects (false);

		storyLabelClass.text = GameSetting.GetLocalizedString (storyTextArray);
		continueGameLabelClass.text = GameSetting.GetLocalizedString (tutorialCorrectFeedbackString);

		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive (true);

		// Tutorial target of 800g with taps of 300g and 100g; for example two left taps and two
		// right taps give 800g.
		dummyQuestion1.id = "1";
		dummyQuestion1.question = "800g";
		dummyQuestion1.answer = "800g";
		dummyQuestion1.difficulty = "1";
		dummyQuestion1.question_object_1 = "300g";
		dummyQuestion1.question_object_2 = "100g";

		dummyQuestionList = new List<ResponseQuestion_P246>();
		dummyQuestionList.Add (dummyQuestion1);

		OnOffButtons (false);
		Debug.Log ("on start() now");

	}

	protected override void SetUpGame (){

	}

	protected override void OnJsonDataDeserialized (){

	}

	protected override void OnGameStarted (){
		InitializeQuestion ();
	}

	protected override void OnGameEnded (){
	}

	protected override void InitializeQuestion (){
		Debug.Log ("initialize question for state" + GetCurrentGameStatus ());

		ResetObjectsBeforeQuestion ();

		// Any other status sets up no question, so the masses and labels from the previous
		// question stay in place while the entry animation still runs.
		if (GetCurrentGameStatus () == GameStatus.TUTORIAL) {
			Debug.Log ("set up tutorial question");
			SetUpDummyQuestion ();
		} else if (GetCurrentGameStatus () == GameStatus.GAME_STARTED) {
			Debug.Log ("set up current question: " + currentQuestionId);
			SetUpRealQuestion ();
		}

		Debug.Log ("game start");

		StartCoroutine (RunAnimationOfInitializingQuestion ());
	}

	protected override void ProceedToGameTutorial (){
		Debug.Log ("proceed to game tutorial () now");
		StartCoroutine (StartInteractiveTutorialAnimation ());
	}

	protected override void ProceedToPlayingGame (){
		Debug.Log ("proceed to play in game () now");
		StartGame ();
	}

	/// <summary>
	/// Buttons are hidden first so no more loads or submits arrive while the result animation
	/// plays.
	/// </summary>
	protected override void OnAnswerSubmitted (){
		OnOffButtons (false);

		currentMassAmount = containerObject.GetComponent<P48_ContainerScript> ().currentLoadMass;
		isCorrect = false;

		// The comparison is an exact integer match in grams; a 2kg target is stored as 2000 by
		// ReturnedIntVolumeAmount.
		if (currentMassAmount == questionMassAmount) {
			isCorrect = true;
		}

		if (GetCurrentGameStatus () == GameStatus.GAME_STARTED) {
			RunSubmittingAnswer ();
		} else if (GetCurrentGameStatus () == GameStatus.TUTORIAL) {
			RunSubmittingAnswerForTutorial ();
		}

	}

	protected override void RunSubmittingAnswer (){
		StartCoroutine (RunAnimationOfSubmittingAnswer ());
	}

	protected override void RunSubmittingAnswerForTutorial (){
		StartCoroutine (RunAnimationOfSubmittingAnswerDuringTutorial ());
	}

	protected override void RunNextQuestionAnimation (){
		Debug.Log ("run next question animation");
		InitializeQuestion ();
	}

	protected override void GenerateDummyQuestions (){

	}

	public GameObject leftButtonObject;
	public GameObject rightButtonObject;
	public GameObject resetButtonObject;
	public GameObject submitButtonObject;

	public GameObject leftButtonMassLabelObject;
	public GameObject rightButtonMassLabelObject;
	public GameObject questionMassLabelObject;
	public GameObject minMassLabelObject;
	public GameObject maxMassLabelObject;

	public GameObject weightObjectsParent;
	public GameObject containerObject;
	public GameObject leftLoadGeneratedPoint;
	public GameObject rightLoadGeneratedPoint;

	public GameObject minDisplayObject;
	public GameObject maxDisplayObject;

	public GameObject loadObjectPrefab;
	public GameObject loadObjectParent;

	[HideInInspector]
	public bool isInteractiveTutorial;

	List<GameObject> loadObjectList = new List<GameObject>();

	Vector3 initialWeightParentPosition;

	public int currentMassAmount;
	public int questionMassAmount;
	public int leftAddMass;
	public int rightAddMass;

	/// <summary>
	/// Set by ReturnedIntVolumeAmount to 10000 for kg strings or 1000 for g strings, and passed to
	/// the container each time its collider is switched on or off.
	/// </summary>
	public int maxMassAmount;

	/// <summary>
	/// Written by each ReturnedIntVolumeAmount call, so after question setup these flags reflect
	/// the unit of the last string parsed, which is the question itself.
	/// </summary>
	public bool isKg;
	public bool isg;

	public GameObject blackCoverSpriteObject;
	public GameObject leftTubeSpriteObject;
	public GameObject rightTubeSpriteObject;
	public GameObject packageObject;
	public GameObject passedLabelObject;
	public GameObject rejectedLabelObject;

	public bool isMovingBelt;
	/// <summary>
	/// The belt and gear loops call GetComponent on every slot, so each slot must hold an object
	/// with the matching tween component.
	/// </summary>
	public GameObject[] gearObjectArray = new GameObject[10];
	public GameObject[] topBeltObjectArray = new GameObject[15];

	public AudioClip putOptionAudio;
	public AudioClip resetAudio;
	public AudioClip packagingAudio;
	public AudioClip stampedLabelAudio;

	public AudioSource sfxAudioSource;

	public TutorialObjectsManagerScript tutorialObjectsScript;


	void Update (){

	}

	void FixedUpdate (){

	}

	/// <summary>
	/// Reached from the continue panel shown after a correct tutorial answer; clears the tutorial
	/// flag and hands over to the base class's StartGame.
	/// </summary>
	public void OnClickContinueGameButton (){
		
		tutorialObjectsScript.OffInteractiveTutorialMainPanel ();

		isInteractiveTutorial = false;

		ProceedToPlayingGame ();
	}


	public void OnClickSubmitButton (){
		Debug.Log ("pressing submit button");
		OnAnswerSubmitted ();
	}

	public void OnClickResetButton (){
		Debug.Log ("pressing reset button");
		sfxAudioSource.PlayOneShot (resetAudio);
		ResetQuestion ();
	}

	/// <summary>
	/// Left taps spawn loads at full size from the left point and right taps spawn them at 0.7
	/// scale from the right point; the two flag arguments are both true here and both false in
	/// OnClickRightTapButton.
	/// </summary>
	public void OnClickLeftTapButton (){
		Debug.Log ("press left tap button");

		leftTubeSpriteObject.GetComponent<TweenScale> ().ResetToBeginning ();
		leftTubeSpriteObject.GetComponent<TweenScale> ().PlayForward ();

		GenerateNewLoadObject (leftAddMass, true, true);
		containerObject.GetComponent<P48_ContainerScript> ().PlayContainerUpDownAnimation ();
	}

	public void OnClickRightTapButton (){
		Debug.Log ("press right tap button");

		rightTubeSpriteObject.GetComponent<TweenScale> ().ResetToBeginning ();
		rightTubeSpriteObject.GetComponent<TweenScale> ().PlayForward ();

		GenerateNewLoadObject (rightAddMass, false, false);
		containerObject.GetComponent<P48_ContainerScript> ().PlayContainerUpDownAnimation ();
	}

	/// <summary>
	/// Only removes the load from the container's list; the load script destroys itself after
	/// calling this.
	/// </summary>
	public void OnClickLoadObject (GameObject in_loadObject){
		Debug.Log ("click load with mass");

		containerObject.GetComponent<P48_ContainerScript> ().RemoveLoadObjectFromList (in_loadObject);
	}


	void SetUpDummyQuestion (){

		// The question is parsed last so its unit decides isKg, isg and maxMassAmount, which
		// SetMassLabels then uses for the scale's min and max labels.
		leftAddMass = ReturnedIntVolumeAmount (dummyQuestion1.question_object_1);
		rightAddMass = ReturnedIntVolumeAmount (dummyQuestion1.question_object_2);
		questionMassAmount = ReturnedIntVolumeAmount (dummyQuestion1.question);

		SetMassLabels (dummyQuestion1.question_object_1, dummyQuestion1.question_object_2, dummyQuestion1.question);

	}

	void SetUpRealQuestion (){
		currentQuestionClass = GetCurrentQuestion ();

		leftAddMass = ReturnedIntVolumeAmount (currentQuestionClass.question_object_1);

		rightAddMass = ReturnedIntVolumeAmount (currentQuestionClass.question_object_2);

		questionMassAmount = ReturnedIntVolumeAmount (currentQuestionClass.question);

		// Difficulty 4 and 5 hide the tap masses behind question marks, while the taps still add
		// their real amounts.
		if (currentQuestionClass.difficulty == "4" || currentQuestionClass.difficulty == "5") {
			SetMassLabels ("?", "?", currentQuestionClass.question);
		} else {
			SetMassLabels (currentQuestionClass.question_object_1, currentQuestionClass.question_object_2, currentQuestionClass.question);
		}
	}


	/// <summary>
	/// "kg" is tested before "g" because every kg string also contains g. For example "2kg" becomes
	/// "2", then 2000 grams with a 10000 limit, while "800g" becomes 800 with a 1000 limit. A
	/// string with neither unit returns 0 and leaves the flags and limit unchanged. int.Parse
	/// throws if the leftover text is not a whole number, such as "1.5".
	/// </summary>
	int ReturnedIntVolumeAmount (string in_paramString){
		int returnParam = 0;

		if (in_paramString.Contains ("kg")) {
			in_paramString = in_paramString.Replace ("kg", string.Empty);
			returnParam = int.Parse (in_paramString);
			returnParam *= 1000;
			isKg = true;
			isg = false;
			maxMassAmount = 10000;
		} else if (in_paramString.Contains ("g")) {
			in_paramString = in_paramString.Replace ("g", string.Empty);
			returnParam = int.Parse (in_paramString);
			isKg = false;
			isg = true;
			maxMassAmount = 1000;
		}

		return returnParam;
	}

	void SetUpSpriteSize (GameObject in_spriteObject, int in_width, int in_height){
		in_spriteObject.GetComponent<UI2DSprite> ().width = in_width;
		in_spriteObject.GetComponent<UI2DSprite> ().height = in_height;
	}

	/// <summary>
	/// If neither unit flag pattern holds, the min and max labels keep their old text.
	/// </summary>
	void SetMassLabels (string in_leftParam, string in_rightParam, string in_question){
		leftButtonMassLabelObject.GetComponent<UILabel> ().text = in_leftParam;
		rightButtonMassLabelObject.GetComponent<UILabel> ().text = in_rightParam;
		questionMassLabelObject.GetComponent<UILabel> ().text = in_question;

		if (isKg && !isg) {
			minMassLabelObject.GetComponent<UILabel> ().text = "0kg";
			maxMassLabelObject.GetComponent<UILabel> ().text = "10kg";
		} else if (!isKg && isg) {
			minMassLabelObject.GetComponent<UILabel> ().text = "0g";
			maxMassLabelObject.GetComponent<UILabel> ().text = "1000g";
		}

	}




	/// <summary>
	/// Each top belt piece is set to loop from its place to 133 units left every 0.5 seconds; the
	/// tweens stay disabled until OnOffBottomMovingBelt enables them.
	/// </summary>
	void SetUpRowingBeltObjectTweenPosition (){
		float changedXPosition = 133.0f;
		foreach (GameObject _beltObject in topBeltObjectArray){
			Vector3 originalPosition = _beltObject.transform.localPosition;
			TweenPosition objectTweenPosition = _beltObject.GetComponent<TweenPosition> (); 
			objectTweenPosition.from = originalPosition;
			objectTweenPosition.to = new Vector3 (originalPosition.x - changedXPosition, originalPosition.y, 0.0f); 
			objectTweenPosition.duration = 0.5f;
			objectTweenPosition.style = UITweener.Style.Loop;
			objectTweenPosition.enabled = false;
		}
	}

	/// <summary>
	/// Spawn x is jittered up to 3 units either side of the chosen point. The load gets a back
	/// reference to this manager so its click can reach OnClickLoadObject. It is also kept in
	/// loadObjectList so the reset paths can destroy it.
	/// </summary>
	void GenerateNewLoadObject (int in_mass, bool in_isBig, bool in_isLeft){
		GameObject newLoadObject = Instantiate (loadObjectPrefab);

		Vector3 generatedPosition = new Vector3 ();
		float xOffset = 3.0f;
		Vector3 leftPosition = leftLoadGeneratedPoint.transform.localPosition;
		Vector3 rightPosition = rightLoadGeneratedPoint.transform.localPosition;
		if (in_isLeft) {
			generatedPosition = new Vector3 (leftPosition.x + UnityEngine.Random.Range (-xOffset, xOffset), leftPosition.y, 0.0f);
		} else {
			generatedPosition = new Vector3 (rightPosition.x + UnityEngine.Random.Range (-xOffset, xOffset), rightPosition.y, 0.0f);
		}

		newLoadObject.transform.parent = loadObjectParent.transform;
		newLoadObject.transform.localPosition = generatedPosition;
		newLoadObject.GetComponent<P48_LoadScript> ().SetUpLoadObject (in_mass, in_isBig);
		newLoadObject.GetComponent<P48_LoadScript> ().scriptManager = 
			this.gameObject.GetComponent<P48_GameManager_246> ();



		loadObjectList.Add (newLoadObject);

		sfxAudioSource.PlayOneShot (putOptionAudio);
	}

	/// <summary>
	/// Puts the scene in its pre-entry pose: weights parked at x 1500, package raised to y 1700,
	/// result stamps and min/max displays hidden, and the black cover at full scale.
	/// RunAnimationOfInitializingQuestion animates from this pose.
	/// </summary>
	void ResetObjectsBeforeQuestion (){
		currentMassAmount = 0;

		// Null entries are skipped because a load may already have destroyed itself, for example
		// after being clicked.
		foreach (GameObject _loadObject in loadObjectList) {
			if (_loadObject != null) {
				_loadObject.GetComponent<P48_LoadScript> ().DestroyLoadObject ();	
			}
		}
		loadObjectList.Clear ();

		weightObjectsParent.transform.localPosition = new Vector3 (1500, initialWeightParentPosition.y, 0.0f);

		packageObject.transform.localPosition = new Vector3 (0.0f, 1700.0f, 0.0f);
		weightObjectsParent.SetActive (true);
		packageObject.SetActive (true);

		passedLabelObject.SetActive (false);
		rejectedLabelObject.SetActive (false);

		minDisplayObject.SetActive (false);
		maxDisplayObject.SetActive (false);

		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive (true);

	}

	void ResetQuestion (){
		StartCoroutine (StartResetQuestionAnimation ());
	}

	/// <summary>
	/// The reset button is not scaled up during the tutorial, but hiding always shrinks all four
	/// buttons.
	/// </summary>
	void OnOffButtons (bool in_isOn){
		if (in_isOn) {
			TweenScale.Begin (submitButtonObject, 0.1f, Vector3.one);
			TweenScale.Begin (leftButtonObject, 0.1f, Vector3.one);
			TweenScale.Begin (rightButtonObject, 0.1f, Vector3.one);
			if (GetCurrentGameStatus () != GameStatus.TUTORIAL) {
				TweenScale.Begin (resetButtonObject, 0.1f, Vector3.one);
			}
		} else {
			TweenScale.Begin (resetButtonObject, 0.1f, Vector3.zero);
			TweenScale.Begin (submitButtonObject, 0.1f, Vector3.zero);
			TweenScale.Begin (leftButtonObject, 0.1f, Vector3.zero);
			TweenScale.Begin (rightButtonObject, 0.1f, Vector3.zero);
		}
	}

	void OnOffAllInteractiveTutorialObjects (bool in_isOnOff){
		tutorialObjectsScript.submitButtonHighlightObject.SetActive (in_isOnOff);
		tutorialObjectsScript.questionHighlightObject.SetActive (in_isOnOff);
		tutorialObjectsScript.optionHighlightObject.SetActive (in_isOnOff);
		tutorialObjectsScript.extraHighlightObject.SetActive (in_isOnOff);
	}

	void OnOffBottomMovingBelt (bool in_isOnOff){
		foreach (GameObject _beltObject in topBeltObjectArray){
			_beltObject.GetComponent<TweenPosition> ().enabled = in_isOnOff;
		}

		foreach (GameObject _gearObject in gearObjectArray) {
			_gearObject.GetComponent<TweenRotation> ().enabled = in_isOnOff;
		}

	}

	IEnumerator StartInteractiveTutorialAnimation (){
		isInteractiveTutorial = true;
		OnOffAllInteractiveTutorialObjects (true);
		tutorialObjectsScript.SetupTutorialLabelPanel ();
		tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialText1);
		yield return new WaitForSeconds (0.1f);

		InitializeQuestion ();

	}

	/// <summary>
	/// The collider stays off while the container's list is cleared and the loads shrink; the 0.5
	/// second wait outlasts the 0.4 second destroy in P48_LoadScript before the collider and
	/// buttons come back.
	/// </summary>
	IEnumerator StartResetQuestionAnimation (){
		OnOffButtons (false);
		containerObject.GetComponent<P48_ContainerScript> ().OnOffIsActivatedCollider (false, maxMassAmount);

		containerObject.GetComponent<P48_ContainerScript> ().ResetLoadObjectList ();
		foreach (GameObject _loadObject in loadObjectList) {
			if (_loadObject != null) {
				_loadObject.GetComponent<P48_LoadScript> ().DestroyLoadObject ();	
			}
		}
		loadObjectList.Clear ();

		yield return new WaitForSeconds (0.5f);

		containerObject.GetComponent<P48_ContainerScript> ().OnOffIsActivatedCollider (true, maxMassAmount);
		OnOffButtons (true);
	}

	/// <summary>
	/// The cover shrinks over 0.3 seconds and is hidden after 0.5. The weights slide in while the
	/// belt runs for 0.5 seconds; after 0.2 seconds more the container accepts loads and the
	/// buttons return.
	/// </summary>
	IEnumerator RunAnimationOfInitializingQuestion (){
		Debug.Log ("run animation of initializing question");

		TweenScale.Begin (blackCoverSpriteObject, 0.3f, Vector3.zero);
		yield return new WaitForSeconds (0.5f);
		blackCoverSpriteObject.SetActive (false);

		TweenPosition tweenPositionClass = TweenPosition.Begin (weightObjectsParent, 0.5f, initialWeightParentPosition);
		tweenPositionClass.method = UITweener.Method.EaseIn;

		OnOffBottomMovingBelt (true);
		yield return new WaitForSeconds (0.5f);
		OnOffBottomMovingBelt (false);

		yield return new WaitForSeconds (0.2f);
		containerObject.GetComponent<P48_ContainerScript> ().OnOffIsActivatedCollider (true, maxMassAmount);
		minDisplayObject.SetActive (true);
		maxDisplayObject.SetActive (true);

		OnOffButtons (true);
	}

	IEnumerator RunAnimationOfSubmittingAnswer (){
		Debug.Log ("run animation of submitting answer");
	
		JsonAnswer userAnswer = new JsonAnswer ();	

		minDisplayObject.SetActive (false);
		maxDisplayObject.SetActive (false);

		sfxAudioSource.PlayOneShot (packagingAudio);

		// The package drops from y 1700 to -250 over 1 second; the 1.1 second wait lets it land
		// before the loads are cleared.
		Vector3 lightPosition = new Vector3 (0.0f, -250.0f, 0.0f);
		TweenPosition tweenPositionClass = TweenPosition.Begin (packageObject, 1.0f, lightPosition);
		tweenPositionClass.method = UITweener.Method.EaseInOut;

		yield return new WaitForSeconds (1.1f);

		containerObject.GetComponent<P48_ContainerScript> ().OnOffIsActivatedCollider (false, maxMassAmount);

		containerObject.GetComponent<P48_ContainerScript> ().ResetLoadObjectList ();
		foreach (GameObject _loadObject in loadObjectList) {
			if (_loadObject != null) {
				_loadObject.GetComponent<P48_LoadScript> ().DestroyLoadObject ();	
			}
		}
		loadObjectList.Clear ();

		sfxAudioSource.PlayOneShot (stampedLabelAudio);

		if (isCorrect) {
			// The stamp starts at triple size and shrinks to normal over 0.5 seconds.
			passedLabelObject.transform.localScale = new Vector3 (3.0f, 3.0f, 1.0f);
			passedLabelObject.SetActive (true);
			TweenScale.Begin (passedLabelObject, 0.5f, new Vector3 (1.0f, 1.0f, 1.0f));
			yield return new WaitForSeconds (1.0f);

			GetSoundManager().PlaySoundEffect (winningSoundClip, 1f);
			ShowCorrect ();

			yield return new WaitForSeconds (1.5f);


			UpdateCurrentQuestionInProgressBar (true, string.Empty, string.Empty);
			IncreaseUserCorrectCount ();
			userAnswer.correct = "1";
		} else {
			rejectedLabelObject.transform.localScale = new Vector3 (3.0f, 3.0f, 1.0f);
			rejectedLabelObject.SetActive (true);
			TweenScale.Begin (rejectedLabelObject, 0.5f, new Vector3 (1.0f, 1.0f, 1.0f));
			yield return new WaitForSeconds (1.0f);

			GetSoundManager().PlaySoundEffect (losingSoundClip, 1f);
			ShowWrong ();

			yield return new WaitForSeconds (1.5f);

			UpdateCurrentQuestionInProgressBar (false, string.Empty, string.Empty);
			userAnswer.correct = "0";
		}



		// After the stamp, the weights are hidden and the package slides off to the left while the
		// belt runs; the belt is stopped again in the next question's entry animation.
		weightObjectsParent.SetActive (false);
		OnOffBottomMovingBelt (true);
		Vector3 leftPosition = new Vector3 (-1500, -250f, 0.0f);
		TweenPosition.Begin (packageObject, 0.5f, leftPosition).method = UITweener.Method.EaseOut;

		userAnswer.question_id = currentQuestionClass.id;
		userAnswer.answer = currentMassAmount.ToString ();
		AddUserAnswerIntoList (userAnswer);

		// Score is 1000 per correct answer, so 3 correct gives "3000"; this is set before the
		// accuracy-mode branch below resets the count.
		SetUserScore ((GetUserCorrectCount () * 1000).ToString ());

		yield return new WaitForSeconds (1.0f);

		blackCoverSpriteObject.SetActive (true);
		TweenScale.Begin (blackCoverSpriteObject, 0.3f, Vector3.one);
		yield return new WaitForSeconds (0.5f);

		// In accuracy mode one wrong answer resets the count and ends the game; otherwise
		// play goes on to the next question.
		if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
			ResetUserCorrectCount ();
			EndGame ();
		} else {
			NextQuestion ();
		}
	}

	/// <summary>
	/// Tutorial answers are not recorded or scored. A correct one hides the highlights and shows
	/// the continue panel. A wrong one shows the retry text, rebuilds the same tutorial question
	/// after 1 second and restores the instruction text 1 second later.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial (){
		Debug.Log ("run animation of submitting answer during tutorial");


		containerObject.GetComponent<P48_ContainerScript> ().OnOffIsActivatedCollider (false, maxMassAmount);

		containerObject.GetComponent<P48_ContainerScript> ().ResetLoadObjectList ();
		foreach (GameObject _loadObject in loadObjectList) {
			if (_loadObject != null) {
				_loadObject.GetComponent<P48_LoadScript> ().DestroyLoadObject ();	
			}
		}
		loadObjectList.Clear ();

		if (isCorrect) {
			OnOffAllInteractiveTutorialObjects (false);
			tutorialObjectsScript.SetupContinueGameLabelPanel (tutorialCorrectFeedbackString);
			GetSoundManager().PlaySoundEffect (winningSoundClip, 1f);
			yield return new WaitForSeconds (0.1f);

		} else {
			tutorialObjectsScript.OnOffTutorialTextParentWithText (1 , tutorialWrongFeedbackString);
			GetSoundManager().PlaySoundEffect (losingSoundClip, 1f);

			yield return new WaitForSeconds (1.0f);

			InitializeQuestion ();

			yield return new WaitForSeconds (1.0f);

			tutorialObjectsScript.OnOffTutorialTextParentWithText (1 , tutorialText1);

		}
	}


	public void GoToNextTutorialStep (){
		Debug.Log ("go to next tutorial step");
	}	
		
}
