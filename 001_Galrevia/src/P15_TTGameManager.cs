/*
 * Runs a timed clock-matching quiz: it fetches a question set from the server, shows the target
 * time as digit labels, spawns two to four clocks with one set to that time, judges the player's
 * pick, plays feedback and finally posts a scored result. Control goes Start → GETQuestion →
 * ConvertedReturnGETJSON, then Panel_ToTutorial or Panel_ToGame → SetQuestion → SpawnClock, and
 * per answer SubmitAnswer → answerSequence → animSubmit (or Tutorial_QuestionSubmit) →
 * NextQuestion, until animEnd. The methods share currentQID, correct, activeClocks, selectedClock
 * and the gameStart/startTimer/submittedAnswer flags. Update runs one countdown for the whole
 * round and starts animEnd once when it expires. The classes after the manager are plain
 * Newtonsoft.Json shapes for the request and result bodies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Versioning;
using System.Resources;
using Newtonsoft.Json;
using UnityEngine;

public class P15_TTGameManager : MonoBehaviour {

	public string gameTitle = "Tick Tock";
	/// <summary>
	/// Passed unchanged to ResultPageScript.setScore together with the rank from the score
	/// calculation.
	/// </summary>
	public string[] rankNameArr = new string[] {"Time01", "Time02", "Time03", "Time04", "Time05"};

	/// <summary>
	/// Compared as a string: "145" selects the five-question, shorter question format with no
	/// countdown, and "145" or "146" also drive the progress bar.
	/// </summary>
	public string planetID;
	public GameSetting.GameTypeID gameTypeID;

	//player current difficulty i.e Beginner / Intermediate / Advanced
	private string playerCurrentDifficulty;

	public string GETQuestionUrl;
	public string POSTAnswerUrl;

	public GameObject panelResultPage;
	public GameObject panelTutorial;
	public GameObject panelGUI;
	public GameObject panelStory;
	public GameObject panelGame;
	public GameObject panelFeedback;
	public GameObject progressBarPanel;
	public GameObject panelLoading;

	public GameObject lblQuestion;
	public GameObject lblUserScore;
	public GameObject lblWorldScore;
    //number of question answered
    int numOfQuestions;
	public AudioClip s_Win;
	public AudioClip s_Lose;
	public AudioClip sfx;

	int currentQID;
    int userCorrectCount;
	/// <summary>
	/// Counts down every frame while the game runs and the timer is positive, then goes to animEnd
	/// as the speed input, so faster play leaves a larger value; it may end up to one frame's delta
	/// below zero.
	/// </summary>
	private float timeBonus = 240;

	//what difficulty that user actually clear, not actually difficulty of the question or the game !
	private string playerDiff;

    //List of question from server
    JsonResponseP149 sQuestions;

    /// <summary>
    /// Built in SubmitAnswer as "hour:minute" and copied into the answer record by animSubmit.
    /// </summary>
    private string postAnswer;

    /// <summary>
    /// Replaced with a new instance for every answer in animSubmit, so each entry of userAnswerArr
    /// is a separate object.
    /// </summary>
    AnswerP149 userAnswerP149 = new AnswerP149();
    List<AnswerP149> userAnswerArr = new List<AnswerP149>();

    public Sprite[] storyCardSpriteArray;
	/// <summary>
	/// Cleared by SetQuestion and refilled by SpawnClock in spawn-slot order.
	/// </summary>
	public List<GameObject> activeClocks;
    public GameObject[] questionObj;
	public GameObject clockList;
	public UI2DSprite battery;
	public GameObject spawnPoints02;
	public GameObject spawnPoints03;
	public GameObject spawnPoints04;
	public GameObject feedback;
	public GameObject mainCam;
    public GameObject btnGotIt;
	public GameObject whitePanel;
	public GameObject selectedClock;
	public GameObject[] bgStripes;
	public AudioSource sfxAudio;

	/// <summary>
	/// Length of the single countdown for the whole round: timer is set from it once in Start and
	/// never reset, so it does not restart per question.
	/// </summary>
	public float timerAmount = 5.0f;
	public string strAnswer;
	private float timer;

	/// <summary>
	/// Overwritten by SpawnClock from the question's difficulty before any clock is placed.
	/// </summary>
	public int clocksNum = 3;

	public int questionHour;
	public int questionMinute;
	/// <summary>
	/// Set to 0 or 30 by SpawnClock for each question.
	/// </summary>
	public int minuteCase;

	public int difficulty = 0;
	public bool startMoving;
	public bool rotateMove;

	public Sprite[] clockSprites;
	public string[] clockName;

	private GameObject spawnPoints;
	private GameObject tempClock;
	private Vector3 spawnPoint;
	private Vector3 centerPos;
	private Color startingColor;
	private string strQuestion;
	private string question;

	private int userScore;
	private bool correct;
	private bool gameStart;
	/// <summary>
	/// Despite the name, this is set only when the countdown runs out; it guards Update from
	/// starting animEnd twice and tells animSubmit to stop early.
	/// </summary>
	private bool submittedAnswer;
	private bool spawnStart;
	private bool startTimer;

	private UILabel hour01;
	private UILabel hour02;
	private UILabel minute01;
	private UILabel minute02;

	private UILabel am01;
	private UILabel am02;

	public GameObject timerAudioSourceObject;

    //Tutorial Variables
    int int_TutorialInt;
    /// <summary>
    /// True while the tutorial runs; it pauses the countdown and sends answers to
    /// Tutorial_QuestionSubmit instead of animSubmit.
    /// </summary>
    bool bool_TutorialBool;
    string string_TutorialAnswer;

    public List<GameObject> list_TutorialStepsTT = new List<GameObject>();
    public GameObject panel_TutorialConfirm;

    /// <summary>
    /// While true, Update slides selectedClock toward centerPos at 1 unit per second;
    /// answerSequence keeps it on for one second, so the clock moves about one unit.
    /// </summary>
    bool moveToCenter;

	/// <summary>
	/// questionObj must hold at least six label objects: indexes 0–1 are hour digits, 2–3 minute
	/// digits, 4–5 the two suffix characters. bgStripes needs at least one entry for the starting
	/// colour.
	/// </summary>
	void Start() {
		timer = timerAmount;

		// 1. get player diff
		// 2. pass in difficulty for set question
		playerCurrentDifficulty = GameSetting.GetPlanetDiff (planetID);

                print("playerDiff : " + playerCurrentDifficulty);

		timerAudioSourceObject.SetActive (false);
		// Remembered so NextQuestion can restore every stripe after the green or red answer
		// feedback.
		startingColor = bgStripes[0].transform.GetComponent<UI2DSprite> ().color;
		currentQID = 0;
		hour01 = questionObj[0].gameObject.transform.GetComponent<UILabel>();
		hour02 = questionObj[1].gameObject.transform.GetComponent<UILabel>();
		minute01 = questionObj[2].gameObject.transform.GetComponent<UILabel>();
		minute02 = questionObj[3].gameObject.transform.GetComponent<UILabel>();

		am01 = questionObj[4].gameObject.transform.GetComponent<UILabel>();
		am02 = questionObj[5].gameObject.transform.GetComponent<UILabel>();

		centerPos = new Vector3 (0, 0, 0);

		//Get question from the server
        GETQuestion();
	}

	/// <summary>
	/// The else branch runs when the game is not started or the timer is spent; before the start
	/// the timer is still positive, so only an expired timer with no prior timeout ends the game.
	/// </summary>
	void Update (){
		if (gameStart && timer > 0) {
			if(timeBonus > 0) {
				timeBonus -= Time.deltaTime;
			}
			if(moveToCenter) {
				selectedClock.transform.position = Vector3.MoveTowards(selectedClock.transform.position, centerPos, 1f* Time.deltaTime);
			}
            // Planet "145" and the tutorial never drain the timer, so those runs end only through
            // the question count.
            if(planetID != "145" && !bool_TutorialBool) {
                if (startTimer) 	
                    TimerUpdate();
            }
		} else {
			// submittedAnswer is set right after starting animEnd, so later frames with timer <= 0
			// skip this block.
			if(timer <= 0 && !submittedAnswer) {
                //if numbersAsked is 0 default to 1 to avoid division by 0
                if (numOfQuestions == 0)
                    numOfQuestions = 1;

				StartCoroutine (animEnd ());
				submittedAnswer = true;
			}
		}
	}

    /// <summary>
    /// Restarts the "Camera" state from its beginning at 1.5x speed; animSubmit later disables the
    /// Animator and tweens the orthographic size back to 5.
    /// </summary>
    IEnumerator FeedbackSequence() {
        mainCam.GetComponent<Animator>().enabled = true;
        mainCam.GetComponent<Animator>().speed = 1.5f;
        mainCam.GetComponent<Animator>().Play("Camera", -1, 0f);
        selectedClock.transform.GetComponent<P15_TTClockScript>().ClockShrink();
        yield return null;
    }

	public void OnClickStoryButton() {
		panelStory.SetActive (false);
		panelTutorial.SetActive (true);

		// The Got It button appears half a second after the tutorial panel.
		StartCoroutine (SpawnGotIt ());
	}

	public void OnClickTutorialButton () {
		panelTutorial.SetActive (false);
		StartCoroutine (CountdownTutorialSpawn ());
	}

	IEnumerator SpawnGotIt () {
		yield return new WaitForSeconds (0.5f);
		btnGotIt.SetActive (true);
	}

    /// <summary>
    /// spawnStart must be set before SetQuestion, otherwise SetQuestion fills the labels but spawns
    /// no clocks.
    /// </summary>
    IEnumerator CountdownTutorialSpawn() {
        yield return new WaitForSeconds(0.5f);
        spawnStart = true;
        SetQuestion();
    }

	/// <summary>
	/// Chooses the clock count, minute case and spawn layout from the question difficulty, then
	/// places the clocks. Planet "145" picks 0 or 30 at random and uses 2 clocks at difficulty 1
	/// and 4 otherwise; other planets follow a fixed table (1: 2 clocks, 2–3: 3 clocks, 4–5: 4
	/// clocks). A difficulty outside 1–5 keeps the previous call's values.
	/// </summary>
	void SpawnClock () {
		if (planetID == "145") {
			int[] minuteCases = new int[] {
				00,
				30
			};
			int chooseMinuteCase = UnityEngine.Random.Range (0, minuteCases.Length);
			switch(difficulty) {
			case 1:
				clocksNum = 2;
				minuteCase = minuteCases [chooseMinuteCase];
				spawnPoints = spawnPoints02;
				break;
			case 2:
				clocksNum = 4;
				minuteCase = minuteCases [chooseMinuteCase];
				spawnPoints = spawnPoints04;
				break;
			case 3:
				clocksNum = 4;
				minuteCase = minuteCases [chooseMinuteCase];
				spawnPoints = spawnPoints04;
				break;
			case 4:
				clocksNum = 4;
				minuteCase = minuteCases [chooseMinuteCase];
				spawnPoints = spawnPoints04;
				break;
			case 5:
				clocksNum = 4;
				minuteCase = minuteCases [chooseMinuteCase];
				spawnPoints = spawnPoints04;
				break;
			}
		} else {
			switch(difficulty) {
			case 1:
				clocksNum = 2;
				minuteCase = 00;
				spawnPoints = spawnPoints02;
				break;
			case 2:
				clocksNum = 3;
				minuteCase = 30;
				spawnPoints = spawnPoints03;
				break;
			case 3:
				clocksNum = 3;
				minuteCase = 00;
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
			}
		}

		// The int overload of Random.Range excludes the upper bound, so with 3 clocks this is 0, 1
		// or 2; exactly one loop slot matches it and gets the question time.
		float randomIndex = UnityEngine.Random.Range (0, clocksNum);

		for (int i = 0; i <clocksNum; i++) {
			// At difficulty 2 or 3, slot 1 is taken from harderArr instead of clocksArr.
			if(difficulty > 1 && difficulty < 4 && i == 1) {
				tempClock = clockList.transform.GetComponent<P15_TTClockManager>().harderArr[i];
			}
			else {
				tempClock = clockList.transform.GetComponent<P15_TTClockManager>().clocksArr[i];
			}

			// At difficulty 4 and 5 each face sprite is swapped for the clockSprites entry whose
			// clockName matches its current sprite name, so clockName must be at least as long as
			// clockSprites.
			if(difficulty > 3) {
				for(int j = 0; j <clockSprites.Length; j++) {
					if(tempClock.transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D.name == clockName[j].ToString()) {
						tempClock.transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D = clockSprites[j];
					}
				}
			}

			// Odd slots spin at -10 and even slots at +10, so neighbouring clocks turn in opposite
			// directions.
			if(difficulty == 5) {
				if(i %2 == 1) {
					tempClock.transform.GetComponent<P15_TTClockScript>().rotSpeed = -10f;
				}
				else if(i %2 == 0) {
					tempClock.transform.GetComponent<P15_TTClockScript>().rotSpeed = 10f;
				}
			}

			// spawnPoints needs at least clocksNum children; clock i takes child i's local
			// position.
			tempClock.transform.localPosition = spawnPoints.transform.GetChild(i).localPosition;

			// Only the chosen slot gets the question's hour and minute through SetHands; every
			// other slot calls SetTime instead.
			if(randomIndex == i) {
				tempClock.transform.GetComponent<P15_TTClockScript>().hour = questionHour;
				tempClock.transform.GetComponent<P15_TTClockScript>().minute = questionMinute;
				tempClock.transform.GetComponent<P15_TTClockScript>().SetHands();
			}
			else {
				tempClock.transform.GetComponent<P15_TTClockScript>().SetTime();
			}

			tempClock.SetActive(true);
			activeClocks.Add(tempClock);
		}

        // Starting here means the countdown and timeBonus only run once clocks are on screen.
        gameStart = true;
		startTimer = true;

	}

	/// <summary>
	/// Reads the question at currentQID, which must be below the server's question count.
	/// strQuestion joins hour and minute with no padding, e.g. 9 and 30 give "930" and 9 and 0 give
	/// "90", so strAnswer must be built the same way to match.
	/// </summary>
	void SetQuestion () {
        panelFeedback.GetComponent<P11_PanelFeedbackScript>().setDisable();

        activeClocks.Clear();

		difficulty = sQuestions.data.questions[currentQID].difficulty;
        print(sQuestions.data.questions[currentQID].question);

        string getQuestion = sQuestions.data.questions[currentQID].question;
		questionHour = sQuestions.data.questions[currentQID].option_hour;
		questionMinute = sQuestions.data.questions[currentQID].option_minute;


		strQuestion = questionHour.ToString() + questionMinute.ToString();

		// A string one character short of the expected length (8 for planet "145", 10 otherwise)
		// gets one leading "0", which keeps the fixed character positions read below aligned.
		if(planetID == "145") {
			if(getQuestion.Length < 8) {
				getQuestion = "0" + getQuestion;
			}
		}
		else {
			if(getQuestion.Length < 10) {
				getQuestion = "0" + getQuestion;
			}
		}

		// Index 2 is skipped between hour and minute; the suffix is read from 6 and 7 on planet
		// "145" and from 6 and 8 elsewhere.
		hour01.text = getQuestion.Substring(0, 1);
		hour02.text = getQuestion.Substring(1, 1);
		minute01.text = getQuestion.Substring(3, 1);
		minute02.text = getQuestion.Substring(4, 1);
		if (planetID == "145") {
			am01.text = getQuestion.Substring (6, 1);
			am02.text = getQuestion.Substring (7, 1);
		}
		else {
			am01.text = getQuestion.Substring (6, 1);
			am02.text = getQuestion.Substring (8, 1);
		}
		// Both pools are reshuffled before spawning so SpawnClock's index-based picks change from
		// question to question.
		clockList.transform.GetComponent<P15_TTClockManager>().ShuffleClocks (clockList.transform.GetComponent<P15_TTClockManager>().clocksArr);
		clockList.transform.GetComponent<P15_TTClockManager>().ShuffleClocks (clockList.transform.GetComponent<P15_TTClockManager>().harderArr);
		clockList.transform.GetComponent<P15_TTClockManager>().SetClockArr();

		if(spawnStart) {
			SpawnClock();
		}
	}

	/// <summary>
	/// The battery shows the remaining fraction, e.g. timerAmount 5 with 2.5 left gives 0.5; the
	/// ticking audio object is turned on with the first update.
	/// </summary>
	void TimerUpdate() {
		timer -= Time.deltaTime;
		battery.fillAmount = timer/timerAmount;

		if(!timerAudioSourceObject.activeSelf) {
			timerAudioSourceObject.SetActive(true);
		}
	}

	void ClockHandsMove() {
		if(startMoving) {
			for(int i = 0 ; i <  clocksNum; i ++) {
				activeClocks[i].transform.GetComponent<P15_TTClockScript>().MoveTime();
			}
		}
		if(rotateMove) {
			for(int i = 0 ; i <  clocksNum; i ++) {
				activeClocks[i].transform.GetComponent<P15_TTClockScript>().RotateClock();
			}
		}
	}

	/// <summary>
	/// Correctness comes only from comparing strAnswer with strQuestion; in_hour and in_minute just
	/// form the posted text. A minute of "0" becomes "00", e.g. ("7","0") gives "7:00", while other
	/// single digits stay as they are. strAnswer and selectedClock are public and nothing in this
	/// class assigns them, so they must be set before this is called.
	/// </summary>
	public void SubmitAnswer(string in_hour, string in_minute) {
        foreach (GameObject go in list_TutorialStepsTT)
        {
            go.SetActive(false);
        }

		print ("Answer submitted : " + strAnswer);
		if (strAnswer == strQuestion) {
			correct = true;
			print ("Correct");
		} else {
			print ("False");
			correct = false;
		}

		if (in_minute == "0") {
			in_minute = "00";
		}  	

		postAnswer = in_hour + ":" + in_minute;
		print("Answer for post : " + postAnswer);

		hour01.text = "-";
		hour02.text = "-";
		minute01.text = "-";
		minute02.text = "-";
		am01.text = "-";
		am02.text = "-";

		StartCoroutine (answerSequence ());
	}

	/// <summary>
	/// Every clock's collider is switched off first so no second clock can be picked during the
	/// feedback. On a correct answer the other clocks fade and the chosen one slides to the centre
	/// for one second; on a wrong one all clocks fade.
	/// </summary>
	IEnumerator answerSequence () {
		if (correct) {
			moveToCenter = true;
			foreach(GameObject go in activeClocks) {
				go.transform.GetComponent<CircleCollider2D>().enabled = false;
				if(go != selectedClock) {
					go.transform.GetComponent<P15_TTClockScript>().ClockFade();
				}
			}
			selectedClock.transform.GetComponent<P15_TTClockScript>().ClockCorrect();
			yield return new WaitForSeconds(1f);
			moveToCenter = false;
		}
		else {
			foreach(GameObject go in activeClocks) {
				go.transform.GetComponent<CircleCollider2D>().enabled = false;
				go.transform.GetComponent<P15_TTClockScript>().ClockFade();
			}
			selectedClock.transform.GetComponent<P15_TTClockScript>().ClockFade();
		}

        if (!bool_TutorialBool)
        {
            StartCoroutine(animSubmit());
        }
        else
        {
            StartCoroutine(Tutorial_QuestionSubmit());
        }

	}

    /// <summary>
    /// Starts animSubmit directly without answerSequence, so it uses whatever correct and
    /// postAnswer already hold.
    /// </summary>
    public void submitAnswer() {
        StartCoroutine(animSubmit());
    }

	/// <summary>
	/// Planet "145" asks questions 0–4 and then ends. Other planets ask up to question 9; a
	/// currentQID of exactly 10 wraps back to the first question, and anything higher ends the
	/// game.
	/// </summary>
	IEnumerator NextQuestion () {
		Debug.Log ("set up question: " + currentQID);

		foreach (GameObject go in bgStripes) {
			go.transform.GetComponent<UI2DSprite> ().color = startingColor;
			go.transform.GetComponent<UI2DSprite> ().alpha = 1f;
		}

		if (planetID == "145") {

            //hardcode total 5 question, =================================================
			if(currentQID < 5) {

                //cos this is CORE game, so dun have to check, play, continue
                spawnStart = true;
                SetQuestion();
				yield return new WaitForSeconds (0.1f);
			} else {
				StartCoroutine (animEnd());
			}
		}
		else {
			if(currentQID < 10) {

                //cos this is CORE game, so dun have to check, play, continue
                spawnStart = true;
                SetQuestion();
				yield return new WaitForSeconds (0.1f);
            } else if (currentQID == 10){
                currentQID = 0;

                //cos this is CORE game, so dun have to check, play, continue
                spawnStart = true;
                SetQuestion();
                yield return new WaitForSeconds(0.1f);

            //game end after number of questions asked !
            } else {
				StartCoroutine (animEnd());
			}
		}
	}

	/// <summary>
	/// Records the answer under the current question id before currentQID is increased further
	/// down; the progress bar also receives the index before the increase.
	/// </summary>
	IEnumerator animSubmit () {
		yield return new WaitForSeconds (0.1f);

        numOfQuestions++;

        userAnswerP149 = new AnswerP149();
        userAnswerP149.question_id = sQuestions.data.questions[currentQID].id.ToString();
        userAnswerP149.answer = postAnswer;

        if (correct) {
            print("Correct !");

            userCorrectCount++;

            userAnswerP149.correct = "1";
			GetComponent<AudioSource>().PlayOneShot(s_Win);

            foreach (GameObject go in bgStripes) {
                go.transform.GetComponent<UI2DSprite>().color = Color.green;
                go.transform.GetComponent<UI2DSprite>().alpha = 1f;
            }

			panelFeedback.GetComponent<P11_PanelFeedbackScript>().setCorrect();

			if(planetID == "145" || planetID == "146") {
				progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, true);
			}
		} 

        else {
            print("Wrong!");
            userAnswerP149.correct = "0";
			GetComponent<AudioSource>().PlayOneShot(s_Lose);

            foreach (GameObject go in bgStripes) {
                go.transform.GetComponent<UI2DSprite>().color = Color.red;
                go.transform.GetComponent<UI2DSprite>().alpha = 1f;
            }
			panelFeedback.GetComponent<P11_PanelFeedbackScript>().setWrong();

			if(planetID == "145" || planetID == "146") {
				progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, false);
			}
        }

        // The shown score is 1000 per correct answer, e.g. 3 correct shows "3000"; the final score
        // comes from animEnd instead.
        lblUserScore.GetComponent<UILabel>().text = (userCorrectCount * 1000).ToString();

        userAnswerArr.Add(userAnswerP149);

		if(correct) {
			feedback.SetActive(true);
			sfxAudio.PlayOneShot(sfx);
			StartCoroutine(FeedbackSequence());

			yield return new WaitForSeconds(1f);
			whitePanel.GetComponent<TweenColor>().PlayForward();
		}

        yield return new WaitForSeconds(1.5f);
        //show camera zoom in animation
        mainCam.GetComponent<Animator>().enabled = false;
        feedback.gameObject.SetActive(false);

        mainCam.GetComponent<TweenOrthoSize>().from = mainCam.GetComponent<Camera>().orthographicSize;
        mainCam.GetComponent<TweenOrthoSize>().to = 5;
        mainCam.GetComponent<TweenOrthoSize>().ResetToBeginning();
        mainCam.GetComponent<TweenOrthoSize>().enabled = true;
        mainCam.GetComponent<TweenOrthoSize>().PlayForward();

		// Increased before the waits below, so NextQuestion sees the following question.
		currentQID++;

        yield return new WaitForSeconds(1f);

		if(correct) {
			//reverse tween color panel
			whitePanel.GetComponent<TweenColor>().PlayReverse();
			yield return new WaitForSeconds(0.5f);
		}

        //reset the ortho to origin after tween ortho size
        mainCam.GetComponent<TweenOrthoSize>().enabled = false;

        // The timer ran out while this sequence waited, so animEnd already owns the game end.
        if (submittedAnswer)
            yield break;

        panelGame.SetActive(true);

        feedback.SetActive(false);

        // In accuracy mode, one wrong answer ends the run and the correct count is zeroed
        // before scoring.
        if (correct == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            userCorrectCount = 0;
            StartCoroutine(animEnd());
        }
        else
        {
            // Ten recorded answers end the run on any planet, even if NextQuestion would allow
            // more.
            if (numOfQuestions < 10)
            {
                StartCoroutine(NextQuestion());
            } else {
				StartCoroutine (animEnd ());
			}
        }
	}

    //====Server Post and Get START====//

    //call for question
    public void GETQuestion () {
		// A fresh request object per call; the callback must be attached before the coroutine
		// starts. The difficulty argument is the stored "playerSelectedDiff" preference, or "NULL"
		// when it was never set.
		ServerRequest sr = new ServerRequest();
		sr.Callback_GET +=  new ServerRequest.CallbackEventHandler(ConvertedReturnGETJSON);
		StartCoroutine(sr.wwwGETQuestion(planetID, UnityEngine.PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    //====Server Post and Get END====//

    //====Callback START====//

    //convert return GET json, so can be push back to config file
    private void ConvertedReturnGETJSON (string jsonStr){
		print ("jsonStr : " + jsonStr);

		sQuestions = JsonConvert.DeserializeObject<JsonResponseP149>(jsonStr);

		playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString ();

		GameSetting.SetPlanetDiff (planetID, playerCurrentDifficulty);

		if (GameSetting.isOnline ()) {

			if (sQuestions.data.planet_top_score.Count != 0) {
				lblWorldScore.GetComponent<UILabel> ().text = sQuestions.data.planet_top_score [0].score.ToString ();

				panelResultPage.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score [0].score.ToString ());
			}

		} else {
			lblWorldScore.GetComponent<UILabel> ().text = "Offline";
		}

		panelLoading.SetActive (false);
		panel_TutorialConfirm.SetActive (true);
    }

    /// <summary>
    /// Clearing gameStart stops the countdown and timeBonus in Update. The score comes from
    /// GameUtilZap.calculateGameResult using correct answers, answers given and the remaining
    /// timeBonus.
    /// </summary>
    IEnumerator animEnd () {
        gameStart = false;

		gameObject.GetComponent<AudioSource>().Stop();
		timerAudioSourceObject.SetActive (false);

		string diff = sQuestions.data.status.difficulty.ToString ();
        
		yield return new WaitForSeconds(0.3f);

		Debug.Log ("game end and calculating score");

		GameResult gr = new GameResult();
		gr = GameUtilZap.calculateGameResult (sQuestions.data.planet.id.ToString(), diff, userCorrectCount, numOfQuestions, timeBonus, 60);

		print ("gr.userScore : " + gr.userScore);

		// Booleans go into the result as their ToString form, "True" or "False".
		JsonResultP149 jr = new JsonResultP149 ();

		JSONP149Badges badges = new JSONP149Badges ();
		badges.accuracy =  gr.isAcquiredAccuracyBadge.ToString();
		badges.speed = gr.isAcquiredSpeedBadge.ToString();


		jr.score = gr.userScore.ToString();
		jr.status = gr.isPassed.ToString();
		jr.difficulty =  sQuestions.data.status.difficulty.ToString();
		jr.badges = badges;
		jr.answers = userAnswerArr;

		string serializedResult = JsonConvert.SerializeObject(jr);


		//POST request	
		ServerRequest sr = new ServerRequest ();
		sr.Callback_POST += new ServerRequest.CallbackEventHandler (sr_PostCallBack);
		StartCoroutine(sr.wwwPOSTGameResult (sQuestions.data.planet.id.ToString(), serializedResult));



		// The result page is shown straight away; it does not wait for the POST response.
		panelResultPage.SetActive (true);
		panelGame.SetActive (false);
		panelGUI.SetActive(false);
		panelResultPage.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(), gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, rankNameArr, lblWorldScore.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
	}

	/// <summary>
	/// Only logs the server reply; nothing else depends on it.
	/// </summary>
	void sr_PostCallBack (string postResult) {
		print ("postResult : " + postResult);
	}

    //====Callback END====//

    //show tutorial

    public void Panel_ToTutorial ()
    {
        panel_TutorialConfirm.SetActive(false);
        bool_TutorialBool = true;

        spawnStart = true;

        SetQuestion();

        Tutorial_NextStep();
    }

    //move to game
    public void Panel_ToGame()
    {
        // Clears the tutorial flag before spawning so the countdown runs and answers go through
        // animSubmit.
        panelLoading.SetActive(false);
        panel_TutorialConfirm.SetActive(false);
        bool_TutorialBool = false; 
      
        //begin the gameplay
        spawnStart = true;
        SetQuestion();
    }

    /// <summary>
    /// Mirrors animSubmit's feedback but records nothing and leaves currentQID unchanged, so
    /// NextQuestion sets the same question again.
    /// </summary>
    IEnumerator Tutorial_QuestionSubmit()
    {
        yield return new WaitForSeconds(0.1f);

        if (correct)
        {
            print("Tutorial Correct !");

            GetComponent<AudioSource>().PlayOneShot(s_Win);

            foreach (GameObject go in bgStripes)
            {
                go.transform.GetComponent<UI2DSprite>().color = Color.green;
                go.transform.GetComponent<UI2DSprite>().alpha = 1f;
            }
            panelFeedback.GetComponent<P11_PanelFeedbackScript>().setCorrect();
        }
        else
        {
            print("Tutorial Wrong!");

            GetComponent<AudioSource>().PlayOneShot(s_Lose);

            // Tutorial_NextStep shows the step at the current index and adds one; the decrement
            // right after restores the index, e.g. index 2 shows step 2 and stays 2.
            Tutorial_NextStep();

            int_TutorialInt--;

            foreach (GameObject go in bgStripes)
            {
                go.transform.GetComponent<UI2DSprite>().color = Color.red;
                go.transform.GetComponent<UI2DSprite>().alpha = 1f;
            }
            panelFeedback.GetComponent<P11_PanelFeedbackScript>().setWrong();
        }

        if (correct)
        {
            feedback.SetActive(true);
            sfxAudio.PlayOneShot(sfx);
            StartCoroutine(FeedbackSequence());

            yield return new WaitForSeconds(1f);
            whitePanel.GetComponent<TweenColor>().PlayForward();
        }

        yield return new WaitForSeconds(1.5f);
        feedback.gameObject.SetActive(false);
        //show camera zoom in animation
        mainCam.GetComponent<Animator>().enabled = false;

        mainCam.GetComponent<TweenOrthoSize>().from = mainCam.GetComponent<Camera>().orthographicSize;
        mainCam.GetComponent<TweenOrthoSize>().to = 5;
        mainCam.GetComponent<TweenOrthoSize>().ResetToBeginning();
        mainCam.GetComponent<TweenOrthoSize>().enabled = true;
        mainCam.GetComponent<TweenOrthoSize>().PlayForward();

        yield return new WaitForSeconds(1f);

        if (correct)
        {
            //reverse tween color panel
            whitePanel.GetComponent<TweenColor>().PlayReverse();
            yield return new WaitForSeconds(0.5f);

            // Moves one step further before showing it, e.g. index 1 becomes 2, step 2 is shown
            // and the index ends at 3.
            int_TutorialInt++;

            Tutorial_NextStep();
        }

        //reset the ortho to origin after tween ortho size
        mainCam.GetComponent<TweenOrthoSize>().enabled = false;

        panelGame.SetActive(true);

        feedback.SetActive(false);

        // After a wrong answer every step is hidden and step 0 is shown again, so the list must
        // not be empty.
        if (correct == false)
        {
            foreach(GameObject go in list_TutorialStepsTT)
            {
                go.SetActive(false);
            }

            list_TutorialStepsTT[0].SetActive(true);
        }

        StartCoroutine(NextQuestion());
    }

    /// <summary>
    /// Hides all steps and shows the one at the index if it exists and then advances. Once the
    /// index reaches the list size the tutorial flag clears and the index returns to 0, so the next
    /// answer takes the normal scored path.
    /// </summary>
    public void Tutorial_NextStep()
    {
        UnityEngine.Debug.Log("Tutorial Step " + int_TutorialInt);
        foreach (GameObject go in list_TutorialStepsTT)
        {
            go.SetActive(false);
        }

        if (int_TutorialInt < list_TutorialStepsTT.Count)
        {
            list_TutorialStepsTT[int_TutorialInt].SetActive(true);
        }
        else
        {
            bool_TutorialBool = false;
        }

        if (bool_TutorialBool)
        {
            int_TutorialInt++;
        }
        else
        {
            int_TutorialInt = 0;
        }
    }
}

/// <summary>
/// Filled by JsonConvert in ConvertedReturnGETJSON; the property names are used as the JSON keys,
/// so they must match the server's field names.
/// </summary>
public class JsonResponseP149 {
	public string status { get; set; }
	public ResponseDataP149 data { get; set; }
}

public class ResponseDataP149 {
	public ResponsePlanetP149 planet { get; set; }
	public ResponseStatusP149 status { get; set; }
	public ResponseCoinReward coin_rewards { get; set; }

	public List<ResponsePlanetTopScoreP149> planet_top_score { get; set; }
	public List<ResponseQuestionsP149> questions { get; set; }
}

public class ResponsePlanetP149 {
	public int id { get; set; }
	public string name { get; set; }
	public string description { get; set; }
	public int question_count { get; set; }
	public ResponseBadgesP149 badges { get; set; }
}

public class ResponseBadgesP149 {
	public string speed { get; set; }
	public string accuracy { get; set; }
	public string score_mul_base { get; set; }
	public string score_mul_accuracy { get; set; }
	public string score_mul_speed { get; set; }
}

public class ResponseStatusP149 {
	public int star { get; set; }
	public int difficulty { get; set; }
	public int top_score { get; set; }
}

public class ResponsePlanetTopScoreP149 {
	public string nickname1 { get; set; }
	public string nickname2 { get; set; }
	public string avatar { get; set; }
	public string score { get; set; }
}

/// <summary>
/// question is read at fixed character positions by SetQuestion; option_hour and option_minute form
/// strQuestion and the correct clock's time.
/// </summary>
public class ResponseQuestionsP149 {
	public int id { get; set; }
	public string question { get; set; }
	public int option_hour { get; set; }
	public int option_minute { get; set; }
	public int difficulty { get; set; }
	public List<QuestionSubjectP149> subject { get; set; }

}

public class QuestionSubjectP149 {
	public string subject_code { get; set; }
	public string name { get; set; }
	public string description { get; set; }
}

/// <summary>
/// Serialized in animEnd as the POST body; answers is the list built up by animSubmit.
/// </summary>
public class JsonResultP149 {
	public string score { get; set; }
	public string status { get; set; }
	public string difficulty { get; set; }
	public JSONP149Badges badges { get; set; }
	public List<AnswerP149> answers { get; set; }
}

public class JSONP149Badges {
	public string speed { get; set; }
	public string accuracy { get; set; }
}

/// <summary>
/// correct holds "1" or "0" and answer the "hour:minute" text from SubmitAnswer.
/// </summary>
public class AnswerP149 {
	public string question_id { get; set; }
	public string answer { get; set; }
	public string correct { get; set; }
}
