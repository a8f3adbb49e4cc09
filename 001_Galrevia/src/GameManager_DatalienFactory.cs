/*
 * Runs a counting minigame of five questions, each played in two steps. First, coloured parts of
 * up to three categories ride a conveyor and must be caught in a draggable bin. Then the scene
 * scrolls up and three candidate answers rotate until the player submits one. GETQuestion requests
 * the questions, and its callback ConvertedReturnGETJSON fills sQuestions and the difficulty. It
 * then chains into OnStoryPanelAfterGetQuestion and GameSetup, which build three parallel lists
 * (part counts, question text, answer) and show the tutorial panel. From there EnableTutorial runs
 * RunTutorial and DisableTutorial runs RunGame, and RunTutorial hands over to RunGame at its end.
 * RunGame finishes in StartCalculateResult, which posts the answers and opens the result page. The
 * coroutines share the caught and total counters, the part lists, the 1-based currentQuestion and
 * the submittedAnswer flag set by SubmitAnswer.
 */
#pragma warning disable 0108
#pragma warning disable 0168
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;

public class GameManager_DatalienFactory : MonoBehaviour
{

	//----------------------------- 기본 변수 주소 --------------------------------

	// 클래스 명 : JsonResponseP_ (문제 가져오기)
	public bool useDummyQuestion;			
	/// <summary>
	/// Newtonsoft maps the JSON keys onto these property names, so renaming a property stops that
	/// key from being read unless a mapping attribute is added.
	/// </summary>
	public JsonResponseP202 sQuestions; public class JsonResponseP202 { public string status {get ;set ;} public ResponseDataP202 data {get; set;}}
	/// <summary>
	/// planet.id keys the result POST, status.difficulty becomes currentDifficulty, and the first
	/// planet_top_score entry becomes the world record. The first five questions feed the online
	/// game, and coin_rewards is handed to the result page unchanged.
	/// </summary>
	public class ResponseDataP202 	{ public ResponsePlanetP202 planet {get; set;} public ResponseStatusP202 status {get; set;}  public List<PlanetTopScoreP202> planet_top_score {get; set;} public List<ResponseQuestionsP202> questions {get; set;} public ResponseCoinReward coin_rewards {get; set;}}
	public class PlanetTopScoreP202	{ public string nickname1 {get; set;} public string nickname2 {get; set;} public string avatar {get; set;} public int score {get; set;}}
	/// <summary>
	/// The three question_param values are joined with '|' into the counts string that
	/// GenerateParts parses as integers. The answer is compared to the chosen candidate by plain
	/// string equality, so "7" and "07" differ.
	/// </summary>
	public class ResponseQuestionsP202 { public int id {get; set;} public string question {get; set;} public string question_param_1 {get; set;} public string question_param_2 {get; set;} public string question_param_3 {get; set;} public string answer {get; set;} public int difficulty {get; set;}}
	public class ResponsePlanetP202 { public int id {get; set;} public string name {get; set;} public string description {get; set;} public int question_count {get; set;} public BadgeGetP202 badges {get; set;}}
	public class SubjectP202 { public string subject_code {get; set;} public string name {get; set;} public string description {get; set;}}
	public class ResponseSubjectsP202 { public string id {get; set;} public string code {get; set;}}
	/// <summary>
	/// difficulty is read twice: once on arrival to set currentDifficulty, and again when the
	/// result is built and sent back.
	/// </summary>
	public class ResponseStatusP202 { public int star {get; set;} public int difficulty {get; set;} public int top_score {get; set;}}
	public class BadgeGetP202 { public string speed {get; set;} public string accuracy {get; set;} public string score_mul_base {get; set;} public string score_mul_accuracy {get; set;} public string score_mul_speed {get; set;}}
	
	// 클래스 명 : JsonResultP_ (결과창 서버 보낼 때)
	public class JsonResultP202 { public string score {get;set;} public string status {get;set;} public string difficulty {get;set;}public BadgesP202 badges {get;set;}	public List<AnswerP202> answers {get;set;}}
	/// <summary>
	/// One entry is added per question that reaches the answer step, with correct set to "1" or
	/// "0"; a question lost to two misses adds no entry.
	/// </summary>
	public class AnswerP202 { public string question_id {get;set;} public string answer {get;set;} public string correct {get;set;} }

	public class BadgesP202 { public string speed {get;set;} public string accuracy {get;set;}}		
	
	//---------------------------------- Scene references ---------------------------------
	
	public int currentDifficulty;
	
	// Parts and spawning
	public GameObject gameObjectParent;
	/// <summary>
	/// Indexed by part ID 0, 1 or 2 from objectPartsToSpawn, so the third prefab is needed whenever
	/// a question has a nonzero third count.
	/// </summary>
	public ObjectPart_DatalienFactory[] objectPartsPrefab;
	/// <summary>
	/// Local position under gameObjectParent; each spawned part is shifted from it by a random X
	/// within ±objectPartsSpawnRandomOffsetX.
	/// </summary>
	public Vector3 objectPartsSpawnPoint;
	
	// Draggable bin
	public DraggableCollectionBin draggableBin;
	/// <summary>
	/// Set to binScaleAdjustOnCatchPart on every catch, and pulled back toward scale one by Update
	/// each frame.
	/// </summary>
	public UI2DSprite spriteDraggableBin;
	/// <summary>
	/// Captured once in Start so that ResetAll can return the bin after MoveBinToEndLocation has
	/// docked it.
	/// </summary>
	private Vector3 draggableBinStartPos;
	/// <summary>
	/// Docking target; the bin first heads for a point 120 units above it and only descends onto it
	/// after the scene scroll finishes.
	/// </summary>
	public Vector3 draggableBinEndPos;
	/// <summary>
	/// Half-extents of the random scatter given to each caught part inside the bin.
	/// </summary>
	public Vector2 binPartPositionOffset;
	
	/// <summary>
	/// Scrolled from y 0 to 1920 before the answer step, and returned to the origin by ResetAll.
	/// </summary>
	public GameObject objectMovableScene;
	
	// Miss indicators
	public UI2DSprite[] spriteMissIndicator;
	/// <summary>
	/// The tween played on a miss is the one at index partsMissed, read before the count goes up,
	/// so the first miss plays entry 0.
	/// </summary>
	public UI2DSprite[] tweenMissIndicator;
	
	// Parts display window
	public GameObject groupPartsDisplayWindow;
	/// <summary>
	/// Target local Y for MoveBinWindowUp; on arrival X and Z are forced to zero.
	/// </summary>
	public float groupPartsDisplayWindowMovePosY;
	/// <summary>
	/// One group per category; index 2 is shown only at difficulty 3 and up, and at lower
	/// difficulties the first two groups are shifted down.
	/// </summary>
	public GameObject[] groupPartsDisplay;
	/// <summary>
	/// Written every frame by UpdateLabelPartsQuantityInContainer; entry 0 is read unguarded, so
	/// the array needs at least one element.
	/// </summary>
	public UILabel[] labelPartsQuantity;
	public UI2DSprite spritePartsWindowPulsing;
	/// <summary>
	/// Shows caught parts over total parts for the current question, e.g. "3/8".
	/// </summary>
	public UILabel labelPartsCaughtAndTotal;
	/// <summary>
	/// fillAmount is 1 minus the caught fraction, so the gauge drains as parts are caught: 3 of 8
	/// caught gives 1 - 0.375 = 0.625.
	/// </summary>
	public UI2DSprite spriteGaugePartsCaught;
	
	// Progress bar
	public ProgressBar panelProgressBar;
	public UI2DSprite[] spriteProgressBarSlot;
	public Sprite spriteProgressBarSlotActive;
	public Sprite spriteProgressBarSlotInactive;
	public Sprite spriteProgressBarSlotComplete;
	public UILabel[] labelProgressBarNumber;
	public UI2DSprite[] spriteProgressBarResultIcon;
	public Sprite spriteProgressBarResultIconRight;
	public Sprite spriteProgressBarResultIconWrong;
	
	// Panels
	public GameObject panelLoading;
	public GameObject panelTutorial;
	public GameObject panelGame;
	public GameObject panelGeneralUI;
	public GameObject panelResult;
	/// <summary>
	/// Each question outcome calls setCorrect or setWrong and then setDisable about three seconds
	/// later.
	/// </summary>
	public P11_PanelFeedbackScript panelFeedback;
	
	public UILabel labelPlayerScore;
	/// <summary>
	/// Holds the top score from the server, or "Offline", and the same text is passed to the result
	/// page.
	/// </summary>
	public UILabel labelWorldRecord;
	public UILabel labelStoryText;
	
	/// <summary>
	/// Tutorial overlays by index: 0 while catching, 1 while choosing an answer, 2 after a wrong
	/// submission, and 3 at the end while waiting for a final submit.
	/// </summary>
	public GameObject[] objectTutorialStep;
	
	/// <summary>
	/// 1-based index into the three question lists: RunGame uses 1 to 5, and RunTutorial sets 6 to
	/// reach the fixed practice entry.
	/// </summary>
	private int currentQuestion;
	
	// Question and answers
	public UILabel labelCurrentQuestion;
	public UILabel labelCurrentAnswer;
	public UILabel labelPreviousAnswer;
	/// <summary>
	/// Rotated by RotateAnswersAnimation each time the displayed candidate changes.
	/// </summary>
	public GameObject pivotLabelAnswers;
	
	// Machine
	public GameObject[] objectShakeOnSubmit;
	public UI2DSprite spriteLeverHandleSubmit;
	public UI2DSprite spriteLeverKnobSubmit;
	public UI2DSprite spriteLeverKnobGlow;
	public UI2DSprite spriteSmoke;
	/// <summary>
	/// Saved in Start so that every SmokeAnimation restarts from the same spot after the previous
	/// puff drifted upward.
	/// </summary>
	private Vector3 spriteSmokeInitialPosition;
	public UI2DSprite[] spriteFailSmoke;
	
	// Question result
	public UI2DSprite spriteQuestionResult;
	public UI2DSprite spriteResultAttention;
	/// <summary>
	/// The result sprite slides right on every question, so ResetAll puts it back here before the
	/// next one.
	/// </summary>
	private Vector3 spriteQuestionResultInitialPosition;
	public Sprite spriteQuestionResultRight;
	public Sprite spriteQuestionResultWrong;
	
	/// <summary>
	/// Set to 0 while parts are being caught and to 1 once the scene starts scrolling toward the
	/// answer step.
	/// </summary>
	[HideInInspector]
	public int currentStep;
	
	/// <summary>
	/// Grows by 1000 per correct answer; StartCalculateResult divides it by 1000 to get the count
	/// of correct answers.
	/// </summary>
	private int playerScore;
	
	public UI2DSprite spriteScreenCover;
	
