/*
 * Runs one round of a number-line game. Start fetches questions from the server, and
 * ConvertedReturnGETJSON works out the scale in world units per number, then opens a confirm panel
 * from which the player enters the game or a tutorial. The player drags a marker, adjustUFO snaps
 * it to a whole number, and submitAnswer plays a beam animation that compares that number with the
 * answer string, records it and calls nextQuestion. Update counts down the timer and submits on
 * its own when time runs out. After numOfQuestions, or after a wrong answer in accuracy mode,
 * endAnim scores the round, posts the result and shows the result page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

public class GameManagerP18 : MonoBehaviour
{

  /// <summary>
  /// Sent with the question request. Planets 138 and 139 also show the bare question text and
  /// restart the timer for each question, and 138 keeps the timer sound off.
  /// </summary>
  public string planetID;
  public GameSetting.GameTypeID gameTypeID;
  string playerCurrentDifficulty;
  public Sprite[] storyCardSpriteArray;

  public GameObject startPoint;
  public GameObject endPoint;
  public GameObject distancePoint;
  public GameObject ufo;
  public GameObject lblQuestion;
  public GameObject ufoLight;
  public GameObject rescueObject;
  public GameObject panelResultPage;
  public AudioClip s_Win;
  public AudioClip s_Lose;
  public AudioClip s_wave;
  public GameObject panelGame;
  public GameObject btnSubmit;
  public GameObject panelTutorial;
  public GameObject panelGUI;
  public bool isTimerOn = false;
  public float totalGameTime;
  public GameObject objTimer;
  public GameObject fillTimer;
  public GameObject lblUserScore;
  public GameObject lblHighScore;
  public GameObject panelLoading;
  public GameObject ruler;
  public GameObject panelStory;
  public GameObject panelFeedback2;
  public GameObject progressBarPanel;

	public string gameTitle = "The Game";
	public string[] rankNameArr = new string[]{"Beginner", "Rookie", "Captain", "Ranger", "Champion"};


  /// <summary>
  /// Story lines handed to StoryCardManager by turnOnStory.
  /// </summary>
  private string[] storiesTxt129 = new string[] { "Oh hey there, little fella, we need your help to rescue some lost critters.", "We’ve doubled the search area to be able to rescue more of them critters.", "We’ve continued to expand our search area, but our system has a bit of a glitch.", "We have now expanded to 100% of the area! However, we have not fixed the glitch.", "There are more critters to be rescued, but our system coordinates are messed up!" };


  private string storyTutorialText = "Locate the correct position!";
  private string analyticCategory = "Rescue Line Story";
  private string analyticLabel = "Play Now - Rescue Line";

  /// <summary>
  /// Seconds left on the countdown. It starts at totalGameTime and is refilled only for planets 138
  /// and 139, so on other planets one countdown spans the whole round.
  /// </summary>
  private float gameTime;
  private float gameTimeFloat;
  /// <summary>
  /// World units per number on the line, set in ConvertedReturnGETJSON.
  /// </summary>
  private float unitBase;
  private float startPosX;
  /// <summary>
  /// Largest number on the line; replaced by option_until_total of the first question once
  /// questions arrive.
  /// </summary>
  public float total = 10;
  /// <summary>
  /// Whole number the marker points at, from 0 to total; reset to 0 for each new question.
  /// </summary>
  private float distance;
  /// <summary>
  /// Index of the current question; it stays 0 during the tutorial.
  /// </summary>
  private int currentQID;
  /// <summary>
  /// The round ends once currentQID reaches this value, so the server must send at least this many
  /// questions.
  /// </summary>
  public int numOfQuestions = 5;
  private int userCorrectCount = 0;
  /// <summary>
  /// Seconds counting down from scene start until the game ends; the remainder goes into the score
  /// calculation.
  /// </summary>
  private float timeBonus = 240f;

  private JsonResponseP18 sQuestions;

  private AnswerP18 userAnswerP18 = new AnswerP18 ();
  private List<AnswerP18> userAnswerArr = new List<AnswerP18> ();

  /// <summary>
  /// Set by endAnim; it stops the time bonus and keeps the timeout branch in Update from submitting
  /// again.
  /// </summary>
  private bool isGameEnded = false;
  /// <summary>
  /// Gates input: Update enables the UFO and submit colliders only while this is true, and
  /// submitAnswer clears it until the next question is ready.
  /// </summary>
  private bool isGameReady;
  public string localizedFromString;

  public GameObject timerAudioSourceObject;


  //Tutorial steps
  private int int_TutorialInt;
  /// <summary>
  /// True while the tutorial runs. During that time the timer does not count, currentQID does not
  /// advance, and submissions go to Tutorial_AnimSubmit without being recorded.
  /// </summary>
  private bool bool_TutorialBool;
  public GameObject panel_TutorialConfirm;
  public List<GameObject> list_TutorialSteps = new List<GameObject> ();



  //Tutorial confirm button
  public void Panel_ToTutorialConfirm ()
  {
    // Reached once the questions load; the player then picks Panel_ToGame or Panel_ToTutorial.
    panelLoading.SetActive (false);
    panelStory.SetActive (false);
    panel_TutorialConfirm.SetActive (true);
  }

  public void Panel_ToGame ()
  {
    panelLoading.SetActive (false);
    panelStory.SetActive (false);
    panel_TutorialConfirm.SetActive (false);
    // Starts the scored game directly, with the timer running.
    isGameReady = true;
    isTimerOn = true;
    initialQuestion ();
  }

  //Tutorial starts
  public void Panel_ToTutorial ()
  {
    panelStory.SetActive (false);
    panel_TutorialConfirm.SetActive (false);
    // The timer is left off here. nextQuestion first switches it on after the first tutorial
    // answer, and it does not count down until the tutorial flag clears.
    bool_TutorialBool = true;
    Tutorial_NextStep ();
    isGameReady = true;
    initialQuestion ();
  }





  /// <summary>
  /// Plays the same beam as animSubmit for a tutorial answer but records nothing and changes no
  /// score. Trace: Panel_ToTutorial shows step 0 and leaves the counter at 1. A correct answer adds
  /// 1 and shows step 2, leaving the counter at 3. A wrong answer shows step 1 and moves the
  /// counter back to 1, so that step repeats until the answer is right.
  /// </summary>
  IEnumerator Tutorial_AnimSubmit ()
  {
    Debug.Log ("Tutorial Submit");
    for (int i = 0; i < list_TutorialSteps.Count; i++) {
      list_TutorialSteps [i].SetActive (false);
    }
    rescueObject.transform.localPosition = new Vector3 (ufo.transform.localPosition.x, -1100f, 0);
    ufoLight.SetActive (true);
    TweenAlpha.Begin (ufoLight, 1.5f, 1, 0);
    GetComponent<AudioSource> ().PlayOneShot (s_wave);
    yield return new WaitForSeconds (2f);
    print ("distance : " + distance);
    print ("sQuestions.data.questions[currentQID].answer : " + sQuestions.data.questions [currentQID].answer);
    // The distance is a rounded whole float, so 7f becomes "7" and matches an answer string of
    // "7".
    if (distance.ToString () == sQuestions.data.questions [currentQID].answer) {
      print ("Correct !");

      // Integer Random.Range excludes the upper bound, so this picks pet sprites 1 to 9; the wrong
      // branch picks trash sprites 1 to 4.
      int rand = UnityEngine.Random.Range (1, 10);
      rescueObject.GetComponent<UISprite> ().spriteName = "P18_AlienPet0" + rand;
      rescueObject.GetComponent<UIWidget> ().MakePixelPerfect ();
      TweenPosition.Begin (rescueObject, 0.5f, new Vector3 (rescueObject.transform.localPosition.x, -400, rescueObject.transform.localPosition.z));
      yield return new WaitForSeconds (1f);
      TweenPosition.Begin (rescueObject, 1, ufo.transform.localPosition);
      TweenScale.Begin (rescueObject, 1, Vector3.zero);
      yield return new WaitForSeconds (2f);
      rescueObject.transform.localPosition = new Vector3 (0, -1100, 0);
      rescueObject.transform.localScale = Vector3.one;
      GetComponent<AudioSource> ().PlayOneShot (s_Win);
      panelFeedback2.GetComponent<PanelFeedbackScript> ().setCorrect ();
      yield return new WaitForSeconds (2.9f);


      int_TutorialInt += 1;
      Tutorial_NextStep ();
    }
    else {
      print ("Wrong!");

      int rand = UnityEngine.Random.Range (1, 5);
      rescueObject.GetComponent<UISprite> ().spriteName = "P18_Trash0" + rand + "@sprite";
      print ("rescueObject.GetComponent<UISprite>().spriteName : " + rescueObject.GetComponent<UISprite> ().name);
      rescueObject.GetComponent<UIWidget> ().MakePixelPerfect ();
      TweenPosition.Begin (rescueObject, 0.5f, new Vector3 (rescueObject.transform.localPosition.x, -400, rescueObject.transform.localPosition.z));
      yield return new WaitForSeconds (1f);
      TweenPosition.Begin (rescueObject, 1, ufo.transform.localPosition);
      TweenScale.Begin (rescueObject, 1, Vector3.zero);
      rescueObject.transform.localScale = Vector3.one;
      yield return new WaitForSeconds (2f);
      rescueObject.transform.localPosition = new Vector3 (0, -1100, 0);

      GetComponent<AudioSource> ().PlayOneShot (s_Lose);
      panelFeedback2.GetComponent<PanelFeedbackScript> ().setWrong ();
      yield return new WaitForSeconds (2.9f);

      Tutorial_NextStep ();
      int_TutorialInt -= 1;
    }
    // When the last step ended the tutorial, this step back cancels the increment in nextQuestion,
    // so the scored game starts again at question 0.
    if (bool_TutorialBool == false) {
      currentQID -= 1;
    }
    nextQuestion ();
    ufoLight.GetComponent<UISprite> ().alpha = 0;
    ufoLight.SetActive (false);
  }

  /// <summary>
  /// Shows only the step at the counter, then advances the counter. Once the counter reaches the
  /// number of steps, the tutorial flag clears and the counter returns to 0.
  /// </summary>
  public void Tutorial_NextStep ()
  {
    Debug.Log ("Tutorial Step " + int_TutorialInt);
    for (int i = 0; i < list_TutorialSteps.Count; i++) {
      list_TutorialSteps [i].SetActive (false);
    }
    if (int_TutorialInt < list_TutorialSteps.Count) {
      list_TutorialSteps [int_TutorialInt].SetActive (true);
    } else {
      bool_TutorialBool = false;
    }
    //reset tutorial counter
    if (bool_TutorialBool == true) {
      int_TutorialInt += 1;
    } else {
      int_TutorialInt = 0;
    }
  }

  /// <summary>
  /// Shows the loading panel and requests questions; the rest of setup waits for the server
  /// callback.
  /// </summary>
  void Start ()
  {
    gameTime = totalGameTime;
    timerAudioSourceObject.SetActive (false);
    isTimerOn = false;

    // Localized word that replaces "from" in question text.
    localizedFromString = I2.Loc.ScriptLocalization.Get ("from");
    panelLoading.SetActive (true);
    GETQuestion ();
  }

  // Update is called once per frame
  void Update ()
  {

    if (isGameReady) {
      ufo.GetComponent<BoxCollider2D> ().enabled = true;
      btnSubmit.GetComponent<BoxCollider2D> ().enabled = true;
      if (isTimerOn) {
        // The countdown runs each frame while the game is ready and the timer is on.
        if (gameTime >= 0) {

          if (bool_TutorialBool == false) {
            gameTime -= Time.deltaTime;
            // Fraction of time left. With totalGameTime 60 and 15 seconds left it is 0.25, which
            // turns the bar yellow; below 0.2 the bar turns red.
            gameTimeFloat = (gameTime / totalGameTime);
            if (gameTimeFloat < 0.5f && gameTimeFloat > 0.2f) {
              fillTimer.GetComponent<UI2DSprite> ().color = new Color32 (219, 201, 45, 255);
            } else if (gameTimeFloat < 0.2f) {
              fillTimer.GetComponent<UI2DSprite> ().color = new Color32 (219, 45, 63, 255);
            }

            fillTimer.GetComponent<UI2DSprite> ().fillAmount = gameTimeFloat;

            if (!timerAudioSourceObject.activeSelf) {
              if (planetID != "138") {
                timerAudioSourceObject.SetActive (true);
              }
            }
          }

        } else if (gameTime < 0 && isGameEnded == false) {
          objTimer.GetComponent<TweenScale> ().enabled = true;
          objTimer.GetComponent<TweenRotation> ().enabled = true;
          submitAnswer ();
        }

      }
    } else {
      ufo.GetComponent<BoxCollider2D> ().enabled = false;
      btnSubmit.GetComponent<BoxCollider2D> ().enabled = false;
    }

    // Counts down during loading, story and tutorial as well, because only the game end stops it.
    if (timeBonus > 0 && isGameEnded == false) {
      timeBonus -= Time.deltaTime;
    }
  }

  public void startGame ()
  {
    StartCoroutine (startAnim ());
  }

  /// <summary>
  /// Pulses the UFO wider for 0.2 seconds, then back.
  /// </summary>
  IEnumerator startAnim ()
  {
    isGameReady = true;
    panelTutorial.SetActive (false);
    UITweener tweener = TweenScale.Begin (ufo, 0.2f, new Vector3 (1.1f, 1f, 1f));
    yield return new WaitForSeconds (0.2f);
    tweener.PlayReverse ();
  }

  /// <summary>
  /// Shows question 0, and the sprite NumberLineType plus ruler_type picks the line graphic.
  /// </summary>
  void initialQuestion ()
  {
    currentQID = 0;
    string tmpStr = sQuestions.data.questions [currentQID].question + " from " + sQuestions.data.questions [currentQID].option_from;
    // When a localized word exists, every "from" in the built text is replaced; otherwise the
    // English word stays.
    if (localizedFromString == " " || localizedFromString == null) {
      Debug.Log ("error, no localized result");
    } else if (localizedFromString != " " && localizedFromString != null) {
      tmpStr = tmpStr.Replace ("from", localizedFromString);
      Debug.Log (tmpStr);
    }
    if (planetID == "138" || planetID == "139") {
      tmpStr = sQuestions.data.questions [currentQID].question;
    }


    lblQuestion.GetComponent<UILabel> ().text = tmpStr;
    ruler.GetComponent<UISprite> ().spriteName = "NumberLineType" + sQuestions.data.questions [currentQID].ruler_type + "@sprite";
    print ("ruler.GetComponent<UISprite>().spriteName : " + ruler.GetComponent<UISprite> ().spriteName);
  }

  void nextQuestion ()
  {
    // During the tutorial the same question is asked again.
    if (bool_TutorialBool == false) {
      currentQID++;
    }

    isTimerOn = true;
    // Reaching numOfQuestions ends the round; otherwise the next question is shown.
    if (currentQID >= numOfQuestions) {
      isTimerOn = false;
      StartCoroutine (endAnim ());
    } else {
      string tmpStr = sQuestions.data.questions [currentQID].question + " from " + sQuestions.data.questions [currentQID].option_from;
      if (localizedFromString == " " || localizedFromString == null) {
        Debug.Log ("error, no localized result");
      } else if (localizedFromString != " " && localizedFromString != null) {
        tmpStr = tmpStr.Replace ("from", localizedFromString);
        Debug.Log (tmpStr);
      }
      // These planets get a fresh countdown and a reset timer icon for each question.
      if (planetID == "138" || planetID == "139") {
        tmpStr = sQuestions.data.questions [currentQID].question;

        gameTime = totalGameTime;
        fillTimer.GetComponent<UI2DSprite> ().color = new Color32 (45, 219, 134, 255);
        objTimer.GetComponent<TweenScale> ().enabled = false;
        objTimer.GetComponent<TweenRotation> ().enabled = false;
        objTimer.transform.localScale = Vector3.one;
        objTimer.transform.localRotation = Quaternion.Euler (Vector3.zero);
      }


      lblQuestion.GetComponent<UILabel> ().text = tmpStr;
      ruler.GetComponent<UISprite> ().spriteName = "NumberLineType" + sQuestions.data.questions [currentQID].ruler_type + "@sprite";
      // Both the marker and the UFO slide back to the start of the line.
      TweenPosition.Begin (distancePoint, 0.2f, new Vector3 (startPosX, distancePoint.transform.localPosition.y, 0f));
      TweenPosition.Begin (ufo, 0.2f, new Vector3 (startPosX, ufo.transform.localPosition.y, 0));
      distance = 0;
      isGameReady = true;
    }

  }

  /// <summary>
  /// Stops the sounds, marks the game ended and scores the round after 0.3 seconds. currentQID is
  /// passed as the number of questions reached: numOfQuestions after a full round, or the index of
  /// the failed question after an early accuracy-mode end.
  /// </summary>
  IEnumerator endAnim ()
  {
    gameObject.GetComponent<AudioSource> ().Stop ();
    timerAudioSourceObject.SetActive (false);

    isGameEnded = true;
    yield return new WaitForSeconds (0.3f);
    Debug.Log ("game end and calculating score");
    GameResult gr = new GameResult ();
    gr = GameUtilZap.calculateGameResult (sQuestions.data.planet.id.ToString (), playerCurrentDifficulty, userCorrectCount, currentQID, timeBonus, 60);
    print ("gr.userScore : " + gr.userScore);

    JsonResultP18 jr = new JsonResultP18 ();
    JSONP18Badges badges = new JSONP18Badges ();
    badges.accuracy = gr.isAcquiredAccuracyBadge.ToString ();
    badges.speed = gr.isAcquiredSpeedBadge.ToString ();

    jr.score = gr.userScore.ToString ();
    jr.status = gr.isPassed.ToString ();
    jr.difficulty = sQuestions.data.status.difficulty.ToString ();
    jr.badges = badges;
    jr.answers = userAnswerArr;

    // The serialized result carries the score, pass flag, difficulty, badge flags and every
    // recorded answer. It is posted with the planet id, and the reply is only logged.
    string serializedResult = JsonConvert.SerializeObject (jr);
    //POST earned a game
    ServerRequest sr = new ServerRequest ();
    sr.Callback_POST += new ServerRequest.CallbackEventHandler (sr_PostCallBack);
    StartCoroutine (sr.wwwPOSTGameResult (sQuestions.data.planet.id.ToString (), serializedResult));

    // The result page is shown without waiting for the POST to finish.
    panelResultPage.SetActive (true);
    panelGame.SetActive (false);
    panelGUI.SetActive (false);
		panelResultPage.GetComponent<ResultPageScript> ().setScore (sQuestions.data.planet.id.ToString (),
			gr.userAccuracy, gr.userScore,
			gr.rank,
			gr.isAcquiredSpeedBadge,
			gr.isAcquiredAccuracyBadge,
			gr.isPassed,
			playerCurrentDifficulty, 
			gameTitle,
			rankNameArr,
			lblHighScore.GetComponent<UILabel> ().text ,
			sQuestions.data.coin_rewards);


  }

  private void sr_PostCallBack (string postResult)
  {
    print ("postResult : " + postResult);
  }

  /// <summary>
  /// Called by the submit button and by the timeout in Update.
  /// </summary>
  public void submitAnswer ()
  {
    isGameReady = false;
    timerAudioSourceObject.SetActive (false);

    if (bool_TutorialBool == false) {
      StartCoroutine (animSubmit ());
    } else {
      StartCoroutine (Tutorial_AnimSubmit ());
    }
  }

  /// <summary>
  /// Scored submission: plays the beam, compares the snapped distance with the answer string,
  /// updates the correct count and the progress bar, and appends an AnswerP18 holding the question
  /// id, the rounded distance and "1" or "0".
  /// </summary>
  IEnumerator animSubmit ()
  {
    userAnswerP18 = new AnswerP18 ();
    bool isCorrect = false;

    rescueObject.transform.localPosition = new Vector3 (ufo.transform.localPosition.x, -1100f, 0);
    ufoLight.SetActive (true);
    TweenAlpha.Begin (ufoLight, 1.5f, 1, 0);
    GetComponent<AudioSource> ().PlayOneShot (s_wave);
    yield return new WaitForSeconds (2f);
    print ("distance : " + distance);
    print ("sQuestions.data.questions[currentQID].answer : " + sQuestions.data.questions [currentQID].answer);
    if (distance.ToString () == sQuestions.data.questions [currentQID].answer) {
      print ("Correct !");
      isCorrect = true;
      userCorrectCount += 1;
      userAnswerP18.correct = "1";
      //Correct and rescue
      int rand = UnityEngine.Random.Range (1, 10);
      rescueObject.GetComponent<UISprite> ().spriteName = "P18_AlienPet0" + rand;
      rescueObject.GetComponent<UIWidget> ().MakePixelPerfect ();
      TweenPosition.Begin (rescueObject, 0.5f, new Vector3 (rescueObject.transform.localPosition.x, -400, rescueObject.transform.localPosition.z));
      yield return new WaitForSeconds (1f);
      TweenPosition.Begin (rescueObject, 1, ufo.transform.localPosition);
      TweenScale.Begin (rescueObject, 1, Vector3.zero);
      yield return new WaitForSeconds (2f);
      rescueObject.transform.localPosition = new Vector3 (0, -1100, 0);
      rescueObject.transform.localScale = Vector3.one;
      GetComponent<AudioSource> ().PlayOneShot (s_Win);
      panelFeedback2.GetComponent<PanelFeedbackScript> ().setCorrect ();
      yield return new WaitForSeconds (1.5f);
      progressBarPanel.GetComponent<ProgressBar> ().UpdateProgressBar (currentQID, true);
    }
    else {
      print ("Wrong!");
      isCorrect = false;
      userAnswerP18.correct = "0";
      //Wrong
      int rand = UnityEngine.Random.Range (1, 5);
      rescueObject.GetComponent<UISprite> ().spriteName = "P18_Trash0" + rand + "@sprite";
      print ("rescueObject.GetComponent<UISprite>().spriteName : " + rescueObject.GetComponent<UISprite> ().name);
      rescueObject.GetComponent<UIWidget> ().MakePixelPerfect ();
      TweenPosition.Begin (rescueObject, 0.5f, new Vector3 (rescueObject.transform.localPosition.x, -400, rescueObject.transform.localPosition.z));
      yield return new WaitForSeconds (1f);
      TweenPosition.Begin (rescueObject, 1, ufo.transform.localPosition);
      TweenScale.Begin (rescueObject, 1, Vector3.zero);
      rescueObject.transform.localScale = Vector3.one;
      yield return new WaitForSeconds (2f);
      rescueObject.transform.localPosition = new Vector3 (0, -1100, 0);

      GetComponent<AudioSource> ().PlayOneShot (s_Lose);
      panelFeedback2.GetComponent<PanelFeedbackScript> ().setWrong ();
      yield return new WaitForSeconds (1.5f);
      progressBarPanel.GetComponent<ProgressBar> ().UpdateProgressBar (currentQID, false);
    }

    userAnswerP18.question_id = sQuestions.data.questions [currentQID].id;
    print ("Adding userAnswerP18.question_id : " + userAnswerP18.question_id);
    userAnswerP18.answer = Mathf.Round (distance).ToString ();
    userAnswerArr.Add (userAnswerP18);

    yield return new WaitForSeconds (1f);
    // The label shows the correct count followed by three zeros, so 3 correct reads "3000"; it
    // stays unchanged while the count is 0.
    if (userCorrectCount > 0) {
      lblUserScore.GetComponent<UILabel> ().text = userCorrectCount.ToString() + "000";
    }
    TweenScale.Begin (lblUserScore, 0.4f, new Vector3 (1.3f, 1.3f, 1.3f));
    yield return new WaitForSeconds (0.4f);
    TweenScale.Begin (lblUserScore, 0.4f, Vector3.one);
    //Wrong in accuracy mode will jump to end animation
    if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
      userCorrectCount = 0;
      StartCoroutine (endAnim ());
    } else {
      nextQuestion ();
      ufoLight.GetComponent<UISprite> ().alpha = 0;
      ufoLight.SetActive (false);
    }

  }

  /// <summary>
  /// Snaps the dragged marker to a whole number. Example: with unitBase 100, a marker 349 units
  /// from the start gives 3.49, which rounds to 3, and the marker and UFO then tween to startPosX +
  /// 300. Results above total are clamped to total.
  /// </summary>
  public void adjustUFO ()
  {
    distance = Vector3.Distance (startPoint.transform.localPosition, distancePoint.transform.localPosition) / unitBase;
    print ("distance :" + distance);
    distance = Mathf.Round (distance);
    print ("Round distance :" + distance);

    if (distance > total) {
      distance = total;
    } else if (distancePoint.transform.localPosition.x < startPosX) {
      distance = 0;
    }

    TweenPosition.Begin (distancePoint, 0.2f, new Vector3 (startPosX + (distance * unitBase), distancePoint.transform.localPosition.y, 0));
    TweenPosition.Begin (ufo, 0.2f, new Vector3 (startPosX + (distance * unitBase), ufo.transform.localPosition.y, 0));
  }

  /// <summary>
  /// Asks for this planet's questions at the difficulty stored under playerSelectedDiff, or "NULL"
  /// when none is stored; ConvertedReturnGETJSON receives the reply.
  /// </summary>
  public void GETQuestion ()
  {
    ServerRequest sr = new ServerRequest ();
    sr.Callback_GET += new ServerRequest.CallbackEventHandler (ConvertedReturnGETJSON);
    StartCoroutine (sr.wwwGETQuestion (planetID, PlayerPrefs.GetString ("playerSelectedDiff", "NULL")));
  }

  /// <summary>
  /// Parses the reply and stores the difficulty for this planet. When online it fills the
  /// high-score label with the top world score; otherwise the label reads "Offline".
  /// </summary>
  void ConvertedReturnGETJSON (string jsonStr)
  {
    print ("jsonStr : " + jsonStr);
    sQuestions = JsonConvert.DeserializeObject<JsonResponseP18> (jsonStr);
    playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString ();
    GameSetting.SetPlanetDiff (planetID, playerCurrentDifficulty);
    if (GameSetting.isOnline ()) {
      if (sQuestions.data.planet_top_score.Count != 0) {
        lblHighScore.GetComponent<UILabel> ().text = sQuestions.data.planet_top_score [0].score.ToString();
        panelResultPage.GetComponent<ResultPageScript> ().setWorldScore (sQuestions.data.planet_top_score [0].score.ToString ());
      }

    } else {
      lblHighScore.GetComponent<UILabel> ().text = "Offline";
    }

    total = sQuestions.data.questions [0].option_until_total;
    startPosX = startPoint.transform.localPosition.x;
    // Example: start and end 1000 units apart with total 10 give a unitBase of 100 per number.
    unitBase = Vector3.Distance (startPoint.transform.localPosition, endPoint.transform.localPosition) / total;
    print ("unitBase : " + unitBase);
    distance = Vector3.Distance (startPoint.transform.localPosition, distancePoint.transform.localPosition) / unitBase;
    print ("distance :" + distance);
    // Opens the choice between the game and the tutorial.
    Panel_ToTutorialConfirm ();
  }

  /// <summary>
  /// Shows the tutorial and game panels and the first question.
  /// </summary>
  IEnumerator animStart ()
  {
    panelStory.SetActive (false);
    panelTutorial.SetActive (true);
    panelGame.SetActive (true);
    print ("numOfQuestions : " + numOfQuestions);
    initialQuestion ();
    yield return new WaitForSeconds (1f);
  }

  /// <summary>
  /// Hands the story panel the parsed difficulty, the story texts and the analytics labels, then
  /// shows it; int.Parse throws if the difficulty is not an integer.
  /// </summary>
  void turnOnStory ()
  {
    int diff = int.Parse (sQuestions.data.status.difficulty);
    panelLoading.SetActive (false);

    panelStory.GetComponent<StoryCardManager> ().SetStoryCardVariables (diff, "129", storyCardSpriteArray, storiesTxt129, storyTutorialText, diff, analyticCategory, analyticLabel);
    panelStory.SetActive (true);
  }

  public void startTutorial ()
  {
    StartCoroutine (animStart ());
  }
}
