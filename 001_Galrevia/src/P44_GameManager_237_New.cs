/*
 * Runs a unit-conversion matching round on a toy machine. Each question is a rule such as
 * "1ft=12in" plus three answer rows; splitting on '=' turns them into a three-row left and right
 * column of cells, and the difficulty decides which cells are shown and which two become empty
 * slots. Six draggable options are built: two carry the correct strings for those slots and four
 * are random distractors made from the rule's units and ratio. InitializeQuestion resets the
 * scene, builds the layout from dummy data in the tutorial or deserialized JSON in play, then
 * starts the coroutines that animate the machine. PutOptionInSlotAndCheckIsCorrect and
 * PutOptionOutSlot record each slot's fill, and OnAnswerSubmitted lights four indicators and hands
 * off to a tutorial or scored result coroutine. Fields such as slot1Object, slot2Object,
 * randomArrangementArray, measurementRatio and isCorrect carry state between these steps, so setup
 * must finish before the animation and submit code read them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;


/// <summary>
/// Overrides the protected hooks of GameManager_ZapZapMath and leans on helpers it provides, such
/// as GetCurrentQuestionIndex, useDummyData, GetCurrentGameStatus, GetSoundManager and the progress
/// and score calls.
/// </summary>
public class P44_GameManager_237_New : GameManager_ZapZapMath
{
	protected override void DeserializeObjectFromJson(string jsonString)
	{
		// Deserializes into the nested JsonResponse_P237 type, so data.questions holds the
		// question, difficulty and answer_option strings that SetUpQuestionDetail later splits;
		// the JSON keys have to line up with those property names for Newtonsoft to fill them.
		questionData = JsonConvert.DeserializeObject<JsonResponse_P237>(jsonString);
	}

	protected override ResponseData GetQuestionResponseData()
	{
		// Hands the base class the ResponseData_P237 object, which derives from ResponseData, so
		// shared code can read it through the base type.
		return questionData.data;
	}

	protected ResponseQuestion_P237 GetCurrentQuestion()
	{
		// useDummyData chooses the source, and SetUpDummyQuestion and SetUpRealQuestion set it
		// right before calling here. The same base index is used for both lists; the dummy list
		// holds five entries, so during the tutorial the index has to stay in 0 to 4 or the list
		// indexer throws.
		if(!useDummyData)
		{
			return questionData.data.questions[GetCurrentQuestionIndex()];
		}
		else
		{
			return dummyQuestionList[GetCurrentQuestionIndex()];
		}
	}


	//public members
	public UILabel storyLabelClass;
	/// <summary>
	/// Text shown once the tutorial answer is right; OnStart fills it with the localized
	/// congratulation string.
	/// </summary>
	public UILabel continueGameLabelClass;
	/// <summary>
	/// Parent of all tutorial panels; OffAllInteractiveTutorialObjects hides it and the tutorial
	/// question coroutine shows it.
	/// </summary>
	public GameObject tutorialMainParent;
	public GameObject tapAnywhereContainer;
	public UILabel tutorial1Label;
	public UILabel tutorial2Label;
	public bool isInteractiveTutorial;
	/// <summary>
	/// Overall result of the last submission; OnAnswerSubmitted sets it and both submit coroutines
	/// branch on it.
	/// </summary>
	public bool isCorrect;
	public int currentQuestionId;
	public bool isTutorialAnswered;
	/// <summary>
	/// Combined answer such as "36in, 11ft" built in OnAnswerSubmitted and stored as the answer in
	/// the user-answer record; cleared by the reset methods.
	/// </summary>
	public string userAnswerString;
	/// <summary>
	/// Submit button; OnOffButtons shows it only once a question is fully on screen and hides it as
	/// soon as an answer is submitted.
	/// </summary>
	public GameObject submitButtonObject;

	/// <summary>
	/// Shows the left half of the conversion rule, e.g. "1ft" for "1ft=12in"; it is only drawn,
	/// never used as a slot.
	/// </summary>
	public GameObject questionObject1;

	/// <summary>
	/// Shows the right half of the rule, e.g. "12in".
	/// </summary>
	public GameObject questionObject2;

	/// <summary>
	/// Home positions of the six answer cells, captured in OnStart before anything moves them. The
	/// move-in tween returns the cells here, and the move-out and parking code reuse their x
	/// values.
	/// </summary>
	private Vector3 initialQuestionObjectLeft1Position;
	private Vector3 initialQuestionObjectLeft2Position;
	private Vector3 initialQuestionObjectLeft3Position;
	private Vector3 initialQuestionObjectRight1Position;
	private Vector3 initialQuestionObjectRight2Position;
	private Vector3 initialQuestionObjectRight3Position;


	/// <summary>
	/// Points at whichever cell SetUpQuestionSlot turned into the first blank slot; it is
	/// reassigned for every question and read by the move-in coroutine and OnAnswerSubmitted.
	/// </summary>
	public GameObject slot1Object;

	/// <summary>
	/// Second blank slot, set together with slot1Object; indicator lights 2 and 3 report on it.
	/// </summary>
	public GameObject slot2Object;


	/// <summary>
	/// Raw rule and answer-row strings copied from the current question, each in the shape "value
	/// unit = value unit", e.g. "3ft=36in".
	/// </summary>
	public string questionString;
	public string optionStringRow1;
	public string optionStringRow2;
	public string optionStringRow3;

	/// <summary>
	/// Halves of the rule after splitting on '=', e.g. "1ft" and "12in".
	/// </summary>
	public string questionLeftString;
	public string questionRightString;

	/// <summary>
	/// Left halves of the three answer rows in row order, e.g. "3ft", "11ft", "12ft" for the first
	/// dummy question.
	/// </summary>
	public string slotLeft1String;
	public string slotLeft2String;
	public string slotLeft3String;

	/// <summary>
	/// Right halves of the three answer rows, e.g. "36in", "132in", "144in".
	/// </summary>
	public string slotRight1String;
	public string slotRight2String;
	public string slotRight3String;

	/// <summary>
	/// Unit strings picked out of the rule by ReturnMeasurementType, e.g. "ft" and "in";
	/// distractors are labelled with one or the other.
	/// </summary>
	public string measurementType1;
	public string measurementType2;

	/// <summary>
	/// Multiplier from the left unit to the right unit, e.g. 12 for ft to in; it is 0 when the unit
	/// pair is not in ReturnedMeasurementRatio's table.
	/// </summary>
	public int measurementRatio;
	/// <summary>
	/// Random layout case drawn inside each SetUpDifficulty method; 0 to 2 for difficulties 1 and
	/// 2, 0 to 5 for the others.
	/// </summary>
	public int randomPairSlotID;


	/// <summary>
	/// Parent of the option positions; it sits at y -1300 while hidden and is tweened to y -780
	/// when options are offered.
	/// </summary>
	public GameObject optionObjectPositionArea;

	public GameObject leftRowBeltObject;
	public GameObject rightRowBeltObject;
	public GameObject bottomRowBeltObject1;
	public GameObject bottomRowBeltObject2;
	public GameObject bottomRowBeltObject3;
	public GameObject machineBottomPartObject;
	public GameObject leftDoorObject;
	public GameObject rightDoorObject;
	/// <summary>
	/// Glow sprite that flashes green or red behind the doll in the scored result animation.
	/// </summary>
	public GameObject lightGlow;

	public AudioClip machineShakeAudio;
	public AudioClip doorOpenAudio;

	public AudioSource sfxAudioSource;

	/// <summary>
	/// Full-screen cover; at scale one it hides the scene, and tweening its scale to zero reveals
	/// the question.
	/// </summary>
	public GameObject blackCoverSpriteObject;

	//tutorial object list
	public List<GameObject> tutorialStepObjectList = new List<GameObject>();
	

	/// <summary>
	/// Deserialized server response; only read when useDummyData is false.
	/// </summary>
	private JsonResponse_P237 questionData;

	/// <summary>
	/// Five built-in tutorial questions, filled by GenerateDummyQuestions in OnStart.
	/// </summary>
	private List<ResponseQuestion_P237> dummyQuestionList;

	/// <summary>
	/// Question currently on screen; its id is written into the user-answer record on submission.
	/// </summary>
	private ResponseQuestion_P237 currentQuestionClass = new ResponseQuestion_P237();
	private int tutorialIndex;
	/// <summary>
	/// English source strings that are passed to GameSetting.GetLocalizedString before being shown.
	/// </summary>
	private string storyTextArray = "We are making dolls for children.";
	private string tutorialText1 = "Read the question, then drag the answers to the correct places.";
	private string tutorialWrongFeedbackString = "That's not right. Try again.";
	private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

	/// <summary>
	/// Objects switched on together to highlight parts of the screen while the tutorial step is
	/// shown.
	/// </summary>
	public List<GameObject> tutorialHighlightList = new List<GameObject>();

	//dummy data
	private ResponseQuestion_P237 dummyQuestion1 = new ResponseQuestion_P237();
	/// <summary>
	/// Reused question instances; GenerateDummyQuestions overwrites their fields each time it runs.
	/// </summary>
	private ResponseQuestion_P237 dummyQuestion2 = new ResponseQuestion_P237();
	private ResponseQuestion_P237 dummyQuestion3 = new ResponseQuestion_P237();
	private ResponseQuestion_P237 dummyQuestion4 = new ResponseQuestion_P237();
	private ResponseQuestion_P237 dummyQuestion5 = new ResponseQuestion_P237();

	/// <summary>
	/// Answer cells indexed by row, 0 at the top; every difficulty writes all six cells before two
	/// of them become slots.
	/// </summary>
	public GameObject[] leftSlotObjectArray = new GameObject[3];
	public GameObject[] rightSlotObjectArray = new GameObject[3];
	/// <summary>
	/// Options 0 and 1 always carry the two correct answers and 2 to 5 the distractors;
	/// randomArrangementArray decides where each one sits.
	/// </summary>
	public GameObject[] optionObjectArray = new GameObject[6];
	public GameObject[] optionPositionObjectArray = new GameObject[6];
	/// <summary>
	/// A permutation of 0 to 5 that maps each option index to a distinct entry of
	/// optionPositionObjectArray, so no two options share a position.
	/// </summary>
	public int[] randomArrangementArray = new int[6];
	/// <summary>
	/// Indicator lights; 0 and 1 report on slot1Object, 2 and 3 on slot2Object.
	/// </summary>
	public GameObject[] lightIndicatorObjectArray = new GameObject[4];
	public GameObject[] dollObjectArray = new GameObject[5];
	/// <summary>
	/// Cached P44_DollScript components, filled in OnStart; it has five entries, so dollObjectArray
	/// may not hold more than five dolls.
	/// </summary>
	private P44_DollScript[] dollScriptArray = new P44_DollScript[5];



    // Use this for initialization
    protected override void OnStart ()
	{
		// Start-up order matters: home positions are read before any reset moves the cells, belt
		// animations are stopped, dolls are cached, and the dummy list exists before the tutorial
		// can ask for a question.
		GetSoundManager().PlayBackgroundMusic (backgroundMusicClip);

		//initial parameters etc
		isInteractiveTutorial = false;
		isCorrect = false;
		// The base question index goes back to its start, and currentQuestionId records the value
		// it then returns.
		ResetCurrentQuestionIndex ();
		currentQuestionId = GetCurrentQuestionIndex ();


		// Must run before ResetObjectsBeforeQuestion parks the cells at y 800; otherwise the
		// move-in tween would aim at the parked positions and the cells would never come down.
		initialQuestionObjectLeft1Position = leftSlotObjectArray [0].transform.localPosition;
		initialQuestionObjectLeft2Position = leftSlotObjectArray [1].transform.localPosition;
		initialQuestionObjectLeft3Position = leftSlotObjectArray [2].transform.localPosition;
		initialQuestionObjectRight1Position = rightSlotObjectArray [0].transform.localPosition;
		initialQuestionObjectRight2Position = rightSlotObjectArray [1].transform.localPosition;
		initialQuestionObjectRight3Position = rightSlotObjectArray [2].transform.localPosition;

		//off animetion of moving belts
		leftRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = false;
		rightRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = false;
		bottomRowBeltObject1.GetComponent<UI2DSpriteAnimation> ().enabled = false;
		bottomRowBeltObject2.GetComponent<UI2DSpriteAnimation> ().enabled = false;
		bottomRowBeltObject3.GetComponent<UI2DSpriteAnimation> ().enabled = false;


		//setup doll script
		for (int i = 0; i < dollObjectArray.Length; i++) {
			// Every doll object needs a P44_DollScript; the cache is used by
			// ResetObjectsBeforeQuestion and the scored result coroutine.
			dollScriptArray [i] = dollObjectArray [i].GetComponent<P44_DollScript> ();
		}

		// Story and congratulation labels are localized once here and not touched again.
		storyLabelClass.text = GameSetting.GetLocalizedString (storyTextArray);
		continueGameLabelClass.text = GameSetting.GetLocalizedString (tutorialCorrectFeedbackString);

		// The cover starts full size and active, so nothing is visible until the first question's
		// intro coroutine shrinks it.
		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive (true);

		// The dummy list must exist before any tutorial question is set up, because
		// GetCurrentQuestion reads it by index.
		GenerateDummyQuestions ();
		OffAllInteractiveTutorialObjects ();

		// The submit button stays hidden until an intro coroutine shows it.
		OnOffButtons (false);

		Debug.Log ("on start() now");
	}

	protected override void SetUpGame()
	{

	}

	protected override void OnJsonDataDeserialized()
	{

	}


	protected override void OnGameStarted()
	{
		// The first scored question is built here; later ones come through
		// RunNextQuestionAnimation.
		InitializeQuestion();
	}

	protected override void OnGameEnded()
	{

	}


	protected override void InitializeQuestion()
	{
		// Builds one question: reset, fill the layout for the current status, then animate it in.
		// Statuses other than TUTORIAL and GAME_STARTED only get the reset.
		Debug.Log ("initialize question for state" +  GetCurrentGameStatus ());
		// Must come first: it draws the new randomArrangementArray that the setup methods index
		// into and parks the cells at y 800 for the move-in tween.
		ResetObjectsBeforeQuestion ();
		if(GetCurrentGameStatus()== GameStatus.TUTORIAL)
		{
			// Tutorial path uses dummy data and the tutorial intro coroutine, which also shows the
			// tutorial panels.
			isInteractiveTutorial = true;
			isTutorialAnswered = false;

			SetUpDummyQuestion ();

			StartCoroutine (RunAnimationOfInitializingTutorialQuestion ());
		}
		else if(GetCurrentGameStatus()== GameStatus.GAME_STARTED)
		{
			// Scored path reads the deserialized question at the current index.
			SetUpRealQuestion ();

			StartCoroutine (RunAnimationOfInitializingQuestion ());
		}

		Debug.Log ("finish initialize question");
	}

	protected override void ProceedToGameTutorial()
	{
		Debug.Log ("proceed to game tutorial () now");
		// Entering the tutorial only builds a question; the base status is expected to already be
		// TUTORIAL so InitializeQuestion takes the tutorial branch.
		InitializeQuestion ();
	}

	protected override void ProceedToPlayingGame()
	{
		Debug.Log ("proceed to play in game () now");
		// StartGame belongs to the base class; it leads to OnGameStarted, which builds the first
		// scored question.
		StartGame ();
	}

	protected override void OnAnswerSubmitted()
	{
		// The button is hidden first so a second submit cannot start while the result coroutines
		// run.
		OnOffButtons (false);
		//check if correct
		isCorrect = true;

		//put all option out of screen
		for(int i = 0; i < optionObjectArray.Length;i++)
		{
			// All six options leave the screen whether they were placed or not.
			optionObjectArray[i].GetComponent<P44_OptionScript>().PutOptionOutScreen();
		}

		// The stored value and sprite type are concatenated into the answer text, e.g. value "36"
		// and type "in" give "36in". A slot emptied by PutOptionOutSlot gives "0", because its
		// value is reset to "0" and its type to empty.
		string userAnswer1 = slot1Object.GetComponent<P44_QuestionSlotScript> ().userInputValue + slot1Object.GetComponent<P44_QuestionSlotScript> ().userSpriteType;
		string userAnswer2 = slot2Object.GetComponent<P44_QuestionSlotScript> ().userInputValue + slot2Object.GetComponent<P44_QuestionSlotScript> ().userSpriteType;

		// Only filled slots are redrawn, so a placed answer stays visible on the machine after the
		// options leave.
		if (slot1Object.GetComponent<P44_QuestionSlotScript> ().isFilled) {
			slot1Object.GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (userAnswer1);
		}

		if (slot2Object.GetComponent<P44_QuestionSlotScript> ().isFilled) {
			slot2Object.GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (userAnswer2);
		}

		// Joined as "first, second", e.g. "36in, 11ft", and kept in userAnswerString for the
		// answer record.
		string checkUserAnswer = userAnswer1 + ", " + userAnswer2;
		userAnswerString = checkUserAnswer;

		// The four branches cover every combination of the two slot flags. Both right lights every
		// indicator green, both wrong lights them red, and a mixed result colours lights 0 and 1
		// for slot1Object and 2 and 3 for slot2Object.
		if (slot1Object.GetComponent<P44_QuestionSlotScript> ().isCorrect && slot2Object.GetComponent<P44_QuestionSlotScript> ().isCorrect) {
			Debug.Log ("correct");
			isCorrect = true;
			for (int i = 0; i < lightIndicatorObjectArray.Length; i++) {
				TweenColor.Begin (lightIndicatorObjectArray[i], 1.0f, Color.green);
			}
			
		} else if(!slot1Object.GetComponent<P44_QuestionSlotScript> ().isCorrect && !slot2Object.GetComponent<P44_QuestionSlotScript> ().isCorrect) {
			Debug.Log ("both wrong");
			isCorrect = false;
			for (int i = 0; i < lightIndicatorObjectArray.Length; i++) {
				TweenColor.Begin (lightIndicatorObjectArray[i], 1.0f, Color.red);
			}
		}
		else if(!slot1Object.GetComponent<P44_QuestionSlotScript> ().isCorrect && slot2Object.GetComponent<P44_QuestionSlotScript> ().isCorrect)
		{
			Debug.Log ("slot 1 wrong but slot 2 correct");
			isCorrect = false;
			TweenColor.Begin (lightIndicatorObjectArray[0], 1.0f, Color.red);
			TweenColor.Begin (lightIndicatorObjectArray[1], 1.0f, Color.red);
			TweenColor.Begin (lightIndicatorObjectArray[2], 1.0f, Color.green);
			TweenColor.Begin (lightIndicatorObjectArray[3], 1.0f, Color.green);
		}
		else if(slot1Object.GetComponent<P44_QuestionSlotScript> ().isCorrect && !slot2Object.GetComponent<P44_QuestionSlotScript> ().isCorrect)
		{
			Debug.Log ("slot 1 correct but slot 2 wrong");
			isCorrect = false;
			TweenColor.Begin (lightIndicatorObjectArray[0], 1.0f, Color.green);
			TweenColor.Begin (lightIndicatorObjectArray[1], 1.0f, Color.green);
			TweenColor.Begin (lightIndicatorObjectArray[2], 1.0f, Color.red);
			TweenColor.Begin (lightIndicatorObjectArray[3], 1.0f, Color.red);
		}

		Debug.Log ("check user answer: " + checkUserAnswer);
		// Statuses other than these two colour the lights but start no result animation.
		if (GetCurrentGameStatus () == GameStatus.GAME_STARTED) {
			RunSubmittingAnswer ();
		} 
		else if(GetCurrentGameStatus () == GameStatus.TUTORIAL)
		{
			RunSubmittingAnswerForTutorial ();
		}
	}

	protected override void RunSubmittingAnswer()
	{
		StartCoroutine (RunAnimationOfSubmittingAnswer ());
	}

	protected override void RunSubmittingAnswerForTutorial()
	{
		StartCoroutine (RunAnimationOfSubmittingAnswerDuringTutorial ());
	}

	protected override void RunNextQuestionAnimation()
	{
		Debug.Log ("run next question animation");
		// Next question uses the same build path as the first; the base index is expected to have
		// moved on already.
		InitializeQuestion ();
	}

	// Update is called once per frame
	void Update () 
	{

	}

	protected override void GenerateDummyQuestions()
	{
		// Builds a fresh list each call; the five dummy questions follow the same "left=right"
		// shape as server data and use difficulties 1 to 5 in order.
		dummyQuestionList = new List<ResponseQuestion_P237> ();

		//1
		dummyQuestion1.id = "1";
		dummyQuestion1.difficulty = "1";

		// The units must be ones ReturnMeasurementType and ReturnedMeasurementRatio know, e.g.
		// "ft" and "in" with ratio 12, or the distractors get the wrong labels or a ratio of 0.
		dummyQuestion1.question = "1ft=12in";
		dummyQuestion1.answer_option_1 = "3ft=36in";
		dummyQuestion1.answer_option_2 = "11ft=132in";
		dummyQuestion1.answer_option_3 = "12ft=144in";

		//2
		dummyQuestion2.id = "2";
		dummyQuestion2.difficulty = "2";

		dummyQuestion2.question = "1q=2pt";
		dummyQuestion2.answer_option_1 = "2q=4pt";
		dummyQuestion2.answer_option_2 = "5q=10pt";
		dummyQuestion2.answer_option_3 = "6q=12pt";

		//3
		dummyQuestion3.id = "3";
		dummyQuestion3.difficulty = "3";

		dummyQuestion3.question = "1lb=16oz";
		dummyQuestion3.answer_option_1 = "2lb=32oz";
		dummyQuestion3.answer_option_2 = "13lb=208oz";
		dummyQuestion3.answer_option_3 = "14lb=224oz";


		//4
		dummyQuestion4.id = "4";
		dummyQuestion4.difficulty = "4";

		dummyQuestion4.question = "1min=60sec";
		dummyQuestion4.answer_option_1 = "2min=120sec";
		dummyQuestion4.answer_option_2 = "27min=1620sec";
		dummyQuestion4.answer_option_3 = "28min=1680sec";


		//5
		dummyQuestion5.id = "5";
		dummyQuestion5.difficulty = "5";

		dummyQuestion5.question = "1gal=4q";
		dummyQuestion5.answer_option_1 = "2gal=8q";
		dummyQuestion5.answer_option_2 = "16gal=64q";
		dummyQuestion5.answer_option_3 = "17gal=68q";

		//add items
		dummyQuestionList.Add (dummyQuestion1);
		dummyQuestionList.Add (dummyQuestion2);
		dummyQuestionList.Add (dummyQuestion3);
		dummyQuestionList.Add (dummyQuestion4);
		dummyQuestionList.Add (dummyQuestion5);
	}

	#region public functions
	public void OnClickTapAnywhereContainer()
	{
		// Only acts while tutorial step 0 is showing. It then swaps to step 1, hides the tap area
		// and shows the submit button.
		if (tutorialStepObjectList [0].activeSelf) {
			tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText1);
			tutorialStepObjectList [0].SetActive (false);
			tutorialStepObjectList [1].SetActive (true);
			tapAnywhereContainer.SetActive (false);
			OnOffButtons (true);
		}
	}

	public void OnClickContinueGameButton()
	{
		// Tutorial panels are hidden before the scored game starts, so none of them stays on top
		// of the first question.
		OffAllInteractiveTutorialObjects ();
		ProceedToPlayingGame ();
	}

	public void OnClickSubmitButton()
	{
		Debug.Log ("pressing submit button");
		OnAnswerSubmitted ();
	}

	public void OnClickResetButton()
	{
		Debug.Log ("pressing reset button");
		// Only clears userAnswerString; slot contents are left as they are.
		ResetQuestion ();
	}


	public void PutOptionInSlotAndCheckIsCorrect(GameObject in_optionObject, GameObject in_slotObject)
	{
		// A drop is correct only when both the option's value and its sprite type equal the ones
		// SetUpOptionSlot237 stored on the slot, e.g. value 36 with type "in" against a slot
		// expecting 36 and "in".
		if(in_optionObject.GetComponent<P44_OptionScript>().optionValue == in_slotObject.GetComponent<P44_QuestionSlotScript> ().optionValue
			&& in_optionObject.GetComponent<P44_OptionScript>().optionSpriteType == in_slotObject.GetComponent<P44_QuestionSlotScript> ().optionSpriteType)
		{
			in_slotObject.GetComponent<P44_QuestionSlotScript> ().isCorrect = true;
		} 
		else
		{
			in_slotObject.GetComponent<P44_QuestionSlotScript> ().isCorrect = false;
		}
		// The user's choice is stored whether right or wrong, so OnAnswerSubmitted can redraw and
		// report it.
		in_slotObject.GetComponent<P44_QuestionSlotScript> ().userInputValue = in_optionObject.GetComponent<P44_OptionScript> ().optionValue;
		in_slotObject.GetComponent<P44_QuestionSlotScript> ().userSpriteType = in_optionObject.GetComponent<P44_OptionScript> ().optionSpriteType;
		in_slotObject.GetComponent<P44_QuestionSlotScript> ().isFilled = true;

		// The slot's collider stays off while filled and comes back on only in PutOptionOutSlot.
		in_slotObject.GetComponent<P44_QuestionSlotScript> ().OnOffCollider(false);

		Debug.Log ("check is correct, slot answer value: " + in_slotObject.GetComponent<P44_QuestionSlotScript> ().optionValue + ", slot answer sprite type:" + in_slotObject.GetComponent<P44_QuestionSlotScript> ().optionSpriteType + "," + in_slotObject.GetComponent<P44_QuestionSlotScript> ().isCorrect);
	}

	public void PutOptionOutSlot(GameObject in_optionObject, GameObject in_slotObject)
	{
		// Returns the slot to its empty state: value "0", no sprite type, not filled, not correct.
		// An empty slot therefore counts as wrong on submit.
		in_slotObject.GetComponent<P44_QuestionSlotScript> ().userInputValue = "0";
		in_slotObject.GetComponent<P44_QuestionSlotScript> ().userSpriteType = string.Empty;
		in_slotObject.GetComponent<P44_QuestionSlotScript> ().isFilled = false;
		in_slotObject.GetComponent<P44_QuestionSlotScript> ().isCorrect = false;

		// Re-enabling the collider lets the slot take another option.
		in_slotObject.GetComponent<P44_QuestionSlotScript> ().OnOffCollider(true);
	}

	#endregion
	#region private functions

	//set up difficulty

	private void SetUpDifficulty1()
	{
		// All three left cells show their left halves; one right cell stays visible and the other
		// two become blank slots.
		Debug.Log ("Set up difficulty 1");
		leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
		leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
		leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);


		// Random.Range on ints excludes the upper bound, so 0 to 2 picks the right row that stays
		// visible. With 1, row 2 shows slotRight2String and rows 1 and 3 become slots expecting
		// slotRight1String and slotRight3String. Distractors then get base values 2 to 19.
		randomPairSlotID = UnityEngine.Random.Range (0, 3);
		Debug.Log ("random pair slot id:" + randomPairSlotID);
		switch(randomPairSlotID)
		{
		case 0:
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);
			SetUpQuestionSlot (slotRight1String, slotRight2String, rightSlotObjectArray [0], rightSlotObjectArray [1]);
			break;
		case 1:
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
			SetUpQuestionSlot (slotRight1String, slotRight3String, rightSlotObjectArray [0], rightSlotObjectArray [2]);
			break;
		case 2:
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
			SetUpQuestionSlot (slotRight2String, slotRight3String, rightSlotObjectArray [1], rightSlotObjectArray [2]);
			break;
		default:
			Debug.Log ("error in set up difficulty 1");
			break;
		}

		//to set up option 3 ~ 6
		RandomizeOptionValueAndSpriteType(2, 20);
	}

	private void SetUpDifficulty2()
	{
		// Mirror of difficulty 1: all right cells are shown and two left cells become slots.
		Debug.Log ("Set up difficulty 2");
		rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
		rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
		rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);

		// 0 to 2 picks the left row that stays visible; distractor base values run from 2 to 29.
		randomPairSlotID = UnityEngine.Random.Range (0, 3);
		Debug.Log ("random pair slot id:" + randomPairSlotID);
		switch(randomPairSlotID)
		{
		case 0:
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);
			SetUpQuestionSlot (slotLeft1String, slotLeft2String, leftSlotObjectArray [0], leftSlotObjectArray [1]);
			break;
		case 1:
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
			SetUpQuestionSlot (slotLeft1String, slotLeft3String, leftSlotObjectArray [0], leftSlotObjectArray [2]);
			break;
		case 2:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
			SetUpQuestionSlot (slotLeft2String, slotLeft3String, leftSlotObjectArray [1], leftSlotObjectArray [2]);
			break;
		default:
			Debug.Log ("error in set up difficulty 2");
			break;
		}

		//to set up option 3 ~ 6
		RandomizeOptionValueAndSpriteType(2, 30);
	}

	private void SetUpDifficulty3()
	{
		// Six cases swap the sides of some rows, so a row's left cell can show its right half.
		// Case 0 swaps row 2, case 1 rows 1 and 3, case 2 rows 2 and 3, case 3 row 1, case 4 row
		// 3, case 5 rows 1 and 2.
		Debug.Log ("Set up difficulty 3");
		randomPairSlotID = UnityEngine.Random.Range (0, 6);
		// 0 to 2 picks which two right-column cells become slots: 0 gives rows 1 and 2, 1 gives
		// rows 1 and 3, 2 gives rows 2 and 3. In every case each slot expects the exact string
		// just drawn on that cell; e.g. case 0 with 0 makes the right cell of row 2 expect
		// slotLeft2String. Distractors use base values 2 to 19.
		int optionIndexForRow = UnityEngine.Random.Range (0, 3);
		Debug.Log ("random pair slot id:" + randomPairSlotID);
		switch(randomPairSlotID)
		{
		case 0:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);

			// Cells are drawn before SetUpQuestionSlot turns two of them into slots, so the slot
			// setup replaces the drawn text.
			if (optionIndexForRow == 0) {
				SetUpQuestionSlot (slotRight1String, slotLeft2String, rightSlotObjectArray [0], rightSlotObjectArray [1]);
			} else if (optionIndexForRow == 1) {
				SetUpQuestionSlot (slotRight1String, slotRight3String, rightSlotObjectArray [0], rightSlotObjectArray [2]);
			} else if (optionIndexForRow == 2) {
				SetUpQuestionSlot (slotLeft2String, slotRight3String, rightSlotObjectArray [1], rightSlotObjectArray [2]);
			}

			break;
		case 1:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);

			if (optionIndexForRow == 0) {
				SetUpQuestionSlot (slotLeft1String, slotRight2String, rightSlotObjectArray [0], rightSlotObjectArray [1]);
			} else if (optionIndexForRow == 1) {
				SetUpQuestionSlot (slotLeft1String, slotLeft3String, rightSlotObjectArray [0], rightSlotObjectArray [2]);
			} else if (optionIndexForRow == 2) {
				SetUpQuestionSlot (slotRight2String, slotLeft3String, rightSlotObjectArray [1], rightSlotObjectArray [2]);
			}
			break;
		case 2:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);

			if (optionIndexForRow == 0) {
				SetUpQuestionSlot (slotRight1String, slotLeft2String, rightSlotObjectArray [0], rightSlotObjectArray [1]);
			} else if (optionIndexForRow == 1) {
				SetUpQuestionSlot (slotRight1String, slotLeft3String, rightSlotObjectArray [0], rightSlotObjectArray [2]);
			} else if (optionIndexForRow == 2) {
				SetUpQuestionSlot (slotLeft2String, slotLeft3String, rightSlotObjectArray [1], rightSlotObjectArray [2]);
			}
			break;
		case 3:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);

			if (optionIndexForRow == 0) {
				SetUpQuestionSlot (slotLeft1String, slotRight2String, rightSlotObjectArray [0], rightSlotObjectArray [1]);
			} else if (optionIndexForRow == 1) {
				SetUpQuestionSlot (slotLeft1String, slotRight3String, rightSlotObjectArray [0], rightSlotObjectArray [2]);
			} else if (optionIndexForRow == 2) {
				SetUpQuestionSlot (slotRight2String, slotRight3String, rightSlotObjectArray [1], rightSlotObjectArray [2]);
			}
			break;
		case 4:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);

			if (optionIndexForRow == 0) {
				SetUpQuestionSlot (slotRight1String, slotRight2String, rightSlotObjectArray [0], rightSlotObjectArray [1]);
			} else if (optionIndexForRow == 1) {
				SetUpQuestionSlot (slotRight1String, slotLeft3String,rightSlotObjectArray [0], rightSlotObjectArray [2]);
			} else if (optionIndexForRow == 2) {
				SetUpQuestionSlot (slotRight2String, slotLeft3String, rightSlotObjectArray [1], rightSlotObjectArray [2]);
			}
			break;
		case 5:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);

			if (optionIndexForRow == 0) {
				SetUpQuestionSlot (slotLeft1String, slotLeft2String, rightSlotObjectArray [0], rightSlotObjectArray [1]);
			} else if (optionIndexForRow == 1) {
				SetUpQuestionSlot (slotLeft1String, slotRight3String, rightSlotObjectArray [0], rightSlotObjectArray [2]);
			} else if (optionIndexForRow == 2) {
				SetUpQuestionSlot (slotLeft2String, slotRight3String, rightSlotObjectArray [1], rightSlotObjectArray [2]);
			}
			break;
		default:
			Debug.Log ("error in set up difficulty 3");
			break;
		}

		//to set up option 3 ~ 6
		RandomizeOptionValueAndSpriteType(2, 20);
	}

	private void SetUpDifficulty4()
	{
		// Same six row-swap cases as difficulty 3, but the two slots are taken from the left
		// column: 0 gives rows 1 and 2, 1 gives rows 1 and 3, 2 gives rows 2 and 3. Distractors
		// use base values 2 to 29.
		Debug.Log ("Set up difficulty 4");
		randomPairSlotID = UnityEngine.Random.Range (0, 6);
		int optionIndexForRow = UnityEngine.Random.Range (0, 3);
		Debug.Log ("random pair slot id:" + randomPairSlotID);
		switch(randomPairSlotID)
		{
		case 0:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);

			// Each slot again expects the string its own cell was given, e.g. case 0 with 0 makes
			// the left cell of row 2 expect slotRight2String.
			if (optionIndexForRow == 0) {
				SetUpQuestionSlot (slotLeft1String, slotRight2String, leftSlotObjectArray [0], leftSlotObjectArray [1]);
			} else if (optionIndexForRow == 1) {
				SetUpQuestionSlot (slotLeft1String, slotLeft3String,leftSlotObjectArray [0], leftSlotObjectArray [2]);
			} else if (optionIndexForRow == 2) {
				SetUpQuestionSlot (slotRight2String, slotLeft3String, leftSlotObjectArray [1], leftSlotObjectArray [2]);
			}

			break;
		case 1:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);

			if (optionIndexForRow == 0) {
				SetUpQuestionSlot (slotRight1String, slotLeft2String, leftSlotObjectArray [0], leftSlotObjectArray [1]);
			} else if (optionIndexForRow == 1) {
				SetUpQuestionSlot (slotRight1String, slotRight3String,leftSlotObjectArray [0], leftSlotObjectArray [2]);
			} else if (optionIndexForRow == 2) {
				SetUpQuestionSlot (slotLeft2String, slotRight3String, leftSlotObjectArray [1], leftSlotObjectArray [2]);
			}
			break;
		case 2:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);

			if (optionIndexForRow == 0) {
				SetUpQuestionSlot (slotLeft1String, slotRight2String, leftSlotObjectArray [0], leftSlotObjectArray [1]);
			} else if (optionIndexForRow == 1) {
				SetUpQuestionSlot (slotLeft1String, slotRight3String,leftSlotObjectArray [0], leftSlotObjectArray [2]);
			} else if (optionIndexForRow == 2) {
				SetUpQuestionSlot (slotRight2String, slotRight3String, leftSlotObjectArray [1], leftSlotObjectArray [2]);
			}
			break;
		case 3:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);

			if (optionIndexForRow == 0) {
				SetUpQuestionSlot (slotRight1String, slotLeft2String, leftSlotObjectArray [0], leftSlotObjectArray [1]);
			} else if (optionIndexForRow == 1) {
				SetUpQuestionSlot (slotRight1String, slotLeft3String, leftSlotObjectArray [0], leftSlotObjectArray [2]);
			} else if (optionIndexForRow == 2) {
				SetUpQuestionSlot (slotLeft2String, slotLeft3String, leftSlotObjectArray [1], leftSlotObjectArray [2]);
			}
			break;
		case 4:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);

			if (optionIndexForRow == 0) {
				SetUpQuestionSlot (slotLeft1String, slotLeft2String, leftSlotObjectArray [0], leftSlotObjectArray [1]);
			} else if (optionIndexForRow == 1) {
				SetUpQuestionSlot (slotLeft1String, slotRight3String,leftSlotObjectArray [0], leftSlotObjectArray [2]);
			} else if (optionIndexForRow == 2) {
				SetUpQuestionSlot (slotLeft2String, slotRight3String, leftSlotObjectArray [1], leftSlotObjectArray [2]);
			}
			break;
		case 5:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);

			if (optionIndexForRow == 0) {
				SetUpQuestionSlot (slotRight1String, slotRight2String, leftSlotObjectArray [0], leftSlotObjectArray [1]);
			} else if (optionIndexForRow == 1) {
				SetUpQuestionSlot (slotRight1String, slotLeft3String, leftSlotObjectArray [0], leftSlotObjectArray [2]);
			} else if (optionIndexForRow == 2) {
				SetUpQuestionSlot (slotRight2String, slotLeft3String, leftSlotObjectArray [1], leftSlotObjectArray [2]);
			}
			break;
		default:
			Debug.Log ("error in set up difficulty 4");
			break;
		}

		//to set up option 3 ~ 6
		RandomizeOptionValueAndSpriteType(2, 30);
	}

	private void SetUpDifficulty5()
	{
		// Same six row-swap cases, but the two slots are one left cell and one right cell from
		// different rows.
		Debug.Log ("Set up difficulty 5");
		randomPairSlotID = UnityEngine.Random.Range (0, 6);
		// The draw here covers 3 to 8 only. 3 pairs left row 1 with right row 2, 4 left 1 with
		// right 3, 5 left 2 with right 1, 6 left 2 with right 3, 7 left 3 with right 1, and 8 left
		// 3 with right 2. Every call passes the strings those two cells were given.
		int optionIndexForRow = UnityEngine.Random.Range (3, 9);
		Debug.Log ("random pair slot id:" + randomPairSlotID + "random slot type: " + optionIndexForRow);
		switch(randomPairSlotID)
		{
		case 0:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);

			if (optionIndexForRow == 0) {
				SetUpQuestionSlot (slotLeft1String, slotRight3String, leftSlotObjectArray [0], rightSlotObjectArray [2]);
			} else if (optionIndexForRow == 1) {
				SetUpQuestionSlot (slotLeft1String, slotLeft2String, leftSlotObjectArray [0], rightSlotObjectArray [1]);
			} else if (optionIndexForRow == 2) {
				SetUpQuestionSlot (slotRight2String, slotRight1String, leftSlotObjectArray [1], rightSlotObjectArray [0]);
			} else if (optionIndexForRow == 3) {
				SetUpQuestionSlot (slotLeft1String, slotLeft2String, leftSlotObjectArray [0], rightSlotObjectArray [1]);
			} else if (optionIndexForRow == 4) {
				SetUpQuestionSlot (slotLeft1String, slotRight3String, leftSlotObjectArray [0], rightSlotObjectArray [2]);
			} else if (optionIndexForRow == 5) {
				SetUpQuestionSlot (slotRight2String, slotRight1String, leftSlotObjectArray [1], rightSlotObjectArray [0]);
			} else if (optionIndexForRow == 6) {
				SetUpQuestionSlot (slotRight2String, slotRight3String, leftSlotObjectArray [1], rightSlotObjectArray [2]);
			}else if (optionIndexForRow == 7) {
				SetUpQuestionSlot (slotLeft3String, slotRight1String, leftSlotObjectArray [2], rightSlotObjectArray [0]);
			}else if (optionIndexForRow == 8) {
				SetUpQuestionSlot (slotLeft3String, slotLeft2String, leftSlotObjectArray [2], rightSlotObjectArray [1]);
			}
			break;
		case 1:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);

			if (optionIndexForRow == 0) {
				SetUpQuestionSlot (slotRight1String, slotLeft1String, leftSlotObjectArray [0], rightSlotObjectArray [0]);
			}else if (optionIndexForRow == 1) {
				SetUpQuestionSlot (slotLeft2String, slotRight2String, leftSlotObjectArray [1], rightSlotObjectArray [1]);
			}else if (optionIndexForRow == 2) {
				SetUpQuestionSlot (slotRight3String, slotLeft3String, leftSlotObjectArray [2], rightSlotObjectArray [2]);
			}else if (optionIndexForRow == 3) {
				SetUpQuestionSlot (slotRight1String, slotRight2String, leftSlotObjectArray [0], rightSlotObjectArray [1]);
			}else if (optionIndexForRow == 4) {
				SetUpQuestionSlot (slotRight1String, slotLeft3String, leftSlotObjectArray [0], rightSlotObjectArray [2]);
			}else if (optionIndexForRow == 5) {
				SetUpQuestionSlot (slotLeft2String, slotLeft1String, leftSlotObjectArray [1], rightSlotObjectArray [0]);
			}else if (optionIndexForRow == 6) {
				SetUpQuestionSlot (slotLeft2String, slotLeft3String, leftSlotObjectArray [1], rightSlotObjectArray [2]);
			}else if (optionIndexForRow == 7) {
				SetUpQuestionSlot (slotRight3String, slotLeft1String, leftSlotObjectArray [2], rightSlotObjectArray [0]);
			}else if (optionIndexForRow == 8) {
				SetUpQuestionSlot (slotRight3String, slotRight2String, leftSlotObjectArray [2], rightSlotObjectArray [1]);
			}
			break;
		case 2:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);

			if (optionIndexForRow == 0) {
				SetUpQuestionSlot (slotLeft1String, slotRight1String, leftSlotObjectArray [0], rightSlotObjectArray [0]);
			}else if (optionIndexForRow == 1) {
				SetUpQuestionSlot (slotRight2String, slotLeft2String, leftSlotObjectArray [1], rightSlotObjectArray [1]);
			}else if (optionIndexForRow == 2) {
				SetUpQuestionSlot (slotRight3String, slotLeft3String, leftSlotObjectArray [2], rightSlotObjectArray [2]);
			}else if (optionIndexForRow == 3) {
				SetUpQuestionSlot (slotLeft1String, slotLeft2String, leftSlotObjectArray [0], rightSlotObjectArray [1]);
			}else if (optionIndexForRow == 4) {
				SetUpQuestionSlot (slotLeft1String, slotLeft3String, leftSlotObjectArray [0], rightSlotObjectArray [2]);
			}else if (optionIndexForRow == 5) {
				SetUpQuestionSlot (slotRight2String, slotRight1String, leftSlotObjectArray [1], rightSlotObjectArray [0]);
			}else if (optionIndexForRow == 6) {
				SetUpQuestionSlot (slotRight2String, slotLeft3String, leftSlotObjectArray [1], rightSlotObjectArray [2]);
			}else if (optionIndexForRow == 7) {
				SetUpQuestionSlot (slotRight3String, slotRight1String, leftSlotObjectArray [2], rightSlotObjectArray [0]);
			}else if (optionIndexForRow == 8) {
				SetUpQuestionSlot (slotRight3String, slotLeft2String, leftSlotObjectArray [2], rightSlotObjectArray [1]);
			}
			break;
		case 3:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);

			if (optionIndexForRow == 0) {
				SetUpQuestionSlot (slotRight1String, slotLeft1String, leftSlotObjectArray [0], rightSlotObjectArray [0]);
			}else if (optionIndexForRow == 1) {
				SetUpQuestionSlot (slotLeft2String, slotRight2String, leftSlotObjectArray [1], rightSlotObjectArray [1]);
			}else if (optionIndexForRow == 2) {
				SetUpQuestionSlot (slotLeft3String, slotRight3String, leftSlotObjectArray [2], rightSlotObjectArray [2]);
			}else if (optionIndexForRow == 3) {
				SetUpQuestionSlot (slotRight1String, slotRight2String, leftSlotObjectArray [0], rightSlotObjectArray [1]);
			}else if (optionIndexForRow == 4) {
				SetUpQuestionSlot (slotRight1String, slotRight3String, leftSlotObjectArray [0], rightSlotObjectArray [2]);
			}else if (optionIndexForRow == 5) {
				SetUpQuestionSlot (slotLeft2String, slotLeft1String, leftSlotObjectArray [1], rightSlotObjectArray [0]);
			}else if (optionIndexForRow == 6) {
				SetUpQuestionSlot (slotLeft2String, slotRight3String, leftSlotObjectArray [1], rightSlotObjectArray [2]);
			}else if (optionIndexForRow == 7) {
				SetUpQuestionSlot (slotLeft3String, slotLeft1String, leftSlotObjectArray [2], rightSlotObjectArray [0]);
			}else if (optionIndexForRow == 8) {
				SetUpQuestionSlot (slotLeft3String, slotRight2String, leftSlotObjectArray [2], rightSlotObjectArray [1]);
			}
			break;
		case 4:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);

			if (optionIndexForRow == 0) {
				SetUpQuestionSlot (slotLeft1String, slotRight1String, leftSlotObjectArray [0], rightSlotObjectArray [0]);
			}else if (optionIndexForRow == 1) {
				SetUpQuestionSlot (slotLeft2String, slotRight2String, leftSlotObjectArray [1], rightSlotObjectArray [1]);
			}else if (optionIndexForRow == 2) {
				SetUpQuestionSlot (slotRight3String, slotLeft3String, leftSlotObjectArray [2], rightSlotObjectArray [2]);
			}else if (optionIndexForRow == 3) {
				SetUpQuestionSlot (slotLeft1String, slotRight2String, leftSlotObjectArray [0], rightSlotObjectArray [1]);
			}else if (optionIndexForRow == 4) {
				SetUpQuestionSlot (slotLeft1String, slotLeft3String, leftSlotObjectArray [0], rightSlotObjectArray [2]);
			}else if (optionIndexForRow == 5) {
				SetUpQuestionSlot (slotLeft2String, slotRight1String, leftSlotObjectArray [1], rightSlotObjectArray [0]);
			}else if (optionIndexForRow == 6) {
				SetUpQuestionSlot (slotLeft2String, slotLeft3String, leftSlotObjectArray [1], rightSlotObjectArray [2]);
			}else if (optionIndexForRow == 7) {
				SetUpQuestionSlot (slotRight3String, slotRight1String,leftSlotObjectArray [2], rightSlotObjectArray [0]);
			}else if (optionIndexForRow == 8) {
				SetUpQuestionSlot (slotRight3String, slotRight2String, leftSlotObjectArray [2], rightSlotObjectArray [1]);
			}
			break;
		case 5:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);

			if (optionIndexForRow == 0) {
				SetUpQuestionSlot (slotRight1String, slotLeft1String, leftSlotObjectArray [0], rightSlotObjectArray [0]);
			}else if (optionIndexForRow == 1) {
				SetUpQuestionSlot (slotRight2String, slotLeft2String, leftSlotObjectArray [1], rightSlotObjectArray [1]);
			}else if (optionIndexForRow == 2) {
				SetUpQuestionSlot (slotLeft3String, slotRight3String, leftSlotObjectArray [2], rightSlotObjectArray [2]);
			}else if (optionIndexForRow == 3) {
				SetUpQuestionSlot (slotRight1String, slotLeft2String,leftSlotObjectArray [0], rightSlotObjectArray [1]);
			}else if (optionIndexForRow == 4) {
				SetUpQuestionSlot (slotRight1String, slotRight3String, leftSlotObjectArray [0], rightSlotObjectArray [2]);
			}else if (optionIndexForRow == 5) {
				SetUpQuestionSlot (slotRight2String, slotLeft1String, leftSlotObjectArray [1], rightSlotObjectArray [0]);
			}else if (optionIndexForRow == 6) {
				SetUpQuestionSlot (slotRight2String, slotRight3String, leftSlotObjectArray [1], rightSlotObjectArray [2]);
			}else if (optionIndexForRow == 7) {
				SetUpQuestionSlot (slotLeft3String, slotLeft1String,leftSlotObjectArray [2], rightSlotObjectArray [0]);
			}else if (optionIndexForRow == 8) {
				SetUpQuestionSlot (slotLeft3String, slotLeft2String, leftSlotObjectArray [2], rightSlotObjectArray [1]);
			}
			break;
		default:
			Debug.Log ("error in set up difficulty 5");
			break;
		}

		//to set up option 3 ~ 6
		RandomizeOptionValueAndSpriteType(2, 30);
	}

	//other functions
	private void RandomizeOptionArrangement()
	{
		// Builds a random permutation of 0 to 5 by rejection: draw 0 to 5, keep the draw only if
		// it is not already stored. Each position is first set to -1 because a draw is never
		// negative, so unfilled positions can never match a draw.
		Debug.Log ("randomize options arrangement");
		randomArrangementArray = new int[6];
		for(int i = 0; i<randomArrangementArray.Length;i++)
		{
			randomArrangementArray [i] = -1;
		}

		// randomIndex counts kept draws. E.g. draws 4, 1, 4, 0 keep 4, 1, 0 and skip the repeated
		// 4. The loop ends after six distinct values; about fifteen draws are needed on average.
		int randomIndex = 0;
		bool isFICThatIndex = false;

		do 
		{
			isFICThatIndex = false;
			int random1 = UnityEngine.Random.Range (0, 6);

			for (int k = 0; k < randomArrangementArray.Length; k++) 
			{
				if (random1 == randomArrangementArray [k]) 
				{
					isFICThatIndex = true;
					break;
				}
			}

			if (!isFICThatIndex) {
				randomArrangementArray [randomIndex] = random1;
				randomIndex++;
			}
		} while(randomIndex < 6);
	}


	private void RandomizeOptionValueAndSpriteType(int in_min, int in_max)
	{
		Debug.Log ("randomize 4 other options");
		// Starts at 2 because options 0 and 1 already hold the correct answers from
		// SetUpQuestionSlot. Each distractor takes the next entry of the permutation, so it lands
		// on a free position.
		for(int i = 2; i < optionObjectArray.Length;i++)
		{
			// in_max is exclusive, so (2, 20) gives 2 to 19. The coin flip is 0 or 1, so one of
			// the two branches always fills randomOption.
			int random1 = UnityEngine.Random.Range (in_min, in_max);
			int randomSpriteType = UnityEngine.Random.Range (0, 2);
			string randomOption = string.Empty;

			if (randomSpriteType == 0)
			{
				Debug.Log ("random answer for left: " + random1);
				randomOption = random1.ToString () + measurementType1;
			} else if(randomSpriteType == 1)
			{
				// Right-unit distractors are scaled by the ratio so they resemble real
				// conversions. E.g. lb to oz has ratio 16, and a base of 5 becomes "80oz"; a
				// left-unit draw of 5 would be "5lb".
				random1 = random1 * measurementRatio;
				Debug.Log ("random answer for right: " + random1 +", measurementRatio: " + measurementRatio);
				randomOption = random1.ToString () + measurementType2;
			}

			optionObjectArray[i].GetComponent<P44_OptionScript>().SetUpOptionObject237 (randomOption, optionPositionObjectArray [randomArrangementArray [i]]);
		}
	}

	private void SetUpQuestionSlot(string in_slot1OptionString, string in_slot2OptionString, GameObject in_slot1Object, GameObject in_slot2Object)
	{

		// Each slot is told the exact string it expects; PutOptionInSlotAndCheckIsCorrect later
		// compares drops against what this stores.
		in_slot1Object.GetComponent<P44_QuestionSlotScript> ().SetUpOptionSlot237 (in_slot1OptionString);
		in_slot2Object.GetComponent<P44_QuestionSlotScript> ().SetUpOptionSlot237 (in_slot2OptionString);

		//set up option
		optionObjectArray[0].GetComponent<P44_OptionScript>().SetUpOptionObject237 (in_slot1OptionString, optionPositionObjectArray[randomArrangementArray[0]]);
		optionObjectArray[1].GetComponent<P44_OptionScript>().SetUpOptionObject237 (in_slot2OptionString, optionPositionObjectArray[randomArrangementArray[1]]);
		// Remembered for the move-in coroutine, which turns these slots' colliders on, and for
		// OnAnswerSubmitted, which reads their results.
		slot1Object = in_slot1Object;
		slot2Object = in_slot2Object;
	}

	private void SetUpDummyQuestion()
	{
		// useDummyData must be set before GetCurrentQuestion runs, because it decides which list
		// is read.
		useDummyData = true;
		currentQuestionClass = GetCurrentQuestion ();
		SetUpQuestionDetail ();
	}

	private void SetUpRealQuestion()
	{
		// Turns dummy data off so scored questions come from the server response.
		useDummyData = false;
		currentQuestionClass = GetCurrentQuestion ();
		SetUpQuestionDetail ();
	}

	private void SetUpQuestionDetail()
	{
		// Fills the shared strings, units and ratio, draws the rule, then lets the difficulty
		// method build the cells, slots and options from those fields.
		Debug.Log ("question: " + currentQuestionClass.question);
		questionString = currentQuestionClass.question;
		optionStringRow1 = currentQuestionClass.answer_option_1;
		optionStringRow2 = currentQuestionClass.answer_option_2;
		optionStringRow3 = currentQuestionClass.answer_option_3;


		// Each string needs an '=' or index [1] is out of range; "3ft=36in" splits into "3ft" and
		// "36in".
		string[] questionStringArray = questionString.Split ('=');
		string[] optionStringRow1Array = optionStringRow1.Split ('=');
		string[] optionStringRow2Array = optionStringRow2.Split ('=');
		string[] optionStringRow3Array = optionStringRow3.Split ('=');

		questionLeftString = questionStringArray[0];
		questionRightString = questionStringArray [1];

		slotLeft1String = optionStringRow1Array[0];
		slotLeft2String = optionStringRow2Array [0];
		slotLeft3String = optionStringRow3Array [0];

		slotRight1String = optionStringRow1Array [1];
		slotRight2String = optionStringRow2Array [1];
		slotRight3String = optionStringRow3Array [1];

		//determine type of measurement type
		measurementType1 = ReturnMeasurementType (questionLeftString);
		measurementType2 = ReturnMeasurementType (questionRightString);

		// E.g. the rule "1ft=12in" yields "ft" and "in", and the ratio becomes 12.
		measurementRatio = ReturnedMeasurementRatio (measurementType1, measurementType2);

		Debug.Log("measurement type 1: " + measurementType1 + ", type 2: " + measurementType2+ ", ratio: " + measurementRatio);

		// The rule halves are drawn on the two fixed question objects and given their slot sprite.
		questionObject1.GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject237(questionLeftString);
		questionObject2.GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject237(questionRightString);
		questionObject1.GetComponent<P44_QuestionSlotScript>().SetUpSlotSprite237();
		questionObject2.GetComponent<P44_QuestionSlotScript>().SetUpSlotSprite237();

		Debug.Log("Set up question and slots: " + questionLeftString +", "+ questionRightString + ", "+ optionStringRow2Array.Length + ", "+optionStringRow3Array.Length);

		// Difficulty is matched as a string; any value other than "1" to "5" leaves the cells,
		// slots and options unset for this question.
		switch(currentQuestionClass.difficulty)
		{
		case "1":
			SetUpDifficulty1();
			break;
		case "2":
			SetUpDifficulty2 ();
			break;
		case "3":
			SetUpDifficulty3 ();
			break;
		case "4":
			SetUpDifficulty4 ();
			break;
		case "5":
			SetUpDifficulty5 ();
			break;
		}
	}

	private string ReturnMeasurementType(string in_optionString)
	{
		// Every check runs and a later match overwrites an earlier one, so longer units that
		// contain shorter ones are listed after them. E.g. "1min" matches "m", then "in", then
		// "min", ending as "min"; "1gal" goes "l", "g", then "gal"; "1kg" goes "g" then "kg". A
		// string with none of these units returns an empty string.
		string measurementType = string.Empty;
		if (in_optionString.Contains ("m")) {
			measurementType = "m";
		}
		if (in_optionString.Contains ("l")) {
			measurementType = "l";
		}
		if (in_optionString.Contains ("ℓ")) {
			measurementType = "ℓ";
		}
		if (in_optionString.Contains ("q")) {
			measurementType = "q";
		}
		if (in_optionString.Contains ("g")) {
			measurementType = "g";
		}
		if (in_optionString.Contains ("yd")) {
			measurementType = "yd";
		}
		if (in_optionString.Contains ("ft")) {
			measurementType = "ft";
		}
		if (in_optionString.Contains ("in")) {
			measurementType = "in";
		}
		if (in_optionString.Contains ("cm")) {
			measurementType = "cm";
		}
		if (in_optionString.Contains ("km")) {
			measurementType = "km";
		}
		if (in_optionString.Contains ("ml")) {
			measurementType = "ml";
		}
		if (in_optionString.Contains ("mℓ")) {
			measurementType = "mℓ";
		}
		if (in_optionString.Contains ("pt")) {
			measurementType = "pt";
		}
		if (in_optionString.Contains ("gal")) {
			measurementType = "gal";
		}
		if (in_optionString.Contains ("kg")) {
			measurementType = "kg";
		}
		if (in_optionString.Contains ("lb")) {
			measurementType = "lb";
		}
		if (in_optionString.Contains ("oz")) {
			measurementType = "oz";
		}
		if (in_optionString.Contains ("hr")) {
			measurementType = "hr";
		}
		if (in_optionString.Contains ("min")) {
			measurementType = "min";
		}
		if (in_optionString.Contains ("sec")) {
			measurementType = "sec";
		} 
		else
		{
			Debug.Log ("error!! Undefined measurement type!!");
		}

		return measurementType;
	}

	private int ReturnedMeasurementRatio(string in_leftMeasurement, string in_rightMeasurement)
	{
		// The table only knows pairs with the larger unit on the left, as in "lb" and "oz" giving
		// 16. Reversed or unknown pairs leave the ratio at 0, which turns every right-unit
		// distractor into "0" plus the unit.
		int ratio = 0;
		if (in_leftMeasurement == "ft" && in_rightMeasurement == "in") {
			ratio = 12;
		} 
		else if (in_leftMeasurement == "yd" && in_rightMeasurement == "ft") {
			ratio = 3;
		}
		else if (in_leftMeasurement == "km" && in_rightMeasurement == "m") {
			ratio = 1000;
		}
		else if (in_leftMeasurement == "m" && in_rightMeasurement == "cm") {
			ratio = 100;
		}
		else if (in_leftMeasurement == "l" && in_rightMeasurement == "ml") {
			ratio = 1000;
		}
		else if (in_leftMeasurement == "ℓ" && in_rightMeasurement == "mℓ") {
			ratio = 1000;
		}
		else if (in_leftMeasurement == "q" && in_rightMeasurement == "pt") {
			ratio = 2;
		}
		else if (in_leftMeasurement == "gal" && in_rightMeasurement == "q") {
			ratio = 4;
		}
		else if (in_leftMeasurement == "kg" && in_rightMeasurement == "g") {
			ratio = 1000;
		}
		else if (in_leftMeasurement == "lb" && in_rightMeasurement == "oz") {
			ratio = 16;
		}
		else if (in_leftMeasurement == "hr" && in_rightMeasurement == "min") {
			ratio = 60;
		}
		else if (in_leftMeasurement == "min" && in_rightMeasurement == "sec") {
			ratio = 60;
		}
		else
		{
			Debug.Log ("error!! Undefined measurement type!!");
		}

		return ratio;
	}

	private void PutOptionsOnScreen()
	{
		// Called last in the move-in coroutine, after the option area has settled at y -780.
		for(int i = 0; i < optionObjectArray.Length;i++)
		{
			optionObjectArray[i].GetComponent<P44_OptionScript>().PutOptionInScreen();
		}
	}

	private void SetUpSpriteSize(GameObject in_spriteObject, int in_width, int in_height)
	{
		// Sets the UI2DSprite's width and height directly from the given integers.
		in_spriteObject.GetComponent<UI2DSprite> ().width = in_width;
		in_spriteObject.GetComponent<UI2DSprite> ().height = in_height;
	}

	private void SetQuestionObjectsTopOfMachine()
	{
		// Every row is placed at the row-one x of its column and y 800, above the visible machine.
		for(int i = 0; i < leftSlotObjectArray.Length;i++)
		{
			leftSlotObjectArray [i].transform.localPosition = new Vector3 (initialQuestionObjectLeft1Position.x, 800, 0); 
			rightSlotObjectArray [i].transform.localPosition = new Vector3 (initialQuestionObjectRight1Position.x, 800, 0); 
		} 
	}

	private void ResetObjectsBeforeQuestion()
	{
		// Per-question reset. The new permutation is drawn here, so it has to run before the setup
		// methods index into randomArrangementArray.
		userAnswerString = string.Empty;
		RandomizeOptionArrangement ();

		// Option area goes back to its hidden y of -1300, and the glow is made white and fully
		// transparent.
		optionObjectPositionArea.transform.localPosition = new Vector3 (0, -1300, 0);
		lightGlow.GetComponent<UI2DSprite>().color = Color.white;
		lightGlow.GetComponent<UI2DSprite> ().alpha = 0.0f;

		for(int i = 0; i < leftSlotObjectArray.Length;i++)
		{
			// All cells are parked at y 800 using row one's x; the move-in tween brings each back
			// to its own stored position. ResetData clears what the previous question left on each
			// cell.
			leftSlotObjectArray [i].transform.localPosition = new Vector3 (initialQuestionObjectLeft1Position.x, 800, 0); 
			leftSlotObjectArray [i].GetComponent<P44_QuestionSlotScript>().ResetData();
			rightSlotObjectArray [i].transform.localPosition = new Vector3 (initialQuestionObjectRight1Position.x, 800, 0);
			rightSlotObjectArray [i].GetComponent<P44_QuestionSlotScript>().ResetData();
		}

		for(int i = 0; i < lightIndicatorObjectArray.Length; i++)
		{
			// Indicator lights return to white after the previous answer coloured them.
			lightIndicatorObjectArray [i].GetComponent<UI2DSprite> ().color = Color.white;
		}

		//put all dolls out of screen
		for(int i = 0; i < dollObjectArray.Length;i++)
		{
			// Dolls from the previous result leave the screen before the next question starts.
			dollScriptArray [i].PutDollOutScreen ();
		}

		// The cover is restored to full size and shown so the intro coroutine can shrink it again.
		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive (true);
	}

	private void ResetQuestion()
	{
		// Clears only the combined answer text.
		userAnswerString = string.Empty;
	}

	private void ResetQuestionForTutorial()
	{
		userAnswerString = string.Empty;
		OnOffButtons (true);
	}

	private void OnOffButtons(bool in_isOn)
	{
		if (in_isOn)
		{
			// Showing the button also resets its colour to white.
			submitButtonObject.SetActive (true);
			submitButtonObject.GetComponent<UI2DSprite> ().color = Color.white;
		} else if(!in_isOn)
		{
			submitButtonObject.SetActive (false);
		}
	}

	private void OffAllInteractiveTutorialObjects()
	{
		//turn off tutorial objects
		tutorialMainParent.SetActive (false);
		// Hides the tap area, every step panel and every highlight along with the parent, so later
		// re-entry starts from a clean tutorial state.
		tapAnywhereContainer.SetActive (false);

		foreach(GameObject tutorialStepObject in tutorialStepObjectList)
		{
			tutorialStepObject.SetActive (false);
		}

		foreach(GameObject highlightObject in tutorialHighlightList)
		{
			highlightObject.SetActive(false);
		}
	}
	#endregion

	#region Coroutines
	private IEnumerator StartQuestionObjectsMoveInScreenAnimation()
	{
		// Rows are dropped in with staggered starts and shrinking durations so they land together.
		// Row 1 runs from 0 to 1.0 s, row 2 from 0.3 to 1.0 s, row 3 from 0.6 to 1.0 s.
		sfxAudioSource.PlayOneShot (machineShakeAudio);

		leftRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = true;
		rightRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = true;

		//animation of putting slot and option objects in screen
		//first row
		TweenPosition.Begin (leftSlotObjectArray [0], 1.0f, (initialQuestionObjectLeft1Position));
		TweenPosition.Begin (rightSlotObjectArray [0], 1.0f, initialQuestionObjectRight1Position);

		yield return new WaitForSeconds(0.3f);

		//second row
		TweenPosition.Begin (leftSlotObjectArray [1], 0.7f, initialQuestionObjectLeft2Position);
		TweenPosition.Begin (rightSlotObjectArray [1], 0.7f, initialQuestionObjectRight2Position);

		yield return new WaitForSeconds(0.3f);

		//third row
		TweenPosition.Begin (leftSlotObjectArray [2], 0.4f, initialQuestionObjectLeft3Position);
		TweenPosition.Begin (rightSlotObjectArray [2], 0.4f, initialQuestionObjectRight3Position);

		yield return new WaitForSeconds(0.4f);

		//turn off moving belt animation
		leftRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = false;
		// At 1.0 s all rows are in place, so the belts stop and the two blank slots start taking
		// drops. slot1Object and slot2Object must already be set by SetUpQuestionSlot.
		rightRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = false;

		//activate slot collider
		slot1Object.GetComponent<P44_QuestionSlotScript>().OnOffCollider(true);
		slot2Object.GetComponent<P44_QuestionSlotScript>().OnOffCollider(true);

		//animation of putting option objects to screen
		TweenPosition.Begin (optionObjectPositionArea, 0.3f, new Vector3(0, -760, 0));
		// Options rise from -1300 to -760, then settle back to -780. The whole coroutine takes
		// about 1.6 s before PutOptionsOnScreen runs.
		yield return new WaitForSeconds(0.3f);
		TweenPosition.Begin (optionObjectPositionArea, 0.1f, new Vector3(0, -780, 0));
		yield return new WaitForSeconds(0.3f);

		PutOptionsOnScreen ();
	}

	private IEnumerator StartQuestionObjectsOutOfScreenAnimation()
	{
		// Reverse of the move-in. After a short wait the option area drops back to -1300, then all
		// rows slide to y -70 together.
		yield return new WaitForSeconds(0.3f);
		sfxAudioSource.PlayOneShot (machineShakeAudio);

		//option object spit out from machine
		TweenPosition.Begin (optionObjectPositionArea, 0.3f, new Vector3(0, -1300, 0));

		yield return new WaitForSeconds(0.3f);
		leftRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = true;
		rightRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = true;

		// All three rows start at once with durations 0.4, 0.7 and 1.0 s, so they arrive one after
		// another; the 1.0 s wait covers the slowest row before the belts stop.
		TweenPosition.Begin (leftSlotObjectArray [0], 0.4f, new Vector3 (initialQuestionObjectLeft1Position.x, -70, 0)); 
		TweenPosition.Begin (rightSlotObjectArray [0], 0.4f, new Vector3 (initialQuestionObjectRight1Position.x, -70, 0)); 

		TweenPosition.Begin (leftSlotObjectArray [1], 0.7f, new Vector3 (initialQuestionObjectLeft2Position.x, -70, 0)); 
		TweenPosition.Begin (rightSlotObjectArray [1], 0.7f, new Vector3 (initialQuestionObjectRight2Position.x, -70, 0)); 

		TweenPosition.Begin (leftSlotObjectArray [2], 1.0f, new Vector3 (initialQuestionObjectLeft3Position.x, -70, 0)); 
		TweenPosition.Begin (rightSlotObjectArray [2], 1.0f, new Vector3 (initialQuestionObjectRight3Position.x, -70, 0)); 

		yield return new WaitForSeconds(1.0f);
		leftRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = false;
		rightRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = false;
	}

	private IEnumerator StartBottomBeltMoving(bool in_isCorrect)
	{
		// Belt direction encodes the result: +90 degrees for a correct answer, -90 for a wrong
		// one; the belts run for two seconds.
		Quaternion beltAngle = Quaternion.Euler (0, 0, 90);
		if(!in_isCorrect)
		{
			beltAngle = Quaternion.Euler(0, 0, -90);
		}

		bottomRowBeltObject1.transform.localRotation = beltAngle;
		bottomRowBeltObject2.transform.localRotation = beltAngle;
		bottomRowBeltObject3.transform.localRotation = beltAngle;

		bottomRowBeltObject1.GetComponent<UI2DSpriteAnimation> ().enabled = true;
		bottomRowBeltObject2.GetComponent<UI2DSpriteAnimation> ().enabled = true;
		bottomRowBeltObject3.GetComponent<UI2DSpriteAnimation> ().enabled = true;

		yield return new WaitForSeconds (2.0f);

		bottomRowBeltObject1.GetComponent<UI2DSpriteAnimation> ().enabled = false;
		bottomRowBeltObject2.GetComponent<UI2DSpriteAnimation> ().enabled = false;
		bottomRowBeltObject3.GetComponent<UI2DSpriteAnimation> ().enabled = false;
	}

    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
		// Tutorial intro. It reveals the scene, runs the move-in, then shows tutorial step 0 and
		// the submit button.
		Debug.Log ("run animation of initializing tutorial question");

		yield return new WaitForSeconds(0.2f);


		//show black cover then question object will appear into screen again
	    TweenScale.Begin (blackCoverSpriteObject, 0.3f, new Vector3 (0, 0, 0));
	    
	    // The cover shrink takes 0.3 s, and the extra 0.2 s lets it finish before the cells start
	    // moving.
	    yield return new WaitForSeconds (0.5f);

	    StartCoroutine (StartQuestionObjectsMoveInScreenAnimation ());

		// The 2.0 s wait outlasts the roughly 1.6 s move-in, so the panels and button appear only
		// after the options are in place.
		yield return new WaitForSeconds(2.0f);

		tutorialMainParent.SetActive (true);

	    //show interactive tutorial information
		tutorialStepObjectList [0].SetActive (true);
		// Restores the instruction text, which a wrong tutorial answer replaces with feedback.
		tutorial1Label.text = GameSetting.GetLocalizedString (tutorialText1);

		foreach(GameObject highlightObject in tutorialHighlightList)
		{
			highlightObject.SetActive(true);
		}

	    OnOffButtons (true);
    }

	private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
	{
		Debug.Log ("run animation of submitting answer during tutorial");

		// Correct: step 0 gives way to step 1, which holds the continue text. Wrong: feedback is
		// shown and the tutorial question is rebuilt.
		if(isCorrect)
		{
			yield return new WaitForSeconds(1.0f);
			//show next step of tutorial

		    tutorialStepObjectList [0].SetActive (false);
		    // Step 1 stays on screen until OnClickContinueGameButton hides the tutorial and starts
		    // the scored game.
		    tutorialStepObjectList [1].SetActive (true);


			GetSoundManager ().PlaySoundEffect (winningSoundClip, 1.0f);

			yield return new WaitForSeconds(0.1f);
		}
		else
		{
			// The feedback text stays up for one second before the rebuild starts.
			tutorial1Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
			GetSoundManager ().PlaySoundEffect (losingSoundClip, 1.0f);

			yield return new WaitForSeconds(1.0f);
			//set up the question again
			InitializeQuestion ();

			// InitializeQuestion only starts the intro coroutine and returns at once, so this wait
			// times the text swap while the new layout animates in. The intro also rewrites the
			// same label once it finishes.
			yield return new WaitForSeconds (1.0f);

			tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
		}
	}

    private IEnumerator RunAnimationOfInitializingQuestion()
    {
		Debug.Log ("run animation of initializing question");
		// Scored intro: the same reveal and move-in as the tutorial, without any tutorial panels.
		yield return new WaitForSeconds(0.2f);

        //show black cover then question object will appear into screen again
        TweenScale.Begin (blackCoverSpriteObject, 0.3f, new Vector3 (0, 0, 0));
        
        yield return new WaitForSeconds (0.5f);

        StartCoroutine (StartQuestionObjectsMoveInScreenAnimation ());

        // Two seconds covers the roughly 1.6 s move-in, so the submit button appears only once the
        // options can be dragged.
        yield return new WaitForSeconds(2.0f);

        OnOffButtons (true);
    }
		

	private IEnumerator RunAnimationOfSubmittingAnswer()
	{
		// Scored result sequence: clear the machine, open the doors, show a random doll, play the
		// correct or wrong animation, record the answer and score, then end the game or move to
		// the next question.
		Debug.Log ("run animation of submitting answer: " + userAnswerString);

		// The answer record is filled step by step: correct here in the branches, then question id
		// and answer text near the end.
		JsonAnswer userAnswer = new JsonAnswer ();

		//put all option objects and slot objects out of screen
		StartCoroutine(StartQuestionObjectsOutOfScreenAnimation());
		// The machine's bottom part shakes through its TweenPosition for 1.5 s, then the tween is
		// stopped and the part is snapped back to y -230.
		machineBottomPartObject.GetComponent<TweenPosition> ().enabled = true;
		yield return new WaitForSeconds(1.5f);

		machineBottomPartObject.GetComponent<TweenPosition> ().enabled = false;
		machineBottomPartObject.transform.localPosition = new Vector3 (0, -230, 0);

		yield return new WaitForSeconds(0.5f);
		sfxAudioSource.PlayOneShot (doorOpenAudio);
		// Doors open by scaling their x to zero over 0.2 s; they are scaled back to one at the end
		// of the sequence.
		TweenScale.Begin (leftDoorObject, 0.2f, new Vector3 (0, 1, 1));
		TweenScale.Begin (rightDoorObject, 0.2f, new Vector3 (0, 1, 1));

		//random doll id
		int randomDollID = UnityEngine.Random.Range(0, 5);

		// Random.Range with ints gives 0 to 4, one index into the five cached doll scripts.
		yield return new WaitForSeconds(0.5f);
		if(isCorrect)
		{
			Debug.Log ("correct~~");
			//put doll out of machine
			dollScriptArray[randomDollID].SetUpCorrectDoll();
			// Correct path: the doll appears, the glow fades in, and the doll turns white, then
			// spins under a green glow before running out on belts turned the correct way.
			dollScriptArray[randomDollID].PutCorrectDollInScreen();
			yield return new WaitForSeconds(1.0f);
			lightGlow.SetActive(true);
			TweenAlpha.Begin(lightGlow, 0.5f, 0.5f, 0.0f);

			//turn doll to white
			dollScriptArray[randomDollID].GetComponent<P44_DollScript>().TurnCorrectDollToWhite();
			yield return new WaitForSeconds(0.5f);

			//green light flashes
			TweenColor.Begin(lightGlow, 1.0f, new Color(120.0f/255.0f, 1, 55.0f/255.0f, 0.7f));

			//doll spins
			dollScriptArray [randomDollID].ActivateCorrectToyAnimation ();

			// The 3.5 s wait gives the spin time to play before the doll leaves.
			yield return new WaitForSeconds(3.5f);

			StartCoroutine (StartBottomBeltMoving (true));

			//doll runs out of machine
			dollScriptArray[randomDollID].MoveDollOutScreen(true);

			GetSoundManager ().PlaySoundEffect (winningSoundClip, 1.0f);
			ShowCorrect();

			yield return new WaitForSeconds(1.5f);

			// Progress and correct count are updated only after the doll has left, so the bar
			// changes at the end of the animation.
			UpdateCurrentQuestionInProgressBar (true, string.Empty, string.Empty);

			// The count feeds the score below, so it must rise before SetUserScore.
			IncreaseUserCorrectCount ();

			userAnswer.correct = "1";
		}
		else
		{
			Debug.Log ("wrong!!");
			//put doll out of machine
			dollScriptArray[randomDollID].SetUpWrongDoll();
			// Wrong path: the same doll steps, but with a red glow, belts turned the other way,
			// the losing sound and no correct-count increase.
			dollScriptArray[randomDollID].PutWrongDollInScreen();
			yield return new WaitForSeconds(1.0f);
			lightGlow.SetActive(true);
			TweenAlpha.Begin(lightGlow, 0.5f, 0.5f, 0.0f);
			dollScriptArray[randomDollID].TurnWrongDollToWhite();
			yield return new WaitForSeconds(0.5f);

			//red light flashes
			TweenColor.Begin(lightGlow, 1.0f, new Color(220.0f/255.0f, 55.0f/255.0f, 55.0f/255.0f, 0.7f));
			yield return new WaitForSeconds(1.5f);

			StartCoroutine (StartBottomBeltMoving (false));

			//doll crashes out of machine
			dollScriptArray[randomDollID].MoveDollOutScreen(false);

			GetSoundManager ().PlaySoundEffect (losingSoundClip, 1.0f);
			ShowWrong();

			yield return new WaitForSeconds(1.5f);

			// The wrong result is recorded with correct "0".
			UpdateCurrentQuestionInProgressBar (false, string.Empty, string.Empty);

			userAnswer.correct = "0";
		}

		// Doors close and the glow is hidden before the cover returns over the scene.
		sfxAudioSource.PlayOneShot (doorOpenAudio);
		TweenScale.Begin (leftDoorObject, 0.2f, Vector3.one);
		TweenScale.Begin (rightDoorObject, 0.2f, Vector3.one);
		lightGlow.SetActive(false);

		yield return new WaitForSeconds(0.5f);

		//show black cover again; then go to new question
		blackCoverSpriteObject.SetActive (true);
		// The cover grows back to full size over 0.5 s, hiding the old layout before the next
		// question is built.
		TweenScale.Begin (blackCoverSpriteObject, 0.5f, new Vector3 (1, 1, 1));

		//add user answer into the list
		userAnswer.question_id = currentQuestionClass.id;
		// The record carries the question id and the "first, second" answer text built in
		// OnAnswerSubmitted.
		userAnswer.answer = userAnswerString;
		AddUserAnswerIntoList (userAnswer);

		// Score is the correct count times 1000, e.g. four correct answers give "4000"; it is set
		// before any reset below.
		SetUserScore ((GetUserCorrectCount () * 1000).ToString());

		yield return new WaitForSeconds(1.0f);

		//a wrong answer ends an accuracy game
		if(!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
		{
			// In an accuracy game a wrong answer clears the correct count and ends the game; every
			// other case moves on with NextQuestion.
			ResetUserCorrectCount();
			EndGame();
		}
		else
		{
			NextQuestion();
		}	
	}

	private IEnumerator RunAnimationOfShowingNextQuestion()
	{
		// Yields one frame and does nothing else.
		yield return null;
	}
	#endregion


	public void GoToNextTutorialStep() 
	{
		Debug.Log ("go to next tutorial step");
	}

	#region JSON result classes
	public class JsonResponse_P237 : JsonResponse
	{
	    /// <summary>
	    /// Payload under the response's data key.
	    /// </summary>
	    public ResponseData_P237 data { get; set; }
	}

	public class ResponseData_P237 : ResponseData
	{
	    /// <summary>
	    /// Questions in server order; GetCurrentQuestion indexes this list with the base question
	    /// index.
	    /// </summary>
	    public List<ResponseQuestion_P237> questions { get; set; }
	}

	public class ResponseQuestion_P237 : ResponseQuestion
	{
		/// <summary>
		/// Each answer option is a "left=right" string like the question itself, e.g. "3ft=36in";
		/// SetUpQuestionDetail splits it into one row of cells.
		/// </summary>
		public string answer_option_1 { get; set; }
		
		public string answer_option_2 { get; set; }
		
		public string answer_option_3 { get; set; }
	}
	#endregion
}