	// Audio
	public AudioSource audioSourceBGM;
	public AudioSource audioSourceSFX;
	public AudioSource audioSourceConveyorBelt;
	public AudioClip clipAssembly;
	public AudioClip clipCollectPart;
	public AudioClip clipDropBlue;
	public AudioClip clipDropRed;
	public AudioClip clipDropYellow;
	public AudioClip clipWindowAttach;
	public AudioClip clipAnswerChange;
	public AudioClip clipMachineSwitch;
	public AudioClip clipMachineShake;
	public AudioClip clipResultRight;
	public AudioClip clipResultWrong;
	
	/// <summary>
	/// Set at the end of Start; Update calls Start again only while this is still false.
	/// </summary>
	private bool isStartedPreparing;
	
	// Quantities
	private int quantityInContainerPart1;
	private int quantityInContainerPart2;
	private int quantityInContainerPart3;
	/// <summary>
	/// Totals come from the current question's counts string in GenerateParts, and the caught
	/// counts are compared against them to end step 1. ResetAll zeroes only the caught counts, so
	/// the totals stay until the next GenerateParts.
	/// </summary>
	private int quantityInContainerPart1Total;
	private int quantityInContainerPart2Total;
	private int quantityInContainerPart3Total;
	
	/// <summary>
	/// Reset to zero at the start of each question; reaching 2 ends the catching step and marks the
	/// question wrong.
	/// </summary>
	private int partsMissed;
	/// <summary>
	/// Set by SubmitAnswer and polled by the answer loops and the final tutorial prompt, each of
	/// which clears it before use or on reading.
	/// </summary>
	private bool submittedAnswer;
	/// <summary>
	/// Exclusive upper bound for the random distractor numbers, so distractors fall in 1 to
	/// totalParts - 1.
	/// </summary>
	private int totalParts;
    
    // 기본 변수.
	public string overrideDifficulty = string.Empty;
	/// <summary>
	/// Server difficulty as text, filled in StartCalculateResult and passed to both the score
	/// calculation and the result page.
	/// </summary>
	private string diff = string.Empty;
	
	// 게임 정보
	private const string gameTitle = "Datalien Factory", gameID = "28", planetID = "202"; // 게임명, 별번호
	
	// lists
	
	private List<AnswerP202> listUserAnswer = new List<AnswerP202>();
	/// <summary>
	/// Passed to the result page along with the rank from the score calculation.
	/// </summary>
	public string[] listUserRankNames = new string[] {"Beginner", "Rookie", "Captain", "Ranger", "Champion"};
	
	//---------------------------------- Private section -----------------------------

	// Start : 초기화
	private void Start () {
		// Shows the loading panel, hides the effect sprites, and records the starting positions
		// that later resets return to. Then it fires the question request; nothing else starts
		// until the server callback arrives.
		panelLoading.SetActive(true);
		panelTutorial.SetActive(false);
		
		spriteSmoke.gameObject.SetActive(false);
		spriteLeverKnobGlow.gameObject.SetActive(false);
		spriteScreenCover.gameObject.SetActive(true);
		
		draggableBinStartPos = draggableBin.transform.localPosition;
		
		spriteSmokeInitialPosition = spriteSmoke.transform.localPosition;
		spriteQuestionResultInitialPosition = spriteQuestionResult.transform.localPosition;
		
		// Puts the knob at the top of the unscaled lever handle; LeverAnimation later moves it by
		// the handle height times the current scale.
		spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height;
		
		spriteQuestionResult.gameObject.SetActive(false);
		
		foreach (GameObject _object in groupPartsDisplay) {
			_object.SetActive(false);
		}
		
		foreach (UI2DSprite _sprite in spriteFailSmoke) {
			_sprite.gameObject.SetActive(false);
		}
		
		spritePartsWindowPulsing.gameObject.SetActive(false);
		
		// The request is asynchronous, so Start returns right away and the game continues from
		// ConvertedReturnGETJSON.
		GETQuestion();
		// Set after the request is issued, so the fallback in Update does not fire a second
		// request.
		isStartedPreparing = true;
	}
	
	/// <summary>
	/// Fills listPartsQuantity, listQuestionDisplay and listAnswer in step, so index k belongs to
	/// question k+1. It then adds a sixth fixed practice question and sets totalParts and the
	/// category layout for the difficulty.
	/// </summary>
	private void InitializeQuestion() {
		string tempQues = string.Empty;
		string tempAns = string.Empty;
		string tempDesc = string.Empty;
	
		// Offline generation happens only in a debug build with useDummyQuestion on. Otherwise the
		// first five server questions are copied, so sQuestions must already hold at least five.
		if (Debug.isDebugBuild && useDummyQuestion) {
			Debug.Log("Generating questions for offline use...");
			// Two categories with a sum of 5 to 8, since Random.Range with int arguments excludes
			// its maximum. q1 falls in 1 to sum-1, so neither category is empty; e.g. sum 7 and q1
			// 3 give "3|4|0" with answer "7".
			if (currentDifficulty <= 1) {
				for (int i = 0; i < 5; i++) {
					// random 1
					int quantitySum = UnityEngine.Random.Range(5, 9);
					// The upper bound is exclusive, so q1 is at most quantitySum - 1 and q2 is at
					// least 1.
					int q1 = UnityEngine.Random.Range(1, quantitySum);
					int q2 = quantitySum - q1;
					tempQues = q1.ToString() + "|" + q2.ToString() + "|0";
					tempDesc = "What is the total number of parts?";
					tempAns = quantitySum.ToString();
					
					listPartsQuantity.Add(tempQues);
					listQuestionDisplay.Add(tempDesc);
					listAnswer.Add(tempAns);
				}
			}
			
			if (currentDifficulty == 2) {
				for (int i = 0; i < 5; i++) {
					// random 2
					int q1 = UnityEngine.Random.Range(1, 9);
					// q1 is drawn from 1 to 8, and values from 5 up are bumped by one, giving 1 to
					// 4 or 6 to 9. With q2 = 10 - q1 the two categories are never equal; e.g. q1 7
					// gives "7|3|0".
					if (q1 >= 5) { q1++; }
					int q2 = 10 - q1;
					// 0 asks for category A and 1 for category B; the upper bound 2 is exclusive.
					int questionType = UnityEngine.Random.Range(0, 2);
					tempQues = q1.ToString() + "|" + q2.ToString() + "|0";
					
					switch (questionType) {
						case 0: tempDesc = "How many parts are there in Category A?"; tempAns = q1.ToString(); break;
						case 1: tempDesc = "How many parts are there in Category B?"; tempAns = q2.ToString(); break;
						default: break;
					}
					
					listPartsQuantity.Add(tempQues);
					listQuestionDisplay.Add(tempDesc);
					listAnswer.Add(tempAns);
				}
			}
			
			if (currentDifficulty == 3) {
				for (int i = 0; i < 5; i++) {
					int quantitySum = 12;
					// q1 is 1 to 9 and q2 is 1 to 10-q1, so q1 + q2 is at most 10 and q3 = 12 - q1
					// - q2 is at least 2. The retry rejects q1 == q2, q1 + 2*q2 == 12 (which would
					// make q3 equal q2) and 2*q1 + q2 == 12 (which would make q3 equal q1).
					int q1 = UnityEngine.Random.Range(1, 10);
					int q2 = 0;
					do {
						q2 = UnityEngine.Random.Range(1, 11-q1);
					} while (q1 == q2 || q1 + q2 * 2 == quantitySum || q1 * 2 + q2 == quantitySum);
					// Example: q1 5 and q2 4 pass the filter (5+8 = 13 and 10+4 = 14), giving q3
					// 3, the counts "5|4|3" and the answer "C".
					int q3 = quantitySum - q1 - q2;
					
					tempQues = q1.ToString() + "|" + q2.ToString() + "|" + q3.ToString();
					tempDesc = "Which has the least number of parts?";
					tempAns = "A";
					// With the three counts pairwise different, exactly one of these strict
					// comparisons names the smallest category.
					if (q1 < q2 && q1 < q3) { tempAns = "A"; }
					else if (q2 < q1 && q2 < q3) { tempAns = "B"; }
					else if (q3 < q1 && q3 < q2) { tempAns = "C"; }
					else {
						i--;
						Debug.LogError("Oh noes, there's no correct answer. "
							+ "A: " + q1.ToString() + ", B: " + q2.ToString() + ", C: " + q3.ToString());
					}
					
					listPartsQuantity.Add(tempQues);
					listQuestionDisplay.Add(tempDesc);
					listAnswer.Add(tempAns);
				}
			}
			
			if (currentDifficulty == 4) {
				for (int i = 0; i < 5; i++) {
					// Same scheme with a sum of 14: q1 is 1 to 11 and q2 is 1 to 12-q1, so q3 is
					// at least 2 and the filter keeps all three counts distinct.
					int quantitySum = 14;
					int q1 = UnityEngine.Random.Range(1, 12);
					int q2 = 0;
					do {
						q2 = UnityEngine.Random.Range(1, 13-q1);
					} while (q1 == q2 || q1 + q2 * 2 == quantitySum || q1 * 2 + q2 == quantitySum);
					int q3 = quantitySum - q1 - q2;
					
					tempQues = q1.ToString() + "|" + q2.ToString() + "|" + q3.ToString();
					tempDesc = "What's the difference between Category A & C?";
					// Example: q1 6 and q2 3 give q3 5 and the answer |6 - 5| = 1.
					tempAns = (Mathf.Abs(q1-q3)).ToString();
					
					listPartsQuantity.Add(tempQues);
					listQuestionDisplay.Add(tempDesc);
					listAnswer.Add(tempAns);
				}
			}
			
			if (currentDifficulty >= 5) {
				for (int i = 0; i < 5; i++) {
					// Sum of 15: q1 is 1 to 12 and q2 is 1 to 13-q1, so q3 is at least 2, with the
					// same distinctness filter as above.
					int quantitySum = 15;
					int q1 = UnityEngine.Random.Range(1, 13);
					int q2 = 0;
					do {
						q2 = UnityEngine.Random.Range(1, 14-q1);
					} while (q1 == q2 || q1 + q2 * 2 == quantitySum || q1 * 2 + q2 == quantitySum);
					int q3 = quantitySum - q1 - q2;
					
					// Chooses which pair is compared: 0 is A and B, 1 is A and C, 2 is B and C.
					// Example: "4|2|9" with type 2 gives the answer 7.
					int questionType = UnityEngine.Random.Range(0, 3);
					
					tempQues = q1.ToString() + "|" + q2.ToString() + "|" + q3.ToString();
					switch (questionType) {
						case 0: tempDesc = "What's the difference between Category A & B?"; tempAns = (Mathf.Abs(q1-q2)).ToString(); break;
						case 1: tempDesc = "What's the difference between Category A & C?"; tempAns = (Mathf.Abs(q1-q3)).ToString(); break;
						case 2: tempDesc = "What's the difference between Category B & C?"; tempAns = (Mathf.Abs(q2-q3)).ToString(); break;
						default: break;
					}
					
					listPartsQuantity.Add(tempQues);
					listQuestionDisplay.Add(tempDesc);
					listAnswer.Add(tempAns);
				}
			}
		} else {
			Debug.Log("Using online-generated questions...");
			for (int i = 0; i < 5; i++) {
				// Builds the same "a|b|c" form the dummy branch produces, so GenerateParts handles
				// both sources the same way.
				tempQues = sQuestions.data.questions[i].question_param_1
					+ "|" + sQuestions.data.questions[i].question_param_2
					+ "|" + sQuestions.data.questions[i].question_param_3;
				tempDesc = sQuestions.data.questions[i].question;
				tempAns = sQuestions.data.questions[i].answer;
				
				listPartsQuantity.Add(tempQues);
				listQuestionDisplay.Add(tempDesc);
				listAnswer.Add(tempAns);
				Debug.Log("Question " + (i + 1).ToString() + ": [" + tempQues + "] [" + tempDesc + "] [" + tempAns + "]");
			}
		}
	
		// Sixth entry, index 5, used only by RunTutorial; its answer "3" is the total of 2 and 1
		// parts.
		tempQues = "2|1|0";
		tempDesc = "What is the total number of parts?";
		tempAns = "3";
		listPartsQuantity.Add(tempQues);
		listQuestionDisplay.Add(tempDesc);
		listAnswer.Add(tempAns);
		
		// totalParts only bounds the distractor numbers. The default case shares the value of case
		// 1, so difficulty 0 or anything above 5 also gets 8.
		switch (currentDifficulty) {
			case 1: default: totalParts = 8; break; // total: 8
			case 2: totalParts = 10; break; // total: 10
			case 3: totalParts = 12; break; // total: 12
			case 4: totalParts = 14; break; // total: 14
			case 5: totalParts = 15; break; // total: 15
		}
		
		// The two-category layout moves groups 0 and 1 down by 25 and 50 units; this runs once per
		// scene, from GameSetup.
		if (currentDifficulty >= 3) {
			groupPartsDisplay[2].SetActive(true);
		} else {
			groupPartsDisplay[0].transform.localPosition += Vector3.down * 25;
			groupPartsDisplay[1].transform.localPosition += Vector3.down * 50;
			groupPartsDisplay[2].SetActive(false);
		}
	}
	
