/*
 * Runs a timed comparison quiz in which the player drops one of three symbol buttons (greater,
 * equal, less) into an answer slot and submits it for the question on screen. Start asks
 * ServerRequest for the questions, and the callback stores them in sQuestions and opens the choice
 * between tutorial and game. animStart shows question 0, checkResult passes each submission to
 * animGear (or to Tutorial_AnimSubmit while the tutorial flag is set), and nextQuestion runs
 * animNextQuestion to show the following one. Update counts down the per-question timer and starts
 * timeOut when it runs out. The isNextQuestionReady flag gates both input and the timer;
 * showEndResult scores the round, posts it and opens the result page.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class GameManagerP07 : MonoBehaviour
{
    /// <summary>
    /// Shown only on the result page, where showEndResult passes it to setScore.
    /// </summary>
    public string gameTitle = "The Game";
    public string planetID;
    /// <summary>
    /// Passed unchanged to the result page together with the rank that calculateGameResult returns.
    /// </summary>
    public string[] rankNameArr = { "Explorer", "Puzzle Solver", "Fortune Seeker", "Treasure Hunter", "Treasure Raider" };
    /// <summary>
    /// When this is ACCURACY, animGear ends the whole round at the first wrong answer instead of
    /// moving on.
    /// </summary>
    public GameSetting.GameTypeID gameTypeID;
    /// <summary>
    /// Chooses the question layout: P07 writes each side as one joined label, while P07ReSkin
    /// splits fractions into upper and lower labels, hides the single labels and uses different
    /// hinge positions.
    /// </summary>
    public GameType currentGameType;
    public enum GameType
    {
        P07,
        P07ReSkin
    }

    /// <summary>
    /// The round ends when currentQuestionCount equals this value in either next-question
    /// coroutine; the check is an equality, so the count is expected to rise by one per question
    /// from zero.
    /// </summary>
    public int numOfQuestions = 10;

    public GameObject userAnswerSlot, userAnswerPanel;
    public GameObject lblQuestion, lblLeft1, lblRight1, imgGear, spriteGear;
    /// <summary>
    /// posArr spots used by the code: 0, 1 and 2 are the end points for &gt;, = and &lt;; 3 is the
    /// standing spot at the gear; 4 is where the player reappears for a new question; 5 is the
    /// first stop on the walk after a submission. nextQuestion pairs btnP07Arr[i] with
    /// lblSymbols[i] for i from 0 to 2.
    /// </summary>
    public GameObject[] posArr, btnP07Arr;
    public GameObject objPlayer, spritePlayer;
    public GameObject bgBack, bgFront, imgTransition, imgHinge;
    /// <summary>
    /// On each submission the clockwise gears turn to 179 degrees and the others to 16.3; both
    /// next-question coroutines set them back to 0 and 162.3.
    /// </summary>
    public GameObject[] bgGearsClockwise, bgGearsCounterClockwise;
    public GameObject panelLoading, particleSlot, panelTutorial, panelResultPage;
    public GameObject[] objPlayerHealthArr;
    public GameObject progressBar;
    public GameObject panelGame, lblUserScore, lblHighScore, panelGui, panelStory;
    public Sprite[] storyCardSpriteArray;
    public GameObject[] chestArr;
    public GameObject bgObj;
    public GameObject[] bgArr;
    public GameObject[] lblSymbols;
    public GameObject panelFeedback2, progressBarPanel;
    public GameObject correctCard, wrongCard;
    public GameObject left1, left2, right1, right2;
    public GameObject lblLeftUpside, lblLeftUpside2, lblLeftDownside, lblLeftDownside2, lblLeftEquation, lblRightUpside, lblRightUpside2, lblRightDownside, lblRightDownside2, lblRightEquation;
    public GameObject lblLeftAll, lblRightAll;
    /// <summary>
    /// When isTimerOn is set, Update gives each question totalGameTime seconds; gameTime holds the
    /// seconds left and gameTimeFloat the fraction used for the fill bar.
    /// </summary>
    public bool isTimerOn = false;
    public GameObject objTimer, fillTimer;
    public float totalGameTime;
    float gameTime;
    private float gameTimeFloat = 0;

    int currentQuestionId;
    string userAnswer;
    float degreeOfGear;
    int finalDestinationIndex;
    /// <summary>
    /// Filled only by ConvertedReturnGETJSON; every method that reads a question depends on that
    /// callback having run first.
    /// </summary>
    private JsonResponseP07 sQuestions;
    /// <summary>
    /// The copy of panelLoading that Start creates under the NGUI root; turnOnStory hides it.
    /// </summary>
    private GameObject loading;
    private int userCorrectCount, currentQuestionCount;
    private float multiplier;
    private bool isAcquiredSpeedBadge, isAcquiredAccuracyBadge, isPassed;
    private int rank;
    /// <summary>
    /// Counts down from 240 in Update until isGameEnded is set and is never reset per question; the
    /// value left at the end goes to calculateGameResult.
    /// </summary>
    float timeBonus = 240.0f;
    private List<AnswerP07> userAnswerArr;
    /// <summary>
    /// isNextQuestionReady is true only from the end of a question's show animation until a
    /// submission or a timeout; checkResult and the timer in Update both require it.
    /// </summary>
    private bool isGameEnded, isNextQuestionReady;
    /// <summary>
    /// Distance bgObj slides to the left on every scored answer in animGear.
    /// </summary>
    float sizeOfBg = 1656;
    /// <summary>
    /// Where the hinge tweens to when a question appears; set per game type in Start, while the
    /// next-question coroutines snap it back to an off-screen start first.
    /// </summary>
    Vector3 posHinge;
    public MusicManagerP07 musicManager;
    public GameObject timerAudioSourceObject;
    private string playerCurrentDifficulty;

    /// <summary>
    /// Reached from turnOnStory once questions have loaded and offers the choice between
    /// Panel_ToGame and Panel_ToTutorial. panelLoading here is the template, not the visible copy
    /// held in loading.
    /// </summary>
    public void Panel_ToTutorialConfirm()
    {
        panelLoading.SetActive(false);

        panelStory.SetActive(false);
        panel_TutorialConfirm.SetActive(true);
    }
    public void Panel_ToGame()
    {
        panelLoading.SetActive(false);
        panelStory.SetActive(false);
        panel_TutorialConfirm.SetActive(false);
        // Starts a normal scored round; bool_TutorialBool stays false, so checkResult sends
        // submissions to animGear.
        startGame();
    }
    public void Panel_ToTutorial()
    {
        panelStory.SetActive(false);
        panel_TutorialConfirm.SetActive(false);
        // The flag has to be set before Tutorial_NextStep, because that method only advances the
        // step index while the flag is true; it also makes checkResult use Tutorial_AnimSubmit and
        // stops the timer in Update.
        bool_TutorialBool = true;
        Tutorial_NextStep();
        startGame();
    }
    #region Tutorial
    /// <summary>
    /// Index of the tutorial step Tutorial_NextStep will show next; it is advanced after each shown
    /// step and moved further by Tutorial_AnimSubmit.
    /// </summary>
    int int_TutorialInt = 0;
    bool bool_TutorialBool = false;
    public GameObject panel_TutorialConfirm;
    public List<GameObject> list_TutorialSteps = new List<GameObject>();

    /// <summary>
    /// Plays the same submission animation as animGear but without the background slide and tint,
    /// the score, the progress bar or a recorded answer; correctness only decides which tutorial
    /// step comes next.
    /// </summary>
    IEnumerator Tutorial_AnimSubmit()
    {
        Debug.Log("Tutorial Submit");
        foreach (GameObject tmpBtn in btnP07Arr)
        {
            tmpBtn.GetComponent<BoxCollider2D>().enabled = false;
        }

        // The name of the slot's first child picks the answer symbol, the gear angle and the
        // destination spot; for example btnEqual gives "=", 90 degrees and posArr[1]. An unknown
        // name keeps the values left by the previous submission.
        switch (userAnswerSlot.transform.GetChild(0).gameObject.name)
        {
            case "btnMore":
                userAnswer = ">";
                degreeOfGear = 120;
                finalDestinationIndex = 0;
                break;
            case "btnEqual":
                userAnswer = "=";
                degreeOfGear = 90;
                finalDestinationIndex = 1;
                break;
            case "btnLess":
                userAnswer = "<";
                degreeOfGear = 60;
                finalDestinationIndex = 2;
                break;
            default:
                Debug.Log("Eeerrror");
                break;

        }

        print("userAnswer : " + userAnswer);
        print("sQuestions.data.questions[currentQuestionId].answers.answer : " + sQuestions.data.questions[currentQuestionId].answers.answer);

        yield return new WaitForSeconds(1f);
        // The symbol labels are detached from their buttons so they do not spin with the chosen
        // button; nextQuestion attaches them again. This needs at least three entries in
        // lblSymbols.
        for (int i = 0; i < 3; i++)
        {
            lblSymbols[i].transform.parent = null;
        }

        // The chosen button spins for 2.3 s while the main gear turns to the answer's angle over 1
        // s.
        TweenRotation.Begin(userAnswerSlot.transform.GetChild(0).gameObject, 2.3f, Quaternion.Euler(new Vector3(0, 0, 359)));
        musicManager.PlayWheelSpinningAudio();

        TweenRotation.Begin(imgGear, 1, Quaternion.Euler(new Vector3(0, 0, degreeOfGear)));
        foreach (var tmpObj in bgGearsClockwise)
        {
            TweenRotation.Begin(tmpObj, 1, Quaternion.Euler(new Vector3(0, 0, 179)));
        }

        foreach (var tmpObj in bgGearsCounterClockwise)
        {
            TweenRotation.Begin(tmpObj, 1, Quaternion.Euler(new Vector3(0, 0, 16.3f)));
        }

        yield return new WaitForSeconds(1);
        musicManager.StopFeedbackAudio();

        spritePlayer.GetComponent<UISprite>().spriteName = "hero1@sprite";
        spritePlayer.GetComponent<UISpriteAnimation>().namePrefix = "hero";
        spritePlayer.GetComponent<UISpriteAnimation>().enabled = true;

        musicManager.PlayCharWalkingAudio();
        // The player walks to posArr[5] in 0.5 s and then to the spot chosen by the answer in 1 s;
        // the waits match those durations.
        TweenPosition.Begin(objPlayer, 0.5f, posArr[5].transform.localPosition);
        spritePlayer.GetComponent<UISpriteAnimation>().Play();
        yield return new WaitForSeconds(0.5f);

        TweenPosition.Begin(objPlayer, 1f, posArr[finalDestinationIndex].transform.localPosition);

        yield return new WaitForSeconds(1f);
        spritePlayer.GetComponent<UISpriteAnimation>().Pause();
        spritePlayer.GetComponent<UISprite>().spriteName = "stand@sprite";
        spritePlayer.GetComponent<UISprite>().MakePixelPerfect();
        musicManager.StopFeedbackAudio();

        yield return new WaitForSeconds(0.5f);
        // An exact string comparison, so the server's answer must be one of ">", "=" or "<" as set
        // by the switch above.
        if (userAnswer == sQuestions.data.questions[currentQuestionId].answers.answer)
        {
            Debug.Log("Correct !");
            spritePlayer.GetComponent<UISprite>().spriteName = "Win";
            spritePlayer.GetComponent<UISprite>().MakePixelPerfect();
            musicManager.PlayDiamondFoundAudio();

            yield return new WaitForSeconds(1f);
            SetCorrect();
            yield return new WaitForSeconds(1.5f);

            // On a correct answer the index jumps one ahead before the next step is shown;
            // starting from index 1 after Panel_ToTutorial, step 2 appears and the index ends at
            // 3.
            int_TutorialInt++;
            Tutorial_NextStep();
        }
        else
        {
            musicManager.PlayExplosionAudio();
            Debug.Log("Sure Kena One...");

            spritePlayer.GetComponent<UISprite>().spriteName = "Vector Smart Object@sprite";
            spritePlayer.GetComponent<UISprite>().MakePixelPerfect();
            spritePlayer.GetComponent<UISprite>().color = Color.grey;

            yield return new WaitForSeconds(0.5f);
            SetWrong();
            yield return new WaitForSeconds(1.5f);
            // On a wrong answer the step at the current index is shown and the decrement undoes
            // the advance, so starting from index 1, step 1 appears and the index stays 1; each
            // wrong answer repeats the same step.
            Tutorial_NextStep();
            int_TutorialInt--;
        }

        // While the tutorial flag is set, animNextQuestion leaves currentQuestionId alone. The
        // tutorial therefore keeps replaying question 0. Once the tutorial ends, the scored run
        // starts at question 0.
        if (!bool_TutorialBool)
        {
            currentQuestionCount--;
            currentQuestionId--;
        }
        // nextQuestion runs for both outcomes, so the player keeps answering until the tutorial
        // runs out of steps.
        nextQuestion();
    }

    /// <summary>
    /// Hides every step and shows the one at int_TutorialInt. When the index reaches the list count
    /// no step is shown, the tutorial flag is cleared and the index goes back to 0; with 3 steps,
    /// index 3 ends the tutorial and a later Panel_ToTutorial starts again at step 0.
    /// </summary>
    public void Tutorial_NextStep()
    {
        Debug.Log("Tutorial Step " + int_TutorialInt);
        foreach (GameObject tmpStep in list_TutorialSteps)
        {
            tmpStep.SetActive(false);
        }

        if (int_TutorialInt < list_TutorialSteps.Count)
        {
            list_TutorialSteps[int_TutorialInt].SetActive(true);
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
    #endregion
    /// <summary>
    /// Runs every frame: counts down timeBonus for the whole round and, when enabled, the
    /// per-question timer.
    /// </summary>
    private void Update()
    {
        if (timeBonus > 0 && !isGameEnded)
        {
            timeBonus -= Time.deltaTime;
        }

        // The timer only runs while a question accepts input and no tutorial is active, so it
        // pauses during every animation.
        if (isTimerOn && isNextQuestionReady && !bool_TutorialBool)
        {
            if (gameTime >= 0f)
            {
                gameTime -= Time.deltaTime;
                // For example, with totalGameTime 20 and 8 seconds left the fraction is 0.4, which
                // picks the middle colour; below 0.2 the last colour is used. At exactly 0.5 or
                // 0.2 neither branch runs and the previous colour stays.
                gameTimeFloat = gameTime / totalGameTime;

                if (gameTimeFloat < 0.5 && gameTimeFloat > 0.2f)
                {
                    fillTimer.GetComponent<UI2DSprite>().color = new Color32((byte)219, (byte)201, (byte)45, (byte)255);
                }
                else if (gameTimeFloat < 0.2f)
                {
                    fillTimer.GetComponent<UI2DSprite>().color = new Color32((byte)219, (byte)45, (byte)63, (byte)255);
                }

                fillTimer.GetComponent<UI2DSprite>().fillAmount = gameTimeFloat;

                // The timer sound object is switched on while counting; checkResult, timeOut and
                // showEndResult switch it off.
                if (!timerAudioSourceObject.activeSelf)
                {
                    timerAudioSourceObject.SetActive(true);
                }
            }
            else if (gameTime < 0f && !isGameEnded)
            {
                // Clearing isNextQuestionReady first keeps this branch and checkResult from
                // running again before timeOut finishes, and gameTime is refilled so the next
                // question starts at full time.
                isNextQuestionReady = false;
                gameTime = totalGameTime;
                // The scale and rotation tweens on the timer are enabled to shake it; both
                // next-question coroutines disable them and restore scale and rotation.
                objTimer.GetComponent<TweenScale>().enabled = true;
                objTimer.GetComponent<TweenRotation>().enabled = true;
                StartCoroutine(timeOut());
            }
        }
    }

    /// <summary>
    /// Handles a question whose time ran out as a wrong answer: buttons off, wrong card, an answer
    /// recorded with correct "0", and the progress bar marked for the current id before
    /// animNextQuestionForTimeOut advances it. userCorrectCount is untouched, and ACCURACY mode
    /// does not end the round on this path.
    /// </summary>
    IEnumerator timeOut()
    {
        timerAudioSourceObject.SetActive(false);

        foreach (GameObject tmpBtn in btnP07Arr)
        {
            tmpBtn.GetComponent<BoxCollider2D>().enabled = false;
        }

        SetWrong();
        yield return new WaitForSeconds(1.5f);

        AnswerP07 userAnswerP07 = new AnswerP07();
        userAnswerP07.correct = "0";
        userAnswerP07.question_id = sQuestions.data.questions[currentQuestionId].id;
        // userAnswer is not set here, so the recorded answer is whatever the last submission
        // wrote.
        userAnswerP07.answer = userAnswer;
        userAnswerArr.Add(userAnswerP07);

        progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQuestionId, false);
        StartCoroutine(animNextQuestionForTimeOut());
    }

    // Use this for initialization
    void Start()
    {

        correctCard.SetActive(false);
        wrongCard.SetActive(false);

        // Start fills the timer; gameTime is refilled again each time a new question appears.
        gameTime = totalGameTime;

        musicManager.PlayBMGAudio();
        timerAudioSourceObject.SetActive(false);

        userAnswerArr = new List<AnswerP07>();

        // The answer buttons stay disabled until animStart has shown the first question.
        foreach (GameObject tmpBtn in btnP07Arr)
        {
            tmpBtn.GetComponent<BoxCollider2D>().enabled = false;
        }

        // NGUITools.AddChild puts a copy of panelLoading under the object tagged NGUIRoot, so such
        // an object must exist in the scene.
        loading = NGUITools.AddChild(GameObject.FindGameObjectWithTag("NGUIRoot"), panelLoading);
        loading.SetActive(true);

        if (currentGameType == GameType.P07)
        {
            posHinge = new Vector3(-220, 0, 0);
        }
        else if (currentGameType == GameType.P07ReSkin)
        {
            posHinge = new Vector3(-265, -10, 0);

            lblLeft1.SetActive(false);
            lblRight1.SetActive(false);
        }

        // The locally saved difficulty is only a first value; ConvertedReturnGETJSON replaces it
        // with the server's.
        playerCurrentDifficulty = GameSetting.GetPlanetDiff(planetID);

        print("playerDiff : " + playerCurrentDifficulty);

        GETQuestion();
    }

    /// <summary>
    /// The callback is added before the request coroutine starts, so the response reaches
    /// ConvertedReturnGETJSON. The difficulty sent comes from the PlayerPrefs key
    /// playerSelectedDiff, with the literal text "NULL" when the key is missing.
    /// </summary>
    public void GETQuestion()
    {
        ServerRequest sr = new ServerRequest();
        sr.Callback_GET += ConvertedReturnGETJSON;
        StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    void ConvertedReturnGETJSON(string jsonStr)
    {
        print("jsonStr : " + jsonStr);

        sQuestions = JsonConvert.DeserializeObject<JsonResponseP07>(jsonStr);
        // The server's difficulty overwrites the local value and is saved for this planet through
        // SetPlanetDiff.
        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

        if (GameSetting.isOnline())
        {
            // The high score is shown only when online and the list has an entry; with an empty
            // list the label keeps its scene text, which showEndResult later passes to the result
            // page.
            if (sQuestions.data.planet_top_score.Count != 0)
            {
                lblHighScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
                panelResultPage.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
            }
        }
        else
        {
            lblHighScore.GetComponent<UILabel>().text = "Offline";
        }

        // Loading ends here, which leads to the tutorial confirmation panel.
        turnOnStory();
    }

    /// <summary>
    /// Lays out the fraction widgets for P07ReSkin. An empty second part centres the first part at
    /// x 3 and hides the second; otherwise the parts sit at x -121 and 121 with the operator label
    /// between them. Only string.Empty counts as empty, so a null second part takes the two-part
    /// layout.
    /// </summary>
    void checkQuestion()
    {
        if (sQuestions.data.questions[currentQuestionId].questions.left_question_2 == string.Empty)
        {
            print("Left Side Part 2 Is Empty");
            lblLeftEquation.SetActive(false);
            left1.transform.localPosition = new Vector3(3, 3, 0);
            left2.SetActive(false);
        }
        else
        {
            print("Left Side part 2 Got Stuff");
            lblLeftEquation.SetActive(true);
            left1.transform.localPosition = new Vector3(-121, 3, 0);
            left2.SetActive(true);
            left2.transform.localPosition = new Vector3(121, 3, 0);
        }

        if (sQuestions.data.questions[currentQuestionId].questions.right_question_2 == string.Empty)
        {
            print("Right part 2 Is Empty");
            lblRightEquation.SetActive(false);
            right1.transform.localPosition = new Vector3(3, 3, 0);
            right2.SetActive(false);
        }
        else
        {
            print("Right part 2 have question");
            lblRightEquation.SetActive(true);
            right1.transform.localPosition = new Vector3(-121, 3, 0);
            right2.SetActive(true);
            right2.transform.localPosition = new Vector3(121, 3, 0);
        }
    }

    public void startGame()
    {
        StartCoroutine(animStart());
    }

    /// <summary>
    /// Shows the first question: hinge in, gear fade-in, player walk to posArr[3], labels filled
    /// and pulsed, and only then buttons enabled and isNextQuestionReady set.
    /// </summary>
    IEnumerator animStart()
    {
        panelGame.SetActive(true);
        panelTutorial.SetActive(false);
        // Always starts at question 0, including after the tutorial.
        currentQuestionId = 0;

        if (currentGameType == GameType.P07ReSkin)
        {
            // The layout is set before the text so hidden parts stay hidden while the labels are
            // filled.
            checkQuestion();
        }

        UITweener tp = TweenPosition.Begin(imgHinge, 1, posHinge);
        tp.method = UITweener.Method.EaseIn;

        yield return new WaitForSeconds(1);
        TweenAlpha.Begin(spriteGear, 1, 1, 0);

        spritePlayer.GetComponent<UISprite>().spriteName = "hero1@sprite";
        spritePlayer.GetComponent<UISpriteAnimation>().namePrefix = "hero";
        spritePlayer.GetComponent<UISpriteAnimation>().enabled = true;
        spritePlayer.GetComponent<UISpriteAnimation>().Play();
        TweenPosition.Begin(objPlayer, 1, posArr[3].transform.localPosition);

        yield return new WaitForSeconds(1);
        spritePlayer.GetComponent<UISpriteAnimation>().Pause();
        spritePlayer.GetComponent<UISprite>().spriteName = "stand@sprite";
        spritePlayer.GetComponent<UISprite>().MakePixelPerfect();
        particleSlot.SetActive(true);

        //set gui for game
        //left side question
        if (currentGameType == GameType.P07)
        {
            // P07 joins the three parts with no separator between them.
            lblLeft1.GetComponent<UILabel>().text = sQuestions.data.questions[currentQuestionId].questions.left_question_1 + sQuestions.data.questions[currentQuestionId].questions.left_question_2 + sQuestions.data.questions[currentQuestionId].questions.left_question_3;
            lblRight1.GetComponent<UILabel>().text = sQuestions.data.questions[currentQuestionId].questions.right_question_1 + sQuestions.data.questions[currentQuestionId].questions.right_question_2 + sQuestions.data.questions[currentQuestionId].questions.right_question_3;
        }
        else if (currentGameType == GameType.P07ReSkin)
        {
            var leftString = sQuestions.data.questions[currentQuestionId].questions.left_question_1;
            // Splits a fraction written as "3/4" into "3" for the upper label and "4" for the
            // lower one. A value with no '/' makes index 1 throw IndexOutOfRangeException, and
            // segments after a second '/' are ignored.
            var leftBreakString = leftString.Split('/');

            var leftUp = leftBreakString[0];
            var leftDown = leftBreakString[1];

            lblLeftUpside.GetComponent<UILabel>().text = leftUp;
            lblLeftDownside.GetComponent<UILabel>().text = leftDown;

            //right side question
            var rightString = sQuestions.data.questions[currentQuestionId].questions.right_question_1;
            var rightBreakString = rightString.Split('/');

            var rightUp = rightBreakString[0];
            var rightDown = rightBreakString[1];

            lblRightUpside.GetComponent<UILabel>().text = rightUp;
            lblRightDownside.GetComponent<UILabel>().text = rightDown;

            Debug.Log("rightUp : " + rightUp);
            Debug.Log("rightDown : " + rightDown);

            //left side part 2
            print("sQuestions.data.questions[currentQuestionId].questions.left_question_2 : " + sQuestions.data.questions[currentQuestionId].questions.left_question_2);

            print("sQuestions.data.questions[currentQuestionId].Answer : " + sQuestions.data.questions[currentQuestionId].answers.answer);

            // The second fraction and its operator are written only when the second part is
            // present; otherwise checkResult's layout has already hidden them.
            if (sQuestions.data.questions[currentQuestionId].questions.left_question_2 != string.Empty)
            {
                print("Left Side Have Extra");
                lblLeftEquation.GetComponent<UILabel>().text = sQuestions.data.questions[currentQuestionId].questions.left_question_2;

                var leftString2 = sQuestions.data.questions[currentQuestionId].questions.left_question_3;
                var leftBreakString2 = leftString2.Split('/');

                var leftUp2 = leftBreakString2[0];
                var leftDown2 = leftBreakString2[1];

                lblLeftUpside2.GetComponent<UILabel>().text = leftUp2;
                lblLeftDownside2.GetComponent<UILabel>().text = leftDown2;
            }

            //right side part 2
            if (sQuestions.data.questions[currentQuestionId].questions.right_question_2 != string.Empty)
            {
                print("Right Side Have Extra");
                lblRightEquation.GetComponent<UILabel>().text = sQuestions.data.questions[currentQuestionId].questions.right_question_2;

                var rightString2 = sQuestions.data.questions[currentQuestionId].questions.right_question_3;
                var rightBreakString2 = rightString2.Split('/');

                var rightUp2 = rightBreakString2[0];
                var rightDown2 = rightBreakString2[1];

                lblRightUpside2.GetComponent<UILabel>().text = rightUp2;
                lblRightDownside2.GetComponent<UILabel>().text = rightDown2;
            }
        }

        // The left side then the right side pulse to 1.5 times their size for 0.3 s each.
        TweenScale.Begin(lblLeftAll, 0.3f, new Vector3(1.5f, 1.5f, 1.5f));
        yield return new WaitForSeconds(0.30f);
        TweenScale.Begin(lblLeftAll, 0.3f, new Vector3(1f, 1f, 1f));

        TweenScale.Begin(lblRightAll, 0.3f, new Vector3(1.5f, 1.5f, 1.5f));
        yield return new WaitForSeconds(0.30f);
        TweenScale.Begin(lblRightAll, 0.5f, new Vector3(1f, 1f, 1f));

        // Input and the timer open only at the very end, after every label has been written.
        foreach (GameObject tmpBtn in btnP07Arr)
        {
            tmpBtn.GetComponent<BoxCollider2D>().enabled = true;
        }
        isNextQuestionReady = true;
    }

    public void checkResult()
    {
        // A submission counts only when a button sits in the slot and the question is accepting
        // input.
        if (userAnswerSlot.transform.childCount > 0 && isNextQuestionReady)
        {
            print("Answered");
            musicManager.PlayPickUpGearAudio();
            if (!bool_TutorialBool)
                StartCoroutine(animGear());
            else
            {
                StartCoroutine(Tutorial_AnimSubmit());
            }
            // StartCoroutine runs the coroutine up to its first yield before returning, so the
            // buttons are already disabled; clearing the flag also blocks a second submission and
            // pauses the timer.
            isNextQuestionReady = false;

            timerAudioSourceObject.SetActive(false);
        }
        else
        {
            print("Not Yet Answer");
            // With an empty slot, or when input is closed, every button goes back to the answer
            // panel unrotated.
            foreach (GameObject tmpObj in btnP07Arr)
            {
                tmpObj.transform.parent = userAnswerPanel.transform;
                TweenRotation.Begin(tmpObj, 0.1f, Quaternion.Euler(new Vector3(0, 0, 0)));
            }
        }
    }

    /// <summary>
    /// Plays a scored submission: maps the slotted button to an answer, spins the gears, slides and
    /// tints the background, walks the player to the chosen spot, compares with the server answer,
    /// updates score, progress bar and answer list, then either ends the round or calls
    /// nextQuestion.
    /// </summary>
    IEnumerator animGear()
    {

        AnswerP07 userAnswerP07 = new AnswerP07();
        bool isCorrect = false;

        foreach (GameObject tmpBtn in btnP07Arr)
        {
            tmpBtn.GetComponent<BoxCollider2D>().enabled = false;
        }

        // Same mapping as in the tutorial; for example btnMore gives ">", 120 degrees and
        // posArr[0].
        switch (userAnswerSlot.transform.GetChild(0).gameObject.name)
        {
            case "btnMore":
                userAnswer = ">";
                degreeOfGear = 120;
                finalDestinationIndex = 0;
                break;
            case "btnEqual":
                userAnswer = "=";
                degreeOfGear = 90;
                finalDestinationIndex = 1;
                break;
            case "btnLess":
                userAnswer = "<";
                degreeOfGear = 60;
                finalDestinationIndex = 2;
                break;
            default:
                Debug.Log("Eeerrror");
                break;

        }

        print("userAnswer : " + userAnswer);
        print("sQuestions.data.questions[currentQuestionId].answers.answer : " + sQuestions.data.questions[currentQuestionId].answers.answer);

        yield return new WaitForSeconds(1f);
        for (int i = 0; i < 3; i++)
        {
            lblSymbols[i].transform.parent = null;
        }

        TweenRotation.Begin(userAnswerSlot.transform.GetChild(0).gameObject, 2.3f, Quaternion.Euler(new Vector3(0, 0, 359)));
        musicManager.PlayWheelSpinningAudio();

        TweenRotation.Begin(imgGear, 1, Quaternion.Euler(new Vector3(0, 0, degreeOfGear)));
        foreach (var tmpObj in bgGearsClockwise)
        {
            TweenRotation.Begin(tmpObj, 1, Quaternion.Euler(new Vector3(0, 0, 179)));
        }

        foreach (var tmpObj in bgGearsCounterClockwise)
        {
            TweenRotation.Begin(tmpObj, 1, Quaternion.Euler(new Vector3(0, 0, 16.3f)));
        }

        yield return new WaitForSeconds(1);

        musicManager.StopFeedbackAudio();
        // The slide is relative to the current position, so after three answers bgObj is 3 × 1656
        // = 4968 units left of where it began.
        TweenPosition.Begin(bgObj, 1.5f, new Vector3(bgObj.transform.localPosition.x - sizeOfBg, bgObj.transform.localPosition.y, bgObj.transform.localPosition.z));
        // The tint depends on currentQuestionId from 0 to 4; from id 5 on no tint is applied and
        // the last one stays.
        foreach (var tmpObj in bgArr)
        {
            if (currentQuestionId == 0)
            {
                // HexToColor("C8C8C8FF") gives red, green and blue of 200 each with full alpha.
                TweenColor.Begin(tmpObj, 1f, HexToColor("C8C8C8FF"));
            }
            else if (currentQuestionId == 1)
            {
                TweenColor.Begin(tmpObj, 1f, HexToColor("888888FF"));
            }
            else if (currentQuestionId == 2)
            {
                TweenColor.Begin(tmpObj, 1f, HexToColor("656565FF"));
            }
            else if (currentQuestionId == 3)
            {
                TweenColor.Begin(tmpObj, 1f, HexToColor("343434FF"));
            }
            else if (currentQuestionId == 4)
            {
                TweenColor.Begin(tmpObj, 1f, HexToColor("343434FF"));
            }
        }

        spritePlayer.GetComponent<UISprite>().spriteName = "hero1@sprite";
        spritePlayer.GetComponent<UISpriteAnimation>().namePrefix = "hero";
        spritePlayer.GetComponent<UISpriteAnimation>().enabled = true;

        musicManager.PlayCharWalkingAudio();
        TweenPosition.Begin(objPlayer, 0.5f, posArr[5].transform.localPosition);
        spritePlayer.GetComponent<UISpriteAnimation>().Play();
        yield return new WaitForSeconds(0.5f);

        TweenPosition.Begin(objPlayer, 1f, posArr[finalDestinationIndex].transform.localPosition);

        yield return new WaitForSeconds(1f);
        spritePlayer.GetComponent<UISpriteAnimation>().Pause();
        spritePlayer.GetComponent<UISprite>().spriteName = "stand@sprite";
        spritePlayer.GetComponent<UISprite>().MakePixelPerfect();
        musicManager.StopFeedbackAudio();

        yield return new WaitForSeconds(0.5f);
        if (userAnswer == sQuestions.data.questions[currentQuestionId].answers.answer)
        {
            Debug.Log("Correct !");
            isCorrect = true;
            spritePlayer.GetComponent<UISprite>().spriteName = "Win";
            spritePlayer.GetComponent<UISprite>().MakePixelPerfect();
            userAnswerP07.correct = "1";
            // Only this branch raises userCorrectCount; timeouts and wrong answers leave it as is.
            userCorrectCount++;
            musicManager.PlayDiamondFoundAudio();

            yield return new WaitForSeconds(1f);
            SetCorrect();
            yield return new WaitForSeconds(1.5f);

            // The progress bar is marked with the current id before animNextQuestion advances it.
            progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQuestionId, true);
        }
        else
        {
            //fail
            musicManager.PlayExplosionAudio();
            Debug.Log("Sure Kena One...");
            isCorrect = false;

            spritePlayer.GetComponent<UISprite>().spriteName = "Vector Smart Object@sprite";
            spritePlayer.GetComponent<UISprite>().MakePixelPerfect();
            spritePlayer.GetComponent<UISprite>().color = Color.grey;

            userAnswerP07.correct = "0";

            yield return new WaitForSeconds(0.5f);
            SetWrong();
            yield return new WaitForSeconds(1.5f);
            progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQuestionId, false);
        }

        TweenScale.Begin(lblUserScore, 0.5f, new Vector3(2, 2, 2));
        yield return new WaitForSeconds(0.5f);

        // The label shows correct answers times 1000, so 4 correct shows "4000"; the result page
        // uses the score from calculateGameResult instead.
        string userScore = (userCorrectCount * 1000).ToString();

        lblUserScore.GetComponent<UILabel>().text = userScore;

        TweenScale.Begin(lblUserScore, 0.5f, new Vector3(1, 1, 1));

        // The answer is recorded after the animation; its correct flag was already set in the
        // branch above.
        userAnswerP07.question_id = sQuestions.data.questions[currentQuestionId].id;
        userAnswerP07.answer = userAnswer;
        userAnswerArr.Add(userAnswerP07);

        // In accuracy mode, the first wrong answer ends the round, with the correct count
        // set to zero before scoring.
        if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            // The correct count is cleared before showEndResult, so the score calculation gets
            // zero correct answers.
            userCorrectCount = 0;
            showEndResult();
        }
        else
        {
            nextQuestion();
        }
    }

    /// <summary>
    /// SetCorrect and SetWrong start their card coroutines on their own; callers only wait a fixed
    /// time and do not wait for them to finish.
    /// </summary>
    void SetCorrect()
    {
        StartCoroutine(correctAnim());
    }
    void SetWrong()
    {
        StartCoroutine(wrongAnim());
    }

    /// <summary>
    /// The card appears at 0.2 s and hides at 2.2 s; callers wait 1.5 s, so it stays up for about
    /// 0.7 s into the following step.
    /// </summary>
    IEnumerator correctAnim()
    {
        musicManager.PlayPFeedbackAudio();
        yield return new WaitForSeconds(0.2f);
        correctCard.SetActive(true);
        yield return new WaitForSeconds(2.0f);

        musicManager.StopFeedbackAudio();
        correctCard.SetActive(false);
    }

    /// <summary>
    /// The card shows at once for 2 s; callers wait 1.5 s, so it stays up for about 0.5 s into the
    /// following step.
    /// </summary>
    IEnumerator wrongAnim()
    {
        musicManager.PlayNFeedbackAudio();

        wrongCard.SetActive(true);
        yield return new WaitForSeconds(2.0f);

        musicManager.StopFeedbackAudio();
        wrongCard.SetActive(false);
    }

    /// <summary>
    /// Resets the buttons and symbol labels, then starts animNextQuestion; used after scored
    /// answers and after every tutorial submission.
    /// </summary>
    public void nextQuestion()
    {
        foreach (GameObject tmpObj in btnP07Arr)
        {
            tmpObj.transform.parent = userAnswerPanel.transform;
            TweenRotation.Begin(tmpObj, 0.1f, Quaternion.Euler(new Vector3(0, 0, 0)));
        }

        // Each symbol label goes back under the button with the same index, 11 units below its
        // centre.
        for (int i = 0; i < 3; i++)
        {
            lblSymbols[i].transform.parent = btnP07Arr[i].transform;
            lblSymbols[i].transform.localPosition = new Vector3(0, -11, 0);
            // Turning each label off and on again makes Unity run OnDisable and OnEnable on it and
            // its components.
            lblSymbols[i].SetActive(false);
            lblSymbols[i].SetActive(true);
        }
        StartCoroutine(animNextQuestion());
    }

    /// <summary>
    /// Moves from one question to the next: resets the timer display, advances the counters, walks
    /// the player off and back, ends the round when the count is reached, resets gears and hinge,
    /// writes the new labels and opens input.
    /// </summary>
    IEnumerator animNextQuestion()
    {
        // The timer is refilled here while isNextQuestionReady is false, so it does not tick
        // during this animation.
        if (isTimerOn)
        {
            gameTime = totalGameTime;

            fillTimer.GetComponent<UI2DSprite>().color = new Color32((byte)45, (byte)219, (byte)134, (byte)255);
            fillTimer.GetComponent<UI2DSprite>().fillAmount = 1;

            objTimer.GetComponent<TweenScale>().enabled = false;
            objTimer.GetComponent<TweenRotation>().enabled = false;

            objTimer.transform.localScale = Vector3.one;
            objTimer.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }

        if (!bool_TutorialBool)
        {
            currentQuestionCount++;
            currentQuestionId++;
        }

        if (currentGameType == GameType.P07ReSkin)
        {
            checkQuestion();
        }

        spritePlayer.GetComponent<UISprite>().spriteName = "hero1@sprite";
        spritePlayer.GetComponent<UISpriteAnimation>().namePrefix = "hero";
        spritePlayer.GetComponent<UISpriteAnimation>().enabled = true;

        // The player walks 600 units to the right off-screen, then after one second is snapped to
        // posArr[4].
        TweenPosition.Begin(objPlayer, 0.5f, new Vector3(objPlayer.transform.localPosition.x + 600, objPlayer.transform.localPosition.y, objPlayer.transform.localPosition.z));
        spritePlayer.GetComponent<UISpriteAnimation>().Play();

        yield return new WaitForSeconds(1f);
        objPlayer.transform.localPosition = posArr[4].transform.localPosition;

        //gear
        spriteGear.GetComponent<UISprite>().alpha = 0;

        //Hinge
        if (currentGameType == GameType.P07)
        {
            imgHinge.transform.localPosition = new Vector3(-400, 0, 0);
        }
        else if (currentGameType == GameType.P07ReSkin)
        {
            imgHinge.transform.localPosition = new Vector3(-450, -10, 0);
        }

        yield return new WaitForSeconds(0.3f);
        // With numOfQuestions 10, the tenth answer raises the count from 9 to 10 and showEndResult
        // runs.
        if (currentQuestionCount == numOfQuestions)
        {
            showEndResult();
        }

        foreach (var tmpObj in bgGearsClockwise)
        {
            TweenRotation.Begin(tmpObj, 0.1f, Quaternion.Euler(new Vector3(0, 0, 0)));
        }

        foreach (var tmpObj in bgGearsCounterClockwise)
        {
            TweenRotation.Begin(tmpObj, 0.1f, Quaternion.Euler(new Vector3(0, 0, 162.3f)));
        }

        userAnswerPanel.GetComponent<UIGrid>().Reposition();
        // The transition image is moved to x 2000 at the start of every new question.
        imgTransition.transform.localPosition = new Vector3(2000, 150, 0);

        spritePlayer.GetComponent<UISprite>().spriteName = "hero1@sprite";
        // White restores the player sprite after a wrong answer turned it grey.
        spritePlayer.GetComponent<UISprite>().color = Color.white;
        spritePlayer.GetComponent<UISpriteAnimation>().namePrefix = "hero";
        spritePlayer.GetComponent<UISpriteAnimation>().enabled = true;

        spritePlayer.GetComponent<UISpriteAnimation>().Play();
        TweenPosition.Begin(objPlayer, 0.5f, posArr[3].transform.localPosition);
        // The main gear returns to 180 degrees, the start angle for the next answer's turn.
        TweenRotation.Begin(imgGear, 0.5f, Quaternion.Euler(new Vector3(0, 0, 180)));

        yield return new WaitForSeconds(0.5f);

        spritePlayer.GetComponent<UISpriteAnimation>().Pause();
        spritePlayer.GetComponent<UISprite>().spriteName = "stand@sprite";
        spritePlayer.GetComponent<UISprite>().MakePixelPerfect();

        //gui
        //set gui for game
        //left side question
        if (currentGameType == GameType.P07)
        {
            lblLeft1.GetComponent<UILabel>().text = sQuestions.data.questions[currentQuestionId].questions.left_question_1 + sQuestions.data.questions[currentQuestionId].questions.left_question_2 + sQuestions.data.questions[currentQuestionId].questions.left_question_3;
            lblRight1.GetComponent<UILabel>().text = sQuestions.data.questions[currentQuestionId].questions.right_question_1 + sQuestions.data.questions[currentQuestionId].questions.right_question_2 + sQuestions.data.questions[currentQuestionId].questions.right_question_3;

        }
        else if (currentGameType == GameType.P07ReSkin)
        {
            var leftString = sQuestions.data.questions[currentQuestionId].questions.left_question_1;
            var leftBreakString = leftString.Split('/');

            var leftUp = leftBreakString[0];
            var leftDown = leftBreakString[1];

            lblLeftUpside.GetComponent<UILabel>().text = leftUp;
            lblLeftDownside.GetComponent<UILabel>().text = leftDown;


            //right side question
            var rightString = sQuestions.data.questions[currentQuestionId].questions.right_question_1;
            var rightBreakString = rightString.Split('/');

            var rightUp = rightBreakString[0];
            var rightDown = rightBreakString[1];

            lblRightUpside.GetComponent<UILabel>().text = rightUp;
            lblRightDownside.GetComponent<UILabel>().text = rightDown;

            Debug.Log("rightUp : " + rightUp);
            Debug.Log("rightDown : " + rightDown);

            //left side part 2
            print("sQuestions.data.questions[currentQuestionId].questions.left_question_2 : " + sQuestions.data.questions[currentQuestionId].questions.left_question_2);

            if (sQuestions.data.questions[currentQuestionId].questions.left_question_2 != string.Empty)
            {
                print("Left Side Have Extra");
                lblLeftEquation.GetComponent<UILabel>().text = sQuestions.data.questions[currentQuestionId].questions.left_question_2;

                var leftString2 = sQuestions.data.questions[currentQuestionId].questions.left_question_3;
                var leftBreakString2 = leftString2.Split('/');

                var leftUp2 = leftBreakString2[0];
                var leftDown2 = leftBreakString2[1];

                lblLeftUpside2.GetComponent<UILabel>().text = leftUp2;
                lblLeftDownside2.GetComponent<UILabel>().text = leftDown2;
            }

            //right side part 2
            if (sQuestions.data.questions[currentQuestionId].questions.right_question_2 != string.Empty)
            {
                print("Right Side Have Extra");
                lblRightEquation.GetComponent<UILabel>().text = sQuestions.data.questions[currentQuestionId].questions.right_question_2;

                var rightString2 = sQuestions.data.questions[currentQuestionId].questions.right_question_3;
                var rightBreakString2 = rightString2.Split('/');

                var rightUp2 = rightBreakString2[0];
                var rightDown2 = rightBreakString2[1];

                lblRightUpside2.GetComponent<UILabel>().text = rightUp2;
                lblRightDownside2.GetComponent<UILabel>().text = rightDown2;
            }
        }
        TweenScale.Begin(lblLeftAll, 0.3f, new Vector3(1.5f, 1.5f, 1.5f));
        yield return new WaitForSeconds(0.30f);
        TweenScale.Begin(lblLeftAll, 0.3f, new Vector3(1f, 1f, 1f));

        TweenScale.Begin(lblRightAll, 0.3f, new Vector3(1.5f, 1.5f, 1.5f));
        yield return new WaitForSeconds(0.30f);
        TweenScale.Begin(lblRightAll, 0.5f, new Vector3(1f, 1f, 1f));

        UITweener tp = TweenPosition.Begin(imgHinge, 1, posHinge);
        tp.method = UITweener.Method.EaseIn;

        yield return new WaitForSeconds(0.5f);
        TweenAlpha.Begin(spriteGear, 0.5f, 1, 0);

        foreach (GameObject tmpBtn in btnP07Arr)
        {
            tmpBtn.GetComponent<BoxCollider2D>().enabled = true;
        }
        // Input and the timer open only after the hinge and gear animations have started.
        isNextQuestionReady = true;
    }

    /// <summary>
    /// Same as animNextQuestion after a timeout, except that it always advances the counters and
    /// snaps the player to posArr[4] without walking off, since the player never moved.
    /// </summary>
    IEnumerator animNextQuestionForTimeOut()
    {
        if (isTimerOn)
        {
            gameTime = totalGameTime;

            fillTimer.GetComponent<UI2DSprite>().color = new Color32((byte)45, (byte)219, (byte)134, (byte)255);
            fillTimer.GetComponent<UI2DSprite>().fillAmount = 1;

            objTimer.GetComponent<TweenScale>().enabled = false;
            objTimer.GetComponent<TweenRotation>().enabled = false;

            objTimer.transform.localScale = Vector3.one;
            objTimer.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }

        currentQuestionCount++;
        currentQuestionId++;

        if (currentGameType == GameType.P07ReSkin)
        {
            checkQuestion();
        }

        objPlayer.transform.localPosition = posArr[4].transform.localPosition;

        //gear
        spriteGear.GetComponent<UISprite>().alpha = 0;

        //Hinge
        if (currentGameType == GameType.P07)
        {
            imgHinge.transform.localPosition = new Vector3(-400, 0, 0);
        }
        else if (currentGameType == GameType.P07ReSkin)
        {
            imgHinge.transform.localPosition = new Vector3(-450, -10, 0);
        }

        yield return new WaitForSeconds(0.3f);
        if (currentQuestionCount == numOfQuestions)
        {
            showEndResult();
        }

        foreach (var tmpObj in bgGearsClockwise)
        {
            TweenRotation.Begin(tmpObj, 0.1f, Quaternion.Euler(new Vector3(0, 0, 0)));
        }

        foreach (var tmpObj in bgGearsCounterClockwise)
        {
            TweenRotation.Begin(tmpObj, 0.1f, Quaternion.Euler(new Vector3(0, 0, 162.3f)));
        }

        userAnswerPanel.GetComponent<UIGrid>().Reposition();
        imgTransition.transform.localPosition = new Vector3(2000, 150, 0);

        spritePlayer.GetComponent<UISprite>().spriteName = "hero1@sprite";
        spritePlayer.GetComponent<UISprite>().color = Color.white;
        spritePlayer.GetComponent<UISpriteAnimation>().namePrefix = "hero";
        spritePlayer.GetComponent<UISpriteAnimation>().enabled = true;

        spritePlayer.GetComponent<UISpriteAnimation>().Play();
        TweenPosition.Begin(objPlayer, 0.5f, posArr[3].transform.localPosition);
        TweenRotation.Begin(imgGear, 0.5f, Quaternion.Euler(new Vector3(0, 0, 180)));

        yield return new WaitForSeconds(0.5f);

        spritePlayer.GetComponent<UISpriteAnimation>().Pause();
        spritePlayer.GetComponent<UISprite>().spriteName = "stand@sprite";
        spritePlayer.GetComponent<UISprite>().MakePixelPerfect();

        //gui
        //set gui for game
        //left side question
        if (currentGameType == GameType.P07)
        {
            lblLeft1.GetComponent<UILabel>().text = sQuestions.data.questions[currentQuestionId].questions.left_question_1 + sQuestions.data.questions[currentQuestionId].questions.left_question_2 + sQuestions.data.questions[currentQuestionId].questions.left_question_3;
            lblRight1.GetComponent<UILabel>().text = sQuestions.data.questions[currentQuestionId].questions.right_question_1 + sQuestions.data.questions[currentQuestionId].questions.right_question_2 + sQuestions.data.questions[currentQuestionId].questions.right_question_3;

        }
        else if (currentGameType == GameType.P07ReSkin)
        {
            var leftString = sQuestions.data.questions[currentQuestionId].questions.left_question_1;
            var leftBreakString = leftString.Split('/');

            var leftUp = leftBreakString[0];
            var leftDown = leftBreakString[1];

            lblLeftUpside.GetComponent<UILabel>().text = leftUp;
            lblLeftDownside.GetComponent<UILabel>().text = leftDown;


            //right side question
            var rightString = sQuestions.data.questions[currentQuestionId].questions.right_question_1;
            var rightBreakString = rightString.Split('/');

            var rightUp = rightBreakString[0];
            var rightDown = rightBreakString[1];

            lblRightUpside.GetComponent<UILabel>().text = rightUp;
            lblRightDownside.GetComponent<UILabel>().text = rightDown;

            Debug.Log("rightUp : " + rightUp);
            Debug.Log("rightDown : " + rightDown);

            //left side part 2
            print("sQuestions.data.questions[currentQuestionId].questions.left_question_2 : " + sQuestions.data.questions[currentQuestionId].questions.left_question_2);

            if (sQuestions.data.questions[currentQuestionId].questions.left_question_2 != string.Empty)
            {
                print("Left Side Have Extra");
                lblLeftEquation.GetComponent<UILabel>().text = sQuestions.data.questions[currentQuestionId].questions.left_question_2;

                var leftString2 = sQuestions.data.questions[currentQuestionId].questions.left_question_3;
                var leftBreakString2 = leftString2.Split('/');

                var leftUp2 = leftBreakString2[0];
                var leftDown2 = leftBreakString2[1];

                lblLeftUpside2.GetComponent<UILabel>().text = leftUp2;
                lblLeftDownside2.GetComponent<UILabel>().text = leftDown2;
            }

            //right side part 2
            if (sQuestions.data.questions[currentQuestionId].questions.right_question_2 != string.Empty)
            {
                print("Right Side Have Extra");
                lblRightEquation.GetComponent<UILabel>().text = sQuestions.data.questions[currentQuestionId].questions.right_question_2;

                var rightString2 = sQuestions.data.questions[currentQuestionId].questions.right_question_3;
                var rightBreakString2 = rightString2.Split('/');

                var rightUp2 = rightBreakString2[0];
                var rightDown2 = rightBreakString2[1];

                lblRightUpside2.GetComponent<UILabel>().text = rightUp2;
                lblRightDownside2.GetComponent<UILabel>().text = rightDown2;
            }
        }
        TweenScale.Begin(lblLeftAll, 0.3f, new Vector3(1.5f, 1.5f, 1.5f));
        yield return new WaitForSeconds(0.30f);
        TweenScale.Begin(lblLeftAll, 0.3f, new Vector3(1f, 1f, 1f));

        TweenScale.Begin(lblRightAll, 0.3f, new Vector3(1.5f, 1.5f, 1.5f));
        yield return new WaitForSeconds(0.30f);
        TweenScale.Begin(lblRightAll, 0.5f, new Vector3(1f, 1f, 1f));

        UITweener tp = TweenPosition.Begin(imgHinge, 1, posHinge);
        tp.method = UITweener.Method.EaseIn;

        yield return new WaitForSeconds(0.5f);
        TweenAlpha.Begin(spriteGear, 0.5f, 1, 0);

        foreach (GameObject tmpBtn in btnP07Arr)
        {
            tmpBtn.GetComponent<BoxCollider2D>().enabled = true;
        }
        isNextQuestionReady = true;
    }

    /// <summary>
    /// Moves the progress fill toward the share of questions done over 2 seconds; the float cast
    /// keeps the division from truncating, so 4 of 10 gives 0.4. Each frame lerps from the current
    /// fill with factor t/2, so the fill approaches the target quickly and the factor nears 1 by
    /// the last frame.
    /// </summary>
    IEnumerator Recharge()
    {
        float targetValue = (float)currentQuestionCount / numOfQuestions;
        float myAnimationDuration = 2f;

        float t = 0f;
        UISprite tmpSprite = progressBar.GetComponent<UISprite>();
        while (t < myAnimationDuration)
        {
            tmpSprite.fillAmount = Mathf.Lerp(tmpSprite.fillAmount, targetValue, t / myAnimationDuration);
            t += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Ends the round: stops the audio, computes the result, posts it to the server and switches
    /// from the game panels to the result page.
    /// </summary>
    public void showEndResult()
    {
        musicManager.StopBMGAudio();
        timerAudioSourceObject.SetActive(false);
        // isGameEnded freezes timeBonus and stops the timeout branch in Update.
        isGameEnded = true;

        string playerDiff = sQuestions.data.status.difficulty.ToString();
        Debug.Log("game end and calculating score");
        GameResult gr = new GameResult();

        // Passes the correct count, currentQuestionId as the number of questions reached, and
        // whatever timeBonus is left.
        gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), playerDiff, userCorrectCount, currentQuestionId, timeBonus, 60);

        print("gr.userScore : " + gr.userScore);

        JsonResultP07 results = new JsonResultP07();

        JSONP07Badges tmpBadge = new JSONP07Badges();
        // bool.ToString writes the badge and pass flags as "True" or "False".
        tmpBadge.accuracy = gr.isAcquiredAccuracyBadge.ToString();
        tmpBadge.speed = gr.isAcquiredSpeedBadge.ToString();

        results.score = gr.userScore.ToString();
        results.status = gr.isPassed.ToString();
        results.difficulty = sQuestions.data.status.difficulty.ToString();
        results.badges = tmpBadge;
        // The answer list holds both submitted and timed-out questions; in ACCURACY mode its last
        // entry is the wrong one.
        results.answers = userAnswerArr;

        string jsonResult = JsonConvert.SerializeObject(results);

        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += sr_PostCallBack;
        // The callback is added before the POST starts; sr_PostCallBack only logs the reply.
        StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), jsonResult));

        particleSlot.SetActive(false);
        // The result page opens at once and does not wait for the POST to finish.
        panelResultPage.SetActive(true);
        panelGame.SetActive(false);
        panelGui.SetActive(false);

        panelResultPage.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(), gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, playerDiff, gameTitle, rankNameArr, lblHighScore.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
    }
    void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }
    /// <summary>
    /// Called after the questions load: hides the loading copy, shows the game panel and opens the
    /// tutorial confirmation.
    /// </summary>
    void turnOnStory()
    {
        loading.SetActive(false);

        panelGame.SetActive(true);
        Panel_ToTutorialConfirm();
    }

    /// <summary>
    /// Shows the tutorial panel and hides the story panel; animStart hides the tutorial panel
    /// again.
    /// </summary>
    public void startTutorial()
    {
        panelTutorial.SetActive(true);
        panelStory.SetActive(false);
    }

    /// <summary>
    /// Reads the first six characters as red, green and blue hex pairs; "888888FF" gives 136 for
    /// each channel. Characters after the sixth are ignored and alpha is always 255, while a string
    /// shorter than six characters makes Substring throw.
    /// </summary>
    private Color HexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

        return new Color32(r, g, b, 0xFF);
    }
}
