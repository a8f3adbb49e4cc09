/*
 * Runs a five-question addition game in which a character crosses a bridge of five step slots
 * showing "a + b = answer". On start it requests questions from the server. The response callback
 * stores each question's two operands in a per-level list, sets Level to 1 and shows the tutorial
 * choice. resetquestion lays out the current sum and four answer choices and starts a timed entry
 * sequence. Each frame, Update copies dropped choices into the slots, checks the answer, then
 * plays a timed fall or win sequence that calls resetquestion again. Once Level passes 5,
 * resetquestion posts the collected answers and shows the results panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class BridgeGameManager1 : MonoBehaviour {
	/// <summary>
	/// Count of correct non-tutorial answers. The win branch raises it, postResult passes it to the
	/// score calculation, and the end of Update turns it into the score label.
	/// </summary>
	public int NumOfCorrect;
	public GameObject BGMPlayer;
	public AudioSource SFXAudioSource;
	public UILabel TutorialText;
	public GameObject panelTutorialConfirm;
	public GameObject panelTutorial;
	public GameObject FinishAndContinuetext;
	public Sprite MathlingFall;
	public bool tutorial = false;
	/// <summary>
	/// Operand pairs for the tutorial, one list per difficulty 1 to 5. Index 0 and index 1 are read
	/// as the two addends, so each list needs at least two entries.
	/// </summary>
	public List<int> TutorialDiff1 = new List<int>();
	public List<int> TutorialDiff2 = new List<int>();
	public List<int> TutorialDiff3 = new List<int>();
	public List<int> TutorialDiff4 = new List<int>();
	public List<int> TutorialDiff5 = new List<int>();
	/// <summary>
	/// One operand pair per level 1 to 5. ConvertedReturnGETJSON writes indexes 0 and 1 by
	/// assignment, so each list must already hold two entries or List throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public List<int> questionlist1 = new List<int>();
	public List<int> questionlist2 = new List<int>();
	public List<int> questionlist3 = new List<int>();
	public List<int> questionlist4 = new List<int>();
	public List<int> questionlist5 = new List<int>();
	/// <summary>
	/// Both messages go through GameSetting.GetLocalizedString before they are shown in
	/// TutorialText.
	/// </summary>
	string CompleteTutorial = "Congratulations, you got the treasure! Let’s keep going.";
	string RetryTutorial = "Don’t give up, try again.";
	/// <summary>
	/// Step counter for the timed sound cues of the result sequences. Each value plays one cue and
	/// moves to the next, so a cue sounds once even though Update keeps passing its time on later
	/// frames. checkanswer handling and resetquestion set it back to 1.
	/// </summary>
	int play = 1;
	/// <summary>
	/// The same kind of counter for the entry sequence. It runs from 1 to 9, and resetquestion sets
	/// it back to 1.
	/// </summary>
	int rocketplay = 1;

	public GameObject panelFeedback, WinCard,WrongCard;

	/// <summary>
	/// difficulty comes from the first question's difficulty in the server response and chooses the
	/// tutorial list. Level is the 1-based current question; 1 to 5 are played, and 6 makes
	/// resetquestion post the result.
	/// </summary>
	public int difficulty = 0, Level = 0;

	int rand1, rand2, rand3, rand4;
	/// <summary>
	/// Seconds since the running sequence started. The entry sequence and the result sequences both
	/// add frame time to it while they are active. resetquestion and the end of the entry sequence
	/// set it to 0.
	/// </summary>
	public float time, fadetime;

	public bool AlphaFull;
	/// <summary>
	/// Lets the fall setup (sound, tweens, wrong card) run on only the first frame past the fall
	/// time. resetquestion sets it true again.
	/// </summary>
	bool setonce;
	[SerializeField]
    bool resetAnims;
	/// <summary>
	/// Makes the splash sound play once per fall; resetquestion clears it.
	/// </summary>
	bool watersplash;

	public UI2DSprite mathling;
	public Sprite Walk1;
	public Sprite Walk2;
	public Sprite mathlingWinSprite;
	public Sprite StandSprite;
	public List<Sprite> WalkSpritesheest = new List<Sprite>();
	public UI2DSprite TreasureChest;
	public Sprite TreasureClose;
	public Sprite TreasureOpen;
	public GameObject Diamond;

	public UILabel step1num, step2num, step3num, step4num, step5num;
	public UI2DSprite step1, step2, step3, step4, step5;

	public List<AudioClip> SFXClips = new List<AudioClip>();

	public bool enabledrag;
	/// <summary>
	/// Update copies dropped choices into the slots only when all five flags are false. After
	/// resetquestion, slots 1 to 4 are false and step5Empty is true, and this class never sets
	/// step5Empty false itself.
	/// </summary>
	public bool step1Empty, step2Empty, step3Empty, step4Empty, step5Empty;

	/// <summary>
	/// Selects the result sequence in Update: 0 idle, -1 win, and 3, 4 or 5 for the slot whose fall
	/// branch runs. checkans sets only 5 or -1, and resetquestion sets it back to 0.
	/// </summary>
	public int wrongstep;

	public UIButton resetbutton;
	public Animator StepPanelAnim;
	public Animator SubmitBlockLAnim, SubmitBlockRAnim;
	public Animator mathlingAnim;
	public Animator AnswerINAnim;

	public GameObject answerchoice1, answerchoice2, answerchoice3, answerchoice4;
	public BridgeDrag2 answer1, answer2, answer3, answer4;
	public UILabel ans1label, ans2label, ans3label, ans4label;
	private UI2DSprite sprite;
	/// <summary>
	/// Home positions of the four choices, captured in Start. Update moves dropped choices to (500,
	/// 500, 0), and resetquestion moves them back here.
	/// </summary>
	private Vector3 ans1defaultpos, ans2defaultpos, ans3defaultpos, ans4defaultpos;
	public UILabel userscore;
	public bool checkanswer;

	private int tempnum;
	public string[] rankNameArr = { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };

	public string planetID, gameTitle;
	private string GETQuestionUrl;
	private string POSTAnswerUrl;
    /// <summary>
    /// Parsed server response. checkans reads question ids from it and postResult reads coin
    /// rewards, so both need the GET callback to have run first.
    /// </summary>
    private JsonResponse_P197 sQuestions;
	public int int_QuestionInt;
	private bool bool_QuestionCorrect;
	/// <summary>
	/// Holds one entry per checked non-tutorial answer, in the order checked. postResult sends it
	/// as the answers array.
	/// </summary>
	private List<Answer_StandardAlgorithm> userAnswerArr = new List<Answer_StandardAlgorithm>();

	public GameObject panel_Loading, panel_GUI, panel_Game, panel_Pause, panel_Results;
	public GameObject panel_TutorialConfirm;
	public GameObject object_CardCorrect;
	public GameObject object_CardWrong;
	public GameObject label_UserScore, label_HighScore;
	public GameObject object_ProgressBar;
	public AudioClip audio_Correct;
	public AudioClip audio_Wrong;
	private int userCorrectCount;
	private string playerCurrentDifficulty;
	private float multiplier;
	private bool isAcquiredSpeedBadge, isAcquiredAccuracyBadge, isPassed;
	private int rank, userAccuracy, userScore;
	/// <summary>
	/// Update lowers this by frame time on every frame from scene start, during loading and the
	/// tutorial too, and nothing stops it at zero. postResult passes whatever value is left to the
	/// score calculation.
	/// </summary>
	private float timeBonus = 240f;//5*3*16

	/// <summary>
	/// Records the choices' home positions before anything moves them, resets the character and
	/// chest, and sends the question request. The rest of setup waits for ConvertedReturnGETJSON.
	/// </summary>
	void Start () {
		enabledrag = true;
		step3Empty = true;
		step5Empty = true;
		ans1defaultpos = answerchoice1.transform.position;
		ans2defaultpos = answerchoice2.transform.position;
		ans3defaultpos = answerchoice3.transform.position;
		ans4defaultpos = answerchoice4.transform.position;
		checkanswer = false;
		wrongstep = 0;
		setonce = true;
		mathling.transform.position = new Vector3 (0.009908454f, 4.479861f, 0.0f);
		mathling.sprite2D = StandSprite;
		TreasureChest.sprite2D = TreasureClose;
		Diamond.SetActive(false);
		GETQuestion();
	}

	/// <summary>
	/// Grades the number in slot 5 against the sum of the list's two operands and sets wrongstep to
	/// 5 (wrong) or -1 (right). That value starts the matching result sequence in Update.
	/// </summary>
	public void checkans(List<int> questionlist){
		Answer_StandardAlgorithm answer = new Answer_StandardAlgorithm();
		// Levels 1 to 5 map to question indexes 0 to 4. Any other Level leaves question_id null;
		// in tutorial mode it is taken from whatever Level currently holds.
		if (Level == 1) {
			answer.question_id = sQuestions.data.questions[0].id;
		} else if (Level == 2) {
			answer.question_id = sQuestions.data.questions[1].id;
		} else if (Level == 3) {
			answer.question_id = sQuestions.data.questions[2].id;
		} else if (Level == 4) {
			answer.question_id = sQuestions.data.questions[3].id;
		} else if (Level == 5) {
			answer.question_id = sQuestions.data.questions[4].id;
		} 

		// int.Parse throws FormatException when slot 5 holds no integer, for example when it is
		// empty.
		int tmp = int.Parse(step5num.text);
		answer.answer = tmp.ToString();
		// Example: operands 3 and 4 with 7 in slot 5 gives wrongstep -1 and correct "1". A 6 gives
		// wrongstep 5 and correct "0".
		if(tmp!=questionlist[0]+questionlist[1]){
			wrongstep = 5;
			answer.correct = "0";

			// Tutorial answers are never recorded, so they are not posted or scored.
			if (!tutorial)
				userAnswerArr.Add(answer);
		}
		else{
			wrongstep = -1;
			answer.correct = "1";
			if (!tutorial)
				userAnswerArr.Add(answer);
		}
	}

	/// <summary>
	/// Fills slots 1 to 4 with "a", "+", "b", "=" and puts the sum on one random choice label. The
	/// other three labels get distinct nearby wrong values.
	/// </summary>
	public void setnum(List<int> questionlist){
		tempnum = questionlist [0] + questionlist [1];
		step1num.text = questionlist [0].ToString();
		step2num.text = "+";
		step3num.text = questionlist [1].ToString();
		step4num.text = "=";
		// The integer overload of Random.Range excludes its maximum, so rand1 is 1 to 4 and picks
		// which label gets the correct sum.
		rand1 = Random.Range (1, 5);
		if (rand1 == 1) {
			ans1label.text = tempnum.ToString ();

		} else if (rand1 == 2) {
			ans2label.text = tempnum.ToString ();
		} else if (rand1 == 3) {
			ans3label.text = tempnum.ToString ();
		} else if (rand1 == 4) {
			ans4label.text = tempnum.ToString ();
		}
		// Each wrong label rolls an integer from sum-5 to sum+4 and rolls again while it matches
		// any other label. Each label is checked against the correct one and against every label
		// already rolled, so all four end up different. Example: 3 + 4 gives 7 on the chosen label
		// and three different values from 2 to 11, none of them 7.
		if (rand1 != 1) {
			do {
				ans1label.text = Random.Range (tempnum - 5, tempnum + 5) .ToString ();
			} while(ans1label.text==ans2label.text||ans1label.text==ans3label.text||ans1label.text==ans4label.text);
		}
		if (rand1 != 2) {
			do {
				ans2label.text = Random.Range (tempnum - 5, tempnum + 5) .ToString ();
			} while(ans2label.text==ans1label.text||ans2label.text==ans3label.text||ans2label.text==ans4label.text);
		}
		if (rand1 != 3) {
			do {
				ans3label.text = Random.Range (tempnum - 5, tempnum + 5) .ToString ();
			} while(ans3label.text==ans1label.text||ans3label.text==ans2label.text||ans3label.text==ans4label.text);
		}
		if (rand1 != 4) {
			do {
				ans4label.text = Random.Range (tempnum - 5, tempnum + 5) .ToString ();
			} while(ans4label.text==ans1label.text||ans4label.text==ans2label.text||ans4label.text==ans3label.text);
		}
	}
	
	/// <summary>
	/// Lowers the slot's alpha by this frame's time on each call. Called every frame, it fades a
	/// fully opaque slot in about one second.
	/// </summary>
	public void stepFadeOut(UI2DSprite step){
		if (step.color.a != 0f) {
			step.color = new Vector4 (step.color.r, step.color.g, step.color.b, step.color.a - Time.deltaTime);
		}
	}
	
	/// <summary>
	/// Sets only the flag; Update grades the answer on its next frame.
	/// </summary>
	public void submitanswer(){
		Debug.Log ("check");
		checkanswer = true;
	}
	
	/// <summary>
	/// Picks a walk frame from time in 0.2 s steps through eight sprites, twice over up to 3.2 s.
	/// Every later test overwrites the sprite, so the frame for the highest threshold passed wins.
	/// Example: time 1.5 gives WalkSpritesheest[6]. At 0.2 s or less the sprite is left as it is.
	/// </summary>
	public void walkToMidAnim(){
		mathling.width = 96;
		if(time>0.2f){
			mathling.sprite2D = WalkSpritesheest[0];
		}
		if(time>0.4f){
			mathling.sprite2D = WalkSpritesheest[1];
		}
		if(time>0.6f){
			mathling.sprite2D = WalkSpritesheest[2];
		}
		if(time>0.8f){
			mathling.sprite2D = WalkSpritesheest[3];
		}
		if(time>1.0f){
			mathling.sprite2D = WalkSpritesheest[4];
		}
		if(time>1.2f){
			mathling.sprite2D = WalkSpritesheest[5];
		}
		if(time>1.4f){
			mathling.sprite2D = WalkSpritesheest[6];
		}
		if(time>1.6f){
			mathling.sprite2D = WalkSpritesheest[7];
		}
		if(time>1.8f){
			mathling.sprite2D = WalkSpritesheest[0];
		}
		if(time>2.0f){
			mathling.sprite2D = WalkSpritesheest[1];
		}
		if(time>2.2f){
			mathling.sprite2D = WalkSpritesheest[2];
		}
		if(time>2.4f){
			mathling.sprite2D = WalkSpritesheest[3];
		}
		if(time>2.6f){
			mathling.sprite2D = WalkSpritesheest[4];
		}
		if(time>2.8f){
			mathling.sprite2D = WalkSpritesheest[5];
		}
		if(time>3.0f){
			mathling.sprite2D = WalkSpritesheest[6];
		}
		if(time>3.2f){
			mathling.sprite2D = WalkSpritesheest[7];
		}
	}
	
	/// <summary>
	/// Puts the scene back for the question given by Level, or by difficulty in tutorial mode. It
	/// clears the counters and flags that Update's sequences read and restarts the entry sequence.
	/// The result branches call it at their end; it is also called when the tutorial is chosen or
	/// declined.
	/// </summary>
	public void resetquestion(){
		watersplash = false;
		rocketplay = 1;
		play = 1;
		StepPanelAnim.gameObject.SetActive (false);
		// Restores full opacity on all five slots, which undoes stepFadeOut on the slot of a
		// previous fall.
		step1.color = new Vector4 (1f, 1f, 1f, 1f);
		step2.color = new Vector4 (1f, 1f, 1f, 1f);
		step3.color = new Vector4 (1f, 1f, 1f, 1f);
		step4.color = new Vector4 (1f, 1f, 1f, 1f);
		step5.color = new Vector4 (1f, 1f, 1f, 1f);
		StepPanelAnim.gameObject.SetActive (true);
		StepPanelAnim.enabled = true;
		mathlingAnim.Play ("MathlingEnterScene");
        // Level becomes 6 after the fifth question advances. The reset still runs after posting,
        // but no question is laid out because no Level branch below matches 6.
        if(Level > 5)
        {
            postResult();
			SFXAudioSource.mute = true;
			BGMPlayer.SetActive(false);
        }
		AnswerINAnim.enabled = true;
		AnswerINAnim.Play ("New State");
		// Setting resetAnims with time at 0 starts the entry sequence at its beginning on the next
		// Update.
		resetAnims = true;
		time = 0;
		wrongstep = 0;
		setonce = true;
		time = 0;

		// Brings back choices that Update moved out of view when they were dropped.
		answerchoice1.transform.position = ans1defaultpos;
		answerchoice2.transform.position = ans2defaultpos;
		answerchoice3.transform.position = ans3defaultpos;
		answerchoice4.transform.position = ans4defaultpos;


		step1Empty = true;
		step1num.text = string.Empty;
		step2Empty = true;
		step2num.text = string.Empty;
		step3Empty = true;
		step3num.text = string.Empty;
		step4Empty = true;
		step4num.text = string.Empty;
		step5Empty = true;
		step5num.text = string.Empty;
		
		mathlingAnim.enabled = true;
		// A local position is set here, but the world position set further down overwrites it, so
		// the character ends at that world position.
		mathling.transform.localPosition = new Vector3 (-802f, -92.0f, 0.0f);
		mathling.transform.localRotation = Quaternion.Euler (0, 0, 0);
		// step 0 matches none of Update's slot branches, so no choice is copied until a new step
		// is set on it.
		answer1.step = 0;
		answer2.step = 0;
		answer3.step = 0;
		answer4.step = 0;
		answer1.childlabel.text = null;
		answer2.childlabel.text = null;
		answer3.childlabel.text = null;
		answer4.childlabel.text = null;
		mathling.sprite2D = StandSprite;
		mathling.transform.position = new Vector3 (0.009908454f, 4.479861f, 0.0f);
		mathling.sprite2D = StandSprite;
		TreasureChest.sprite2D = TreasureClose;
		TreasureChest.width = 118;
		TreasureChest.transform.localPosition = new Vector3 (397f, -71f, 0.0f);
		Diamond.SetActive(false);
		// Tutorial mode lays out the list for the current difficulty. If difficulty is outside 1
		// to 5, no question appears and every slot flag stays true.
		if (tutorial) {
			step1Empty = true;
			step1num.text = null;
			step2Empty = true;
			step2num.text = null;
			step3Empty = true;
			step3num.text = null;
			step4Empty = true;
			step4num.text = null;
			step5Empty = true;
			step5num.text = null;
			if(difficulty == 1)
			{
				setnum(TutorialDiff1);
				step1Empty = false;
				step2Empty = false;
				step3Empty = false;
				step4Empty = false;

			}
			if(difficulty == 2)
			{
				
				setnum(TutorialDiff2);
                step1Empty = false;
                step2Empty = false;
                step4Empty = false;
				step3Empty = false;
			}
			if(difficulty == 3)
			{
				
				setnum(TutorialDiff3);
                step1Empty = false;
                step2Empty = false;
                step4Empty = false;
				step3Empty = false;
			}
			if(difficulty == 4)
			{
				
				setnum(TutorialDiff4);
                step1Empty = false;
                step2Empty = false;
                step4Empty = false;
				step3Empty = false;
			}
			if(difficulty == 5)
			{
				
				setnum(TutorialDiff5);
                step1Empty = false;
                step2Empty = false;
                step4Empty = false;
				step3Empty = false;
			}
		}
		// Normal play lays out the pair for Level. Slots 1 to 4 are marked filled because setnum
		// writes them, and slot 5 stays open for the player's answer.
		if (!tutorial) {
			step1Empty = false;
			step2Empty = false;
			step3Empty = false;
			step4Empty = false;
			if(Level == 1)
				setnum(questionlist1);
			if(Level == 2)
				setnum(questionlist2);
			if(Level == 3)
				setnum(questionlist3);
			if(Level == 4)
				setnum(questionlist4);
			if(Level == 5)
				setnum(questionlist5);
		}
		
	}

	/// <summary>
	/// Keeps the Level set by the GET callback. checkans therefore still reads a question id while
	/// tutorial answers go unrecorded.
	/// </summary>
	public void tutorialconfirm(){
		this.tutorial = true;
		resetquestion();
		this.panelTutorialConfirm.SetActive(false);
		this.panelTutorial.SetActive(true);
	}
	/// <summary>
	/// Skips the tutorial and starts normal play at question 1.
	/// </summary>
	public void tutorialdeny(){
		this.tutorial = false;
		this.Level = 1;
		resetquestion();
		this.panelTutorialConfirm.SetActive(false);

	}

	/// <summary>
	/// Subscribes the callback before the coroutine starts so the response is handled. It sends
	/// planetID and the stored difficulty preference, defaulting to "NULL".
	/// </summary>
	public void GETQuestion()
	{
            ServerRequest sr = new ServerRequest();
            // Subscribe to the Callback_GET event.
            sr.Callback_GET += ConvertedReturnGETJSON;
            StartCoroutine(sr.wwwGETQuestion(this.planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
	}

    /// <summary>
    /// Handles the question response and starts the game flow. It fills the level lists from the
    /// first five questions and shows the tutorial choice.
    /// </summary>
    private void ConvertedReturnGETJSON(string jsonStr)
    {
		print("jsonStr : " + jsonStr);

        sQuestions = JsonConvert.DeserializeObject<JsonResponse_P197>(jsonStr);
	
		playerCurrentDifficulty = sQuestions.data.status.difficulty;
 		// Stores the difficulty the server reports for this planet through GameSetting.
 		GameSetting.SetPlanetDiff(this.planetID, playerCurrentDifficulty);

		
		// The high score is taken from the first entry of planet_top_score only when online and
		// the list is not empty. Offline, the label reads "Offline".
		if (GameSetting.isOnline ())
		{
			if (sQuestions.data.planet_top_score.Count != 0) 
			{
				label_HighScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score;
				panel_Results.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score);
			}
		} 
		else
		{
			label_HighScore.GetComponent<UILabel>().text = "Offline";
		}

        // The first question's difficulty string must parse as an integer, otherwise int.Parse
        // throws.
        difficulty = int.Parse(sQuestions.data.questions[0].difficulty);
		panel_Loading.SetActive (false);
		BGMPlayer.SetActive (true);

		// Needs at least five questions with integer question and question_modifier strings; fewer
		// questions throw ArgumentOutOfRangeException.
		questionlist1[0] = int.Parse(sQuestions.data.questions[0].question);
		questionlist1[1] = int.Parse(sQuestions.data.questions[0].question_modifier);

		questionlist2[0] = int.Parse(sQuestions.data.questions[1].question);
		questionlist2[1] = int.Parse(sQuestions.data.questions[1].question_modifier);

		questionlist3[0] = int.Parse(sQuestions.data.questions[2].question);
		questionlist3[1] = int.Parse(sQuestions.data.questions[2].question_modifier);

		questionlist4[0] = int.Parse(sQuestions.data.questions[3].question);
		questionlist4[1] = int.Parse(sQuestions.data.questions[3].question_modifier);

		questionlist5[0] = int.Parse(sQuestions.data.questions[4].question);
		questionlist5[1] = int.Parse(sQuestions.data.questions[4].question_modifier);

		// The game waits here until tutorialconfirm or tutorialdeny is called.
		Level = 1;
		panelTutorialConfirm.SetActive (true);

    }

	/// <summary>
	/// Loads cached question JSON for this planet and difficulty through GameSetting into
	/// sQuestions and marks both score labels "Offline". It does not fill the question lists.
	/// </summary>
	void useLocalData()
	{
		Debug.Log("Use LocalData");
		string localContent = GameSetting.GetLocalData(planetID, playerCurrentDifficulty);
		sQuestions = JsonConvert.DeserializeObject<JsonResponse_P197>(localContent);
		// A status other than "success" is only logged, and the method carries on.
		if(sQuestions.status != "success")
		{
			NGUIDebug.Log("Not able to get local Data " + planetID);
		}
		label_HighScore.GetComponent<UILabel>().text = "Offline";
		panel_Results.GetComponent<ResultPageScript>().setWorldScore("Offline");
	}

	/// <summary>
	/// Computes the final result, posts it with the recorded answers, and opens the results page.
	/// </summary>
	private void postResult()
	{
		BGMPlayer.SetActive (false);
		Debug.Log("game end and calculating score");

		GameResult gr = new GameResult();

		{
			// "206", the 5 and the 60 are passed through as given. NumOfCorrect and the remaining
			// timeBonus are this round's values.
			gr = GameUtilZap.calculateGameResult(206.ToString(), this.playerCurrentDifficulty, NumOfCorrect, 5, timeBonus, 60);
			print("gr.userScore : " + gr.userScore);

            JsonResult_StandardAlgorithm jr = new JsonResult_StandardAlgorithm();
            JSON_StandardAlgorithm_Badges badges = new JSON_StandardAlgorithm_Badges();
            // bool.ToString yields "True" or "False", so the badge flags and status are sent as
            // those strings.
            badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
            badges.speed = gr.isAcquiredSpeedBadge.ToString();

            jr.score = gr.userScore.ToString();
            jr.status = gr.isPassed.ToString();
            jr.difficulty = this.difficulty.ToString();
            jr.badges = badges;
            // The result holds the same list object, and it is serialized on the next line.
            jr.answers = userAnswerArr;

            string userAnswerJSONArr = JsonConvert.SerializeObject(jr);

            ServerRequest sr = new ServerRequest();
            sr.Callback_POST += sr_PostCallBack;
            // The POST runs as a coroutine. The results panel below opens at once without waiting
            // for the reply, and the reply is only printed.
            StartCoroutine(sr.wwwPOSTGameResult(planetID.ToString(), userAnswerJSONArr));

			panel_Results.SetActive (true);
			// set data in Result page object
			panel_Results.GetComponent<ResultPageScript>().setScore("206", gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, this.difficulty.ToString(), "Holobridge 2", rankNameArr, label_HighScore.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
		}

    }

    /// <summary>
    /// Only prints the server reply; nothing in this class reads it.
    /// </summary>
    private void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }

    /// <summary>
    /// Newtonsoft.Json maps the GET response onto these nested classes. Property names follow the
    /// JSON keys, and every value arrives as a string that the code parses where it needs a number.
    /// </summary>
    public class JsonResponse_P197
    {
        public string status { get; set; }
        public ResponseData_StandardAlgorithm data { get; set; }
    }
    public class ResponseData_StandardAlgorithm
    {
        public ResponsePlanet_StandardAlgorithm planet { get; set; }
        public ResponseStatus_StandardAlgorithm status { get; set; }
        public ResponseCoinReward coin_rewards { get; set; }
        public List<ResponsePlanetTopScore_StandardAlgorithm> planet_top_score { get; set; }
        public List<ResponseQuestions_StandardAlgorithm> questions { get; set; }
    }
    public class ResponsePlanet_StandardAlgorithm
    {
        public string id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string parameters { get; set; }
        public string question_count { get; set; }
        public ResponseBadges_StandardAlgorithm badges { get; set; }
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
    /// <summary>
    /// question and question_modifier are the two addends, read with int.Parse into questionlist
    /// index 0 and index 1.
    /// </summary>
    public class ResponseQuestions_StandardAlgorithm
    {
        public string id { get; set; }
        public string question { get; set; }
        public string question_modifier { get; set; }
        public string difficulty { get; set; }
    }

    /// <summary>
    /// Body of the result POST, serialized by postResult.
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
    /// <summary>
    /// One graded answer. correct is "1" or "0" as checkans sets it.
    /// </summary>
    public class Answer_StandardAlgorithm
    {
        public string question_id { get; set; }
        public string answer { get; set; }
        public string correct { get; set; }
    }


    /// <summary>
    /// Each frame, in order: the countdown, the entry sequence, copying dropped choices, grading,
    /// the result sequence for wrongstep, and the score label. The result sequences end by calling
    /// resetquestion, which sets wrongstep to 0 and stops them.
    /// </summary>
    void Update () {
		timeBonus -= Time.deltaTime;
		if (resetAnims) {
			time += Time.deltaTime;
			// Walks for the first second, then shows the standing sprite at width 140.
			if(time<=1f){
				walkToMidAnim();
			}
			else{
				mathling.width = 140;
				mathling.sprite2D = StandSprite;
			}
			// The clip is reassigned and the step panel animation replayed on every frame of the
			// entry sequence.
			SFXAudioSource.clip = SFXClips [1];
			StepPanelAnim.Play ("Bridge2QuestionIN");
			// Sound cues at 0.5, 1, 1.5, 2, 4.6, 4.9, 5.2 and 5.5 s, each fired once through
			// rocketplay.
			if (rocketplay == 1 && time >= 0.5f) {
				SFXAudioSource.Play();
				rocketplay = 2;
				Debug.Log ("1");
			}
			if (rocketplay == 2 && time >= 1f) {
				SFXAudioSource.Play();
				rocketplay = 3;
				Debug.Log ("2");
			}
			if (rocketplay == 3 && time >= 1.5f) {
				SFXAudioSource.Play();
				rocketplay = 4;
				Debug.Log ("3");
			}
			if (rocketplay == 4 && time >= 2f) {
				SFXAudioSource.Play();
				rocketplay = 5;
				Debug.Log ("4");
			}
			if (rocketplay == 5 && time >= 4.6f) {
				SFXAudioSource.Play();
				rocketplay = 6;
				Debug.Log ("5");
			}
			if (rocketplay == 6 && time >= 4.9f) {
				SFXAudioSource.Play();
				rocketplay = 7;
				Debug.Log ("6");
			}
			if (rocketplay == 7 && time >= 5.2f) {
				SFXAudioSource.Play();
				rocketplay = 8;
				Debug.Log ("7");
			}
			if (rocketplay == 8 && time >= 5.5f) {
				SFXAudioSource.Play();
				rocketplay = 9;
				Debug.Log ("8");
			}
			// From 4.2 s the answer choices' "AnswerIn" animation is played, until the sequence
			// ends.
			if (time >= 4.2f) {
				AnswerINAnim.Play("AnswerIn");
			}
			// At 6 s both animators are stopped and the entry sequence ends, with time back at 0.
			if (time >= 6) {
				AnswerINAnim.enabled = false;
				StepPanelAnim.enabled = false;
				resetAnims = false;
				time = 0;
			}
		}
		// Runs once when every slot flag is false. Each choice whose step is 1 to 5 writes its
		// text into that slot, makes the slot opaque and is moved out of view. If two choices name
		// the same slot, the later one's text stays.
		if (!step1Empty && !step2Empty && !step3Empty && !step4Empty && !step5Empty) {
			StepPanelAnim.enabled = false;
			if (answer1.step == 1) {
				step1num.text = answer1.childlabel.text;
				step1.color = new Vector4(1f,1f,1f,1f);
				answerchoice1.transform.position = new Vector3(500f,500f,0f);
			}
			else if (answer1.step == 2) {
				step2num.text = answer1.childlabel.text;
				step2.color = new Vector4(1f,1f,1f,1f);
				answerchoice1.transform.position = new Vector3(500f,500f,0f);
			}
			else if (answer1.step == 3) {
				step3num.text = answer1.childlabel.text;
				step3.color = new Vector4(1f,1f,1f,1f);
				answerchoice1.transform.position = new Vector3(500f,500f,0f);
			}
			else if (answer1.step == 4) {
				step4num.text = answer1.childlabel.text;
				step4.color = new Vector4(1f,1f,1f,1f);
				answerchoice1.transform.position = new Vector3(500f,500f,0f);
			}
			else if (answer1.step == 5) {
				step5num.text = answer1.childlabel.text;
				step5.color = new Vector4(1f,1f,1f,1f);
				answerchoice1.transform.position = new Vector3(500f,500f,0f);
			}
			if (answer2.step == 1) {
				step1num.text = answer2.childlabel.text;
				step1.color = new Vector4(1f,1f,1f,1f);
				answerchoice2.transform.position = new Vector3(500f,500f,0f);
			}
			else if (answer2.step == 2) {
				step2num.text = answer2.childlabel.text;
				step2.color = new Vector4(1f,1f,1f,1f);
				answerchoice2.transform.position = new Vector3(500f,500f,0f);
			}
			else if (answer2.step == 3) {
				step3num.text = answer2.childlabel.text;
				step3.color = new Vector4(1f,1f,1f,1f);
				answerchoice2.transform.position = new Vector3(500f,500f,0f);
			}
			else if (answer2.step == 4) {
				step4num.text = answer2.childlabel.text;
				step4.color = new Vector4(1f,1f,1f,1f);
				answerchoice2.transform.position = new Vector3(500f,500f,0f);
			}
			else if (answer2.step == 5) {
				step5num.text = answer2.childlabel.text;
				step5.color = new Vector4(1f,1f,1f,1f);
				answerchoice2.transform.position = new Vector3(500f,500f,0f);
			}
			if (answer3.step == 1) {
				step1num.text = answer3.childlabel.text;
				step1.color = new Vector4(1f,1f,1f,1f);
				answerchoice3.transform.position = new Vector3(500f,500f,0f);
			}
			else if (answer3.step == 2) {
				step2num.text = answer3.childlabel.text;
				step2.color = new Vector4(1f,1f,1f,1f);
				answerchoice3.transform.position = new Vector3(500f,500f,0f);
			}
			else if (answer3.step == 3) {
				step3num.text = answer3.childlabel.text;
				step3.color = new Vector4(1f,1f,1f,1f);
				answerchoice3.transform.position = new Vector3(500f,500f,0f);
			}
			else if (answer3.step == 4) {
				step4num.text = answer3.childlabel.text;
				step4.color = new Vector4(1f,1f,1f,1f);
				answerchoice3.transform.position = new Vector3(500f,500f,0f);
			}
			else if (answer3.step == 5) {
				step5num.text = answer3.childlabel.text;
				step5.color = new Vector4(1f,1f,1f,1f);
				answerchoice3.transform.position = new Vector3(500f,500f,0f);
			}
			if (answer4.step == 1) {
				step1num.text = answer4.childlabel.text;
				step1.color = new Vector4(1f,1f,1f,1f);
				answerchoice4.transform.position = new Vector3(500f,500f,0f);
			}
			else if (answer4.step == 2) {
				step2num.text = answer4.childlabel.text;
				step2.color = new Vector4(1f,1f,1f,1f);
				answerchoice4.transform.position = new Vector3(500f,500f,0f);
			}
			else if (answer4.step == 3) {
				step3num.text = answer4.childlabel.text;
				step3.color = new Vector4(1f,1f,1f,1f);
				answerchoice4.transform.position = new Vector3(500f,500f,0f);
			}
			else if (answer4.step == 4) {
				step4num.text = answer4.childlabel.text;
				step4.color = new Vector4(1f,1f,1f,1f);
				answerchoice4.transform.position = new Vector3(500f,500f,0f);
			}
			else if (answer4.step == 5) {
				step5num.text = answer4.childlabel.text;
				step5.color = new Vector4(1f,1f,1f,1f);
				answerchoice4.transform.position = new Vector3(500f,500f,0f);
			}
			// Grading is requested, and step1Empty is set true so this block does not run again on
			// the next frame.
			checkanswer = true;
			step1Empty = true;
		}
		
		// Grades against the tutorial list for difficulty, or against the list for Level. A Level
		// outside 1 to 5 leaves wrongstep unchanged.
		if (checkanswer) {
			if(tutorial)
			{
				
				if(difficulty == 1)
				{
					checkans(TutorialDiff1);
				}
				if(difficulty == 2)
				{
					checkans(TutorialDiff2);
				}
				if(difficulty == 3)
				{
					checkans(TutorialDiff3);
				}
				if(difficulty == 4)
				{
					checkans(TutorialDiff4);
				}
				if(difficulty == 5)
				{
					checkans(TutorialDiff5);
				}
			}
			
			else{
				if(Level == 1)
				{
					checkans(questionlist1);
				}
				else if(Level == 2)
				{
					checkans(questionlist2);
				}
				else if(Level == 3)
				{
					checkans(questionlist3);
				}
				else if(Level == 4)
				{
					checkans(questionlist4);
				}
				else if(Level == 5)
				{
					checkans(questionlist5);
				}
			}
			// play restarts at 1 so the result sequence's sound cues start from the first.
			checkanswer = false;
			play = 1;

			mathlingAnim.Play ("MathlingCrossTakeTreasure");
		}
		// Slot 5 fall: four thumps at 0, 0.4, 0.8 and 1.2 s, a fall at about 1.4 s, a splash at
		// 2.4 s, and a reset at 4 s.
		if (wrongstep == 5) {
			Debug.Log ("Wrong5");
			time += Time.deltaTime;
			
			if(tutorial == false)
			{

				//thumpsound
				
				if(play==1 && time>= 0f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 2;
				}
				if(play==2 && time>= 0.4f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 3;
				}
				if(play==3 && time>= 0.8f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 4;
				}
				if(play==4 && time>= 1.2f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 5;
				}
				
				
				// The character keeps walking by time until the fall sprite replaces the walk
				// frame.
				walkToMidAnim ();
				// From 1.417 s the fall sprite is shown and slot 5 fades every frame. The setup
				// inside setonce runs only on the first such frame.
				if (time >= 1.417f) {
					mathling.sprite2D = MathlingFall;
					stepFadeOut(step5);
					if (setonce) {
						SFXAudioSource.clip = SFXClips[0];
						SFXAudioSource.Play();
						mathlingAnim.Play("New State");
						mathlingAnim.enabled = false;
						mathling.sprite2D =MathlingFall;
						mathling.gameObject.transform.localPosition = new Vector3 (226.0f, -92.0f, 0.0f);
						// Stops the animator, then tips the character 55 degrees and moves it down
						// to y -1050 over one second.
						TweenRotation.Begin(mathling.gameObject,1f,Quaternion.Euler(0, 0, 55));
						TweenPosition.Begin(mathling.gameObject,1f,new Vector3(226.0f, -1050.0f, 0.0f));
						setonce = false;
						panelFeedback.SetActive (true);
						WrongCard.SetActive (true);
					}
				}
				// watersplash makes the splash sound play once, at 2.4 s.
				if(time >= 2.4f && !watersplash)
				{
					SFXAudioSource.clip = SFXClips[2];
					SFXAudioSource.Play();
					watersplash = true;
				}
				// At 4 s the game moves on to the next question, and the answer already recorded
				// as wrong stays in the list.
				if (time >= 4) {
					Level ++;
					resetquestion ();
					WrongCard.SetActive (false);
					
					panelFeedback.SetActive (false);
					// The bar is updated after the reset, with the just-answered question's
					// zero-based index. Example: failing question 1 makes Level 2 and updates
					// index 0. When Level becomes 6, resetquestion has already posted the result.
					object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(Level-2, false);
				}
			}
			
			else{
				
				//thumpsound
				
				if(play==1 && time>= 0f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 2;
				}
				if(play==2 && time>= 0.4f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 3;
				}
				if(play==3 && time>= 0.8f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 4;
				}
				if(play==4 && time>= 1.2f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 5;
				}
				
				walkToMidAnim ();
				// The tutorial fall is the same except that the fall starts at 1.333 s, the fall
				// uses SFXClips[1] instead of SFXClips[0], and Level does not change.
				if (time >= 1.333f) {
					mathling.sprite2D = MathlingFall;
					stepFadeOut(step5);
					if (setonce) {
						SFXAudioSource.clip = SFXClips[1];
						SFXAudioSource.Play();
						mathlingAnim.Play("New State");
						mathlingAnim.enabled = false;
						mathling.sprite2D =MathlingFall;
						mathling.gameObject.transform.localPosition = new Vector3 (226.0f, -92.0f, 0.0f);
						TweenRotation.Begin(mathling.gameObject,1f,Quaternion.Euler(0, 0, 55));
						TweenPosition.Begin(mathling.gameObject,1f,new Vector3(226.0f, -1050.0f, 0.0f));
						setonce = false;
						panelFeedback.SetActive (true);
						 WrongCard.SetActive (true);
					}
				}
				if(time >= 2.4f && !watersplash)
				{
					SFXAudioSource.clip = SFXClips[2];
					SFXAudioSource.Play();
					watersplash = true;
				}
				if (time >= 4) {
					// The retry message is shown and the same tutorial question is laid out again.
					this.TutorialText.text = GameSetting.GetLocalizedString (RetryTutorial);
					resetquestion ();
					WrongCard.SetActive (false);
					
					panelFeedback.SetActive (false);
					mathlingAnim.enabled = true;
					// This runs after resetquestion, so this local position replaces the world
					// position resetquestion set last.
					mathling.transform.localPosition = new Vector3 (-802.0f, -92.0f, 0.0f);
				}
				
			}
		}
		else if (wrongstep == 4) {
			// Slot 4 fall: the same timing and effects as slot 5, except the fall starts at 1.167
			// s and slot 4 fades.
			Debug.Log ("Wrong4");
			time += Time.deltaTime;
			
			if(tutorial == false)
			{
				
				//thumpsound
				
				if(play==1 && time>= 0f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 2;
				}
				if(play==2 && time>= 0.4f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 3;
				}
				if(play==3 && time>= 0.8f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 4;
				}
				if(play==4 && time>= 1.2f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 5;
				}
				
				walkToMidAnim ();
				if (time >= 1.167f) {
					mathling.sprite2D = MathlingFall;
					stepFadeOut(step4);
					if (setonce) {
						SFXAudioSource.clip = SFXClips[0];
						SFXAudioSource.Play();
						mathlingAnim.Play("New State");
						mathlingAnim.enabled = false;
						mathling.sprite2D =MathlingFall;
						mathling.gameObject.transform.localPosition = new Vector3 (226.0f, -92.0f, 0.0f);
						TweenRotation.Begin(mathling.gameObject,1f,Quaternion.Euler(0, 0, 55));
						TweenPosition.Begin(mathling.gameObject,1f,new Vector3(226.0f, -1050.0f, 0.0f));
						setonce = false;
						panelFeedback.SetActive (true);
						 WrongCard.SetActive (true);
					}
				}
				if(time >= 2.4f && !watersplash)
				{
					SFXAudioSource.clip = SFXClips[2];
					SFXAudioSource.Play();
					watersplash = true;
				}
				if (time >= 4) {
					Level ++;
					resetquestion ();
					WrongCard.SetActive (false);
					
					panelFeedback.SetActive (false);
					object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(Level-2, false);
				}
			}
			
			else{
				
				//thumpsound
				
				if(play==1 && time>= 0f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 2;
				}
				if(play==2 && time>= 0.4f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 3;
				}
				if(play==3 && time>= 0.8f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 4;
				}
				if(play==4 && time>= 1.2f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 5;
				}
				
				walkToMidAnim ();
				if (time >= 1.167f) {
					mathling.sprite2D = MathlingFall;
					stepFadeOut(step4);
					if (setonce) {
						SFXAudioSource.clip = SFXClips[1];
						SFXAudioSource.Play();
						mathlingAnim.Play("New State");
						mathlingAnim.enabled = false;
						mathling.sprite2D =MathlingFall;
						mathling.gameObject.transform.localPosition = new Vector3 (226.0f, -92.0f, 0.0f);
						TweenRotation.Begin(mathling.gameObject,1f,Quaternion.Euler(0, 0, 55));
						TweenPosition.Begin(mathling.gameObject,1f,new Vector3(226.0f, -1050.0f, 0.0f));
						setonce = false;
						panelFeedback.SetActive (true);
						 WrongCard.SetActive (true);
					}
				}
				if(time >= 2.4f && !watersplash)
				{
					SFXAudioSource.clip = SFXClips[2];
					SFXAudioSource.Play();
					watersplash = true;
				}
				if (time >= 4) {
					this.TutorialText.text = GameSetting.GetLocalizedString (RetryTutorial);
					resetquestion ();
					WrongCard.SetActive (false);
					
					panelFeedback.SetActive (false);
					mathlingAnim.enabled = true;
					mathling.transform.localPosition = new Vector3 (-802.0f, -92.0f, 0.0f);
				}
				
			}
		} else if (wrongstep == 3) {
			// Slot 3 fall: the same as the others, except the fall starts at 0.916 s and slot 3
			// fades.
			Debug.Log ("Wrong3");
			time += Time.deltaTime;
			
			if(tutorial == false)
			{
				
				//thumpsound
				
				if(play==1 && time>= 0f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 2;
				}
				if(play==2 && time>= 0.4f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 3;
				}
				if(play==3 && time>= 0.8f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 4;
				}
				if(play==4 && time>= 1.2f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 5;
				}
				
				walkToMidAnim ();
				if (time >= 0.916f) {
					mathling.sprite2D = MathlingFall;
					stepFadeOut(step3);
					if (setonce) {
						SFXAudioSource.clip = SFXClips[0];
						SFXAudioSource.Play();
						mathlingAnim.Play("New State");
						mathlingAnim.enabled = false;
						mathling.sprite2D =MathlingFall;
						mathling.gameObject.transform.localPosition = new Vector3 (226.0f, -92.0f, 0.0f);
						TweenRotation.Begin(mathling.gameObject,1f,Quaternion.Euler(0, 0, 55));
						TweenPosition.Begin(mathling.gameObject,1f,new Vector3(226.0f, -1050.0f, 0.0f));
						setonce = false;
						panelFeedback.SetActive (true);
						 WrongCard.SetActive (true);
					}
				}
				if(time >= 2.4f && !watersplash)
				{
					SFXAudioSource.clip = SFXClips[2];
					SFXAudioSource.Play();
					watersplash = true;
				}
				if (time >= 4) {
					Level ++;
					resetquestion ();
					WrongCard.SetActive (false);
					
					panelFeedback.SetActive (false);
					object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(Level-2, false);
				}
			}
			
			else{
				
				//thumpsound
				
				if(play==1 && time>= 0f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 2;
				}
				if(play==2 && time>= 0.4f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 3;
				}
				if(play==3 && time>= 0.8f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 4;
				}
				if(play==4 && time>= 1.2f){
					SFXAudioSource.clip = SFXClips[3];
					SFXAudioSource.Play();
					play = 5;
				}
				
				walkToMidAnim ();
				if (time >= 0.916f) {
					mathling.sprite2D = MathlingFall;
					stepFadeOut(step3);
					if (setonce) {
						SFXAudioSource.clip = SFXClips[1];
						SFXAudioSource.Play();
						mathlingAnim.Play("New State");
						mathlingAnim.enabled = false;
						mathling.sprite2D =MathlingFall;
						mathling.gameObject.transform.localPosition = new Vector3 (226.0f, -92.0f, 0.0f);
						TweenRotation.Begin(mathling.gameObject,1f,Quaternion.Euler(0, 0, 55));
						TweenPosition.Begin(mathling.gameObject,1f,new Vector3(226.0f, -1050.0f, 0.0f));
						setonce = false;
						panelFeedback.SetActive (true);
						 WrongCard.SetActive (true);
					}
				}
				if(time >= 2.4f && !watersplash)
				{
					SFXAudioSource.clip = SFXClips[2];
					SFXAudioSource.Play();
					watersplash = true;
				}
				if (time >= 4) {
					this.TutorialText.text = GameSetting.GetLocalizedString (RetryTutorial);
					resetquestion ();
					WrongCard.SetActive (false);
					
					panelFeedback.SetActive (false);
					mathlingAnim.enabled = true;
					mathling.transform.localPosition = new Vector3 (-802.0f, -92.0f, 0.0f);
				}
				
			}
		} else if (wrongstep == -1) {
				// Win sequence: SFXClips[3] plays at 0, 0.4, 0.8, 1.2 and 1.5 s, then the win pose
				// from 1.66 s.
				Debug.Log ("Win");
				time += Time.deltaTime;

				//winsound
				SFXAudioSource.clip = SFXClips[3];
				
				if(play==1 && time>= 0f){
					SFXAudioSource.Play();
					play = 2;
				}
				if(play==2 && time>= 0.4f){
					SFXAudioSource.Play();
					play = 3;
				}
				if(play==3 && time>= 0.8f){
					SFXAudioSource.Play();
					play = 4;
				}
				if(play==4 && time>= 1.2f){
					SFXAudioSource.Play();
					play = 5;
				}
				if(play==5 && time>= 1.5f){
					SFXAudioSource.Play();
					play = 6;
				}
				
				
				walkToMidAnim ();
				if (time >= 1.66f) {
					// The win pose, open chest and diamond are applied again on every frame from
					// 1.66 s. At 5 s, Level and NumOfCorrect go up and the scene resets.
					if (!this.tutorial) {
						mathlingAnim.Play ("New State");
						mathlingAnim.enabled = false;
						mathling.transform.localPosition = new Vector3 (400f, -140, 0.0f);
						mathling.sprite2D = mathlingWinSprite;
						mathling.width = 140;
						panelFeedback.SetActive (true);
						WinCard.SetActive (true);
						TreasureChest.transform.localPosition = new Vector3 (397f, -91.4f, 0.0f);
						TreasureChest.width = 90;
						TreasureChest.sprite2D = TreasureOpen;
						Diamond.SetActive(true);
						if (time >= 5f) {
							Level ++;
							NumOfCorrect++;
							WinCard.SetActive (false);
							panelFeedback.SetActive (false);
							resetquestion ();
			// Example: winning question 2 makes Level 3 and marks progress index 1 as correct.
			object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(Level-2, true);
						}
					} else {
						mathlingAnim.Play ("New State");
						mathlingAnim.enabled = false;
						mathling.transform.localPosition = new Vector3 (400f, -140, 0.0f);
						mathling.sprite2D = mathlingWinSprite;
						mathling.width = 140;
						TreasureChest.transform.localPosition = new Vector3 (397f, -91.4f, 0.0f);
						TreasureChest.width = 90;
						TreasureChest.sprite2D = TreasureOpen;
						Diamond.SetActive(true);
						FinishAndContinuetext.SetActive (true);
						this.TutorialText.text = GameSetting.GetLocalizedString(CompleteTutorial);
						// The tutorial win stays on screen, with time still rising, until any key
						// is pressed. Then normal play starts at question 1.
						if (Input.anyKeyDown) {
							this.Level = 1;
							this.tutorial = false;
							resetquestion ();
							this.panelTutorial.SetActive (false);

						}


					}
				}
			}
		// Shows 1000 points per correct answer for counts 1 to 5, so 3 gives "3000". At 0 the
		// label is left as it was.
		if (NumOfCorrect == 1) {
			userscore.text = "1000";
		} else if (NumOfCorrect == 2) {
			userscore.text = "2000";
		}else if (NumOfCorrect == 3) {
			userscore.text = "3000";
		}else if (NumOfCorrect == 4) {
			userscore.text = "4000";
		}else if (NumOfCorrect == 5) {
			userscore.text = "5000";
		}
	}
}
