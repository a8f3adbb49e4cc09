using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class P44_GameManager_231: MonoBehaviour {
	//	Public User => other condition contrl
	public bool isGaming = false;
	public bool isOffGame = false;
	public bool isEndGame = false;
	/// <summary>
	/// Read only at the end of StartFeedbackAnimation, where the ACCURACY value decides whether a
	/// wrong answer ends the round.
	/// </summary>
	public GameSetting.GameTypeID gameTypeID;

	/// <summary>
	/// Counts questions with both slots right; StartFeedbackAnimation raises it and shows it times
	/// 1000 as the score label, and StartCalculateResult passes it to the scoring call.
	/// </summary>
	public int userCorrectCount=0;
	/// <summary>
	/// Set from the status difficulty in the server reply and handed to GameSetting.SetPlanetDiff
	/// under planetID.
	/// </summary>
	private string playerCurrentDifficulty;
	/// <summary>
	/// Sent with the question request; the result post and the score calculation use the planet id
	/// from the reply instead of this string.
	/// </summary>
	private string planetID ="231";
	private string gameTitle = "Toy Factory";
	/// <summary>
	/// Handed unchanged to the result page together with the rank returned by the score
	/// calculation.
	/// </summary>
	private string[] rankNameArr={"Beginner", "Rookie", "Captain", "Ranger", "Champion"};
	private int rank=0;

	//	Question data
	public int currentQuestionIndex;
	/// <summary>
	/// Holds a difficulty as a string: SetUpRealQuestion fills it from question entry 0 to pick a
	/// layout, and StartCalculateResult overwrites it with the status difficulty before scoring.
	/// </summary>
	private string diff = string.Empty;

	//	Answer Options data
	public AnswerP231 userAnswer = new AnswerP231();
	/// <summary>
	/// Gains one AnswerP231 per finished question in StartFeedbackAnimation and is posted whole as
	/// the answers list of the result.
	/// </summary>
	public List<AnswerP231> userAnswerArray =new List<AnswerP231> ();

	//	Time Bonus
	private float timeBonus=240f;

	//	Gameobjects
	public GameObject gamePanel;
	public GameObject loadingPanel;
	public GameObject resultPanel;
	public GameObject generalUIPanel;
	public GameObject pauseGamePanel;
	public GameObject progressBarPanel;
	public GameObject feedbackPanel;
	public GameObject storyCardPanel;
	public GameObject tutorialConfirmationPanel;

	//	Story panel
	public GameObject storyLabelObject;
	/// <summary>
	/// A single string, passed through GameSetting.GetLocalizedString when the story panel opens.
	/// </summary>
	private string storyTextArray ="We are making dolls for children.";

	//	Tutorial panel
	private string tutorialText1 ="Read the question, then drag the answers to the correct places.";
	/// <summary>
	/// Both feedback strings are shown by StartTutorialFeedbackAnimation; the wrong-answer text
	/// gives way to tutorialText1 again two seconds after it appears.
	/// </summary>
	private string tutorialWrongFeedbackString ="That's not right. Try again.";
	private string tutorialCorrectFeedbackString ="Well done, good luck to you in the upcoming challenges.";
	/// <summary>
	/// Routes the submit button: true sends it to CheckTutorialAnswer, false to CheckAnswer, which
	/// is the only path that records and scores an answer.
	/// </summary>
	public bool isInteractiveTutorial = false;
	public TutorialObjectsManagerScript tutorialObjectsScript;
	public GameObject userScoreLabelObject, worldScoreLabelObject;

	//	Complete Objects
	public GameObject[] leftSlotObjectArray= new GameObject[3];
	/// <summary>
	/// The left and right arrays are the two columns of tiles, with index 0 to 2 as the rows; every
	/// element needs a P44_QuestionSlotScript, and Start caches their positions.
	/// </summary>
	public GameObject[] rightSlotObjectArray= new GameObject[3];
	/// <summary>
	/// Six draggable tiles: elements 0 and 1 always carry the two correct answers, set in
	/// SetUpQuestionSlot, and elements 2 to 5 carry random distractors from
	/// RandomizeOptionValueAndSpriteType.
	/// </summary>
	public GameObject[] optionObjectArray= new GameObject[6];
	/// <summary>
	/// Six anchor points for the option tiles; tile i is placed at anchor
	/// randomArrangementArray[i], so the correct tiles land on a different anchor pair from
	/// question to question.
	/// </summary>
	public GameObject[] optionPositionObjectArray= new GameObject[6];
	/// <summary>
	/// A permutation of 0 to 5 rebuilt by RandomizeOptionArrangement before each question; it must
	/// be filled before the setup code reads anchors from it.
	/// </summary>
	public int[] randomArrangementArray= new int[6];
	/// <summary>
	/// Four lights read in pairs by CheckAnswer: lights 0 and 1 report the first answer slot,
	/// lights 2 and 3 the second.
	/// </summary>
	public GameObject[] lightIndicatorObjectArray= new GameObject[4];
	/// <summary>
	/// Five dolls; StartFeedbackAnimation shows one chosen at random, and
	/// ResetObjectsBeforeQuestion puts every one out of view.
	/// </summary>
	public GameObject[] dollObjectArray= new GameObject[5];

	//	Default Cube
	public GameObject questionObject1, questionObject2;
	/// <summary>
	/// Resting positions of the six tiles, read once in Start; the move-in animation tweens back to
	/// them and the move-out animation keeps their x values.
	/// </summary>
	private Vector3 initialQuestionObjectLeft1Position, initialQuestionObjectLeft2Position, initialQuestionObjectLeft3Position;
	private Vector3 initialQuestionObjectRight1Position, initialQuestionObjectRight2Position, initialQuestionObjectRight3Position;

	// Options objects right
	public GameObject slot1Object, slot2Object;
	//	Strings
	public string questionString, optionStringRow1, optionStringRow2, optionStringRow3, questionLeftString, questionRightString, slotLeft1String, slotLeft2String, slotLeft3String, slotRight1String, slotRight2String, slotRight3String;
	/// <summary>
	/// Which layout the current difficulty method picked: 0 to 2 in difficulties 1 and 2, 0 to 5 in
	/// difficulties 3 to 5; it is read by the layout switch and the log.
	/// </summary>
	public int randomPairSlotID=0;

	//	Other elements

	public GameObject submitButtonObject;
	public GameObject optionObjectPositionArea;
	public GameObject leftRowBeltObject, rightRowBeltObject;
	public GameObject bottomRowBeltObject1, bottomRowBeltObject2, bottomRowBeltObject3;
	public GameObject machineBottomPartObject;
	public GameObject leftDoorObject,rightDoorObject;
	public GameObject lightGlow;
	public GameObject pFeedbackObject, nFeedbackObject;
	public AudioClip pFeedbackAudio, nFeedbackAudio, machineShakeAudio, doorOpenAudio;

	//	JSON format for questions
	public JsonResponseP231 sQuestions;

	// Use this for initialization
	void Start () {
//		Difficulty level start in 1
		currentQuestionIndex = 1;

		// initial tutorial 
		isInteractiveTutorial = false;
		// Hides the tutorial highlight objects so nothing is highlighted while the questions load.
		OnOffAllInteractiveTutorialObjects(false);

		//	Button setup
		OnOffButtons(false);

		//	Setup all question slot object
		initialQuestionObjectLeft1Position = leftSlotObjectArray [0].transform.localPosition;
		// The positions must be cached before ResetObjectsBeforeQuestion first parks the tiles at
		// y 800, because the move-in and move-out animations target these saved values.
		initialQuestionObjectLeft2Position = leftSlotObjectArray [1].transform.localPosition;
		initialQuestionObjectLeft3Position = leftSlotObjectArray [2].transform.localPosition;
		initialQuestionObjectRight1Position = rightSlotObjectArray [0].transform.localPosition;
		initialQuestionObjectRight2Position = rightSlotObjectArray [1].transform.localPosition;
		initialQuestionObjectRight3Position = rightSlotObjectArray [2].transform.localPosition;

		// Belt sprite animations stay off until one of the tile or belt coroutines turns them on
		// for its duration.
		leftRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = false;
		rightRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = false;
		bottomRowBeltObject1.GetComponent<UI2DSpriteAnimation> ().enabled = false;
		bottomRowBeltObject2.GetComponent<UI2DSpriteAnimation> ().enabled = false;
		bottomRowBeltObject3.GetComponent<UI2DSpriteAnimation> ().enabled = false;

		tutorialConfirmationPanel.SetActive (false);

		// Only the progress bar and the loading panel are visible until the question request
		// answers.
		progressBarPanel.SetActive (true);
		gamePanel.SetActive (false);
		storyCardPanel.SetActive (false);
		resultPanel.SetActive (false);
		feedbackPanel.SetActive (false);
		loadingPanel.SetActive (true);

		// The tutorial prompt that leads to the first question opens only from
		// ConvertedReturnGETJSON, after sQuestions has been filled from the reply.
		GETQuestion ();
	}

	// Update is called once per frame
	void Update () {

		//	To update question and score panel variables
		if (isGaming) {
			// Counts the 240-second budget down only while isGaming is true, which SetUpQuestion
			// sets and StartCalculateResult clears; the tutorial path never sets it, so tutorial
			// time is not counted. What remains is passed to the score calculation.
			timeBonus-=Time.deltaTime;
		}
	}

	/// <summary>
	/// Starts the tutorial with the fixed dummy question; the real game begins later from
	/// OnClickContinueGameButton.
	/// </summary>
	public void OnClickYesTutorialButton()
	{
		tutorialConfirmationPanel.SetActive (false);
		isInteractiveTutorial = true;
		StartCoroutine (StartInteractiveTutorialAnimation ());
	}

	/// <summary>
	/// Skips the tutorial and builds question 1 at once.
	/// </summary>
	public void OnClickNoTutorialButton()
	{
		tutorialConfirmationPanel.SetActive (false);
		isInteractiveTutorial = false;
		SetUpQuestion ();
	}

	/// <summary>
	/// Hides the tutorial panel and clears the tutorial flag before building the first real
	/// question, so the next submit goes to CheckAnswer.
	/// </summary>
	public void OnClickContinueGameButton()
	{
		tutorialObjectsScript.OffInteractiveTutorialMainPanel ();
		isInteractiveTutorial = false;
		SetUpQuestion ();
	}

	/// <summary>
	/// Submit becomes clickable only when the move-in animation calls OnOffButtons(true), and each
	/// feedback coroutine disables it again as its first step.
	/// </summary>
	public void OnClickSubmitButton()
	{
		Debug.Log ("pressing submit button");
		if (!isInteractiveTutorial) {
			CheckAnswer ();
		} else {
			CheckTutorialAnswer ();
		}
	}

	/// <summary>
	/// Rebuilds the same question index with a fresh random layout and new distractors;
	/// currentQuestionIndex is not changed and no answer is recorded.
	/// </summary>
	public void OnClickResetButton()
	{
		Debug.Log ("pressing reset button");
		SetUpQuestion ();
	}

	/// <summary>
	/// Called when a tile lands on a slot. The slot counts as correct only when both the value and
	/// the sprite type match its expected ones, so "8G" in a slot expecting "8N" is wrong. The slot
	/// then stores the dropped value and sprite type, marks itself filled and turns its collider
	/// off until PutOptionOutSlot turns it on again.
	/// </summary>
	public void PutOptionInSlotAndCheckIsCorrect(GameObject in_optionObject, GameObject in_slotObject)
	{
		if (in_optionObject.GetComponent<P44_OptionScript> ().optionValue == in_slotObject.GetComponent<P44_QuestionSlotScript> ().optionValue && in_optionObject.GetComponent<P44_OptionScript> ().optionSpriteType == in_slotObject.GetComponent<P44_QuestionSlotScript> ().optionSpriteType) {
			in_slotObject.GetComponent<P44_QuestionSlotScript> ().isCorrect = true;
		} else {
			in_slotObject.GetComponent<P44_QuestionSlotScript> ().isCorrect = false;
		}
		in_slotObject.GetComponent<P44_QuestionSlotScript> ().userInputValue = in_optionObject.GetComponent<P44_OptionScript> ().optionValue;
		in_slotObject.GetComponent<P44_QuestionSlotScript> ().userSpriteType = in_optionObject.GetComponent<P44_OptionScript> ().optionSpriteType;
		in_slotObject.GetComponent<P44_QuestionSlotScript> ().isFilled = true;
		in_slotObject.GetComponent<P44_QuestionSlotScript> ().OnOffCollider (false);
		Debug.Log ("check is correct, slot answer value: " + in_slotObject.GetComponent<P44_QuestionSlotScript> ().optionValue +", slot answer sprite type:"+in_slotObject.GetComponent<P44_QuestionSlotScript> ().optionSpriteType+"," + in_slotObject.GetComponent<P44_QuestionSlotScript> ().isCorrect);
	}

	/// <summary>
	/// Undoes a drop: the slot stores "0" and an empty sprite type, is no longer filled or correct,
	/// and takes drops again. CheckAnswer would then read "0" for this slot.
	/// </summary>
	public void PutOptionOutSlot(GameObject in_optionObject, GameObject in_slotObject)
	{
		in_slotObject.GetComponent<P44_QuestionSlotScript> ().userInputValue = "0";
		in_slotObject.GetComponent<P44_QuestionSlotScript> ().userSpriteType = string.Empty;
		in_slotObject.GetComponent<P44_QuestionSlotScript> ().isFilled = false;
		in_slotObject.GetComponent<P44_QuestionSlotScript> ().isCorrect = false;
		in_slotObject.GetComponent<P44_QuestionSlotScript> ().OnOffCollider (true);
	}

	//	Set up for difficulty
	private void SetUpDifficulty1()
	{
		// Difficulty 1 shows the whole left column and one tile of the right column; the other two
		// right tiles become answer slots. With randomPairSlotID 1 the middle right tile shows
		// slotRight2String while the top and bottom right slots expect slotRight1String and
		// slotRight3String.
		Debug.Log ("Set up difficulty 1");
		//2G/N x 2 = 4G/N, 3G/N
		leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft1String);
		leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft2String);
		leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft3String);
		randomPairSlotID= UnityEngine.Random.Range(0,3);
		Debug.Log ("random pair slot id:" + randomPairSlotID);
		switch (randomPairSlotID) {
		case 0:
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight3String);
			SetUpQuestionSlot (slotRight1String, slotRight2String, rightSlotObjectArray [0], rightSlotObjectArray [1]);
			break;
		case 1:
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight2String);
			SetUpQuestionSlot (slotRight1String, slotRight3String, rightSlotObjectArray [0], rightSlotObjectArray [2]);
			break;
		case 2:
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight1String);
			SetUpQuestionSlot (slotRight2String, slotRight3String, rightSlotObjectArray [1], rightSlotObjectArray [2]);
			break;
		default:
			Debug.Log ("error in set up difficulty 1");
			break;
		}
		// Options 0 and 1 already hold the answers; this fills options 2 to 5 with products of a
		// factor from 1 to 9 and one from 2 to 5.
		RandomizeOptionValueAndSpriteType (2, 6);
	}
	private void SetUpDifficulty2()
	{
		// Mirror of difficulty 1: the right column is shown in full, randomPairSlotID picks the
		// one left tile that stays shown, and the other two left tiles become answer slots.
		Debug.Log ("Set up difficulty 2");
		rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight1String);
		rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight2String);
		rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight3String);
		randomPairSlotID = UnityEngine.Random.Range (0, 3);
		Debug.Log ("random pair slot id:" + randomPairSlotID);
		switch (randomPairSlotID) {
		case 0:
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft3String);
			SetUpQuestionSlot (slotLeft1String, slotLeft2String, leftSlotObjectArray [0], leftSlotObjectArray [1]);
			break;
		case 1:
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft2String);
			SetUpQuestionSlot (slotLeft1String, slotLeft3String, leftSlotObjectArray [0], leftSlotObjectArray [2]);
			break;
		case 2:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft1String);
			SetUpQuestionSlot (slotLeft2String, slotLeft3String, leftSlotObjectArray [1], leftSlotObjectArray [2]);
			break;
		default:
			Debug.Log ("error in set up difficulty 2");
			break;
		}

		RandomizeOptionValueAndSpriteType (2, 6);
	}
	private void SetUpDifficulty3()
	{
		// Each of the six layouts swaps the left and right strings in some rows, so a row may show
		// its right value in the left column. rr then picks two of the three right-column tiles as
		// answer slots, and in every layout and rr each answer slot expects the string the layout
		// has just put on that tile.
		Debug.Log ("Set up difficulty 3");
		//each row has two slots

		randomPairSlotID = UnityEngine.Random.Range (0, 6);
		// 0 to 2, choosing which pair of right-column rows is left blank: (0,1), (0,2) or (1,2).
		int rr =UnityEngine.Random.Range (0, 3);     //random option type
		Debug.Log ("random pair slot id:" + randomPairSlotID);
		switch (randomPairSlotID) {
		case 0:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight3String);
			//un-set two and left one
			if (rr == 0) {
				// Layout 0 with rr 0: right tiles 0 and 1 expect slotRight1String and
				// slotLeft2String, the latter because row 2 is swapped in this layout.
				SetUpQuestionSlot (slotRight1String, slotLeft2String, rightSlotObjectArray [0], rightSlotObjectArray [1]);
			} else if (rr == 1) {
				SetUpQuestionSlot (slotRight1String, slotRight3String, rightSlotObjectArray [0], rightSlotObjectArray [2]);
			} else if (rr == 2) {
				SetUpQuestionSlot (slotLeft2String, slotRight3String, rightSlotObjectArray [1], rightSlotObjectArray [2]);
			}
			break;
		case 1:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft3String);
			//un-set two and left one
			if (rr == 0) {
				SetUpQuestionSlot (slotLeft1String, slotRight2String, rightSlotObjectArray [0], rightSlotObjectArray [1]);
			} else if (rr == 1) {
				SetUpQuestionSlot (slotLeft1String, slotLeft3String, rightSlotObjectArray [0], rightSlotObjectArray [2]);
			} else if (rr == 2) {
				SetUpQuestionSlot (slotRight2String, slotLeft3String, rightSlotObjectArray [1], rightSlotObjectArray [2]);
			}
			break;
		case 2:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft3String);
			//un-set two and left one
			if (rr == 0) {
				SetUpQuestionSlot (slotRight1String, slotLeft2String, rightSlotObjectArray [0], rightSlotObjectArray [1]);
			} else if (rr == 1) {
				SetUpQuestionSlot (slotRight1String, slotLeft3String, rightSlotObjectArray [0], rightSlotObjectArray [2]);
			} else if (rr == 2) {
				SetUpQuestionSlot (slotLeft2String, slotLeft3String, rightSlotObjectArray [1], rightSlotObjectArray [2]);
			}
			break;
		case 3:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight3String);
			//un-set two and left one
			if (rr == 0) {
				SetUpQuestionSlot (slotLeft1String, slotRight2String, rightSlotObjectArray [0], rightSlotObjectArray [1]);
			} else if (rr ==1 ) {
				SetUpQuestionSlot (slotLeft1String, slotRight3String, rightSlotObjectArray [0], rightSlotObjectArray [2]);
			} else if (rr == 2) {
				SetUpQuestionSlot (slotRight2String, slotRight3String, rightSlotObjectArray [1], rightSlotObjectArray [2]);
			}
			break;
		case 4:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft3String);
			//un-set two and left one
			if (rr == 0) {
				SetUpQuestionSlot (slotRight1String, slotRight2String, rightSlotObjectArray [0], rightSlotObjectArray [1]);
			} else if (rr == 1) {
				SetUpQuestionSlot (slotRight1String, slotLeft3String, rightSlotObjectArray [0], rightSlotObjectArray [2]);
			} else if (rr == 2) {
				SetUpQuestionSlot (slotRight2String, slotLeft3String, rightSlotObjectArray [1], rightSlotObjectArray [2]);
			}
			break;
		case 5:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight3String);
			//un-set two and left one
			if (rr == 0) {
				SetUpQuestionSlot (slotLeft1String, slotLeft2String, rightSlotObjectArray [0], rightSlotObjectArray [1]);
			} else if (rr == 1) {
				SetUpQuestionSlot (slotLeft1String, slotRight3String, rightSlotObjectArray [0], rightSlotObjectArray [2]);
			} else if (rr == 2) {
				SetUpQuestionSlot (slotLeft2String, slotRight3String, rightSlotObjectArray [1], rightSlotObjectArray [2]);
			}
			break;
		default:
			Debug.Log ("error in set up difficulty 3");
			break;
		}

		// Distractors still use the 2 to 5 factor range of difficulties 1 and 2.
		RandomizeOptionValueAndSpriteType (2, 6);
	}
	private void SetUpDifficulty4()
	{
		// Uses the same six swapped layouts as difficulty 3, but the two answer slots are taken
		// from the left column.
		Debug.Log ("Set up difficulty 4");
		//each row has two slots
		randomPairSlotID = UnityEngine.Random.Range (0, 6);
		// 0 to 2, choosing which pair of left-column rows is left blank.
		int rr = UnityEngine.Random.Range (0, 3);     //random option type
		Debug.Log ("random pair slot id:" + randomPairSlotID);
		switch (randomPairSlotID) {
		case 0:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight3String);
			//un-set two and left one
			if (rr == 0) {
				// Layout 0 with rr 0: left tiles 0 and 1 expect slotLeft1String and
				// slotRight2String, matching the swapped middle row.
				SetUpQuestionSlot (slotLeft1String, slotRight2String, leftSlotObjectArray [0], leftSlotObjectArray [1]);
			} else if (rr == 1) {
				SetUpQuestionSlot (slotLeft1String, slotLeft3String, leftSlotObjectArray [0], leftSlotObjectArray [2]);
			} else if (rr == 2) {
				SetUpQuestionSlot (slotRight2String, slotLeft3String, leftSlotObjectArray [1], leftSlotObjectArray [2]);
			}
			break;
		case 1:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft3String);
			//un-set two and left one
			if (rr == 0) {
				SetUpQuestionSlot (slotRight1String, slotLeft2String, leftSlotObjectArray [0], leftSlotObjectArray [1]);
			} else if (rr == 1) {
				SetUpQuestionSlot (slotRight1String, slotRight3String, leftSlotObjectArray [0], leftSlotObjectArray [2]);
			} else if (rr == 2) {
				SetUpQuestionSlot (slotLeft2String, slotRight3String, leftSlotObjectArray [1], leftSlotObjectArray [2]);
			}
			break;
		case 2:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft3String);
			//un-set two and left one
			if (rr == 0) {
				SetUpQuestionSlot (slotLeft1String, slotRight2String, leftSlotObjectArray [0], leftSlotObjectArray [1]);
			} else if (rr == 1) {
				SetUpQuestionSlot (slotLeft1String, slotRight3String, leftSlotObjectArray [0], leftSlotObjectArray [2]);
			} else if (rr== 2) {
				SetUpQuestionSlot (slotRight2String, slotRight3String, leftSlotObjectArray [1], leftSlotObjectArray [2]);
			}
			break;
		case 3:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight3String);
			//un-set two and left one
			if (rr == 0) {
				SetUpQuestionSlot (slotRight1String, slotLeft2String, leftSlotObjectArray [0], leftSlotObjectArray [1]);
			} else if (rr == 1) {
				SetUpQuestionSlot (slotRight1String, slotLeft3String, leftSlotObjectArray [0], leftSlotObjectArray [2]);
			} else if (rr == 2) {
				SetUpQuestionSlot (slotLeft2String, slotLeft3String, leftSlotObjectArray [1], leftSlotObjectArray [2]);
			}
			break;
		case 4:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft3String);
			//un-set two and left one
			if (rr == 0) {
				SetUpQuestionSlot (slotLeft1String, slotLeft2String, leftSlotObjectArray [0], leftSlotObjectArray [1]);
			} else if (rr == 1) {
				SetUpQuestionSlot (slotLeft1String, slotRight3String, leftSlotObjectArray [0], leftSlotObjectArray [2]);
			} else if (rr == 2) {
				SetUpQuestionSlot (slotLeft2String, slotRight3String, leftSlotObjectArray [1], leftSlotObjectArray [2]);
			}
			break;
		case 5:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight3String);
			//un-set two and left one
			if (rr == 0) {
				SetUpQuestionSlot (slotRight1String, slotRight2String, leftSlotObjectArray [0], leftSlotObjectArray [1]);
			} else if (rr == 1) {
				SetUpQuestionSlot (slotRight1String, slotLeft3String, leftSlotObjectArray [0], leftSlotObjectArray [2]);
			} else if (rr == 2) {
				SetUpQuestionSlot (slotRight2String, slotLeft3String, leftSlotObjectArray [1], leftSlotObjectArray [2]);
			}
			break;
		default:
			Debug.Log ("error in set up difficulty 4");
			break;
		}
		// From difficulty 4 on the second factor is 6 to 9, so a distractor value lies between 6
		// (1 x 6) and 81 (9 x 9).
		RandomizeOptionValueAndSpriteType (6, 10);
	}
	private void SetUpDifficulty5()
	{
		// One answer slot is taken from each column, so the two blanks never share a column.
		Debug.Log ("Set up difficulty 5");
		//each row has two slots
		randomPairSlotID = UnityEngine.Random.Range (0, 6);
		// Draws 3 to 8, since the integer overload of Random.Range excludes its upper bound; the
		// value picks one left-and-right pair of blank tiles within the chosen layout.
		int rr = UnityEngine.Random.Range (3, 9);     //random option type
		Debug.Log ("random pair slot id:" + randomPairSlotID + "random slot type: "+rr);
		switch (randomPairSlotID) {
		case 0:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight3String);
			//un-set two and left one
			if (rr== 0) {
				SetUpQuestionSlot (slotLeft3String, slotLeft2String, leftSlotObjectArray [2], rightSlotObjectArray [1]);
			} else if (rr == 1) {
				SetUpQuestionSlot (slotLeft3String, slotRight1String, leftSlotObjectArray [2], rightSlotObjectArray [0]);
			} else if (rr == 2) {
				SetUpQuestionSlot (slotRight2String, slotRight1String, leftSlotObjectArray [1], rightSlotObjectArray [0]);
			} else if (rr == 3) {
				// Layout 0 with rr 3: left tile 0 expects slotLeft1String and right tile 1 expects
				// slotLeft2String, the value the swapped middle row shows on the right.
				SetUpQuestionSlot (slotLeft1String, slotLeft2String, leftSlotObjectArray [0], rightSlotObjectArray [1]);
			} else if (rr == 4) {
				SetUpQuestionSlot (slotLeft1String, slotRight3String, leftSlotObjectArray [0], rightSlotObjectArray [2]);
			} else if (rr == 5) {
				SetUpQuestionSlot (slotRight2String, slotRight1String, leftSlotObjectArray [1], rightSlotObjectArray [0]);
			} else if (rr == 6) {
				SetUpQuestionSlot (slotRight2String, slotRight3String, leftSlotObjectArray [1], rightSlotObjectArray [2]);
			} else if (rr == 7) {
				SetUpQuestionSlot (slotLeft3String, slotRight1String, leftSlotObjectArray [2], rightSlotObjectArray [0]);
			} else if (rr == 8) {
				SetUpQuestionSlot (slotLeft3String, slotLeft2String, leftSlotObjectArray [2], rightSlotObjectArray [1]);
			}
			break;
		case 1:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft3String);
			//un-set two and left one
			if (rr == 0) {
				SetUpQuestionSlot (slotRight1String, slotRight2String, leftSlotObjectArray[0], rightSlotObjectArray[1]);
			} else if (rr == 1) {
				SetUpQuestionSlot (slotRight1String, slotLeft3String, leftSlotObjectArray[0], rightSlotObjectArray[2]);
			} else if (rr == 2) {
				SetUpQuestionSlot (slotLeft2String, slotLeft1String, leftSlotObjectArray[1], rightSlotObjectArray[0]);
			} else if (rr == 3) {
				SetUpQuestionSlot (slotRight1String, slotRight2String, leftSlotObjectArray[0], rightSlotObjectArray[1]);
			} else if (rr == 4) {
				SetUpQuestionSlot (slotRight1String, slotLeft3String, leftSlotObjectArray[0], rightSlotObjectArray[2]);
			} else if (rr == 5) {
				SetUpQuestionSlot (slotLeft2String, slotLeft1String, leftSlotObjectArray[1], rightSlotObjectArray[0]);
			} else if (rr == 6) {
				SetUpQuestionSlot (slotLeft2String, slotLeft3String, leftSlotObjectArray[1], rightSlotObjectArray[2]);
			} else if (rr == 7) {
				SetUpQuestionSlot (slotRight3String, slotLeft1String, leftSlotObjectArray[2], rightSlotObjectArray[0]);
			} else if (rr == 8) {
				SetUpQuestionSlot (slotRight3String, slotRight2String, leftSlotObjectArray[2], rightSlotObjectArray[1]);
			}
			break;
		case 2:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft3String);
			//un-set two and left one
			if (rr == 0) {
				SetUpQuestionSlot (slotRight3String, slotRight1String, leftSlotObjectArray [2], rightSlotObjectArray [0]);
			} else if (rr == 1) {
				SetUpQuestionSlot (slotRight2String, slotRight1String, leftSlotObjectArray [1], rightSlotObjectArray [0]);
			} else if (rr == 2) {
				SetUpQuestionSlot (slotRight2String, slotLeft3String, leftSlotObjectArray [1], rightSlotObjectArray [2]);
			} else if (rr == 3) {
				SetUpQuestionSlot (slotLeft1String, slotLeft2String, leftSlotObjectArray [0], rightSlotObjectArray [1]);
			} else if (rr == 4) {
				SetUpQuestionSlot (slotLeft1String, slotLeft3String, leftSlotObjectArray [0], rightSlotObjectArray [2]);
			} else if (rr == 5) {
				SetUpQuestionSlot (slotRight2String, slotRight1String, leftSlotObjectArray [1], rightSlotObjectArray [0]);
			} else if (rr == 6) {
				SetUpQuestionSlot (slotRight2String, slotLeft3String, leftSlotObjectArray [1], rightSlotObjectArray [2]);
			} else if (rr == 7) {
				SetUpQuestionSlot (slotRight3String, slotRight1String, leftSlotObjectArray [2], rightSlotObjectArray [0]);
			} else if (rr == 8) {
				SetUpQuestionSlot (slotRight3String, slotLeft2String, leftSlotObjectArray [2], rightSlotObjectArray [1]);
			}
			break;
		case 3:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight3String);
			//un-set two and left one
			if (rr == 3) {
				SetUpQuestionSlot (slotRight1String, slotRight2String, leftSlotObjectArray [0], rightSlotObjectArray [1]);
			} else if (rr == 4) {
				SetUpQuestionSlot (slotRight1String, slotRight3String, leftSlotObjectArray [0], rightSlotObjectArray [2]);
			} else if (rr == 5) {
				SetUpQuestionSlot (slotLeft2String, slotLeft1String, leftSlotObjectArray [1], rightSlotObjectArray [0]);
			} else if (rr == 6) {
				SetUpQuestionSlot (slotLeft2String, slotRight3String, leftSlotObjectArray [1], rightSlotObjectArray [2]);
			} else if (rr == 7) {
				SetUpQuestionSlot (slotLeft3String, slotLeft1String, leftSlotObjectArray [2], rightSlotObjectArray [0]);
			} else if (rr == 8) {
				SetUpQuestionSlot (slotLeft3String, slotRight2String, leftSlotObjectArray [2], rightSlotObjectArray [1]);
			}
			break;
		case 4:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft3String);
			//un-set two and left one
			if (rr == 3) {
				SetUpQuestionSlot (slotLeft1String, slotRight2String, leftSlotObjectArray [0], rightSlotObjectArray [1]);
			} else if (rr == 4) {
				SetUpQuestionSlot (slotLeft1String, slotLeft3String, leftSlotObjectArray [0], rightSlotObjectArray [2]);
			} else if (rr == 5) {
				SetUpQuestionSlot (slotLeft2String, slotRight1String, leftSlotObjectArray [1], rightSlotObjectArray [0]);
			} else if (rr == 6) {
				SetUpQuestionSlot (slotLeft2String, slotLeft3String, leftSlotObjectArray [1], rightSlotObjectArray [2]);
			} else if (rr == 7) {
				SetUpQuestionSlot (slotRight3String, slotRight1String, leftSlotObjectArray [2], rightSlotObjectArray [0]);
			} else if (rr == 8) {
				SetUpQuestionSlot (slotRight3String, slotRight2String, leftSlotObjectArray [2], rightSlotObjectArray [1]);
			}
			break;
		case 5:
			leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight1String);
			rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft1String);
			leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight2String);
			rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft2String);
			leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotLeft3String);
			rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slotRight3String);
			//un-set two and left one
			if (rr == 3) {
				SetUpQuestionSlot (slotRight1String, slotLeft2String, leftSlotObjectArray [0], rightSlotObjectArray [1]);
			} else if (rr == 4) {
				SetUpQuestionSlot (slotRight1String, slotRight3String, leftSlotObjectArray [0], rightSlotObjectArray [2]);
			} else if (rr == 5) {
				SetUpQuestionSlot (slotRight2String, slotLeft1String, leftSlotObjectArray [1], rightSlotObjectArray [0]);
			} else if (rr == 6) {
				SetUpQuestionSlot (slotRight2String, slotRight3String, leftSlotObjectArray [1], rightSlotObjectArray [2]);
			} else if (rr == 7) {
				SetUpQuestionSlot (slotLeft3String, slotLeft1String, leftSlotObjectArray [2], rightSlotObjectArray [0]);
			} else if (rr == 8) {
				SetUpQuestionSlot (slotLeft3String, slotLeft2String, leftSlotObjectArray [2], rightSlotObjectArray [1]);
			}
			break;
		default:
			Debug.Log ("error in set up difficulty 5");
			break;
		}
		// Difficulty 5 shares the 6 to 9 distractor factor with difficulty 4.
		RandomizeOptionValueAndSpriteType (6, 10);
	}
	//	Options random, sprite type random 
	private void RandomizeOptionArrangement()
	{
		// Builds a random order of the six anchors by rejection: it draws 0 to 5 and keeps a draw
		// only if it is not stored yet. The -1 fill can never equal a draw, so empty cells never
		// count as taken. Draws 4, 4, 1 keep 4, reject the second 4 and keep 1.
		Debug.Log ("randomize options arrangement");
		randomArrangementArray = new int[6];
		for (int i = 0; i < randomArrangementArray.Length; i++) {
			randomArrangementArray [i] = -1;
		}

		//		Magic generator
		int iterator = 0;
		// isExists is reset on every pass, otherwise one rejected draw would cause every later
		// draw to be rejected too.
		bool isExists = false;
		do
		{
			isExists = false;
			int generatedRandomInt = UnityEngine.Random.Range (0, 6);
			for (int i = 0; i < randomArrangementArray.Length; i++) {
				if (generatedRandomInt == randomArrangementArray [i]) {
					isExists = true;
					break;
				}
			}
			// iterator advances only on a new value, so the loop may take more than six draws and
			// ends with six distinct values stored.
			if (isExists == false) {
				randomArrangementArray[iterator] = generatedRandomInt;
				iterator++;
			}
		}while (iterator < 6);
	}

	/// <summary>
	/// Fills the four distractor tiles, options 2 to 5. Each value is a product of 1 to 9 and
	/// in_min to in_max minus one, because the integer Random.Range excludes its maximum, followed
	/// by a G or N suffix. Factors 3 and 4 with sprite type 1 give the tile "12N".
	/// </summary>
	private void RandomizeOptionValueAndSpriteType(int in_min, int in_max)
	{
		Debug.Log ("randomize 4 other options");
		for (int i = 2; i < optionObjectArray.Length; i++) {
			int randomInt1 = UnityEngine.Random.Range (1, 10);
			int randomInt2 = UnityEngine.Random.Range (in_min, in_max);
			int multiplierValue = randomInt1 * randomInt2;
			// 0 or 1 only, so one of the two branches below always runs and the option string is
			// never left empty.
			int randomSpriteType = UnityEngine.Random.Range (0, 2);
			string optionStringSample = string.Empty;
			if (randomSpriteType == 0) {
				optionStringSample = multiplierValue.ToString () + "G";

			} else if (randomSpriteType == 1) {
				optionStringSample = multiplierValue.ToString () + "N";
			}
			// Placement uses the same permutation as the two correct tiles, so all six tiles take
			// six different anchors.
			optionObjectArray [i].GetComponent<P44_OptionScript> ().SetUpOptionObject231 (optionStringSample, optionPositionObjectArray[randomArrangementArray[i]]);
		}
	}
	/// <summary>
	/// Passes the two expected strings to the two chosen slots, gives the same strings to option
	/// tiles 0 and 1 at their shuffled anchors, and remembers the two slots.
	/// RandomizeOptionArrangement must have run first, since the anchors come from
	/// randomArrangementArray.
	/// </summary>
	private void SetUpQuestionSlot(string in_slot1OptionString, string in_slot2OptionString, GameObject in_slot1Object, GameObject in_slot2Object)
	{
		in_slot1Object.GetComponent<P44_QuestionSlotScript> ().SetUpOptionSlot231 (in_slot1OptionString);
		in_slot2Object.GetComponent<P44_QuestionSlotScript> ().SetUpOptionSlot231 (in_slot2OptionString);
		//Magic
		optionObjectArray [0].GetComponent<P44_OptionScript> ().SetUpOptionObject231 (in_slot1OptionString, optionPositionObjectArray[randomArrangementArray[0]]);
		optionObjectArray [1].GetComponent<P44_OptionScript> ().SetUpOptionObject231 (in_slot2OptionString, optionPositionObjectArray[randomArrangementArray[1]]);
		// slot1Object and slot2Object are what CheckAnswer, CheckTutorialAnswer and the move-in
		// animation read, so every setup path has to reach this call for the current question.
		slot1Object = in_slot1Object;
		slot2Object = in_slot2Object;
	}

	//	Set Up Question Function
	private void SetUpInteractiveTutorialQuestion()
	{
		// Same steps as SetUpQuestion, but with the fixed dummy data and without setting isGaming.
		Debug.Log ("set up tutorial question");
		ResetObjectsBeforeQuestion ();
		// Has to precede the setup, because SetUpQuestionSlot and the distractor code read the new
		// permutation.
		RandomizeOptionArrangement ();
		//	This set up difficulty 1 in SetUpDummyQuestion()
		SetUpDummyQuestion();

		//	Animate all question object from top to their position.
		StartCoroutine(StartQuestionObjectsMoveInScreenAnimation());
	}

	/// <summary>
	/// Called for each new question. An index above 5 ends the round, so five questions are played;
	/// the reset button also lands here and keeps the current index.
	/// </summary>
	private void SetUpQuestion()
	{
		if (currentQuestionIndex > 5) {
			Debug.Log ("5th questions already!!");
			StartCoroutine (StartCalculateResult ());
		} else {
			Debug.Log ("set up question " + currentQuestionIndex);
			// The order matters: reset parks the tiles and clears slot data, the arrangement
			// supplies anchors, setup assigns strings and answer slots, and only then does the
			// animation enable those slots.
			ResetObjectsBeforeQuestion ();
			RandomizeOptionArrangement ();

			SetUpRealQuestion ();
			//	Animate all question object from top to their position.
			StartCoroutine (StartQuestionObjectsMoveInScreenAnimation ());

			// Starts the time-bonus countdown in Update; the flag stays on between questions and
			// is cleared only in StartCalculateResult.
			isGaming = true;
			Debug.Log ("game start with question slide: ");
		}
	}

	/// <summary>
	/// Fixed tutorial data in the same colon form as server questions; it always uses the
	/// difficulty 1 layout.
	/// </summary>
	private void SetUpDummyQuestion()
	{
		//	Question1
		questionString = "2G:1N";
		optionStringRow1 = "4G:2N";
		optionStringRow2 = "8G:4N";
		optionStringRow3 = "12G:6N";

		// Splitting "4G:2N" on the colon gives "4G" for the left column and "2N" for the right, so
		// each option row string fills one row of both columns.
		string[] questionArr = questionString.Split (':');
		string[] optionArr1 = optionStringRow1.Split (':');
		string[] optionArr2 = optionStringRow2.Split(':');
		string[] optionArr3 = optionStringRow3.Split(':');
		Debug.Log("Set up difficulty 1: "+ questionArr.Length +", "+ optionArr1.Length+", "+optionArr2.Length+", "+optionArr3.Length);
		// Right side question
		questionLeftString = questionArr [0];
		questionRightString = questionArr [1];
		//
		slotLeft1String = optionArr1 [0];
		slotLeft2String = optionArr2 [0];
		slotLeft3String = optionArr3 [0];

		slotRight1String = optionArr1 [1];
		slotRight2String = optionArr2 [1];
		slotRight3String = optionArr3 [1];

		// The two question tiles show the halves of the question pair, here "2G" and "1N".
		questionObject1.GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (questionLeftString);
		questionObject2.GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (questionRightString);

		questionObject1.GetComponent<P44_QuestionSlotScript> ().MakeSpritePixelPerfect ();
		questionObject2.GetComponent<P44_QuestionSlotScript> ().MakeSpritePixelPerfect ();

		Debug.Log("Set up question and slots: "+ questionLeftString +", "+ questionRightString+", "+ optionArr2.Length+", "+optionArr3.Length);

		SetUpDifficulty1();

	}

	/// <summary>
	/// Reads the question at currentQuestionIndex, so list entries 1 to 5 are played; the question
	/// and every option must contain a colon, or taking element 1 after Split throws. The layout
	/// difficulty comes from entry 0, so all questions in a round use the same layout method.
	/// </summary>
	void SetUpRealQuestion(){	
		diff = sQuestions.data.questions [0].difficulty.ToString ();

		questionString = sQuestions.data.questions [currentQuestionIndex].question;
		optionStringRow1 = sQuestions.data.questions [currentQuestionIndex].answer_option_1;
		optionStringRow2 = sQuestions.data.questions [currentQuestionIndex].answer_option_2;
		optionStringRow3 = sQuestions.data.questions [currentQuestionIndex].answer_option_3;

		string[] questionArr = questionString.Split (':');
		string[] optionArr1 = optionStringRow1.Split (':');
		string[] optionArr2 = optionStringRow2.Split(':');
		string[] optionArr3 = optionStringRow3.Split(':');

		// Left side question
		questionLeftString = questionArr [0];
		questionRightString = questionArr [1];
		//
		slotLeft1String = optionArr1 [0];
		slotLeft2String = optionArr2 [0];
		slotLeft3String = optionArr3 [0];

		slotRight1String = optionArr1 [1];
		slotRight2String = optionArr2 [1];
		slotRight3String = optionArr3 [1];

		questionObject1.GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (questionLeftString);
		questionObject2.GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (questionRightString);

		questionObject1.GetComponent<P44_QuestionSlotScript> ().MakeSpritePixelPerfect ();
		questionObject2.GetComponent<P44_QuestionSlotScript> ().MakeSpritePixelPerfect ();

		Debug.Log("Set up question and slots: "+ questionLeftString +", "+ questionRightString+", "+ optionArr2.Length+", "+optionArr3.Length);



//		Switch up difficulty
		switch (diff) {
		// A difficulty outside 1 to 5 matches no case, so no slots or distractors are set up for
		// that question.
		case "1":
			SetUpDifficulty1 ();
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

	/// <summary>
	/// Calls PutOptionInScreen on all six tiles; the move-in animation runs it after raising the
	/// option area.
	/// </summary>
	private void PutOptionsOnScreen()
	{
		for (int i = 0; i < optionObjectArray.Length; i++) {
			optionObjectArray [i].GetComponent<P44_OptionScript> ().PutOptionInScreen ();
		}
	}

	//	In-game => function
	private void SetUpSpriteSize(GameObject in_spriteObject, int in_width, int in_height)
	{
		// Sets the width and height of the object's UI2DSprite in one call.
		in_spriteObject.GetComponent<UI2DSprite> ().width = in_width;
		in_spriteObject.GetComponent<UI2DSprite> ().height = in_height;
	}
	/// <summary>
	/// Parks all six tiles at y 800, using the first-row x of each column for every row.
	/// </summary>
	private void SetQuestionObjectsTopOfMachine()
	{
		for (int i = 0; i < leftSlotObjectArray.Length; i++) {
			leftSlotObjectArray [i].transform.localPosition = new Vector3(initialQuestionObjectLeft1Position.x, 800f, 0f) ;
			rightSlotObjectArray [i].transform.localPosition = new Vector3(initialQuestionObjectRight1Position.x, 800f, 0f);
		}
	}
	/// <summary>
	/// Puts the scene back to its state before a question: option area down at y -1300, glow
	/// transparent and white, tiles parked at y 800 with cleared slot data, all lights white and
	/// every doll out of view. The move-in animation relies on the tiles starting from this park
	/// position.
	/// </summary>
	private void ResetObjectsBeforeQuestion()
	{
		//	Option objects
		optionObjectPositionArea.transform.localPosition = new Vector3(0f, -1300f, 0f);
		//	Graphic objects
		lightGlow.GetComponent<UI2DSprite>().alpha = 0f;
		lightGlow.GetComponent<UI2DSprite> ().color = Color.white;
		//		Question object

		for (int i = 0; i < leftSlotObjectArray.Length; i++) {
			// Every row uses the first-row x, so the tiles start stacked above their column; the
			// move-in tweens carry each to its own cached position.
			leftSlotObjectArray [i].transform.localPosition = new Vector3(initialQuestionObjectLeft1Position.x, 800f, 0f) ;
			leftSlotObjectArray [i].GetComponent<P44_QuestionSlotScript>().ResetData();
			rightSlotObjectArray [i].transform.localPosition = new Vector3(initialQuestionObjectRight1Position.x, 800f, 0f);
			rightSlotObjectArray [i].GetComponent<P44_QuestionSlotScript>().ResetData();
		}

		for (int i = 0; i < lightIndicatorObjectArray.Length; i++) {
			lightIndicatorObjectArray [i].GetComponent<UI2DSprite> ().color = Color.white;
		}

		for (int i = 0; i < dollObjectArray.Length; i++) {
			dollObjectArray [i].GetComponent<P44_DollScript> ().PutDollOutScreen ();
		}
	}

	/// <summary>
	/// Only forwards to SetUpQuestion.
	/// </summary>
	private void ResetQuestion()
	{
		SetUpQuestion ();
	}

	//	Function for checking answer user => correct or wrong answer
	private void CheckAnswer()
	{
		// Removes all option tiles first, then reads the two answer slots. Each input is the
		// stored value followed by the sprite type, so a drop of 8 with G reads "8G", and a slot
		// emptied by PutOptionOutSlot reads "0".
		for (int i = 0; i < optionObjectArray.Length; i++) {
			optionObjectArray [i].GetComponent<P44_OptionScript> ().PutOptionOutScreen ();
		}
		// get slot value
		string slot1InputValue = (slot1Object.GetComponent<P44_QuestionSlotScript>().userInputValue).ToString() + (slot1Object.GetComponent<P44_QuestionSlotScript> ().userSpriteType).ToString();
		string slot2InputValue = (slot2Object.GetComponent<P44_QuestionSlotScript>().userInputValue).ToString() + (slot2Object.GetComponent<P44_QuestionSlotScript> ().userSpriteType).ToString();

		// Only filled slots are redrawn with the chosen value; an unfilled slot keeps what it
		// showed.
		if (slot1Object.GetComponent<P44_QuestionSlotScript> ().isFilled) {
			slot1Object.GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slot1InputValue);
		}
		if (slot2Object.GetComponent<P44_QuestionSlotScript> ().isFilled) {
			slot2Object.GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slot2InputValue);
		}

		//		setUp answer 
		string userAnswerString = slot1InputValue +", "+ slot2InputValue ;
		// Correct only when both slots are right; the other three cases all play the wrong
		// feedback with result 0 and differ only in the lights.
		if (slot1Object.GetComponent<P44_QuestionSlotScript> ().isCorrect && slot2Object.GetComponent<P44_QuestionSlotScript> ().isCorrect) {
			Debug.Log ("correct");

			StartCoroutine (StartFeedbackAnimation (1, userAnswerString));

			//feedback for light indicator
			for (int i = 0; i < lightIndicatorObjectArray.Length; i++) {
				TweenColor.Begin (lightIndicatorObjectArray [i], 1f, Color.green);
			}

		} else if (!slot1Object.GetComponent<P44_QuestionSlotScript> ().isCorrect && !slot2Object.GetComponent<P44_QuestionSlotScript>().isCorrect) {
			Debug.Log ("both wrong");
			StartCoroutine (StartFeedbackAnimation (0, userAnswerString));

			//feedback for light indicator
			for (int i = 0; i < lightIndicatorObjectArray.Length; i++) {
				TweenColor.Begin (lightIndicatorObjectArray [i], 1f, Color.red);
			}
		} else if (!slot1Object.GetComponent<P44_QuestionSlotScript> ().isCorrect && slot2Object.GetComponent<P44_QuestionSlotScript>().isCorrect) {
			Debug.Log ("slot 1 wrong but slot 2 correct");
			StartCoroutine (StartFeedbackAnimation (0, userAnswerString));

			//feedback for light indicator
			TweenColor.Begin (lightIndicatorObjectArray [0], 1f, Color.red);
			TweenColor.Begin (lightIndicatorObjectArray [1], 1f, Color.red);
			TweenColor.Begin (lightIndicatorObjectArray [2], 1f, Color.green);
			TweenColor.Begin (lightIndicatorObjectArray [3], 1f, Color.green);
		} else if (slot1Object.GetComponent<P44_QuestionSlotScript> ().isCorrect && !slot2Object.GetComponent<P44_QuestionSlotScript>().isCorrect) {
			Debug.Log ("slot 1 correct but slot 2 wrong");
			StartCoroutine (StartFeedbackAnimation (0, userAnswerString));

			//feedback for light indicator
			TweenColor.Begin (lightIndicatorObjectArray [0], 1f, Color.green);
			TweenColor.Begin (lightIndicatorObjectArray [1], 1f, Color.green);
			TweenColor.Begin (lightIndicatorObjectArray [2], 1f, Color.red);
			TweenColor.Begin (lightIndicatorObjectArray [3], 1f, Color.red);
		}
	}

	/// <summary>
	/// Reads the slots the same way as CheckAnswer, but nothing is recorded or scored; the result
	/// only drives the tutorial feedback.
	/// </summary>
	private void CheckTutorialAnswer()
	{
		for (int i = 0; i < optionObjectArray.Length; i++) {
			optionObjectArray [i].GetComponent<P44_OptionScript> ().PutOptionOutScreen ();
		}
		// get slot value
		string slot1InputValue = (slot1Object.GetComponent<P44_QuestionSlotScript>().userInputValue).ToString() + (slot1Object.GetComponent<P44_QuestionSlotScript> ().userSpriteType).ToString();
		string slot2InputValue = (slot2Object.GetComponent<P44_QuestionSlotScript>().userInputValue).ToString() + (slot2Object.GetComponent<P44_QuestionSlotScript> ().userSpriteType).ToString();

		if (slot1Object.GetComponent<P44_QuestionSlotScript> ().isFilled) {
			slot1Object.GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slot1InputValue);
		}
		if (slot2Object.GetComponent<P44_QuestionSlotScript> ().isFilled) {
			slot2Object.GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject231 (slot2InputValue);
		}

		// The second test is the exact negation of the first, so one of the two branches always
		// runs.
		if (slot1Object.GetComponent<P44_QuestionSlotScript> ().isCorrect && slot2Object.GetComponent<P44_QuestionSlotScript> ().isCorrect) {
			Debug.Log ("tutorial correct");
			StartCoroutine (StartTutorialFeedbackAnimation (true));
		} else if (!slot1Object.GetComponent<P44_QuestionSlotScript> ().isCorrect || !slot2Object.GetComponent<P44_QuestionSlotScript>().isCorrect) {
			Debug.Log ("tutorial wrong");
			StartCoroutine (StartTutorialFeedbackAnimation (false));
		}
	}

	//	On off buttons
	private void OnOffButtons(bool in_isOn)
	{
		// Enabling turns the collider on and sets white at once; disabling turns it off and tweens
		// to gray over 0.3 seconds.
		if (in_isOn) {
			submitButtonObject.GetComponent<BoxCollider2D> ().enabled = true;
			submitButtonObject.GetComponent<UI2DSprite> ().color = Color.white;
		} else {
			submitButtonObject.GetComponent<BoxCollider2D> ().enabled = false;
			TweenColor.Begin (submitButtonObject, 0.3f, Color.gray);
		}
	}

	//	On Off tutorial panel
	private void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
	{
		// The three highlight objects are always toggled together.
		tutorialObjectsScript.submitButtonHighlightObject.SetActive (in_isOnOff);
		tutorialObjectsScript.questionHighlightObject.SetActive (in_isOnOff);
		tutorialObjectsScript.optionHighlightObject.SetActive (in_isOnOff);
	}

	//	Coroutine zone
	private IEnumerator StartInteractiveTutorialAnimation()
	{
		// Shows the highlights and the first tutorial text, then waits 0.1 seconds before building
		// the tutorial question.
		OnOffAllInteractiveTutorialObjects (true);
		tutorialObjectsScript.SetupTutorialLabelPanel ();
		tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialText1);

		yield return new WaitForSeconds (0.1f);
		SetUpInteractiveTutorialQuestion ();
	}

	/// <summary>
	/// Submit is disabled first in both branches. A right answer hides the highlights, shows the
	/// continue panel and plays the positive sound; a wrong one shows the retry text, rebuilds the
	/// tutorial question after one second and restores tutorialText1 one second later.
	/// </summary>
	private IEnumerator StartTutorialFeedbackAnimation(bool in_isCorrect)
	{
		OnOffButtons (false);

		if (in_isCorrect) {
			OnOffAllInteractiveTutorialObjects (false);
			tutorialObjectsScript.SetupContinueGameLabelPanel(tutorialCorrectFeedbackString);
			gameObject.GetComponent<AudioSource>().PlayOneShot(pFeedbackAudio);

			yield return new WaitForSeconds (0.1f);
		} else {
			tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialWrongFeedbackString);
			gameObject.GetComponent<AudioSource>().PlayOneShot(nFeedbackAudio);

			yield return new WaitForSeconds (1f);
			// A fresh layout with new distractors replaces the failed attempt.
			SetUpInteractiveTutorialQuestion ();
			yield return new WaitForSeconds (1f);
			tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialText1);
		}
	}

	/// <summary>
	/// Plays the machine sequence for one submitted answer, records it and moves on. Result 1 shows
	/// the correct doll with a green glow, raises the score and marks the bar true; 0 shows the
	/// wrong doll with a red glow. Timing traced: 1.5 + 0.5 + 0.5 seconds in common, then 7 seconds
	/// for a right answer or 5 for a wrong one, plus 0.5 at the end, so about 10 or 8 seconds
	/// before the next question.
	/// </summary>
	private IEnumerator StartFeedbackAnimation(int in_resultID, string in_userAnswer)
	{
		OnOffButtons (false);
		feedbackPanel.SetActive (true);

		//		Data results
		userAnswer = new AnswerP231 ();
		// The record takes the answer text built by CheckAnswer, such as "8G, 4N", and the id of
		// the question being shown; correct is set inside the branch below.
		userAnswer.answer = in_userAnswer;
		userAnswer.question_id = sQuestions.data.questions [currentQuestionIndex].id;

		//		Disable question objects first.
		StartCoroutine (StartQuestionObjectsOutOfScreenAnimation ());



		// The bottom part's position tween runs for 1.5 seconds, then is stopped and the part
		// snapped to y -230, so every run ends at the same spot.
		machineBottomPartObject.GetComponent<TweenPosition> ().enabled = true;
		yield return new WaitForSeconds (1.5f);
		machineBottomPartObject.GetComponent<TweenPosition> ().enabled = false;
		machineBottomPartObject.transform.localPosition = new Vector3 (0f, -230f, 0f);

		yield return new WaitForSeconds (0.5f);
		gameObject.GetComponent<AudioSource> ().PlayOneShot (doorOpenAudio);
		// Squashing both doors to zero width over 0.2 seconds opens the view for the doll; they
		// return to full scale after the branch.
		TweenScale.Begin (leftDoorObject, 0.2f, new Vector3 (0f, 1f, 1f));
		TweenScale.Begin (rightDoorObject, 0.2f, new Vector3 (0f, 1f, 1f));
		yield return new WaitForSeconds (0.5f);

		// 0 to 4, one index per element of dollObjectArray.
		int randomDollID = UnityEngine.Random.Range (0, 5);

		if (in_resultID == 1) {
			Debug.Log ("correct~~");
			dollObjectArray [randomDollID].GetComponent<P44_DollScript> ().SetUpCorrectDoll ();
			dollObjectArray [randomDollID].GetComponent<P44_DollScript> ().PutCorrectDollInScreen ();
			yield return new WaitForSeconds (1f);
			lightGlow.SetActive (true);
			TweenAlpha.Begin (lightGlow, 0.5f, 0.5f, 0f);
			dollObjectArray [randomDollID].GetComponent<P44_DollScript> ().TurnCorrectDollToWhite ();
			yield return new WaitForSeconds (0.5f);
			// RGB of 120/255, 1, 55/255 gives a green tint; the wrong branch uses 220/255, 55/255,
			// 55/255 for a red one.
			TweenColor.Begin (lightGlow, 1f, new Color (120f / 255f, 1f, 55f / 255f));
			dollObjectArray [randomDollID].GetComponent<P44_DollScript> ().ActivateCorrectToyAnimation ();
			yield return new WaitForSeconds (3.5f);
			// The bottom belts run in their own coroutine while the doll moves out, turned one way
			// for a right answer and the other way for a wrong one.
			StartCoroutine (StartBottomBeltMoving (true));
			dollObjectArray [randomDollID].GetComponent<P44_DollScript> ().MoveDollOutScreen (true);
			pFeedbackObject.SetActive (true);
			pFeedbackObject.GetComponent<Animator> ().enabled = true;
			gameObject.GetComponent<AudioSource> ().PlayOneShot (pFeedbackAudio);

			yield return new WaitForSeconds (2f);
			pFeedbackObject.GetComponent<Animator> ().enabled = false;
			pFeedbackObject.SetActive (false);
			userCorrectCount++;
			userAnswer.correct = 1;
			// The progress bar slot is zero-based, so question 1 updates slot 0.
			progressBarPanel.GetComponent<ProgressBar> ().UpdateProgressBar (currentQuestionIndex-1, true);
		} else if (in_resultID == 0) {
			Debug.Log ("wrong!!");
			dollObjectArray [randomDollID].GetComponent<P44_DollScript> ().SetUpWrongDoll ();
			dollObjectArray [randomDollID].GetComponent<P44_DollScript> ().PutWrongDollInScreen ();
			yield return new WaitForSeconds (1f);
			lightGlow.SetActive (true);
			TweenAlpha.Begin (lightGlow, 0.5f, 0.5f, 0f);
			dollObjectArray [randomDollID].GetComponent<P44_DollScript> ().TurnWrongDollToWhite ();
			yield return new WaitForSeconds (0.5f);
			TweenColor.Begin (lightGlow, 1f, new Color (220f / 255f, 55f / 255f, 55f / 255f));
			yield return new WaitForSeconds (1.5f);
			StartCoroutine (StartBottomBeltMoving (false));
			dollObjectArray [randomDollID].GetComponent<P44_DollScript> ().MoveDollOutScreen (false);
			nFeedbackObject.SetActive (true);
			nFeedbackObject.GetComponent<Animator> ().enabled = true;
			gameObject.GetComponent<AudioSource> ().PlayOneShot (nFeedbackAudio);

			yield return new WaitForSeconds (2f);
			nFeedbackObject.GetComponent<Animator> ().enabled = false;
			nFeedbackObject.SetActive (false);
			userAnswer.correct = 0;
			progressBarPanel.GetComponent<ProgressBar> ().UpdateProgressBar (currentQuestionIndex-1, false);
		}
		gameObject.GetComponent<AudioSource> ().PlayOneShot (doorOpenAudio);
		TweenScale.Begin (leftDoorObject, 0.2f, Vector3.one);
		TweenScale.Begin (rightDoorObject, 0.2f, Vector3.one);
		lightGlow.SetActive (false);
		// The label shows 1000 per correct answer, so two right answers show "2000".
		userScoreLabelObject.GetComponent<UILabel> ().text = (userCorrectCount * 1000).ToString();
		// Added once per question, after correct has been set.
		userAnswerArray.Add (userAnswer);
		yield return new WaitForSeconds (0.5f);
		// In accuracy mode a wrong answer ends the round at once. The correct count is zeroed
		// before scoring. Other game types always go on to the next question.
		if (in_resultID != 1 && gameTypeID == GameSetting.GameTypeID.ACCURACY) { // mainplanet
			// currentQuestionIndex is not advanced on this path, so StartCalculateResult receives
			// the index minus one as the question count: a miss on question 3 reports 2.
			userCorrectCount=0;
			StartCoroutine (StartCalculateResult ());
		} else {
			// The index advances before SetUpQuestion, which ends the round once it passes 5.
			currentQuestionIndex++;
			SetUpQuestion ();

		}
	}

	/// <summary>
	/// Tiles drop one row at a time, staggered by 0.3 seconds, while the side belts animate. Only
	/// after all three rows have landed are the two answer slots made droppable, the option area
	/// raised to y -760 and nudged to -780, the tiles shown and submit enabled, about 2.1 seconds
	/// after the start.
	/// </summary>
	private IEnumerator StartQuestionObjectsMoveInScreenAnimation()
	{
		gameObject.GetComponent<AudioSource> ().PlayOneShot (machineShakeAudio);
		leftRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = true;
		rightRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = true;
		TweenPosition.Begin (leftSlotObjectArray [0], 1f, initialQuestionObjectLeft1Position);
		TweenPosition.Begin (rightSlotObjectArray [0], 1f, initialQuestionObjectRight1Position);
		yield return new WaitForSeconds (0.3f);
		TweenPosition.Begin (leftSlotObjectArray [1], 0.7f, initialQuestionObjectLeft2Position);
		TweenPosition.Begin (rightSlotObjectArray [1], 0.7f, initialQuestionObjectRight2Position);
		yield return new WaitForSeconds (0.3f);
		TweenPosition.Begin (leftSlotObjectArray [2], 0.4f, initialQuestionObjectLeft3Position);
		TweenPosition.Begin (rightSlotObjectArray [2], 0.4f, initialQuestionObjectRight3Position);
		yield return new WaitForSeconds (0.4f);
		leftRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = false;
		rightRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = false;
		//	third row(up)-top-down
		slot1Object.GetComponent<P44_QuestionSlotScript>().OnOffCollider(true);
		// slot1Object and slot2Object must already be set by SetUpQuestionSlot for the current
		// question.
		slot2Object.GetComponent<P44_QuestionSlotScript>().OnOffCollider(true);
		//	Option Buttons
		TweenPosition.Begin (optionObjectPositionArea, 0.3f, new Vector3(0f,-760f,0f));
		yield return new WaitForSeconds (0.3f);
		//	Animates shaking to show that the doll will be moved to the next conveyor
		TweenPosition.Begin (optionObjectPositionArea, 0.1f, new Vector3(0f,-780f,0f));
		yield return new WaitForSeconds (0.3f);
		PutOptionsOnScreen ();
		yield return new WaitForSeconds (0.5f);
		OnOffButtons(true);
	}

	/// <summary>
	/// Started without being awaited by StartFeedbackAnimation, so it runs beside the machine
	/// sequence. After 0.3 seconds the option area drops back to y -1300, and the six tiles slide
	/// to y -70 over 0.4, 0.7 and 1 second by row while the side belts run.
	/// </summary>
	private IEnumerator StartQuestionObjectsOutOfScreenAnimation()
	{
		//	To Animates shaking to show that the doll will be moved to the next conveyor
		yield return new WaitForSeconds(0.3f);

		gameObject.GetComponent<AudioSource> ().PlayOneShot (machineShakeAudio);
		TweenPosition.Begin (optionObjectPositionArea, 0.3f, new Vector3(0f,-1300f,0f));
		yield return new WaitForSeconds(0.3f);
		leftRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = true;
		rightRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = true;

		//		1st => Left			1st => Right
		//		2nd => Left			2nd => Right
		//		3rd => Left 		3rd => Right
		TweenPosition.Begin( leftSlotObjectArray [0], 0.4f, new Vector3(initialQuestionObjectLeft1Position.x, -70f, 0f));
		TweenPosition.Begin( rightSlotObjectArray [0], 0.4f, new Vector3(initialQuestionObjectRight1Position.x, -70f, 0f));
		TweenPosition.Begin( leftSlotObjectArray [1], 0.7f, new Vector3(initialQuestionObjectLeft2Position.x, -70f, 0f));
		TweenPosition.Begin( rightSlotObjectArray[1], 0.7f, new Vector3(initialQuestionObjectRight2Position.x, -70f, 0f));
		TweenPosition.Begin( leftSlotObjectArray [2], 1f, new Vector3(initialQuestionObjectLeft3Position.x, -70f, 0f));
		TweenPosition.Begin( rightSlotObjectArray[2], 1f, new Vector3(initialQuestionObjectRight3Position.x, -70f, 0f));
		yield return new WaitForSeconds(1f);

		leftRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = false;
		rightRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = false;
	}

	/// <summary>
	/// The z rotation sets the direction of the three bottom belts: 90 degrees for a right answer,
	/// -90 for a wrong one. They animate for 2 seconds and then stop.
	/// </summary>
	private IEnumerator StartBottomBeltMoving(bool in_isCorrect)
	{
		//	set angle of conveyor
		Quaternion beltAngle = Quaternion.Euler(0f,0f,90f);
		if (!in_isCorrect) {
			beltAngle = Quaternion.Euler(0f,0f,-90f);
		}
		bottomRowBeltObject1.transform.localRotation = beltAngle;
		bottomRowBeltObject2.transform.localRotation = beltAngle;
		bottomRowBeltObject3.transform.localRotation = beltAngle;

		bottomRowBeltObject1.GetComponent<UI2DSpriteAnimation> ().enabled = true;
		bottomRowBeltObject2.GetComponent<UI2DSpriteAnimation> ().enabled = true;
		bottomRowBeltObject3.GetComponent<UI2DSpriteAnimation> ().enabled = true;
		yield return new WaitForSeconds (2f);
		bottomRowBeltObject1.GetComponent<UI2DSpriteAnimation> ().enabled = false;
		bottomRowBeltObject2.GetComponent<UI2DSpriteAnimation> ().enabled = false;
		bottomRowBeltObject3.GetComponent<UI2DSpriteAnimation> ().enabled = false;
	} 

	/// <summary>
	/// Requests the questions for planetID at the difficulty stored under playerSelectedDiff, or
	/// the string "NULL" if that key is absent; the reply reaches ConvertedReturnGETJSON through
	/// Callback_GET.
	/// </summary>
	public void GETQuestion()
	{
		ServerRequest jcc = new ServerRequest();
		jcc.Callback_GET += new ServerRequest.CallbackEventHandler(ConvertedReturnGETJSON);
		StartCoroutine(jcc.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff","NULL")));
	}

	/// <summary>
	/// Parses the reply into sQuestions, which every later step reads. Online, the world score
	/// label gets the first top score if the list has entries and otherwise keeps its previous
	/// text; offline it reads "Offline". Then the story and tutorial prompt open.
	/// </summary>
	void ConvertedReturnGETJSON(string jsonStr)
	{
		print("jsonStr : "+jsonStr);

		sQuestions = JsonConvert.DeserializeObject<JsonResponseP231>(jsonStr);
		// The reply must contain data and data.status here; the question list is only read when a
		// question is built.
		playerCurrentDifficulty= sQuestions.data.status.difficulty.ToString();
		GameSetting.SetPlanetDiff(planetID,playerCurrentDifficulty);


		if (GameSetting.isOnline ()){
			if (sQuestions.data.planet_top_score.Count != 0) {
				worldScoreLabelObject.GetComponent<UILabel> ().text = sQuestions.data.planet_top_score [0].score.ToString ();
				resultPanel.GetComponent<ResultPageScript> ().setWorldScore (sQuestions.data.planet_top_score [0].score.ToString ());
			}
		} else {
			worldScoreLabelObject.GetComponent<UILabel> ().text = "Offline";
		}

		OnStoryPanelAfterGetQuestion();
	}

	/// <summary>
	/// Stops the timer and audio, scores the round through GameUtilZap.calculateGameResult, posts
	/// the result and opens the result panel. The question count passed is currentQuestionIndex
	/// minus one, which is 5 after a full round because the index then stands at 6.
	/// </summary>
	private IEnumerator StartCalculateResult()
	{
		
		isGaming = false;
		gameObject.GetComponent<AudioSource> ().Stop ();
		// Uses the status difficulty of the reply, not the question difficulty that chose the
		// layouts.
		diff = sQuestions.data.status.difficulty.ToString ();
		yield return new WaitForSeconds (0.2f);
		Debug.Log ("game end and calculating score");

		// The GameResult created here is replaced at once by the one the calculation returns.
		GameResult gr = new GameResult();
		gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), diff, userCorrectCount,
			(currentQuestionIndex-1), timeBonus, 60);
		print("gr.userScore : "+gr.userScore);
		// The posted result carries the score, pass state, status difficulty, the two badge flags
		// as strings and every recorded answer.
		JsonResultP231 jr = new JsonResultP231 ();
		BadgesP231 badges = new BadgesP231 ();
		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
		badges.speed = gr.isAcquiredSpeedBadge.ToString();

		jr.score = gr.userScore;
		jr.status = gr.isPassed.ToString();
		jr.difficulty = sQuestions.data.status.difficulty.ToString(); //gr.planetDifficulty
		jr.badges = badges;
		jr.answers = userAnswerArray;

		string serializedResult = JsonConvert.SerializeObject(jr);
		ServerRequest jcc = new ServerRequest();
		jcc.Callback_POST += new ServerRequest.CallbackEventHandler(sr_PostCallBack);
		// The post runs as a coroutine; the result panel opens without waiting for
		// sr_PostCallBack.
		StartCoroutine(jcc.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(),serializedResult));

		resultPanel.SetActive (true);
		gamePanel.SetActive (false);
		generalUIPanel.SetActive (false);
		// The world score text is read back from the label, so it is the top score, "Offline", or
		// whatever the label already held.
		resultPanel.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(),gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, rankNameArr, worldScoreLabelObject.GetComponent<UILabel> ().text, sQuestions.data.coin_rewards);
	}


	/// <summary>
	/// Only prints the server reply to the posted result.
	/// </summary>
	void sr_PostCallBack(string postResult)
	{
		print("postResult : " + postResult);
	}

	#region OnStoryCardPanel
	/// <summary>
	/// Swaps the loading panel for the game panel, sets the localized story text and opens the
	/// tutorial prompt, whose buttons start either the tutorial or the game.
	/// </summary>
	public void OnStoryPanelAfterGetQuestion()
	{
		loadingPanel.SetActive (false);
		gamePanel.SetActive (true);
		storyLabelObject.GetComponent<UILabel> ().text = GameSetting.GetLocalizedString(storyTextArray);
		tutorialConfirmationPanel.SetActive (true);
	}

	#endregion	// On Story Card Panel
	#region JsonP231