	/// <summary>
	/// Waits one frame and builds the question lists. Then it clears the scene, starts the endless
	/// label refresher and swaps the loading panel for the tutorial panel. The player's choice
	/// there decides between RunTutorial and RunGame.
	/// </summary>
	private IEnumerator GameSetup() {
		yield return null;
	
		InitializeQuestion();
		
		// Upon entering the game scene for the first time, clear all the objects in scene
		ResetAll();
		// Started once here; it loops for the life of the component, so starting it again would
		// run two refreshers.
		StartCoroutine(UpdateLabelPartsQuantityInContainer());
		
		panelLoading.SetActive(false);
		panelTutorial.SetActive(true);
		
		audioSourceBGM.Play();
		
		yield break;
	}
	
	/// <summary>
	/// Destroys every spawned part, whether still on the conveyor or already in the bin, and clears
	/// the three part lists. It returns moved objects to their starting transforms and zeroes the
	/// caught counts, while leaving the totals untouched.
	/// </summary>
	private void ResetAll() {
		// Destroy all objects in 'objectPartsInScene' list
		for (int i = 0; i < objectPartsInScene.Count; i++) {
			Destroy(objectPartsInScene[i].gameObject);
		}
		for (int i = 0; i < objectPartsInContainer.Count; i++) {
			Destroy(objectPartsInContainer[i].gameObject);
		}
		
		// Clear list 'objectPartsToSpawn' and 'objectPartsInScene'
		objectPartsToSpawn.Clear();
		objectPartsInScene.Clear();
		objectPartsInContainer.Clear();
		
		// Reset draggable bin and parts display window
		Transform temp = objectMovableScene.transform;
		// The scrolled scene and the parts window both go back to the local origin, undoing the
		// step-two scroll and the window's rise.
		Vector3 temp2 = Vector3.zero;
		groupPartsDisplayWindow.transform.localPosition = temp2;
		temp.localPosition = temp2;
		groupPartsDisplayWindow.transform.localScale = Vector3.one;
		// The result sprite is also reset here, because it slides right on every question.
		draggableBin.transform.localPosition = draggableBinStartPos;
		
		spriteQuestionResult.transform.localPosition = spriteQuestionResultInitialPosition;
		
		groupPartsDisplay[0].SetActive(true);
		groupPartsDisplay[1].SetActive(true);
		if (currentDifficulty >= 3) {
			groupPartsDisplay[2].SetActive(true);
		} else {
			groupPartsDisplay[2].SetActive(false);
		}
		
		// Current quantities in container, set 0
		quantityInContainerPart1 = quantityInContainerPart2 = quantityInContainerPart3 = 0;
	}
	
	private void GenerateParts() {
		// Reads the counts for the current question; the string needs three '|'-separated
		// integers, or the parse or the indexing fails. Example: "2|1|0" sets the totals to 2, 1
		// and 0.
		string[] quantityString = listPartsQuantity[currentQuestion - 1].Split('|');
		
		int _quantityInContainerPart1, _quantityInContainerPart2, _quantityInContainerPart3;
		int _quantitySumForGenerating;
		
		// Parse the values into integer variables
		quantityInContainerPart1Total = _quantityInContainerPart1 = int.Parse(quantityString[0]);
		quantityInContainerPart2Total = _quantityInContainerPart2 = int.Parse(quantityString[1]);
		quantityInContainerPart3Total = _quantityInContainerPart3 = int.Parse(quantityString[2]);
		
		// List for 'randomized'
		List<int> listRandomized = new List<int>();
		// One entry per part, holding its category ID; "2|1|0" builds [0, 0, 1].
		for (int i = 0; i < _quantityInContainerPart1; i++) {
			listRandomized.Add(0);
		}
		for (int i = 0; i < _quantityInContainerPart2; i++) {
			listRandomized.Add(1);
		}
		for (int i = 0; i < _quantityInContainerPart3; i++) {
			listRandomized.Add(2);
		}
		
		_quantitySumForGenerating = listRandomized.Count;
		
		// Picks random items from list, adds it to a container list, and clear it from the temporary list
		Debug.Log("[Items in spawn list]");
		// Draws without replacement, so every part appears exactly once in random order, e.g. [0,
		// 0, 1] may become [1, 0, 0]. Results are appended, which relies on ResetAll having
		// cleared objectPartsToSpawn.
		for (int i = 0; i < _quantitySumForGenerating; i++) {
			int pickedItemID = UnityEngine.Random.Range(0, listRandomized.Count);
			int temp = i + 1; Debug.Log(temp.ToString() + ". Type " + (listRandomized[pickedItemID] + 1).ToString());
			objectPartsToSpawn.Add(listRandomized[pickedItemID]);
			listRandomized.RemoveAt(pickedItemID);
		}
	}
	
	/// <summary>
	/// Creates one part per entry in objectPartsToSpawn, in that order, placing each at the spawn
	/// point with a random X offset. Each gets a delay that grows with its position in the order,
	/// so parts come one after another. Every part is tracked in objectPartsInScene.
	/// </summary>
	private void SpawnParts() {
		for (int i = 0; i < objectPartsToSpawn.Count; i++) {
			ObjectPart_DatalienFactory tempSpawnedObject = Instantiate(objectPartsPrefab[objectPartsToSpawn[i]]);
			tempSpawnedObject.transform.parent = gameObjectParent.transform;
			// Set after parenting, so the position is relative to gameObjectParent; the same value
			// is stored as spawnPoint so a missed part can return there.
			tempSpawnedObject.transform.localPosition = tempSpawnedObject.spawnPoint =
				objectPartsSpawnPoint +
				new Vector3(UnityEngine.Random.Range(-objectPartsSpawnRandomOffsetX, objectPartsSpawnRandomOffsetX), 0, 0);
			tempSpawnedObject.transform.localScale = Vector3.one;
			// Delay = (2.2 + i) * (per-part time + adjustment * difficulty). With the defaults 5
			// and -0.1 at difficulty 2, each slot is 4.8 seconds, so part 0 waits 10.56 and part 1
			// waits 15.36.
			tempSpawnedObject.delayBeforeMoving = (2.2f + i) * (objectPartsTimeBeforeMovePerPart + objectPartsTimeBeforeMovePerPartAdjustPerDifficulty * currentDifficulty);
			tempSpawnedObject.partID = objectPartsToSpawn[i];
			objectPartsInScene.Add(tempSpawnedObject);
		}
	}
	
	/// <summary>
	/// Refreshes the score label, the miss lights, the caught/total text and the gauge each frame,
	/// and eases the bin sprite's scale back toward one after a catch enlarged it.
	/// </summary>
	private void Update() {
		labelPlayerScore.text = playerScore.ToString();
		
		// Light i turns red once more than i parts are missed; with one miss, light 0 is red and
		// the rest are green.
		for (int i = 0; i < spriteMissIndicator.Length; i++) {
			if (partsMissed > i) {
				spriteMissIndicator[i].color = Color.red;
			} else {
				spriteMissIndicator[i].color = Color.green;
			}
		}
		
		// This only does something before Start has finished; after that the flag is true.
		if (!isStartedPreparing) { Start(); }
		
		labelPartsCaughtAndTotal.text = (quantityInContainerPart1 + quantityInContainerPart2 + quantityInContainerPart3).ToString()
		+ "/" + (quantityInContainerPart1Total + quantityInContainerPart2Total + quantityInContainerPart3Total).ToString();
		
		// Multiplying by 1f makes the division floating point, so 3 of 8 gives 0.375 and not the
		// integer 0.
		spriteGaugePartsCaught.fillAmount = 1f - 1f * (quantityInContainerPart1 + quantityInContainerPart2 + quantityInContainerPart3)
			/ (quantityInContainerPart1Total + quantityInContainerPart2Total + quantityInContainerPart3Total);
		
		// The draggable bin adjusts its scale back to normal
		spriteDraggableBin.transform.localScale = Vector3.Lerp(spriteDraggableBin.transform.localScale,
			Vector3.one, binScaleReadjust * Time.deltaTime);
	}
	
