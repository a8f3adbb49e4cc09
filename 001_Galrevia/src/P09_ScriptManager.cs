/*
 * Runs one round of an addition game: it fetches a question set from the server, lays a grid of
 * named slot markers over a food tray, places sized food pieces in those slots for each question,
 * and offers four customer number pads, one of which shows the answer. Start sends the GET
 * request, and its callback builds the grid once and shows the story card. The tutorial coroutine
 * or the skip button then calls SetUpQuestion. Each pad press runs CheckQuestionAnswer and a
 * feedback coroutine, which records the answer, advances currentQuestionIndex and calls
 * SetUpQuestion again, so questions 1 to 5 chain through coroutines rather than a loop. After the
 * fifth question, or after the first miss in accuracy mode, StartCalculateResult scores the round,
 * posts the answers and shows the result panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using Newtonsoft.Json;

public class P09_ScriptManager : MonoBehaviour {

	//database dictionary deserialize objects
	public JsonResponseP113 sQuestions;

	/// <summary>
	/// Counts correct presses in this round. It feeds the score label (count times 1000) and the
	/// result calculation, and it is zeroed on the first miss in accuracy mode.
	/// </summary>
	public int userCorrectCount;
	/// <summary>
	/// Gets one entry per answered question from StartFeedbackAnimation and is posted as the
	/// answers list in StartCalculateResult.
	/// </summary>
	public List<AnswerP113> userAnswerArray = new List<AnswerP113> ();

	/// <summary>
	/// Used both to read and store this planet's difficulty through GameSetting and as the planet
	/// key of the GET request.
	/// </summary>
	public String planetID = "113";
	/// <summary>
	/// Passed unchanged to the result page as the game's display title.
	/// </summary>
	public String gameTitle = "Add Them Up";
	/// <summary>
	/// Passed to the result page together with the rank from GameUtilZap.calculateGameResult.
	/// </summary>
	public String[] rankNameArr = new String[]{"Beginner","Rookie","Captain","Ranger","Champion"};
	/// <summary>
	/// Set to 240 in Start and counted down by FixedUpdate only while isGaming is true.
	/// </summary>
	private float timeBonus;

	//Game checker 
	public bool isGaming;
	public bool isGotInternet;

	/// <summary>
	/// Compared with GameSetting.GameTypeID.ACCURACY after each answer to decide whether a wrong
	/// answer ends the round.
	/// </summary>
	public GameSetting.GameTypeID gameTypeID;

	//Difficulty Variables
	private String playerCurrentDifficulty;

	/// <summary>
	/// Holds five lines that are handed to StoryCardManager along with the story card sprites.
	/// </summary>
	private String[] storyTextArray = new String[]{"Add them up lvl1~",
		"Add them up lvl2~~",
		"Add them up lvl3~~~",
		"Add them up lvl4~~~~",
		"Add them up lvl5~~~~~"};

	/// <summary>
	/// Passed to StoryCardManager as the tutorial text.
	/// </summary>
	private String storyTutorialText = "Select correct number";

	public Sprite[] storyCardSpriteArray;

	private String analyticCategory = "Add Them Up Story";
	private String analyticLabel = "Play Now - Add Them Up";
	/// <summary>
	/// Defaults to "1" and is replaced with the server difficulty in StartCalculateResult before
	/// scoring.
	/// </summary>
	private String diff = "1";

	private float multiplier;

	//Result Page
	private bool isAcquiredSpeedBadge;
	private bool isAcquiredAccuracyBadge;
	private bool isPassed;
	private int rank;

	//user answer
	public int userCurrentAnswer;

	//Question count
	public int currentQuestionIndex;

	//Dynamically created unit point
	public float unitBaseX;
	/// <summary>
	/// Cell height of the slot grid, set by CreatePositionIDPoint. SetUpFoodObject multiplies this
	/// and unitBaseX by the digits of a food ID to size each piece.
	/// </summary>
	public float unitBaseY;
	/// <summary>
	/// Tray edges in the tray's local space, computed from its centre plus or minus half its size.
	/// Only leftPointX and topPointY anchor the slot grid.
	/// </summary>
	public float leftPointX;
	public float rightPointX;
	public float bottomPointY;
	public float topPointY;

	public String answerEquation;

	//Game objects
	public GameObject gamePanel;
	public GameObject progressBarPanel;
	public GameObject generalUIPanel;
	public GameObject loadingPanel;
	public GameObject tutorialPanel;
	public GameObject storyCardPanel;
	public GameObject feedbackPanel;
	public GameObject resultPanel;
	public GameObject worldScoreLabelObject;
	public GameObject userScoreLabelObject;
	public GameObject questionIDLabelObject;
	public GameObject pauseButtonObject;

	/// <summary>
	/// Parent of the slot marker objects created by CreatePositionIDPoint.
	/// </summary>
	public GameObject foodSlotsParent;
	/// <summary>
	/// Parent of the food pieces. ReturnFoodSlotPosition returns a slot's localPosition under
	/// foodSlotsParent and applies it under this parent, so a piece lines up with its slot only if
	/// the two parents share the same local frame.
	/// </summary>
	public GameObject foodObjectParent;
	/// <summary>
	/// Its UIWidget size and position define the area split into the slot grid.
	/// </summary>
	public GameObject foodTrayWidget;

	//Food object prefab
	public GameObject food12Prefab;
	/// <summary>
	/// Each prefab matches one two-digit food ID in SetUpFoodObject. The first digit is the height
	/// in cells and the second is the width.
	/// </summary>
	public GameObject food13Prefab;
	public GameObject food14Prefab;
	public GameObject food15Prefab;
	public GameObject food21Prefab;
	public GameObject food31Prefab;
	public GameObject food41Prefab;
	public GameObject food51Prefab;
	/// <summary>
	/// Instantiated once per grid cell as a named slot marker.
	/// </summary>
	public GameObject foodPointPrefab;

	//Touch feedback object
	public GameObject feedBackAnimationSpriteObject;
	/// <summary>
	/// Shown with its Animator for 2 seconds after a correct answer. nFeedbackObject does the same
	/// after a wrong one.
	/// </summary>
	public GameObject pFeedbackObject;
	public GameObject nFeedbackObject;
	//Customer objects
	public GameObject[] customersNumberPad = new GameObject[4];
	/// <summary>
	/// Index i of this array, customersNumberPad and the two initial-position arrays all refer to
	/// the same customer. OnClickCustomer(i+1)Button reads pad i.
	/// </summary>
	public GameObject[] customersObjectArray = new GameObject[4];
	/// <summary>
	/// Holds eight sprites, indexed 0 to 7 by the arrays chosen in SetUpCustomerSprite.
	/// </summary>
	public Sprite[] customerSpriteArray = new Sprite[8];
	/// <summary>
	/// Filled in Start from the scene layout. Only the x values are reused, so customers keep their
	/// column while their y is tweened.
	/// </summary>
	private Vector3[] initialCustomersObjectPosition = new Vector3[4];
	private Vector3[] initialNumberPadPosition = new Vector3[4];
	/// <summary>
	/// Four frames: two intro frames, then index 2 for correct and index 3 for wrong.
	/// </summary>
	public Sprite[] feedbackAnimationSpriteArray = new Sprite[4];

	//Tutorial objects
	public GameObject tutorialFingerObject;
	/// <summary>
	/// Faded in and out by StartTutorialAnimation through their TweenAlpha components.
	/// </summary>
	public GameObject[] tutorial12MeatObject = new GameObject[3];
	public GameObject tutorialLabelObject;
	public GameObject tutorialAnswerNumberPadObject;

	//music manager
	public P09_MusicManager musicManagerScriptObject;

	//AddThemUp data structure
	public List<AddThemUpQuestionClass> dummyQuestionList = new List<AddThemUpQuestionClass> ();
	/// <summary>
	/// Keyed by question number, matching currentQuestionIndex, and read only by
	/// SetUpDummyQuestion.
	/// </summary>
	public Dictionary<int,AddThemUpQuestionClass> dummyQuestionDic = new Dictionary<int, AddThemUpQuestionClass>();

	//Add Them Up object
	public class AddThemUpQuestionClass{
		/// <summary>
		/// Food strings in the same format as the server's param fields: a slot letter and a
		/// two-digit food ID. Unused fields are null.
		/// </summary>
		public string foodObject1;
		public string foodObject2;
		public string foodObject3;
		public string foodObject4;
		public string foodObject5;

		/// <summary>
		/// The expected sum for this entry.
		/// </summary>
		public int answer;

		/// <summary>
		/// Stores the five food strings and the answer as given. Pass null for unused trailing
		/// slots so the cascade in SetUpDummyQuestion picks the right count.
		/// </summary>
		public AddThemUpQuestionClass(string in_f1, string in_f2, string in_f3, string in_f4, string in_f5, int in_answer){
			foodObject1 = in_f1;
			foodObject2 = in_f2;
			foodObject3 = in_f3;
			foodObject4 = in_f4;
			foodObject5 = in_f5;
			answer = in_answer;
		}
	}


	/// <summary>
	/// Caches where each customer and pad sits in the scene before anything moves them, resets
	/// round state, and starts the question download. Question numbering starts at 1 because index
	/// 0 of the server list is used only for the story card's difficulty. Pad colliders stay off
	/// until the first question's entrance animation finishes.
	/// </summary>
	void Start () {
		playerCurrentDifficulty = GameSetting.GetPlanetDiff (planetID);
		print("playerDiff : "+playerCurrentDifficulty);
		//get Game object's variables
		for(int i=0;i<customersObjectArray.Length;i++){
			initialCustomersObjectPosition [i] = customersObjectArray [i].transform.localPosition;
			initialNumberPadPosition [i] = customersNumberPad [i].transform.localPosition;
		}
		//Setup variables
		isGaming = false;
		userCorrectCount = 0;
		currentQuestionIndex = 1;
		timeBonus = 240;//in case: there is 4 minutes time bonus 

		//Disable customer number pad initially
		DisableCustomerNumberPads ();

		//Initial awake activity
		loadingPanel.SetActive (true);

		GETQuestion ();

	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// While a question is open, forces every pad back to full opacity each physics step and drains
	/// timeBonus. Time.deltaTime inside FixedUpdate gives the fixed timestep.
	/// </summary>
	void FixedUpdate(){
		if(isGaming){
			for (int i = 0; i < customersNumberPad.Length; i++) {
				customersNumberPad [i].GetComponent<UI2DSprite> ().alpha = 1;
			}

			timeBonus -= Time.deltaTime;

		}
	}

	/// <summary>
	/// The pad's label text is the number shown on it, so int.Parse turns it back into the chosen
	/// value. A non-numeric label would throw here. The other three handlers are the same apart
	/// from the pad index.
	/// </summary>
	public void OnClickCustomer1Button(){
		String tempString = customersNumberPad [0].GetComponentInChildren<UILabel> ().text;
		userCurrentAnswer = int.Parse (tempString);

		Debug.Log ("pressing customer pad 1");
		//Play random peasently pressed sound
		PlayRandomCustomerPressedAudio ();
		//Question checker
		CheckQuestionAnswer (userCurrentAnswer);
	}

	/// <summary>
	/// Same flow as the first pad handler, for pad index 1.
	/// </summary>
	public void OnClickCustomer2Button(){
		String tempString = customersNumberPad [1].GetComponentInChildren<UILabel> ().text;
		userCurrentAnswer = int.Parse (tempString);
		Debug.Log ("pressing customer pad 2");
		//Play random peasently pressed sound
		PlayRandomCustomerPressedAudio ();
		//Question checker
		CheckQuestionAnswer (userCurrentAnswer);
	}

	/// <summary>
	/// Same flow for pad index 2.
	/// </summary>
	public void OnClickCustomer3Button(){
		String tempString = customersNumberPad [2].GetComponentInChildren<UILabel> ().text;
		userCurrentAnswer = int.Parse (tempString);
		Debug.Log ("pressing customer pad 3");
		//Play random peasently pressed sound
		PlayRandomCustomerPressedAudio ();
		//Question checker
		CheckQuestionAnswer (userCurrentAnswer);
	}

	/// <summary>
	/// Same flow for pad index 3.
	/// </summary>
	public void OnClickCustomer4Button(){
		String tempString = customersNumberPad [3].GetComponentInChildren<UILabel> ().text;
		userCurrentAnswer = int.Parse (tempString);
		Debug.Log ("pressing customer pad 4");
		//Play random peasently pressed sound
		PlayRandomCustomerPressedAudio ();
		//Question checker
		CheckQuestionAnswer (userCurrentAnswer);
	}

	/// <summary>
	/// Leaves the story card and runs the tutorial, which calls SetUpQuestion itself once it
	/// finishes.
	/// </summary>
	public void OnClickStoryPlayGameButton(){
		Debug.Log ("off story and start tutorial");
		storyCardPanel.SetActive (false);
		gamePanel.SetActive (true);
		//ONLY FOR TUTORIAL
		tutorialPanel.SetActive (true);
		StartCoroutine (StartTutorialAnimation ());
	}


	/// <summary>
	/// StopAllCoroutines halts the tutorial coroutine so that it cannot also call SetUpQuestion
	/// later and start a second first question. It stops every coroutine on this component, so
	/// calling it while any other coroutine is running would cut that one off too.
	/// </summary>
	public void OnClickSkipTutorialButton(){
		Debug.Log ("skip tutorial!!");
		StopAllCoroutines ();
		tutorialPanel.SetActive (false);
		gamePanel.SetActive (true);
		SetUpQuestion ();
	}
		

	/// <summary>
	/// Keeps the object's active state and its BoxCollider2D in step, so a hidden button never
	/// keeps a live collider.
	/// </summary>
	public void EnableOrDisablePauseButton(bool in_enable){
		if(in_enable){
			pauseButtonObject.SetActive (true);
			pauseButtonObject.GetComponent<BoxCollider2D> ().enabled = true;
		}
		else{
			pauseButtonObject.SetActive (false);
			pauseButtonObject.GetComponent<BoxCollider2D> ().enabled = false;
		}
	}

	/// <summary>
	/// Builds the question at currentQuestionIndex, or ends the round once the index passes 5. Old
	/// food pieces are removed and customers are pushed down to y -1200 with transparent pads, so
	/// the entrance tween in StartQuestionTransitionAnimation starts from off-screen. Questions 1
	/// to 5 are read from sQuestions.data.questions, so that list needs at least six entries.
	/// </summary>
	public void SetUpQuestion(){
		Debug.Log ("Set up question: "+ currentQuestionIndex);

		// The index is 6 after the fifth answer has been recorded, because StartFeedbackAnimation
		// increments it before calling back in here.
		if (currentQuestionIndex > 5) {
			Debug.Log ("5th questions already!!");
			StartCoroutine (StartCalculateResult ());
			return;
		}

		//Delete previous customer order and move customer out of scene
		RemovePreviousQuestionFoodObject();

		//Reset customer object
		for (int i = 0; i < customersObjectArray.Length; i++) {

			// Keeps each customer's original x and hides them below the view.
			customersObjectArray [i].transform.localPosition = new Vector3(initialCustomersObjectPosition [i].x, -1200, 0);
			customersNumberPad [i].GetComponent<UI2DSprite>().alpha = 0;
		}
			
		//Build=>	 food slot, food object, customer sprite, customer number pad
		SetUpDatabaseQuestion();


		// Fills the pads before the customers are shown, so the right numbers are already in place
		// when the pads fade in.
		SetUpCustomersNumberPad (sQuestions.data.questions [currentQuestionIndex].answer);
		SetUpCustomerSprite ();

		questionIDLabelObject.GetComponent<UILabel> ().text = sQuestions.data.questions [currentQuestionIndex].id.ToString ();
		Debug.Log ("done set up question : " + currentQuestionIndex+", answer is : "+sQuestions.data.questions[currentQuestionIndex].answer);

		// Input stays disabled until this coroutine re-enables the pads.
		StartCoroutine (StartQuestionTransitionAnimation ());
	}

	/// <summary>
	/// Places food from the local dictionary entry for currentQuestionIndex. A missing key throws.
	/// Food is counted from the last field backward, so the entry must fill its fields from
	/// foodObject1 onward with no gaps. For example, non-null 1 to 3 with null 4 and 5 places three
	/// pieces.
	/// </summary>
	public void SetUpDummyQuestion(){
		// A non-null fifth field places all five pieces without checking the others.
		if(dummyQuestionDic[currentQuestionIndex].foodObject5 != null){
			Debug.Log("Set up 5 food object");
			SetUpFoodObject(dummyQuestionDic[currentQuestionIndex].foodObject1);
			SetUpFoodObject(dummyQuestionDic[currentQuestionIndex].foodObject2);
			SetUpFoodObject(dummyQuestionDic[currentQuestionIndex].foodObject3);
			SetUpFoodObject(dummyQuestionDic[currentQuestionIndex].foodObject4);
			SetUpFoodObject(dummyQuestionDic[currentQuestionIndex].foodObject5);
		}
		else if(dummyQuestionDic[currentQuestionIndex].foodObject5 == null && dummyQuestionDic[currentQuestionIndex].foodObject4 != null){
			Debug.Log("Set up 4 food object");
			SetUpFoodObject(dummyQuestionDic[currentQuestionIndex].foodObject1);
			SetUpFoodObject(dummyQuestionDic[currentQuestionIndex].foodObject2);
			SetUpFoodObject(dummyQuestionDic[currentQuestionIndex].foodObject3);
			SetUpFoodObject(dummyQuestionDic[currentQuestionIndex].foodObject4);
		}
		else if(dummyQuestionDic[currentQuestionIndex].foodObject5 == null && dummyQuestionDic[currentQuestionIndex].foodObject4 == null && dummyQuestionDic[currentQuestionIndex].foodObject3 != null){
			Debug.Log("Set up 3 food object");
			SetUpFoodObject(dummyQuestionDic[currentQuestionIndex].foodObject1);
			SetUpFoodObject(dummyQuestionDic[currentQuestionIndex].foodObject2);
			SetUpFoodObject(dummyQuestionDic[currentQuestionIndex].foodObject3);
		}
		else if(dummyQuestionDic[currentQuestionIndex].foodObject5 == null && dummyQuestionDic[currentQuestionIndex].foodObject4 == null && dummyQuestionDic[currentQuestionIndex].foodObject3 == null && dummyQuestionDic[currentQuestionIndex].foodObject2 != null){
			Debug.Log("Set up 2 food object");
			SetUpFoodObject(dummyQuestionDic[currentQuestionIndex].foodObject1);
			SetUpFoodObject(dummyQuestionDic[currentQuestionIndex].foodObject2);
		}
		else if(dummyQuestionDic[currentQuestionIndex].foodObject5 == null && dummyQuestionDic[currentQuestionIndex].foodObject4 == null && dummyQuestionDic[currentQuestionIndex].foodObject3 == null && dummyQuestionDic[currentQuestionIndex].foodObject2 == null && dummyQuestionDic[currentQuestionIndex].foodObject1 != null){
			Debug.Log("Set up 1 food object");
			SetUpFoodObject(dummyQuestionDic[currentQuestionIndex].foodObject1);
		}  
	}
		
	/// <summary>
	/// Places the current server question's food pieces, from one to five depending on which param
	/// fields are non-null. It follows the same rule as the dummy version: params fill from param_1
	/// upward, and the highest non-null one sets the count. If all five are null, no food is
	/// placed.
	/// </summary>
	public void SetUpDatabaseQuestion(){
		// A question with param_5 set is treated as having five pieces.
		if(sQuestions.data.questions [currentQuestionIndex].param_5 != null){
			Debug.Log("Set up 5 food object");
			SetUpFoodObject(sQuestions.data.questions[currentQuestionIndex].param_1);
			SetUpFoodObject(sQuestions.data.questions[currentQuestionIndex].param_2);
			SetUpFoodObject(sQuestions.data.questions[currentQuestionIndex].param_3);
			SetUpFoodObject(sQuestions.data.questions[currentQuestionIndex].param_4);
			SetUpFoodObject(sQuestions.data.questions[currentQuestionIndex].param_5);
		}
		else if(sQuestions.data.questions [currentQuestionIndex].param_5 == null && sQuestions.data.questions [currentQuestionIndex].param_4 != null){
			Debug.Log("Set up 4 food object");
			SetUpFoodObject(sQuestions.data.questions[currentQuestionIndex].param_1);
			SetUpFoodObject(sQuestions.data.questions[currentQuestionIndex].param_2);
			SetUpFoodObject(sQuestions.data.questions[currentQuestionIndex].param_3);
			SetUpFoodObject(sQuestions.data.questions[currentQuestionIndex].param_4);
		}
		else if(sQuestions.data.questions [currentQuestionIndex].param_5 == null && sQuestions.data.questions [currentQuestionIndex].param_4 == null && sQuestions.data.questions [currentQuestionIndex].param_3 != null){
			Debug.Log("Set up 3 food object");
			SetUpFoodObject(sQuestions.data.questions[currentQuestionIndex].param_1);
			SetUpFoodObject(sQuestions.data.questions[currentQuestionIndex].param_2);
			SetUpFoodObject(sQuestions.data.questions[currentQuestionIndex].param_3);
		}
		else if(sQuestions.data.questions [currentQuestionIndex].param_5 == null && sQuestions.data.questions [currentQuestionIndex].param_4 == null && sQuestions.data.questions [currentQuestionIndex].param_3 == null && sQuestions.data.questions [currentQuestionIndex].param_2 != null){
			Debug.Log("Set up 2 food object");
			SetUpFoodObject(sQuestions.data.questions[currentQuestionIndex].param_1);
			SetUpFoodObject(sQuestions.data.questions[currentQuestionIndex].param_2);
		}
		else if(sQuestions.data.questions [currentQuestionIndex].param_5 == null && sQuestions.data.questions [currentQuestionIndex].param_4 == null && sQuestions.data.questions [currentQuestionIndex].param_3 == null && sQuestions.data.questions [currentQuestionIndex].param_2 == null && sQuestions.data.questions [currentQuestionIndex].param_1 != null){
			Debug.Log("Set up 1 food object");
			SetUpFoodObject(sQuestions.data.questions[currentQuestionIndex].param_1);
		}  
	}

	/// <summary>
	/// Gives the four customers a random set of looks. Random.Range with int bounds excludes the
	/// maximum, so the case runs from 1 to 9 and the default branch is never taken. Each array
	/// holds four distinct indices from 0 to 7 into customerSpriteArray, so no two customers in one
	/// question share a sprite.
	/// </summary>
	public void SetUpCustomerSprite(){
		int randomSpriteCase = UnityEngine.Random.Range (1, 10);
		int[] spriteIndexArray = new int[4];

		switch (randomSpriteCase) {
		case 1:
			spriteIndexArray = new int[]{ 1, 2 ,3 ,4 };
			break;
		case 2:
			spriteIndexArray  = new int[]{7,5,3,1};
			break;
		case 3:
			spriteIndexArray  = new int[]{2,4,6,7};
			break;
		case 4:
			spriteIndexArray  = new int[]{0,2,4,6};
			break;
		case 5:
			spriteIndexArray  = new int[]{7,3,5,0};
			break;
		case 6:
			spriteIndexArray  = new int[]{2,6,4,1};
			break;
		case 7:
			spriteIndexArray  = new int[]{3,7,5,1};
			break;
		case 8:
			spriteIndexArray  = new int[]{5,4,2,0};
			break;
		case 9:
			spriteIndexArray  = new int[]{6,4,3,5};
			break;
		default:
			spriteIndexArray  = new int[]{4,7,1,6};
			break;
		}

		// Element i of the chosen array becomes the sprite of customer i.
		for(int i=0;i<customersObjectArray.Length; i++){
			customersObjectArray [i].GetComponent<UI2DSprite> ().sprite2D = customerSpriteArray [spriteIndexArray[i]];
		}
	}

	/// <summary>
	/// Writes the answer and three decoys onto the pads. The int Range bound excludes the maximum,
	/// so randomCase runs from 1 to 4, and each case puts the answer on pad randomCase-1 and the
	/// decoys on the following pads, wrapping around. Example: answer 7 with case 3 puts 7 on pad
	/// 2, decoy1 (8 to 14) on pad 3, decoy2 (0 to 6) on pad 0 and decoy3 (15 to 25) on pad 1.
	/// </summary>
	public void SetUpCustomersNumberPad(int in_answer){
		//use random to select case then update number pad UILabel text
		//0~10
		//11~19
		//20~big
		int randomCase = UnityEngine.Random.Range (1, 5);
		// Decoys start at 0 and are overwritten in the range branch that matches the answer.
		int decoy1 = 0;
		int decoy2 = 0;
		int decoy3 = 0;

		//generate 4 different number
		if (in_answer <= 10) {
			//0~10
			decoy1 = UnityEngine.Random.Range (in_answer + 1, 15);
			// For answers up to 10, decoy1 is above the answer and below 15, decoy2 is below the
			// answer, and decoy3 is from 15 to 25. These bands never overlap each other or the
			// answer when the answer is at least 1.
			decoy2 = UnityEngine.Random.Range (0, in_answer);
			decoy3 = UnityEngine.Random.Range (15, 26);
		} else if (in_answer > 10 && in_answer < 20) {
			//11~19
			decoy1 = UnityEngine.Random.Range (in_answer + 1, 22);
			// For 11 to 19, decoy1 runs from answer+1 to 21, decoy2 from 0 to 9 and decoy3 from 22
			// to 29.
			decoy2 = UnityEngine.Random.Range (0, 10);
			decoy3 = UnityEngine.Random.Range (22, 30);
		} else if (in_answer >= 20) {
			//20~big
			decoy1 = UnityEngine.Random.Range (in_answer + 1, 30);
			// For 20 and above, decoy1 runs from answer+1 to 29, decoy2 from 0 to 9 and decoy3
			// from 10 to 19.
			decoy2 = UnityEngine.Random.Range (0, 10);
			decoy3 = UnityEngine.Random.Range (10, 20);
		}


		// Only cases 1 to 4 can occur, given the Range bounds above.
		switch (randomCase) {
		case 1:
			customersNumberPad [0].gameObject.GetComponentInChildren<UILabel> ().text = in_answer.ToString ();
			customersNumberPad [1].gameObject.GetComponentInChildren<UILabel> ().text = decoy1.ToString ();
			customersNumberPad [2].gameObject.GetComponentInChildren<UILabel> ().text = decoy2.ToString ();
			customersNumberPad [3].gameObject.GetComponentInChildren<UILabel> ().text = decoy3.ToString ();
			break;
		case 2:
			customersNumberPad [1].gameObject.GetComponentInChildren<UILabel> ().text = in_answer.ToString ();
			customersNumberPad [2].gameObject.GetComponentInChildren<UILabel> ().text = decoy1.ToString ();
			customersNumberPad [3].gameObject.GetComponentInChildren<UILabel> ().text = decoy2.ToString ();
			customersNumberPad [0].gameObject.GetComponentInChildren<UILabel> ().text = decoy3.ToString ();
			break;
		case 3:
			customersNumberPad [2].gameObject.GetComponentInChildren<UILabel> ().text = in_answer.ToString ();
			customersNumberPad [3].gameObject.GetComponentInChildren<UILabel> ().text = decoy1.ToString ();
			customersNumberPad [0].gameObject.GetComponentInChildren<UILabel> ().text = decoy2.ToString ();
			customersNumberPad [1].gameObject.GetComponentInChildren<UILabel> ().text = decoy3.ToString ();
			break;
		case 4:
			customersNumberPad [3].gameObject.GetComponentInChildren<UILabel> ().text = in_answer.ToString ();
			customersNumberPad [0].gameObject.GetComponentInChildren<UILabel> ().text = decoy1.ToString ();
			customersNumberPad [1].gameObject.GetComponentInChildren<UILabel> ().text = decoy2.ToString ();
			customersNumberPad [2].gameObject.GetComponentInChildren<UILabel> ().text = decoy3.ToString ();
			break;
		default:
			Debug.Log ("Error in set up customer number pad");
			break;
		}

	}

	/// <summary>
	/// Compares the pressed number with the current question's answer and lets
	/// StartFeedbackAnimation handle scoring, recording and moving on.
	/// </summary>
	public void CheckQuestionAnswer(int in_answer){

		// Compares only the number, so any pad showing the same value as the answer counts as
		// correct.
		if (in_answer == sQuestions.data.questions [currentQuestionIndex].answer) {
			//start correct animation
			StartCoroutine (StartFeedbackAnimation (true));
		} else {
			//start wrong animation
			StartCoroutine (StartFeedbackAnimation (false));
		}
	}


	//This function find food slot position by food object attribution
	public void SetUpFoodObject(string in_foodObjectString){
		//string
		string foodSlotID = ReturnFoodSlotIDFromFoodObjectString(in_foodObjectString);
		// Pulls the two-digit size code out of the same string that carries the slot letter, for
		// example "B21" gives slot "B" and food "21".
		string foodID = ReturnFoodID(in_foodObjectString);

		//Instantiate food object by using food ID
		GameObject tempFoodObject = null;
		// Only the eight known IDs create a piece. With any other ID tempFoodObject stays null,
		// and the lines after this chain fail on it. For example, with unitBaseX 100 and unitBaseY
		// 80, "13" gives a 300 by 80 sprite.
		if(foodID == "12"){
			tempFoodObject = Instantiate(food12Prefab);	
			// NGUI sprite sizes are ints, so fractional unit sizes are truncated here.
			tempFoodObject.GetComponent<UI2DSprite> ().height = (int)unitBaseY;
			tempFoodObject.GetComponent<UI2DSprite> ().width = (int)(2*unitBaseX);
		}
		else if(foodID == "13"){
			tempFoodObject = Instantiate(food13Prefab);	
			tempFoodObject.GetComponent<UI2DSprite> ().height = (int)unitBaseY;
			tempFoodObject.GetComponent<UI2DSprite> ().width = (int)(3*unitBaseX);
		}
		else if(foodID == "14"){
			tempFoodObject = Instantiate(food14Prefab);	
			tempFoodObject.GetComponent<UI2DSprite> ().height = (int)unitBaseY;
			tempFoodObject.GetComponent<UI2DSprite> ().width = (int)(4*unitBaseX);
		}
		else if(foodID == "15"){
			tempFoodObject = Instantiate(food15Prefab);	
			tempFoodObject.GetComponent<UI2DSprite> ().height = (int)unitBaseY;
			tempFoodObject.GetComponent<UI2DSprite> ().width = (int)(5*unitBaseX);
		}
		else if(foodID == "21"){
			tempFoodObject = Instantiate(food21Prefab);	
			tempFoodObject.GetComponent<UI2DSprite> ().height = (int)(2*unitBaseY);
			tempFoodObject.GetComponent<UI2DSprite> ().width = (int)unitBaseX;
		}
		else if(foodID == "31"){
			tempFoodObject = Instantiate(food31Prefab);	
			tempFoodObject.GetComponent<UI2DSprite> ().height = (int)(3*unitBaseY);
			tempFoodObject.GetComponent<UI2DSprite> ().width = (int)unitBaseX;
		}
		else if(foodID == "41"){
			tempFoodObject = Instantiate(food41Prefab);	
			tempFoodObject.GetComponent<UI2DSprite> ().height = (int)(4*unitBaseY);
			tempFoodObject.GetComponent<UI2DSprite> ().width = (int)unitBaseX;
		}
		else if(foodID == "51"){
			tempFoodObject = Instantiate(food51Prefab);	
			tempFoodObject.GetComponent<UI2DSprite> ().height = (int)(5*unitBaseY);
			tempFoodObject.GetComponent<UI2DSprite> ().width = (int)unitBaseX;
		}
		// Parenting happens before scale and position are set, so both are applied in
		// foodObjectParent's local space.
		tempFoodObject.transform.parent = foodObjectParent.transform;
		// The "Ten" tag is what RemovePreviousQuestionFoodObject uses to find and delete these
		// pieces at the next question.
		tempFoodObject.tag = "Ten";
		tempFoodObject.transform.localScale = new Vector3(1,1,1);
		// The piece is placed at the slot marker's local point, which is a cell's top-left corner
		// from CreatePositionIDPoint.
		tempFoodObject.transform.localPosition = ReturnFoodSlotPosition(foodSlotID);
	}

	/// <summary>
	/// Returns the uppercase form of the first letter from a to y found in the string, checked in
	/// alphabetical order rather than by position, ignoring case. "c12" gives "C", and "ba" gives
	/// "A" because a is tested first. A string with no such letter returns an empty string.
	/// </summary>
	public String ReturnFoodSlotIDFromFoodObjectString(String in_foodID){
		String tempReturnString = string.Empty ;
		// Contains is called on the argument, so a null food string throws here.
		if (in_foodID.Contains ("a") || in_foodID.Contains ("A")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'a'!!");
			tempReturnString = "A";
		} else if (in_foodID.Contains ("b") || in_foodID.Contains ("B")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'b'!!");
			tempReturnString = "B";
		} else if (in_foodID.Contains ("c") || in_foodID.Contains ("C")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'c'!!");
			tempReturnString = "C";
		} else if (in_foodID.Contains ("d") || in_foodID.Contains ("D")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'd'!!");
			tempReturnString = "D";
		} else if (in_foodID.Contains ("e") || in_foodID.Contains ("E")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'e'!!");
			tempReturnString = "E";
		} else if (in_foodID.Contains ("f") || in_foodID.Contains ("F")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'f'!!");
			tempReturnString = "F";
		} else if (in_foodID.Contains ("g") || in_foodID.Contains ("G")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'g'!!");
			tempReturnString = "G";
		} else if (in_foodID.Contains ("h") || in_foodID.Contains ("H")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'h'!!");
			tempReturnString = "H";
		} else if (in_foodID.Contains ("i") || in_foodID.Contains ("I")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'i'!!");
			tempReturnString = "I";
		} else if (in_foodID.Contains ("j") || in_foodID.Contains ("J")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'j'!!");
			tempReturnString = "J";
		} else if (in_foodID.Contains ("k") || in_foodID.Contains ("K")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'k'!!");
			tempReturnString = "K";
		} else if (in_foodID.Contains ("l") || in_foodID.Contains ("L")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'l'!!");
			tempReturnString = "L";
		} else if (in_foodID.Contains ("m") || in_foodID.Contains ("M")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'm'!!");
			tempReturnString = "M";
		} else if (in_foodID.Contains ("n") || in_foodID.Contains ("N")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'n'!!");
			tempReturnString = "N";
		} else if (in_foodID.Contains ("o") || in_foodID.Contains ("O")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'o'!!");
			tempReturnString = "O";
		} else if (in_foodID.Contains ("p") || in_foodID.Contains ("P")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'p'!!");
			tempReturnString = "P";
		} else if (in_foodID.Contains ("q") || in_foodID.Contains ("Q")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'q'!!");
			tempReturnString = "Q";
		} else if (in_foodID.Contains ("r") || in_foodID.Contains ("R")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'r'!!");
			tempReturnString = "R";
		} else if (in_foodID.Contains ("s") || in_foodID.Contains ("S")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 's'!!");
			tempReturnString = "S";
		} else if (in_foodID.Contains ("t") || in_foodID.Contains ("T")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 't'!!");
			tempReturnString = "T";
		} else if (in_foodID.Contains ("u") || in_foodID.Contains ("U")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'u'!!");
			tempReturnString = "U";
		} else if (in_foodID.Contains ("v") || in_foodID.Contains ("V")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'v'!!");
			tempReturnString = "V";
		} else if (in_foodID.Contains ("w") || in_foodID.Contains ("W")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'w'!!");
			tempReturnString = "W";
		} else if (in_foodID.Contains ("x") || in_foodID.Contains ("X")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'x'!!");
			tempReturnString = "X";
		} else if (in_foodID.Contains ("y") || in_foodID.Contains ("Y")) {
			Debug.Log ("check food ID : "+in_foodID+", contain 'y'!!");
			tempReturnString = "Y";
		}
			
		// The empty-string result falls through to the default branch of ReturnFoodSlotPosition,
		// which uses FoodSlotA.
		return tempReturnString;
	}

	/// <summary>
	/// Returns the first of 12, 13, 14, 15, 21, 31, 41 and 51 that appears anywhere in the string,
	/// tested in that order. "A121" gives "12" even though "21" is also present. No match returns
	/// an empty string.
	/// </summary>
	public String ReturnFoodID(String in_foodID){
		String tempReturnString = string.Empty;
		// Order matters here, because a longer string can contain more than one code.
		if (in_foodID.Contains ("12")) {
			Debug.Log ("check food ID : "+in_foodID+", contain '12'!!");
			tempReturnString = "12";
		} else if (in_foodID.Contains ("13")) {
			Debug.Log ("check food ID : "+in_foodID+", contain '13'!!");
			tempReturnString = "13";
		} else if (in_foodID.Contains ("14")) {
			Debug.Log ("check food ID : "+in_foodID+", contain '14'!!");
			tempReturnString = "14";
		} else if (in_foodID.Contains ("15")) {
			Debug.Log ("check food ID : "+in_foodID+", contain '15'!!");
			tempReturnString = "15";
		} else if (in_foodID.Contains ("21")) {
			Debug.Log ("check food ID : "+in_foodID+", contain '21'!!");
			tempReturnString = "21";
		} else if (in_foodID.Contains ("31")) {
			Debug.Log ("check food ID : "+in_foodID+", contain '31'!!");
			tempReturnString = "31";
		} else if (in_foodID.Contains ("41")) {
			Debug.Log ("check food ID : "+in_foodID+", contain '41'!!");
			tempReturnString = "41";
		} else if (in_foodID.Contains ("51")) {
			Debug.Log ("check food ID : "+in_foodID+", contain '51'!!");
			tempReturnString = "51";
		}
		// An empty result makes SetUpFoodObject skip every prefab branch.
		return tempReturnString;
	}
	//This function find position by food slot ID, and return the position
	public Vector3 ReturnFoodSlotPosition(string in_foodSlotID){

		// Looks up the marker named "FoodSlot" plus the letter, which is the naming used by
		// CreatePositionIDPoint. GameObject.Find searches only active objects by name, so the slot
		// parent must be active and the marker must exist for the current grid size.
		Debug.Log ("inside return food slot position for food slot ID : "+in_foodSlotID);
		GameObject tempFoodSlot;
		Vector3 tempReturnPosition = Vector3.zero;
		//Find food slot object in game scene
		switch (in_foodSlotID) {
		// Each case maps one letter to the marker with the matching name. Letters outside the
		// current grid size, such as "E" in a 3x3 grid, have no marker, and Find returns null.
		case "A":
			tempFoodSlot = GameObject.Find ("FoodSlotA");
			break;
		case "B":
			tempFoodSlot = GameObject.Find ("FoodSlotB");
			break;
		case "C":
			tempFoodSlot = GameObject.Find ("FoodSlotC");
			break;
		case "D":
			tempFoodSlot = GameObject.Find ("FoodSlotD");
			break;
		case "E":
			tempFoodSlot = GameObject.Find ("FoodSlotE");
			break;
		case "F":
			tempFoodSlot = GameObject.Find ("FoodSlotF");
			break;
		case "G":
			tempFoodSlot = GameObject.Find ("FoodSlotG");
			break;
		case "H":
			tempFoodSlot = GameObject.Find ("FoodSlotH");
			break;
		case "I":
			tempFoodSlot = GameObject.Find ("FoodSlotI");
			break;
		case "J":
			tempFoodSlot = GameObject.Find ("FoodSlotJ");
			break;
		case "K":
			tempFoodSlot = GameObject.Find ("FoodSlotK");
			break;
		case "L":
			tempFoodSlot = GameObject.Find ("FoodSlotL");
			break;
		case "M":
			tempFoodSlot = GameObject.Find ("FoodSlotM");
			break;
		case "N":
			tempFoodSlot = GameObject.Find ("FoodSlotN");
			break;
		case "O":
			tempFoodSlot = GameObject.Find ("FoodSlotO");
			break;
		case "P":
			tempFoodSlot = GameObject.Find ("FoodSlotP");
			break;
		case "Q":
			tempFoodSlot = GameObject.Find ("FoodSlotQ");
			break;
		case "R":
			tempFoodSlot = GameObject.Find ("FoodSlotR");
			break;
		case "S":
			tempFoodSlot = GameObject.Find ("FoodSlotS");
			break;
		case "T":
			tempFoodSlot = GameObject.Find ("FoodSlotT");
			break;
		case "U":
			tempFoodSlot = GameObject.Find ("FoodSlotU");
			break;
		case "V":
			tempFoodSlot = GameObject.Find ("FoodSlotV");
			break;
		case "W":
			tempFoodSlot = GameObject.Find ("FoodSlotW");
			break;
		case "X":
			tempFoodSlot = GameObject.Find ("FoodSlotX");
			break;
		case "Y":
			tempFoodSlot = GameObject.Find ("FoodSlotY");
			break;
		// An unknown or empty ID falls back to FoodSlotA rather than failing.
		default:
			Debug.Log ("Error in return food slot ID");
			// FoodSlotA exists for every grid size, because column 0 of row 0 is always created.
			tempFoodSlot = GameObject.Find ("FoodSlotA");
			break;
		}

		// The null check only logs. The localPosition read below still needs a non-null marker.
		if (tempFoodSlot == null)
			Debug.Log ("ERROR: tempFoodSlot is null!!");
		else
			Debug.Log (tempFoodSlot.name);
	

		//get position
		tempReturnPosition = tempFoodSlot.transform.localPosition;

		// This is the marker's position local to foodSlotsParent.
		return tempReturnPosition;
	}

	//for random foodSlot ID
	public String ReturnFoodSlotIDFromInt(int in_int){
		// Maps 0 to 24 onto A to Y, five letters per row of the largest grid. Row r, column c uses
		// the index r*5+c.
		String tempFoodSlotID = string.Empty;

		// Example: index 7 is row 1, column 2, which maps to H.
		switch (in_int) {
		case 0:
			tempFoodSlotID = "A";
			break;
		case 1:
			tempFoodSlotID = "B";
			break;
		case 2:
			tempFoodSlotID = "C";
			break;
		case 3:
			tempFoodSlotID = "D";
			break;
		case 4:
			tempFoodSlotID = "E";
			break;
		case 5:
			tempFoodSlotID = "F";
			break;
		case 6:
			tempFoodSlotID = "G";
			break;
		case 7:
			tempFoodSlotID = "H";
			break;
		case 8:
			tempFoodSlotID = "I";
			break;
		case 9:
			tempFoodSlotID = "J";
			break;
		case 10:
			tempFoodSlotID = "K";
			break;
		case 11:
			tempFoodSlotID = "L";
			break;
		case 12:
			tempFoodSlotID = "M";
			break;
		case 13:
			tempFoodSlotID = "N";
			break;
		case 14:
			tempFoodSlotID = "O";
			break;
		case 15:
			tempFoodSlotID = "P";
			break;
		case 16:
			tempFoodSlotID = "Q";
			break;
		case 17:
			tempFoodSlotID = "R";
			break;
		case 18:
			tempFoodSlotID = "S";
			break;
		case 19:
			tempFoodSlotID = "T";
			break;
		case 20:
			tempFoodSlotID = "U";
			break;
		case 21:
			tempFoodSlotID = "V";
			break;
		case 22:
			tempFoodSlotID = "W";
			break;
		case 23:
			tempFoodSlotID = "X";
			break;
		case 24:
			tempFoodSlotID = "Y";
			break;
		// Out-of-range numbers produce a single space, giving a marker name that no food string
		// resolves to.
		default:
			Debug.Log ("Error in return food slot ID");
			// The space keeps the result non-empty, so a bad index still yields a distinct marker
			// name.
			tempFoodSlotID = " ";
			break;
		}
			
		// Returned unchanged to CreatePositionIDPoint for the marker name.
		return tempFoodSlotID;
	}

	//create base point
	public void CreatePositionIDPoint(int in_difficulty){
		// Builds the named slot markers once per round, from the difficulty of question 1. The
		// grid is n by n for n = 3, 4 or 5, and it stays the same for all five questions.
		// Difficulty values other than 1 to 5 create no markers and leave unitBaseX and unitBaseY
		// unchanged.
		leftPointX = foodTrayWidget.transform.localPosition.x - (foodTrayWidget.GetComponent<UIWidget> ().localSize.x) / 2;
		rightPointX = foodTrayWidget.transform.localPosition.x + (foodTrayWidget.GetComponent<UIWidget> ().localSize.x) / 2;
		bottomPointY = foodTrayWidget.transform.localPosition.y - (foodTrayWidget.GetComponent<UIWidget> ().localSize.y) / 2;
		topPointY = foodTrayWidget.transform.localPosition.y + (foodTrayWidget.GetComponent<UIWidget> ().localSize.y) / 2;

		// Difficulty 1 gives a 3x3 grid, 2 gives 4x4, and 3, 4 and 5 all give 5x5.
		if (in_difficulty == 1) {
			Debug.Log ("create food slot 3X3 with difficulty : " + in_difficulty);
			// The cell size is the tray size divided by the grid count. A 300 by 300 tray centred
			// at (0,0) gives cells of 100, left -150 and top 150.
			unitBaseX = foodTrayWidget.GetComponent<UIWidget> ().localSize.x / 3;
			unitBaseY = foodTrayWidget.GetComponent<UIWidget> ().localSize.y / 3;

			// Each pass of the loop handles one column and creates one marker per row.
			for (int i = 0; i < 3; i++) {
				GameObject tempObject1 = Instantiate (foodPointPrefab);
				tempObject1.transform.parent = foodSlotsParent.transform;
				// Markers sit on cell corners and not centres. In the 300 tray example, column 1
				// of row 0 is at (-50, 150).
				tempObject1.transform.localPosition = new Vector3 (leftPointX + (i * unitBaseX), topPointY, 0);
				tempObject1.transform.localScale = new Vector3 (1, 1, 1);
				// Row 0 uses letters A to C here.
				tempObject1.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt (i);

				GameObject tempObject2 = Instantiate (foodPointPrefab);
				tempObject2.transform.parent = foodSlotsParent.transform;
				tempObject2.transform.localPosition = new Vector3 (leftPointX + (i * unitBaseX), topPointY - (1 * unitBaseY), 0);
				tempObject2.transform.localScale = new Vector3 (1, 1, 1);
				// Row 1 uses index i+5, giving F to H. The five-per-row stride keeps a letter on
				// the same row and column in every grid size, so G is always row 1, column 1.
				tempObject2.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt (i + 5);

				GameObject tempObject3 = Instantiate (foodPointPrefab);
				tempObject3.transform.parent = foodSlotsParent.transform;
				tempObject3.transform.localPosition = new Vector3 (leftPointX + (i * unitBaseX), topPointY - (2 * unitBaseY), 0);
				tempObject3.transform.localScale = new Vector3 (1, 1, 1);
				// Row 2 uses index i+10, giving K to M in the 3x3 grid.
				tempObject3.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt (i + 10);
			}
		}
		else if(in_difficulty == 2){
			// A 4x4 grid uses rows A to D, F to I, K to N and P to S.
			Debug.Log ("create food slot 4X4 with difficulty : " + in_difficulty);
			// Quarter-size cells, so each food piece covers a smaller area than in the 3x3 grid.
			unitBaseX = foodTrayWidget.GetComponent<UIWidget> ().localSize.x / 4;
			unitBaseY = foodTrayWidget.GetComponent<UIWidget> ().localSize.y / 4;

			for (int i = 0; i < 4; i++) {
				GameObject tempObject1 = Instantiate (foodPointPrefab);
				tempObject1.transform.parent = foodSlotsParent.transform;
				tempObject1.transform.localPosition = new Vector3 (leftPointX + (i * unitBaseX), topPointY, 0);
				tempObject1.transform.localScale = new Vector3 (1, 1, 1);
				tempObject1.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt (i);

				GameObject tempObject2 = Instantiate (foodPointPrefab);
				tempObject2.transform.parent = foodSlotsParent.transform;
				tempObject2.transform.localPosition = new Vector3 (leftPointX + (i * unitBaseX), topPointY - (1 * unitBaseY), 0);
				tempObject2.transform.localScale = new Vector3 (1, 1, 1);
				tempObject2.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt (i + 5);

				GameObject tempObject3 = Instantiate (foodPointPrefab);
				tempObject3.transform.parent = foodSlotsParent.transform;
				tempObject3.transform.localPosition = new Vector3 (leftPointX + (i * unitBaseX), topPointY - (2 * unitBaseY), 0);
				tempObject3.transform.localScale = new Vector3 (1, 1, 1);
				tempObject3.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt (i + 10);

				GameObject tempObject4 = Instantiate (foodPointPrefab);
				tempObject4.transform.parent = foodSlotsParent.transform;
				tempObject4.transform.localPosition = new Vector3 (leftPointX + (i * unitBaseX), topPointY - (3 * unitBaseY), 0);
				tempObject4.transform.localScale = new Vector3 (1, 1, 1);
				tempObject4.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt (i + 15);
			}
		}
		else if(in_difficulty == 3 || in_difficulty == 4 || in_difficulty == 5){
			// The full 5x5 grid uses every letter from A to Y.
			Debug.Log("create food slot 5X5 with difficulty : "+in_difficulty);
			// Fifth-size cells. For example, a 500 by 400 tray gives 100 by 80 cells.
			unitBaseX = foodTrayWidget.GetComponent<UIWidget> ().localSize.x / 5;
			unitBaseY = foodTrayWidget.GetComponent<UIWidget> ().localSize.y / 5;

			// For column i, rows 0 to 4 use indices i, i+5, i+10, i+15 and i+20.
			for (int i = 0; i < 5; i++) {
				GameObject tempObject1 = Instantiate (foodPointPrefab);
				tempObject1.transform.parent = foodSlotsParent.transform;
				tempObject1.transform.localPosition = new Vector3(leftPointX + (i*unitBaseX), topPointY, 0);
				tempObject1.transform.localScale = new Vector3(1, 1, 1);
				tempObject1.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt (i);

				GameObject tempObject2 = Instantiate (foodPointPrefab);
				tempObject2.transform.parent = foodSlotsParent.transform;
				tempObject2.transform.localPosition = new Vector3(leftPointX + (i*unitBaseX), topPointY - (1*unitBaseY), 0);
				tempObject2.transform.localScale = new Vector3(1, 1, 1);
				tempObject2.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt(i+5);

				GameObject tempObject3 = Instantiate (foodPointPrefab);
				tempObject3.transform.parent = foodSlotsParent.transform;
				tempObject3.transform.localPosition = new Vector3(leftPointX + (i*unitBaseX), topPointY - (2*unitBaseY), 0);
				tempObject3.transform.localScale = new Vector3(1, 1, 1);
				tempObject3.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt(i+10);

				GameObject tempObject4 = Instantiate (foodPointPrefab);
				tempObject4.transform.parent = foodSlotsParent.transform;
				tempObject4.transform.localPosition = new Vector3(leftPointX + (i*unitBaseX), topPointY - (3*unitBaseY), 0);
				tempObject4.transform.localScale = new Vector3(1, 1, 1);
				tempObject4.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt(i+15);

				GameObject tempObject5 = Instantiate (foodPointPrefab);
				tempObject5.transform.parent = foodSlotsParent.transform;
				tempObject5.transform.localPosition = new Vector3(leftPointX + (i*unitBaseX), topPointY - (4*unitBaseY), 0);
				tempObject5.transform.localScale = new Vector3(1, 1, 1);
				// Row 4 uses U to Y, which is why the letter lookups stop at Y.
				tempObject5.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt(i+20);
			}
		}
	}

	/// <summary>
	/// Clears the previous question's food pieces before new ones are created.
	/// </summary>
	public void RemovePreviousQuestionFoodObject(){
		// The lookup runs before any new piece exists, so the pieces about to be created with the
		// same tag are not caught. It finds only active tagged objects.
		GameObject[] ObjsToDelete = GameObject.FindGameObjectsWithTag ("Ten");
		foreach(GameObject go in ObjsToDelete)
		{
			// Destroy removes the objects at the end of the frame, so they still exist briefly
			// while the new question is being built.
			Destroy(go);
		}
		Debug.Log ("done deleting previous question food objects~~");
	}
		

	/// <summary>
	/// Turning off the colliders is what blocks pad presses during animations and feedback. Start
	/// does this before the first question.
	/// </summary>
	private void DisableCustomerNumberPads(){
		Debug.Log ("Disable customer number pads");

		for(int i=0;i<customersNumberPad.Length;i++){
			customersNumberPad [i].GetComponent<BoxCollider2D> ().enabled = false;
		}
	}

	/// <summary>
	/// Turns the pad colliders back on, making the pads pressable again.
	/// </summary>
	private void EnableCustomerNumberPads(){
		Debug.Log ("Enable customer number pads");

		for(int i=0;i<customersNumberPad.Length;i++){
			customersNumberPad [i].GetComponent<BoxCollider2D> ().enabled = true;
			// Also resets each pad's tint to white.
			customersNumberPad [i].GetComponent<UI2DSprite> ().color = Color.white;
		}
	}

	//Play random music
	public void PlayRandomCustomerPressedAudio(){
		// The int Range bound excludes 3, so the index is 0, 1 or 2.
		int randomInt = UnityEngine.Random.Range (0, 3);

		// The chosen index is passed to P09_MusicManager, which plays the matching press sound.
		musicManagerScriptObject.PlayCustomerPressedAudio(randomInt);
	}

	//Start add things up tutorial animation
	IEnumerator StartTutorialAnimation(){
		// Runs a fixed-time demo: the meat pieces fade for 2 seconds, the finger moves to the
		// answer pad over 1 second, then the pad is greyed with new text for 2 seconds. It then
		// hands over to SetUpQuestion, about 5.5 seconds in total unless the skip button stops it
		// first.
		tutorialLabelObject.GetComponent<UILabel> ().text = "Calculate the\ncorrect number of foods";

		//showing meat first
		for (int i = 0; i < tutorial12MeatObject.Length; i++) {
			// Enabling each TweenAlpha plays that piece's fade. Disabling it below stops the fade.
			tutorial12MeatObject [i].GetComponent<TweenAlpha> ().enabled = true;
		}
		//Wait for a monent
		yield return new WaitForSeconds(2);
		//disappear meat
		for(int i=0;i<tutorial12MeatObject.Length;i++){
			// Turns the meat fades off before the finger moves.
			tutorial12MeatObject [i].GetComponent<TweenAlpha> ().enabled = false;
		}

		//show finger
		//tween to correct answer button
		TweenPosition.Begin(tutorialFingerObject, 1f, tutorialAnswerNumberPadObject.transform.localPosition);
		// Waits half a second past the 1-second finger tween, so the tween finishes before the
		// text changes.
		yield return new WaitForSeconds(1.5f);

		//dim the number tutorial button
		tutorialLabelObject.GetComponent<UILabel> ().text = "Tap the correct customer";

		// Dims the demo pad grey while the final tutorial line is shown.
		tutorialAnswerNumberPadObject.GetComponent<UI2DSprite> ().color = Color.grey;
		yield return new WaitForSeconds(2);

		// The panel is hidden before SetUpQuestion, so the first real question appears without the
		// overlay.
		tutorialPanel.SetActive (false);
		// This is the normal route to question 1 when the tutorial is not skipped.
		SetUpQuestion ();
	}

	//Start question transition animation
	IEnumerator StartQuestionTransitionAnimation(){
		//for each customer all start tween position of customer sprite
		StartCoroutine(StartCustomer1ComeInAnimation());
		// Customers start 0.2 seconds apart, so the four entrances are staggered. The coroutine
		// does not wait for each entrance to finish.
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(StartCustomer2ComeInAnimation());
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(StartCustomer3ComeInAnimation());
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(StartCustomer4ComeInAnimation());
	
		//start tween alpha of customer number pad
		yield return new WaitForSeconds(1);
		// The fade starts 1 second after the last customer begins, roughly when that customer's
		// entrance ends.
		for (int i = 0; i < customersNumberPad.Length; i++) {
			// Each pad fades in over 0.3 seconds. FixedUpdate then keeps the alpha at 1 while
			// isGaming is true.
			TweenAlpha.Begin (customersNumberPad[i] ,0.3f,1,0);
		}
			
		// Waits for the fade before enabling input.
		yield return new WaitForSeconds(0.5f);

		//Make customer number pad collider true
		EnableCustomerNumberPads ();
		// Input opens only at this point. The colliders and isGaming are switched on together and
		// off together in StartFeedbackAnimation.
		isGaming = true;
	}

	/// <summary>
	/// Tweens the customer up to y -680 over 0.5 seconds, then settles it to y -705 after 0.7
	/// seconds. Customers 2 to 4 use identical coroutines on their own index.
	/// </summary>
	IEnumerator StartCustomer1ComeInAnimation(){
		// Keeps the customer's original x, so it rises straight up from below the view.
		TweenPosition.Begin(customersObjectArray[0], 0.5f, new Vector3(initialCustomersObjectPosition [0].x,-680,0));
		yield return new WaitForSeconds(0.7f);
		// The second, shorter tween ends the entrance at y -705.
		TweenPosition.Begin(customersObjectArray[0], 0.3f, new Vector3(initialCustomersObjectPosition [0].x,-705,0));
	}

	IEnumerator StartCustomer2ComeInAnimation(){
		TweenPosition.Begin(customersObjectArray[1], 0.5f, new Vector3(initialCustomersObjectPosition [1].x,-680,0));
		yield return new WaitForSeconds(0.7f);
		TweenPosition.Begin(customersObjectArray[1], 0.3f, new Vector3(initialCustomersObjectPosition [1].x,-705,0));
	}

	IEnumerator StartCustomer3ComeInAnimation(){
		TweenPosition.Begin(customersObjectArray[2], 0.5f, new Vector3(initialCustomersObjectPosition [2].x,-680,0));
		yield return new WaitForSeconds(0.7f);
		TweenPosition.Begin(customersObjectArray[2], 0.3f, new Vector3(initialCustomersObjectPosition [2].x,-705,0));
	}

	IEnumerator StartCustomer4ComeInAnimation(){
		TweenPosition.Begin(customersObjectArray[3], 0.5f, new Vector3(initialCustomersObjectPosition [3].x,-680,0));
		yield return new WaitForSeconds(0.7f);
		TweenPosition.Begin(customersObjectArray[3], 0.3f, new Vector3(initialCustomersObjectPosition [3].x,-705,0));
	}

	//Touch feedback animation
	IEnumerator StartFeedbackAnimation(bool in_isCorrect){
		//Prepare user answer for reporting result
		AnswerP113 userAnswer = new AnswerP113();
		//Disable touch when there is feedback on sreen
		isGaming = false;
		// Closes input first so that a second press cannot start another feedback run. The
		// sequence then drops the banner in from y 1500, shows the intro frame, then the result
		// frame and effect, and after 2.3 seconds slides the banner out to y -1500. After a
		// further 0.5 seconds it records the answer and moves on, for about 3.8 seconds per
		// answer.
		Debug.Log("Inside feedback animation");
		// The colliders stay off until the next question's transition turns them back on.
		DisableCustomerNumberPads ();
		feedBackAnimationSpriteObject.GetComponent<UI2DSprite> ().sprite2D = feedbackAnimationSpriteArray [0];
		// The banner is reset above the view each time, so every drop starts from the same point.
		feedBackAnimationSpriteObject.transform.localPosition = new Vector3 (0, 1500, 0);
		// The 0.5-second wait after this covers the 0.3-second drop.
		TweenPosition.Begin (feedBackAnimationSpriteObject, 0.3f, new Vector3 (0, 0, 0));
		yield return new WaitForSeconds (0.5f);

		feedBackAnimationSpriteObject.GetComponent<UI2DSprite> ().sprite2D = feedbackAnimationSpriteArray [1];
		yield return new WaitForSeconds (0.5f);

		// Correct and wrong answers differ only in the frame, the effect coroutine, the answer's
		// correct flag and the count increment.
		if (in_isCorrect) {
			Debug.Log ("Correct~~");
			// The count increases here, before the score label is updated below.
			userCorrectCount += 1;
			userAnswer.correct = 1;
			feedBackAnimationSpriteObject.GetComponent<UI2DSprite> ().sprite2D = feedbackAnimationSpriteArray [2];
			StartCoroutine (StartPFeedbackAnimation ());
		} else if (in_isCorrect == false) {
			Debug.Log ("Wrong~~");
			userAnswer.correct = 0;
			feedBackAnimationSpriteObject.GetComponent<UI2DSprite> ().sprite2D = feedbackAnimationSpriteArray [3];
			StartCoroutine (StartNFeedbackAnimation ());
		}

		// Holds the result frame slightly longer than the 2-second effect coroutine.
		yield return new WaitForSeconds (2.3f);
		//reset
		feedBackAnimationSpriteObject.transform.localPosition = new Vector3 (0, 0, 0);
		// The banner is placed at the centre before sliding out, so the tween always starts from a
		// known point.
		TweenPosition.Begin (feedBackAnimationSpriteObject, 0.3f, new Vector3 (0, -1500, 0));
		yield return new WaitForSeconds (0.5f);
		// The progress bar is zero-based, so question 1 updates slot 0.
		progressBarPanel.GetComponent<ProgressBar> ().UpdateProgressBar (currentQuestionIndex-1, in_isCorrect);

		//do update for user answer
		userAnswer.question_id = sQuestions.data.questions [currentQuestionIndex].id;
		// userCurrentAnswer still holds the value set by the pad press that started this run.
		userAnswer.answer = userCurrentAnswer.ToString ();
		// The answer is added after the result is known, so the list holds one entry for each
		// question actually answered.
		userAnswerArray.Add (userAnswer);
		// Example: three correct answers show 3000.
		userScoreLabelObject.GetComponent<UILabel> ().text = (userCorrectCount*1000).ToString ();


		// accuracy mode checker
		if(in_isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY){
			// In accuracy mode the first miss zeroes the count and ends the round without
			// advancing. A miss on question 3 leaves the index at 3, so the result gets 0 correct
			// out of 2 answered.
			userCorrectCount = 0;
			// This skips SetUpQuestion, so no further question is built.
			StartCoroutine (StartCalculateResult ());
		}else{
			// Advancing before SetUpQuestion is what lets it see 6 after the fifth answer and end
			// the round.
			currentQuestionIndex += 1;
			SetUpQuestion();
		}
	}

	/// <summary>
	/// Plays the correct-answer effect and sound for 2 seconds, then turns the effect's object and
	/// Animator off again.
	/// </summary>
	IEnumerator StartPFeedbackAnimation(){
		pFeedbackObject.SetActive (true);
		pFeedbackObject.GetComponent<Animator> ().enabled = true;
		musicManagerScriptObject.PlayPFeedbackAudio ();

		yield return new WaitForSeconds (2);
		pFeedbackObject.GetComponent<Animator> ().enabled = false;
		pFeedbackObject.SetActive (false);
	}

	/// <summary>
	/// The wrong-answer counterpart: the same 2-second pattern with the negative object and sound.
	/// </summary>
	IEnumerator StartNFeedbackAnimation(){
		nFeedbackObject.SetActive (true);
		nFeedbackObject.GetComponent<Animator> ().enabled = true;
		musicManagerScriptObject.PlayNFeedbackAudio ();

		yield return new WaitForSeconds (2);
		nFeedbackObject.GetComponent<Animator> ().enabled = false;
		nFeedbackObject.SetActive (false);
	}

	/// <summary>
	/// Starts the download. The question set reaches ConvertedReturnGETJSON only through the
	/// callback, so nothing that reads sQuestions may run before it fires.
	/// </summary>
	public void GETQuestion(){

		// A new request object is made for each call, so the handler is attached to a fresh
		// Callback_GET each time.
		ServerRequest sr = new ServerRequest();
		// Subscribing before starting the coroutine ensures the handler is attached whenever the
		// response arrives.
		sr.Callback_GET += ConvertedReturnGETJSON;
		// The requested difficulty comes from PlayerPrefs and defaults to the text "NULL" when it
		// has never been set.
		StartCoroutine (sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff","NULL")));

	}

	/// <summary>
	/// Handles the server response: it stores the question set, saves the server's difficulty for
	/// this planet, shows the world top score or "Offline", builds the slot grid from question 1's
	/// difficulty, and opens the story card.
	/// </summary>
	private void ConvertedReturnGETJSON(String jsonStr){
		print ("jsonStr : "+jsonStr);
	
		// Json.NET maps the response onto the nested Response classes by property name. Every
		// later read of sQuestions depends on this assignment.
		sQuestions = JsonConvert.DeserializeObject<JsonResponseP113>(jsonStr);

		// The difficulty reported in the response replaces the value read in Start.
		playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString ();
		// The server's difficulty is saved so the next visit to this planet reads it through
		// GetPlanetDiff.
		GameSetting.SetPlanetDiff (planetID,playerCurrentDifficulty);

		//Display world record score
		if(GameSetting.isOnline()){
			// An empty top-score list leaves the world score label and the result page's world
			// score as they were.
			if (sQuestions.data.planet_top_score.Count != 0) {
				worldScoreLabelObject.GetComponent<UILabel>().text= sQuestions.data.planet_top_score[0].score.ToString();
				resultPanel.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString ());
			} 
		}else{
			// Offline play shows "Offline", which is later passed to the result page as the world
			// score text.
			worldScoreLabelObject.GetComponent<UILabel>().text= "Offline";
		}
			
		//Create food slot by input difficulty
		CreatePositionIDPoint(sQuestions.data.questions[currentQuestionIndex].difficulty);
		// The story card opens only after the grid exists, so the play button cannot reach
		// SetUpQuestion before food slots are in place.
		OnStoryPanelAfterGetQuestion ();

	}

	/// <summary>
	/// Ends the round: it blocks input, stops the background audio, hides the game UI, computes the
	/// result, posts it, and shows the result panel without waiting for the post to finish.
	/// </summary>
	IEnumerator StartCalculateResult(){
		//Disable touch
		isGaming = false;
		//stop BGM
		this.gameObject.GetComponent<AudioSource>().Stop ();

		// Uses the server's difficulty for both scoring and the posted result.
		diff = sQuestions.data.status.difficulty.ToString ();

		// Hiding both panels removes the game board before the result page appears.
		gamePanel.SetActive (false);
		generalUIPanel.SetActive (false);
		// A short pause after hiding the panels before the result is calculated.
		yield return new WaitForSeconds (0.3f);

		//get game result and badge
		Debug.Log ("game end and calculating score");
		GameResult gr = new GameResult();
		// currentQuestionIndex-1 is the number of questions played. After five normal answers the
		// index is 6, so the count is 5.
		gr = GameUtilZap.calculateGameResult (sQuestions.data.planet.id.ToString (),diff,userCorrectCount,currentQuestionIndex-1,180,60);
		print ("gr.userScore : "+gr.userScore);
	

		//Post result to database
		JsonResultP113 jr = new JsonResultP113 ();
		// The speed and accuracy badge fields are filled below. The score multiplier fields are
		// left unset.
		JSONP113Badges badges = new JSONP113Badges ();

		// bool.ToString gives "True" or "False", so the badges and status are posted in that text
		// form.
		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString ();
		badges.speed = gr.isAcquiredSpeedBadge.ToString ();
		// The score is posted as a string, as JsonResultP113 declares.
		jr.score = gr.userScore.ToString ();
		jr.status = gr.isPassed.ToString ();
		jr.difficulty = sQuestions.data.status.difficulty.ToString ();
		jr.badges = badges;


		// Every recorded answer is sent, one per question played.
		jr.answers = userAnswerArray;

		// Json.NET turns the result into the POST body.
		string serializedResult = JsonConvert.SerializeObject (jr);
		ServerRequest sr = new ServerRequest();
		sr.Callback_POST += sr_PostCallBack;
		// The POST callback only prints the reply, so the result page does not depend on the
		// upload.
		StartCoroutine (sr.wwwPOSTGameResult (sQuestions.data.planet.id.ToString (), serializedResult));

		// The panel is activated before setScore so that its script receives the data while
		// active.
		resultPanel.SetActive (true);
		resultPanel.GetComponent<ResultPageScript> ().setScore(sQuestions.data.planet.id.ToString(),
			gr.userAccuracy,
			gr.userScore,
			gr.rank,
			gr.isAcquiredSpeedBadge,
			gr.isAcquiredAccuracyBadge,
			gr.isPassed,
			diff,
			gameTitle,
			rankNameArr,
			worldScoreLabelObject.GetComponent<UILabel>().text,
			sQuestions.data.coin_rewards);


	}

	/// <summary>
	/// Logs the server's reply to the result upload and does nothing else with it.
	/// </summary>
	void sr_PostCallBack(String postResult){
		print ("postResult : "+postResult);
	}

	/// <summary>
	/// Swaps the loading panel for the story card and passes it question 0's difficulty, the
	/// sprites and texts, and the analytics strings.
	/// </summary>
	private void OnStoryPanelAfterGetQuestion(){
		loadingPanel.SetActive (false);
		gamePanel.SetActive (true);
		storyCardPanel.SetActive (true);
		// The story card reads index 0, while the round itself plays indices 1 to 5.
		storyCardPanel.GetComponent<StoryCardManager>().SetStoryCardVariables (sQuestions.data.questions [0].difficulty,
			"113",
			storyCardSpriteArray,
			storyTextArray,storyTutorialText,
			1,
			analyticCategory,
			analyticLabel);
	}

	/// <summary>
	/// Top level of the GET reply, with a status string and the data block.
	/// </summary>
	public class JsonResponseP113 {
		public string status { get; set;}

		public ResponseDataP113 data { get; set;}
	}


	/// <summary>
	/// Holds everything the round reads from the server: the planet, the player's status, coin
	/// rewards passed to the result page, top scores and the question list.
	/// </summary>
	public class ResponseDataP113{

		public ResponsePlanetP113 planet { get; set;}

		public ResponseStatusP113 status { get; set;}

		public ResponseCoinReward coin_rewards { get; set;}

		public List<ResponsePlanetTopScoreP113> planet_top_score { get; set;}

		public List<ResponseQuestionsP113> questions { get; set;}

	}

	/// <summary>
	/// Only id is read here, as the planet key for scoring and the POST.
	/// </summary>
	public class ResponsePlanetP113{

		public int id { get; set;}

		public string name { get; set;}

		public string description { get; set;}

		public int question_count { get; set;}

		public ResponseBadgesP113 badges { get; set;}
	}

	/// <summary>
	/// Badge and multiplier values from the server, all as strings.
	/// </summary>
	public class ResponseBadgesP113 {

		
		public string speed { get; set;}

	
		public string accuracy { get; set;}

		public string score_mul_base { get; set;}

		public string score_mul_accuracy { get; set;}

		public string score_mul_speed { get; set;}
	}

	/// <summary>
	/// difficulty drives the saved planet difficulty, scoring and the posted result.
	/// </summary>
	public class ResponseStatusP113 {
		public int star { get; set;}
		public int difficulty { get; set;}
		public int top_score { get; set;}
	}

	/// <summary>
	/// Only score of the first entry is displayed as the world score.
	/// </summary>
	public class ResponsePlanetTopScoreP113 {
		public string nickname1 { get; set;}
		public string nickname2 { get; set;}
		public string avatar { get; set;}
		public int score { get; set;}
	}




	/// <summary>
	/// One question: up to five food strings, the expected sum, its own difficulty and subject
	/// data.
	/// </summary>
	public class ResponseQuestionsP113 {

		public int id { get; set;}

		/// <summary>
		/// Each param is a food string such as "B21": a slot letter plus a two-digit food ID.
		/// </summary>
		public string param_1 { get; set;}

		public string param_2 { get; set;}

		public string param_3 { get; set;}

		public string param_4 { get; set;}

		/// <summary>
		/// A null param_5 tells SetUpDatabaseQuestion that the question has four or fewer pieces.
		/// </summary>
		public string param_5 { get; set;}

		/// <summary>
		/// Compared directly with the number on the pressed pad.
		/// </summary>
		public int answer { get; set;}

		/// <summary>
		/// Question 1's value sets the slot grid size, and question 0's value goes to the story
		/// card.
		/// </summary>
		public int difficulty { get; set;}

		public List<QuestionSubjectP113> subject { get; set;}

	}

	/// <summary>
	/// Subject details received with each question.
	/// </summary>
	public class QuestionSubjectP113 {
		public string subject_code { get; set;}
		public string name { get; set;}
		public string description { get; set;}
	}


	/// <summary>
	/// Body of the result POST, with the score, status and difficulty as text, plus the badges and
	/// the answer list.
	/// </summary>
	public class JsonResultP113 {
		public string score { get; set;}
		public string status { get; set;}
		public string difficulty { get; set;}
		public JSONP113Badges badges { get; set;}
		public List<AnswerP113> answers { get; set;}
	}

	/// <summary>
	/// Badge part of the result POST. Only speed and accuracy are filled.
	/// </summary>
	public class JSONP113Badges{
		public string speed { get; set;}

		public string accuracy { get; set;}

		public string score_mul_base { get; set;}

		public string score_mul_accuracy { get; set;}

		public string score_mul_speed { get; set;}
	}


	/// <summary>
	/// One answered question as posted: the question's server id, the chosen number as text, and 1
	/// or 0 for correct.
	/// </summary>
	public class AnswerP113 {
		public int question_id { get; set;}
		public string answer { get; set;}
		/// <summary>
		/// Set to 1 for a correct answer and 0 for a wrong one in StartFeedbackAnimation.
		/// </summary>
		public int correct { get; set;}
	}




}