//	Json For Question
	[JsonObject(MemberSerialization.OptIn)]
	public class JsonResponseP231
	{
		/// <summary>
		/// Top level of the question reply; with MemberSerialization.OptIn only members marked
		/// JsonProperty are read or written, here and in every class below.
		/// </summary>
		public JsonResponseP231()
		{
		}

		[JsonProperty("status")]
		public string status { get; set; }

		/// <summary>
		/// Everything the game reads from the reply sits under data.
		/// </summary>
		[JsonProperty("data")]
		public ResponseDataP231 data { get; set; }
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class ResponseDataP231
	{
		public ResponseDataP231()
		{
		}

		/// <summary>
		/// planet.id is used for the score calculation and the result post.
		/// </summary>
		[JsonProperty("planet")]
		public ResponsePlanetP231 planet { get; set; }

		/// <summary>
		/// status.difficulty feeds GameSetting.SetPlanetDiff and the final scoring.
		/// </summary>
		[JsonProperty("status")]
		public ResponseStatusP231 status { get; set; }

		/// <summary>
		/// Passed unread to the result page.
		/// </summary>
		[JsonProperty("coin_rewards")]
		public ResponseCoinReward coin_rewards { get; set; }

		/// <summary>
		/// Only the score of element 0 is shown, and only when the list has entries.
		/// </summary>
		[JsonProperty("planet_top_score")]
		public List<PlanetTopScoreP231> planet_top_score { get; set; }

		/// <summary>
		/// Indexed at 1 to 5 for play and at 0 for the layout difficulty, so a round needs at least
		/// six entries.
		/// </summary>
		[JsonProperty("questions")]
		public List<ResponseQuestionsP231> questions { get; set; }
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class PlanetTopScoreP231
	{
		/// <summary>
		/// One leaderboard entry; only score is read in this class.
		/// </summary>
		public PlanetTopScoreP231()
		{
		}

		[JsonProperty("nickname1")]
		public string nickname1 { get; set; }

		[JsonProperty("nickname2")]
		public string nickname2 { get; set; }

		[JsonProperty("avatar")]
		public string avatar { get; set; }

		[JsonProperty("score")]
		public int score { get; set; }
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class ResponseQuestionsP231
	{
		public ResponseQuestionsP231()
		{
		}

		/// <summary>
		/// Copied into each AnswerP231 as question_id.
		/// </summary>
		[JsonProperty("id")]
		public int id { get; set; }

		/// <summary>
		/// A colon pair such as "2G:1N"; the three answer options use the same form.
		/// </summary>
		[JsonProperty("question")]
		public string question { get; set; }

		[JsonProperty("answer_option_1")]
		public string answer_option_1 { get; set; }

		[JsonProperty("answer_option_2")]
		public string answer_option_2 { get; set; }

		[JsonProperty("answer_option_3")]
		public string answer_option_3 { get; set; }

		/// <summary>
		/// Turned into a string and matched against "1" to "5" in SetUpRealQuestion.
		/// </summary>
		[JsonProperty("difficulty")]
		public int difficulty { get; set; }
	}

	//Data Planet info
	[JsonObject(MemberSerialization.OptIn)]
	public class ResponsePlanetP231
	{
		public ResponsePlanetP231()
		{
		}

		[JsonProperty("id")]
		public int id { get; set; }

		[JsonProperty("name")]
		public string name { get; set; }

		[JsonProperty("description")]
		public string description { get; set; }

		[JsonProperty("question_count")]
		public int question_count { get; set; }

		[JsonProperty("badges")]
		public BadgeGetP231 badges { get; set; }
	}

	//Subject info
	[JsonObject(MemberSerialization.OptIn)]
	public class SubjectP231
	{
		public SubjectP231()
		{
		}

		[JsonProperty("subject_code")]
		public string subject_code { get; set; }

		[JsonProperty("name")]
		public string name { get; set; }

		[JsonProperty("description")]
		public string description { get; set; }
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class ResponseSubjectsP231
	{
		public ResponseSubjectsP231()
		{
		}

		[JsonProperty("id")]
		public string id { get; set; }

		[JsonProperty("code")]
		public string code { get; set; }
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class ResponseStatusP231
	{
		/// <summary>
		/// Player status for the planet; difficulty is the field this class reads.
		/// </summary>
		public ResponseStatusP231()
		{
		}

		[JsonProperty("star")]
		public int star { get; set; }

		[JsonProperty("difficulty")]
		public int difficulty { get; set; }

		[JsonProperty("top_score")]
		public int top_score { get; set; }
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class BadgeGetP231
	{
		public BadgeGetP231()
		{
		}

		[JsonProperty("speed")]
		public string speed { get; set; }

		[JsonProperty("accuracy")]
		public string accuracy { get; set; }

		[JsonProperty("score_mul_base")]
		public string score_mul_base { get; set; }

		[JsonProperty("score_mul_accuracy")]
		public string score_mul_accuracy { get; set; }

		[JsonProperty("score_mul_speed")]
		public string score_mul_speed { get; set; }
	}

	//	Class for Json Post Result
	[JsonObject(MemberSerialization.OptIn)]
	public class JsonResultP231
	{
		/// <summary>
		/// Body posted after the round, serialized with JsonConvert.SerializeObject.
		/// </summary>
		public JsonResultP231()
		{
		}

		[JsonProperty("score")]
		public int score {get; set;}
		[JsonProperty("status")]
		public string status {get; set;}
		[JsonProperty("difficulty")]
		public string difficulty {get; set;}
		/// <summary>
		/// Holds the speed and accuracy results as text.
		/// </summary>
		[JsonProperty("badges")]
		public BadgesP231 badges{get; set;}
		[JsonProperty("answers")]
		public List<AnswerP231> answers {get; set;}
	}

	// 	Class for Answer Options
	[JsonObject(MemberSerialization.OptIn)]
	public class AnswerP231
	{
		// Default constructor
		public AnswerP231()
		{
		}

		/// <summary>
		/// One record per finished question: question_id of the shown question, the two slot inputs
		/// joined by a comma, and correct.
		/// </summary>
		[JsonProperty("question_id")]
		public int question_id {get; set;}

		[JsonProperty("answer")]
		public string answer {get; set;}

		/// <summary>
		/// 1 when both slots were right, 0 otherwise; set in StartFeedbackAnimation.
		/// </summary>
		[JsonProperty("correct")]
		public int correct {get; set;}
	}

	//	Sub dataclass
	[JsonObject(MemberSerialization.OptIn)]
	public class BadgesP231
	{
		// Default constructor
		public BadgesP231()
		{
		}

		[JsonProperty("speed")]
		public string speed {get; set;}

		[JsonProperty("accuracy")]
		public string accuracy {get; set;}
	}

	#endregion	// Json
}