	/// <summary>
	/// Plays the five questions. Each one generates and spawns parts, fades the cover out, and runs
	/// the catching step until every part is caught, two are missed, or a debug skip is pressed. It
	/// then either records a wrong result or runs the answer step, and after the fifth question it
	/// starts the result calculation.
	/// </summary>
	private IEnumerator RunGame() {
		yield return null;

		// Upon entering the game scene for the first time, clear all the objects in scene
		ResetAll();
		
		// currentQuestion is increased at the top of each pass, so the first pass uses 1 and the
		// lists are read at currentQuestion - 1.
		currentQuestion = 0;
		while (true) {
			
			{ currentQuestion++; Debug.Log("Current question ID: " + currentQuestion); }
			
			GenerateParts();
			SpawnParts();
			
			StartCoroutine(ScreenCoverFadeOut());
			
			labelCurrentQuestion.text = string.Empty;
			labelCurrentAnswer.text = string.Empty;
			
			audioSourceConveyorBelt.Play();
			
			// Triggers the draggable bin question set
			currentStep = 0;
			
			// Reset how many objects have missed
			partsMissed = 0;
			
		#region Step 1
			
			// Polls every frame. A part counts as caught when the distance between the local
			// positions of the bin and the part is within binPartCatchRadius, and as missed when
			// it falls below its despawnAtPositionY.
			while (true) {
				// Traverse through the items list
				for (int i = 0; i < objectPartsInScene.Count; i++) {
				
					// Initiate object catching mechanism
					float distanceFromBinObject = Vector3.Distance(draggableBin.transform.localPosition, objectPartsInScene[i].transform.localPosition);
					
					// Part caught by the bin
					if (distanceFromBinObject <= binPartCatchRadius) {
						
						// Add to the temporary list
						objectPartsInContainer.Add(objectPartsInScene[i]);
						
						// Make the object as a children of 'draggableBin' up in the hierarchy
						objectPartsInScene[i].transform.parent = draggableBin.transform;
						
						// Adjusting the object in the parent so it will spread randomly
						Vector3 temporaryObjectOffset = new Vector3(UnityEngine.Random.Range(-binPartPositionOffset.x, binPartPositionOffset.x),
							UnityEngine.Random.Range(-binPartPositionOffset.y, binPartPositionOffset.y), 0);
						// Reparented under the bin, so the random offset places the part inside
						// the bin and it travels with the bin from then on.
						objectPartsInScene[i].transform.localPosition = temporaryObjectOffset;
						objectPartsInScene[i].transform.localScale = Vector3.one * binPartScaleAdjust;
						
						// Stop 'objectPartsInScene[i]' from moving
						objectPartsInScene[i].stopMoving = true;
						// Caught parts get their collider enabled; the tutorial catch path leaves
						// this step out.
						objectPartsInScene[i].GetComponent<BoxCollider2D>().enabled = true;
						
						// Draggable bin changes scale to signify that it caught something
						spriteDraggableBin.transform.localScale = binScaleAdjustOnCatchPart;

						// Adds the part to its category's caught count, which the end test below
						// compares against the totals.
						switch (objectPartsInScene[i].partID) {
							case 0: quantityInContainerPart1++; break;
							case 1: quantityInContainerPart2++; break;
							case 2: quantityInContainerPart3++; break;
							default: Debug.LogError("ERROR: Object part's ID is invalid and undefined. Part ID: " + objectPartsInScene[i].partID); break;
						}

						// Remove from the 'objectPartsInScene' list
						objectPartsInScene.RemoveAt(i);
						
						audioSourceSFX.PlayOneShot(clipCollectPart);
					}
					
					// Part despawns without the bin catching it
					else if (objectPartsInScene[i].transform.localPosition.y < objectPartsInScene[i].despawnAtPositionY) {
						// A missed part is not destroyed: it is made invisible, sent back to its
						// spawn point with a fresh delay and its starting speed, and stays in the
						// list so it comes round again. At difficulty 3 the delay is 3 + (-0.1 *
						// 3) = 2.7 seconds.
						objectPartsInScene[i].GetComponent<UI2DSprite>().color = Color.clear;
						objectPartsInScene[i].transform.localPosition = objectPartsInScene[i].spawnPoint;
						objectPartsInScene[i].delayBeforeMoving = objectPartsTimeBeforeMoveAfterMiss + objectPartsTimeBeforeMoveAfterMissAdjustPerDifficulty * currentDifficulty;
						objectPartsInScene[i].moveSpeed = objectPartsInScene[i].initialMoveSpeed;
						
						// The same 2.7 seconds in that example is also taken from timeBonus, which
						// the result calculation receives.
						timeBonus -= objectPartsTimeBeforeMoveAfterMiss + objectPartsTimeBeforeMoveAfterMissAdjustPerDifficulty * currentDifficulty;
						
						// Uses the count before it is raised, so the first miss animates indicator
						// 0 and the second animates indicator 1.
						tweenMissIndicator[partsMissed].GetComponent<TweenAlpha>().ResetToBeginning();
						tweenMissIndicator[partsMissed].GetComponent<TweenAlpha>().PlayForward();
						tweenMissIndicator[partsMissed].GetComponent<TweenScale>().ResetToBeginning();
						tweenMissIndicator[partsMissed].GetComponent<TweenScale>().PlayForward();
						partsMissed++;
						
						switch (objectPartsInScene[i].partID) {
							case 0: audioSourceSFX.PlayOneShot(clipDropBlue); break;
							case 1: audioSourceSFX.PlayOneShot(clipDropRed); break;
							case 2: audioSourceSFX.PlayOneShot(clipDropYellow, 0.8f); break;
							default: Debug.LogError("ERROR: Object part's ID is invalid and undefined. Part ID: " + objectPartsInScene[i].partID); break;
						}
						
						Debug.Log("Oh no, you missed a part. partsMissed: " + partsMissed);
					}
				}
				
				// If 'total' quantities are met, break the loop
				if (quantityInContainerPart1 >= quantityInContainerPart1Total
					&& quantityInContainerPart2 >= quantityInContainerPart2Total
					&& quantityInContainerPart3 >= quantityInContainerPart3Total) {
					// Every category has reached its total, which is the only way into the answer
					// step.
					break;
				}
				
				// If miss count is 2, break the loop
				if (partsMissed >= 2) {
					// Two misses end the catching step, and the question is scored wrong below.
					break;
				}
				
				// Debug builds only: Space leaves the catching step early with the current misses,
				// so with fewer than two it goes on to the answer step.
				if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Space)) {
					break;
				}
				
				yield return null;
			}
			
			// Clean up
			for (int i = 0; i < objectPartsInScene.Count; i++) {
				// Only uncaught parts are destroyed here; caught ones were removed from this list
				// and stay in the bin until ResetAll.
				Destroy(objectPartsInScene[i].gameObject);
			}
			objectPartsInScene.Clear();
		#endregion
			
			// If miss count is 2 or more, the question counts as wrong
			if (partsMissed >= 2) {
				// The answer step is skipped entirely, no score is added and listUserAnswer gets
				// no entry for this question.
				Debug.Log("Missed at least two parts. Moving on to next question.");
				listResult.Add("wrong");
				
				audioSourceSFX.PlayOneShot(clipResultWrong);
				panelFeedback.setWrong();
				
				// These loops wait by summing deltaTime, about 1.2 seconds here, 0.8 before the
				// fade and 1 after it, so they follow timeScale.
				for (float f = 0f; f < 1.2f; f += Time.deltaTime) { yield return null; }
				
				// The progress bar slot index is zero-based, hence currentQuestion - 1.
				panelProgressBar.UpdateProgressBar(currentQuestion - 1, false);
				
				for (float f = 0f; f < 0.8f; f += Time.deltaTime) { yield return null; }
				
				StartCoroutine(ScreenCoverFadeIn());
				
				for (float f = 0f; f < 1f; f += Time.deltaTime) { yield return null; }
				
				panelFeedback.setDisable();
			} else {
				Debug.Log("Alright! Move on to part 2!");
				
				foreach (ObjectPart_DatalienFactory _object in objectPartsInScene) {
					_object.GetComponent<BoxCollider2D>().enabled = false;
				}
				
				// Bin moves towards endpoint image
				StartCoroutine(MoveBinToEndLocation());
				
				// Counter image window moves up
				StartCoroutine(MoveBinWindowUp());
				
				// Counter image window changes scale
				StartCoroutine(MoveBinWindowScale());
				
				// Move the scene up... 'Move speed' depends on 'sceneMoveRate'
				currentStep = 1;
				// Moves the scene sceneMoveRate units per frame, so the default 16 takes 120
				// frames to cover 1920. Multiplying by timeScale pins the scene at 0 while the
				// game is paused.
				for (int i = 0; i < 1920; i += sceneMoveRate) {
					objectMovableScene.transform.localPosition = Vector3.up * i * Time.timeScale;
					yield return null;
				}
				// The loop stops at the last multiple below 1920 (1904 with 16), so this snap is
				// what lets MoveBinToEndLocation's wait for y ≥ 1919 finish.
				objectMovableScene.transform.localPosition = Vector3.up * 1920f;
				
				// This list contains all of the playable answers to the current question
				List<string> listSelectableAnswers = new List<string>();
				Debug.Log("[List of selectable answers]");
				
				// If the question contains A, B, or C as the answer...
				if (listAnswer[currentQuestion - 1] == "A" || listAnswer[currentQuestion - 1] == "B" || listAnswer[currentQuestion - 1] == "C") {
					
					// Takes all three possible alphabets...
					List<string> tempList = new List<string>();
					// Letter answers always offer A, B and C, so the correct letter is always
					// among the candidates.
					tempList.Add("A");
					tempList.Add("B");
					tempList.Add("C");
					
					// Shuffle them around...
					for (int i = 0; i < 3; i++) {
						// Draws without replacement, so the three letters come out in random order
						// with none repeated.
						int pickedItemID = UnityEngine.Random.Range(0, tempList.Count);
						Debug.Log("Item " + i + ": " + tempList[pickedItemID]);
						listSelectableAnswers.Add(tempList[pickedItemID]);
						tempList.RemoveAt(pickedItemID);
					}
					
				// Else...
				} else {
					List<string> tempList = new List<string>();
					// Numeric answers are parsed here; a non-numeric answer that is not A, B or C
					// would make int.Parse throw.
					int correctAnswer = int.Parse(listAnswer[currentQuestion - 1]);
				
					// Add the correct answer in a 'number' format
					tempList.Add(listAnswer[currentQuestion - 1]);
					
					// Pick two other random numbers, making sure they are unique
					int randomNumber0 = 0, randomNumber1 = 0;
					do {
						// The bound totalParts is exclusive, so with totalParts 10 the distractors
						// come from 1 to 9 and retry until they differ from the answer.
						randomNumber0 = UnityEngine.Random.Range(1, totalParts);
					} while (correctAnswer == randomNumber0);
					// The second distractor must differ from both the answer and the first
					// distractor, so the three candidates are distinct.
					do {
						randomNumber1 = UnityEngine.Random.Range(1, totalParts);
					} while (correctAnswer == randomNumber1 || randomNumber0 == randomNumber1);
					
					// Add the two random numbers
					tempList.Add(randomNumber0.ToString());
					tempList.Add(randomNumber1.ToString());
					
					// Shuffle them around...
					for (int i = 0; i < 3; i++) {
						int pickedItemID = UnityEngine.Random.Range(0, tempList.Count);
						Debug.Log("Item " + (i + 1) + ": " + tempList[pickedItemID] + " (" + (pickedItemID + 1) + "/" + tempList.Count + " in temporary list)");
						listSelectableAnswers.Add(tempList[pickedItemID]);
						tempList.RemoveAt(pickedItemID);
					}
				}
				
			#region Step 2
				
				// Fresh state for the answer step; submittedAnswer is cleared so a press from
				// earlier does not submit at once.
				string playerAnswer = string.Empty;
				submittedAnswer = false;
				int currentAnswerID = 0;
				float timer = 0f;
				
				spriteLeverKnobGlow.gameObject.SetActive(true);
				
				Debug.Log("This question's answer: " + listAnswer[currentQuestion - 1]);
				
				// Each pass shows one candidate and the one before it, moves to the next every
				// timeInBetweenSwitchingAnswers seconds, and ends on submit or a debug key.
				while (true) {
					// timeBonus drains by real frame time for as long as the player hesitates.
					timeBonus -= Time.deltaTime;
					
					// Timings to show each possible answers
					timer += Time.deltaTime;
					
					// Reset timer
					if (timer >= timeInBetweenSwitchingAnswers) {
						timer = 0;
						
						// Trigger rotation animation for the answer panel
						StartCoroutine(RotateAnswersAnimation());
						
						// With the default 2.5 seconds the candidates cycle 0, 1, 2, 0 every 7.5
						// seconds, each change starting the rotation animation.
						currentAnswerID++;
					}
					
					// Reset current answer ID once it reaches 3
					if (currentAnswerID > 2) { currentAnswerID = 0; }
					// Wraps after index 2, matching the three candidates built above.
					labelCurrentAnswer.text = listSelectableAnswers[currentAnswerID];
					
					// Set the previous answer
					if (currentAnswerID == 0) {
						// Candidate 0's predecessor is the last candidate, so the previous label
						// wraps the same way as the current one.
						labelPreviousAnswer.text = listSelectableAnswers[listSelectableAnswers.Count - 1];
					} else {
						labelPreviousAnswer.text = listSelectableAnswers[currentAnswerID - 1];
					}

					// In the event that the 'submit' button is pressed
					if (submittedAnswer) {
						// Cleared on reading, so one press submits exactly once; the displayed
						// candidate at that frame becomes the answer.
						submittedAnswer = false;
						playerAnswer = listSelectableAnswers[currentAnswerID];
						
						// Break from this loop
						break;
					}
					
					// Secret skip
					if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Space)) {
						// Debug builds only: Space submits the correct answer.
						playerAnswer = listAnswer[currentQuestion - 1];
						// Break from this loop
						break;
					}
					
