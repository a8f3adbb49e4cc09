/*
 * Runs one place-value counting round. It fetches the planet's questions from the server and shows
 * a story card with a choice between tutorial and play. For each question it spawns cells of the
 * question's unit size, tallies the collected points into hundred, ten and one displays, and on
 * submit checks the total against the answer. Start sends the GET request, and getQuestionReturned
 * stores the reply in sQuestions, which every later step reads by currentQID. userPoints,
 * currentQID and the tutorial counter are shared by the spawn, submit, reset and next-question
 * coroutines. After numOfQuestions answers, or one wrong answer in accuracy mode, endAnim scores
 * the run, posts the answers and opens the result page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using System;

public class GameManagerP10 : MonoBehaviour {

    /// <summary>
    /// Set to the instance in Awake and set back to null in OnDestroy.
    /// </summary>
    private static GameManagerP10 gameManager;

    /// <summary>
    /// Compared as a string in turnOnStory and spawnUnit to pick the story text and the
    /// hundred-cell sprite change, and sent with both server requests.
    /// </summary>
    public string planetID;
    /// <summary>
    /// Only ACCURACY changes behaviour here: in that mode a wrong answer ends the run in
    /// animSubmit.
    /// </summary>
    public GameSetting.GameTypeID gameTypeID;

    /// <summary>
    /// Parsed from the current question's option_generate; animReset respawns this many cells of
    /// unitsType.
    /// </summary>
    public int unitsToBeGeneratedInitially;

    /// <summary>
    /// spawnUnit maps these values to P10CellController.Type by name, so the numbers here do not
    /// need to match that enum.
    /// </summary>
    public enum Type {
        Thousand = 0,
        Hundred = 1,
        Ten = 2,
        One = 3
    }

    //type of counter 
    public Type unitsType;

    public string gameTitle = "The Game";
    /// <summary>
    /// Passed unchanged to the result page together with the rank from GameUtilZap.
    /// </summary>
    public string[] rankNameArr = new string[] { "TENderfoot", "TENtative", "TENant", "TENable", "TenACEious" };
    //GUI
    public GameObject[] scoreHund;
    /// <summary>
    /// collectedPoint lights the first hund, ten and one icons of these arrays, so scoreHund needs
    /// at least 10 entries and the other two at least 9. nextQuestion and animReset index all three
    /// arrays by scoreOne's length, so the other two must be at least as long as scoreOne.
    /// </summary>
    public GameObject[] scoreTen;
    public GameObject[] scoreOne;

    public GameObject lblQuestion;
    public GameObject panelResultPage;

    /// <summary>
    /// Update enables or disables every cage collider each frame to match isCaged.
    /// </summary>
    public GameObject[] cage;
    public bool isCaged;

    public GameObject lblHundred;
    public GameObject lblTen;
    public GameObject lblOne;
    public GameObject panelGame;
    public GameObject panelLoading;
    public GameObject panelTutorial;
    public GameObject lblUserScore;

    public GameObject panelGui;

    //story card
    public GameObject panelStory;
    public Sprite[] storyCardSpriteArray;

    /// <summary>
    /// One line per story card; turnOnStory hands the array for the current planet to
    /// StoryCardManager along with the server difficulty.
    /// </summary>
    private string[] storyTextArray105 = new string[] { "Hi, Mathling. We need your help to conduct some scientific research.",
                                                        "Hi again! Thanks to your help, we can conduct more advanced experiments.",
                                                        "Hey Mathling! Our analysis is getting tougher, but so are you!",
                                                        "We are happy you are back to help us; our work is getting more complicated.",
                                                        "We're at our most difficult stage of experimentation and we need your expertise!" };

    private string[] storyTextArray123 = new string[] { "Hi Mathling! We've advanced our research to the hundreds, and we need your help!",
                                                        "Good job! Now we can move on to the more difficult experiments!",
                                                        "You're doing good, Mathling! Let's try the harder problems!",
                                                        "Fantastic! Keep doing this, and you will get much better at solving these problems!",
                                                        "You're amazing at this! Keep helping us with our work!" };

    private string[] storyTextArray131 = new string[] { "We're getting closer to our goal! Let's try harder!",
                                                        "Almost there! We're only a few hundred away from a thousand!",
                                                        "We are now at our most advanced stage of experimenting! Thousands!",
                                                        "Keep up the pace and you'll be crunching thousands like they're tens!",
                                                        "You're awesome! Now we're at the final stage of our experiment!" };

    private string[] storyTextArray501 = new string[] { "Hello! Welcome to our lab! We would need your help with our numbers!",
                                                        "Can you help us with more numbers? It's just counting on.",
                                                        "Great! Now, we need you to add to the number.",
                                                        "Good job! We need you to subtract a number.",
                                                        "Wonderful! Now we need you to add twice." };
    
    public GameObject lblTextFXTutorial;
    public GameObject panelPause;
    public GameObject lblHighScore;

    public GameObject btnOK;
    public GameObject btnReset;
    public GameObject panelFeedback2;
    public GameObject progressBarPanel;
    public GameObject[] btnNeedToBeLock;
    public GameObject correctCard;
    public GameObject wrongCard;
    private string storyTutorialText = "Collect correct amount of cells!";

    private string analyticCategory = "Tap Story";
    private string analyticLabel = "Play Now - Tap";

    /// <summary>
    /// nextQuestion ends the run once currentQID reaches this value, so the server reply needs at
    /// least this many questions.
    /// </summary>
    public int numOfQuestions = 5;

    /// <summary>
    /// Running total for the current question: collectedPoint adds to it, the spawn buttons
    /// subtract from it, and submit compares it with the answer before zeroing it.
    /// </summary>
    private int userPoints;
    private int currentQID;
    private int userCorrectCount;
    /// <summary>
    /// Seconds left for the speed bonus, 240 at the start. Update counts it down with scaled time,
    /// so pausing stops it, and the last step can leave it slightly below zero. endAnim passes what
    /// remains to the score calculation.
    /// </summary>
    private float timeBonus = 4 * 60;
    private bool isGameEnded = false;
    /// <summary>
    /// Keeps reset from starting a second animReset while one is still running.
    /// </summary>
    private bool isReseting = false;

    /// <summary>
    /// The whole server reply; every question step indexes into it, so none of them may run before
    /// getQuestionReturned has filled it.
    /// </summary>
    private JsonResponseP10 sQuestions;
    /// <summary>
    /// One entry per scored submission, posted with the result; tutorial submissions never add to
    /// it.
    /// </summary>
    private List<AnswerP10> userAnswerArr = new List<AnswerP10>();

    private gameState currentGameState;
    private string playerCurrentDifficulty;

    public MusicManagerP10 musicManager;

    public GameObject parentHundred;

    //Tutorial steps
    public List<GameObject> list_TutorialSteps = new List<GameObject>();
    public List<GameObject> list_StuffToDisableDuringTutorial = new List<GameObject>();
    /// <summary>
    /// Index of the next tutorial step: Tutorial_NextStep shows the step at this index, then
    /// advances it while the tutorial flag stays set.
    /// </summary>
    int int_TutorialInt = 0;
    /// <summary>
    /// True while the tutorial runs; submit then routes to Tutorial_AnimSubmit, and nextQuestion
    /// keeps currentQID fixed.
    /// </summary>
    bool bool_TutorialBool = false;
    public GameObject panel_TutorialConfirm;

    private P10CellController.Type p10Type;

    /// <summary>
    /// Reached from turnOnStory once the questions have arrived; from here the player goes on to
    /// Panel_ToGame or Panel_ToTutorial.
    /// </summary>
    public void Panel_ToTutorialConfirm()
    {
        panelLoading.SetActive(false);
        panelStory.SetActive(false);
        panel_TutorialConfirm.SetActive(true);
    }

    public void Panel_ToGame()
    {
        // Objects hidden in Start during loading are shown again before the first question.
        if (list_StuffToDisableDuringTutorial.Count > 0)
        {
            foreach (GameObject go in list_StuffToDisableDuringTutorial)
            {
                go.SetActive(true);
            }
        }
        panelLoading.SetActive(false);
        panelStory.SetActive(false);
        panel_TutorialConfirm.SetActive(false);
        initialQuestion();
    }

    public void Panel_ToTutorial()
    {
        if (list_StuffToDisableDuringTutorial.Count > 0)
        {
            foreach (GameObject go in list_StuffToDisableDuringTutorial)
            {
                go.SetActive(true);
            }
        }
        panelStory.SetActive(false);
        panel_TutorialConfirm.SetActive(false);
        // Must be set before Tutorial_NextStep so that it advances the counter after showing step
        // 0; without the flag the counter would be reset to 0.
        bool_TutorialBool = true;
        Tutorial_NextStep();
        // initialQuestion sets currentQID to 0, and the tutorial keeps repeating that question.
        initialQuestion();
    }

    IEnumerator Tutorial_AnimSubmit()
    {
        Debug.Log("Tutorial Submit");
        // OK and Reset stay unclickable until the feedback wait is over and the cells are cleared.
        btnOK.GetComponent<BoxCollider>().enabled = false;
        btnReset.GetComponent<BoxCollider>().enabled = false;

        print("userPoints : " + userPoints);
        print("sQuestions.data.questions[currentQID].answer : " + sQuestions.data.questions[currentQID].answer);

        if (userPoints == sQuestions.data.questions[currentQID].answer)
        {
            Debug.Log("Correct");
            SetCorrect();

            yield return new WaitForSeconds(1.5f);

            // For example, the counter is 1 after Panel_ToTutorial: a correct answer raises it to
            // 2, so step 2 shows and the counter becomes 3. The wrong branch below shows step 1
            // and leaves the counter at 1.
            int_TutorialInt = int_TutorialInt + 1;
            Tutorial_NextStep();
        }
        else
        {
            Debug.Log("Wrong");
            SetWrong();

            yield return new WaitForSeconds(1.5f);
            Tutorial_NextStep();
            // Tutorial_NextStep runs before this decrement, so the step shown is the one at the
            // current counter and the counter ends where it started.
            int_TutorialInt = int_TutorialInt - 1;
        }

        // Called before nextQuestion spawns the next set of cells.
        P10CellController.Reset();

        btnOK.GetComponent<BoxCollider>().enabled = true;
        btnReset.GetComponent<BoxCollider>().enabled = true;
        userPoints = 0;

        // While the tutorial flag is set, nextQuestion keeps currentQID unchanged, so the tutorial
        // replays the same question. Once the tutorial ends, the scored run starts at question 0.
        if (!bool_TutorialBool)
            currentQID--;
        nextQuestion();
    }

    /// <summary>
    /// Hides every step object, shows the one at the counter, and ends the tutorial once the
    /// counter passes the last step. With three steps, a counter of 3 clears the flag and sets the
    /// counter back to 0.
    /// </summary>
    public void Tutorial_NextStep()
    {
        Debug.Log("Tutorial Step " + int_TutorialInt);

        foreach (var go in list_TutorialSteps)
            go.SetActive(false);

        if (int_TutorialInt < list_TutorialSteps.Count)
            list_TutorialSteps[int_TutorialInt].SetActive(true);
        else
            bool_TutorialBool = false;

        if (bool_TutorialBool)
            int_TutorialInt =  int_TutorialInt + 1;
        else
        {
            int_TutorialInt = 0;
        }
    }

    protected void Awake() {
        gameManager = this;
    }

    protected void OnDestroy() {
        if (gameManager != null) {
            gameManager = null;
        }
    }

    void postStackReturned(string returnStr) {
        print("returnStr : " + returnStr);
    }

    protected void Start() {
        // pauseGame sets the time scale to 0; setting it to 1 here starts the round unpaused.
        Time.timeScale = 1f;
        currentGameState = gameState.Play;
        correctCard.SetActive(false);
        wrongCard.SetActive(false);

        musicManager.PlayBMGAudio();

        // Game buttons stay unclickable until initialQuestion enables them, since no question is
        // loaded yet.
        for (int i = 0; i < btnNeedToBeLock.Length; i++)
            btnNeedToBeLock[i].GetComponent<BoxCollider>().enabled = false;

        panelLoading.SetActive(true);
        if (list_StuffToDisableDuringTutorial.Count > 0)
        {
            foreach (GameObject go in list_StuffToDisableDuringTutorial)
            {
                go.SetActive(false);
            }
        }

        // This stored difficulty is only logged; getQuestionReturned replaces it with the server's
        // value.
        playerCurrentDifficulty = GameSetting.GetPlanetDiff(planetID);
        print("playerDiff : " + playerCurrentDifficulty);

        ServerRequest mGetQuestion = new ServerRequest();

        mGetQuestion.Callback_GET += new ServerRequest.CallbackEventHandler(getQuestionReturned);
        // Sends the difficulty saved under playerSelectedDiff, or the text NULL if none is saved;
        // the reply arrives in getQuestionReturned.
        StartCoroutine(mGetQuestion.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    /// <summary>
    /// Stores the reply, adopts the server's difficulty and saves it for this planet, shows the
    /// best planet score, then opens the story card.
    /// </summary>
    void getQuestionReturned(string jsonStr)
    {
        print("jsonStr : " + jsonStr);

        sQuestions = JsonConvert.DeserializeObject<JsonResponseP10>(jsonStr);

        playerCurrentDifficulty = sQuestions.data.status.difficulty;

        // With no top scores the label shows 0 and the result page is given no world score.
        if (sQuestions.data.planet_top_score.Count != 0)
        {
            lblHighScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
            panelResultPage.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
        }
        else
        {
            lblHighScore.GetComponent<UILabel>().text = "0";
        }

        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

        turnOnStory();
    }

    /// <summary>
    /// In the Tutorial and End states the panel settings are reapplied every frame, so they hold
    /// for as long as that state lasts.
    /// </summary>
    void Update () {
        switch (currentGameState) {
            case gameState.Tutorial:
                Time.timeScale = 1f;

                panelStory.SetActive(false);
                panelGame.SetActive(true);
                panelTutorial.SetActive(true);
                break;
            case gameState.End:
                
                panelGame.SetActive(false);
                break;
        }

        if (timeBonus > 0 && !isGameEnded)
            timeBonus -= Time.deltaTime;

        if (isCaged) {
            for (int i = 0; i < cage.Length; i++) {
                cage[i].gameObject.GetComponent<BoxCollider>().enabled = true;
            }
        } else {
            for (int i = 0; i < cage.Length; i++) {
                cage[i].gameObject.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    public void pauseGame() {

        Time.timeScale = 0f;
        panelGame.SetActive(false);
        // The pause panel is shown and hidden by scale rather than by activation.
        panelPause.transform.localScale = Vector3.one;
    }

    public void resumeGame() {

        Time.timeScale = 1;
        panelGame.SetActive(true);
        panelPause.transform.localScale = Vector3.zero;
    }

    //  Show the first question and spawn its starting cells
    public void initialQuestion() {
        print("initialQuestion");
        currentGameState = gameState.Play;

        for (int i = 0; i < btnNeedToBeLock.Length; i++)
            btnNeedToBeLock[i].GetComponent<BoxCollider>().enabled = true;

        // Always starts from question 0, whether reached from the game path or the tutorial path.
        currentQID = 0;
        lblQuestion.GetComponent<UILabel>().text = sQuestions.data.questions[currentQID].question;

        string questionType = sQuestions.data.questions[currentQID].option_type;

        print("sQuestions.data.questions[currentQID].option_generate : " + sQuestions.data.questions[currentQID].option_generate);
        // int.Parse throws a FormatException if option_generate is not a whole number, and then no
        // cells are spawned.
        unitsToBeGeneratedInitially = int.Parse(sQuestions.data.questions[currentQID].option_generate);
            
        print("unitsToBeGeneratedInitially : " + unitsToBeGeneratedInitially);

        print("type : " + questionType);

        // Unknown option types fall back to hundred cells; for example "ten" gives Type.Ten, while
        // "tens" gives Type.Hundred.
        switch (questionType) {
            case "one":
                unitsType = Type.One;
                break;
            case "ten":
                unitsType = Type.Ten;
                break;
            case "hundred":
                unitsType = Type.Hundred;
                break;
            case "thousand":
                unitsType = Type.Thousand;
                break;
            default:
                Debug.Log("Not Type found, use default");
                unitsType = Type.Hundred;
                break;
        }

        print("initialQuestion");
        spawnUnit(unitsType, unitsToBeGeneratedInitially);
    }

    //  Get New Question
    void nextQuestion() {

        //reset collected point
        lblHundred.GetComponent<UILabel>().text = "0";
        lblTen.GetComponent<UILabel>().text = "0";
        lblOne.GetComponent<UILabel>().text = "0";

        if (!bool_TutorialBool)
            currentQID++;

        // For example, with 5 questions the fifth scored submit raises currentQID from 4 to 5 and
        // ends the game instead of showing another question.
        if (currentQID >= numOfQuestions) {  //End Game
            StartCoroutine(endAnim());
        } else {
            lblQuestion.GetComponent<UILabel>().text = sQuestions.data.questions[currentQID].question;
            string questionType = sQuestions.data.questions[currentQID].option_type;
            unitsToBeGeneratedInitially = int.Parse(sQuestions.data.questions[currentQID].option_generate);

            print("type : " + questionType);

            switch (questionType)
            {
                case "one":
                    unitsType = Type.One;
                    break;
                case "ten":
                    unitsType = Type.Ten;
                    break;
                case "hundred":
                    unitsType = Type.Hundred;
                    break;
                case "thousand":
                    unitsType = Type.Thousand;
                    break;
                default:
                    Debug.Log("Not Type found, use default");
                    unitsType = Type.Hundred;
                    break;
            }

            spawnUnit(unitsType, unitsToBeGeneratedInitially);
        }

        // Runs on both branches, so the icons are cleared even when the game is ending.
        for (int i = 0; i < scoreOne.Length; i++) {
            scoreOne[i].SetActive(false);
            scoreTen[i].SetActive(false);
            scoreHund[i].SetActive(false);
        }
    }

    /// <summary>
    /// Stops the timer and music, scores the run from the correct count and the remaining time
    /// bonus, posts the result as JSON, and fills the result page.
    /// </summary>
    IEnumerator endAnim() {
        
        musicManager.StopBMGAudio();
        isGameEnded = true;
        currentGameState = gameState.End;

        print("userCorrectCount : " + userCorrectCount);
        GameResult gr = new GameResult();
        gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id, playerCurrentDifficulty, userCorrectCount, numOfQuestions, timeBonus, 60);
        print("gr.userScore : " + gr.userScore);

        Debug.Log("Constructing jResult");
        JsonResultP10 jr = new JsonResultP10();
        JSONP10Badges badges = new JSONP10Badges();
        // Badge flags and pass status go into the JSON as bool.ToString text, "True" or "False".
        badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
        badges.speed = gr.isAcquiredSpeedBadge.ToString();

        jr.score = gr.userScore.ToString();
        jr.status = gr.isPassed.ToString();
        jr.difficulty = sQuestions.data.status.difficulty.ToString();
        jr.badges = badges;
        jr.answers = userAnswerArr;

        String serializedResult = JsonConvert.SerializeObject(jr);

        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += new ServerRequest.CallbackEventHandler(sr_PostCallBack);
        StartCoroutine(sr.wwwPOSTGameResult(
            sQuestions.data.planet.id,
            serializedResult
        ));

        // The page opens without waiting for the POST callback, which only logs the reply.
        panelResultPage.SetActive(true);
        panelResultPage.GetComponent<ResultPageScript>().setScore(
            sQuestions.data.planet.id,
            gr.userAccuracy, 
            gr.userScore, 
            gr.rank, 
            gr.isAcquiredSpeedBadge, 
            gr.isAcquiredAccuracyBadge, 
            gr.isPassed, 
            sQuestions.data.status.difficulty, 
            gameTitle, 
            rankNameArr, 
            lblHighScore.GetComponent<UILabel>().text,
            sQuestions.data.coin_rewards
        );

        // The short delay lets the result page appear before the game and GUI panels are hidden.
        yield return new WaitForSeconds(.4f);
        panelGame.SetActive(false);
        panelGui.SetActive(false);
    }

    private void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }

    /// <summary>
    /// Places num cells of the given size at random points 12 units from the origin. For planets
    /// 117 and 192 it then changes the hundred-cell sprites through
    /// makeSingleHundredCellToUnbreakableCell.
    /// </summary>
    void spawnUnit(Type type, int num) {

        print("spawnUnit");
        if (type == Type.One)
            p10Type = P10CellController.Type.One;
        else if (type == Type.Ten)
            p10Type = P10CellController.Type.Ten;
        else if (type == Type.Hundred)
            p10Type = P10CellController.Type.Hundred;
        else if (type == Type.Thousand)
            p10Type = P10CellController.Type.Thousand;
        // A count of zero or less spawns nothing.
        for (int i = 0; i < num; i++) {
            P10CellController.Spawn(p10Type, RandomCircle(Vector3.zero, 12f));
        }

        if (planetID == "117" || planetID == "192")
        {
            makeSingleHundredCellToUnbreakableCell();
        }

    }

    /// <summary>
    /// Turns collected points back into a hundred cell: with 237 points it leaves 137 and spawns
    /// one hundred cell; below 100 nothing happens.
    /// </summary>
    public void spawnHundred() {

        if (userPoints >= 100) {
            collectedPoint(-100);
            spawnUnit(Type.Hundred, 1);
        }
    }

    public void spawnTen() {

        if (userPoints >= 10) {
            collectedPoint(-10);
            spawnUnit(Type.Ten, 1);
        }
    }

    public void spawnOne() {

        if (userPoints >= 1) {
            collectedPoint(-1);
            spawnUnit(Type.One, 1);
        }
    }

    /// <summary>
    /// Adds the change, splits the new total into digits, and lights that many hundred, ten and one
    /// icons and labels. For example, 237 gives digits 2, 3 and 7, so two hundred icons, three ten
    /// icons and seven one icons light up.
    /// </summary>
    public void collectedPoint(int pointCollected) {

        userPoints += pointCollected;
        print("userPoints : " + userPoints);
        int[] intArr = IntToIntArray(userPoints);

        int hund = 0;
        int ten = 0;
        int one = 0;

        if(userPoints < 10) {
            one = intArr[0];
        } else if(userPoints >= 10 && userPoints < 100) {
            ten = intArr[0];
            one = intArr[1];
        } else if(userPoints >= 100 && userPoints < 1000) {
            hund = intArr[0];
            ten = intArr[1];
            one = intArr[2];
        } else if(userPoints >= 1000) {
            hund = 10;
            ten = intArr[2];
            one = intArr[3];
        }

        Debug.Log("Hund : " + hund + " Ten : " + ten + " One : " + one);

        // The collect sound plays on every call, including the negative changes made by the spawn
        // buttons.
        musicManager.PlayCollectedAudio();

        //hundred
        for (int i = 0; i < scoreHund.Length; i++)
            scoreHund[i].SetActive(false);

        for(int i = 0; i < hund; i++)
            scoreHund[i].SetActive(true);

        //ten
        for (int i = 0; i < scoreTen.Length; i++)
            scoreTen[i].SetActive(false);

        for(int i = 0; i < ten; i++)
            scoreTen[i].SetActive(true);

        //one
        for (int i = 0; i < scoreOne.Length; i++)
            scoreOne[i].SetActive(false);

        for(int i = 0; i < one; i++)
            scoreOne[i].SetActive(true);


        if(userPoints < 1000) {
            lblHundred.GetComponent<UILabel>().text = hund.ToString();
            lblTen.GetComponent<UILabel>().text = ten.ToString();
            lblOne.GetComponent<UILabel>().text = one.ToString();
        } else if(userPoints >= 1000) {
            lblHundred.GetComponent<UILabel>().text = "10";
            lblTen.GetComponent<UILabel>().text = "0";
            lblOne.GetComponent<UILabel>().text = "0";
        }
    }

    public void reset() {
        if (!isReseting) {
            StartCoroutine(animReset());
            isReseting = true;
        }
    }

    /// <summary>
    /// Clears the cells, waits half a second, zeroes the tally and respawns the question's starting
    /// cells; the guard flag stays set one more second, so taps during the respawn are ignored.
    /// </summary>
    private IEnumerator animReset() {

        P10CellController.Reset();
        yield return new WaitForSeconds(0.5f);

        userPoints = 0;

        lblHundred.GetComponent<UILabel>().text = "0";
        lblTen.GetComponent<UILabel>().text = "0";
        lblOne.GetComponent<UILabel>().text = "0";

        for (int i = 0; i < scoreOne.Length; i++) {
            scoreOne[i].SetActive(false);
            scoreTen[i].SetActive(false);
            scoreHund[i].SetActive(false);
        }
            
        // Uses the type and count set by the last initialQuestion or nextQuestion, so a reset
        // replays the current question's starting cells.
        spawnUnit(unitsType, unitsToBeGeneratedInitially);

        yield return new WaitForSeconds(1);
        isReseting = false;
    }

    public void submit() {
        if(!bool_TutorialBool)
            StartCoroutine(animSubmit());
        else
            StartCoroutine(Tutorial_AnimSubmit());
    }

    /// <summary>
    /// Checks the collected total against the answer, plays feedback, records the answer, updates
    /// the progress bar and score label, then moves on or ends the run.
    /// </summary>
    IEnumerator animSubmit() {
        
        AnswerP10 userAnswerP10 = new AnswerP10();
        bool isCorrect = false;

        btnOK.GetComponent<BoxCollider>().enabled = false;
        btnReset.GetComponent<BoxCollider>().enabled = false;

        print("userPoints : " + userPoints);
        print("sQuestions.data.questions[currentQID].answer : " + sQuestions.data.questions[currentQID].answer);

        if (userPoints == sQuestions.data.questions[currentQID].answer) {

            isCorrect = true;
            userAnswerP10.correct = "1";
            Debug.Log("Correct");
            userCorrectCount++;
            SetCorrect();

            yield return new WaitForSeconds(1.5f);

            // currentQID still holds this question here, because nextQuestion increments it later.
            progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, true);
        } else {

            isCorrect = false;
            userAnswerP10.correct = "0";
            Debug.Log("Wrong");
            SetWrong();

            yield return new WaitForSeconds(1.5f);

            progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, false);
        }

        userAnswerP10.question_id = sQuestions.data.questions[currentQID].id;
        userAnswerP10.answer = userPoints.ToString();
        userAnswerArr.Add(userAnswerP10);

        P10CellController.Reset();

        yield return new WaitForSeconds(1);

        // Shows the correct count followed by three zeros, so 3 correct reads 3000; with none
        // correct the label keeps its old text.
        if (userCorrectCount > 0)
            lblUserScore.GetComponent<UILabel>().text = userCorrectCount.ToString() + "000";

        // Grows the label to 1.3 times its size over 0.4 seconds, then shrinks it back.
        TweenScale.Begin(lblUserScore, .4f, new Vector3(1.3f, 1.3f, 1.3f));
        yield return new WaitForSeconds(.4f);
        TweenScale.Begin(lblUserScore, .4f, Vector3.one);

        btnOK.GetComponent<BoxCollider>().enabled = true;
        btnReset.GetComponent<BoxCollider>().enabled = true;
        // Zeroed before nextQuestion so that the next question starts from an empty tally.
        userPoints = 0;

        // In accuracy mode, one wrong answer ends the run and clears the correct count before
        // scoring.
        if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            userCorrectCount = 0;
            StartCoroutine(endAnim());
        }
        else
        {
            nextQuestion();
        }
    }

    void SetCorrect()
    {
        StartCoroutine(correctAnim());
    }

    void SetWrong()
    {
        StartCoroutine(wrongAnim());
    }

    /// <summary>
    /// The card stays up for 2 seconds, longer than the 1.5-second wait in the submit coroutines,
    /// so it is still visible when they continue.
    /// </summary>
    IEnumerator correctAnim()
    {
        musicManager.PlayPositiveFeedbackAudio();
        correctCard.SetActive(true);

        yield return new WaitForSeconds(2f);

        musicManager.StopFeedbackAudio();
        correctCard.SetActive(false);
    }

    IEnumerator wrongAnim()
    {
        musicManager.PlayNegativeFeedbackAudio();
        wrongCard.SetActive(true);

        yield return new WaitForSeconds(2f);

        musicManager.StopFeedbackAudio();
        wrongCard.SetActive(false);
    }

    /// <summary>
    /// Returns the decimal digits, most significant first: 0 gives a single 0 and 305 gives 3, 0,
    /// 5. A negative number gives negative digits, so -12 gives -1, -2.
    /// </summary>
    public static int[] IntToIntArray(int num) {
        if (num == 0) return new int[1];

        List<int> intList = new List<int>();

        while (num != 0) {
            intList.Add(num % 10);
            num /= 10;
        }

        int[] result = intList.ToArray();
        Array.Reverse(result);

        return result;
    }

    /// <summary>
    /// Switching to the Tutorial state makes Update keep the story hidden and the game and tutorial
    /// panels shown every frame; the text-effect label is hidden unless the difficulty is "1".
    /// </summary>
    IEnumerator animStart() {

        currentGameState = gameState.Tutorial;
        panelTutorial.SetActive(true);
        print("numOfQuestions : " + numOfQuestions);

        if (sQuestions.data.status.difficulty != "1")
            lblTextFXTutorial.SetActive(false);

        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Hides the loading panel and gives the story card the text for planet 105, 123, 131 or 501
    /// with the server difficulty. Any other planet skips the story setup but still reaches the
    /// confirm panel.
    /// </summary>
    void turnOnStory()
    {
        panelLoading.SetActive(false);

        if (planetID == "105")
        {
            analyticCategory = "Tap Ten Story";
            analyticLabel = "Play Now - Tap Ten";

            // int.Parse needs the difficulty to be a whole-number string.
            panelStory.GetComponent<StoryCardManager>().SetStoryCardVariables(int.Parse(sQuestions.data.status.difficulty),
                                                                              "105",
                                                                              storyCardSpriteArray,
                                                                              storyTextArray105,
                                                                              storyTutorialText,
                                                                              1,
                                                                              analyticCategory,
                                                                              analyticLabel);
        }
        else if (planetID == "123")
        {
            analyticCategory = "Tap Hundred Story";
            analyticLabel = "Play Now - Tap Hundred";

            panelStory.GetComponent<StoryCardManager>().SetStoryCardVariables(int.Parse(sQuestions.data.status.difficulty),
                                                                              "123",
                                                                              storyCardSpriteArray,
                                                                              storyTextArray123,
                                                                              storyTutorialText,
                                                                              1,
                                                                              analyticCategory,
                                                                              analyticLabel);
        }
        else if (planetID == "131")
        {
            analyticCategory = "Tap Thousand Story";
            analyticLabel = "Play Now - Tap Thousand";

            panelStory.GetComponent<StoryCardManager>().SetStoryCardVariables(int.Parse(sQuestions.data.status.difficulty),
                                                                              "131",
                                                                              storyCardSpriteArray,
                                                                              storyTextArray131,
                                                                              storyTutorialText,
                                                                              1,
                                                                              analyticCategory,
                                                                              analyticLabel);
        }
        else if (planetID == "501")
        {
            analyticCategory = "Tap One Story";
            analyticLabel = "Play Now - Tap One";

            panelStory.GetComponent<StoryCardManager>().SetStoryCardVariables(int.Parse(sQuestions.data.status.difficulty),
                                                                              "501",
                                                                              storyCardSpriteArray,
                                                                              storyTextArray501,
                                                                              storyTutorialText,
                                                                              1,
                                                                              analyticCategory,
                                                                              analyticLabel);
        }

        Panel_ToTutorialConfirm();
    }

    public void startTutorial() {
        StartCoroutine(animStart());
    }

    /// <summary>
    /// Picks a random angle and returns the point at that angle on a circle in the XY plane,
    /// keeping center.z. x uses sine and y uses cosine, so 0 degrees gives (0, radius) and 90
    /// degrees gives (radius, 0).
    /// </summary>
    Vector3 RandomCircle(Vector3 center, float radius) {

        var ang = UnityEngine.Random.value * 360f;
        Vector3 pos;
        pos.x = center.x + radius * Mathf.Sin(ang * Mathf.Deg2Rad);
        pos.y = center.y + radius * Mathf.Cos(ang * Mathf.Deg2Rad);
        pos.z = center.z;
        return pos;
    }

    /// <summary>
    /// Both fields are set again at the start of each makeSingleHundredCellToUnbreakableCell call.
    /// </summary>
    int index;
    int indexCount = -1;
    void makeSingleHundredCellToUnbreakableCell()
    {
        index = 0;
        indexCount = -1;

        Debug.Log("Making To SuperCell");

        print("parentHundred.transform.childCount : " + parentHundred.transform.childCount);
        // Each pass writes the TTU_100_object sprite name to the child at index. That is child 0
        // until an active child has been seen, and the latest active child after that.
        foreach (Transform go in parentHundred.transform)
        {
            parentHundred.transform.GetChild(index).GetComponent<UISprite>().spriteName = "TTU_100_object";
            indexCount++;

            if (go.gameObject.activeSelf)
            {
                index = indexCount;
            }
        }

        print("index : " + index);

        // After the loop, index holds the position of the last active child, or 0 if none is
        // active, and only that child gets the P10_Hundred@sprite name.
        parentHundred.transform.GetChild(index).GetComponent<UISprite>().spriteName = "P10_Hundred@sprite";
    }

    /// <summary>
    /// Update reacts only to the Tutorial and End states.
    /// </summary>
    enum gameState {
        Pause,
        Play,
        Tutorial,
        End
    }

}
