/*
 * Runs one multiplication round for a single planet: it fetches questions from the server, lets
 * the player pick a number for each question, animates a cloning machine that spawns that number
 * times the box count into a grid of slots, and scores the pick against the server's answer.
 * Control goes from Start to GETQuestion, then ConvertedReturnGETJSON, the tutorial-confirm panel,
 * startGame and animInit. It then loops through nextQuestion, submitAnswer and animSubmit until
 * animEnd posts the result. The deserialized sQuestions, currentQID, userCorrectCount and
 * timeBonus are shared by all these steps. The two tutorial fields turn the loop into a practice
 * mode that records nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class GameManagerP120 : MonoBehaviour
{
	[TextArea(1,3)]
		public string gameTitle = "Cell Cloning";
	[TextArea(2,3)]
		public string[] rankNameArr = {"Beginner", "Rookie", "Captain", "Ranger", "Champion"};
	[TextArea(2,3)]
		private string[] storyTextArray = {"I need help in my research. Please try to solve the rows and columns.", "Could you help me again with more rows and columns?", "Yay, you're doing great. Keep it up!", "It's getting a bit more complicated. Think you can handle it?", "Alright, now be careful not to make too many or too few!"};
	[TextArea(3,5)]
		private string storyTutorialText = "Trace row and column.";
		private string analyticCategory = "Cell Cloning Story";
		private string analyticLabel = "Play Now - Cell Cloning";

	public string planetID;
		public GameSetting.GameTypeID gameTypeID;
		public string GETQuestionUrl;
		public string POSTAnswerUrl;
		public GameObject panelResultPage;
		public GameObject panelTutorial;
		public GameObject panelGUI;
		public GameObject panelStoryCard, panelGame, panelProgressBar, panelFeedbackCard, panelLoading, panelSlots;
		/// <summary>
		/// Index of the next tutorial step object to show. Tutorial_NextStep raises it after
		/// showing a step and resets it to 0 when the steps run out.
		/// </summary>
		int int_TutorialInt;
		/// <summary>
		/// True while the tutorial runs. animSubmit then skips scoring, recording and advancing
		/// currentQID, so the same question repeats.
		/// </summary>
		bool bool_TutorialBool;

	public List<GameObject> list_TutorialSteps120 = new List<GameObject>();
		public GameObject panel_TutorialConfirm;

		public Sprite[] storyCardSpriteArray;

		public GameObject lblUserScore;
		public GameObject lblHighScore;

		public GameObject[] questionSlotArr, allRelatedSpriteArr, questionSetArr;
		public Sprite[] numberSelectionArr;


		public GameObject cloningMachineFirstStep, cloningMachineSecondStep, cloningMachineThirdStep, lblStepTwoCounter, lblStepThreeCounter;
		public GameObject[] fliesArr, fliesSlotArr;
		public GameObject startPoint, panelflieSlot;
		public GameObject[] posColumnArr;

		public int numOfQuestions = 5;
		private string userAnswer;
		private int currentQID;
		private int userCorrectCount;
		private string playerCurrentDifficulty;
		private int selectingSet;
		private int selectingflie;
		public bool isGaming;
		/// <summary>
		/// Seconds of bonus time left, passed to the result calculation in animEnd. Update lowers
		/// it only while isGaming, and nothing here clamps it, so it can go below zero.
		/// </summary>
		private float timeBonus = 240;
		private float widthSlot = 144;
		private float heightSlot = 68;
		public float xPadding = 10;
		public float yPadding = 10;

		private List<AnswerP120> userAnswerArr = new List<AnswerP120>();

		public GameObject[] releaseTheKrackenArr;

		public GameObject machineAngleHolder;
		public GameObject topSlot, topSlotImg;

		JsonResponseP120 sQuestions;
	
	public AudioClip s_Win, s_Lose;
	public AudioClip s_Spawn, s_SlideSound, s_SlotCount, s_SlotFallBack;
	/// <summary>
	/// The game panel stays hidden until the player chooses game or tutorial on the confirm panel.
	/// </summary>
	void Start ()
	{
		isGaming = false;


		panelGame.SetActive (false);

		// This stored difficulty is overwritten by the value in the server response once it
		// arrives.
		playerCurrentDifficulty = GameSetting.GetPlanetDiff(planetID);

		foreach (GameObject item in allRelatedSpriteArr) 
		{
			// The number sprites start at zero scale so submitAnswer can pop them in with a bounce
			// tween.
			item.transform.localScale = Vector3.zero;
		}

		// Every later step reads sQuestions, which is only filled by the callback this request
		// triggers.
		GETQuestion ();
	}

	public void releaseTheKracken()
	{
		foreach (GameObject item in releaseTheKrackenArr) 
		{
			item.SetActive (true);
		}
	}

	// Update is called once per frame
	void Update ()
	{

		if (isGaming) 
		{
			// Frame-rate independent countdown: after 90 seconds of play, timeBonus is 240 - 90 =
			// 150.
			timeBonus -= Time.deltaTime;
		}
	}

	public void startStoryCard()
	{

			panelLoading.SetActive (false);

			// int.Parse throws if the server's difficulty string is not a plain integer.
			int difficulty = int.Parse (sQuestions.data.status.difficulty);
			panelStoryCard.GetComponent<StoryCardManager> ().SetStoryCardVariables (difficulty, planetID, storyCardSpriteArray, storyTextArray, storyTutorialText, 1, analyticCategory, analyticLabel);

		panelTutorial.SetActive (false);

	}

	public void startTutorial()
	{
		panelStoryCard.SetActive (false);
		panelTutorial.SetActive (true);
	}

	public void startGame()
	{
		panelTutorial.SetActive (false);
		panelGame.SetActive (true);
		this.isGaming = true;

		// Questions begin only after the first machine tween has had 1.5 seconds in animInit.
		StartCoroutine (animInit ()) ;
	}

	IEnumerator animInit ()
	{

		cloningMachineFirstStep.GetComponent<UITweener>().PlayForward ();

		yield return new WaitForSeconds (1.5f);

		nextQuestion ();
	}

	public void nextQuestion()
	{

		// currentQID only rises outside the tutorial, so with numOfQuestions at 5 the round ends
		// after the fifth scored answer.
		if (currentQID == numOfQuestions)
		{
			StartCoroutine(animEnd());

		}else{
			Debug.Log ("Preparing Question : " + currentQID);


			// Box counts 2 to 5 pick question sets 0 to 3. Any other count leaves selectingSet at
			// the previous question's value.
			switch (sQuestions.data.questions [currentQID].option_boxes.ToString ()) 
			{
			case "2":
				selectingSet = 0;
				break;
			case "3":
				selectingSet = 1;
				break;
			case "4":
				selectingSet = 2;
				break;
			case "5":
				selectingSet = 3;
				break;

			
			}



			int row = sQuestions.data.questions [currentQID].option_rows;
			
			
			int col = sQuestions.data.questions [currentQID].option_columns;

			print ("column : " + col);
			
			// The column count picks both an anchor for the slot panel and the horizontal gap
			// between columns. Counts outside 2 to 5 keep the previous question's layout.
			if(col == 2)
			{
				panelflieSlot.transform.localPosition = posColumnArr[0].transform.localPosition;
				xPadding = 80;

			}
			else if(col == 3)
			{
				xPadding = 76;
				panelflieSlot.transform.localPosition = posColumnArr[1].transform.localPosition;
			}
			else if(col == 4)
			{
				xPadding = 56;
				panelflieSlot.transform.localPosition = posColumnArr[2].transform.localPosition;

			}
			else if(col == 5)
			{
				xPadding = 6;
				panelflieSlot.transform.localPosition = posColumnArr[3].transform.localPosition;
			}

			// Slots are filled column by column, so slot index = column * rows + row. Example: 3
			// columns and 2 rows give xPadding 76, and slot 3 (column 1, row 1) lands at (144 +
			// 76, 68 + 10) = (220, 78). fliesSlotArr needs at least rows * columns entries.
			int counter = 0;
			for (int i = 0; i < col; i++) 
			{
				for(int j = 0; j < row; j++)
				{
					fliesSlotArr[counter].transform.localPosition = new Vector3((widthSlot + xPadding)*i, (heightSlot + yPadding)*j,0);
						counter++;
				}
			}

				
			// The chosen set restarts from zero scale at the origin, undoing the y = 800 parking
			// at the end of animSubmit, and bounces in over 0.1 seconds.
			questionSetArr [selectingSet].transform.localScale = Vector3.zero;
			questionSetArr [selectingSet].transform.localPosition = Vector3.zero;
			UITweener tw = TweenScale.Begin (questionSetArr [selectingSet], 0.1f, Vector3.one);
			tw.method = UITweener.Method.BounceIn;

		
			// Only the first tutorial question opens a step from here; later steps are driven from
			// animSubmit.
			if (bool_TutorialBool == true && int_TutorialInt == 0)
			{
				Tutorial_NextStep();
			}
		}
	}

	public void submitAnswer(string answer)
	{
		// Slot colliders stay off until animSubmit turns them back on at its end, which blocks a
		// second submission mid-animation.
		foreach (GameObject item in questionSlotArr) 
		{
			item.GetComponent<BoxCollider2D> ().enabled = false;
		}

		print ("answer : " + answer);
		userAnswer = answer;

		// Answers "1" to "5" pick sprites 0 to 4. Any other string keeps the previous choice, and
		// the int.Parse in animSubmit throws if the string is not numeric.
		switch (userAnswer) 
		{
		case "1":
			selectingflie = 0;
			break;
		case "2":
			selectingflie = 1;
			break;
		case "3":
			selectingflie = 2;
			break;
		case "4":
			selectingflie = 3;
			break;
		case "5":
			selectingflie = 4;
			break;
			
			
		}

		topSlot.SetActive (true);
		topSlotImg.GetComponent<UI2DSprite> ().sprite2D = numberSelectionArr [selectingflie];
		
		foreach (GameObject item in allRelatedSpriteArr) 
		{
			item.GetComponent<UI2DSprite>().sprite2D = numberSelectionArr [selectingflie];
			UITweener tw = TweenScale.Begin (item, 0.15f, Vector3.one);
			tw.method = UITweener.Method.BounceIn;
		}

		

		StartCoroutine (animSubmit ());
	}


		private IEnumerator animSubmit()
		{

			AnswerP120 userAnswerP120 = new AnswerP120();

			bool isCorrect = false;
			foreach (GameObject item in list_TutorialSteps120)
			{
				item.SetActive (false);
			}

			// Slides the number slots off screen to x = 1400; they return near the end of this
			// coroutine.
			UITweener tp = TweenPosition.Begin (this.panelSlots, 0.5f, new Vector3(1400,0,0));
			tp.method = UITweener.Method.BounceOut;

			yield return new WaitForSeconds (0.5f);


			machineAngleHolder.GetComponent<UITweener> ().PlayForward ();

			yield return new WaitForSeconds (0.65f);

			// Disabling, rewinding and zeroing the rotation puts the machine back in its start
			// pose, so the next PlayForward tilts it from the same angle.
			this.machineAngleHolder.GetComponent<UITweener> ().enabled = false;
			this.machineAngleHolder.GetComponent<UITweener> ().ResetToBeginning ();
			this.machineAngleHolder.transform.localRotation = Quaternion.Euler(Vector3.zero);

			yield return new WaitForSeconds (0.1f);

			cloningMachineSecondStep.GetComponent<UITweener>().PlayForward ();

			yield return new WaitForSeconds (1f);

			questionSetArr [selectingSet].GetComponent<P120QuestionSetScript> ().onLights ();
			int counter = 1;
			// Counts up on the step-two label once per box, every 0.5 seconds, so 4 boxes take 2
			// seconds.
			for (int i = 0; i < sQuestions.data.questions [currentQID].option_boxes; i++) 
			{
				print ("going : " + counter);
				GetComponent<AudioSource>().PlayOneShot(s_SlotCount);
				lblStepTwoCounter.GetComponent<UILabel> ().text = counter.ToString();
				counter++;
				yield return new WaitForSeconds (0.5f);
			}

			yield return new WaitForSeconds (0.5f);

			this.cloningMachineThirdStep.GetComponent<UITweener> ().PlayForward ();
			GetComponent<AudioSource>().PlayOneShot(s_SlideSound);
		
			// Example: answer "3" with 4 boxes gives 12 clones. fliesArr and fliesSlotArr need at
			// least that many entries.
			int total = (int.Parse (userAnswer)) * sQuestions.data.questions [currentQID].option_boxes;
			lblStepThreeCounter.GetComponent<UILabel> ().text = total.ToString ();
			
			yield return new WaitForSeconds (1.5f);

			for (int i = 0; i < (total); i++) 
			{

				// Raising the depth by index draws each later clone above the earlier ones.
				fliesArr [i].GetComponent<UIPanel> ().depth = 10 + i;
				fliesArr [i].GetComponentInChildren<UISprite>().spriteName = "Clone 00" + userAnswer + "@sprite";
				fliesArr [i].GetComponentInChildren<UISprite> ().MakePixelPerfect ();
				fliesArr [i].transform.localScale = Vector3.zero;
				TweenScale.Begin (fliesArr [i], 0.15f, Vector3.one);
				// Each clone flies to the slot with the same index, filling the grid laid out in
				// nextQuestion.
				fliesArr [i].GetComponentInChildren<P120_FlieScript> ().target = fliesSlotArr [i].transform;
			
				fliesArr [i].transform.localPosition = Vector3.zero;
				fliesArr [i].GetComponentInChildren<P120_FlieScript> ().setPermissionToFly (true);
				yield return new WaitForSeconds(0.1f);
				GetComponent<AudioSource>().PlayOneShot(s_Spawn);
			}

			yield return new WaitForSeconds (3.5f);

			// This is a plain string comparison, so "3" and "03" are not equal.
			if (userAnswer == sQuestions.data.questions [currentQID].answer) 
			{
				Debug.Log("Correct !");
				isCorrect = true;
				if (bool_TutorialBool==false) 
				{
					userCorrectCount++;
					userAnswerP120.correct = "1";
				}
				GetComponent<AudioSource> ().PlayOneShot (s_Win);
				panelFeedbackCard.GetComponent<PanelFeedbackScript> ().setCorrect ();
				yield return new WaitForSeconds (1.5f);
				// A correct tutorial answer skips one index before showing a step. Example: index
				// 1 becomes 2, step 2 is shown, and the index ends at 3.
				if (bool_TutorialBool == true)
				{
					int_TutorialInt++;
					Tutorial_NextStep();
				}
				if (bool_TutorialBool==false) 
				{
					panelProgressBar.GetComponent<ProgressBar> ().UpdateProgressBar (currentQID, true);
				}
			} 
			else 
			{
				Debug.Log("Wrong!");
				isCorrect = false;
				if(bool_TutorialBool==false)
				{
					userAnswerP120.correct = "0";
				}
				GetComponent<AudioSource>().PlayOneShot(s_Lose);
				panelFeedbackCard.GetComponent<PanelFeedbackScript> ().setWrong ();
				yield return new WaitForSeconds (1.5f);
				// A wrong tutorial answer shows the current step, then steps the index back.
				// Example: index 1 shows step 1 and becomes 2, then drops back to 1, so the next
				// attempt takes the same branch.
				if (bool_TutorialBool == true)
				{
					Tutorial_NextStep();
					int_TutorialInt--;
				}
				if (bool_TutorialBool==false) 
				{
					panelProgressBar.GetComponent<ProgressBar> ().UpdateProgressBar (currentQID, false);
				}
			}

			// Recording and advancing happen only outside the tutorial, so tutorial rounds replay
			// the same question and add nothing to the posted answers.
			if (bool_TutorialBool==false)
			{
				userAnswerP120.question_id = sQuestions.data.questions [currentQID].id;
				userAnswerP120.answer = userAnswer.ToString();
				userAnswerArr.Add (userAnswerP120);
				currentQID++;
			}

			this.topSlot.SetActive (false);



		if (bool_TutorialBool==false) 
			{
				if(userCorrectCount > 0)
				{
				// Shows the count with three zeros appended, so 3 correct shows "3000". At zero
				// the label keeps its previous text.
				lblUserScore.GetComponent<UILabel> ().text = userCorrectCount.ToString () + "000";
				}
				TweenScale.Begin (lblUserScore, 0.4f, new Vector3 (1.3f, 1.3f, 1.3f));
				yield return new WaitForSeconds (0.4f);
				TweenScale.Begin (lblUserScore, 0.4f, Vector3.one);
		}

			cloningMachineThirdStep.GetComponent<UITweener> ().PlayReverse ();
			GetComponent<AudioSource>().PlayOneShot(s_SlotFallBack);

			yield return new WaitForSeconds (0.5f);
			GetComponent<AudioSource>().PlayOneShot(s_SlotFallBack);
			cloningMachineSecondStep.GetComponent<UITweener>().PlayReverse ();
			yield return new WaitForSeconds (0.5f);
			lblStepTwoCounter.GetComponent<UILabel> ().text = "0";



			// Teardown: slots get their colliders back, question sets are parked at y = 800,
			// number sprites shrink, grid slots move to a random x below the screen, and clones go
			// back to y = 1400, ready for nextQuestion to lay them out again.
			foreach (GameObject item in questionSlotArr) 
			{
				item.GetComponent<P120SlotScript>().resetPos ();
				item.GetComponent<BoxCollider2D>().enabled = true;
			}

			foreach (GameObject item in questionSetArr) 
			{
				item.transform.localPosition = new Vector3(0,800,0);
			}

			foreach (GameObject item in allRelatedSpriteArr) 
			{

				UITweener tw = TweenScale.Begin (item, 0.15f, Vector3.zero);
				tw.method = UITweener.Method.BounceIn;
			}

			foreach (GameObject item in fliesSlotArr) 
			{
				item.transform.localPosition = new Vector3(UnityEngine.Random.Range(-1000f, 430f),-2000,0);
			}

			foreach (GameObject item in fliesArr) 
			{
				item.transform.localPosition = new Vector3(0,1400,0);
				item.GetComponentInChildren<P120_FlieScript> ().reset ();
			}



			yield return new WaitForSeconds (1f);

			UITweener tp2 = TweenPosition.Begin (this.panelSlots, 0.35f, Vector3.zero);
			tp2.method = UITweener.Method.BounceIn;

			// In accuracy mode the first wrong answer ends the run and sets the correct count to 0.
			if(isCorrect == false && bool_TutorialBool == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
			{
				userCorrectCount = 0;
				StartCoroutine(animEnd());
			}else{
				nextQuestion ();
			}



	
		}

		public void GETQuestion()
		{
			ServerRequest sr = new ServerRequest();
			sr.Callback_GET += ConvertedReturnGETJSON;
			// The difficulty comes from PlayerPrefs and falls back to the literal "NULL" when none
			// is stored. The JSON reply arrives in ConvertedReturnGETJSON.
			StartCoroutine(sr.wwwGETQuestion(planetID , PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
		}

		void ConvertedReturnGETJSON (string jsonStr)
		{

			print ("jsonStr : " + jsonStr);
			sQuestions = JsonConvert.DeserializeObject<JsonResponseP120>(jsonStr);

			// The server difficulty replaces the one read in Start and is saved back for this
			// planet.
			playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
			GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);
			

		
			if (GameSetting.isOnline ()) 
			{
				// Only the first top-score entry is used. An empty list leaves the high-score
				// label unchanged.
				if (sQuestions.data.planet_top_score.Count != 0) 
				{
					lblHighScore.GetComponent<UILabel> ().text = sQuestions.data.planet_top_score [0].score.ToString ();
					panelResultPage.GetComponent<ResultPageScript> ().setWorldScore (sQuestions.data.planet_top_score [0].score.ToString ());
				}
			} 
			else 
			{
				lblHighScore.GetComponent<UILabel> ().text = "Offline";
			}
			Panel_ToTutorialConfirm ();

		}





		IEnumerator animEnd()
		{
			// Clearing isGaming freezes timeBonus at its current value for the score calculation.
			this.isGaming = false;
			this.gameObject.GetComponent<AudioSource>().Stop();
			string diff = sQuestions.data.status.difficulty.ToString();

			yield return new WaitForSeconds (0.3f);



			Debug.Log ("game end and calculating score");
			GameResult gr = new GameResult();
			// currentQID is passed as the number of questions answered. When accuracy mode ends
			// the run early, that number is below numOfQuestions.
			gr = GameUtilZap.calculateGameResult(this.planetID, diff, this.userCorrectCount, this.currentQID, this.timeBonus, 60);
		
			print ("gr.userScore : " + gr.userScore);

			JsonResultP120 jr = new JsonResultP120();
			JSONP120Badges badges = new JSONP120Badges();

			badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
			badges.speed = gr.isAcquiredSpeedBadge.ToString();

			
			jr.score = gr.userScore.ToString();
			jr.status = gr.isPassed.ToString();
			jr.difficulty = sQuestions.data.status.difficulty.ToString();
			jr.badges = badges;
			jr.answers = userAnswerArr;
			
			string serializedResult = JsonConvert.SerializeObject(jr);
			
			ServerRequest sr = new ServerRequest();
			sr.Callback_POST += sr_PostCallBack;
			// The POST reply is only logged by sr_PostCallBack; the result page opens without
			// waiting for it.
			StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), serializedResult));
			
			panelResultPage.SetActive(true);
			panelGame.SetActive (false);
			panelGUI.SetActive(false);
		
			// The high-score text passed on is whatever the label shows, including "Offline".
			panelResultPage.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(), gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, this.rankNameArr, this.lblHighScore.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);

		}



		void sr_PostCallBack(string postResult)
		{
			Debug.Log("postResult : " + postResult);
		}

		public void Panel_ToTutorialConfirm()
		{
			panelLoading.SetActive (false);
			panel_TutorialConfirm.SetActive (true);
		}

		public void Panel_ToGame()
		{
			this.panelLoading.SetActive (false);
			panel_TutorialConfirm.SetActive (false);
			this.startGame ();
		}

		public void Panel_ToTutorial()
		{
			panel_TutorialConfirm.SetActive (false);
			// Tutorial mode runs the same game loop. nextQuestion sees index 0 and opens the first
			// step.
			bool_TutorialBool = true;
			this.startGame ();
		}


	public void Tutorial_NextStep()
	{
		Debug.Log ("Tutorial Step " + int_TutorialInt);

		foreach (GameObject item in list_TutorialSteps120) 
		{
			item.SetActive (false);
		}

		// Past the last step the tutorial switches off and the index resets to 0.
		if (int_TutorialInt < list_TutorialSteps120.Count) 
		{
			list_TutorialSteps120[int_TutorialInt].SetActive(true);
		}else{
			bool_TutorialBool = false;
		}
		
		if (bool_TutorialBool) 
		{
			int_TutorialInt++;
		}else{
			int_TutorialInt = 0;
		}
	}
}
