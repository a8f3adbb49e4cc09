/*
 * Runs a unit-conversion drag-and-drop round: it loads questions from the server, lays each one
 * out as two fixed cells plus three rows of value pairs, blanks two of those cells, and offers six
 * draggable options. The first two options hold the correct answers and the other four are random
 * distractors. Start requests questions through GETQuestion, and the reply leads to the story
 * panel and a tutorial prompt, after which either the tutorial loop or SetUpQuestion runs. Each
 * question runs ResetObjectsBeforeQuestion, RandomizeOptionArrangement, a difficulty setup and the
 * move-in animation, in that order. Submit leads to CheckAnswer and StartFeedbackAnimation, which
 * advances currentQuestionIndex and calls SetUpQuestion again. After question 5, or after a miss
 * in accuracy mode, StartCalculateResult scores the round and posts it.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine;

public partial class P44_GameManager_237 : MonoBehaviour
{
		/// <summary>
		/// Parsed server reply; it is null until ConvertedReturnGETJSON runs, and every question
		/// setup, feedback step and result step reads it.
		/// </summary>
		public JsonResponseP237 sQuestions;
		/// <summary>
		/// Record for the question being scored; StartFeedbackAnimation replaces it with a new
		/// object for each question before adding it to userAnswerArray, so earlier entries keep
		/// their values.
		/// </summary>
		public AnswerP237 userAnswer = new AnswerP237 ();
		/// <summary>
		/// One entry per scored question, in the order answered; sent as the answers list of the
		/// result.
		/// </summary>
		public List<AnswerP237> userAnswerArray = new List<AnswerP237> ();
		/// <summary>
		/// Number of questions with both slots right; shown as this count times 1000, passed to the
		/// score calculation, and set back to 0 on a miss in accuracy mode.
		/// </summary>
		public int userCorrectCount;

		/// <summary>
		/// Sent with the question request and used as the key when the difficulty is stored in
		/// GameSetting.
		/// </summary>
		string planetID = "237";
		string gameTitle = "Toy Converter";
		/// <summary>
		/// Handed to the result page together with the rank that the score calculation returns.
		/// </summary>
		string[] rankNameArr = new string[]{ "Beginner", "Rookie", "Captain", "Ranger", "Champion" };
		/// <summary>
		/// True from the first SetUpQuestion until StartCalculateResult; while it is true, Update
		/// drains timeBonus, and that includes the feedback animations between questions.
		/// </summary>
		public bool isGaming;
		public bool isOffGame;
		public bool isEndGame;
		public GameSetting.GameTypeID gameTypeID;
		/// <summary>
		/// Difficulty from the reply's status block, copied into GameSetting for this planet.
		/// </summary>
		string playerCurrentDifficulty;
		/// <summary>
		/// Holds the question level while questions are set up, choosing the SetUpDifficulty
		/// method, and is overwritten with the status difficulty before the result is calculated.
		/// </summary>
		string diff = string.Empty;
		int rank;

		/// <summary>
		/// Seconds left, counting down from 240 in Update with no lower clamp; whatever remains is
		/// handed to the score calculation.
		/// </summary>
		float timeBonus = 240.0f;
		/// <summary>
		/// 1-based question number, set to 1 in Start; it also indexes sQuestions.data.questions,
		/// and a value above 5 ends the round, so the list needs at least six entries.
		/// </summary>
		public int currentQuestionIndex;

		public GameObject gamePanel;
		public GameObject loadingPanel;
		public GameObject resultPanel;
		public GameObject generalUIPanel;
		public GameObject pauseGamePanel;
		public GameObject progressBarPanel;
		public GameObject feedbackPanel;
		public GameObject storyCardPanel;
		public GameObject tutorialConfirmationPanel;

		public GameObject storyLabelObject;

		/// <summary>
		/// Localized through GameSetting before it is put on the story label.
		/// </summary>
		string storyTextArray = "We are making dolls for children.";

		/// <summary>
		/// Routes Submit to CheckTutorialAnswer instead of CheckAnswer; it is true only between the
		/// Yes tutorial button and the Continue button.
		/// </summary>
		public bool isInteractiveTutorial;

		string tutorialText1 = "Read the question, then drag the answers to the correct places.";
		string tutorialWrongFeedbackString = "That's not right. Try again.";
		string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";



		public GameObject userScoreLabelObject;
		public GameObject worldScoreLabelObject;


		public GameObject questionObject1;
		public GameObject questionObject2;

		/// <summary>
		/// Design positions of the six value cells, captured in Start before any reset moves them;
		/// the move-in animation tweens each cell back to its own position, and the move-out
		/// animation reuses their x values.
		/// </summary>
		private Vector3 initialQuestionObjectLeft1Position;
		private Vector3 initialQuestionObjectLeft2Position;
		private Vector3 initialQuestionObjectLeft3Position;
		private Vector3 initialQuestionObjectRight1Position;
		private Vector3 initialQuestionObjectRight2Position;
		private Vector3 initialQuestionObjectRight3Position;

		/// <summary>
		/// Index i of the left and right arrays forms row i of the value table, filled from the row
		/// i+1 strings unless a difficulty setup swaps the row's two values across columns.
		/// </summary>
		public GameObject[] leftSlotObjectArray = new GameObject[3];
		public GameObject[] rightSlotObjectArray = new GameObject[3];

		/// <summary>
		/// Options 0 and 1 are loaded with the two correct answers by SetUpQuestionSlot; options 2
		/// to 5 get random distractors.
		/// </summary>
		public GameObject[] optionObjectArray = new GameObject[6];
		/// <summary>
		/// Screen spots for the options; randomArrangementArray maps each option index to one spot,
		/// so the correct answers land in random places.
		/// </summary>
		public GameObject[] optionPositionObjectArray = new GameObject[6];
		/// <summary>
		/// Rebuilt as a permutation of 0 to 5 for every question; it must be filled before
		/// SetUpQuestionSlot and RandomizeOptionValueAndSpriteType read it.
		/// </summary>
		public int[] randomArrangementArray = new int[6];


		/// <summary>
		/// The two blanked cells of the current question, set by SetUpQuestionSlot and read by the
		/// move-in animation and both answer checks.
		/// </summary>
		public GameObject slot1Object;
		public GameObject slot2Object;


		/// <summary>
		/// Raw server strings of the form value=value, for example 1m=100cm; each is split on '='
		/// into the left and right strings below.
		/// </summary>
		public string questionString;
		public string optionStringRow1;
		public string optionStringRow2;
		public string optionStringRow3;
		public string questionLeftString;
		public string questionRightString;
		public string slotLeft1String;
		public string slotLeft2String;
		public string slotLeft3String;
		public string slotRight1String;
		public string slotRight2String;
		public string slotRight3String;

		/// <summary>
		/// Unit of the question's left and right side, and how many right units make one left unit;
		/// for example m, cm and 100. Distractors are built from these.
		/// </summary>
		public string measurementType1;
		public string measurementType2;
		public int measurementRatio;

		/// <summary>
		/// Random layout choice for the current question: 0 to 2 for levels 1 and 2, and 0 to 5 for
		/// levels 3 to 5.
		/// </summary>
		public int randomPairSlotID;

		public GameObject submitButtonObject;

		public GameObject optionObjectPositionArea;

		public GameObject leftRowBeltObject;
		public GameObject rightRowBeltObject;

		public GameObject bottomRowBeltObject1;
		public GameObject bottomRowBeltObject2;
		public GameObject bottomRowBeltObject3;

		public GameObject machineBottomPartObject;

		public GameObject leftDoorObject;
		public GameObject rightDoorObject;

		public GameObject lightGlow;

		/// <summary>
		/// Four result lights; 0 and 1 report slot1Object, while 2 and 3 report slot2Object.
		/// </summary>
		public GameObject[] lightIndicatorObjectArray = new GameObject[4];

		public GameObject pFeedbackObject;
		public GameObject nFeedbackObject;

		public AudioClip pFeedbackAudio;
		public AudioClip nFeedbackAudio;
		public AudioClip machineShakeAudio;
		public AudioClip doorOpenAudio;

		public TutorialObjectsManagerScript tutorialObjectsScript;

		/// <summary>
		/// Five dolls; one is picked at random to act out each result.
		/// </summary>
		public GameObject[] dollObjectArray = new GameObject[5];


		// Use this for initialization
		void Start ()
		{
				// The first question read is entry 1 of the questions list.
				currentQuestionIndex = 1;

				isInteractiveTutorial = false;

				// The tutorial highlights and the submit button stay off until a question is on
				// screen.
				OnOffAllInteractiveTutorialObjects (false);
				OnOffButtons (false);

				// These must be captured before ResetObjectsBeforeQuestion parks the cells at y
				// 800, or the move-in tweens would aim at the parked spot.
				initialQuestionObjectLeft1Position = leftSlotObjectArray [0].transform.localPosition;
				initialQuestionObjectLeft2Position = leftSlotObjectArray [1].transform.localPosition;
				initialQuestionObjectLeft3Position = leftSlotObjectArray [2].transform.localPosition;
				initialQuestionObjectRight1Position = rightSlotObjectArray [0].transform.localPosition;
				initialQuestionObjectRight2Position = rightSlotObjectArray [1].transform.localPosition;
				initialQuestionObjectRight3Position = rightSlotObjectArray [2].transform.localPosition;

				// The belt animations run only while objects travel; the animation coroutines
				// switch them on and off.
				leftRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = false;
				rightRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = false;

				bottomRowBeltObject1.GetComponent<UI2DSpriteAnimation> ().enabled = false;
				bottomRowBeltObject2.GetComponent<UI2DSpriteAnimation> ().enabled = false;
				bottomRowBeltObject3.GetComponent<UI2DSpriteAnimation> ().enabled = false;


				tutorialConfirmationPanel.SetActive (false);
				progressBarPanel.SetActive (true);
				gamePanel.SetActive (false);
				storyCardPanel.SetActive (false);
				resultPanel.SetActive (false);

				feedbackPanel.SetActive (false);

				// The loading panel stays up until the question reply arrives and
				// OnStoryPanelAfterGetQuestion swaps it for the game panel.
				loadingPanel.SetActive (true);

				// The request runs asynchronously; the round carries on in ConvertedReturnGETJSON
				// when the reply comes.
				GETQuestion ();
		}


		void Update ()
		{		
				// Time drains only while a round is active, so loading, story and tutorial time is
				// not counted.
				if (isGaming) {
						timeBonus -= Time.deltaTime;
				}
		}


		/// <summary>
		/// Starts the tutorial; the real questions begin only when OnClickContinueGameButton is
		/// pressed after a correct tutorial answer.
		/// </summary>
		public void OnClickYesTutorialButton ()
		{
				tutorialConfirmationPanel.SetActive (false);

				isInteractiveTutorial = true;
				StartCoroutine (StartInteractiveTutorialAnimation ());
		}


		/// <summary>
		/// Skips the tutorial and shows question currentQuestionIndex, which is still 1 at this
		/// point.
		/// </summary>
		public void OnClickNoTutorialButton ()
		{
				tutorialConfirmationPanel.SetActive (false);

				isInteractiveTutorial = false;
				SetUpQuestion ();
		}

	
		/// <summary>
		/// Reached from the continue panel that StartTutorialFeedbackAnimation opens after a
		/// correct tutorial answer; clearing the flag sends later submits to CheckAnswer.
		/// </summary>
		public void OnClickContinueGameButton ()
		{
				tutorialObjectsScript.OffInteractiveTutorialMainPanel ();

				isInteractiveTutorial = false;
				SetUpQuestion ();
		}


		/// <summary>
		/// The submit collider is enabled only at the end of the move-in animation and disabled
		/// when feedback starts, so this runs once for each presented question.
		/// </summary>
		public void OnClickSubmitButton ()
		{
				Debug.Log ("pressing submit button");

				if (!isInteractiveTutorial) {
						CheckAnswer ();
				} else {
						CheckTutorialAnswer ();
				}
		}


		/// <summary>
		/// Rebuilds the current question from scratch: the cells are reset, and the arrangement,
		/// the blanked cells and the distractors are drawn again, so the layout can change while
		/// the question data stays the same.
		/// </summary>
		public void OnClickResetButton ()
		{
				Debug.Log ("pressing reset button");

				SetUpQuestion ();
		}


		/// <summary>
		/// Called when an option is dropped on a slot. The slot counts as correct only when the
		/// option's value and its sprite type both equal what the slot expects, so the right number
		/// with the wrong type fails. The pick is recorded on the slot for CheckAnswer. The slot's
		/// collider is then switched off, so no second option can be dropped on it until
		/// PutOptionOutSlot frees it.
		/// </summary>
		public void PutOptionInSlotAndCheckIsCorrect (GameObject in_optionObject, GameObject in_slotObject)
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

				Debug.Log ("check is correct, slot answer value: " + in_slotObject.GetComponent<P44_QuestionSlotScript> ().optionValue + ", slot answer sprite type:" + in_slotObject.GetComponent<P44_QuestionSlotScript> ().optionSpriteType + "," + in_slotObject.GetComponent<P44_QuestionSlotScript> ().isCorrect);
		}


		/// <summary>
		/// Undoes PutOptionInSlotAndCheckIsCorrect when an option is taken back out: the slot drops
		/// the pick, reads as empty and wrong, and accepts drops again.
		/// </summary>
		public void PutOptionOutSlot (GameObject in_optionObject, GameObject in_slotObject)
		{		
				in_slotObject.GetComponent<P44_QuestionSlotScript> ().userInputValue = "0";
				in_slotObject.GetComponent<P44_QuestionSlotScript> ().userSpriteType = string.Empty;

				in_slotObject.GetComponent<P44_QuestionSlotScript> ().isFilled = false;
				in_slotObject.GetComponent<P44_QuestionSlotScript> ().isCorrect = false;

				in_slotObject.GetComponent<P44_QuestionSlotScript> ().OnOffCollider (true);
		}


		#region setup question


		/// <summary>
		/// Level 1 shows every left cell and blanks two of the three right cells. randomPairSlotID
		/// picks the right cell that stays visible; for example, 1 keeps row 2 on show and blanks
		/// rows 1 and 3, whose right values become the correct options. Distractor base numbers run
		/// from 2 to 19.
		/// </summary>
		void SetUpDifficulty1 ()
		{
				Debug.Log ("Set up difficulty 1");
				leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
				leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
				leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);

				// The integer overload of Random.Range excludes its upper bound, so this gives 0,
				// 1 or 2.
				randomPairSlotID = UnityEngine.Random.Range (0, 3);
				Debug.Log ("random pair slot id:" + randomPairSlotID);

				switch (randomPairSlotID) {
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

				// Runs after the correct options are placed, because it fills only options 2 to 5.
				RandomizeOptionValueAndSpriteType (2, 20);
		}


		/// <summary>
		/// Level 2 mirrors level 1: it shows every right cell and blanks two left cells, with
		/// distractor base numbers from 2 to 29.
		/// </summary>
		void SetUpDifficulty2 ()
		{
				Debug.Log ("Set up difficulty 2");
				rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
				rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
				rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);

				randomPairSlotID = UnityEngine.Random.Range (0, 3);
				Debug.Log ("random pair slot id:" + randomPairSlotID);

				switch (randomPairSlotID) {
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

				RandomizeOptionValueAndSpriteType (2, 30);
		}


		/// <summary>
		/// Level 3: each of the six randomPairSlotID cases decides, row by row, whether the row's
		/// two values sit in their own columns or swapped, so each column can mix both units.
		/// randomOptionSlotPairID then blanks two of the three right-column cells. The strings
		/// passed to SetUpQuestionSlot are the values those cells were just given, so each answer
		/// is the value the blanked cell would have shown. Distractor base numbers run from 2 to
		/// 19.
		/// </summary>
		void SetUpDifficulty3 ()
		{
				Debug.Log ("Set up difficulty 3");

				// 0 to 5, one value for each column arrangement below.
				randomPairSlotID = UnityEngine.Random.Range (0, 6);

				// 0 to 2, picking the blanked pair of right cells: rows 1 and 2, rows 1 and 3, or
				// rows 2 and 3.
				int randomOptionSlotPairID = UnityEngine.Random.Range (0, 3);
				Debug.Log ("random pair slot id:" + randomPairSlotID);

				switch (randomPairSlotID) {
				case 0:
						leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
						rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
						leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
						rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
						leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);
						rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);
						if (randomOptionSlotPairID == 0) {		
								SetUpQuestionSlot (slotRight1String, slotLeft2String, rightSlotObjectArray [0], rightSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 1) {
								SetUpQuestionSlot (slotRight1String, slotRight3String, rightSlotObjectArray [0], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 2) {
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
						if (randomOptionSlotPairID == 0) {
								SetUpQuestionSlot (slotLeft1String, slotRight2String, rightSlotObjectArray [0], rightSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 1) {
								SetUpQuestionSlot (slotLeft1String, slotLeft3String, rightSlotObjectArray [0], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 2) {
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
						if (randomOptionSlotPairID == 0) {
								SetUpQuestionSlot (slotRight1String, slotLeft2String, rightSlotObjectArray [0], rightSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 1) {
								SetUpQuestionSlot (slotRight1String, slotLeft3String, rightSlotObjectArray [0], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 2) {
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
						if (randomOptionSlotPairID == 0) {
								SetUpQuestionSlot (slotLeft1String, slotRight2String, rightSlotObjectArray [0], rightSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 1) {
								SetUpQuestionSlot (slotLeft1String, slotRight3String, rightSlotObjectArray [0], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 2) {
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
						if (randomOptionSlotPairID == 0) {
								SetUpQuestionSlot (slotRight1String, slotRight2String, rightSlotObjectArray [0], rightSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 1) {
								SetUpQuestionSlot (slotRight1String, slotLeft3String, rightSlotObjectArray [0], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 2) {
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
						if (randomOptionSlotPairID == 0) {
								SetUpQuestionSlot (slotLeft1String, slotLeft2String, rightSlotObjectArray [0], rightSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 1) {
								SetUpQuestionSlot (slotLeft1String, slotRight3String, rightSlotObjectArray [0], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 2) {
								SetUpQuestionSlot (slotLeft2String, slotRight3String, rightSlotObjectArray [1], rightSlotObjectArray [2]);
						}
						break;
				default:
						Debug.Log ("error in set up difficulty 3");
						break;
				}

				RandomizeOptionValueAndSpriteType (2, 20);
		}


		/// <summary>
		/// Level 4 uses the same six column arrangements as level 3 but blanks two cells of the
		/// left column instead, with distractor base numbers from 2 to 29.
		/// </summary>
		void SetUpDifficulty4 ()
		{
				Debug.Log ("Set up difficulty 4");

				randomPairSlotID = UnityEngine.Random.Range (0, 6);

				int randomOptionSlotPairID = UnityEngine.Random.Range (0, 3);
				Debug.Log ("random pair slot id:" + randomPairSlotID);

				switch (randomPairSlotID) {
				case 0:
						leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
						rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
						leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
						rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
						leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);
						rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);
						if (randomOptionSlotPairID == 0) {
								SetUpQuestionSlot (slotLeft1String, slotRight2String, leftSlotObjectArray [0], leftSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 1) {
								SetUpQuestionSlot (slotLeft1String, slotLeft3String, leftSlotObjectArray [0], leftSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 2) {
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
						if (randomOptionSlotPairID == 0) {
								SetUpQuestionSlot (slotRight1String, slotLeft2String, leftSlotObjectArray [0], leftSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 1) {
								SetUpQuestionSlot (slotRight1String, slotRight3String, leftSlotObjectArray [0], leftSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 2) {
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
						if (randomOptionSlotPairID == 0) {
								SetUpQuestionSlot (slotLeft1String, slotRight2String, leftSlotObjectArray [0], leftSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 1) {
								SetUpQuestionSlot (slotLeft1String, slotRight3String, leftSlotObjectArray [0], leftSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 2) {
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
						if (randomOptionSlotPairID == 0) {
								SetUpQuestionSlot (slotRight1String, slotLeft2String, leftSlotObjectArray [0], leftSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 1) {
								SetUpQuestionSlot (slotRight1String, slotLeft3String, leftSlotObjectArray [0], leftSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 2) {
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
						if (randomOptionSlotPairID == 0) {
								SetUpQuestionSlot (slotLeft1String, slotLeft2String, leftSlotObjectArray [0], leftSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 1) {
								SetUpQuestionSlot (slotLeft1String, slotRight3String, leftSlotObjectArray [0], leftSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 2) {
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
						if (randomOptionSlotPairID == 0) {
								SetUpQuestionSlot (slotRight1String, slotRight2String, leftSlotObjectArray [0], leftSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 1) {
								SetUpQuestionSlot (slotRight1String, slotLeft3String, leftSlotObjectArray [0], leftSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 2) {
								SetUpQuestionSlot (slotRight2String, slotLeft3String, leftSlotObjectArray [1], leftSlotObjectArray [2]);
						}
						break;
				default:
						Debug.Log ("error in set up difficulty 4");
						break;
				}

				RandomizeOptionValueAndSpriteType (2, 30);
		}


		/// <summary>
		/// Level 5 uses the same six column arrangements but blanks one left cell and one right
		/// cell, so the two answers sit in different columns and can sit in different rows.
		/// Distractor base numbers run from 2 to 29.
		/// </summary>
		void SetUpDifficulty5 ()
		{
				Debug.Log ("Set up difficulty 5");

				randomPairSlotID = UnityEngine.Random.Range (0, 6);

				//3~8
				int randomOptionSlotPairID = UnityEngine.Random.Range (3, 9);


				Debug.Log ("random pair slot id:" + randomPairSlotID + "random slot type: " + randomOptionSlotPairID);

				switch (randomPairSlotID) {
				case 0:
						leftSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft1String);
						rightSlotObjectArray [0].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight1String);
						leftSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight2String);
						rightSlotObjectArray [1].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft2String);
						leftSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotLeft3String);
						rightSlotObjectArray [2].GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slotRight3String);
						if (randomOptionSlotPairID == 0) {
								SetUpQuestionSlot (slotLeft1String, slotRight3String, leftSlotObjectArray [0], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 1) {
								SetUpQuestionSlot (slotLeft1String, slotLeft2String, leftSlotObjectArray [0], rightSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 2) {
								SetUpQuestionSlot (slotRight2String, slotRight1String, leftSlotObjectArray [1], rightSlotObjectArray [0]);
						} else if (randomOptionSlotPairID == 3) {
								SetUpQuestionSlot (slotLeft1String, slotLeft2String, leftSlotObjectArray [0], rightSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 4) {
								SetUpQuestionSlot (slotLeft1String, slotRight3String, leftSlotObjectArray [0], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 5) {
								SetUpQuestionSlot (slotRight2String, slotRight1String, leftSlotObjectArray [1], rightSlotObjectArray [0]);
						} else if (randomOptionSlotPairID == 6) {
								SetUpQuestionSlot (slotRight2String, slotRight3String, leftSlotObjectArray [1], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 7) {
								SetUpQuestionSlot (slotLeft3String, slotRight1String, leftSlotObjectArray [2], rightSlotObjectArray [0]);
						} else if (randomOptionSlotPairID == 8) {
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
						if (randomOptionSlotPairID == 0) {
								SetUpQuestionSlot (slotRight1String, slotLeft1String, leftSlotObjectArray [0], rightSlotObjectArray [0]);
						} else if (randomOptionSlotPairID == 1) {
								SetUpQuestionSlot (slotLeft2String, slotRight2String, leftSlotObjectArray [1], rightSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 2) {
								SetUpQuestionSlot (slotRight3String, slotLeft3String, leftSlotObjectArray [2], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 3) {
								SetUpQuestionSlot (slotRight1String, slotRight2String, leftSlotObjectArray [0], rightSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 4) {
								SetUpQuestionSlot (slotRight1String, slotLeft3String, leftSlotObjectArray [0], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 5) {
								SetUpQuestionSlot (slotLeft2String, slotLeft1String, leftSlotObjectArray [1], rightSlotObjectArray [0]);
						} else if (randomOptionSlotPairID == 6) {
								SetUpQuestionSlot (slotLeft2String, slotLeft3String, leftSlotObjectArray [1], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 7) {
								SetUpQuestionSlot (slotRight3String, slotLeft1String, leftSlotObjectArray [2], rightSlotObjectArray [0]);
						} else if (randomOptionSlotPairID == 8) {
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
						if (randomOptionSlotPairID == 0) {
								SetUpQuestionSlot (slotLeft1String, slotRight1String, leftSlotObjectArray [0], rightSlotObjectArray [0]);
						} else if (randomOptionSlotPairID == 1) {
								SetUpQuestionSlot (slotRight2String, slotLeft2String, leftSlotObjectArray [1], rightSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 2) {
								SetUpQuestionSlot (slotRight3String, slotLeft3String, leftSlotObjectArray [2], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 3) {
								SetUpQuestionSlot (slotLeft1String, slotLeft2String, leftSlotObjectArray [0], rightSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 4) {
								SetUpQuestionSlot (slotLeft1String, slotLeft3String, leftSlotObjectArray [0], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 5) {
								SetUpQuestionSlot (slotRight2String, slotRight1String, leftSlotObjectArray [1], rightSlotObjectArray [0]);
						} else if (randomOptionSlotPairID == 6) {
								SetUpQuestionSlot (slotRight2String, slotLeft3String, leftSlotObjectArray [1], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 7) {
								SetUpQuestionSlot (slotRight3String, slotRight1String, leftSlotObjectArray [2], rightSlotObjectArray [0]);
						} else if (randomOptionSlotPairID == 8) {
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
						if (randomOptionSlotPairID == 0) {
								SetUpQuestionSlot (slotRight1String, slotLeft1String, leftSlotObjectArray [0], rightSlotObjectArray [0]);
						} else if (randomOptionSlotPairID == 1) {
								SetUpQuestionSlot (slotLeft2String, slotRight2String, leftSlotObjectArray [1], rightSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 2) {
								SetUpQuestionSlot (slotLeft3String, slotRight3String, leftSlotObjectArray [2], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 3) {
								SetUpQuestionSlot (slotRight1String, slotRight2String, leftSlotObjectArray [0], rightSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 4) {
								SetUpQuestionSlot (slotRight1String, slotRight3String, leftSlotObjectArray [0], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 5) {
								SetUpQuestionSlot (slotLeft2String, slotLeft1String, leftSlotObjectArray [1], rightSlotObjectArray [0]);
						} else if (randomOptionSlotPairID == 6) {
								SetUpQuestionSlot (slotLeft2String, slotRight3String, leftSlotObjectArray [1], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 7) {
								SetUpQuestionSlot (slotLeft3String, slotLeft1String, leftSlotObjectArray [2], rightSlotObjectArray [0]);
						} else if (randomOptionSlotPairID == 8) {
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
						if (randomOptionSlotPairID == 0) {
								SetUpQuestionSlot (slotLeft1String, slotRight1String, leftSlotObjectArray [0], rightSlotObjectArray [0]);
						} else if (randomOptionSlotPairID == 1) {
								SetUpQuestionSlot (slotLeft2String, slotRight2String, leftSlotObjectArray [1], rightSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 2) {
								SetUpQuestionSlot (slotRight3String, slotLeft3String, leftSlotObjectArray [2], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 3) {
								SetUpQuestionSlot (slotLeft1String, slotRight2String, leftSlotObjectArray [0], rightSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 4) {
								SetUpQuestionSlot (slotLeft1String, slotLeft3String, leftSlotObjectArray [0], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 5) {
								SetUpQuestionSlot (slotLeft2String, slotRight1String, leftSlotObjectArray [1], rightSlotObjectArray [0]);
						} else if (randomOptionSlotPairID == 6) {
								SetUpQuestionSlot (slotLeft2String, slotLeft3String, leftSlotObjectArray [1], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 7) {
								SetUpQuestionSlot (slotRight3String, slotRight1String, leftSlotObjectArray [2], rightSlotObjectArray [0]);
						} else if (randomOptionSlotPairID == 8) {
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
						if (randomOptionSlotPairID == 0) {
								SetUpQuestionSlot (slotRight1String, slotLeft1String, leftSlotObjectArray [0], rightSlotObjectArray [0]);
						} else if (randomOptionSlotPairID == 1) {
								SetUpQuestionSlot (slotRight2String, slotLeft2String, leftSlotObjectArray [1], rightSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 2) {
								SetUpQuestionSlot (slotLeft3String, slotRight3String, leftSlotObjectArray [2], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 3) {
								SetUpQuestionSlot (slotRight1String, slotLeft2String, leftSlotObjectArray [0], rightSlotObjectArray [1]);
						} else if (randomOptionSlotPairID == 4) {
								SetUpQuestionSlot (slotRight1String, slotRight3String, leftSlotObjectArray [0], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 5) {
								SetUpQuestionSlot (slotRight2String, slotLeft1String, leftSlotObjectArray [1], rightSlotObjectArray [0]);
						} else if (randomOptionSlotPairID == 6) {
								SetUpQuestionSlot (slotRight2String, slotRight3String, leftSlotObjectArray [1], rightSlotObjectArray [2]);
						} else if (randomOptionSlotPairID == 7) {
								SetUpQuestionSlot (slotLeft3String, slotLeft1String, leftSlotObjectArray [2], rightSlotObjectArray [0]);
						} else if (randomOptionSlotPairID == 8) {
								SetUpQuestionSlot (slotLeft3String, slotLeft2String, leftSlotObjectArray [2], rightSlotObjectArray [1]);
						} 
						break;
				default:
						Debug.Log ("error in set up difficulty 5");
						break;
				}

				RandomizeOptionValueAndSpriteType (2, 30);
		}


		/// <summary>
		/// Builds a random permutation of 0 to 5 by rejection: it draws an index and keeps it only
		/// if it is not already stored, until six are kept. For example, draws of 4, 1, 4, 0, 5, 2,
		/// 3 give 4, 1, 0, 5, 2, 3, with the second 4 discarded. Each draw succeeds with a chance
		/// of at least one in six, so the loop ends.
		/// </summary>
		void RandomizeOptionArrangement ()
		{
				Debug.Log ("randomize options arrangement");

				// A new array each time, so values from the previous question cannot block draws.
				randomArrangementArray = new int[6];

				// -1 marks an empty cell; it can never equal a drawn index, so empty cells never
				// count as repeats.
				for (int i = 0; i < randomArrangementArray.Length; i++) {
						randomArrangementArray [i] = -1;
				}

				int chosenArrangementID = 0;

				bool isItRepeated = false;

				do {
						isItRepeated = false;
						int randomArrangementID = UnityEngine.Random.Range (0, 6);

						for (int i = 0; i < randomArrangementArray.Length; i++) {
								if (randomArrangementID == randomArrangementArray [i]) {
										isItRepeated = true;
										break;
								}
						}

						if (isItRepeated == false) {
								randomArrangementArray [chosenArrangementID] = randomArrangementID;
								chosenArrangementID++;
						}

				} while (chosenArrangementID < 6);
		}


		/// <summary>
		/// Fills options 2 to 5 with distractors. Each one draws a base number from in_min up to,
		/// but not including, in_max, plus a coin flip for the unit. Heads writes the number in the
		/// left unit. Tails multiplies it by measurementRatio and writes it in the right unit. For
		/// example, with m, cm and ratio 100, a base of 7 gives either 7m or 700cm.
		/// </summary>
		void RandomizeOptionValueAndSpriteType (int in_min, int in_max)
		{
				Debug.Log ("randomize 4 other options");

				// Starts at 2 because options 0 and 1 hold the correct answers.
				for (int i = 2; i < optionObjectArray.Length; i++) {
						int randomAnswerInteger = UnityEngine.Random.Range (in_min, in_max);
						int randomMeasurementTypeChoice = UnityEngine.Random.Range (0, 2);

						string randomMeasurementString = string.Empty;

						if (randomMeasurementTypeChoice == 0) {
								Debug.Log ("random answer for left: " + randomAnswerInteger);

								randomMeasurementString = randomAnswerInteger.ToString () + measurementType1;
						} else if (randomMeasurementTypeChoice == 1) {
								randomAnswerInteger *= measurementRatio;
								Debug.Log ("random answer for right: " + randomAnswerInteger + ", measurementRatio: " + measurementRatio);

								randomMeasurementString = randomAnswerInteger.ToString () + measurementType2;
						}
						// Reads randomArrangementArray, so RandomizeOptionArrangement must already
						// have run for this question.
						optionObjectArray [i].GetComponent<P44_OptionScript> ().SetUpOptionObject237 (randomMeasurementString, optionPositionObjectArray [randomArrangementArray [i]]);
				}
		}


		/// <summary>
		/// Turns two cells into drop slots that expect the given strings, and loads those strings
		/// into options 0 and 1 at their arranged spots. It also remembers the two cells as
		/// slot1Object and slot2Object. Callers first give each cell its value and then call this,
		/// so the option-slot setup is the last call made on those cells.
		/// </summary>
		void SetUpQuestionSlot (string in_slot1OptionString, string in_slot2OptionString, GameObject in_slot1Object, GameObject in_slot2Object)
		{
				in_slot1Object.GetComponent<P44_QuestionSlotScript> ().SetUpOptionSlot237 (in_slot1OptionString);
				in_slot2Object.GetComponent<P44_QuestionSlotScript> ().SetUpOptionSlot237 (in_slot2OptionString);

				optionObjectArray [0].GetComponent<P44_OptionScript> ().SetUpOptionObject237 (in_slot1OptionString, optionPositionObjectArray [randomArrangementArray [0]]);
				optionObjectArray [1].GetComponent<P44_OptionScript> ().SetUpOptionObject237 (in_slot2OptionString, optionPositionObjectArray [randomArrangementArray [1]]);

				// Kept for the two answer checks and for enabling these cells' colliders at the
				// end of the move-in animation.
				slot1Object = in_slot1Object;
				slot2Object = in_slot2Object;
		}


		/// <summary>
		/// Tutorial version of SetUpQuestion: the same reset, arrangement and move-in steps, but
		/// with the fixed question from SetUpDummyQuestion, and without setting isGaming, so the
		/// timer does not run.
		/// </summary>
		void SetUpInteractiveTutorialQuestion ()
		{	
				Debug.Log ("set up tutorial question");
				ResetObjectsBeforeQuestion ();
				RandomizeOptionArrangement ();

				SetUpDummyQuestion ();

				StartCoroutine (StartQuestionObjectsMoveInScreenAnimation ());
		}


		void SetUpQuestion ()
		{
				// After the feedback for question 5, the index becomes 6, which lands here and
				// starts scoring.
				if (currentQuestionIndex > 5) {
						Debug.Log ("5th questions already!!");
						StartCoroutine (StartCalculateResult ());

						return;
				}

				Debug.Log ("set up question " + currentQuestionIndex);

				// The order matters: cells are cleared first, then the arrangement is drawn
				// because SetUpRealQuestion places options through it, and only then does the
				// move-in animation start.
				ResetObjectsBeforeQuestion ();
				RandomizeOptionArrangement ();

				SetUpRealQuestion ();

				StartCoroutine (StartQuestionObjectsMoveInScreenAnimation ());

				// Also set on every later question; the timer keeps running through the feedback
				// animations between questions.
				isGaming = true;
				Debug.Log ("game start with question slide: ");
		}


		/// <summary>
		/// Fixed tutorial question 1m=100cm with rows 2m=200cm, 4m=400cm and 5m=500cm. Parsing
		/// gives units m and cm with ratio 100. The level 1 layout always blanks two right cells,
		/// so the answers are two of 200cm, 400cm and 500cm.
		/// </summary>
		void SetUpDummyQuestion ()
		{
				questionString = "1m=100cm";

				optionStringRow1 = "2m=200cm";
				optionStringRow2 = "4m=400cm";
				optionStringRow3 = "5m=500cm";

				string[] questionSplitedStrings = questionString.Split ('=');
				string[] optionSplitedStringsRow1 = optionStringRow1.Split ('=');
				string[] optionSplitedStringsRow2 = optionStringRow2.Split ('=');
				string[] optionSplitedStringsRow3 = optionStringRow3.Split ('=');

				Debug.Log ("Set up difficulty 1: " + questionSplitedStrings.Length + ", " + optionSplitedStringsRow1.Length + ", " + optionSplitedStringsRow2.Length + ", " + optionSplitedStringsRow3.Length);

				questionLeftString = questionSplitedStrings [0];
				questionRightString = questionSplitedStrings [1];

				slotLeft1String = optionSplitedStringsRow1 [0];
				slotLeft2String = optionSplitedStringsRow2 [0];
				slotLeft3String = optionSplitedStringsRow3 [0];

				slotRight1String = optionSplitedStringsRow1 [1];
				slotRight2String = optionSplitedStringsRow2 [1];
				slotRight3String = optionSplitedStringsRow3 [1];

				measurementType1 = ReturnMeasurementType (questionLeftString);
				measurementType2 = ReturnMeasurementType (questionRightString);

				measurementRatio = ReturnedMeasurementRatio (measurementType1, measurementType2);

				questionObject1.GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (questionLeftString);
				questionObject2.GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (questionRightString);

				questionObject1.GetComponent<P44_QuestionSlotScript> ().MakeSpritePixelPerfect ();
				questionObject2.GetComponent<P44_QuestionSlotScript> ().MakeSpritePixelPerfect ();

				Debug.Log ("Set up question and slots: " + questionLeftString + ", " + questionRightString + ", " + optionSplitedStringsRow2.Length + ", " + optionSplitedStringsRow3.Length);

				SetUpDifficulty1 ();
		}


		/// <summary>
		/// Loads question currentQuestionIndex from the reply and lays it out. Each string must
		/// contain '=', or reading index 1 of the split throws. The level is read from entry 0 of
		/// the questions list for every question and picks one of the five SetUpDifficulty methods;
		/// any other level picks none of them.
		/// </summary>
		void SetUpRealQuestion ()
		{
				diff = sQuestions.data.questions[0].difficulty.ToString();
				
				questionString = sQuestions.data.questions [currentQuestionIndex].question;

				optionStringRow1 = sQuestions.data.questions [currentQuestionIndex].answer_option_1;
				optionStringRow2 = sQuestions.data.questions [currentQuestionIndex].answer_option_2;
				optionStringRow3 = sQuestions.data.questions [currentQuestionIndex].answer_option_3;

				// For example, 3kg=3000g splits into 3kg and 3000g.
				string[] questionSplitedStrings = questionString.Split ('=');
				string[] optionSplitedStringsRow1 = optionStringRow1.Split ('=');
				string[] optionSplitedStringsRow2 = optionStringRow2.Split ('=');
				string[] optionSplitedStringsRow3 = optionStringRow3.Split ('=');

				questionLeftString = questionSplitedStrings [0];
				questionRightString = questionSplitedStrings [1];

				slotLeft1String = optionSplitedStringsRow1 [0];
				slotLeft2String = optionSplitedStringsRow2 [0];
				slotLeft3String = optionSplitedStringsRow3 [0];

				slotRight1String = optionSplitedStringsRow1 [1];
				slotRight2String = optionSplitedStringsRow2 [1];
				slotRight3String = optionSplitedStringsRow3 [1];


				// The units come from the question line, so distractors for every row use the
				// question's unit pair.
				measurementType1 = ReturnMeasurementType (questionLeftString);
				measurementType2 = ReturnMeasurementType (questionRightString);

				measurementRatio = ReturnedMeasurementRatio (measurementType1, measurementType2);

				Debug.Log ("measurement type 1: " + measurementType1 + ", type 2: " + measurementType2 + ", ratio: " + measurementRatio);


				// The two fixed cells show the question's own two sides.
				questionObject1.GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (questionLeftString);
				questionObject2.GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (questionRightString);

				questionObject1.GetComponent<P44_QuestionSlotScript> ().MakeSpritePixelPerfect ();
				questionObject2.GetComponent<P44_QuestionSlotScript> ().MakeSpritePixelPerfect ();

				Debug.Log ("Set up question and slots: " + questionLeftString + ", " + questionRightString + ", " + optionSplitedStringsRow2.Length + ", " + optionSplitedStringsRow3.Length);

				switch (diff) {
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
		/// Finds the unit in a value string by substring tests in which later matches overwrite
		/// earlier ones, so longer units are listed after the shorter ones they contain. For
		/// example, 300cm matches m and then cm, giving cm. 2min matches m, then in, then min,
		/// giving min. 4gal matches l, then g, then gal. A string that contains none of the units
		/// gives an empty string.
		/// </summary>
		string ReturnMeasurementType (string in_optionString)
		{
				string returnedTypeName = string.Empty;

				if (in_optionString.Contains ("m")) {
						returnedTypeName = "m";
				}
 
				if (in_optionString.Contains ("l")) {
						returnedTypeName = "l";
				}

				if (in_optionString.Contains ("ℓ")) {
						returnedTypeName = "ℓ";
				}

				if (in_optionString.Contains ("q")) {
						returnedTypeName = "q";
				}

				if (in_optionString.Contains ("g")) {
						returnedTypeName = "g";
				}


				if (in_optionString.Contains ("yd")) {
						returnedTypeName = "yd";
				}

				if (in_optionString.Contains ("ft")) {
						returnedTypeName = "ft";
				}

				if (in_optionString.Contains ("in")) {
						returnedTypeName = "in";
				}


				if (in_optionString.Contains ("cm")) {
						returnedTypeName = "cm";
				}

				if (in_optionString.Contains ("km")) {
						returnedTypeName = "km";
				}

				if (in_optionString.Contains ("ml")) {
						returnedTypeName = "ml";
				}

				if (in_optionString.Contains ("mℓ")) {
						returnedTypeName = "mℓ";
				}


				if (in_optionString.Contains ("pt")) {
						returnedTypeName = "pt";
				}

				if (in_optionString.Contains ("gal")) {
						returnedTypeName = "gal";
				}

				if (in_optionString.Contains ("kg")) {
						returnedTypeName = "kg";
				}

				if (in_optionString.Contains ("lb")) {
						returnedTypeName = "lb";
				}

				if (in_optionString.Contains ("oz")) {
						returnedTypeName = "oz";
				}

				if (in_optionString.Contains ("hr")) {
						returnedTypeName = "hr";
				}

				if (in_optionString.Contains ("min")) {
						returnedTypeName = "min";
				}

				if (in_optionString.Contains ("sec")) {
						returnedTypeName = "sec";
				} else {
						Debug.Log ("error!! Undefined measurement type!!");
				}

				return returnedTypeName;
		}


		/// <summary>
		/// Returns how many right units make one left unit for the twelve ordered pairs listed, for
		/// example 12 for ft and in, or 4 for gal and q. Reversed or unlisted pairs return 0, which
		/// turns every right-unit distractor into 0 followed by the unit.
		/// </summary>
		int ReturnedMeasurementRatio (string in_leftMeasurement, string in_rightMeasurement)
		{
				int ratio = 0;

				if (in_leftMeasurement == "ft" && in_rightMeasurement == "in") {
						ratio = 12;
				} else if (in_leftMeasurement == "yd" && in_rightMeasurement == "ft") {
						ratio = 3;
				} else if (in_leftMeasurement == "km" && in_rightMeasurement == "m") {
						ratio = 1000;
				} else if (in_leftMeasurement == "m" && in_rightMeasurement == "cm") {
						ratio = 100;
				} else if (in_leftMeasurement == "l" && in_rightMeasurement == "ml") {
						ratio = 1000;
				} else if (in_leftMeasurement == "ℓ" && in_rightMeasurement == "mℓ") {
						ratio = 1000;
				} else if (in_leftMeasurement == "q" && in_rightMeasurement == "pt") {
						ratio = 2;
				} else if (in_leftMeasurement == "gal" && in_rightMeasurement == "q") {
						ratio = 4;
				} else if (in_leftMeasurement == "kg" && in_rightMeasurement == "g") {
						ratio = 1000;
				} else if (in_leftMeasurement == "lb" && in_rightMeasurement == "oz") {
						ratio = 16;
				} else if (in_leftMeasurement == "hr" && in_rightMeasurement == "min") {
						ratio = 60;
				} else if (in_leftMeasurement == "min" && in_rightMeasurement == "sec") {
						ratio = 60;
				} else {
						Debug.Log ("error!! Undefined measurement type!!");
				}

				return ratio;
		}


		/// <summary>
		/// Lets each option put itself on screen; called near the end of the move-in animation.
		/// </summary>
		void PutOptionsOnScreen ()
		{
				for (int i = 0; i < optionObjectArray.Length; i++) {
						optionObjectArray [i].GetComponent<P44_OptionScript> ().PutOptionInScreen ();
				}
		}


		void SetUpSpriteSize (GameObject in_spriteObject, int in_width, int in_height)
		{
				in_spriteObject.GetComponent<UI2DSprite> ().width = in_width;
				in_spriteObject.GetComponent<UI2DSprite> ().height = in_height;
		}


		void SetQuestionObjectsTopOfMachine ()
		{
				for (int i = 0; i < leftSlotObjectArray.Length; i++) {
						leftSlotObjectArray [i].transform.localPosition = new Vector3 (initialQuestionObjectLeft1Position.x, 800, 0);
						rightSlotObjectArray [i].transform.localPosition = new Vector3 (initialQuestionObjectRight1Position.x, 800, 0);
				}
		}


		/// <summary>
		/// Puts the scene into the state the move-in animation starts from. The option tray is
		/// parked at y -1300 and the glow is hidden. All six value cells are stacked at y 800 on
		/// their column's first x, with their slot data cleared. The lights are set to white and
		/// every doll is moved off screen.
		/// </summary>
		void ResetObjectsBeforeQuestion ()
		{
				optionObjectPositionArea.transform.localPosition = new Vector3 (0, -1300, 0);

				lightGlow.GetComponent<UI2DSprite> ().alpha = 0.0f;
				lightGlow.GetComponent<UI2DSprite> ().color = Color.white;

				for (int i = 0; i < leftSlotObjectArray.Length; i++) {
						leftSlotObjectArray [i].transform.localPosition = new Vector3 (initialQuestionObjectLeft1Position.x, 800, 0);
						leftSlotObjectArray [i].GetComponent<P44_QuestionSlotScript> ().ResetData ();

						rightSlotObjectArray [i].transform.localPosition = new Vector3 (initialQuestionObjectRight1Position.x, 800, 0);
						rightSlotObjectArray [i].GetComponent<P44_QuestionSlotScript> ().ResetData ();
				}

				for (int i = 0; i < lightIndicatorObjectArray.Length; i++) {
						lightIndicatorObjectArray [i].GetComponent<UI2DSprite> ().color = Color.white;
				}

				for(int i = 0; i < dollObjectArray.Length; i++){
						dollObjectArray [i].GetComponent<P44_DollScript> ().PutDollOutScreen();
				}
		}


		void ResetQuestion ()
		{
				SetUpQuestion ();
		}


		/// <summary>
		/// Scores the two blanked cells. Filled cells are redrawn to show the pick, and both picks
		/// are joined into the answer text with a comma between them. Both cells correct gives
		/// result 1; every other case gives 0, and the lights show which cell failed.
		/// </summary>
		void CheckAnswer ()
		{
				// The options are pulled off screen first, so nothing can be dragged while
				// feedback plays.
				for (int i = 0; i < optionObjectArray.Length; i++) {
						optionObjectArray [i].GetComponent<P44_OptionScript> ().PutOptionOutScreen ();		
				}

				// The pick's value followed by its sprite type string.
				string slot1AnswerString = slot1Object.GetComponent<P44_QuestionSlotScript> ().userInputValue + slot1Object.GetComponent<P44_QuestionSlotScript> ().userSpriteType;
				string slot2AnswerString = slot2Object.GetComponent<P44_QuestionSlotScript> ().userInputValue + slot2Object.GetComponent<P44_QuestionSlotScript> ().userSpriteType;

				if (slot1Object.GetComponent<P44_QuestionSlotScript> ().isFilled) {
						slot1Object.GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slot1AnswerString);
				} 

				if (slot2Object.GetComponent<P44_QuestionSlotScript> ().isFilled) {
						slot2Object.GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slot2AnswerString);
				}

				string answerString = slot1AnswerString + ", " + slot2AnswerString;

				// The four branches cover every combination of the two flags, so exactly one
				// feedback coroutine starts.
				if (slot1Object.GetComponent<P44_QuestionSlotScript> ().isCorrect == true && slot2Object.GetComponent<P44_QuestionSlotScript> ().isCorrect == true) {
						Debug.Log ("correct");
						StartCoroutine (StartFeedbackAnimation (1, answerString));

						for (int i = 0; i < lightIndicatorObjectArray.Length; i++) {
								TweenColor.Begin (lightIndicatorObjectArray [i], 1, Color.green);
						}
				} else if (slot1Object.GetComponent<P44_QuestionSlotScript> ().isCorrect == false && slot2Object.GetComponent<P44_QuestionSlotScript> ().isCorrect == false) {
						Debug.Log ("both wrong");
						StartCoroutine (StartFeedbackAnimation (0, answerString));

						for (int i = 0; i < lightIndicatorObjectArray.Length; i++) {
								TweenColor.Begin (lightIndicatorObjectArray [i], 1, Color.red);
						}
				} else if (slot1Object.GetComponent<P44_QuestionSlotScript> ().isCorrect == false && slot2Object.GetComponent<P44_QuestionSlotScript> ().isCorrect == true) {
						Debug.Log ("slot 1 wrong but slot 2 correct");
						StartCoroutine (StartFeedbackAnimation (0, answerString));

						// Lights 0 and 1 belong to slot1Object, and 2 and 3 to slot2Object.
						TweenColor.Begin (lightIndicatorObjectArray [0], 1, Color.red);
						TweenColor.Begin (lightIndicatorObjectArray [1], 1, Color.red);
						TweenColor.Begin (lightIndicatorObjectArray [2], 1, Color.green);
						TweenColor.Begin (lightIndicatorObjectArray [3], 1, Color.green);
				} else if (slot1Object.GetComponent<P44_QuestionSlotScript> ().isCorrect == true && slot2Object.GetComponent<P44_QuestionSlotScript> ().isCorrect == false) {
						Debug.Log ("slot 1 correct but slot 2 wrong");
						StartCoroutine (StartFeedbackAnimation (0, answerString));

						TweenColor.Begin (lightIndicatorObjectArray [0], 1, Color.green);
						TweenColor.Begin (lightIndicatorObjectArray [1], 1, Color.green);
						TweenColor.Begin (lightIndicatorObjectArray [2], 1, Color.red);
						TweenColor.Begin (lightIndicatorObjectArray [3], 1, Color.red);
				}
		}


		/// <summary>
		/// Shows the picks the same way as CheckAnswer but records and scores nothing; any wrong
		/// cell sends the tutorial round back for another try.
		/// </summary>
		void CheckTutorialAnswer ()
		{
				for (int i = 0; i < optionObjectArray.Length; i++) {
						optionObjectArray [i].GetComponent<P44_OptionScript> ().PutOptionOutScreen ();		
				}

				string slot1AnswerString = slot1Object.GetComponent<P44_QuestionSlotScript> ().userInputValue + slot1Object.GetComponent<P44_QuestionSlotScript> ().userSpriteType;
				string slot2AnswerString = slot2Object.GetComponent<P44_QuestionSlotScript> ().userInputValue + slot2Object.GetComponent<P44_QuestionSlotScript> ().userSpriteType;

				if (slot1Object.GetComponent<P44_QuestionSlotScript> ().isFilled) {
						slot1Object.GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slot1AnswerString);
				} 

				if (slot2Object.GetComponent<P44_QuestionSlotScript> ().isFilled) {
						slot2Object.GetComponent<P44_QuestionSlotScript> ().SetUpQuestionObject237 (slot2AnswerString);
				}

				if (slot1Object.GetComponent<P44_QuestionSlotScript> ().isCorrect == true && slot2Object.GetComponent<P44_QuestionSlotScript> ().isCorrect == true) {
						Debug.Log ("tutorial correct");
						StartCoroutine (StartTutorialFeedbackAnimation (true));
				} else if (slot1Object.GetComponent<P44_QuestionSlotScript> ().isCorrect == false || slot2Object.GetComponent<P44_QuestionSlotScript> ().isCorrect == false) {
						Debug.Log ("tutorial wrong");
						StartCoroutine (StartTutorialFeedbackAnimation (false));
				}
		}


		/// <summary>
		/// Controls only the submit button: switching off tweens it to gray over 0.2 s, while
		/// switching on snaps it back to white.
		/// </summary>
		void OnOffButtons (bool in_isOn)
		{
				if (in_isOn) {
						submitButtonObject.GetComponent<BoxCollider2D> ().enabled = true;
						submitButtonObject.GetComponent<UI2DSprite> ().color = Color.white;
				} else {
						submitButtonObject.GetComponent<BoxCollider2D> ().enabled = false;
						TweenColor.Begin (submitButtonObject, 0.2f, Color.gray);
				}
		}


		/// <summary>
		/// Shows or hides the tutorial's three highlight objects together.
		/// </summary>
		void OnOffAllInteractiveTutorialObjects (bool in_isOnOff)
		{
				tutorialObjectsScript.submitButtonHighlightObject.SetActive (in_isOnOff);
				tutorialObjectsScript.questionHighlightObject.SetActive (in_isOnOff);
				tutorialObjectsScript.optionHighlightObject.SetActive (in_isOnOff);
		}

		#endregion


		#region animation


		/// <summary>
		/// Turns on the tutorial highlights and instructions, then builds the tutorial question
		/// after 0.1 s.
		/// </summary>
		IEnumerator StartInteractiveTutorialAnimation ()
		{	
				OnOffAllInteractiveTutorialObjects (true);

				tutorialObjectsScript.SetupTutorialLabelPanel ();
				tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialText1);

				yield return new WaitForSeconds (0.1f);
				SetUpInteractiveTutorialQuestion ();
		}


		/// <summary>
		/// On a correct answer, hides the highlights and opens the continue panel, whose button
		/// starts the real round. On a wrong answer, shows the retry text, rebuilds the tutorial
		/// question after 1 s with a new random layout, and restores the instructions 1 s later.
		/// </summary>
		IEnumerator StartTutorialFeedbackAnimation (bool in_isCorrect)
		{
				// Stays disabled until the next move-in animation enables it again.
				OnOffButtons (false);

				if (in_isCorrect) {
						OnOffAllInteractiveTutorialObjects (false);

						tutorialObjectsScript.SetupContinueGameLabelPanel (tutorialCorrectFeedbackString);

						GetComponent<AudioSource> ().PlayOneShot (pFeedbackAudio);
						yield return new WaitForSeconds (0.1f);
				} else {
						tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialWrongFeedbackString);

						GetComponent<AudioSource> ().PlayOneShot (nFeedbackAudio);
						yield return new WaitForSeconds (1f);
			
						SetUpInteractiveTutorialQuestion ();
		
						yield return new WaitForSeconds (1f);

						tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialText1);
				}
				
		}


		/// <summary>
		/// Plays the machine sequence for one submitted answer, records the answer and then moves
		/// on. The record gets its text and question id at once, but its correct flag and its place
		/// in the list are set only at the end. A right answer takes about 10 s before the next
		/// step and a wrong one about 8 s. Submit stays disabled and the options stay off screen
		/// throughout, so no input gets through.
		/// </summary>
		IEnumerator StartFeedbackAnimation (int in_resultID, string in_userAnswer)
		{
				OnOffButtons (false);
				feedbackPanel.SetActive (true);

				userAnswer = new AnswerP237 ();
				userAnswer.answer = in_userAnswer;
				// Read before the index is incremented at the end of this coroutine.
				userAnswer.question_id = sQuestions.data.questions [currentQuestionIndex].id;

				StartCoroutine (StartQuestionObjectsOutOfScreenAnimation ());

				// The bottom part's position tween runs for 1.5 s, then is stopped and the part is
				// snapped to y -230 so it always ends at the same spot.
				machineBottomPartObject.GetComponent<TweenPosition> ().enabled = true;

				yield return new WaitForSeconds (1.5f);

				machineBottomPartObject.GetComponent<TweenPosition> ().enabled = false;
				machineBottomPartObject.transform.localPosition = new Vector3 (0, -230, 0);

				yield return new WaitForSeconds (0.5f);

				GetComponent<AudioSource> ().PlayOneShot (doorOpenAudio);

				// Scaling x to 0 collapses the doors to open them; scaling back to one near the
				// end closes them.
				TweenScale.Begin (leftDoorObject, 0.2f, new Vector3 (0, 1, 1));
				TweenScale.Begin (rightDoorObject, 0.2f, new Vector3 (0, 1, 1));


				yield return new WaitForSeconds (0.5f);

				// 0 to 4, one of the five dolls.
				int randomDollID = UnityEngine.Random.Range (0, 5);

				if (in_resultID == 1) {
						Debug.Log ("correct~~");

						dollObjectArray [randomDollID].GetComponent<P44_DollScript> ().SetUpCorrectDoll ();
						dollObjectArray [randomDollID].GetComponent<P44_DollScript> ().PutCorrectDollInScreen ();

						yield return new WaitForSeconds (1.0f);

						lightGlow.SetActive (true);

						TweenAlpha.Begin (lightGlow, 0.5f, 0.5f, 0f);

						dollObjectArray [randomDollID].GetComponent<P44_DollScript> ().TurnCorrectDollToWhite ();

						yield return new WaitForSeconds (0.5f);

						TweenColor.Begin (lightGlow, 1, new Color (0.47058824f, 1f, 0.21568628f));
						dollObjectArray [randomDollID].GetComponent<P44_DollScript> ().ActivateCorrectToyAnimation ();

						yield return new WaitForSeconds (3.5f);

						StartCoroutine (StartBottomBeltMoving (true));
						dollObjectArray [randomDollID].GetComponent<P44_DollScript> ().MoveDollOutScreen (true);
						pFeedbackObject.SetActive (true);
						pFeedbackObject.GetComponent<Animator> ().enabled = true;
						GetComponent<AudioSource> ().PlayOneShot (pFeedbackAudio);

						yield return new WaitForSeconds (2f);

						pFeedbackObject.GetComponent<Animator> ().enabled = false;
						pFeedbackObject.SetActive (false);

						// Incremented only here, so the score label below reads 3000 after three
						// right answers.
						userCorrectCount++;

						userAnswer.correct = 1;
						// The progress bar is 0-based, while currentQuestionIndex starts at 1.
						progressBarPanel.GetComponent<ProgressBar> ().UpdateProgressBar (currentQuestionIndex - 1, true);
				} else if (in_resultID == 0) {
						Debug.Log ("wrong!!");

						dollObjectArray [randomDollID].GetComponent<P44_DollScript> ().SetUpWrongDoll ();
						dollObjectArray [randomDollID].GetComponent<P44_DollScript> ().PutWrongDollInScreen ();

						yield return new WaitForSeconds (1.0f);

						lightGlow.SetActive (true);

						TweenAlpha.Begin (lightGlow, 0.5f, 0.5f, 0f);

						dollObjectArray [randomDollID].GetComponent<P44_DollScript> ().TurnWrongDollToWhite ();

						yield return new WaitForSeconds (0.5f);

						TweenColor.Begin (lightGlow, 1, new Color (0.8627451f, 0.21568628f, 0.21568628f));

						yield return new WaitForSeconds (1.5f);

						StartCoroutine (StartBottomBeltMoving (false));
						dollObjectArray [randomDollID].GetComponent<P44_DollScript> ().MoveDollOutScreen (false);
						nFeedbackObject.SetActive (true);
						nFeedbackObject.GetComponent<Animator> ().enabled = true;

						GetComponent<AudioSource> ().PlayOneShot (nFeedbackAudio);

						yield return new WaitForSeconds (2f);

						nFeedbackObject.GetComponent<Animator> ().enabled = false;
						nFeedbackObject.SetActive (false);

						userAnswer.correct = 0;
						progressBarPanel.GetComponent<ProgressBar> ().UpdateProgressBar (currentQuestionIndex - 1, false);
				}

				GetComponent<AudioSource> ().PlayOneShot (doorOpenAudio);

				TweenScale.Begin (leftDoorObject, 0.2f, Vector3.one);
				TweenScale.Begin (rightDoorObject, 0.2f, Vector3.one);

				lightGlow.SetActive (false);

				// For example, two correct answers show 2000.
				userScoreLabelObject.GetComponent<UILabel> ().text = (userCorrectCount * 1000).ToString ();

				// Added after its correct flag is set, so the record that is sent includes the
				// result.
				userAnswerArray.Add (userAnswer);
				yield return new WaitForSeconds (0.5f);

				// In accuracy mode one wrong answer ends the game, and the correct count is zeroed
				// before the result is sent. In other modes the next question always follows.
				if (in_resultID != 1 && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
						userCorrectCount = 0;
						StartCoroutine (StartCalculateResult ());
				} else {
						// Advancing before SetUpQuestion lets the check there end the round once
						// question 5 is done.
						currentQuestionIndex++;

						SetUpQuestion ();
				}
		}


		/// <summary>
		/// Slides the six value cells down into place row by row, then raises the option tray and
		/// finally enables Submit. The rows start 0.3 s apart with tweens of 1, 0.7 and 0.4 s, so
		/// all arrive at about 1.0 s: row 1 runs from 0 to 1.0, row 2 from 0.3 to 1.0, and row 3
		/// from 0.6 to 1.0. Submit becomes usable about 2.4 s after the start, once the options are
		/// on screen.
		/// </summary>
		IEnumerator StartQuestionObjectsMoveInScreenAnimation ()
		{

				GetComponent<AudioSource> ().PlayOneShot (machineShakeAudio);
				leftRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = true;
				rightRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = true;

				//Left
				TweenPosition.Begin (leftSlotObjectArray [0], 1, initialQuestionObjectLeft1Position);
		
				//Right
				TweenPosition.Begin (rightSlotObjectArray [0], 1, initialQuestionObjectRight1Position);

				yield return new WaitForSeconds (0.3f);

				//Left
				TweenPosition.Begin (leftSlotObjectArray [1], 0.7f, initialQuestionObjectLeft2Position);
		
				//Right
				TweenPosition.Begin (rightSlotObjectArray [1], 0.7f, initialQuestionObjectRight2Position);

				yield return new WaitForSeconds (0.3f);

				//Left
				TweenPosition.Begin (leftSlotObjectArray [2], 0.4f, initialQuestionObjectLeft3Position);

				//Right
				TweenPosition.Begin (rightSlotObjectArray [2], 0.4f, initialQuestionObjectRight3Position);

				yield return new WaitForSeconds (0.4f);

				leftRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = false;
				rightRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = false;

				// The two blanked cells accept drops only after they have landed.
				slot1Object.GetComponent<P44_QuestionSlotScript> ().OnOffCollider (true);
				slot2Object.GetComponent<P44_QuestionSlotScript> ().OnOffCollider (true);

				//Option Background
				TweenPosition.Begin (optionObjectPositionArea, 0.3f, new Vector3 (0, -760, 0));

				yield return new WaitForSeconds (0.3f);

				// A short extra move from -760 to -780 after the first tween settles the tray.
				TweenPosition.Begin (optionObjectPositionArea, 0.1f, new Vector3 (0, -780, 0));

				yield return new WaitForSeconds (0.3f);

				// The options appear only once the tray is in place.
				PutOptionsOnScreen ();

				yield return new WaitForSeconds (0.5f);

				// Enabled last, so an answer cannot be submitted while anything is still moving
				// in.
				OnOffButtons (true);
		}


		/// <summary>
		/// Reverses the move-in after a 0.3 s pause. The tray drops back to y -1300, and the cells
		/// slide to y -70, all starting together with tweens of 0.4, 0.7 and 1 s, so row 1 leaves
		/// first. The belts stop after 1 s.
		/// </summary>
		IEnumerator StartQuestionObjectsOutOfScreenAnimation ()
		{
				yield return new WaitForSeconds (0.3f);

				GetComponent<AudioSource> ().PlayOneShot (machineShakeAudio);

				TweenPosition.Begin (optionObjectPositionArea, 0.3f, new Vector3 (0, -1300, 0));

				yield return new WaitForSeconds (0.3f);

				leftRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = true;
				rightRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = true;

				//Left
				TweenPosition.Begin (leftSlotObjectArray [0], 0.4f, new Vector3 (initialQuestionObjectLeft1Position.x, -70, 0));
		
				//Right
				TweenPosition.Begin (rightSlotObjectArray [0], 0.4f, new Vector3 (initialQuestionObjectRight1Position.x, -70, 0));

				//Left
				TweenPosition.Begin (leftSlotObjectArray [1], 0.7f, new Vector3 (initialQuestionObjectLeft2Position.x, -70, 0));
		
				//Right
				TweenPosition.Begin (rightSlotObjectArray [1], 0.7f, new Vector3 (initialQuestionObjectRight2Position.x, -70, 0));

				//Left
				TweenPosition.Begin (leftSlotObjectArray [2], 1, new Vector3 (initialQuestionObjectLeft3Position.x, -70, 0));

				//Right
				TweenPosition.Begin (rightSlotObjectArray [2], 1, new Vector3 (initialQuestionObjectRight3Position.x, -70, 0));


				yield return new WaitForSeconds (1f);

				leftRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = false;
				rightRowBeltObject.GetComponent<UI2DSpriteAnimation> ().enabled = false;
		}


		/// <summary>
		/// Runs the three bottom belts for 2 s, rotated +90 degrees for a right answer and -90 for
		/// a wrong one.
		/// </summary>
		IEnumerator StartBottomBeltMoving (bool in_isCorrect)
		{
				Quaternion beltAngle = Quaternion.Euler (0, 0, 90);

				if (!in_isCorrect) {
						beltAngle = Quaternion.Euler (0, 0, -90);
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


		#endregion


		#region API


		/// <summary>
		/// Requests questions for this planet at the difficulty stored under playerSelectedDiff, or
		/// the text NULL when none is stored; ConvertedReturnGETJSON handles the reply.
		/// </summary>
		public void GETQuestion ()
		{
				ServerRequest sr = new ServerRequest ();
				sr.Callback_GET += new ServerRequest.CallbackEventHandler (ConvertedReturnGETJSON);
				StartCoroutine (sr.wwwGETQuestion (planetID, PlayerPrefs.GetString ("playerSelectedDiff", "NULL")));
		}


		/// <summary>
		/// Parses the reply with Newtonsoft.Json and stores the returned difficulty for this
		/// planet. When online and the top-score list is not empty, it fills the world score from
		/// the first entry; offline, the label reads Offline. The story panel opens last, so the
		/// tutorial prompt appears only once sQuestions is ready.
		/// </summary>
		private void ConvertedReturnGETJSON (string jsonStr)
		{	
				print ("jsonStr : " + jsonStr);

				sQuestions = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponseP237> (jsonStr);
				playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString ();
				GameSetting.SetPlanetDiff (planetID, playerCurrentDifficulty);


				if (GameSetting.isOnline ()) {
						if (sQuestions.data.planet_top_score.Count != 0) {
								worldScoreLabelObject.GetComponent<UILabel> ().text = sQuestions.data.planet_top_score [0].score.ToString ();
								resultPanel.GetComponent<ResultPageScript> ().setWorldScore (sQuestions.data.planet_top_score [0].score.ToString ());
						}
				} else {
						worldScoreLabelObject.GetComponent<UILabel> ().text = "Offline";
				}

				OnStoryPanelAfterGetQuestion ();
		}


		/// <summary>
		/// Ends the round: it stops the timer and the audio, scores the round, posts the result and
		/// shows the result page. The question count passed is currentQuestionIndex - 1. After five
		/// questions the index is 6, giving 5. After a miss on question 3 in accuracy mode the
		/// index is still 3, giving 2, with the correct count already set to 0.
		/// </summary>
		IEnumerator StartCalculateResult ()
		{
				isGaming = false;

				GetComponent<AudioSource> ().Stop ();

				// Scoring and the report use the difficulty from the status block rather than the
				// question entries.
				diff = sQuestions.data.status.difficulty.ToString ();
				yield return new WaitForSeconds (0.2f);
		
				Debug.Log ("game end and calculating score");
		
				GameResult gr = new GameResult ();
				gr = GameUtilZap.calculateGameResult (sQuestions.data.planet.id.ToString (), diff, userCorrectCount, currentQuestionIndex - 1, timeBonus, 60);
		
				print ("gr.userScore : " + gr.userScore);
		
				JsonResultP237 jr = new JsonResultP237 ();
				BadgesP237 badges = new BadgesP237 ();
		
				// The badge flags and the pass flag are sent as the text of bool ToString, True or
				// False.
				badges.accuracy = gr.isAcquiredAccuracyBadge.ToString ();
				badges.speed = gr.isAcquiredSpeedBadge.ToString ();
		
				jr.score = gr.userScore;
				jr.status = gr.isPassed.ToString ();
				jr.difficulty = sQuestions.data.status.difficulty.ToString ();
				jr.badges = badges;
				jr.answers = userAnswerArray;
		
				var serializedResult = Newtonsoft.Json.JsonConvert.SerializeObject (jr);
		
				ServerRequest sr = new ServerRequest ();
				sr.Callback_POST += new ServerRequest.CallbackEventHandler (sr_PostCallBack);
		
				// The POST runs in the background; the result page is shown without waiting for
				// it.
				StartCoroutine (sr.wwwPOSTGameResult (sQuestions.data.planet.id.ToString (), serializedResult));
		
				resultPanel.SetActive (true);
				gamePanel.SetActive (false);
				generalUIPanel.SetActive (false);
		
				resultPanel.GetComponent<ResultPageScript> ().setScore (sQuestions.data.planet.id.ToString (), gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, rankNameArr, worldScoreLabelObject.GetComponent<UILabel> ().text, sQuestions.data.coin_rewards);
		}


		/// <summary>
		/// Only logs the server's reply to the result post; nothing else depends on it.
		/// </summary>
		void sr_PostCallBack (string postResult)
		{
				print ("postResult : " + postResult);
		}


		/// <summary>
		/// Replaces the loading panel with the game panel, localizes the story line and opens the
		/// tutorial prompt; nothing else moves forward until Yes or No is pressed.
		/// </summary>
		public void OnStoryPanelAfterGetQuestion ()
		{
				loadingPanel.SetActive (false);
				gamePanel.SetActive (true);
		
				storyLabelObject.GetComponent<UILabel> ().text = GameSetting.GetLocalizedString (storyTextArray);

				tutorialConfirmationPanel.SetActive (true);
		}

		#endregion

}
