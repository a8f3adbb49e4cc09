/*
 * Runs one puzzle level: equations arrive as fixed-width character strings, are laid out as a grid
 * of sprite nodes, and four digit cells are blanked for the player to fill from digit boxes
 * carried along a conveyor. Questions come from deserialized JSON, grouped by difficulty in
 * adaptive-learning mode, or from a dummy list when no data was loaded. Question_SetUp builds the
 * grid, the guide lines, the column arrows and a hidden copy of the solved grid, then starts
 * Anim_Start, which opens input and starts the conveyor. Anim_Submit reads the grid back into an
 * expression and compares its value with the last row. Question_Submit then scores the answer,
 * shows the solution on failure and moves on. bool_Submitting is the shared gate: while it is true
 * the conveyor stops and further submissions are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.XPath;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using UnityEngine;

public class GameManager_P193_AL : GameManager_ZapZapMath
{
	public class JsonResponse_P193: JsonResponse
	{
		public ResponseData_P193 data { get; set; }
	}

	public class ResponseData_P193: ResponseData
	{
		public List<ResponseQuestion_P193> questions { get; set; }
		public List<ResponseData_P193_Question> all_questions { get; set; }
	}
	
	public class ResponseData_P193_Question
	{
		public string difficulty { get; set; }
		public List<ResponseQuestion_P193> questions { get; set; }
	}

	public class ResponseQuestion_P193: ResponseQuestion
	{

	}

	/// <summary>
	/// Whole deserialized response; stays null when no JSON was loaded, which makes Question_SetUp
	/// use the dummy question path.
	/// </summary>
	private JsonResponse_P193 	questionData;
	private List<ResponseQuestion_P193> dummyQuestionList;

	/// <summary>
	/// Digits "0" to "9", one per answer box, built in OnStart; Question_SetUp reshuffles them on
	/// each question.
	/// </summary>
	private	List<string> 	list_Answers 	= new List<string> ();
	/// <summary>
	/// Grid coordinates (column, row) of the cells blanked for the player, kept so AnsReset can
	/// restore them.
	/// </summary>
	public 	List<Vector2>	list_Blanks		= new List<Vector2> ();

	public	List<Sprite>	list_NodeShipSprites	= new List<Sprite> ();
	public	List<Sprite>	list_NodeOperatorSprites= new List<Sprite> ();

	private	string 			question;
	private	string 			answer;
	private	string 			submission;
	private	string			result;
	private	string			difficulty;

	private	bool			bool_QuestionCorrect;
	private bool 			bool_Submitting;

	/// <summary>
	/// Number of answer boxes spread across one conveyor pass; OnStart uses 4 when it is not
	/// positive.
	/// </summary>
	private	int				noOfAnsAtOnce;

	private	int		 		grid_Width;
	private	int		 		grid_Height;
	private	int		 		node_Width;
	private	int		 		node_Height;

	private	float			offsetX;
	private	float			offsetY;

	private	float			delay;

	private	float			oldTweenPosDur;

	public Sprite 				blankSprite;
	public Transform			node;
	public Transform			node_Pool;
	public Transform			node_Parent;
	public Transform			answer_Parent;
	public Transform 			lineAns_Parent;
	public Transform 			lineUI_Parent;

	public Transform			arrow;
	public Transform			arrow_Parent;

	public TweenPosition 		conveyorArrows;

	public AudioClip			audio_MoveUp;
	public AudioClip			audio_Swap;

	/// <summary>
	/// Indexed [column, row]; rebuilt by each Question_SetUp to fit the question's height.
	/// </summary>
	private Transform[,]		grid_NodeArray;

	public	CorrectAnswerDisplay	correctAnsDisplay;

	private Transform				correctAnsDisplay_NodeParent;
	private Transform				correctAnsDisplay_LineParent;

	#region AUDIO/VO

	private			bool							isPlayingVO;

	public VoiceOverAssetBundleHandler        	    gameVoiceOverHandler;
	public VoiceOverAssetBundleHandler        	    numberVoiceOverHandler;
	public NumberStatementVoiceOver           	    numberStatementVO;

	#endregion

	/// <summary>
	/// In adaptive mode, also registers the number of questions for each difficulty. int.Parse
	/// throws when a difficulty is not numeric, and Dictionary.Add throws when two groups share a
	/// difficulty.
	/// </summary>
	protected override void DeserializeObjectFromJson (string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P193>(jsonString);

		if (GameSetting.IsAdaptiveLearningMode())
		{
			if (AdaptiveLearningManager.Instance.GetIsOnline())
			{
				AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
			}

			Dictionary<int, int> totalQuestionsForDifficulties = new Dictionary<int, int>(); 
			int difficultiesCount = questionData.data.all_questions.Count;
			for (int i = 0; i < difficultiesCount; i++)
			{
				totalQuestionsForDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty), 
				                                  questionData.data.all_questions[i].questions.Count);
			}
			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulties);
		}
	}

	/// <summary>
	/// Linear search by exact string match on the difficulty; returns null when no group matches.
	/// </summary>
	private List<ResponseQuestion_P193> GetQuestions(string difficulty)
	{
		int difficultiesCount = questionData.data.all_questions.Count;
		for (int i = 0; i < difficultiesCount; i++)
		{
			if (questionData.data.all_questions[i].difficulty == difficulty)
			{
				return questionData.data.all_questions[i].questions;
			}
		}
		return null;
	}

	protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
	{
		return questionData.data;
	}

	/// <summary>
	/// Tutorial and dummy data always index dummyQuestionList; normal mode indexes the flat
	/// question list, and adaptive mode asks the learning manager for both the difficulty and the
	/// index within that group.
	/// </summary>
	protected ResponseQuestion_P193 GetCurrentQuestion()
	{
		if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
		{
			return dummyQuestionList[GetCurrentQuestionIndex()];
		}
		
		if (!useDummyData)
		{	
			if (GameSetting.IsNormalGameMode())
			{
				
				return questionData.data.questions[GetCurrentQuestionIndex()];
			}
			else if (GameSetting.IsAdaptiveLearningMode())
			{
				int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
				
				List<ResponseQuestion_P193> questions = GetQuestions(currentDifficultyLevel.ToString());
				int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
				return questions[currentQuestionIndex];
			}
		}
		else
		{
			return dummyQuestionList[GetCurrentQuestionIndex()];
		}
		return dummyQuestionList[GetCurrentQuestionIndex()];
	}

	/// <summary>
	/// One-time scene setup that must run before the first Question_SetUp, because it fills the
	/// node pool and answer boxes that Question_SetUp consumes.
	/// </summary>
	protected override void OnStart ()
	{
		GetSoundManager().PlayBackgroundMusic (backgroundMusicClip);

		bool_Submitting = true;

		numberStatementVO.Initialize();
		SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
		isPlayingVO = true;
		StartCoroutine (RunIntroAudio ());

		// Child 0 of the display holds the node copies and child 1 the copied answer lines;
		// Question_SetUp writes into both.
		correctAnsDisplay_NodeParent = correctAnsDisplay.animStuff_Parent.GetChild (0);
		correctAnsDisplay_LineParent = correctAnsDisplay.animStuff_Parent.GetChild (1);

		// Fixed at five columns, so every question string is read five characters per row.
		grid_Width = 5;

		list_Blanks.Clear ();

		if (noOfAnsAtOnce <= 0)
		{
			noOfAnsAtOnce = 4;	
		}
			
		// Moves the line and arrow groups far above the view until Question_SetUp positions them.
		lineUI_Parent.localPosition = lineAns_Parent.localPosition = arrow_Parent.localPosition = new Vector2 (0f, 2000f);

		// The prefab's tween duration is kept so AnsSpawn can restore it after a submission
		// shortens it.
		oldTweenPosDur = node.GetComponent<TweenPosition> ().duration;
		node_Width = node.GetComponent<UIWidget> ().width;
		node_Height = node.GetComponent<UIWidget> ().height;

		node.GetComponent<Node_P193_AL>().gameManager = this;

		node_Pool.gameObject.SetActive (false);
		NGUITools.DestroyChildren (node_Pool);
		// Thirty pooled nodes limit the grid to thirty cells, for example six rows of five.
		while (node_Pool.childCount < 30)
		{
			NGUITools.AddChild (node_Pool.gameObject, node.gameObject);
		}

		NGUITools.DestroyChildren (answer_Parent);
		// Creates ten answer boxes, labelled "0" to "9" in list_Answers, each with its collider on
		// so the player can pick it up.
		while (answer_Parent.childCount < 10)
		{
			list_Answers.Add (answer_Parent.childCount.ToString ());
			NGUITools.AddChild (answer_Parent.gameObject, node.gameObject);
			Transform child = answer_Parent.GetChild (answer_Parent.childCount - 1);
			child.GetComponent<BoxCollider2D> ().enabled = true;

			TweenPosition tweenPos = child.GetComponent<TweenPosition> ();
			tweenPos.from = Vector3.zero;

			tweenPos.ResetToBeginning ();
		}
		// Spacing between box launches, so that noOfAnsAtOnce boxes are in flight during one
		// tween: a 4 s tween with 4 boxes gives a box every second.
		delay = answer_Parent.GetChild (0).GetComponent<TweenPosition> ().duration / noOfAnsAtOnce;
		// Gives the arrow strip's scroll the same speed as the boxes. Box speed is the travel
		// distance (twice the parent's offset, with the sign flipped) over delay * noOfAnsAtOnce,
		// and the strip duration is its own travel over that speed.
		conveyorArrows.duration = (conveyorArrows.from.x + conveyorArrows.to.x) / ((answer_Parent.localPosition.x * -2f) / (delay * noOfAnsAtOnce));
		conveyorArrows.PlayForward ();

		NGUITools.DestroyChildren (arrow_Parent);
		// One arrow per grid column.
		while (arrow_Parent.childCount < grid_Width)
		{
			NGUITools.AddChild (arrow_Parent.gameObject, arrow.gameObject);
		}

		Reset ();
	}

	/// <summary>
	/// In adaptive mode, the learning manager calls InitializeQuestion both for a new question and
	/// for a replay.
	/// </summary>
	protected override void SetUpGame ()
	{
		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
			AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
		}
	}
	
	protected override void OnJsonDataDeserialized ()
	{

	}

	protected override void OnGameReady()
	{
		base.OnGameReady ();
	}

	protected override void OnGameStarted()
	{
		InitializeQuestion();
	}

	protected override void OnGameEnded()
	{

	}

	protected override void InitializeQuestion ()
	{
		Question_SetUp();
	}

	#region Animations

	/// <summary>
	/// Waits half a second after layout, tells the learning manager the question can be answered,
	/// then clears the submit gate, which lets AnsSpawn run.
	/// </summary>
	private	IEnumerator	Anim_Start ()
	{
		Debug.Log ("Anim Start");
		yield return new WaitForSeconds (0.5f);

		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}

		bool_Submitting = false;

		StartCoroutine (AnsSpawn ());
	}

	/// <summary>
	/// Ignored while a submission or setup is in progress. Otherwise it sets the gate and starts by
	/// assuming the answer is correct.
	/// </summary>
	private	IEnumerator	Anim_Submit ()
	{
		if (!bool_Submitting)
		{
			bool_Submitting = bool_QuestionCorrect = true;
			submission = result = null;

			// Scans rows top to bottom and columns left to right, so the characters join in
			// reading order. Every row but the last forms the expression, and the last row forms
			// the result.
			for (int j = 0; j < grid_Height; j++)
			{
				for (int i = 0; i < grid_Width; i++)
				{
					UILabel label = grid_NodeArray [i, j].GetChild (0).GetComponent <UILabel> ();
					if (label.enabled)
					{
						// An active cell with no text is a blank the player has not filled, which
						// fails the answer at once. Hidden cells for "x", "=" and spaces have
						// their text cleared by Reset, so they add nothing. Operator cells keep
						// their text and only hide the label object, so they do add to the
						// expression.
						if (label.transform.parent.gameObject.activeSelf && label.text == string.Empty)
						{
							Debug.Log ("Found blank: " + label.transform.parent.name);
							bool_QuestionCorrect = false;
						}
						else
						{
							// For "x1234+1234=2468", the rows give submission "1234+1234" and
							// result "2468".
							if (j < grid_Height - 1)
							{
								submission += label.text;
							}
							else
							{
								result += label.text;
							}
						}
						if (!bool_QuestionCorrect)
						{
							break;
						}
					}
				}
				if (!bool_QuestionCorrect)
				{
					break;
				}
			}

			if (bool_QuestionCorrect)
			{
				Debug.Log ("Submission: " + submission + ", Result: " + result);
				Debug.Log ("Submission: " + Evaluate(submission).ToString() + ", Result: " + result);
				// Compares the value as a string: 2468.0 prints as "2468" and matches, but a
				// fractional value such as 2.5 can only match a result row that reads the same.
				if (Evaluate(submission).ToString() != result)
				{
					bool_QuestionCorrect = false;
				}
			}

			yield return new WaitForSeconds (0f);

			StartCoroutine (Question_Submit ());
		}
	}
	#endregion
	//========================USER INPUT========================//
	#region AUDIO RUbBISH
	private IEnumerator RunIntroAudio()
	{
		// Each wait lasts the length returned by PlayVoiceOverByContext plus 0.2 s. isPlayingVO
		// stays true until then, so the replay buttons are ignored during the intro.
		yield return new WaitForSeconds(0.5f);

		gameVoiceOverHandler.PlayVoiceOverByContext ("ItsABusyDayInTheKitchen");
		yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen") + 0.2f);

		isPlayingVO = false;
		StartCoroutine(RunQuestionAudio());
	}

	/// <summary>
	/// Replays the question prompt unless any voice-over from this class is still running.
	/// </summary>
	public	void	OnClickQuestionAudio ()
	{
		if (!isPlayingVO)
		{
			StartCoroutine (RunQuestionAudio());
		}
	}
	
	public	void	OnClickQuestionAudio2 ()
	{
		if (!isPlayingVO)
		{
			StartCoroutine (RunQuestionAudio2());
		}
	}
	
	private IEnumerator RunQuestionAudio()
	{
		isPlayingVO = true;

		gameVoiceOverHandler.PlayVoiceOverByContext ("MakeA10");
		yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10") + 0.2f);

		isPlayingVO = false;
	}

	private IEnumerator RunQuestionAudio2()
	{
		isPlayingVO = true;

		gameVoiceOverHandler.PlayVoiceOverByContext ("HowManyApplesAreThereInTotal");
		yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal") + 0.2f);

		isPlayingVO = false;
	}
	#endregion

	//========================Functions========================//
	public double	Evaluate		(string expression)
	{
		if (expression.Contains ("×"))
		{
			expression = expression.Replace ("×", "*");
		}
		if (expression.Contains ("x"))
		{
			expression = expression.Replace ("x", "*");
		}
		if (expression.Contains ("X"))
		{
			expression = expression.Replace ("X", "*");
		}
		if (expression.Contains ("÷"))
		{
			expression = expression.Replace ("÷", "/");
		}
		XPathDocument xpathD = new XPathDocument(new StringReader("<r/>"));
		XPathNavigator xpathN = xpathD.CreateNavigator();
		string input = expression;
		input = new Regex(@"([\+\-\*])").Replace(input, " ${1} ");
		input = input.Replace("/", " div ").Replace("%", " mod ");
		try
		{
			Debug.Log ("Evaluating: " + input);
			return (double)xpathN.Evaluate(string.Format("number({0})", input));
		}
		catch
		{
			Debug.Log ("Evaluation Failed");
			return 0.0;
		}
	}

	/// <summary>
	/// Moves every grid node back into the pool and clears its sprite, colour, collider and text,
	/// so the next layout starts from blank nodes. Answer boxes are rewound to their start.
	/// </summary>
	private	void	Reset ()
	{
		while (node_Parent.childCount > 0)
		{
			node_Parent.GetChild (0).parent = node_Pool;
		}
		foreach (Transform child in node_Pool)
		{
			child.gameObject.SetActive (true);
			child.GetChild (0).gameObject.SetActive (true);
			child.GetComponent <UI2DSprite> ().sprite2D = null;
			child.GetComponent <UI2DSprite> ().color = Color.white;
			child.GetComponent <BoxCollider2D> ().enabled = false;
			child.GetComponent <BoxCollider2D> ().size = new Vector2 (125f, 125f);
			child.GetChild (0).GetComponent <UILabel> ().text = null;
		}
		foreach (Transform child in answer_Parent)
		{
			child.GetComponent <TweenPosition> ().ResetToBeginning ();
		}
	}

	/// <summary>
	/// Hides every column arrow, then shows one for each column that still has an enabled collider,
	/// meaning a blank is still open there.
	/// </summary>
	public	void	UI_ArrowDisableCheck ()
	{
		foreach (Transform child in arrow_Parent)
		{
			child.localScale = Vector3.zero;
		}

		for (int i = 0; i < grid_Width; i++)
		{
			for (int j = 0; j < grid_Height; j++)
			{
				if (grid_NodeArray [i, j].GetComponent <BoxCollider2D> ().enabled)
				{
					arrow_Parent.GetChild (i).localScale = Vector3.one;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Restores every chosen blank to an empty green cell with its collider enabled, undoing any
	/// digits the player placed.
	/// </summary>
	public	void	AnsReset ()
	{
		Debug.Log ("Question Reset");
		foreach (Vector2 pos in list_Blanks)
		{
			Transform currNode = grid_NodeArray [(int) pos.x, (int) pos.y];
			currNode.GetComponent <BoxCollider2D> ().enabled = true;
			currNode.GetComponent <UI2DSprite> ().sprite2D = blankSprite;
			currNode.GetComponent <UI2DSprite> ().color = new Color 	(52f / 255f, 227f / 255f, 44f / 255f);
			currNode.GetChild (0).GetComponent <UILabel> ().text = null;
		}
		UI_ArrowDisableCheck ();
	}

	//========================ANIMS========================//
	private IEnumerator AnsSpawn ()
	{
		int i = 0;
		while (!bool_Submitting)
		{
			if (!bool_Submitting)
			{
				yield return new WaitForSeconds (delay);
			}
			TweenPosition currTweenPos = answer_Parent.GetChild (i).GetComponent <TweenPosition> ();
			currTweenPos.from = Vector3.zero;
			currTweenPos.to = new Vector3 (answer_Parent.localPosition.x * -2f, 0f);
			currTweenPos.duration = oldTweenPosDur;
			currTweenPos.ResetToBeginning ();
			currTweenPos.PlayForward ();
			currTweenPos.GetComponent <BoxCollider2D> ().size = new Vector2 (125f, 125f);

			if (i < list_Answers.Count - 1)
			{
				i++;
			}
			else
			{
				i = 0;
			}
		}
		// After the conveyor stops, boxes tween at 0.25 s, which makes any later tween of them
		// quick.
		foreach (Transform child in answer_Parent)
		{
			child.GetComponent <TweenPosition> ().duration = 0.25f;
		}
	}

	//========================QUESTION STUFF========================//
	private void Question_SetUp ()
	{
		// Difficulty comes from the learning manager whenever JSON data exists; without data it is
		// "5".
		Debug.Log ("Setting Up Question");

		if (questionData != null)
		{
			difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel().ToString();
		}
		else
		{
			difficulty = "5";
		}

		Reset ();

		if(questionData == null)
		{
			GenerateDummyQuestions();
		}
		else
		{
			Debug.Log ("Question Found");
			// The same string is stored as both question and answer, because the full equation is
			// the solution once the blanks are filled.
			answer = question = GetCurrentQuestion().question;
		}

		Debug.Log ("Q: " + question + ", A: " + answer + ", D: " + difficulty);

		// Integer division: a 15-character question gives three rows of five. A remainder only
		// logs a warning, and the last row is left short.
		grid_Height = question.Length / grid_Width;

		if (question.Length % grid_Width != 0)
		{
			Debug.Log ("WARNING: WIDTH/HEIGHT HAS REMAINDER");
		}

		grid_NodeArray = new Transform [grid_Width, grid_Height];

		offsetX = 1.2f;
		// Short grids of fewer than four rows get wider row spacing and sit higher.
		if (grid_Height < 4)
		{
			offsetY = 1.5f;
			node_Parent.localPosition = new Vector2 (0f, 175f);
		}
		else
		{
			offsetY = 1.2f;
			node_Parent.localPosition = new Vector2 (0f, 150f);
		}

		int question_Char = 0;

		for (int j = 0; j < grid_Height; j++)
		{
			for (int i = 0; i < grid_Width; i++)
			{
				if (question_Char < question.Length)
				{
					Transform currObj = node_Pool.GetChild (0);
					currObj.parent = node_Parent;
					currObj.name = "Node [" + i + ", " + j + "]";

					// Centres the grid on node_Parent. With a node 100 wide and a spacing of 1.2,
					// the five columns sit at x = -240, -120, 0, 120 and 240, and rows step
					// downward from the top in the same way.
					currObj.localPosition = new Vector2 (-((grid_Width - 1) * (node_Width * offsetX) / 2f) + (node_Width * offsetX) * i,
					                            			((grid_Height - 1) * (node_Height * offsetY) / 2f) - (node_Height * offsetY) * j);

					currObj.GetComponent <Animator> ().enabled = false;

					UILabel num_Label = currObj.GetChild (0).GetComponent <UILabel> ();

					grid_NodeArray [i, j] = currObj;

					// "x", "=" and spaces become hidden cells, operators show an operator sprite
					// with their label hidden, and digits show the ship sprite of that digit.
					if (question [question_Char].ToString () != "x")
					{
						if (question [question_Char].ToString () != "=")
						{
							UI2DSprite sprite = currObj.GetComponent <UI2DSprite> ();

							if (question [question_Char].ToString () == " ")
							{
								num_Label.transform.parent.gameObject.SetActive(false);
							}
							else
							{
								num_Label.text = question [question_Char].ToString ();
								
								if (num_Label.text == "+" ||
								    num_Label.text == "-" ||
								    num_Label.text == "×")
								{
									num_Label.gameObject.SetActive (false);
									
									if (num_Label.text == "+")
									{
										sprite.sprite2D = list_NodeOperatorSprites [0];
									}
									else if (num_Label.text == "-")
									{
										sprite.sprite2D = list_NodeOperatorSprites [1];
									}
									else if (num_Label.text == "×")
									{
										sprite.sprite2D = list_NodeOperatorSprites [2];
									}
								}
								else
								{
									// Any other character is parsed as a single digit and used as
									// an index into list_NodeShipSprites, so a non-digit character
									// here throws.
									sprite.sprite2D = list_NodeShipSprites [int.Parse(question [question_Char].ToString ())];
								}
							}
						}
						else
						{
							num_Label.transform.parent.gameObject.SetActive(false);
						}
					}
					else
					{
						num_Label.transform.parent.gameObject.SetActive(false);
					}
					question_Char += 1;
				}
				else
				{
					break;
				}
			}
		}

		// Shuffles the digit labels by swapping each position with a random one at or after it, so
		// every order of the ten digits is equally likely.
		for (int i = 0; i < list_Answers.Count; i++)
		{
			string tempAns = list_Answers [i];
			int outcome = Random.Range (i, list_Answers.Count);
			list_Answers [i] = list_Answers [outcome];
			list_Answers [outcome] = tempAns;
		}
		for (int i = 0; i < list_Answers.Count; i++)
		{
			Transform currAnsBox = answer_Parent.GetChild(i);
			string currAnswer = list_Answers[i];
			currAnsBox.GetChild (0).GetComponent <UILabel> ().text = currAnswer;
			currAnsBox.name = currAnswer;
			currAnsBox.GetComponent<TweenPosition> ().from = Vector3.zero;
			currAnsBox.GetComponent<TweenPosition> ().ResetToBeginning ();
			currAnsBox.GetComponent <UI2DSprite> ().sprite2D = list_NodeShipSprites [int.Parse (currAnsBox.name)];
			currAnsBox.GetComponent <Animator> ().enabled = true;
		}

		// Lines are placed while parented to node_Parent so their spacing follows the grid, then
		// returned to the outer parent. In Unity, setting parent keeps the world position.
		lineUI_Parent.parent = lineAns_Parent.parent = node_Parent;
		lineUI_Parent.localPosition = lineAns_Parent.localPosition = Vector3.zero;

		foreach (Transform child in lineUI_Parent)
		{
			child.gameObject.SetActive (false);
		}
		// Draws grid_Height + 1 horizontal lines, one at each row boundary from bottom to top. The
		// first two are also copied into the answer-line group, where they frame the bottom row.
		for (int i = 0; i < grid_Height + 1; i++)
		{
			lineUI_Parent.GetChild (i).gameObject.SetActive (true);
			lineUI_Parent.GetChild (i).localPosition = new Vector2 (0f, (grid_Height) * (node_Height * offsetY) / -2f + (node_Height * offsetY) * i);
			if (i < 2)
			{
				lineAns_Parent.GetChild (i).localPosition = new Vector2 (0f, (grid_Height) * (node_Height * offsetY) / -2f + (node_Height * offsetY) * i);
			}
		}
		lineUI_Parent.parent = lineAns_Parent.parent = node_Parent.parent;

		for (int i = 0; i < arrow_Parent.childCount; i++)
		{
			arrow_Parent.GetChild (i).localPosition = new Vector2 (-((grid_Width - 1) * (node_Width * offsetX) / 2f) + (node_Width * offsetX) * i,
			                                             0f);
		}
		arrow_Parent.parent = node_Parent;
		// Places the arrow row half a row below the bottom line of the grid.
		arrow_Parent.localPosition = new Vector2 (0f, (grid_Height + 1) * (node_Height * offsetY) / -2f);
		arrow_Parent.parent = node_Parent.parent;

		NGUITools.DestroyChildren (correctAnsDisplay_NodeParent);

		// Builds the solution view from the grid before any blanks are cleared, so the copy shows
		// every digit. Hidden cells get only an empty placeholder object, which keeps them in step
		// with their positions.
		foreach (Transform child in node_Parent)
		{
			Instantiate (new GameObject(), correctAnsDisplay_NodeParent);
			GameObject currObj = correctAnsDisplay_NodeParent.GetChild (correctAnsDisplay_NodeParent.childCount - 1).gameObject;

			currObj.transform.localPosition = child.localPosition;
			
			if (child.gameObject.activeSelf)
			{
				currObj.AddComponent <UI2DSprite> ();

				UI2DSprite sprite = child.GetComponent <UI2DSprite> ();
				UI2DSprite currObjSprite = currObj.GetComponent <UI2DSprite> ();

				currObjSprite.depth = 20;
				
				currObjSprite.width = sprite.width;
				currObjSprite.height = sprite.height;
				
				currObjSprite.sprite2D = sprite.sprite2D;
				
				if (child.GetChild (0).gameObject.activeSelf)
				{
					Instantiate (new GameObject(), currObj.transform);
					currObj.transform.GetChild (0).gameObject.AddComponent <UILabel> ();

					currObj.transform.GetChild (0).localPosition = child.transform.GetChild (0).localPosition;


					UILabel label = child.transform.GetChild (0).GetComponent <UILabel> ();
					UILabel labelNew = currObj.transform.GetChild (0).GetComponent <UILabel> ();

					labelNew.depth = 21;

					labelNew.text = label.text;
					labelNew.color = label.color;
					labelNew.fontSize = label.fontSize;
					labelNew.trueTypeFont = label.trueTypeFont;
				}
			}
		}

		for (int i = 0; i < lineAns_Parent.childCount; i++)
		{
			correctAnsDisplay_LineParent.GetChild (i).localPosition = lineAns_Parent.GetChild (i).localPosition;
		}

		list_Blanks.Clear ();
		
		// Keeps picking random cells until four distinct ones are found. A cell counts only if its
		// node is active, its collider is still off and its label is showing, so the question must
		// contain at least four digit cells.
		while (list_Blanks.Count < 4)
		{
			Vector2 pos = new Vector2 ();
			int posX = Random.Range (0, grid_Width);
			int posY = Random.Range (0, grid_Height); 
			pos = new Vector2 ((float) posX, (float) posY);
			
			Transform node = grid_NodeArray[posX, posY];
			if (node.gameObject.activeSelf && !node.GetComponent <BoxCollider2D> ().enabled && node.GetChild(0).GetComponent <UILabel> ().gameObject.activeSelf)
			{
				list_Blanks.Add (pos);
				node.GetComponent <BoxCollider2D> ().enabled = true;
			}
		}
		
		AnsReset ();
		
		StartCoroutine	(Anim_Start ());
	}

	/// <summary>
	/// Scoring order: sound and feedback, a wait, the solution panel on a wrong answer, then
	/// recording the answer. Only normal mode goes on to the score update and the next question; in
	/// adaptive mode that step is left to the learning manager.
	/// </summary>
	private IEnumerator Question_Submit ()
	{
		Debug.Log ("Question Submit");
		JsonAnswer userAnswer = new JsonAnswer();
		if (bool_QuestionCorrect)
		{
			GetSoundManager ().PlaySoundEffect (winningSoundClip, 1f);
			IncreaseUserCorrectCount ();
			userAnswer.correct = "1";
			ShowCorrect ();
		}
		else
		{
			GetSoundManager ().PlaySoundEffect (losingSoundClip, 1f);
			userAnswer.correct = "0";
			ShowWrong ();
		}

		if (GameSetting.IsNormalGameMode())
		{
			yield return new WaitForSeconds (1.5f);
		}
		else if (GameSetting.IsAdaptiveLearningMode())
		{
			// Adaptive mode waits at least one frame and then until the feedback animation ends.
			do
			{
				yield return null;
			}
			while(AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
		}

		// On a wrong answer, slides the solution copy in from the right, holds it for two seconds,
		// then slides it out to the left and hides it.
		if (!bool_QuestionCorrect)
		{
			correctAnsDisplay.panel.gameObject.SetActive (true);

			correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2 (2000f, 0f);
			correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning ();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward ();
			
			yield return new WaitForSeconds (correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);
			
			yield return new WaitForSeconds (2f);


			correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2 (-2000f, 0f);
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning ();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward ();
			
			yield return new WaitForSeconds (correctAnsDisplay.corrAnsUi_TweenPos().duration);
			
			correctAnsDisplay.panel.gameObject.SetActive (false);
		}

		userAnswer.question_id = GetCurrentQuestion().id;
		// Records what the player built in the form "expression = result", for example "1234+1234
		// = 2468".
		userAnswer.answer = submission + " = " + result;
		AddUserAnswerIntoList(userAnswer);
		UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, userAnswer.question_id, userAnswer.answer);

		Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);

		if (GameSetting.IsNormalGameMode())
		{
			yield return new WaitForSeconds (0.5f);
			yield return (StartCoroutine (UpdateUserScore ()));
			
			yield return new WaitForSeconds (0.2f);
			
			// In accuracy mode a single wrong answer ends the round.
			if(!bool_QuestionCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
			{
				ResetUserCorrectCount();
				EndGame();
			}
			else
			{
				// Go directly to next question
				NextQuestion();
			}
		}
	}

	protected override void RunSubmittingAnswer()
	{
		StartCoroutine (Anim_Submit ());
	}

	protected override void RunSubmittingAnswerForTutorial()
	{
		StartCoroutine (Anim_Submit ());
	}

	protected override void RunNextQuestionAnimation()
	{
		InitializeQuestion ();
	}

	protected override void ProceedToGameTutorial()
	{
		InitializeQuestion();
	}

	protected override void ProceedToPlayingGame()
	{
		StartGame();
	}

	protected override void OnAnswerSubmitted()
	{
	
	}

	/// <summary>
	/// Builds five dummy entries with ids "0" to "4" and sets the shared question string, which
	/// Question_SetUp then lays out.
	/// </summary>
	protected override void GenerateDummyQuestions()
	{
		Debug.Log ("Dummy Question Used");
		dummyQuestionList = new List<ResponseQuestion_P193>();
		for (int i = 0; i < 5; i++)
		{
			ResponseQuestion_P193 dummyQuestion = new ResponseQuestion_P193();
			dummyQuestion.id = i.ToString();
			question = "x1234+1234=2468";
			dummyQuestionList.Add(dummyQuestion);
		}
	}
}
