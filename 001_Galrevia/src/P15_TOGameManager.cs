/*
 * Runs one session of the clock-matching game. It fetches questions through ServerRequest and
 * deserializes them, then waits for a tutorial-or-game choice before SetQuestion shows the digits
 * of the target time and SpawnClock lays out one matching clock among decoys. A clock click
 * reaches SubmitAnswer, which goes through answerSequence to animSubmit or
 * Tutorial_QuestionSubmit; these record the answer, play feedback, and then call NextQuestion or
 * animEnd. Update counts down one timer for the whole session and starts animEnd when it runs out.
 * The coroutines share currentQID, numOfQuestions, correct and submittedAnswer, so their waits
 * decide which one ends the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

public class P15_TOGameManager : MonoBehaviour {
	public string planetID;
	public GameSetting.GameTypeID gameTypeID;

	private string playerCurrentDifficulty;

	public string gameTitle = "Time Out";
	public string GETQuestionUrl;
	public string POSTAnswerUrl;

	public GameObject panelResultPage;
	public GameObject panelTutorial;
	public GameObject panelGUI;
	public GameObject panelStory;
	public GameObject panelGame;
	public GameObject panelFeedback;
	public GameObject panelLoading;


	public GameObject lblQuestion;

	public GameObject feedbackCard;

	public GameObject btnSubmit;
	public GameObject lblUserScore;
	public GameObject lblWorldScore;

	private int numOfQuestions;
	public AudioClip s_Win;
	public AudioClip s_Lose;
	public AudioClip sfx;

	private int currentQID;
	private int userCorrectCount;
	private string playerDiff;
	/// <summary>
	/// Counts down in Update while the game runs and is passed to the result calculation in
	/// animEnd.
	/// </summary>
	private float timeBonus = 240;

	private JsonResponseP151 sQuestions;
	AnswerP151 userAnswerP151 = new AnswerP151();
	List<AnswerP151> userAnswerArr = new List<AnswerP151>();


	public Sprite[] storyCardSpriteArray;
	public List<GameObject> activeClocks;
	public GameObject[] questionObj;
	public GameObject clockList;
	public UI2DSprite battery;
	public GameObject spawnPoints02;
	public GameObject spawnPoints03;
	public GameObject spawnPoints04;
	GameObject spawnPoints;
	public GameObject feedback;
	public GameObject mainCam; 
	 
	public GameObject btnGotIt; 
	public GameObject selectedClock;
	public GameObject whitePanel;

	public float timerAmount = 5;
	public int clocksNum = 3;
	public GameObject[] bgStripes;
	public AudioSource sfxAudio;
	private Vector3 spawnPoint;
	private Vector3 centerPos;
	/// <summary>
	/// True for one second after a correct answer, while Update moves the selected clock toward
	/// centerPos.
	/// </summary>
	bool moveToCenter;
	Color startingColor;
 
	string strQuestion;
	public string strAnswer;
	string question;
	string postAnswer;
	/// <summary>
	/// Set only in Start, so the countdown spans the whole session rather than each question.
	/// </summary>
	float timer;
	float actualTime;
	UILabel hour01;
	UILabel hour02;
	UILabel minute01;
	UILabel minute02;
	UILabel am01;
	UILabel am02; 

	public int questionHour;
	public int questionMinute;

	public string[] rankNameArr = new string[5]{"Time01", "Time02", "Time03", "Time04", "Time05"};

	public GameObject timerAudioSourceObject;

	int userScore;
	bool correct;
	bool gameStart;
	/// <summary>
	/// Set once the timer runs out and animEnd starts, so Update does not end the game twice and
	/// animSubmit stops before its own end handling.
	/// </summary>
	bool submittedAnswer;
	public int minuteCase;
	public int difficulty;
	bool spawnStart;
	public bool startMoving;
	public bool rotateMove;
	public Sprite[] clockSprites;
	public string[] clockName;


	//Tutorial Variables
	public List<GameObject> list_TutorialStepsTT = new List<GameObject>();
	/// <summary>
	/// Index of the next tutorial step to show; Tutorial_NextStep advances it and resets it to 0
	/// when the tutorial ends.
	/// </summary>
	int int_TutorialInt;
	/// <summary>
	/// True while the tutorial runs. It pauses the timer and sends submissions to
	/// Tutorial_QuestionSubmit instead of animSubmit.
	/// </summary>
	bool bool_TutorialBool;
	string string_TutorialAnswer;
	public GameObject panel_TutorialConfirm;

	void Start ()
	{
		timer = timerAmount;
		playerCurrentDifficulty = GameSetting.GetPlanetDiff(planetID);
		print("playerDiff" + " : " + playerCurrentDifficulty);

		timerAudioSourceObject.SetActive(false);
		// Kept so NextQuestion can restore the stripes after the green or red feedback colours.
		startingColor = bgStripes[0].transform.GetComponent<UI2DSprite>().color;
		currentQID = 0;
		// The six labels are cached here because SetQuestion and SubmitAnswer write to them for
		// every question.
		hour01 = questionObj[0].gameObject.transform.GetComponent<UILabel> ();
		hour02 = questionObj[1].gameObject.transform.GetComponent<UILabel> ();
		minute01 = questionObj[2].gameObject.transform.GetComponent<UILabel> ();
		minute02 = questionObj[3].gameObject.transform.GetComponent<UILabel> ();
		am01 = questionObj[4].gameObject.transform.GetComponent<UILabel> ();
		am02 = questionObj[5].gameObject.transform.GetComponent<UILabel> ();
		clockList.transform.GetComponent<P15_TOClockManager> ().ShuffleClocks ();
		centerPos = new Vector3 (0,0,0);
		
		
		GETQuestion ();
  
	}

	IEnumerator FeedbackSequence(){
		

		// Restarts the "Camera" state from time 0 at 1.5x speed; animSubmit disables the animator
		// again after its waits.
		mainCam.GetComponent<Animator> ().enabled = true;
		mainCam.GetComponent<Animator>().speed = 1.5f;
		mainCam.GetComponent<Animator> ().Play ("Camera",-1,0);
		selectedClock.transform.GetComponent<P15_TOClockScript> ().ClockShrink ();
		yield return null;
	}
	
	//For First Time in Game
	public void OnClickStoryButton(){
		panelStory.SetActive (false);
		panelTutorial.SetActive (true);
		StartCoroutine(SpawnGotIt());
	}
	//For First Time in Game
	public void OnClickTutorialButton(){
		panelTutorial.SetActive(false);
		StartCoroutine(CountdownTutorialSpawn());
	}

	IEnumerator SpawnGotIt(){
		yield return new WaitForSeconds (0.5f);
		btnGotIt.SetActive (true);
	}

	IEnumerator CountdownTutorialSpawn(){
		yield return new WaitForSeconds (0.5f);
		spawnStart = true;
		SetQuestion ();
	}

	void SpawnClock(){
		UnityEngine.Debug.Log ("spawn clock");
		// The layout follows the current question's difficulty. For example, difficulty 4 gives
		// four clocks at the 30-minute mark on spawnPoints04. Any other value keeps the previous
		// layout.
		difficulty = sQuestions.data.questions [currentQID].difficulty;
		
		switch(difficulty){
		case 1:
			clocksNum = 2;
			minuteCase = 0;
			spawnPoints = spawnPoints02;
			break;
		case 2:
			clocksNum = 3;
			minuteCase = 30;
			spawnPoints = spawnPoints03;
			break;
		case 3:
			clocksNum = 3;
			minuteCase = 0;
			spawnPoints = spawnPoints03;
			break;
		case 4:
			clocksNum = 4;
			minuteCase = 30;
			spawnPoints = spawnPoints04;
			break;
		case 5:
			clocksNum = 4;
			minuteCase = 30;
			spawnPoints = spawnPoints04;
			break;
		default:
			break;
		}
		
		// The int overload returns 0 to clocksNum-1, so exactly one index in the loop gets the
		// question's time.
		float rnd = UnityEngine.Random.Range(0,clocksNum);
		for (int i = 0; i < clocksNum; i++) {
			
			float spawnAngle = 0;
			// Takes the first clocksNum entries of the freshly shuffled pool, so the pool and the
			// chosen spawn point parent each need at least clocksNum entries.
			GameObject questionClock = clockList.transform.GetComponent<P15_TOClockManager> ().clocksArr.ToArray () [i];
			questionClock.transform.localPosition = spawnPoints.transform.GetChild(i).localPosition;
			if(rnd == i){
				questionClock.transform.GetComponent<P15_TOClockScript>().hour = questionHour;
				questionClock.transform.GetComponent<P15_TOClockScript>().minute = questionMinute;
				questionClock.transform.GetComponent<P15_TOClockScript>().SetHands();
			}else{
				questionClock.transform.GetComponent<P15_TOClockScript>().SetTime();
			}
			// The int overload gives a whole-degree tilt from 0 to 360.
			spawnAngle = UnityEngine.Random.Range (0, 361);
			questionClock.transform.eulerAngles = new Vector3(0,0,spawnAngle);
			questionClock.SetActive(true);
			activeClocks.Add(questionClock);
		}
		gameStart = true;

	}

	void SetQuestion(){	

		print(sQuestions.data.questions [currentQID].question);
		
		string quest = sQuestions.data.questions [currentQID].question;

		questionHour = sQuestions.data.questions[currentQID].option_hour;
		questionMinute = sQuestions.data.questions [currentQID].option_minute;

		// Key compared against the clicked clock's key. Hour 3 with minute 0 gives "30", the same
		// text SetAnswer builds from that clock.
		strQuestion = questionHour.ToString ()+questionMinute.ToString ();


		// Pads a one-digit hour so the fixed positions below line up. A seven-character "9:30 AM"
		// becomes "09:30 AM", giving hour labels "0" and "9", minute labels "3" and "0", and "A"
		// and "M"; positions 2 and 5 are skipped.
		if (quest.Length < 8) {
			quest = "0" + quest; 	
			print(quest);
		}
		
		hour01.text = quest.Substring (0, 1);
		hour02.text = quest.Substring (1, 1);
		minute01.text = quest.Substring (3, 1);
		minute02.text = quest.Substring (4, 1);
		am01.text = quest.Substring (6, 1);
		am02.text = quest.Substring (7, 1);
		// Hides all clocks from the last question and reorders the pool before SpawnClock takes
		// clocks from its front.
		clockList.transform.GetComponent<P15_TOClockManager> ().ShuffleClocks ();
		if(spawnStart == true){
			SpawnClock();
		}

	}

	void TimerUpdate(){
		timer -= Time.deltaTime;
		// Battery fill is the fraction of time left, e.g. 2.5 of 5 seconds gives 0.5.
		battery.fillAmount = timer/timerAmount;
		if(timerAudioSourceObject.activeSelf == false){
			timerAudioSourceObject.SetActive(true);
		}
	}

	void ClockHandsMove(){
		if(startMoving == true){
			// Walks the first clocksNum entries of activeClocks, so the list must hold at least
			// that many.
			for (int i = 0; i < clocksNum; i++) {
				activeClocks[i].transform.GetComponent<P15_TOClockScript>().MoveTime();
			}
		}
		if(rotateMove == true){
			for (int i = 0; i < clocksNum; i++) {
				activeClocks[i].transform.GetComponent<P15_TOClockScript>().RotateClock();
			}
		}
	}


	void Update ()
	{
		if(gameStart == true && timer > 0){
			if (timeBonus > 0) {
				timeBonus -= Time.deltaTime;
			}

			if(moveToCenter == true){
				// Moves at one world unit per second toward the origin.
				selectedClock.transform.position = Vector3.MoveTowards(selectedClock.transform.position,centerPos,Time.deltaTime);
			}
			if(bool_TutorialBool == false){
				TimerUpdate();
			}
			ClockHandsMove ();

		}else if (timer <= 0 && submittedAnswer == false){
			// Makes sure the result calculation gets at least one question even if none was
			// answered.
			if(numOfQuestions == 0){
				numOfQuestions = 1;
			}
			
			StartCoroutine(animEnd());
			submittedAnswer = true;
		}
	}

	public void SubmitAnswer(string in_hour, string in_minute){
		foreach (GameObject g in list_TutorialStepsTT){
			g.SetActive(false);	
		}
		print ("Answer submitted : " + strAnswer);
		// Compares the "hour+minute" keys rather than the numbers.
		if(strAnswer == strQuestion){
			correct = true;
			print("Correct");
		}else{
			print ("False");
			correct = false;
		}

		// Pads a zero minute for the posted answer, so hour 3 with minute "0" posts "3:00" and
		// minute "30" posts "3:30".
		if(in_minute == "0"){
			in_minute = "00";
		}
		postAnswer = in_hour + ":" + in_minute;
		print ("Answer for post : " + postAnswer);
		hour01.text = "-";
		hour02.text = "-";
		minute01.text = "-";
		minute02.text = "-";
		am01.text = "-";
		am02.text = "-";

		StartCoroutine (answerSequence ());

		
		
	}

	IEnumerator answerSequence(){
		if(correct == true){
			
			// SetAnswer has already removed the selected clock from activeClocks, so only the
			// other clocks fade here while the chosen one scales and drifts to centre for one
			// second.
			moveToCenter = true;
			foreach(GameObject clock in activeClocks){
				clock.transform.GetComponent<CircleCollider2D>().enabled = false;
				clock.transform.GetComponent<P15_TOClockScript> ().ClockFade ();
			}
			selectedClock.transform.GetComponent<P15_TOClockScript> ().ClockCorrect ();
			yield return new WaitForSeconds(1);
			moveToCenter = false;
		}else{
			foreach(GameObject clock in activeClocks){
				clock.transform.GetComponent<CircleCollider2D>().enabled = false;
				clock.transform.GetComponent<P15_TOClockScript> ().ClockFade ();
			}
			// On a wrong answer the chosen clock fades along with the rest.
			selectedClock.transform.GetComponent<P15_TOClockScript> ().ClockFade ();
		}
		if(bool_TutorialBool == false){
			StartCoroutine(animSubmit ());
		}else{
			StartCoroutine(Tutorial_QuestionSubmit());
		}
	}

	public void submitAnswer(){
		StartCoroutine(animSubmit());
	}

	IEnumerator NextQuestion(){
		panelFeedback.GetComponent<P11_PanelFeedbackScript> ().setDisable ();
		foreach(GameObject stripes in bgStripes){
			stripes.transform.GetComponent<UI2DSprite>().color = startingColor;
			stripes.transform.GetComponent<UI2DSprite>().alpha = 1;
		}
		// Question indices below 10 go straight on. At exactly 10 the index wraps to 0 and reuses
		// the fetched questions, and anything above 10 ends the game.
		if(currentQID < 10){
			// Cleared before SetQuestion so SpawnClock fills the list with only the new clocks.
			activeClocks.Clear();
			spawnStart = true;
			SetQuestion ();
			yield return new WaitForSeconds (0.1f);
		}else if (currentQID == 10){
			currentQID = 0;
			activeClocks.Clear();
			spawnStart = true;
			SetQuestion ();
			yield return new WaitForSeconds (0.1f);
		}else{
			StartCoroutine(animEnd());
		}
	}

	IEnumerator animSubmit ()
	{
		yield return new WaitForSeconds(0.1f);
		numOfQuestions += 1;
		sfxAudio.PlayOneShot(sfx);
		userAnswerP151 = new AnswerP151();
		
		// Records the answered question's id before currentQID is advanced below.
		userAnswerP151.question_id = sQuestions.data.questions [currentQID].id.ToString ();
		userAnswerP151.answer = postAnswer;

		if (correct == true) {
			print ("Correct !");
			userCorrectCount += 1;
			userAnswerP151.correct = "1";
			GetComponent<AudioSource>().PlayOneShot(s_Win);
			foreach(GameObject stripes in bgStripes){
				stripes.transform.GetComponent<UI2DSprite>().color = Color.green;
				stripes.transform.GetComponent<UI2DSprite>().alpha = 1;
			}
			panelFeedback.GetComponent<P11_PanelFeedbackScript> ().setCorrect ();
		} else {
			print ("Wrong!");
			userAnswerP151.correct = "0";
			GetComponent<AudioSource>().PlayOneShot(s_Lose);
			foreach(GameObject stripes in bgStripes){
				stripes.transform.GetComponent<UI2DSprite>().color = Color.red;
				stripes.transform.GetComponent<UI2DSprite>().alpha = 1;
			}
			panelFeedback.GetComponent<P11_PanelFeedbackScript> ().setWrong ();
		}

		// Each correct answer is worth 1000 on the label, so 3 correct shows "3000".
		lblUserScore.GetComponent<UILabel>().text = (userCorrectCount*1000).ToString();

		userAnswerArr.Add(userAnswerP151);
		if(correct == true){
			feedback.SetActive(true);
			sfxAudio.PlayOneShot(sfx);
			StartCoroutine(FeedbackSequence());
			yield return new WaitForSeconds (1);
			whitePanel.GetComponent<TweenColor>().PlayForward();
			
		}
		yield return new WaitForSeconds (1.5f);

		mainCam.GetComponent<Animator> ().enabled = false;
		feedback.gameObject.SetActive(false);
		// Tweens the camera back to size 5 from whatever size the camera animation left.
		mainCam.GetComponent<TweenOrthoSize>().from = mainCam.GetComponent<Camera> ().orthographicSize;
		mainCam.GetComponent<TweenOrthoSize>().to = 5;
		mainCam.GetComponent<TweenOrthoSize>().ResetToBeginning();
		mainCam.GetComponent<TweenOrthoSize>().enabled = true;
		mainCam.GetComponent<TweenOrthoSize>().PlayForward();
		// Advances to the next question only after the answer record above has been added.
		currentQID += 1;
		yield return new WaitForSeconds (1);
		if(correct == true){
			whitePanel.GetComponent<TweenColor>().PlayReverse();
			yield return new WaitForSeconds (0.5f);
		}
		mainCam.GetComponent<TweenOrthoSize>().enabled = false;
		// The timer ran out while this sequence waited, so animEnd already owns the game end.
		if (submittedAnswer == true)
			yield break;
		panelGame.SetActive(true);
		feedback.SetActive(false);
		// In accuracy mode one wrong answer ends the game and sets the correct count to
		// zero.
		if (correct == false && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
			userCorrectCount = 0;
			StartCoroutine (animEnd ());
		} else {
			// Normal play ends after ten answered questions.
			if (numOfQuestions < 10) {
				StartCoroutine(NextQuestion ());
			} else {
				StartCoroutine (animEnd ());
			}
		}
	}
	public void GETQuestion()
	{
		// The callback is attached before the request starts, so the response reaches
		// ConvertedReturnGETJSON. The difficulty comes from PlayerPrefs, with "NULL" when none is
		// stored.
		ServerRequest sr = new ServerRequest ();
		sr.Callback_GET += ConvertedReturnGETJSON;
		StartCoroutine (sr.wwwGETQuestion (planetID, PlayerPrefs.GetString ("playerSelectedDiff", "NULL")));
	}
	void ConvertedReturnGETJSON (string jsonStr)
	{
		print ("jsonStr : " + jsonStr);
		sQuestions = JsonConvert.DeserializeObject <JsonResponseP151> (jsonStr); 
		// Stores the server's difficulty for this planet, replacing the value read in Start.
		playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
		GameSetting.SetPlanetDiff(planetID,playerCurrentDifficulty);
		if(GameSetting.isOnline()){
			// Only the first top-score entry is shown, and only when the list is not empty.
			if(sQuestions.data.planet_top_score.Count != 0){
				lblWorldScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
				panelResultPage.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
			}
		}else{
			lblWorldScore.GetComponent<UILabel>().text = "Offline";
		}
		
		panelLoading.SetActive (false);
		// The game waits here until Panel_ToTutorial or Panel_ToGame is clicked.
		panel_TutorialConfirm.SetActive(true);

	}



	IEnumerator animEnd(){
		// Clearing gameStart stops the timer and clock motion in Update.
		gameStart = false;

		gameObject.GetComponent<AudioSource>().Stop();
		timerAudioSourceObject.SetActive(false);
		string diff = sQuestions.data.status.difficulty.ToString ();
		yield return new WaitForSeconds(0.3f);
		UnityEngine.Debug.Log ("game end and calculating score");
		GameResult gr = new GameResult ();
		// Score, accuracy, badges, rank and pass state all come from this one call, using the
		// correct count, the questions answered and the remaining timeBonus.
		gr = GameUtilZap.calculateGameResult (sQuestions.data.planet.id.ToString (), diff, userCorrectCount, numOfQuestions, timeBonus, 60);
		print("gr.userScore : " + gr.userScore);
		JsonResultP151 jr = new JsonResultP151 ();
		JSONP151Badges badges = new JSONP151Badges ();
		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString ();
		badges.speed = gr.isAcquiredSpeedBadge.ToString ();
		jr.score = gr.userScore.ToString ();
		jr.status = gr.isPassed.ToString ();
		jr.difficulty = sQuestions.data.status.difficulty.ToString ();
		jr.badges = badges;
		jr.answers = userAnswerArr;

		// The whole session is posted in one request, including every answer record collected in
		// animSubmit.
		string serializedResult = JsonConvert.SerializeObject (jr);
			
		ServerRequest sr = new ServerRequest ();
		sr.Callback_POST += sr_PostCallBack;
		StartCoroutine(sr.wwwPOSTGameResult (sQuestions.data.planet.id.ToString (), serializedResult));
		
		panelResultPage.SetActive (true);
		panelGame.SetActive (false);
		panelGUI.SetActive (false);

		panelResultPage.GetComponent<ResultPageScript> ().setScore (sQuestions.data.planet.id.ToString (), gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, rankNameArr,lblWorldScore.GetComponent<UILabel>().text,sQuestions.data.coin_rewards);
		
	}

	void sr_PostCallBack(string postResult){
		print ("postResult : " + postResult);
	}

	public void Panel_ToTutorial(){
		panel_TutorialConfirm.SetActive(false);
		bool_TutorialBool = true;
		// The first question is spawned together with tutorial step 0.
		spawnStart = true;
		SetQuestion ();
		Tutorial_NextStep ();
	}

	public void Panel_ToGame(){
		panel_TutorialConfirm.SetActive(false);
		bool_TutorialBool = false;
		spawnStart = true;
		SetQuestion ();
	}
	
	IEnumerator Tutorial_QuestionSubmit(){
		yield return new WaitForSeconds(0.1f);
		
		
		
		if (correct == true) {
			UnityEngine.Debug.Log ("Tutorial Correct !");
			GetComponent<AudioSource>().PlayOneShot(s_Win);
			foreach(GameObject stripes in bgStripes){
				stripes.transform.GetComponent<UI2DSprite>().color = Color.green;
				stripes.transform.GetComponent<UI2DSprite>().alpha = 1;
			}
			panelFeedback.GetComponent<P11_PanelFeedbackScript> ().setCorrect ();
		} else {
			UnityEngine.Debug.Log ("Tutorial Wrong!");
			GetComponent<AudioSource>().PlayOneShot(s_Lose);
			
			// With int_TutorialInt at 1, a wrong answer shows step 1 again and leaves the index at
			// 1. A correct answer raises it to 2 below, shows step 2 and leaves it at 3.
			Tutorial_NextStep();

			int_TutorialInt--;


			foreach(GameObject stripes in bgStripes){
				stripes.transform.GetComponent<UI2DSprite>().color = Color.red;
				stripes.transform.GetComponent<UI2DSprite>().alpha = 1;
			}
			panelFeedback.GetComponent<P11_PanelFeedbackScript> ().setWrong ();
		}
		
		if(correct == true){
			feedback.SetActive(true);
			sfxAudio.PlayOneShot(sfx);
			StartCoroutine(FeedbackSequence());
			yield return new WaitForSeconds (1);
			whitePanel.GetComponent<TweenColor>().PlayForward();
			
		}
		yield return new WaitForSeconds (1.5f);
		
		feedback.gameObject.SetActive(false);
		mainCam.GetComponent<Animator> ().enabled = false;
		mainCam.GetComponent<TweenOrthoSize>().from = mainCam.GetComponent<Camera> ().orthographicSize;
		mainCam.GetComponent<TweenOrthoSize>().to = 5;
		mainCam.GetComponent<TweenOrthoSize>().ResetToBeginning();
		mainCam.GetComponent<TweenOrthoSize>().enabled = true;
		mainCam.GetComponent<TweenOrthoSize>().PlayForward();
		yield return new WaitForSeconds (1);
		if(correct == true){
			whitePanel.GetComponent<TweenColor>().PlayReverse();
			yield return new WaitForSeconds (0.5f);
			int_TutorialInt++;
			Tutorial_NextStep();
		}
		mainCam.GetComponent<TweenOrthoSize>().enabled = false;
		panelGame.SetActive (true);
		feedback.SetActive(false);
		
		// Tutorial answers do not advance currentQID or numOfQuestions, so the same question index
		// comes back.
		StartCoroutine(NextQuestion ());

	}
	
	public void Tutorial_NextStep(){
		Debug.Log("Tutorial Step "+int_TutorialInt );
		foreach (GameObject g in list_TutorialStepsTT){
			g.SetActive(false);	
		}
		// Running past the last step ends the tutorial, which restarts the timer and sends later
		// answers to animSubmit.
		if(int_TutorialInt < list_TutorialStepsTT.Count){
			list_TutorialStepsTT[int_TutorialInt].SetActive(true);	
		}else{
			bool_TutorialBool = false;
		}
		if(bool_TutorialBool == true){
			int_TutorialInt ++;
		}else{
			int_TutorialInt = 0;
		}
	}
}
