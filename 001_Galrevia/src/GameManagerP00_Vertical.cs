/*
 * Runs one vertical quiz round in which a player's answers push a red-versus-blue tug-of-war while
 * a countdown timer runs. GETQuestion loads the question and opponent data and hands each
 * opponent's ghost data to a bot. A later startGame call runs a visual countdown and then enables
 * the answer buttons. Each button press goes through submitAnswer, animPlayer, receiveScore and
 * animBackGround, and then animNext brings in the next question. The round ends when the timer
 * runs out or the score gap reaches 90% of totalCapacity. endGame then fills the leaderboard,
 * animates the winning side and the experience bar, and finally posts the result. Update reads
 * currentGameState every frame to drive the timer and to lock the buttons.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using System.Text;

public class GameManagerP00_Vertical : MonoBehaviour
{

    /// <summary>
    /// Appended to GameSetting.DOMAIN_NAME, with gameType added after it, to build the question
    /// request URL.
    /// </summary>
    public string GETQuestionUrl;
    /// <summary>
    /// Appended to GameSetting.DOMAIN_NAME to build the URL that postResult sends the final result
    /// to.
    /// </summary>
    public string POSTAnswerUrl;

    public string gameType;

    /// <summary>
    /// Update branches on this value. pause and goingToEnd turn the answer colliders off every
    /// frame, and start runs the timer. The flow is pause, then start once the countdown finishes,
    /// then goingToEnd when time runs out or the tug-of-war limit is hit.
    /// </summary>
    public enum gameState
    {
        pause,
        start,
        goingToEnd,
        End
    }
    public gameState currentGameState;

    public GameObject lblQuestion;
    public GameObject bgo;
    public GameObject playerAvatar;
    public GameObject[] alliedArr;
    public GameObject[] enemyArr;
    public GameObject imgCorrect;
    public GameObject imgWrong;
    public GameObject lblWin;
    public GameObject lblLose;

    public GameObject panelGame;
    public GameObject panelEndGame;
    public GameObject panelLoading;

    public GameObject btnA;
    public GameObject btnB;
    public GameObject btnC;
    public GameObject btnD;
    public GameObject lblButtonA;
    public GameObject lblButtonB;
    public GameObject lblButtonC;
    public GameObject lblButtonD;
    public GameObject playerLightning;
    public GameObject fillTimer;


    public GameObject blueBeam;
    public GameObject redBeam;
    public GameObject redSpark;
    public GameObject blueSpark;
    public GameObject outerLaserBlue;
    public GameObject outerLaserRed;
    public GameObject blueSheild;
    public GameObject redSheild;
    public GameObject redBubble;
    public GameObject blueBubble;

    public GameObject lblScoreFriendly;
    public GameObject lblScoreEnemy;
    public GameObject lblScorePlayer;

    public AudioClip[] s_chargeArr;
    public AudioClip[] s_shootArr;
    public AudioClip s_done;
    public AudioClip s_win;
    public AudioClip s_lose;
    public AudioClip[] s_correctArr;
    public AudioClip s_wrong;
    public AudioClip s_lastShot;
    public AudioClip s_lastBurst;

    /// <summary>
    /// Seconds remaining. Update subtracts frame time from it while in start and clamps it to 0
    /// when it expires. Its inspector value also sets the round length, because startGame copies it
    /// into totalGameTime.
    /// </summary>
    public double gameTimeCountDown = 180;
    /// <summary>
    /// Denominator for the timer bar. For example, 90 seconds left of 180 gives a fill of 0.5.
    /// </summary>
    public double totalGameTime;

    public GameObject questionHolder;

    // array to hold all ghost prefabs
    public GameObject[] botArr;

    /// <summary>
    /// Set by setNumberOfPlayers. It caps the ghost setup loop and fixes the leaderboard size at
    /// numberOfBot + 1 entries. It stays 0 if setNumberOfPlayers never receives 1, 2 or 3.
    /// </summary>
    private int numberOfBot;

    /// <summary>
    /// Every question read goes through player[0].question[currentQID], so this must be loaded
    /// before startGame runs.
    /// </summary>
    private JsonResponsePMulti01 sQuestions;
    /// <summary>
    /// Counts failed question fetches. It is never reset, so all GETQuestion calls share one budget
    /// of five retries.
    /// </summary>
    private int wwwCallCount = 0;
    /// <summary>
    /// Final scores passed to collectingScore. They are sorted and laid out only once the list
    /// holds numberOfBot + 1 entries.
    /// </summary>
    private List<int> leaderBoardList = new List<int>();

    //local attribute

    private string playerAnswer;
    private string playerAnswerOption;
    /// <summary>
    /// Seconds since the round started. It is not reset per question, so each recorded
    /// complete_time is cumulative.
    /// </summary>
    private float currentRunningTime;
    private int userCorrectCount;
    /// <summary>
    /// Index into player[0].question. animNext increments it and wraps it back to 0 after the last
    /// question.
    /// </summary>
    private int currentQID;
    private double gameTimeFloat;

    /// <summary>
    /// One entry per submitted answer, posted as answers in postResult.
    /// </summary>
    private List<AnswerPMulti01> userAnswerArr = new List<AnswerPMulti01>();

    /// <summary>
    /// Loaded from the server. It selects the experience rate and the level threshold of
    /// playerLevel * 10000.
    /// </summary>
    private int playerLevel = 0;
    private float playerExperience = 0;
    private float currentExpEarned = 0;
    private bool isCorrect = false;

    /// <summary>
    /// Sum of all per-answer scores, which may go negative. It feeds the leaderboard, the posted
    /// score and the experience earned.
    /// </summary>
    private int playerTotalScore = 0;
    /// <summary>
    /// Score of the latest answer only. It is shown on the floating label and passed to
    /// receiveScore.
    /// </summary>
    private int playerScore = 0;
    /// <summary>
    /// Consecutive correct answers before the current one. A wrong answer resets it to 0.
    /// </summary>
    private int playerStreak = 0;
    private int bonusPoints = 0;
    public GameObject panelSelection;

    private int scoreFriendly = 0;
    private int scoreEnemy = 0;
    /// <summary>
    /// Normalised team gap, (scoreFriendly - scoreEnemy) / totalCapacity. It also sets the
    /// background's target y, and its sign decides the winning side.
    /// </summary>
    private float scoreDiff = 0;

    /// <summary>
    /// Scale of the tug-of-war. It must be positive for the divisions in animBackGround to give
    /// finite results. The round ends once the absolute value of scoreDiff reaches 90% of it.
    /// </summary>
    public float totalCapacity;
    private float fillPercentage = 0;
    /// <summary>
    /// Set true only when the red side wins, and posted as status.
    /// </summary>
    private bool isPassed;

    public GameObject questionGold;
    public GameObject questionSilver;
    public GameObject questionBronze;


    public GameObject playerExpBar;
    public GameObject lblPlayerExpMax;
    public GameObject lblPlayerExpCurrent;
    /// <summary>
    /// Experience needed for the current level, playerLevel * 10000, shown as the bar's maximum.
    /// </summary>
    private float levelRank;

    public GameObject lblPlayerLevel;
    public GameObject lblWinnerRedBlue;
    public GameObject lblTeamScore;

    public GameObject rankHighlighter;
    public GameObject[] rankArr;
    public GameObject[] rankPosArr;
    public GameObject rankObj;

    /// <summary>
    /// Name pool for leaderboard rows. collectingScore draws indices 0 to 49 from this list and
    /// from lastNameArr.
    /// </summary>
    string[] firstNameArr = { "Able", "Amazing", "Awesome", "Beautiful", "Big", "Brave", "Bright", "Brilliant", "Calm", "Capable", "Careful", "Caring", "Cautious", "Charming", "Clever", "Close", "Cool", "Copycat", "Courteous", "Crazy", "Creative", "Curious", "Cute", "Danger", "Daring", "Diligent", "Energetic", "Excited", "Fair", "Faithful", "Famous", "Fantastic", "Fast", "Fierce", "Fiery", "Frank", "Funny", "Generous", "Gentle", "Good", "Graceful", "Great", "Handsome", "Handy", "Happy", "Hasty", "Heartful", "Helpful", "Honest", "Humble", "Hyper", "Icy", "Intuitive", "Jolly", "Kind", "Laughing", "Light", "Loud", "Lovely", "Loving", "Loyal", "Magical", "Marvelous", "Meek", "Mighty", "Modest", "Moving", "Naughty", "Neat", "Nice", "Open", "Patient", "Peaceful", "Playful", "Polite", "Powerful", "Quick", "Quiet", "Rad", "Ready", "Reliable", "Shy", "Silent", "Smart", "Smiling", "Solid", "Speedy", "Splendid", "Steady", "Strong", "Super", "Superb", "Swift", "Tiny", "Tough", "Watery", "Wavy", "Wise", "Witty", "Wonderful" };

    string[] lastNameArr = { "Aki", "Ari", "Atu", "Aya", "Baba", "Banda", "Bedon", "Biba", "Bobo", "Cala", "Chen", "Chuwah", "Coda", "Dai", "Data", "Detan", "Dino", "Domo", "Doria", "Eiki", "Eirin", "Elis", "Elly", "Erma", "Ewi", "Fanoi", "Flan", "Gi", "Goma", "Gumi", "Gummy", "Helo", "Hoori", "Iashi", "Imi", "Inaba", "Ita", "Iva", "Ixor", "Jao", "Jian", "Joi", "Kagu", "Kesi", "Koa", "Koi", "Logi", "Lono", "Lumo", "Mari", "Maruk", "Megu", "Mej", "Mim", "Moko", "Mukyu", "Murr", "Musa", "Muto", "Myon", "Naf", "Nia", "Nue", "Octor", "Ogun", "Paru", "Patche", "Pinjam", "Poro", "Punn", "Qua", "Quon", "Ran", "Rari", "Rei", "Remi", "Robi", "Rodan", "Ruru", "Suwa", "Tei", "Tia", "Timo", "Twi", "Uki", "Usa", "Uta", "Veon", "Voi", "Waki", "Watoom", "Woofy", "Yakyak", "Yat", "Yepi", "Yuka", "Yuyu", "Zea", "Zulo", "Zun" };

    /// <summary>
    /// Must run after questions are loaded. It stores the full time as totalGameTime so the bar
    /// starts full. The state stays pause, with buttons locked, until countDownStart switches it.
    /// </summary>
    public void startGame()
    {
        totalGameTime = gameTimeCountDown;
        StartCoroutine(countDownStart());


    }

    /// <summary>
    /// Starting paused makes Update keep the answer colliders disabled until the countdown ends.
    /// </summary>
    void Start()
    {
        currentGameState = gameState.pause;
    }

    /// <summary>
    /// Timing: wait 4 s, then show 3, 2 and 1 at 0.75 s apart with growing scale. Then "Start !!"
    /// plays four beeps 0.2 s apart and holds for 0.75 s, about 7.6 s in total. The scale is reset
    /// to one because the same label later shows questions. The state must become start before
    /// initialQuestion, since Update then reads sQuestions every frame.
    /// </summary>
    IEnumerator countDownStart()
    {
        print("STARTING");
        yield return new WaitForSeconds(4f);
        GetComponent<AudioSource>().PlayOneShot(s_done);
        lblQuestion.GetComponent<UILabel>().text = "3";
        UITweener ts = TweenScale.Begin(lblQuestion, 0.3f, new Vector3(1.5f, 1.5f, 1.5f));
        ts.method = UITweener.Method.BounceIn;
        yield return new WaitForSeconds(0.75f);
        GetComponent<AudioSource>().PlayOneShot(s_done);
        lblQuestion.GetComponent<UILabel>().text = "2";
        TweenScale.Begin(lblQuestion, 0.3f, new Vector3(1.8f, 1.8f, 1.8f));
        yield return new WaitForSeconds(0.75f);
        GetComponent<AudioSource>().PlayOneShot(s_done);
        lblQuestion.GetComponent<UILabel>().text = "1";
        TweenScale.Begin(lblQuestion, 0.3f, new Vector3(2f, 2f, 2f));
        yield return new WaitForSeconds(0.75f);
        lblQuestion.GetComponent<UILabel>().text = "Start !!";
        GetComponent<AudioSource>().PlayOneShot(s_done);
        yield return new WaitForSeconds(0.2f);
        GetComponent<AudioSource>().PlayOneShot(s_done);
        yield return new WaitForSeconds(0.2f);
        GetComponent<AudioSource>().PlayOneShot(s_done);
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(lblQuestion, 0.3f, new Vector3(3f, 3f, 3f));
        GetComponent<AudioSource>().PlayOneShot(s_done);
        yield return new WaitForSeconds(0.75f);
        lblQuestion.transform.localScale = Vector3.one;
        currentGameState = gameState.start;
        initialQuestion();
    }

    void Update()
    {
        switch (currentGameState)
        {
            case gameState.pause:
                //nth
                btnA.GetComponent<BoxCollider2D>().enabled = false;
                btnB.GetComponent<BoxCollider2D>().enabled = false;
                btnC.GetComponent<BoxCollider2D>().enabled = false;
                btnD.GetComponent<BoxCollider2D>().enabled = false;
                break;
            case gameState.start:
                // Rewrites the question text every frame, so any other text placed on this label
                // is replaced while the round runs.
                lblQuestion.GetComponent<UILabel>().text = sQuestions.data.questions.player[0].question[currentQID].question;
                currentRunningTime += Time.deltaTime;
                gameTimeCountDown -= Time.deltaTime;
                // Remaining fraction of the round. For example, 45 of 180 seconds gives 0.25 on
                // the timer fill.
                gameTimeFloat = (gameTimeCountDown / totalGameTime);
                fillTimer.GetComponent<UI2DSprite>().fillAmount = (float)gameTimeFloat;
                // The state change to goingToEnd stops this branch from calling endGame again on
                // the next frame.
                if (gameTimeCountDown < 0)
                {
                    gameTimeCountDown = 0;
                    endGame();
                    currentGameState = gameState.goingToEnd;
                }
                break;
            case gameState.goingToEnd:
                // Disabled every frame, so a coroutine such as animNext that re-enables them is
                // overridden once the round is over.
                btnA.GetComponent<BoxCollider2D>().enabled = false;
                btnB.GetComponent<BoxCollider2D>().enabled = false;
                btnC.GetComponent<BoxCollider2D>().enabled = false;
                btnD.GetComponent<BoxCollider2D>().enabled = false;
                lblQuestion.GetComponent<UILabel>().text = "Game Over !!";
                break;
            case gameState.End:
                //nth
                break;
        }
    }

    /// <summary>
    /// Shows the first question and unlocks the buttons. Difficulty "1", "2" and "3" light the
    /// bronze, silver and gold medal. Any other value leaves the medals as they were.
    /// </summary>
    private void initialQuestion()
    {
        btnA.GetComponent<BoxCollider2D>().enabled = true;
        btnB.GetComponent<BoxCollider2D>().enabled = true;
        btnC.GetComponent<BoxCollider2D>().enabled = true;
        btnD.GetComponent<BoxCollider2D>().enabled = true;

        print("currentQID : " + currentQID);

        if (sQuestions.data.questions.player[0].question[currentQID].difficulty == "1")
        {
            questionGold.SetActive(false);
            questionSilver.SetActive(false);
            questionBronze.SetActive(true);
        }
        else if (sQuestions.data.questions.player[0].question[currentQID].difficulty == "2")
        {
            questionGold.SetActive(false);
            questionSilver.SetActive(true);
            questionBronze.SetActive(false);
        }
        else if (sQuestions.data.questions.player[0].question[currentQID].difficulty == "3")
        {
            questionGold.SetActive(true);
            questionSilver.SetActive(false);
            questionBronze.SetActive(false);
        }

        lblQuestion.GetComponent<UILabel>().text = sQuestions.data.questions.player[0].question[currentQID].question;
        lblButtonA.GetComponent<UILabel>().text = sQuestions.data.questions.player[0].question[currentQID].question_option1;
        lblButtonB.GetComponent<UILabel>().text = sQuestions.data.questions.player[0].question[currentQID].question_option2;
        lblButtonC.GetComponent<UILabel>().text = sQuestions.data.questions.player[0].question[currentQID].question_option3;
        lblButtonD.GetComponent<UILabel>().text = sQuestions.data.questions.player[0].question[currentQID].question_option4;
    }

    private void next()
    {
        StartCoroutine(animNext());
    }


    /// <summary>
    /// Advances and wraps the index. With 10 questions, index 9 becomes 10 and then 0. The holder
    /// is placed at x=1500 and slid to 0 over 0.15 s, and the labels are filled only after that
    /// wait. Buttons are re-enabled last, so nothing is clickable while the options are blank.
    /// </summary>
    IEnumerator animNext()
    {
        currentQID++;
        if (currentQID > (sQuestions.data.questions.player[0].question.Count - 1))
        {
            currentQID = 0;
        }

        if (sQuestions.data.questions.player[0].question[currentQID].difficulty == "1")
        {
            questionGold.SetActive(false);
            questionSilver.SetActive(false);
            questionBronze.SetActive(true);
        }
        else if (sQuestions.data.questions.player[0].question[currentQID].difficulty == "2")
        {
            questionGold.SetActive(false);
            questionSilver.SetActive(true);
            questionBronze.SetActive(false);
        }
        else if (sQuestions.data.questions.player[0].question[currentQID].difficulty == "3")
        {
            questionGold.SetActive(true);
            questionSilver.SetActive(false);
            questionBronze.SetActive(false);
        }

        questionHolder.transform.localPosition = new Vector3(1500, 206, 0);
        UITweener tp = TweenPosition.Begin(questionHolder, 0.15f, new Vector3(0, 206, 0));
        tp.method = UITweener.Method.EaseIn;
        yield return new WaitForSeconds(0.15f);
        lblQuestion.GetComponent<UILabel>().text = sQuestions.data.questions.player[0].question[currentQID].question;
        lblButtonA.GetComponent<UILabel>().text = sQuestions.data.questions.player[0].question[currentQID].question_option1;
        lblButtonB.GetComponent<UILabel>().text = sQuestions.data.questions.player[0].question[currentQID].question_option2;
        lblButtonC.GetComponent<UILabel>().text = sQuestions.data.questions.player[0].question[currentQID].question_option3;
        lblButtonD.GetComponent<UILabel>().text = sQuestions.data.questions.player[0].question[currentQID].question_option4;
        btnA.GetComponent<BoxCollider2D>().enabled = true;
        btnB.GetComponent<BoxCollider2D>().enabled = true;
        btnC.GetComponent<BoxCollider2D>().enabled = true;
        btnD.GetComponent<BoxCollider2D>().enabled = true;
    }

    /// <summary>
    /// Takes the label text before submitAnswer clears it. Grading compares this text, while the
    /// option number is only recorded for the post.
    /// </summary>
    public void pressedButtonA()
    {
        playerAnswer = lblButtonA.GetComponent<UILabel>().text;
        playerAnswerOption = "1";
        submitAnswer();
    }

    public void pressedButtonB()
    {
        playerAnswer = lblButtonB.GetComponent<UILabel>().text;
        playerAnswerOption = "2";
        submitAnswer();
    }

    public void pressedButtonC()
    {
        playerAnswer = lblButtonC.GetComponent<UILabel>().text;
        playerAnswerOption = "3";
        submitAnswer();
    }

    public void pressedButtonD()
    {
        playerAnswer = lblButtonD.GetComponent<UILabel>().text;
        playerAnswerOption = "4";
        submitAnswer();
    }

    /// <summary>
    /// Order matters: lock the buttons, blank the options, grade, add to the total, record the
    /// answer, then start animPlayer. animPlayer later calls receiveScore and next.
    /// </summary>
    public void submitAnswer()
    {
        btnA.GetComponent<BoxCollider2D>().enabled = false;
        btnB.GetComponent<BoxCollider2D>().enabled = false;
        btnC.GetComponent<BoxCollider2D>().enabled = false;
        btnD.GetComponent<BoxCollider2D>().enabled = false;

        lblButtonA.GetComponent<UILabel>().text = string.Empty;
        lblButtonB.GetComponent<UILabel>().text = string.Empty;
        lblButtonC.GetComponent<UILabel>().text = string.Empty;
        lblButtonD.GetComponent<UILabel>().text = string.Empty;
        print("playerAnswer : " + playerAnswer + "vs " + sQuestions.data.questions.player[0].question[currentQID].answer);
        //compare answer
        if (playerAnswer == sQuestions.data.questions.player[0].question[currentQID].answer)
        {
            //correct

            if (playerStreak > 1 && playerStreak < 5)
            {
                // Bonus tiers use the streak before this answer: 0–1 gives 0, 2–4 gives 200, 5–9
                // gives 500, 10–19 gives 1000, 20–39 gives 5000, 40–49 gives 12000 and 50 or more
                // gives 20000.
                bonusPoints = 200;
            }
            else if (playerStreak > 4 && playerStreak < 10)
            {
                bonusPoints = 500;
            }
            else if (playerStreak > 9 && playerStreak < 20)
            {
                bonusPoints = 1000;
            }
            else if (playerStreak > 19 && playerStreak < 40)
            {
                bonusPoints = 5000;
            }
            else if (playerStreak > 39 && playerStreak < 50)
            {
                bonusPoints = 12000;
            }
            else if (playerStreak > 49)
            {
                bonusPoints = 20000;
            }
            else
            {
                bonusPoints = 0;
            }
            // Base score is 1000 times the difficulty, and int.Parse throws on non-numeric text.
            // For example, difficulty "2" with a streak of 6 gives 2000 + 500 = 2500, and the
            // streak then becomes 7.
            playerScore = 1000 * int.Parse(sQuestions.data.questions.player[0].question[currentQID].difficulty);
            playerScore = playerScore + bonusPoints;
            playerStreak++;
            GetComponent<AudioSource>().PlayOneShot(s_correctArr[Random.Range(0, s_correctArr.Length - 1)]);
            isCorrect = true;
            StartCoroutine(animCorrect());
        }
        else
        {
            //wrong
            playerScore = (-1000 * int.Parse(sQuestions.data.questions.player[0].question[currentQID].difficulty));
            // The penalty is a quarter of the base, using integer division. Difficulty 3 gives
            // -3000 / 4 = -750, and difficulty 1 gives -250. No bonus applies and the streak
            // resets.
            playerScore = playerScore / 4;
            playerStreak = 0;
            GetComponent<AudioSource>().PlayOneShot(s_wrong);
            isCorrect = false;
            StartCoroutine(animWrong());

        }
        playerTotalScore += playerScore;
        print("isCorrect : " + isCorrect);

        // add to answer list
        AnswerPMulti01 a = new AnswerPMulti01();
        a.question_id = sQuestions.data.questions.player[0].question[currentQID].id;
        a.answer = playerAnswer;
        a.answer_option = playerAnswerOption;
        // Invariant culture keeps a point as the decimal separator on every device, for example
        // "12.345".
        a.complete_time = currentRunningTime.ToString("F3", System.Globalization.CultureInfo.InvariantCulture);
        a.correct = isCorrect;
        a.difficulty = sQuestions.data.questions.player[0].question[currentQID].difficulty;
        userAnswerArr.Add(a);

        StartCoroutine(animPlayer());

        //after annimation done, call animBackGround
    }

    /// <summary>
    /// Hides the wrong mark first so only one mark shows. It then scales this one up from zero with
    /// a 358-degree spin over 0.2 s, holds for 0.5 s and plays both tweens in reverse. animWrong
    /// mirrors this.
    /// </summary>
    IEnumerator animCorrect()
    {
        imgWrong.SetActive(false);
        imgCorrect.SetActive(true);
        imgCorrect.transform.localScale = Vector3.zero;
        UITweener ts = TweenScale.Begin(imgCorrect, 0.2f, Vector3.one);
        UITweener tr = TweenRotation.Begin(imgCorrect, 0.2f, Quaternion.Euler(0, 0, 358));
        yield return new WaitForSeconds(0.5f);
        ts.PlayReverse();
        tr.PlayReverse();
    }

    IEnumerator animWrong()
    {
        imgCorrect.SetActive(false);
        imgWrong.SetActive(true);
        imgWrong.transform.localScale = Vector3.zero;
        UITweener ts = TweenScale.Begin(imgWrong, 0.2f, Vector3.one);
        UITweener tr = TweenRotation.Begin(imgWrong, 0.2f, Quaternion.Euler(0, 0, 358));
        yield return new WaitForSeconds(0.5f);
        ts.PlayReverse();
        tr.PlayReverse();
    }

    /// <summary>
    /// Slides the question holder out to x=-1500, and animNext brings the next one in from +1500.
    /// The score label rises to y=140 while fading, and the avatar pulses to 1.15 and then 0.85 of
    /// its current scale. The score then goes to the friendly side and the next question starts.
    /// After 0.1 s the label returns to y=55 with alpha 0 and zero scale, ready for reuse.
    /// </summary>
    IEnumerator animPlayer()
    {
        UITweener tp1 = TweenPosition.Begin(questionHolder, 0.15f, new Vector3(-1500, 206, 0));
        tp1.method = UITweener.Method.EaseOut;
        playerAvatar.transform.localScale = Vector3.one;
        lblScorePlayer.transform.localScale = Vector3.one;
        lblScorePlayer.GetComponent<UILabel>().alpha = 1;
        lblScorePlayer.GetComponent<UILabel>().text = playerScore.ToString();
        TweenScale.Begin(lblScorePlayer, 0.25f, new Vector3(1.2f, 1.2f, 1.2f));
        TweenAlpha.Begin(lblScorePlayer, 0.25f, 1, 0);
        UITweener tp = TweenPosition.Begin(lblScorePlayer, 0.5f, new Vector3(0, 140, 0));
        tp.method = UITweener.Method.BounceIn;
        TweenScale.Begin(playerAvatar, 0.1f, new Vector3(playerAvatar.transform.localScale.x * 1.15f, playerAvatar.transform.localScale.y * 1.15f, playerAvatar.transform.localScale.z * 1.15f));
        yield return new WaitForSeconds(0.1f);
        TweenScale.Begin(playerAvatar, 0.1f, new Vector3(playerAvatar.transform.localScale.x * 0.85f, playerAvatar.transform.localScale.y * 0.85f, playerAvatar.transform.localScale.z * 0.85f));
        yield return new WaitForSeconds(0.1f);
        TweenScale.Begin(playerLightning, 0.1f, Vector3.one);
        receiveScore(true, isCorrect, playerScore);
        next();
        yield return new WaitForSeconds(0.1f);
        playerLightning.transform.localScale = Vector3.zero;
        lblScorePlayer.GetComponent<UILabel>().alpha = 0;
        lblScorePlayer.transform.localPosition = new Vector3(0, 55, 0);
        lblScorePlayer.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// isFriendly picks which team total receives the points. The player's own answers always pass
    /// true.
    /// </summary>
    public void receiveScore(bool isFriendly, bool isCorrect, int playerScore)
    {
        StartCoroutine(animBackGround(isFriendly, isCorrect, playerScore));
    }

    /// <summary>
    /// Adds the points to a team, rescales both laser widgets around a base height of 265, and pops
    /// both score labels. If the gap is still under the limit, it fires beams and sparks and moves
    /// the background. Otherwise it ends the round.
    /// </summary>
    IEnumerator animBackGround(bool isFriendly, bool isCorrect, int playerScore)
    {
        print("playerScore : " + playerScore);
        //update score
        if (isFriendly)
        {
            scoreFriendly += playerScore;
        }
        else
        {
            scoreEnemy += playerScore;
        }
        // Example with totalCapacity 100, friendly 3000 and enemy 1000: scoreDiff = 2000 / 100 =
        // 20. Then fillPercentage = 20 / 100 = 0.2, dividing by totalCapacity a second time.
        scoreDiff = (float)(scoreFriendly - scoreEnemy) / totalCapacity;
        print("scoreDiff : " + scoreDiff);
        fillPercentage = scoreDiff / totalCapacity;
        print("fillPercentage 0.01: " + fillPercentage);
        // A positive fill gives red (1 + f) × 265 and blue (1 − f) × 265. For example, 0.2 gives
        // 318 and 212. Zero or negative takes the else branch with the sides swapped, and zero
        // gives both 265.
        if (fillPercentage > 0)
        {
            fillPercentage = 1 + fillPercentage;
            print("fillPercentage 1.01 : " + fillPercentage);
            outerLaserRed.GetComponent<UIWidget>().height = Mathf.RoundToInt(fillPercentage * 265);
            fillPercentage = fillPercentage - 1;
            print("fillPercentage 0.01 : " + fillPercentage);
            fillPercentage = 1 - fillPercentage;
            print("fillPercentage 0.99 : " + fillPercentage);
            outerLaserBlue.GetComponent<UIWidget>().height = Mathf.RoundToInt(fillPercentage * 265);
        }
        else
        {
            fillPercentage = Mathf.Abs(fillPercentage);
            fillPercentage = 1 + fillPercentage;
            print("fillPercentage 1.01 : " + fillPercentage);
            outerLaserBlue.GetComponent<UIWidget>().height = Mathf.RoundToInt(fillPercentage * 265);
            fillPercentage = fillPercentage - 1;
            print("fillPercentage 0.01 : " + fillPercentage);
            fillPercentage = 1 - fillPercentage;
            print("fillPercentage 0.99 : " + fillPercentage);
            outerLaserRed.GetComponent<UIWidget>().height = Mathf.RoundToInt(fillPercentage * 265);
        }
        lblScoreEnemy.GetComponent<UILabel>().text = scoreEnemy.ToString();
        UITweener ts2 = TweenScale.Begin(lblScoreEnemy, 0.15f, new Vector3(1.2f, 1.2f, 1.2f));
        ts2.method = UITweener.Method.BounceIn;
        lblScoreFriendly.GetComponent<UILabel>().text = scoreFriendly.ToString();
        UITweener ts = TweenScale.Begin(lblScoreFriendly, 0.15f, new Vector3(1.2f, 1.2f, 1.2f));
        ts.method = UITweener.Method.BounceIn;

        // With totalCapacity 100, play continues while the absolute value of scoreDiff is below
        // 90, meaning a raw gap under 9000 points.
        if (Mathf.Abs(scoreDiff) < totalCapacity * 0.9f)
        {
            GetComponent<AudioSource>().PlayOneShot(s_shootArr[Random.Range(0, s_shootArr.Length - 1)]);
            TweenScale.Begin(redBeam, 0.1f, Vector3.one);
            TweenScale.Begin(blueBeam, 0.1f, Vector3.one);
            yield return new WaitForSeconds(0.1f);
            TweenScale.Begin(redSpark, 0.1f, Vector3.one);
            TweenScale.Begin(blueSpark, 0.1f, Vector3.one);
            yield return new WaitForSeconds(0.15f);
            redBeam.transform.localScale = Vector3.zero;
            redSpark.transform.localScale = Vector3.zero;
            blueBeam.transform.localScale = Vector3.zero;
            blueSpark.transform.localScale = Vector3.zero;
            // The background's y follows scoreDiff directly, so with capacity 100 a gap of 2000
            // moves it to y=20.
            UITweener tp = TweenPosition.Begin(bgo, 0.3f, new Vector3(bgo.transform.localPosition.x, scoreDiff, bgo.transform.localPosition.z));
            tp.method = UITweener.Method.BounceIn;
        }
        else
        {
            // Ends the round from the score limit. Setting goingToEnd stops Update's timer branch
            // from calling endGame again.
            endGame();
            currentGameState = gameState.goingToEnd;
        }
        yield return new WaitForSeconds(0.15f);
        TweenScale.Begin(lblScoreEnemy, 0.1f, Vector3.one);
        TweenScale.Begin(lblScoreFriendly, 0.1f, Vector3.one);

    }

    /// <summary>
    /// Reached from timer expiry or the score limit. The player's total is added to the leaderboard
    /// before the long end animation starts, and that animation finishes by posting the result.
    /// </summary>
    public void endGame()
    {
        print("GameOver!");
        collectingScore(playerTotalScore);
        lblQuestion.GetComponent<UILabel>().text = "Game Over !!";

        StartCoroutine(endGameAnim());

    }

    IEnumerator endGameAnim()
    {

        // Shake length, measured by summing Time.deltaTime inside the loop.
        float shakeTime = 2.0f;
        float shakeCurrentTime = 0.0f;
        // A positive gap means the red side wins, shows the friendly score and marks isPassed. A
        // tie or negative gap goes to the blue side with the enemy score.
        if (scoreDiff > 0)
        {
            //red win.. fired
            lblWinnerRedBlue.GetComponent<UILabel>().text = "RED TEAM";
            lblTeamScore.GetComponent<UILabel>().text = scoreFriendly.ToString();
            isPassed = true;
            // The panel drifts down 200 over 3 s, the winner's laser widget grows to 200×2000, and
            // its bubble pops. The beam fires, the losing shield fades instantly and the winning
            // shield grows to three times its size.
            TweenPosition.Begin(panelGame, 3.0f, new Vector3(0f, -200f, 0f));
            yield return new WaitForSeconds(3);
            outerLaserRed.GetComponent<UIWidget>().width = 200;
            outerLaserRed.GetComponent<UIWidget>().height = 2000;
            UITweener ts = TweenScale.Begin(redBubble, 1.2f, new Vector3(2, 2, 2));
            ts.method = UITweener.Method.BounceIn;
            GetComponent<AudioSource>().PlayOneShot(s_lastShot);
            yield return new WaitForSeconds(2);
            TweenScale.Begin(redBubble, 1f, Vector3.zero);
            TweenScale.Begin(redBeam, 1, Vector3.one);
            yield return new WaitForSeconds(1.2f);
            TweenScale.Begin(redBeam, 2f, new Vector3(0, 1, 0));
            GetComponent<AudioSource>().PlayOneShot(s_lastBurst);
            TweenAlpha.Begin(blueSheild, 0.1f, 0, 0);
            TweenScale.Begin(redSheild, 3, new Vector3(3, 3, 3));
            // Each pass jitters panelGame's world position within a 0.05 radius until 2 s of frame
            // time have passed. The panel then tweens back to the origin.
            while (shakeCurrentTime < shakeTime)
            {
                panelGame.transform.position = Random.insideUnitCircle * 0.05f;
                shakeCurrentTime += Time.deltaTime;
                yield return new WaitForSeconds(0.001f);
            }
            TweenPosition.Begin(panelGame, 0.5f, Vector3.zero);
        }
        else
        {

            lblWinnerRedBlue.GetComponent<UILabel>().text = "BLUE TEAM";
            lblTeamScore.GetComponent<UILabel>().text = scoreEnemy.ToString();
            TweenPosition.Begin(panelGame, 3.0f, new Vector3(0f, -200f, 0f));
            yield return new WaitForSeconds(3);
            outerLaserBlue.GetComponent<UIWidget>().width = 200;
            outerLaserBlue.GetComponent<UIWidget>().height = 2000;
            UITweener ts = TweenScale.Begin(blueBubble, 1.2f, new Vector3(2, 2, 2));
            ts.method = UITweener.Method.BounceIn;
            GetComponent<AudioSource>().PlayOneShot(s_lastShot);
            yield return new WaitForSeconds(2);
            TweenScale.Begin(blueBubble, 1f, Vector3.zero);
            TweenScale.Begin(blueBeam, 1, Vector3.one);
            yield return new WaitForSeconds(1.2f);
            TweenScale.Begin(blueBeam, 2f, new Vector3(0, 1, 0));
            GetComponent<AudioSource>().PlayOneShot(s_lastBurst);
            TweenAlpha.Begin(redSheild, 0.1f, 0, 0);
            TweenScale.Begin(blueSheild, 3, new Vector3(3, 3, 3));
            while (shakeCurrentTime < shakeTime)
            {
                panelGame.transform.position = Random.insideUnitCircle * 0.05f;
                shakeCurrentTime += Time.deltaTime;
                yield return new WaitForSeconds(0.001f);
            }
            TweenPosition.Begin(panelGame, 0.5f, Vector3.zero);
        }
        yield return new WaitForSeconds(1f);
        if (scoreDiff > 0)
        {
            // Stopping the source cuts any one-shots still playing so the win or lose clip plays
            // alone.
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().PlayOneShot(s_win);
            lblWin.SetActive(true);
            lblLose.SetActive(false);
        }
        else
        {
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().PlayOneShot(s_lose);
            lblWin.SetActive(false);
            lblLose.SetActive(true);
        }

        TweenPosition.Begin(panelEndGame, 0.25f, Vector3.zero);
        panelGame.SetActive(false);

        // playerLevel, playerExperience

        if (playerLevel > 0 && playerLevel < 4)
        {
            // Experience rate by level: 1–3 earns 3%, 4–5 earns 2%, and 0 or 6 and above earn 1%.
            // For example, level 2 with a total of 20000 earns 600. A negative total lowers
            // experience.
            currentExpEarned = (float)playerTotalScore * (float)0.03;
        }
        else if (playerLevel > 3 && playerLevel < 6)
        {
            currentExpEarned = (float)playerTotalScore * (float)0.02;
        }
        else
        {
            currentExpEarned = (float)playerTotalScore * (float)0.01;
        }

        levelRank = playerLevel * 10000;
        //float get current experience at last
        playerExperience = playerExperience + currentExpEarned;
        print("playerExperience : " + playerExperience);
        lblPlayerExpCurrent.GetComponent<UILabel>().text = sQuestions.data.questions.player[0].exp;
        lblPlayerExpMax.GetComponent<UILabel>().text = levelRank.ToString();
        // Bar start and end points as fractions of the level threshold, so playerLevel must be
        // nonzero. Example: server exp 19500 at level 2 gives 0.975, and after +600 gives 20100 /
        // 20000 = 1.005. That counts as a level-up and is clamped to a full bar.
        float oriExp = float.Parse(sQuestions.data.questions.player[0].exp) / (playerLevel * 10000);
        float targetExp = playerExperience / (playerLevel * 10000);
        bool isLevelUp = targetExp > 1;

        if (targetExp > 1)
        {
            targetExp = 1;
        }

        float myAnimationDuration = 2.0f;
        float t = 0.0f;
        UISlider s = playerExpBar.GetComponent<UISlider>();

        // Each frame lerps the bar and the numeric label over 2 seconds. The label runs from the
        // server's exp value to the new playerExperience.
        while (t < myAnimationDuration)
        {
            s.value = Mathf.Lerp(oriExp, targetExp, t / myAnimationDuration);
            lblPlayerExpCurrent.GetComponent<UILabel>().text = (Mathf.Lerp(float.Parse(sQuestions.data.questions.player[0].exp), playerExperience, t / myAnimationDuration)).ToString("F0");
            t += Time.deltaTime;
            yield return null;
        }
        // Raises at most one level, even if the gain crosses more than one threshold. The extra
        // experience stays in playerExperience.
        if (isLevelUp)
        {
            playerLevel++;
        }
        levelRank = playerLevel * 10000;
        lblPlayerExpMax.GetComponent<UILabel>().text = levelRank.ToString();
        print("playerLevel : " + playerLevel);

        // Posting happens only after the whole end animation, so the result is sent once per
        // endGame.
        postResult();
    }

    /// <summary>
    /// Each call adds one final score. The call that brings the count to numberOfBot + 1 sorts the
    /// list descending and lays out the rows, so rankArr and rankPosArr need at least that many
    /// entries. Names are random, and the rank-bar value is 1 to 4 because the integer maximum is
    /// exclusive.
    /// </summary>
    public void collectingScore(int score)
    {
        leaderBoardList.Add(score);
        print("leaderBoardList.Count : " + leaderBoardList.Count);
        //sorting
        if (leaderBoardList.Count == numberOfBot + 1)
        {
            //order descending
            leaderBoardList.Sort(new SortIntDescending());

            for (int a = 0; a < leaderBoardList.Count; a++)
            {
                rankArr[a].transform.localPosition = rankPosArr[a].transform.localPosition;
                int n = Random.Range(0, 50);
                int m = Random.Range(0, 50);
                rankArr[a].GetComponent<MultiPlayerRankBar>().setDetails(a, firstNameArr[n] + " " + lastNameArr[m], leaderBoardList[a].ToString(), Random.Range(1, 5).ToString());
                // The player's row is found by comparing score values, so every row equal to
                // playerTotalScore is labelled "You". The highlighter ends on the last such row.
                if (leaderBoardList[a] == playerTotalScore)
                {
                    rankHighlighter.transform.localPosition = rankPosArr[a].transform.localPosition;
                    rankArr[a].GetComponent<MultiPlayerRankBar>().setDetails(a, "You", leaderBoardList[a].ToString(), Random.Range(1, 5).ToString());
                }
                // Slides the row to x=0 while keeping the y and z copied from rankPosArr.
                TweenPosition.Begin(rankArr[a], 0.35f, new Vector3(0f, rankArr[a].transform.localPosition.y, rankArr[a].transform.localPosition.z));
            }
        }
    }

    /// <summary>
    /// 1 gives one bot and no extra avatars. 2 gives three bots with one ally and one enemy shown.
    /// 3 gives five bots with two of each. This must run before the question response is handled,
    /// since the ghost loop and leaderboard size read numberOfBot.
    /// </summary>
    public void setNumberOfPlayers(int num)
    {
        //1 = easy, 2 = medium, 3 = normal,
        if (num == 1)
        {
            numberOfBot = 1;
        }
        else if (num == 2)
        {
            numberOfBot = 3;
            alliedArr[0].SetActive(true);
            enemyArr[0].SetActive(true);
        }
        else if (num == 3)
        {
            numberOfBot = 5;
            alliedArr[0].SetActive(true);
            alliedArr[1].SetActive(true);
            enemyArr[0].SetActive(true);
            enemyArr[1].SetActive(true);
        }

    }

    #region postResult

    /// <summary>
    /// Serialises score, status ("True" or "False"), level, experience as integer text, and the
    /// answer list. It hashes that JSON with today's date text and a fixed salt string via
    /// sha1.toSha1. The JSON, date and hash are posted as form fields with the X-game-code header
    /// from PlayerPrefs.
    /// </summary>
    void postResult()
    {
        Debug.Log("Posting Result");
        string jsonStr = JsonConvert.SerializeObject(new JsonResultPMulti01
        {
            score = playerTotalScore.ToString(),
            status = isPassed.ToString(),
            level = playerLevel.ToString(),
            experience = playerExperience.ToString("F0"),
            answers = userAnswerArr
        });

        Debug.Log("Post Answer : " + jsonStr);

        sha1.toSha1 hashObject = new sha1.toSha1();
        // DateTime.Today.ToString formats with the device's current culture. The same text is both
        // hashed and sent in the random field.
        string date = System.DateTime.Today.ToString();
        Debug.Log(date);
        string responseHash = hashObject.Sha1Sum(jsonStr + date + "YOUR_HASH_SALT");
        Debug.Log(responseHash);

        string POST_URL = GameSetting.DOMAIN_NAME + POSTAnswerUrl;
        Debug.Log("POST url : " + POST_URL);

        WWWForm form = new WWWForm();
        form.AddField("game_result", jsonStr);
        form.AddField("random", date);
        form.AddField("hash", responseHash);

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("X-game-code", PlayerPrefs.GetString("X-game-code"));

        WWW www = new WWW(POST_URL, form.data, headers);
        StartCoroutine(postResult(www));
    }

    /// <summary>
    /// Waits for the request and only logs the outcome. Nothing is retried here.
    /// </summary>
    IEnumerator postResult(WWW www)
    {
        yield return www;
        if (www.error == null)
        {
            Debug.Log("post Ok!: " + www.text);
        }
        else
        {
            Debug.Log("post Error: " + www.error);
        }
    }

    #endregion

    #region GetQuestion

    /// <summary>
    /// Builds the URL from the domain, GETQuestionUrl and gameType, and attaches the saved game
    /// code as a header. The log only shows whether the code is set, not its value.
    /// </summary>
    public void GETQuestion()
    {
        string GETURL = GameSetting.DOMAIN_NAME + GETQuestionUrl + gameType;
        print("url : " + GETURL);
        Dictionary<string, string> headers = new Dictionary<string, string>();
        Debug.Log("PlayerPrefs.GetString(X-game-code) : " + (string.IsNullOrEmpty(PlayerPrefs.GetString("X-game-code")) ? "missing" : "set"));

        headers.Add("X-game-code", PlayerPrefs.GetString("X-game-code"));
        WWW www = new WWW(GETURL, null, headers);
        StartCoroutine(wwwGETQuestion(www));
    }

    /// <summary>
    /// On success it parses the response, hides the loading panel, reads the level and exp strings,
    /// hands ghost data to bots and notifies the selection panel. On error it retries through
    /// GETQuestion. After five retries, six attempts in total, it runs the same setup on
    /// LocalData.PM01.
    /// </summary>
    IEnumerator wwwGETQuestion(WWW www)
    {

        Debug.Log("Getting Question...");
        yield return www;
        if (www.error == null)
        {
            Debug.Log(www.text);
            sQuestions = JsonConvert.DeserializeObject<JsonResponsePMulti01>(www.text);
            Debug.Log("question count = " + sQuestions.data.questions.player[0].question.Count);
            panelLoading.SetActive(false);

            playerLevel = int.Parse(sQuestions.data.questions.player[0].level);
            playerExperience = float.Parse(sQuestions.data.questions.player[0].exp);

            for (int a = 0; a < numberOfBot; a++)
            {
                // Re-serialises each opponent's ghost_data into separate JSON text for that bot.
                // opponent and botArr must each have at least numberOfBot entries.
                string jsonBot = (JsonConvert.SerializeObject(sQuestions.data.questions.opponent[a].ghost_data)).ToString();
                print("jsonBot : " + jsonBot);
                botArr[a].GetComponent<GhostScriptP00_Vertical>().jsonStr = jsonBot;
            }

            print("playerLevel : " + playerLevel);
            print("playerExperience : " + playerExperience);

            panelSelection.GetComponent<P00PanelSelection>().returnedGET();
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);

            // wwwCallCount values 0 through 4 allow a retry, so the fallback runs on the sixth
            // failure.
            if (wwwCallCount < 5)
            {
                wwwCallCount++;
                GETQuestion();
            }
            else
            {
                NGUIDebug.Log("Tried 5 times, please check internet connection");
                Debug.Log("Using Local Data");
                sQuestions = JsonConvert.DeserializeObject<JsonResponsePMulti01>(LocalData.PM01);
                panelLoading.SetActive(false);

                playerLevel = int.Parse(sQuestions.data.questions.player[0].level);
                playerExperience = float.Parse(sQuestions.data.questions.player[0].exp);

                for (int a = 0; a < numberOfBot; a++)
                {
                    string jsonBot = (JsonConvert.SerializeObject(sQuestions.data.questions.opponent[a].ghost_data)).ToString();
                    botArr[a].GetComponent<GhostScriptP00_Vertical>().jsonStr = jsonBot;
                }

                panelSelection.GetComponent<P00PanelSelection>().returnedGET();
            }

        }
    }


    #endregion

    /// <summary>
    /// Sorts larger values first. For example, [300, 900, 500] becomes [900, 500, 300], and equal
    /// values compare as 0.
    /// </summary>
    private class SortIntDescending : IComparer<int>
    {
        int IComparer<int>.Compare(int a, int b)
        {
            if (a > b)
            {
                return -1;
            }
            if (a < b)
            {
                return 1;
            }
            return 0;
        }
    }
}
