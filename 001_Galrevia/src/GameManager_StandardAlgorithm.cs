/*
 * Runs one round of a column-arithmetic puzzle. Start fetches the questions, and the player then
 * picks the tutorial or the game. Each question string is laid out as a grid five characters wide,
 * made of digit, operator and blank nodes. Four digit cells are blanked, and ten shuffled digit
 * nodes travel along a tunnel for the player to drag into them. On submit, the grid text is
 * rebuilt, each row is added, subtracted or multiplied in by its column-0 operator, and the total
 * is compared with the last row. Answers build up over five questions, or until an accuracy-mode
 * miss, and then postResult scores the round and posts it.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;

using Newtonsoft.Json;

public class GameManager_StandardAlgorithm : MonoBehaviour
{
	/// <summary>
	/// planetID is used for the question fetch, the stored difficulty and the local-data lookup;
	/// gameTitle is only handed to the result page.
	/// </summary>
	[Header("Basic Settings")]
	public string planetID;
	public string gameTitle;
	/// <summary>
	/// The round's flow depends on this only in one place: in ACCURACY mode a single wrong answer
	/// ends the round.
	/// </summary>
	public GameSetting.GameTypeID gameTypeID;

	/// <summary>
	/// These are the shapes of the question-fetch reply. Newtonsoft.Json fills them by matching
	/// property names to the reply's keys, and every scalar value is held as a string.
	/// </summary>
	public class JsonResponse_StandardAlgorithm 
	{
		public string status { get; set;}
		public ResponseData_StandardAlgorithm data { get; set;}
	}
	public class ResponseData_StandardAlgorithm
	{
		public ResponsePlanet_StandardAlgorithm planet { get; set;}
		public ResponseStatus_StandardAlgorithm status { get; set;}
		/// <summary>
		/// Passed unchanged to the result page when the round ends.
		/// </summary>
		public ResponseCoinReward coin_rewards { get; set; }
		/// <summary>
		/// Only the first entry's score is shown, as the high score and the world score.
		/// </summary>
		public List<ResponsePlanetTopScore_StandardAlgorithm> planet_top_score { get; set;}
		/// <summary>
		/// Indices 0 to 4 are read, one per question, so a real game needs at least five entries
		/// here.
		/// </summary>
		public List<ResponseQuestions_StandardAlgorithm> questions { get; set;}
	}
	public class ResponsePlanet_StandardAlgorithm
	{
		public string id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public string parameters { get; set; }
		public string question_count { get; set; }
		public ResponseBadges_StandardAlgorithm badges { get; set;}
	}
	public class ResponseBadges_StandardAlgorithm
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}
	public class ResponseStatus_StandardAlgorithm
	{
		public string star { get; set; }
		public string difficulty { get; set; }
		public string top_score { get; set; }
	}
	public class ResponsePlanetTopScore_StandardAlgorithm
	{
		public string nickname1 { get; set; }
		public string nickname2 { get; set; }
		public string avatar { get; set; }
		public string score { get; set; }
	}
	public class ResponseQuestions_StandardAlgorithm
	{
		public string id { get; set; }
		/// <summary>
		/// Grid text read row by row, five characters per row; for example "x1234+1234=2468" gives
		/// rows "x1234", "+1234" and "=2468".
		/// </summary>
		public string question { get; set; }
		public string difficulty { get;set; }
		public List<QuestionSubject_StandardAlgorithm> subject { get; set; }
	}
	public class QuestionSubject_StandardAlgorithm
	{
		public string subject_code { get; set; }
		public string name { get; set; }
		public string description { get; set; }
	}
	/// <summary>
	/// Body posted to the server after the round. The status and badge fields carry bool.ToString()
	/// values, "True" or "False".
	/// </summary>
	public class JsonResult_StandardAlgorithm
	{
		public string score { get; set; }
		public string status { get; set; }
		public string difficulty { get; set; }
		public JSON_StandardAlgorithm_Badges badges { get; set; }
		public List<Answer_StandardAlgorithm> answers { get; set; }
	}
	public class JSON_StandardAlgorithm_Badges
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
	}
	public class Answer_StandardAlgorithm
	{
		public string question_id { get; set; }
		/// <summary>
		/// Holds the layout with blanks as "[]", then ";", then the grid as submitted.
		/// </summary>
		public string answer { get; set; }
		/// <summary>
		/// "1" for a correct answer, "0" otherwise.
		/// </summary>
		public string correct { get; set; }
	}

	/// <summary>
	/// Stays null until the fetch reply arrives; while it is null, Game_QuestionSetup builds the
	/// fixed practice question instead.
	/// </summary>
	JsonResponse_StandardAlgorithm sQuestions;

	public int int_QuestionInt; // Current Question Index
	/// <summary>
	/// Set on the first submit and cleared only when the next grid is built. It blocks repeat
	/// submits and blank resets, and it stops the answer-spawning loop.
	/// </summary>
	bool bool_Submitting;
	bool bool_QuestionCorrect;

	/// <summary>
	/// Handed whole to the result page together with the computed rank.
	/// </summary>
	public string[] rankNameArr = new [] {"Beginner", "Rookie", "Captain", "Ranger", "Champion"};

	public GameObject panel_Loading;
	public GameObject panel_GUI;
	public GameObject panel_Game;
	public GameObject panel_Pause;
	public GameObject panel_Results;

	public GameObject object_CardCorrect;
	public GameObject object_CardWrong;

	public GameObject label_UserScore;
	public GameObject label_HighScore;

	public GameObject object_ProgressBar;

	public AudioClip audio_Correct;
	public AudioClip audio_Wrong;


	/// <summary>
	/// Set to 5 on each setup; the height is then the question length divided by 5.
	/// </summary>
	int grid_Width; // Change this value to change grid nodes widths
	int grid_Height; // Change this value to change grid nodes heights (grid height would be filled with the random equations)
	int answerInt;

	float offsetX;
	float offsetY;

	int answer_Calculated; // Variables to store the results of the user's equations to check with the correct answers
	string answer_LastLine;

	/// <summary>
	/// Gathers one row's digits during Game_CalculateString and is set back to null after each row.
	/// </summary>
	string string_Collected;
	string string_ToPush; // Variable to store user's answers to push to the server

	// UI Prefabs
	public GameObject ui_Arrow;
	public GameObject ui_Line;
	public GameObject ui_LineLight;

	// Object Variables
	public GameObject node_Container; // Parent of all equation nodes
	public GameObject node; // Equation nodes
	public GameObject node_AnswerSpawner; // Parent of all instantiated numbers to drag into blank equation nodes
	public GameObject node_Line; // Line row
	public GameObject node_ArrowPanelsContainer; // Box to move numbers along the tunnel smoothly
	
	public Sprite light_On;
	public Sprite light_Off;

	public GameObject[,] grid_NodeArray; // Grid 2D array to store all spawn grid nodes
	public Vector2[] grid_NodeBlank; // Array to record which nodes are blank (answer)
	public string[] grid_NodeAnswers; // Array pool to determine numbers to choose from to spawn



	// keep track of progress
	private int userCorrectCount;
	/// <summary>
	/// Taken from the fetch reply's status and sent back in the result.
	/// </summary>
	private string playerCurrentDifficulty;

	/// <summary>
	/// One entry per graded non-tutorial question, in question order, serialized into the posted
	/// result.
	/// </summary>
	List<GameManager_StandardAlgorithm.Answer_StandardAlgorithm> userAnswerArr = new List<GameManager_StandardAlgorithm.Answer_StandardAlgorithm> ();

	//game result
	private float multiplier;
	private bool  isAcquiredSpeedBadge;
	private bool  isAcquiredAccuracyBadge;
	private bool  isPassed;
	private int   rank;
	private int   userAccuracy;
	private int   userScore;

	/// <summary>
	/// Counts down from 240 in Update during active play and is passed to the score calculation.
	/// </summary>
	private float  timeBonus = 240.0f;

	// Tutorial GameObjects
	private int int_TutorialInt;
	public GameObject panel_TutorialConfirm;
	private bool bool_TutorialBool;
	public GameObject object_TutorialObjects;
	/// <summary>
	/// Filled in Start from the direct children of object_TutorialObjects, in hierarchy order.
	/// </summary>
	public List<GameObject> list_TutorialSteps = new List<GameObject>();

	/// <summary>
	/// One of the two entry points after the tutorial prompt: this one starts the real questions at
	/// the current question index.
	/// </summary>
	public void Panel_ToGame()
	{
		panel_Loading.SetActive (false);
		panel_TutorialConfirm.SetActive (false);
		panel_Game.SetActive (true);


		Game_QuestionSetup ();
	}

	/// <summary>
	/// Sets the tutorial flag before building the grid, so setup uses the fixed practice question,
	/// then shows the first step.
	/// </summary>
	public void Panel_ToTutorial()
	{
		panel_TutorialConfirm.SetActive (false);
		bool_TutorialBool = true;
		panel_Game.SetActive (true);
		Game_QuestionSetup ();
		Tutorial_NextStep ();
	}

	/// <summary>
	/// Grades the practice question like Game_QuestionSubmitIenum but records nothing. Traced with
	/// int_TutorialInt at 1: a correct answer raises it to 2, shows step 2, clears the flag and
	/// builds a real question; a wrong answer shows step 1 again, leaves it at 1 and rebuilds the
	/// practice grid.
	/// </summary>
	IEnumerator Tutorial_SubmitAnswer()
	{
		print ("Tutorial Question Submit");
		foreach (GameObject _gameObject in list_TutorialSteps) {
			_gameObject.SetActive (false);
		}
		// Correct only when the evaluated rows equal the last row's digits as text.
		if (answer_Calculated.ToString () == answer_LastLine && answer_Calculated.ToString() != null) {
			bool_QuestionCorrect = true;
			object_CardCorrect.GetComponent<Animator> ().enabled = true;
			object_CardCorrect.SetActive (true);
			GetComponent<AudioSource> ().PlayOneShot (audio_Correct);
		} else {
			bool_QuestionCorrect = false;
			object_CardWrong.GetComponent<Animator> ().enabled = true;
			object_CardWrong.SetActive (true);
			GetComponent<AudioSource> ().PlayOneShot (audio_Wrong);
		}

		// The card stays up for 2 seconds, and Update's timer is paused while it is active.
		yield return new WaitForSeconds (2f);
		object_CardCorrect.SetActive (false);
		object_CardWrong.SetActive (false);
		object_CardCorrect.GetComponent<Animator> ().enabled = object_CardWrong.GetComponent<Animator> ().enabled = false;
		yield return new WaitForSeconds (0.4f);

		if (bool_QuestionCorrect) { // Next step or end of tutorial
			int_TutorialInt++;
			Tutorial_NextStep ();
			bool_TutorialBool = false;
		} else {
			Tutorial_NextStep ();
			int_TutorialInt--;
		}
		Game_QuestionSetup ();
	}

	/// <summary>
	/// Hides every step, then shows the step at int_TutorialInt. When the index has run past the
	/// list, it ends the tutorial mode instead. The index advances only while still in the
	/// tutorial; otherwise it goes back to 0.
	/// </summary>
	public void Tutorial_NextStep()
	{
		print ("Tutorial Step " + int_TutorialInt);
		foreach (GameObject _gameObject in list_TutorialSteps) {
			_gameObject.SetActive (false);
		}
		if (int_TutorialInt < list_TutorialSteps.Count) {
			list_TutorialSteps [int_TutorialInt].SetActive (true);
		} else {
			bool_TutorialBool = false;
		}

		if (bool_TutorialBool) {
			int_TutorialInt++;
		} else {
			int_TutorialInt = 0;
		}
	}

	/// <summary>
	/// Shows the loading panel, gathers the tutorial steps and starts the fetch;
	/// ConvertedReturnGETJSON later swaps loading for the tutorial prompt.
	/// </summary>
	void Start () 
	{
		panel_Loading.SetActive (true);
		list_TutorialSteps.Clear ();

		foreach (Transform child in object_TutorialObjects.transform) {
			list_TutorialSteps.Add (child.gameObject);	
		}
		GETQuestion ();
	}

	/// <summary>
	/// Clears the previous grid and lines, then either ends the round once int_QuestionInt passes 4
	/// or builds the next grid. It places nodes, picks blanks, shuffles answers, resets blanks,
	/// draws the lines and arrows, and starts the answer spawner. The tunnel answer nodes are not
	/// removed here; Game_QuestionSubmit destroys them before the next setup.
	/// </summary>
	void Game_QuestionSetup() // Create Random Equation (Grid)
	{
		print ("Setting Up Question " + int_QuestionInt);
		// This holds the layout text that Grid_AnsSpawn builds, so it must be empty before that
		// coroutine appends to it.
		string_ToPush = string.Empty; // Reset Answer

		// Reset Answer Order
		Array.Clear (grid_NodeAnswers, 0, grid_NodeAnswers.Length);

		// Destroy Current Grid
		foreach (Transform node_Object in node_Container.transform) {
			Destroy (node_Object.gameObject);
		}
		// UI lines are children of panel_GUI rather than node_Container, so they are matched by
		// clone name and removed separately.
		foreach (Transform node_Line_Clone in panel_GUI.transform) {
			if (node_Line_Clone.name == "UI_Line(Clone)") {
				Destroy (node_Line_Clone.gameObject);
			}
		}


		if (int_QuestionInt > 4) { // End Game
			postResult ();
		} else { // Create Next Question
			string tempQuestion = null;

			if (bool_TutorialBool || sQuestions == null) {
				print ("False Question Used");
				tempQuestion = "x1234+1234=2468";
			} else {
				tempQuestion = sQuestions.data.questions [int_QuestionInt].question;
			}

			print (tempQuestion + ", " + tempQuestion.Length);
			grid_Width = 5;
			// With "x1234+1234=2468", the length is 15, so the grid is 5 by 3. A length that is
			// not a multiple of 5 drops its last characters, because the loop stops after
			// grid_Height rows.
			grid_Height = tempQuestion.Length / grid_Width;
			grid_NodeArray = new GameObject[grid_Width, grid_Height];

			if (tempQuestion.Length % grid_Width != 0) {
				print ("WARNING: WIDTH/HEIGHT HAS REMAINDER");
			}

			offsetX = 1.2f;
			// Grids with fewer than four rows get wider row spacing and a different base offset;
			// both move the container up by the grid's total row height.
			if (grid_Height < 4) {
				offsetY = 1.5f;
				node_Container.transform.localPosition = new Vector2 (0, -550 + node.GetComponent<UIWidget> ().height * offsetY * grid_Height);
			} else {
				offsetY = 1.2f;
				node_Container.transform.localPosition = new Vector2 (0, -610 + node.GetComponent<UIWidget> ().height * offsetY * grid_Height);
			}


			int com = 0;
			// Cells are filled row by row from the string, so character index com equals row * 5 +
			// column.
			for (int ihate = 0; ihate < grid_Height; ihate ++) {
				for (int kms = 0; kms < grid_Width; kms ++) {
					if (com < tempQuestion.Length) {
						grid_NodeArray [kms, ihate] = NGUITools.AddChild (node_Container, node);
						grid_NodeArray [kms, ihate].name = "Node [" + kms + ", " + ihate + "]";
						// Centres the grid on the container: x = -(width-1)/2 cell steps + column
						// steps, and y runs downward from +(height-1)/2 row steps.
						grid_NodeArray [kms, ihate].transform.localPosition = new Vector2 (-(grid_Width-1) * (node.GetComponent<UIWidget> ().width*offsetX)/2 + node.GetComponent<UIWidget> ().width*offsetX * kms, (grid_Height-1) * (node.GetComponent<UIWidget> ().height*offsetY)/2 - node.GetComponent<UIWidget> ().height*offsetY * ihate);

						Transform nodeNumber = grid_NodeArray [kms, ihate].transform.GetChild (0);
						// The characters "x", "=" and space become empty, inert cells; every other
						// character is drawn as an operator or a digit.
						if (Convert.ToString (tempQuestion [com]) != "x" && Convert.ToString (tempQuestion [com]) != "=" && Convert.ToString (tempQuestion [com]) != " ") {
							nodeNumber.GetComponent<UILabel> ().text = tempQuestion [com].ToString ();

							if (nodeNumber.GetComponent<UILabel> ().text == "+" || nodeNumber.GetComponent<UILabel> ().text == "-" || nodeNumber.GetComponent<UILabel> ().text == "×") {
								if (nodeNumber.GetComponent<UILabel> ().text == "+") {
									grid_NodeArray [kms, ihate].GetComponent<UI2DSprite> ().sprite2D = grid_NodeArray [kms, ihate].GetComponent<NodeManager> ().arr_NodeSprite [11];
								} else if (nodeNumber.GetComponent<UILabel> ().text == "-") {
									grid_NodeArray [kms, ihate].GetComponent<UI2DSprite> ().sprite2D = grid_NodeArray [kms, ihate].GetComponent<NodeManager> ().arr_NodeSprite [12];
								} else if (nodeNumber.GetComponent<UILabel> ().text == "×") {
									grid_NodeArray [kms, ihate].GetComponent<UI2DSprite> ().sprite2D = grid_NodeArray [kms, ihate].GetComponent<NodeManager> ().arr_NodeSprite [13];
								}
								// Operator cells use sprites 11 to 13 and take no drops, since
								// their collider is off. Their label is hidden, but its text stays
								// set so that Game_CalculateString can read the operator.
								grid_NodeArray [kms, ihate].GetComponent<UIWidget> ().height = grid_NodeArray [kms, ihate].GetComponent<UIWidget> ().width + 1;
								grid_NodeArray [kms, ihate].GetComponent<BoxCollider2D> ().enabled = false;
								nodeNumber.GetComponent<UILabel> ().enabled = false;
							} else { // 0 - 9
								// Sprite indices 0 to 9 match the digit; any other character
								// reaching here would make int.Parse throw.
								grid_NodeArray [kms, ihate].GetComponent<UI2DSprite> ().sprite2D = grid_NodeArray [kms, ihate].GetComponent<NodeManager> ().arr_NodeSprite [int.Parse(tempQuestion[com].ToString())];
							}
						} else { // Blank Nodes
							nodeNumber.GetComponent<UILabel> ().text = null;
							grid_NodeArray [kms, ihate].GetComponent<UI2DSprite> ().sprite2D = null;
							grid_NodeArray [kms, ihate].GetComponent<BoxCollider2D> ().enabled = false;
						}
						com ++;
					} else {
						break;
					}
				}
			}


			int y = 0;
			// Both bounds are 4, so exactly four blanks are chosen each time.
			int grid_NodeBlank_Length = Random.Range (4, 4);
			grid_NodeBlank = new Vector2[grid_NodeBlank_Length];

			while (y < grid_NodeBlank_Length) {
				bool CoordinateJustBrokeMyHeart = true;
				// Columns start at 1, so the operator column is never blanked, and a candidate is
				// kept only if its cell's collider is on, which holds only for digit cells. The
				// question therefore needs at least four digit cells outside column 0, or this
				// loop does not end.
				Vector2 CoordinateOfBlank = new Vector2 (UnityEngine.Random.Range (1, grid_Width), UnityEngine.Random.Range (0, grid_Height));
				foreach (Vector2 BlankCoordinate in grid_NodeBlank) {
					if (CoordinateOfBlank == BlankCoordinate || !grid_NodeArray [(int)CoordinateOfBlank.x, (int)CoordinateOfBlank.y].GetComponent<BoxCollider2D> ().enabled) {
						CoordinateJustBrokeMyHeart = false;
					}
				}
				if (CoordinateJustBrokeMyHeart == true) {
					grid_NodeBlank [y] = CoordinateOfBlank;
					y ++;
				}
			}
			bool_Submitting = false;


			Grid_AnsListSetUp ();
			Grid_BlankReset ();


			// Draw Answer Lines
			print ("Drawing answer lines");
			node_Line.GetComponent<UIWidget> ().width = (int)(node.GetComponent<UIWidget>().width * offsetX * grid_Width);
			node_Line.GetComponent<UIWidget> ().height = 24;
			// Draws one line under each of the last two rows, taking positions from column 1.
			for (int lets = 0; lets < 2; lets ++) {
				NGUITools.AddChild (node_Container, node_Line);
				node_Container.transform.GetChild (node_Container.transform.childCount - 1).localPosition = new Vector2 (0, grid_NodeArray [1, grid_Height - 2 + lets].transform.localPosition.y - grid_NodeArray [1, grid_Height - 2 + lets].GetComponent<UIWidget> ().height * offsetY / 2);
			}

			// Draw UI Lines
			print ("Drawing UI lines");
			// Draws grid_Height + 1 lines: one above each row and a final one below the last row.
			// Each line gets ten lights, spread from +width/2 to -width/2 in steps of width/9.
			for (int line_count = 0; line_count <= grid_Height; line_count ++) { // From last row up
				NGUITools.AddChild (panel_GUI, ui_Line);
				if (line_count < grid_Height) {
					panel_GUI.transform.GetChild (panel_GUI.transform.childCount - 1).localPosition = new Vector2 (0, node_Container.transform.localPosition.y + grid_NodeArray [1, line_count].transform.localPosition.y + grid_NodeArray [1, line_count].GetComponent<UIWidget> ().height * offsetY / 2);
				} else {
					panel_GUI.transform.GetChild (panel_GUI.transform.childCount - 1).localPosition = new Vector2 (0, node_Container.transform.localPosition.y + grid_NodeArray [1, line_count - 1].transform.localPosition.y - grid_NodeArray [1, line_count - 1].GetComponent<UIWidget> ().height * offsetY / 2);
				}
				for (int light_x = 10, light_y = 0; light_y < light_x; light_y ++) {
					GameObject light_Object = panel_GUI.transform.GetChild (panel_GUI.transform.childCount - 1).gameObject;
					NGUITools.AddChild (light_Object, ui_LineLight);
					light_Object.transform.GetChild (light_Object.transform.childCount - 1).localPosition = new Vector2 (light_Object.GetComponent<UIWidget>().width/2 - light_Object.GetComponent<UIWidget>().width/(light_x-1) * light_y, 0);
				}
			}

			// Here row indexes columns. Each column that holds a blank gets a single arrow below
			// the grid; the break stops a second arrow for the same column.
			for (int row = 0; row < grid_Width; row ++) {
				for (int col = 0; col < grid_Height; col ++) {
					if (grid_NodeArray [row, col].transform.GetChild (0).GetComponent<UILabel> ().text == " ") {
						NGUITools.AddChild (node_Container, ui_Arrow);
						node_Container.transform.GetChild (node_Container.transform.childCount - 1).transform.localPosition = new Vector2 (grid_NodeArray [row, 0].transform.localPosition.x, (grid_Height-1) * (node.GetComponent<UIWidget> ().height*(offsetY+0.05f))/2 - node.GetComponent<UIWidget> ().height*(offsetY+0.05f) * grid_Height);
						break;
					}
				}
			}
			// Answer nodes are spawned only after the blanks are marked, so the layout string in
			// Grid_AnsSpawn sees them as "[]".
			StartCoroutine (Grid_AnsSpawn ());
		}
	}
	/// <summary>
	/// Builds each row's number from its digit labels; blanks hold " ", which fails TryParse and is
	/// skipped. All rows but the last are combined with the label in that row's column 0. For
	/// "x1234/+1234/=2468", row 0 adds 1234, row 1 adds 1234 to give 2468, and the last row sets
	/// answer_LastLine to "2468", so the two match.
	/// </summary>
	void Game_CalculateString()
	{
		print ("Calculating string");
		answer_Calculated = 0;
		answer_LastLine = "0";

		for (int row = 0; row < grid_Height; row ++) {
			for (int col = 0; col < grid_Width; col ++) {
				Transform node_Number = grid_NodeArray [col, row].transform.GetChild (0);
				if (node_Number.GetComponent<UILabel> ().text != null) {
					int numberCheck = 0;
					if (int.TryParse (node_Number.GetComponent<UILabel> ().text, out numberCheck)) {
						string_Collected = string_Collected + node_Number.GetComponent<UILabel> ().text;
					}
				}
			}
			print ("Collected: " + string_Collected);
			// A row with no digits counts as 0, so int.Parse does not get null.
			if (row < grid_Height - 1) {
				if (string_Collected == null) {
					string_Collected = "0";
				}
				Transform node_NextNumber = grid_NodeArray [0, row].transform.GetChild (0);
				// The first row's column 0 is an emptied cell, so empty text is treated as
				// addition and the running total starts from that row's number.
				if (node_NextNumber.GetComponent<UILabel> ().text == "+" || node_NextNumber.GetComponent<UILabel> ().text == string.Empty) {
					print ("Added");
					answer_Calculated = answer_Calculated + int.Parse (string_Collected);
				} else if (node_NextNumber.GetComponent<UILabel> ().text == "-") {
					print ("Subtracted");
					answer_Calculated = answer_Calculated - int.Parse (string_Collected);
				} else if (node_NextNumber.GetComponent<UILabel> ().text == "×") {
					print ("Multiplied");
					answer_Calculated = answer_Calculated * int.Parse (string_Collected);
				}
			} else {
				answer_LastLine = string_Collected;
			}
			string_Collected = null;
		}
		// Any blank still showing " " forces the total to the last row's value minus one, so an
		// incomplete grid can never match.
		for (int row_AnswerCheck = 0; row_AnswerCheck < grid_Height; row_AnswerCheck ++) {
			for (int col_AnswerCheck = 0; col_AnswerCheck < grid_Width; col_AnswerCheck ++) {
				if (grid_NodeArray [col_AnswerCheck, row_AnswerCheck].transform.GetChild (0).GetComponent<UILabel> ().text == " ") {
					print ("Blank Found!");
					answer_Calculated = int.Parse (answer_LastLine) - 1;
					break;
				}
			}
		}
		print ("Calculated: " + answer_Calculated);
		print ("Last Line: " + answer_LastLine);
	}
	/// <summary>
	/// Runs once per grid. It removes the travelling answers, appends the filled grid to the layout
	/// already in string_ToPush, evaluates the grid, and hands off to the tutorial or the game
	/// grading coroutine.
	/// </summary>
	public void Game_QuestionSubmit()
	{
		if (bool_Submitting == false) {
			bool_Submitting = true;

			foreach (Transform answer_Blank in node_AnswerSpawner.transform) {
				Destroy (answer_Blank.gameObject);
			}

			foreach (Transform node in node_Container.transform) {
				if (node.name.Contains ("Node [")) {
					if (node.transform.GetChild (0).gameObject.GetComponent<UILabel> ().text == " ") {
						string_ToPush = string_ToPush + "[]";
					} else if (node.transform.GetChild (0).gameObject.GetComponent<UILabel> ().text == string.Empty && node.name.Contains ("Node [0, "+(grid_Height-1)+"]")) {
						string_ToPush = string_ToPush + "=";
					} else {
						string_ToPush = string_ToPush + node.transform.GetChild (0).gameObject.GetComponent<UILabel> ().text;	
					}
				}
			}
			print (string_ToPush);
			Game_CalculateString ();

			if(!bool_TutorialBool) {
				StartCoroutine (Game_QuestionSubmitIenum());
			} else {
				StartCoroutine (Tutorial_SubmitAnswer ());
			}
		}
	}
	/// <summary>
	/// Grades the evaluated grid, shows the card for 2 seconds, and records the question id and
	/// answer string. It then updates the progress bar and score label and either ends the round or
	/// builds the next question.
	/// </summary>
	IEnumerator Game_QuestionSubmitIenum()
	{
		print ("Question Submit");

		// push answer
		GameManager_StandardAlgorithm.Answer_StandardAlgorithm userAnswerSA = new GameManager_StandardAlgorithm.Answer_StandardAlgorithm();
		if (answer_Calculated.ToString () == answer_LastLine && answer_Calculated.ToString() != null) {
			bool_QuestionCorrect = true;
			object_CardCorrect.GetComponent<Animator> ().enabled = true;
			object_CardCorrect.SetActive (true);

			userAnswerSA.correct = "1";
			userCorrectCount++;
			GetComponent<AudioSource> ().PlayOneShot (audio_Correct);
		} else {
			bool_QuestionCorrect = false;
			object_CardWrong.GetComponent<Animator> ().enabled = true;
			object_CardWrong.SetActive (true);

			userAnswerSA.correct = "0";
			GetComponent<AudioSource> ().PlayOneShot (audio_Wrong);
		}

		yield return new WaitForSeconds (2f);
		object_CardCorrect.SetActive (false);
		object_CardWrong.SetActive (false);
		object_CardCorrect.GetComponent<Animator> ().enabled = object_CardWrong.GetComponent<Animator> ().enabled = false;

		// Reads the real question list, so this path needs a fetched reply.
		userAnswerSA.question_id = sQuestions.data.questions[int_QuestionInt].id;
		userAnswerSA.answer = string_ToPush;
	
		userAnswerArr.Add (userAnswerSA);

		string_ToPush = string.Empty;
		object_ProgressBar.GetComponent<ProgressBar> ().UpdateProgressBar (int_QuestionInt, bool_QuestionCorrect);

		if (userCorrectCount > 0) {
			// The shown score is the correct count followed by "000"; for example, 3 correct shows
			// "3000". The label is left as it was until the first correct answer.
			label_UserScore.GetComponent<UILabel> ().text = userCorrectCount.ToString () + "000" ;
		}
		TweenScale.Begin (label_UserScore, 0.4f, new Vector3 (1.3f, 1.3f, 1.3f));
		yield return new WaitForSeconds (0.4f);
		TweenScale.Begin (label_UserScore, 0.4f, Vector3.one);

		// In accuracy mode, a single wrong answer ends the round immediately and zeroes the
		// correct count before scoring.
		if (!bool_QuestionCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
			userCorrectCount = 0;
			postResult ();
		} else {
			int_QuestionInt++;
			Game_QuestionSetup ();
		}
	}

	/// <summary>
	/// Marks each chosen blank with sprite 10, a green tint and " " label text. It then brings back
	/// any arrows among the container's last grid_Height children. It does nothing once submission
	/// has started.
	/// </summary>
	public void Grid_BlankReset(){
		if (bool_Submitting == false) {
			print ("Reset");
			foreach (Vector2 blanks in grid_NodeBlank) {
				grid_NodeArray [(int)blanks.x, (int)blanks.y].GetComponent<UI2DSprite> ().sprite2D = grid_NodeArray [(int)blanks.x, (int)blanks.y].transform.GetComponent<NodeManager> ().arr_NodeSprite [10];
				grid_NodeArray [(int)blanks.x, (int)blanks.y].GetComponent<UI2DSprite> ().color = new Color (0.20392157f, 0.8901961f, 0.17254902f);
				grid_NodeArray [(int)blanks.x, (int)blanks.y].transform.GetChild (0).GetComponent<UILabel> ().text = " ";
			}
			for (int replaceLast = node_Container.transform.childCount - grid_Height; replaceLast < node_Container.transform.childCount; replaceLast++) {
				if (node_Container.transform.GetChild (replaceLast).name == "Arrow(Clone)") {
					node_Container.transform.GetChild (replaceLast).transform.localScale = Vector2.one;
				}
			}
		}
	}
	/// <summary>
	/// Fills the pool with "0" to "9" and shuffles it in place. Random.Range with int bounds
	/// excludes the top, so each swap partner comes from index t to 9.
	/// </summary>
	public void Grid_AnsListSetUp(){
		grid_NodeAnswers = new string[10];
		for (int positionCount = 0; positionCount < grid_NodeAnswers.Length; positionCount ++) {
			grid_NodeAnswers [positionCount] = positionCount.ToString ();
		}
		for(int t = 0; t < grid_NodeAnswers.Length; t++ )
		{			
			string tmp = grid_NodeAnswers[t];
			int r = Random.Range(t, grid_NodeAnswers.Length);
			grid_NodeAnswers[t] = grid_NodeAnswers[r];
			grid_NodeAnswers[r] = tmp;
		}
	}
	/// <summary>
	/// Spawns one answer node for each pooled digit, sends the arrow panel toward the side opposite
	/// the spawner, and records the question layout with a trailing ";". It then launches the
	/// answer nodes along the tunnel one per second, cycling through them until a result card
	/// shows, submission starts or the spawner has no children.
	/// </summary>
	IEnumerator Grid_AnsSpawn()
	{
		answerInt = 0;
		int duration = 5;
		// Integer division gives 5 / 5 - 2 = -1, so the extra pause below is skipped and launches
		// come one second apart.
		float wait = duration / 5 - 2;

		yield return new WaitForSeconds (0.05f);

		foreach (string answers in grid_NodeAnswers) {
			NGUITools.AddChild (node_AnswerSpawner, node);
			Transform myAnswer = node_AnswerSpawner.transform.GetChild (answerInt);
			myAnswer.name = "Answer Node (" + grid_NodeAnswers [answerInt] + ")";
			myAnswer.GetChild (0).GetComponent<UILabel> ().text = answers;
			myAnswer.GetComponent<UI2DSprite> ().sprite2D = myAnswer.GetComponent<NodeManager> ().arr_NodeSprite [int.Parse(grid_NodeAnswers[answerInt])];
			myAnswer.GetComponent<NodeManager> ().gameManager = gameObject;
			// Raising the depth by 2 draws the answer nodes above the grid nodes.
			myAnswer.gameObject.GetComponent<UIWidget> ().depth = node.GetComponent<UIWidget> ().depth + 2;
			myAnswer.GetChild (0).gameObject.GetComponent<UIWidget> ().depth = node.transform.GetChild (0).GetComponent<UIWidget> ().depth + 2;
			answerInt ++;
		}

		if (node_AnswerSpawner.transform.localPosition.x < 0) {
			node_ArrowPanelsContainer.transform.localRotation = new Quaternion (0, 0, 180, 0);
			node_ArrowPanelsContainer.GetComponent<TweenPosition> ().to.x = 450;
		} else {
			node_ArrowPanelsContainer.transform.localRotation = Quaternion.identity;
			node_ArrowPanelsContainer.GetComponent<TweenPosition> ().to.x = -450;
		}
		// The tween duration scales with the distance to the target, relative to the answer nodes'
		// travel of twice the spawner's offset over 5 seconds.
		node_ArrowPanelsContainer.GetComponent<TweenPosition> ().duration = duration * node_ArrowPanelsContainer.GetComponent<TweenPosition> ().to.x / (-node_AnswerSpawner.transform.localPosition.x * 2.0f);
		node_ArrowPanelsContainer.GetComponent<TweenPosition> ().PlayForward ();


		foreach (Transform node in node_Container.transform) {
			if (node.name.Contains ("Node [")) {
				if (node.transform.GetChild (0).gameObject.GetComponent<UILabel> ().text == " ") {
					string_ToPush = string_ToPush + "[]";
				} else if (node.transform.GetChild (0).gameObject.GetComponent<UILabel> ().text == string.Empty && node.name.Contains ("Node [0, " + (grid_Height - 1) + "]")) {
					string_ToPush = string_ToPush + "=";
				} else {
					string_ToPush = string_ToPush + node.transform.GetChild (0).gameObject.GetComponent<UILabel> ().text;	
				}
			}
		}
		string_ToPush = string_ToPush + ";";
		print (string_ToPush);


		yield return new WaitForSeconds (0.25f);
		answerInt = 0;
		while (object_CardCorrect.activeSelf == false && object_CardWrong.activeSelf == false && bool_Submitting == false) {
			// Each launch restarts the node from the spawner and moves it by minus twice the
			// spawner's x offset over 5 seconds.
			Transform answerSpawner_Child = node_AnswerSpawner.transform.GetChild (answerInt);
			answerSpawner_Child.GetComponent<BoxCollider2D> ().size = new Vector2 (175, 175);
			answerSpawner_Child.GetComponent<TweenPosition> ().from = Vector2.zero;
			answerSpawner_Child.GetComponent<TweenPosition> ().to = new Vector2 (-node_AnswerSpawner.transform.localPosition.x*2.0f, 0);
			answerSpawner_Child.GetComponent<TweenPosition> ().duration = duration;
			answerSpawner_Child.GetComponent<TweenPosition> ().ResetToBeginning ();
			answerSpawner_Child.GetComponent<TweenPosition> ().PlayForward ();
			yield return new WaitForSeconds (1);

			if (node_AnswerSpawner.transform.childCount > 0) {
				if (wait > 0) {
					yield return new WaitForSeconds (wait);
				}

				if (answerInt < grid_NodeAnswers.Length - 1) {
					answerInt++;
				} else {
					answerInt = 0;
				}
			} else {
				break;
			}
		}
		print ("Ans Stop Spawning");
	}


	// disabled
	IEnumerator UI_LineAnim()
	{
		int lightInt = 0;
		while (object_CardCorrect.activeSelf == false && object_CardWrong.activeSelf == false && panel_Results.activeSelf == false) {
			foreach (Transform lineRow in panel_GUI.transform) {
				if (lineRow.name == "UI_Line(Clone)") {
					foreach (Transform lightChild in lineRow) {
						lightChild.gameObject.GetComponent<UI2DSprite> ().sprite2D = light_Off;
					}
				}
			}
			foreach (Transform lightRow in panel_GUI.transform.GetChild (panel_GUI.transform.childCount - 1 - grid_Height + lightInt)) {
				lightRow.gameObject.GetComponent<UI2DSprite> ().sprite2D = light_On;
			}
			yield return new WaitForSeconds (1f);

			if (lightInt < grid_Height) {
				lightInt ++;
			} else {
				lightInt = 0;
			}
		}
		print ("Line Anim Stopped");
		foreach (Transform lineRow in panel_GUI.transform) {
			if (lineRow.name == "UI_Line(Clone)") {
				foreach (Transform lightChild in lineRow) {
					lightChild.gameObject.GetComponent<UI2DSprite> ().sprite2D = light_Off;
				}
			}
		}
	}
	/// <summary>
	/// Hides the arrow of the column at posX once that column has no grid node still showing the
	/// blank " " text.
	/// </summary>
	public void UI_ArrowDisableCheck(float posX){
		bool arrowRemoval = true;
		foreach(Transform nodes in node_Container.transform) {
			if (nodes.transform.localPosition.x == posX && nodes.name != "Arrow" && nodes.name != "Node_Line" && nodes.transform.GetChild (0).GetComponent<UILabel> ().text == " ") {
				arrowRemoval = false;
				break;
			}
		}
		if (arrowRemoval) {
			foreach(Transform nodes in node_Container.transform) {
				if (nodes.transform.localPosition.x == posX && nodes.name == "Arrow(Clone)") {
					nodes.transform.localScale = Vector2.zero;
				}
			}
		}
	}

	/// <summary>
	/// Fetches questions for this planet at the difficulty saved in PlayerPrefs, using "NULL" when
	/// none is saved; the reply arrives in ConvertedReturnGETJSON.
	/// </summary>
	public void GETQuestion(){
		ServerRequest serverRequest = new ServerRequest ();
		serverRequest.Callback_GET += ConvertedReturnGETJSON;
		StartCoroutine (serverRequest.wwwGETQuestion (planetID,PlayerPrefs.GetString("playerSelectedDiff","NULL")));
	}

	/// <summary>
	/// Deserializes the reply, saves its difficulty for this planet and shows the top score when
	/// online, or "Offline" otherwise. It then replaces the loading panel with the tutorial prompt,
	/// whose two choices lead to Panel_ToGame or Panel_ToTutorial.
	/// </summary>
	void ConvertedReturnGETJSON(string jsonStr)
	{
		print ("jsonStr : " + jsonStr);
		sQuestions = JsonConvert.DeserializeObject<GameManager_StandardAlgorithm.JsonResponse_StandardAlgorithm>(jsonStr);
		playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
		GameSetting.SetPlanetDiff(planetID,playerCurrentDifficulty);

		if (GameSetting.isOnline ()) {
			if (sQuestions.data.planet_top_score.Count !=0) {
				label_HighScore.GetComponent<UILabel> ().text = sQuestions.data.planet_top_score[0].score.ToString();
				panel_Results.GetComponent<ResultPageScript> ().setWorldScore (sQuestions.data.planet_top_score[0].score.ToString());
			}
		} else {
			label_HighScore.GetComponent<UILabel> ().text = "Offline";
		}

		panel_Loading.SetActive (false);
		panel_TutorialConfirm.SetActive (true);
	}

	/// <summary>
	/// Loads the cached reply for this planet and the current difficulty, logs when its status is
	/// not "success", and shows "Offline" for both scores.
	/// </summary>
	private void useLocalData(){
		print ("Use LocalData");
		string localDataJSON = GameSetting.GetLocalData (planetID, playerCurrentDifficulty);
		sQuestions = JsonConvert.DeserializeObject<GameManager_StandardAlgorithm.JsonResponse_StandardAlgorithm>(localDataJSON);
		if(sQuestions.status.ToString () != "success"){
			NGUIDebug.Log ("Not able to get local Data " + planetID);
		}

		label_HighScore.GetComponent<UILabel> ().text = "Offline";
		panel_Results.GetComponent<ResultPageScript> ().setWorldScore ("Offline");
	}


	/// <summary>
	/// Ends play. It hides the progress bar and mutes the audio source, then scores the round from
	/// the correct count, the number of questions reached and the remaining time. It posts the
	/// result JSON and fills the results page.
	/// </summary>
	void postResult()
	{
		print ("game end and calculating score");
		object_ProgressBar.SetActive (false);
		GetComponent<AudioSource> ().enabled = false;

		GameResult gr = new GameResult();
		// int_QuestionInt here is 5 after a full round. After an accuracy-mode miss it is the
		// index of the missed question, and the correct count has already been zeroed.
		gr = GameUtilZap.calculateGameResult (sQuestions.data.planet.id.ToString(), playerCurrentDifficulty, userCorrectCount,int_QuestionInt,timeBonus,60);
		print ("gr.userScore : " + gr.userScore);

		GameManager_StandardAlgorithm.JsonResult_StandardAlgorithm jsonResult = new GameManager_StandardAlgorithm.JsonResult_StandardAlgorithm ();

		GameManager_StandardAlgorithm.JSON_StandardAlgorithm_Badges Badges = new GameManager_StandardAlgorithm.JSON_StandardAlgorithm_Badges ();
		Badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
		Badges.speed = gr.isAcquiredSpeedBadge.ToString();

		jsonResult.score = gr.userScore.ToString();
		jsonResult.status = gr.isPassed.ToString();
		jsonResult.difficulty = sQuestions.data.status.difficulty.ToString();
		jsonResult.badges = Badges;
		jsonResult.answers = userAnswerArr;

		string _params = JsonConvert.SerializeObject(jsonResult);

		ServerRequest serverRequest = new ServerRequest ();
		serverRequest.Callback_POST += sr_PostCallBack;
		StartCoroutine(serverRequest.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(),_params));

		panel_Results.SetActive (true);

		panel_GUI.gameObject.SetActive(false);
		panel_Game.gameObject.SetActive(false);

		panel_Results.GetComponent<ResultPageScript> ().setScore (sQuestions.data.planet.id.ToString(),gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge,gr.isAcquiredAccuracyBadge, gr.isPassed ,playerCurrentDifficulty, gameTitle, rankNameArr, label_HighScore.GetComponent<UILabel> ().text , sQuestions.data.coin_rewards);
	}

	/// <summary>
	/// The server's reply to the result post is only printed.
	/// </summary>
	private void sr_PostCallBack(string postResult){
		print ("postResult : " + postResult);
	}


	/// <summary>
	/// The time bonus drains only during active play: not while loading, prompting, in the
	/// tutorial, on the results page or while a card shows.
	/// </summary>
	void Update(){
		// timer
		if(!panel_Loading.activeSelf && !panel_TutorialConfirm.activeSelf && !bool_TutorialBool && !panel_Results.activeSelf && !object_CardCorrect.activeSelf && !object_CardWrong.activeSelf){
			timeBonus -= Time.deltaTime;
		}
	}

}