					// Secret submit wrong answer
					if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Tab)) {
						// Debug builds only: Tab submits an empty string, which never equals a
						// stored answer, so the question is scored wrong.
						playerAnswer = string.Empty;
						break;
					}
					
					yield return null;
				}
				
				spriteLeverKnobGlow.gameObject.SetActive(false);
				
				// The lever animation runs alongside the wait below, and the smoke and the shake
				// follow once 1.2 seconds have passed.
				StartCoroutine(LeverAnimation());
				
				for (float f = 0f; f < 1.2f; f += Time.deltaTime) { yield return null; }
				
				// SmokeAnimation replaces the alpha given here with its own fade, so only the RGB
				// part of this color shows.
				StartCoroutine(SmokeAnimation(new Color(0.5f, 0.5f, 0.5f, 0.3f)));
				
				#region SHAKE
				
				audioSourceSFX.PlayOneShot(clipMachineShake);
				
				// 'Shake' the machine
				float shakeTimer = 0f;
				// The condition is checked only at the top of the loop, so every upward push is
				// matched by a downward one and the objects end where they started. With both
				// defaults at 0.4 seconds, one full cycle runs.
				while (shakeTimer < objectShakeOnSubmitLengthInSeconds) {
					foreach (GameObject _object in objectShakeOnSubmit) {
						_object.transform.localPosition += Vector3.up * objectShakeOnSubmitIntensity;
					}
					
					// shakeTimer only advances inside these waits, so the shake length counts both
					// halves of every cycle.
					for (float timer0 = 0f; timer0 < objectShakeOnSubmitVibrationDelay; timer0 += Time.deltaTime) {
						shakeTimer += Time.deltaTime;
						yield return null;
					}
					
					foreach (GameObject _object in objectShakeOnSubmit) {
						_object.transform.localPosition += Vector3.down * objectShakeOnSubmitIntensity;
					}
					
					for (float timer0 = 0f; timer0 < objectShakeOnSubmitVibrationDelay; timer0 += Time.deltaTime) {
						shakeTimer += Time.deltaTime;
						yield return null;
					}
				}
				
				#endregion SHAKE
				
				yield return null;
				
				for (float f = 0f; f < 0.8f; f += Time.deltaTime) { yield return null; }
				
				// Whether or not the player's answer is correct...
				AnswerP202 userAnswer = new AnswerP202();
				// question_id comes from the server list even in dummy mode, so sQuestions must
				// hold a question at this index.
				userAnswer.answer = playerAnswer;
				userAnswer.question_id = sQuestions.data.questions[currentQuestion - 1].id.ToString();
				// Plain string comparison of the chosen candidate with the stored answer, e.g. "7"
				// matches "7".
				if (playerAnswer == listAnswer[currentQuestion - 1]) { // If correct...
					Debug.Log("Right! Answer matched.");
					
					audioSourceSFX.PlayOneShot(clipAssembly);
					
					// Result 'attention' sprite appears and exceeds it's way up
					spriteResultAttention.gameObject.SetActive(true);
					spriteResultAttention.GetComponent<TweenScale>().ResetToBeginning();
					spriteResultAttention.GetComponent<TweenScale>().PlayForward();
					spriteResultAttention.GetComponent<TweenAlpha>().ResetToBeginning();
					spriteResultAttention.GetComponent<TweenAlpha>().PlayForward();
					
					// Show the result sprite (right)
					spriteQuestionResult.sprite2D = spriteQuestionResultRight;
					spriteQuestionResult.gameObject.SetActive(true);
					
					// Move from left -> right
					for (float i = 0f; i < spriteQuestionResultMoveTime; i += Time.deltaTime) {
						// Each frame moves rate * dt * (remaining fraction), so the speed falls
						// linearly to zero. The total slide is about rate * time / 2, which is 10
						// * 1.5 / 2 = 7.5 units with the defaults.
						spriteQuestionResult.transform.localPosition +=
							Vector3.right * spriteQuestionResultMoveRate
								* Time.deltaTime * ((spriteQuestionResultMoveTime - i)/spriteQuestionResultMoveTime);
						yield return null;
					}
					
					listResult.Add("right");
					
					userAnswer.correct = "1";
					// 1000 per correct answer; StartCalculateResult divides by 1000 to recover the
					// count.
					playerScore += 1000;
					
					audioSourceSFX.PlayOneShot(clipResultRight);
					panelFeedback.setCorrect();
					
					for (float f = 0f; f < 1.2f; f += Time.deltaTime) { yield return null; }
					
					// Marks this question's slot, at zero-based currentQuestion - 1, as correct.
					panelProgressBar.UpdateProgressBar(currentQuestion - 1, true);
					
					for (float f = 0f; f < 0.8f; f += Time.deltaTime) { yield return null; }
					
					StartCoroutine(ScreenCoverFadeIn());
					
					for (float f = 0f; f < 1f; f += Time.deltaTime) { yield return null; }
					
					panelFeedback.setDisable();
					
				// Else...
				} else {
					Debug.Log("Wrong! Answer mismatch.");
					
					audioSourceSFX.PlayOneShot(clipWindowAttach);
					
					// Show the result sprite (wrong)
					spriteQuestionResult.sprite2D = spriteQuestionResultWrong;
					spriteQuestionResult.gameObject.SetActive(true);
					
					// Show and move fail smokes
					foreach (UI2DSprite _sprite in spriteFailSmoke) {
						_sprite.gameObject.SetActive(true);
						_sprite.GetComponent<TweenPosition>().ResetToBeginning();
						_sprite.GetComponent<TweenAlpha>().ResetToBeginning();
						_sprite.GetComponent<TweenPosition>().PlayForward();
						_sprite.GetComponent<TweenAlpha>().PlayForward();
					}
					
					// Move from left -> right
					for (float i = 0f; i < spriteQuestionResultMoveTime; i += Time.deltaTime) {
						spriteQuestionResult.transform.localPosition +=
							Vector3.right * spriteQuestionResultMoveRate
								* Time.deltaTime * ((spriteQuestionResultMoveTime - i)/spriteQuestionResultMoveTime);
						yield return null;
					}
					
					listResult.Add("wrong");
					userAnswer.correct = "0";
					
					audioSourceSFX.PlayOneShot(clipResultWrong);
					panelFeedback.setWrong();
					
					for (float f = 0f; f < 1.2f; f += Time.deltaTime) { yield return null; }
					
					panelProgressBar.UpdateProgressBar(currentQuestion - 1, false);
					
					for (float f = 0f; f < 0.8f; f += Time.deltaTime) { yield return null; }
					
					StartCoroutine(ScreenCoverFadeIn());
					
					for (float f = 0f; f < 1f; f += Time.deltaTime) { yield return null; }
					
					panelFeedback.setDisable();
					
					// Hide the fail smokes
					foreach (UI2DSprite _sprite in spriteFailSmoke) {
						_sprite.gameObject.SetActive(false);
					}
				}
				
				// Added for both outcomes of the answer step, in question order.
				listUserAnswer.Add(userAnswer);

				spriteQuestionResult.gameObject.SetActive(false);
			#endregion
			}
			
			// Stopped here as well, because a question lost to two misses never reaches
			// MoveBinToEndLocation, which also stops it.
			audioSourceConveyorBelt.Stop();
			
			yield return null;
			
			// Initialize the game
			if (currentQuestion < 5) {
				// Clears the scene for the next pass; after the fifth question the loop ends and
				// the parts are left in place.
				ResetAll();
			} else {
				break;
			}
		}
	
		yield return null;
		// timeBonus started at 120 and was reduced by misses and by time spent in the answer
		// steps.
		Debug.Log("Game run ended. Remaining time bonus: " + timeBonus.ToString("f2") + " seconds");
		
		// The result calculation reads currentQuestion, which is 5 at this point.
		StartCoroutine(StartCalculateResult());
	}
	
	/// <summary>
	/// Moves the bin in three phases, all stepping per frame scaled by timeScale. It first flies to
	/// 120 units above the dock at 0.7 * sceneMoveRate, then waits for the scroll to finish, then
	/// descends onto the dock at 0.4 * sceneMoveRate. After that it reveals the question text and
	/// plays the window pulse.
	/// </summary>
	private IEnumerator MoveBinToEndLocation() {
		yield return null;
		
		while (true) {
			// Adding 120 to the difference aims the bin at the point 120 units above
			// draggableBinEndPos.
			Vector3 moveDir = draggableBinEndPos - draggableBin.transform.localPosition;
			moveDir.y += 120; // Add additional offset, so things will look prettier
			draggableBin.transform.localPosition += moveDir.normalized * sceneMoveRate * 0.7f * Time.timeScale;
			// The stop distance equals one step (11.2 units with rate 16), so the bin stops on
			// arrival and does not hop back and forth across the target.
			if (Vector3.Distance(draggableBin.transform.localPosition, draggableBinEndPos + new Vector3(0f, 120f, 0f)) < 0.7f * sceneMoveRate) { break; }
			yield return null;
		}
		
		audioSourceConveyorBelt.Stop();
		
		// Wait until 'scene moving' is done
		while (objectMovableScene.transform.localPosition.y < 1919f) { yield return null; }
		
		// Second approach: the steps are 0.4 * rate (6.4 units) and the stop distance is 0.5 *
		// rate (8), after which the position is snapped exactly.
		while (true) {
			Vector3 moveDir = (draggableBinEndPos - draggableBin.transform.localPosition).normalized;
			draggableBin.transform.localPosition += moveDir * sceneMoveRate * 0.4f * Time.timeScale;
			if (Vector3.Distance(draggableBin.transform.localPosition, draggableBinEndPos) < 0.5f * sceneMoveRate) { break; }
			yield return null;
		}
		
		audioSourceSFX.PlayOneShot(clipWindowAttach);
		
		// Show question on the scroll window
		labelCurrentQuestion.text = GameSetting.GetLocalizedString(this.listQuestionDisplay[currentQuestion-1]);
		
		// Snaps onto the exact dock position after the approach loop stops within half a rate of
		// it.
		draggableBin.transform.localPosition = draggableBinEndPos;
		
		// Parts display window is pulsing
		spritePartsWindowPulsing.gameObject.SetActive(true);
		// The pulse overlay grows from scale 1 while its alpha falls from 1. With both rates at
		// default it lasts about one second and ends near scale 1.5.
		float currentScale = 1f;
		for (float i = 1f; i > 0f; i -= Time.deltaTime * spritePartsWindowPulsingOpacityDecrementRate) {
			currentScale += spritePartsWindowPulsingScaleIncreaseRate * Time.deltaTime;
			spritePartsWindowPulsing.transform.localScale = Vector3.one * currentScale;
			
			Color tempColor = spritePartsWindowPulsing.color;
			tempColor.a = i;
			spritePartsWindowPulsing.color = tempColor;
			
			yield return null;
		}
		
		spritePartsWindowPulsing.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Raises the parts window 0.4 * sceneMoveRate per frame until it passes
	/// groupPartsDisplayWindowMovePosY, then pins it there with X and Z at zero.
	/// </summary>
	private IEnumerator MoveBinWindowUp() {
		yield return null;
		
		while (true) {
			groupPartsDisplayWindow.transform.localPosition += Vector3.up * sceneMoveRate * 0.4f * Time.timeScale;
			
			if (groupPartsDisplayWindow.transform.localPosition.y > groupPartsDisplayWindowMovePosY) {
				groupPartsDisplayWindow.transform.localPosition = new Vector3(0, groupPartsDisplayWindowMovePosY, 0);
				break;
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Grows the parts window from scale 1 until it passes the target, then pins it there; with
	/// 0.25 per second and a target of 1.3 this takes about 1.2 seconds.
	/// </summary>
	private IEnumerator MoveBinWindowScale() {
		yield return null;
		
		// Scale the window up... 'Scale speed' depends on 'groupPartsDisplayWindowScaleIncreaseRate'
		float windowScale = 1f;
		while (true) {
			windowScale += groupPartsDisplayWindowScaleIncreaseRate * Time.deltaTime;
			groupPartsDisplayWindow.transform.localScale = Vector3.one * windowScale;
			
			if (windowScale > groupPartsDisplayWindowScaleTarget) {
				groupPartsDisplayWindow.transform.localScale = Vector3.one * groupPartsDisplayWindowScaleTarget;
				break;
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// Starts the answer pivot at the starting angle and advances it by the rotation rate each
	/// frame. The do-while always takes at least one step and continues only while the angle is
	/// below zero, then snaps it to zero. For example, from -30 at 120 per second it swings to zero
	/// in about a quarter second.
	/// </summary>
	private IEnumerator RotateAnswersAnimation() {
		float currentRotation = pivotLabelAnswersStartingRotation;
		pivotLabelAnswers.transform.localRotation = Quaternion.Euler(0, 0, currentRotation);
		
		audioSourceSFX.PlayOneShot(clipAnswerChange);
		
		// Rotate the answers
		do {
			yield return null;
			currentRotation += pivotLabelAnswersRotationRate * Time.deltaTime;
			pivotLabelAnswers.transform.localRotation = Quaternion.Euler(0, 0, currentRotation);
		} while (currentRotation < 0f);
		
		pivotLabelAnswers.transform.localRotation = Quaternion.Euler(Vector3.zero);
		yield return null;
	}
	
	private IEnumerator LeverAnimation() {
		yield return null;
		
		audioSourceSFX.PlayOneShot(clipMachineSwitch);
		
		// The handle squashes from full height down to the target scale at
		// spriteLeverSubmitAdjustRate per second, with the knob following the top. With the
		// defaults 1 and 0.4, this takes about 0.6 seconds.
		for (float i = 1f; i > spriteLeverSubmitAdjustTarget; i-= spriteLeverSubmitAdjustRate * Time.deltaTime) {
			spriteLeverHandleSubmit.transform.localScale = new Vector3(1, i, 1);
			spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition +
				Vector3.up * spriteLeverHandleSubmit.height * i;
			yield return null;
		}
		
		// The return runs at twice the speed, about 0.3 seconds with the defaults; the lines after
		// it snap both the handle and the knob back to rest.
		for (float i = spriteLeverSubmitAdjustTarget; i < 1f; i+= spriteLeverSubmitAdjustRate * Time.deltaTime * 2f) {
			spriteLeverHandleSubmit.transform.localScale = new Vector3(1, i, 1);
			spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition +
				Vector3.up * spriteLeverHandleSubmit.height * i;
			yield return null;
		}
		
		spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition +
			Vector3.up * spriteLeverHandleSubmit.height;
		spriteLeverHandleSubmit.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Restarts the smoke at its saved position, lifts it at spriteSmokeMoveSpeed per second while
	/// fading, then hides it.
	/// </summary>
	private IEnumerator SmokeAnimation(Color tColor) {
		yield return null;
		
		spriteSmoke.gameObject.SetActive(true);
		spriteSmoke.transform.localPosition = spriteSmokeInitialPosition;
		// i runs from 1 down to 0 at spriteSmokeOpacityDecreaseRate per second, which is about one
		// second with the default.
		for (float i = 1f; i > 0; i -= spriteSmokeOpacityDecreaseRate * Time.deltaTime) {
			spriteSmoke.transform.localPosition += Vector3.up * Time.deltaTime * spriteSmokeMoveSpeed;
			
			// Alpha is half of i, so the smoke starts at 0.5 opacity whatever alpha the caller
			// passed.
			tColor.a = i * 0.5f;
			spriteSmoke.color = tColor;
			
			yield return null;
		}
		
		spriteSmoke.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Never ends; it copies the three caught counts into their labels every frame. The length
	/// checks let the inspector array hold fewer than three labels.
	/// </summary>
	private IEnumerator UpdateLabelPartsQuantityInContainer() {
		yield return null;
		
		while (true) {
			// Index 0 is read without a length check, so the labels array must not be empty.
			if (labelPartsQuantity[0] != null) { labelPartsQuantity[0].text = quantityInContainerPart1.ToString(); }
			if (labelPartsQuantity.Length > 1 && labelPartsQuantity[1] != null) { labelPartsQuantity[1].text = quantityInContainerPart2.ToString(); }
			if (labelPartsQuantity.Length > 2 && labelPartsQuantity[2] != null) { labelPartsQuantity[2].text = quantityInContainerPart3.ToString(); }
			yield return null;
		}
	}
	
	/// <summary>
	/// Shows the cover and raises its alpha from 0 to 1 at spriteScreenCoverOpacityAdjustRate per
	/// second, about one second with the default, leaving it fully opaque and active.
	/// </summary>
	private IEnumerator ScreenCoverFadeIn() {
		StopCoroutine(ScreenCoverFadeOut());
	
		yield return null;
		
		spriteScreenCover.gameObject.SetActive(true);
		
		Color tc = spriteScreenCover.color;
		
		for (float f = 0f; f < 1f; f += spriteScreenCoverOpacityAdjustRate * Time.deltaTime) {
			tc.a = f;
			spriteScreenCover.color = tc;
			yield return null;
		}
		
		// Sets exactly 1, since the loop exits with its last alpha below 1.
		tc.a = 1f;
		spriteScreenCover.color = tc;
		
		yield break;
	}
	
	/// <summary>
	/// Lowers the cover's alpha from 1 to 0 at the same rate and then deactivates it, so it no
	/// longer covers the scene.
	/// </summary>
	private IEnumerator ScreenCoverFadeOut() {
		StopCoroutine(ScreenCoverFadeIn());

		yield return null;
		
		Color tc = spriteScreenCover.color;
		
		for (float f = 1f; f > 0f; f -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime) {
			tc.a = f;
			spriteScreenCover.color = tc;
			yield return null;
		}
		
		// Deactivated at the end; ScreenCoverFadeIn reactivates it before its next fade.
		spriteScreenCover.gameObject.SetActive(false);
		
		yield break;
	}
	
	//----------------------------------Public section --------------------> 쭉 죽 내리기

	// 대답
	public void SubmitAnswer ()	{ submittedAnswer = true; }
	
	/// <summary>
	/// Hides the tutorial panel and runs the guided practice round, which starts RunGame itself
	/// once it ends.
	/// </summary>
	public void EnableTutorial() {
		panelTutorial.SetActive(false);
		StartCoroutine(RunTutorial());
	}
	
	/// <summary>
	/// Skips the practice round and goes straight into the five scored questions.
	/// </summary>
	public void DisableTutorial() {
		panelTutorial.SetActive(false);
		StartCoroutine(RunGame());
	}

	/// <summary>
	/// A practice round on the fixed sixth question "2|1|0", using the same catching and answering
	/// steps as RunGame with these changes. It has no miss limit or miss feedback, and a wrong
	/// submission shows a hint while the candidates keep cycling. The outcome is always shown as
	/// correct, and nothing is scored.
	/// </summary>
	private IEnumerator RunTutorial() {
		yield return null;
		
		// 6 reads index 5 of the lists, which is the practice entry InitializeQuestion adds after
		// the five real questions.
		currentQuestion = 6; // Straight from the 6th question
		GenerateParts();
		SpawnParts();
		
		StartCoroutine(ScreenCoverFadeOut());
		
		labelCurrentQuestion.text = string.Empty;
		labelCurrentAnswer.text = string.Empty;
		
		// Triggers the draggable bin question set
		currentStep = 0;
		
		// Reset how many objects have missed
		partsMissed = 0;
		
		// Overlay 0 stays up for the whole catching step.
		objectTutorialStep[0].SetActive(true);
		
		audioSourceConveyorBelt.Play();
		
		#region Step 1
		
		// Only a full catch ends this loop; missed parts keep returning until every one is caught.
		while (true) {
			// Traverse through the items list
			for (int i = 0; i < objectPartsInScene.Count; i++) {
			
				// Initiate object catching mechanism
				float distanceFromBinObject = Vector3.Distance(draggableBin.transform.localPosition, objectPartsInScene[i].transform.localPosition);
				
				// Part caught by the bin
				if (distanceFromBinObject <= binPartCatchRadius) {
					
					// Add to the temporary list
					objectPartsInContainer.Add(objectPartsInScene[i]);
					
					// Make the object as a children of 'draggableBin' up in the hierarchy
					objectPartsInScene[i].transform.parent = draggableBin.transform;
					
					// Adjusting the object in the parent so it will spread randomly
					Vector3 temporaryObjectOffset = new Vector3(UnityEngine.Random.Range(-binPartPositionOffset.x, binPartPositionOffset.x),
						UnityEngine.Random.Range(-binPartPositionOffset.y, binPartPositionOffset.y), 0);
					objectPartsInScene[i].transform.localPosition = temporaryObjectOffset;
					objectPartsInScene[i].transform.localScale = Vector3.one * binPartScaleAdjust;
					
					// Stop 'objectPartsInScene[i]' from moving
					objectPartsInScene[i].stopMoving = true;
					
					// Draggable bin changes scale to signify that it caught something
					spriteDraggableBin.transform.localScale = binScaleAdjustOnCatchPart;

					// The same per-category counting as RunGame, without the log for an unknown
					// ID.
					switch (objectPartsInScene[i].partID) {
						case 0: quantityInContainerPart1++; break;
						case 1: quantityInContainerPart2++; break;
						case 2: quantityInContainerPart3++; break;
					}
					

					// Remove from the 'objectPartsInScene' list
					objectPartsInScene.RemoveAt(i);
					
					audioSourceSFX.PlayOneShot(clipCollectPart);
				}
				
				// Part despawns without the bin catching it
				else if (objectPartsInScene[i].transform.localPosition.y < objectPartsInScene[i].despawnAtPositionY) {
					objectPartsInScene[i].GetComponent<UI2DSprite>().color = Color.clear;
					objectPartsInScene[i].transform.localPosition = objectPartsInScene[i].spawnPoint;
					// The after-miss delay here adds the per-difficulty adjustment only once, e.g.
					// 3 + (-0.1) = 2.9 seconds, and timeBonus is left alone.
					objectPartsInScene[i].delayBeforeMoving = objectPartsTimeBeforeMoveAfterMiss + objectPartsTimeBeforeMoveAfterMissAdjustPerDifficulty;
					objectPartsInScene[i].moveSpeed = objectPartsInScene[i].initialMoveSpeed;
					partsMissed++;
				}
			}
			
			// If 'total' quantities are met, break the loop
			if (quantityInContainerPart1 >= quantityInContainerPart1Total
				&& quantityInContainerPart2 >= quantityInContainerPart2Total
				&& quantityInContainerPart3 >= quantityInContainerPart3Total) {
				break;
			}
			
			yield return null;
		}
		
		objectTutorialStep[0].SetActive(false);
		
		// Clean up
		for (int i = 0; i < objectPartsInScene.Count; i++) {
			Destroy(objectPartsInScene[i].gameObject);
		}
		objectPartsInScene.Clear();
		
		#endregion
		
		// Bin moves towards endpoint image
		StartCoroutine(MoveBinToEndLocation());
		
		// Counter image window moves up
		StartCoroutine(MoveBinWindowUp());
		
		// Counter image window changes scale
		StartCoroutine(MoveBinWindowScale());
		
		// Move the scene up... 'Move speed' depends on 'sceneMoveRate'
		currentStep = 1;
		for (int i = 0; i < 1920; i += sceneMoveRate) {
			objectMovableScene.transform.localPosition = Vector3.up * i * Time.timeScale;
			yield return null;
		}
		objectMovableScene.transform.localPosition = Vector3.up * 1920f;
		
		// This list contains all of the playable answers to the current question
		List<string> listSelectableAnswers = new List<string>();
		
		List<string> tempList = new List<string>();
		
		// The practice answer is "3", so the candidates are 3 and two distinct distractors from 1
		// to totalParts - 1.
		int correctAnswer = int.Parse(listAnswer[currentQuestion - 1]);
		
		// Add the correct answer in a 'number' format
		tempList.Add(listAnswer[currentQuestion - 1]);
		
		// Pick two other random numbers, making sure they are unique
		int randomNumber0 = 0, randomNumber1 = 0;
		do {
			randomNumber0 = UnityEngine.Random.Range(1, totalParts);
		} while (correctAnswer == randomNumber0);
		do {
			randomNumber1 = UnityEngine.Random.Range(1, totalParts);
		} while (correctAnswer == randomNumber1 || randomNumber0 == randomNumber1);
		
		// Add the two random numbers
		tempList.Add(randomNumber0.ToString());
		tempList.Add(randomNumber1.ToString());
		
		// Shuffle them around...
		for (int i = 0; i < 3; i++) {
			int pickedItemID = UnityEngine.Random.Range(0, tempList.Count);
			listSelectableAnswers.Add(tempList[pickedItemID]);
			tempList.RemoveAt(pickedItemID);
		}
		
		string playerAnswer = string.Empty;
		submittedAnswer = false;
		int currentAnswerID = 0;
		float timer = 0f;
		
		spriteLeverKnobGlow.gameObject.SetActive(true);
		objectTutorialStep[1].SetActive(true);
		
		// Show question on the scroll window
		labelCurrentQuestion.text = GameSetting.GetLocalizedString(this.listQuestionDisplay[currentQuestion-1]);
		
		#region Step 2
		while (true) {
			timeBonus -= Time.deltaTime;
			
			// Timings to show each possible answers
			timer += Time.deltaTime;
			
			// Reset timer
			if (timer >= timeInBetweenSwitchingAnswers) {
				timer = 0;
				
				// Trigger rotation animation for the answer panel
				StartCoroutine(RotateAnswersAnimation());
				currentAnswerID++;
			}
			
			// Reset current answer ID once it reaches 3
			if (currentAnswerID > 2) { currentAnswerID = 0; }
			labelCurrentAnswer.text = listSelectableAnswers[currentAnswerID];
			
			// Set the previous answer
			if (currentAnswerID == 0) {
				labelPreviousAnswer.text = listSelectableAnswers[listSelectableAnswers.Count - 1];
			} else {
				labelPreviousAnswer.text = listSelectableAnswers[currentAnswerID - 1];
			}

			// In the event that the 'submit' button is pressed
			if (submittedAnswer) {
				submittedAnswer = false;
				playerAnswer = listSelectableAnswers[currentAnswerID];
				
				// Break from this loop
				if (playerAnswer == listAnswer[currentQuestion - 1]) {
					break;
				} else {
					objectTutorialStep[1].SetActive(false);
					objectTutorialStep[2].SetActive(true);
				}
			}
			
			yield return null;
		}
		
		objectTutorialStep[1].SetActive(false);
		objectTutorialStep[2].SetActive(false);
		
		spriteLeverKnobGlow.gameObject.SetActive(false);
		
		StartCoroutine(LeverAnimation());
		
		for (float f = 0f; f < 1.2f; f += Time.deltaTime) { yield return null; }
		
		StartCoroutine(SmokeAnimation(new Color(0.5f, 0.5f, 0.5f, 0.5f)));
		
		#region SHAKE
		
		audioSourceSFX.PlayOneShot(clipMachineShake);
		
		// 'Shake' the machine
		float shakeTimer = 0f;
		while (shakeTimer < objectShakeOnSubmitLengthInSeconds) {
			foreach (GameObject _object in objectShakeOnSubmit) {
				_object.transform.localPosition += Vector3.up * objectShakeOnSubmitIntensity;
			}
			
			for (float timer0 = 0f; timer0 < objectShakeOnSubmitVibrationDelay; timer0 += Time.deltaTime) {
				shakeTimer += Time.deltaTime;
				yield return null;
			}
			
			foreach (GameObject _object in objectShakeOnSubmit) {
				_object.transform.localPosition += Vector3.down * objectShakeOnSubmitIntensity;
			}
			
			for (float timer0 = 0f; timer0 < objectShakeOnSubmitVibrationDelay; timer0 += Time.deltaTime) {
				shakeTimer += Time.deltaTime;
				yield return null;
			}
		}
		
		#endregion SHAKE
		yield return null;
		
		for (float f = 0f; f < 0.8f; f += Time.deltaTime) { yield return null; }
		
		// Whether or not the player's answer is correct...
		AnswerP202 userAnswer = new AnswerP202 { answer = playerAnswer };
		// Takes an id only when the server list has an entry at index currentQuestion; otherwise
		// it uses an empty string.
		userAnswer.question_id = currentQuestion < sQuestions.data.questions.Count ? sQuestions.data.questions[currentQuestion].id.ToString() : string.Empty;
		
		audioSourceSFX.PlayOneShot(clipAssembly);
		
		// Result 'attention' sprite appears and exceeds it's way up
		spriteResultAttention.gameObject.SetActive(true);
		spriteResultAttention.GetComponent<TweenScale>().ResetToBeginning();
		spriteResultAttention.GetComponent<TweenScale>().PlayForward();
		spriteResultAttention.GetComponent<TweenAlpha>().ResetToBeginning();
		spriteResultAttention.GetComponent<TweenAlpha>().PlayForward();
		
		// Show the result sprite (right)
		spriteQuestionResult.sprite2D = spriteQuestionResultRight;
		spriteQuestionResult.gameObject.SetActive(true);
		
		// Move from left -> right
		for (float i = 0f; i < spriteQuestionResultMoveTime; i += Time.deltaTime) {
			spriteQuestionResult.transform.localPosition +=
				Vector3.right * spriteQuestionResultMoveRate
					* Time.deltaTime * ((spriteQuestionResultMoveTime - i)/spriteQuestionResultMoveTime);
			yield return null;
		}
		
		audioSourceSFX.PlayOneShot(clipResultRight);
		panelFeedback.setCorrect();
		
		// A longer 3-second pause than in RunGame before the feedback is hidden.
		for (float f = 0f; f < 3f; f += Time.deltaTime) { yield return null; }
		
		panelFeedback.setDisable();
		
		spriteQuestionResult.gameObject.SetActive(false);
		
		#endregion
		
		objectTutorialStep[3].SetActive(true);
		// Cleared first so the submit press that ended the answer step does not also dismiss the
		// final prompt.
		submittedAnswer = false;
		StartCoroutine(ScreenCoverFadeIn());
		// Waits for another SubmitAnswer call while the cover fades in; RunGame's first fade-out
		// then reveals the scene.
		while (!submittedAnswer) { yield return null; }
		objectTutorialStep[3].SetActive(false);
		
		// The practice parts still in the bin are cleared by RunGame's opening ResetAll.
		StartCoroutine(RunGame());
		
		yield break;
	}
	
	/// <summary>
	/// Registers the callback before starting the request coroutine, so the response is routed to
	/// ConvertedReturnGETJSON.
	/// </summary>
	public  void GETQuestion() {
		ServerRequest sr = new ServerRequest();
		sr.Callback_GET += (new ServerRequest.CallbackEventHandler(ConvertedReturnGETJSON));
		// Debug builds with a non-empty overrideDifficulty send that value in place of the stored
		// selection.
		if (Debug.isDebugBuild && overrideDifficulty != string.Empty) {
			StartCoroutine(sr.wwwGETQuestion(planetID, overrideDifficulty));
		} else {
			// Sends the difficulty saved under "playerSelectedDiff", or the text "NULL" when none
			// is saved.
			StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
		}
	}
	
	/// <summary>
	/// Deserializes the response into sQuestions, takes the difficulty from its status and stores
	/// it through GameSetting under the planet ID. It then sets the world record and opens the
	/// story panel, which starts GameSetup.
	/// </summary>
	private void ConvertedReturnGETJSON (string jsonStr) {
		print ("jsonStr : " + jsonStr);
		sQuestions = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponseP202>(jsonStr);
		
		// Set difficulty
		currentDifficulty = sQuestions.data.status.difficulty;
		
		// Saved as text under planetID, taken from the server value and not from the requested
		// one.
		GameSetting.SetPlanetDiff(planetID, currentDifficulty.ToString());
		
		// Set world score
		if (GameSetting.isOnline()) {
			// The world record is the first top-score entry; with an empty list the label keeps
			// its scene text.
			if (sQuestions.data.planet_top_score.Count != 0) {
				labelWorldRecord.text = sQuestions.data.planet_top_score[0].score.ToString();
				panelResult.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
			}
		} else {
			labelWorldRecord.text = "Offline";
		}
		
		// Continues the start-up chain; the question lists are built from sQuestions only after
		// this point.
		OnStoryPanelAfterGetQuestion();
	}	
	
	// Calculates the questions info and sends the results to server
	private IEnumerator StartCalculateResult()
	{
		(audioSourceBGM).GetComponent<AudioSource>().Stop();		
		
		// Read again from the server data that was parsed at start-up.
		diff = sQuestions.data.status.difficulty.ToString();
		
		yield return new WaitForSeconds(0.2f);		
		
		// Gets a "GameResult" from GameUtilZap.			
		GameResult gr = new GameResult();
		// Passes the correct count (playerScore / 1000, e.g. 3000 gives 3), the question count (5
		// after RunGame), the remaining timeBonus and the constant 60.
		gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), diff, playerScore / 1000,currentQuestion, timeBonus, 60);			
		print ("gr.userScore : " + gr.userScore);		
		
		JsonResultP202 jr = new JsonResultP202();	
		BadgesP202 badges = new BadgesP202();

		// bool.ToString produces "True" or "False", and that text is what the server receives.
		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
		badges.speed = gr.isAcquiredSpeedBadge.ToString();
		jr.score = (gr.userScore).ToString();
		jr.status = gr.isPassed.ToString();
		jr.difficulty = sQuestions.data.status.difficulty.ToString();
		jr.badges = badges;
		// The list holds only questions that reached the answer step, in order.
		jr.answers = listUserAnswer;
		
		// Serialized result.
		string serializedResult = Newtonsoft.Json.JsonConvert.SerializeObject(jr);		
		
		// Sends result.
		ServerRequest sr = new ServerRequest();
		sr.Callback_POST += (new ServerRequest.CallbackEventHandler (sr_PostCallBack));
		// Posts to the planet id from the server data; the callback only prints the reply, and the
		// result page opens without waiting for it.
		StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(),serializedResult));
		
		// Sets up the result page.
		panelResult.SetActive(true);
		// Hides the game and general UI so that only the result panel shows.
		panelGame.SetActive(false);
		panelGeneralUI.SetActive(false);
		
		// Hands the result page everything it displays, including the world record text and the
		// coin rewards from the original response.
		panelResult.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(), gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, listUserRankNames, labelWorldRecord.text, sQuestions.data.coin_rewards);	
	}
	
	/// <summary>
	/// Only logs the server's reply to the result POST.
	/// </summary>
	private void sr_PostCallBack(string postResult) {
		print ("postResult : " + postResult);	
	}
	
	// 이 함수 삽입해서 인스펙터 안에서 관계설정 해주기
	public void OnStoryPanelAfterGetQuestion() {
		// Shows the game panel and sets the story text through GameSetting's localization lookup,
		// then starts GameSetup, which builds the questions.
		panelGame.SetActive(true);
		// The story line is a fixed string passed through the localization lookup.
		labelStoryText.text = GameSetting.GetLocalizedString(stringStoryText); // Get story, if any
		StartCoroutine(GameSetup());
	}

	//------------------------------ Values to be edited here! ------------------------------------
	
	//! Random horizontal offset for object part spawning
	public float objectPartsSpawnRandomOffsetX = 300f;
	
	//! Delay time before moving per object part every spawn
	public float objectPartsTimeBeforeMovePerPart = 5f;
	
	//! Delay time before moving after miss per object part
	public float objectPartsTimeBeforeMoveAfterMiss = 3f;
	
	//! Delay time minus per difficulty
	public float objectPartsTimeBeforeMovePerPartAdjustPerDifficulty = -0.1f;
	
	//! Delay time before moving after miss minus per difficulty
	public float objectPartsTimeBeforeMoveAfterMissAdjustPerDifficulty = -0.1f;
	
	//! Distance from 'binner' to catch each conveyorized part
	public float binPartCatchRadius = 300f;
	
	//! Part scale adjustment when they are inside the bin
	public float binPartScaleAdjust = 0.6f;
	
	//! Bin is scale adjusted
	public Vector3 binScaleAdjustOnCatchPart = Vector3.one;
	
	//! Bin scale adjusted back to normal
	public float binScaleReadjust = 4f;
	
	
	/// <summary>
	/// Distance per frame for the scene scroll and, scaled by 0.7 and 0.4, for the bin's flight. It
	/// must be positive, because the scroll loop counts up to 1920 in steps of this size.
	/// </summary>
	public int sceneMoveRate = 16;
	//! Containers for item spawning
	private List<int> objectPartsToSpawn = new List<int>();
	
	//! Contains the shown movement items that can be moved around
	private List<ObjectPart_DatalienFactory> objectPartsInScene = new List<ObjectPart_DatalienFactory>();
	
	//! Contains the shown movement items that have been caught by the bin
	private List<ObjectPart_DatalienFactory> objectPartsInContainer = new List<ObjectPart_DatalienFactory>();

	//! Image container target scale
	public float groupPartsDisplayWindowScaleTarget = 1.3f;
	
	//! Image container scale speed
	public float groupPartsDisplayWindowScaleIncreaseRate = 0.25f;
	
	//! Parts display window image pulsing scale increase rate
	public float spritePartsWindowPulsingScaleIncreaseRate = 0.5f;
	
	//! Parts display window image pulsing opacity decrement rate
	public float spritePartsWindowPulsingOpacityDecrementRate = 1f;
	
	//! Remaining time bonus, in seconds
	private float timeBonus = 120f;
	
	//! Shows story text, a string
	private string stringStoryText = "Hey Mathling, help us make some devices!";
	
	//! Containers
	//! Contains what's shown in the text display
	private List<string> listPartsQuantity = new List<string>(); // e.g. 1|1|1
	
	//! Contains what's shown in the text display
	private List<string> listQuestionDisplay = new List<string>();
	
	//! Contains the answer
	private List<string> listAnswer = new List<string>();
	
	//! Contains the result
	private List<string> listResult = new List<string>();
	
	//! How much time before switching the current possible answer
	public float timeInBetweenSwitchingAnswers = 2.5f;
	
	//! Pivot for including possible answers
	public float pivotLabelAnswersStartingRotation = 30f;
	
	//! Pivot for including possible answers
	public float pivotLabelAnswersRotationRate = 120f;
	
	//! Intensity value when the job machine will shake off the parts after submitting answer
	public float objectShakeOnSubmitIntensity = 20f;
	
	//! Delay before shaking again to fake the 'vibrating' effect
	public float objectShakeOnSubmitVibrationDelay = 0.4f;
	
	//! In how long will the machine shake on submit
	public float objectShakeOnSubmitLengthInSeconds = 0.4f;
	
	//! When submit button is pressed, a lever will be pulled
	public float spriteLeverSubmitAdjustRate = 1f;
	
	//! Pressed lever position
	public float spriteLeverSubmitAdjustTarget = 0.4f;
	
	//! Smoke move speed
	public float spriteSmokeMoveSpeed = 100f;
	
	//! Smoke opacity decrease rate
	public float spriteSmokeOpacityDecreaseRate = 1f;
	
	//! Adjusting the result sprite displaying speed
	public float spriteQuestionResultMoveRate = 10f;
	
	//! Adjusting the result sprite displaying speed
	public float spriteQuestionResultMoveTime = 1.5f;
	
	//! Adjusting the screen cover fading rates
	public float spriteScreenCoverOpacityAdjustRate = 1f;
}
