/*
 * Runs one round of a ratio-building burger game with five questions. Start randomly maps three
 * food prefabs to the greens, patty and cheese slots and loads question data, and once the
 * tutorial ends SetPresetAnswers stacks each question's preset pieces. The Add* button handlers
 * stack pooled sprites on mainBurger and bump the counts, while Update ticks the timer and shows
 * the reduced current ratio. SubmitAnswer compares that text with the reduced target, records an
 * AnswerP183 and chains animSubmit and NextQuestion; once currentQID passes 5, SetQuestion starts
 * endAnim, which computes score, accuracy, rank and badges. postResult serializes those results
 * with a SHA-1 hash for upload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Newtonsoft.Json;

public class P11_Event_GameManagerScript : MonoBehaviour
{
    //JSON Object
    //-----------
    public class JsonResponseP183
    {
        /// <summary>
        /// Filled by JsonConvert.DeserializeObject in wwwGETQuestion. No attributes rename the
        /// properties, so each property name must match its JSON key exactly.
        /// </summary>
        public string status{ get; set; }
        public ResponseDataP183 data { get; set; }
    }

    /// <summary>
    /// Payload of the question response. endAnim reads status.difficulty, and the question methods
    /// read questions.
    /// </summary>
    public class ResponseDataP183
    {
        public ResponsePlanetP183 planet { get; set; }
        public ResponseStatusP183 status { get; set; }
        public List<ResponsePlanetTopScoreP183> planet_top_score { get; set; }
        /// <summary>
        /// Indexed by currentQID, which starts at 1 and runs to 5. The shown code never reads
        /// element 0.
        /// </summary>
        public List<ResponseQuestionsP183> questions { get; set; }
    }

    public class ResponsePlanetP183
    {
        public int id{ get; set; }
        public string name{ get; set; }
        public string description{ get; set; }
        public string parameters{ get; set; }
        public int question_count{ get; set; }
        public ResponseBadgesP183 badges{ get; set; }
    }

    public class ResponseBadgesP183
    {
        public string speed{ get; set; }
        public string accuracy{ get; set; }
        public string score_mul_base{ get; set; }
        public string score_mul_accuracy{ get; set; }
        public string score_mul_speed{ get; set; }
    }

    public class ResponseStatusP183
    {
        public int star{ get; set; }
        /// <summary>
        /// Mapped by endAnim to the time-bonus multiplier: 1 gives 1, 2 gives 1.5, and so on up to
        /// 5, which gives 3.
        /// </summary>
        public int difficulty{ get; set; }
        public int top_score { get; set; }
    }

    public class ResponsePlanetTopScoreP183
    {
        public string nickname1{ get; set; }
        public string nickname2{ get; set; }
        public string avatar{ get; set; }
        public string score{ get; set; }
    }

    /// <summary>
    /// patty, greens and cheese are the target ratio. The preset_ counts are pieces stacked before
    /// the player starts. A difficulty above 2 switches the question and the display to a
    /// three-part ratio.
    /// </summary>
    public class ResponseQuestionsP183
    {
        public int id{ get; set; }
        public int patty{ get; set; }
        public int greens{ get; set; }
        public int cheese{ get; set; }
        public int preset_patty{ get; set; }
        public int preset_greens{ get; set; }
        public int preset_cheese{ get; set; }
        public int difficulty{ get; set; }
        public List<QuestionSubjectP183> subject { get; set; }
    }

    public class QuestionSubjectP183
    {
        public string subject_code{ get; set; }
        public string name{ get; set; }
        public string description{ get; set; }
    }

    /// <summary>
    /// Serialized by postResult into the game_result form field. status and badges hold
    /// bool.ToString() text, so they read "True" or "False".
    /// </summary>
    public class JsonResultP183
    {
        public string score { get; set; }
        public string status { get; set; }
        public JSONP183Badges badges { get; set; }
        public List<AnswerP183> answers { get; set; }
    }

    public class JSONP183Badges
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
    }

    //Answer object to be held in the array
    public class AnswerP183
    {
        /// <summary>
        /// question_id is the server id of the question, not currentQID. SubmitAnswer sets correct
        /// to "1" or "0".
        /// </summary>
        public string question_id{ get; set; }
        public NumbersP183 answer{ get; set; }
        public string correct{ get; set; }
    }

    /// <summary>
    /// Holds the counts on the burger at submit time. The key here is green, while the question
    /// JSON uses greens.
    /// </summary>
    public class NumbersP183
    {
        public string patty{ get; set; }
        public string green{ get; set; }
        public string cheese{ get; set; }
    }

    // Public variables
    // ----------------
    public string planetID; // Set in Unity Inspector, this is the PLANET ID
    public string gameTitle = "Burger Builder";
    /// <summary>
    /// Five names, one for each rank value from 0 to 4 that endAnim assigns.
    /// </summary>
    public string[] rankNameArr = {"Janitor", "Meat Packer", "Burger Flipper", "Chief Sauce", "Flip Master"};
    /// <summary>
    /// Read from GameSetting in Start. wwwGETQuestion uses it to pick the local question data, and
    /// endAnim parses it with Int32.Parse and stores it plus one when the round is passed.
    /// </summary>
    private string playerCurrentDifficulty;
    public GameObject panelResultPage;
    public GameObject panelTutorial;
    public GameObject panelGUI;
    public GameObject panelStory;
    public GameObject panelFeedback;
    public GameObject panelGame;
    public GameObject panelPauseMenu;
    public GameObject progressBarPanel;
    public GameObject panelLoading;
    public GameObject pauseButton;
    public GameObject worldScoreObj;
    public GameObject playerScoreObj;
    public AudioClip s_Hit;
    public AudioClip s_Hit2;
    public AudioClip s_Submit;
    public AudioClip s_Reset;
    public AudioClip s_Key;
    public AudioClip s_BGM;
    public AudioClip s_Win;
    public AudioClip s_Lose;

    //APIs
    //----
    private string GETQuestionUrl = "game/play/183/request";
    private string POSTAnswerUrl = "game/play/183/result";

    //GET Question
    //------------
    private int currentQID;

    //POST Answer JSON
    //-------------
    private AnswerP183 userAnswerP183 = new AnswerP183();
    private NumbersP183 numbersP183 = new NumbersP183();

    //Array for Answer JSON
    private List<AnswerP183> userAnswerArr = new List<AnswerP183>();

    //Result parameters
    private int userCorrectCount;
    /// <summary>
    /// Assigned only in wwwGETQuestion. Every method that indexes questions or status needs it
    /// non-null, so SetQuestion and SetPresetAnswers cannot produce a question before the data has
    /// loaded.
    /// </summary>
    private JsonResponseP183 sQuestions;
    private int userScore;
    /// <summary>
    /// Divisor for accuracy in endAnim. With 5, each correct answer is worth 20 percentage points.
    /// </summary>
    public int numOfQuestions = 5;
    public int playerScore;
    private int userAccuracy;
    /// <summary>
    /// Decremented every frame that questionStart is true. It is never reset between questions, so
    /// it measures the time used across the whole round.
    /// </summary>
    private float timeBonus = 240f;
    GameObject clone;

    public GameObject timerFiller;
    public GameObject minion;
    public GameObject bgmObj;
    public GameObject lblFoodScore;
    public GameObject lblFoodBonus;
    /// <summary>
    /// Stays 0 when status.difficulty is outside 1 to 5, and a multiplier of 0 removes the time
    /// bonus from userScore.
    /// </summary>
    private float multiplier;
    private bool isAcquiredSpeedBadge;
    private bool isAcquiredAccuracyBadge;
    private bool isPassed = false;
    private int rank;

    public Animator tutAnim;
    public int difficulty;

    public GameObject cheese, ratio, mainBurger, spawnPoint, questionObj, submitObj;
    public GameObject[] tutorialObjs;
    /// <summary>
    /// gcf is the greatest common divisor of the current counts, written by FindHCF. flagAlt
    /// becomes 1 on the first FindHCF call and is not cleared afterwards. foodScore counts points
    /// for the current question, and actualFoodScore keeps them only for correct answers.
    /// </summary>
    private int gcf, flagAlt, totalStacks, foodScore, actualFoodScore;
    private int cheeseNum, pattyNum, greensNum;
    /// <summary>
    /// Display copies of the counts. DisplayRatio divides them by gcf so the real counts stay
    /// untouched.
    /// </summary>
    private int simCheese, simPatty, simGreen;
    /// <summary>
    /// Length is set in the Inspector. ShuffleNumbers turns it into a random permutation of 0..n-1,
    /// and Start reads the first three entries, so it needs at least three elements.
    /// </summary>
    public int[] shuffleNumbers;
    private int questCheese, questPatty, questGreens;
    /// <summary>
    /// The bar in Update uses (timer - 1) / (timerAmount - 1), so the visible countdown is 30 s.
    /// Update auto-submits once timer drops below 0.5.
    /// </summary>
    private float timerAmount = 31f;
    private UILabel gIndiText, pIndiText, cIndiText;
    private string foodName01, foodName02, foodName03;
    private int foodNum01, foodNum02, foodNum03;
    private bool tutEnd;
    public bool skipTut = true;
    /// <summary>
    /// question holds the target ratio as text. SetQuestion writes it unreduced for display, and
    /// FindQuestHCF overwrites it with the reduced form just before CheckAnswer compares it.
    /// </summary>
    private string question, answerString, diffLow, diffHigh;
    /// <summary>
    /// Acts as the argument to BackToPool. Callers set it before each call.
    /// </summary>
    private GameObject backToPool;
    private P11_ObjectPooling foodPool;
    private UILabel ratioLabel;
    /// <summary>
    /// fadeOutTimer counts seconds since the last food press. The Add* methods zero it, and Update
    /// resets the score labels once it passes 2 s.
    /// </summary>
    float timer, fadeOutTimer;
    private Vector3 initialPos;

    /// <summary>
    /// Gates Update. When true, the timers tick and the buttons are active. It is cleared during
    /// preset stacking, on submit, and between questions.
    /// </summary>
    public bool questionStart;
    public P11_ArrowIndicatorScript gIndicator, pIndicator, cIndicator;
    /// <summary>
    /// Written by CheckAnswer. SubmitAnswer and animSubmit read it, so CheckAnswer must run before
    /// both.
    /// </summary>
    private bool correct;

    void Start()
    {
		GameSetting.SetPlanetDiff ("183", "2");

        // This read happens after the SetPlanetDiff write above, so for planet "183" it sees that
        // stored value.
        playerCurrentDifficulty = GameSetting.GetPlanetDiff (planetID);

        print ("playerDiff : " + playerCurrentDifficulty);

        panelLoading.SetActive (true);

        tutEnd = false;

        // MoveDown shifts the spawn point as the stack grows. NextQuestion and Reset restore it
        // from this saved value.
        initialPos = spawnPoint.transform.position;

        ratioLabel = ratio.GetComponent<UILabel>();

        foodPool = GetComponent<P11_ObjectPooling>();

        // Questions are read starting from index 1.
        currentQID = 1;

        timer = timerAmount;

        // These labels show each indicator's count every frame in Update, and the final counts on
        // submit.
        gIndiText = gIndicator.transform.GetComponentInChildren<UILabel>();
        pIndiText = pIndicator.transform.GetComponentInChildren<UILabel>();
        cIndiText = cIndicator.transform.GetComponentInChildren<UILabel>();

        // The shuffle decides which EFoodType fills each slot. For example, if shuffleNumbers
        // becomes {2, 0, 1}, the greens slot uses the name of EFoodType value 2.
        ShuffleNumbers();

        foodNum01 = shuffleNumbers[0];
        foodNum02 = shuffleNumbers[1];
        foodNum03 = shuffleNumbers[2];

        // Each food name serves as a Resources path, as the tag StackBurgers compares, and as the
        // substring BackToPool matches against object names.
        foodName01 = ((EFoodType)foodNum01).ToString();
        foodName02 = ((EFoodType)foodNum02).ToString();
        foodName03 = ((EFoodType)foodNum03).ToString();

        foodPool.greensPrefab = (GameObject)Resources.Load(foodName01);
        foodPool.pattyPrefab = (GameObject)Resources.Load(foodName02);
        foodPool.cheesePrefab = (GameObject)Resources.Load(foodName03);

        // Runs after all three prefabs are assigned, because the pool builds its objects from
        // them.
        foodPool.InstantiateMaterials();

        // Loading the questions ends in SetQuestion and in showing the story panel.
        GETQuestion();
    }

    private void ShuffleNumbers()
    {
        // Draws without replacement. tempList starts as 0..n-1, and each pass takes a random
        // remaining index and removes it, so shuffleNumbers ends as a permutation. For n = 3, a
        // first pick of 2 leaves {0, 1} for the next draws. Range(int, int) excludes its upper
        // bound, so the index is always valid.
        List<int> tempList = new List<int> (shuffleNumbers.Length);

        for (int i = 0; i < shuffleNumbers.Length; i++)
        {
            tempList.Add (i);
        }

        int[] temp = new int[shuffleNumbers.Length];  

        for (int i = 0; i < temp.Length; i++)
        {
            int index = UnityEngine.Random.Range (0, tempList.Count);
            shuffleNumbers [i] = tempList [index];
            tempList.RemoveAt (index);
        }
    }

    //Setup question before game start
    private void SetQuestion()
    {
        // Loads question currentQID into the UI and the target fields. While currentQID is 1 to 5,
        // it sets difficulty, asks the game panel to configure its buttons and icons, and builds
        // the question text. Otherwise it shows "Game Over" and runs endAnim.
        print("Patty" + sQuestions.data.questions[currentQID].preset_patty);
        print("Greens" + sQuestions.data.questions[currentQID].preset_greens);
        print("Cheese" + sQuestions.data.questions[currentQID].preset_cheese);

        if (currentQID <= 5)
        {
            print(sQuestions.data.questions[currentQID].id);
            difficulty = sQuestions.data.questions[currentQID].difficulty;
            // SetPresetAnswers does nothing until tutEnd is true. For the first question, Update's
            // own call after the tutorial does the stacking.
            StartCoroutine(SetPresetAnswers());
            panelGame.GetComponent<P11_Event_PanelGameScript>().SetFoodForButtons(foodNum01, foodNum02, foodNum03);
            panelGame.GetComponent<P11_Event_PanelGameScript>().SetupQuestionIcons(difficulty);
            panelGame.GetComponent<P11_Event_PanelGameScript>().SetupButtons(difficulty);
            print("difficulty : " + difficulty);

            // Greens come first, then patty, then cheese, matching the order in DisplayRatio. For
            // example, greens 2, patty 3, cheese 1 gives "2:3:1" here and "2:3" at difficulty 2 or
            // lower.
            if (difficulty > 2)
            {
                question = sQuestions.data.questions[currentQID].greens.ToString() + ":" +
                           sQuestions.data.questions[currentQID].patty.ToString() + ":" +
                           sQuestions.data.questions[currentQID].cheese.ToString();
            }

            else
            {
                question = sQuestions.data.questions[currentQID].greens.ToString() + ":" +
                           sQuestions.data.questions[currentQID].patty.ToString();
                // Two-part questions have no cheese, so the cheese indicator is hidden.
                cIndicator.transform.transform.gameObject.SetActive(false);
            }

            questionObj.GetComponent<UILabel>().text = question;

            // SubmitAnswer compares the stack size with the sum of these targets to choose the
            // feedback.
            questGreens = sQuestions.data.questions[currentQID].greens;
            questCheese = sQuestions.data.questions[currentQID].cheese;
            questPatty = sQuestions.data.questions[currentQID].patty;
        }

        else
        {
            Debug.Log ("GAMEOVER");
            questionObj.GetComponent<UILabel> ().text = "Game Over";
            StartCoroutine (endAnim ());
        }
    }

    /// <summary>
    /// Plays the result feedback after submit. It waits 1 s, shows the correct or wrong state,
    /// waits 1.5 s, fills a progress slot, then clears the feedback 1.5 s later.
    /// </summary>
    private IEnumerator animSubmit()
    {
        yield return new WaitForSeconds(1f);

        if (correct)
        {
            // Food points are banked only for a correct answer. A wrong answer drops them.
            actualFoodScore += foodScore;
            transform.GetComponent<AudioSource>().PlayOneShot (s_Win);
            panelFeedback.GetComponent<P11_PanelFeedbackScript>().setCorrect();
            yield return new WaitForSeconds(1.5f);
            // Runs 2.5 s after submit, before NextQuestion increments currentQID at 2.6 s.
            // Question 1 therefore fills slot 0, and question 5 fills slot 4.
            progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQID - 1, true);
        }

        else
        {
            foodScore = 0;
            transform.GetComponent<AudioSource>().PlayOneShot (s_Lose);
            panelFeedback.GetComponent<P11_PanelFeedbackScript> ().setWrong ();
            yield return new WaitForSeconds(1.5f);
            progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQID - 1, false);
        }

        foodScore = 0;
        // The shown score is 1000 per correct answer plus banked food points. For example, 2
        // correct and 400 banked gives 2400.
        playerScoreObj.GetComponent<UILabel> ().text = (userCorrectCount*1000 + actualFoodScore).ToString();
        ResetFoodScore();
        yield return new WaitForSeconds(1.5f);
        panelFeedback.GetComponent<P11_PanelFeedbackScript>().setDisable();
    }

    /// <summary>
    /// Rebuilds the preset stack for the current question. It is a no-op before the tutorial ends.
    /// questionStart stays false during stacking, so the timer and buttons wait until the preset
    /// pieces are placed.
    /// </summary>
    private IEnumerator SetPresetAnswers()
    {
        if (tutEnd)
        {
            questionStart = false;

            yield return new WaitForSeconds (0.2f);

            // Stack heights in StackBurgers come from totalStacks, so it is zeroed to start the
            // presets at the bottom.
            totalStacks = 0;
            pauseButton.SetActive (true);

            greensNum = sQuestions.data.questions [currentQID].preset_greens;
            pattyNum = sQuestions.data.questions [currentQID].preset_patty;
            cheeseNum = sQuestions.data.questions [currentQID].preset_cheese;
            // gcf returns to 1 so the ratio display is unreduced until the next FindHCF call.
            // flagAlt is not reset here.
            gcf = 1;

            if (sQuestions.data.questions [currentQID].preset_greens > 0 || sQuestions.data.questions [currentQID].preset_patty > 0 || sQuestions.data.questions [currentQID].preset_cheese > 0)
            {
                // totalStacks is incremented after each StackBurgers call. Each piece is therefore
                // aimed one 45-unit layer above the previous one.
                for (int i = 0; i < greensNum; i++)
                {
                    StackBurgers (foodName01);
                    totalStacks++;
                }

                // Short waits stagger the three groups of preset pieces.
                yield return new WaitForSeconds (0.1f);

                for (int i = 0; i < pattyNum; i++)
                {
                    StackBurgers (foodName02);
                    totalStacks++;
                }

                yield return new WaitForSeconds (0.1f);

                for (int i = 0; i < cheeseNum; i++)
                {
                    StackBurgers (foodName03);
                    totalStacks++;
                }
            }

            yield return new WaitForSeconds (0.1f);
            // From here Update ticks the timer, and the extra 0.2 s wait passes before the
            // indicators are told to stop moving in.
            questionStart = true;
            yield return new WaitForSeconds (0.2f);
            pIndicator.goIn = false;
            cIndicator.goIn = false;
            gIndicator.goIn = false;
        }
    }

    //Next Question
    private IEnumerator NextQuestion()
    {
        // Runs after SubmitAnswer. The 2.6 s wait lets animSubmit's progress-bar update finish
        // under the old currentQID before the increment.
        questionStart = false;

        yield return new WaitForSeconds (2.6f);
        ResetIndicator ();
        timer = timerAmount;

        // The increment stops once currentQID passes 5, and SetQuestion then takes the game-over
        // branch.
        if (currentQID <= 5)
        {
            currentQID++;
        }
        // Every piece returns to the pool and the spawn point moves back before the new question's
        // presets are stacked.
        BurgerReset();
        spawnPoint.transform.position = initialPos;
        SetQuestion();
        // The fill is set to timer / timerAmount, which is 1 right after the reset.
        timerFiller.GetComponent<UI2DSprite>().fillAmount = timer / timerAmount;
    }

    private void OnStoryPanel()
    {
        panelLoading.SetActive(false);
        panelStory.SetActive(true);
    }

    void Update()
    {
        if (!tutEnd)
        {
            // The tutorial ends when the animator reaches the "hasFinished" state or when skipTut
            // is true. skipTut defaults to true, so the Inspector or SkipTut decides this.
            if (tutAnim.GetCurrentAnimatorStateInfo(0).IsName("hasFinished") || skipTut)
            {
                tutAnim.transform.gameObject.SetActive(false);
                panelTutorial.SetActive(false);
                panelGame.GetComponent<UIPanel> ().depth = 2;
                tutEnd = true;
                // This call performs the first question's preset stacking, because the earlier
                // call from SetQuestion ran while tutEnd was false.
                StartCoroutine(SetPresetAnswers());
            }
        }

          // In the last second the food buttons are disabled, and below 0.5 s the submit button's
          // OnClick is triggered as if the player pressed it.
          if (timer < 1f && currentQID <= 5)
        {
            panelGame.transform.GetComponent<P11_Event_PanelGameScript>().ActivateFoodButtons(false);
            if (timer < 0.5)
            {
                submitObj.GetComponent<UIButton>().SendMessage("OnClick");
            }
        }

        if (questionStart)
        {
            lblFoodScore.GetComponent<UILabel>().text = foodScore.ToString();
            playerScoreObj.GetComponent<UILabel> ().text = (userCorrectCount*1000 + actualFoodScore).ToString();
            panelGame.GetComponent<P11_Event_PanelGameScript>().ActivateButtons(true);
            timer -= Time.deltaTime;
            timeBonus -= Time.deltaTime;
            fadeOutTimer += Time.deltaTime;
            // totalStacks is recomputed from the three counts every frame, so the increments in
            // SetPresetAnswers only matter during preset stacking.
            totalStacks = greensNum + cheeseNum + pattyNum;
            DisplayRatio();
            // Maps the 1 s to 31 s range onto 0 to 1. For example, timer 16 gives 15 / 30 = 0.5.
            timerFiller.GetComponent<UI2DSprite>().fillAmount = (timer - 1) / (timerAmount - 1);
            gIndiText.text = gIndicator.count.ToString();
            pIndiText.text = pIndicator.count.ToString();
            cIndiText.text = cIndicator.count.ToString();

            FadeOut();

            // After 2 s without a food press, the floating score labels are rewound and hidden.
            if (fadeOutTimer > 2f)
                ResetFoodScore();
        }

        else if (!questionStart)
        {
            panelGame.GetComponent<P11_Event_PanelGameScript>().ActivateButtons(false);
        }
    }

    /// <summary>
    /// Called every frame while a question runs, so the score labels keep fading toward alpha 0.
    /// Each Add* call rewinds them to visible first.
    /// </summary>
    public void FadeOut()
    {
        lblFoodScore.GetComponent<TweenAlpha>().to = 0;
        lblFoodScore.GetComponent<TweenAlpha>().PlayForward();

        lblFoodBonus.GetComponent<TweenAlpha>().to = 0;
        lblFoodBonus.GetComponent<TweenAlpha>().PlayForward();
    }

    //Reset food score animation
    public void ResetFoodScore()
    {
        lblFoodBonus.GetComponent<TweenPosition>().ResetToBeginning();
        lblFoodScore.GetComponent<TweenPosition>().ResetToBeginning();
        lblFoodScore.GetComponent<TweenAlpha>().ResetToBeginning();
        lblFoodBonus.GetComponent<TweenPosition>().enabled = false;
        lblFoodScore.GetComponent<TweenPosition>().enabled = false;
    }

    //Display ratio text
    private void DisplayRatio()
    {   
        // Shows the counts reduced by gcf once flagAlt is 1 and greens and patty are both nonzero;
        // the three-way test adds nothing beyond that. For example, greens 4, patty 6, cheese 0
        // gives gcf 2 and "2:3".
        simGreen = greensNum;
        simPatty = pattyNum;
        simCheese = cheeseNum;

        if (greensNum != 0 && pattyNum != 0 && cheeseNum != 0 || (greensNum != 0 && pattyNum != 0))
        {            
            if (flagAlt == 1)
            {
                simGreen = greensNum / gcf;
                simPatty = pattyNum / gcf;
                simCheese = cheeseNum / gcf;
            }
        }       

        // Difficulty 1 and 2 show only greens and patty, matching the two-part question text.
        if (difficulty < 3)
        {
            ratioLabel.text = simGreen.ToString() + ":" + simPatty.ToString();
        }

        else
        {
            ratioLabel.text = simGreen.ToString() + ":" + simPatty.ToString() + ":" + simCheese.ToString();
        }
    }

    //Stack burgers when user press the button
    private void StackBurgers(string spawnObject)
    {
        // The top bun is the only piece made with Instantiate. Food pieces come from the pool.
        if (spawnObject == "Bun_Top")
        {
            clone = Instantiate(Resources.Load(spawnObject), spawnPoint.transform.position, Quaternion.identity) as GameObject;
        }

        if (spawnObject == foodName01)
        {
            // Takes the first pooled piece and removes it from the list, so the pool must hold at
            // least one piece of that type. The indicator tracks the piece, and PlusOne fires when
            // the piece's drop tween finishes.
            clone = foodPool.greens[0];
            clone.transform.localPosition = spawnPoint.transform.position;
            clone.transform.rotation = Quaternion.identity;
            foodPool.greens.RemoveAt(0);
            gIndicator.objectsToFollow.Add(clone);
            EventDelegate.Add(clone.GetComponent<TweenPosition>().onFinished, gIndicator.PlusOne);
        }

        if (spawnObject == foodName02)
        {
            clone = foodPool.patty[0];
            clone.transform.localPosition = spawnPoint.transform.position;
            clone.transform.rotation = Quaternion.identity;
            foodPool.patty.RemoveAt(0);
            pIndicator.objectsToFollow.Add(clone);
            EventDelegate.Add(clone.GetComponent<TweenPosition>().onFinished, pIndicator.PlusOne);
        }

        if (spawnObject == foodName03)
        {
            clone = foodPool.cheese[0];
            clone.transform.localPosition = spawnPoint.transform.position;
            clone.transform.rotation = Quaternion.identity;
            foodPool.cheese.RemoveAt(0);
            cIndicator.objectsToFollow.Add(clone);
            EventDelegate.Add(clone.GetComponent<TweenPosition>().onFinished, cIndicator.PlusOne);
        }

        if (spawnObject != "Bun_Top")
        {
            lblFoodScore.GetComponent<TweenScale>().ResetToBeginning();
            lblFoodScore.GetComponent<TweenScale>().PlayForward();
            // Hooks the landing sound. Once the stack is more than 5 high, each landing also
            // shifts the spawn point by 45 so new pieces keep dropping from above the stack.
            EventDelegate.Add(clone.GetComponent<TweenPosition>().onFinished, FoodSound);
            if (totalStacks > 5)
                EventDelegate.Add(clone.GetComponent<TweenPosition>().onFinished, MoveDown);
        }

        clone.GetComponent<UI2DSprite> ().depth = 20;
        clone.transform.parent = mainBurger.transform;
        clone.transform.localScale = new Vector3(1, 1, 1);
        clone.GetComponent<TweenPosition>().from = spawnPoint.transform.localPosition;
        // Each layer is 45 units high. For example, totalStacks 2 targets the mainBurger y plus
        // 135, and the target is read before the caller increments the count.
        clone.GetComponent<TweenPosition>().to = new Vector3(0, mainBurger.transform.position.y + ((totalStacks + 1) * 45), 0);
        clone.GetComponent<UIPlayTween>().enabled = true;
        clone.SetActive(true);
        clone.GetComponent<TweenPosition>().enabled = true;
        clone.GetComponent<TweenPosition>().ResetToBeginning();

        // Above 15 pieces, the oldest child is detached and recycled, so the live stack stays
        // around 15 pieces.
        if (mainBurger.transform.childCount > 15)
        {
            backToPool = mainBurger.transform.GetChild(0).transform.gameObject;
            backToPool.transform.parent = null;
            BackToPool();
        }
    }

    //Find HCF
    private void FindQuestHCF()
    {        
        // Finds the greatest common divisor of the target counts by trial. It tests every i from 1
        // upward, keeps the last i that divides all three, and stops once i exceeds all three. A
        // zero count is divisible by any i, so targets 4, 0, 6 give 2.
        int num1 = sQuestions.data.questions[currentQID].greens;
        int num2 = sQuestions.data.questions[currentQID].cheese;
        int num3 = sQuestions.data.questions[currentQID].patty;

        int found = 0, gcd = 1, i;
        for (i = 1; found == 0 ; i++)
        {
            if (num1 % i == 0 && num3 % i == 0 && num2 % i == 0)
            {
                gcd = i;
            }

            if (i > num1 && i > num3 && i > num2)
            {
                found = 1;
            }            
        }
        // The loop only exits with found set, so the division always runs. All zeros leave the
        // divisor at 1.
        if (found == 1)
        {
            num1 = num1 / gcd;
            num3 = num3 / gcd;
            num2 = num2 / gcd;
        }

        // Builds the reduced text in the same greens:patty:cheese order that DisplayRatio uses.
        // For example, targets 4:6 become "2:3", which lets CheckAnswer compare the two strings
        // directly.
        if (difficulty > 2)
        {
            question = num1.ToString() + ":" + num3.ToString() + ":" + num2.ToString();
        }

        else
        {
            question = num1.ToString() + ":" + num3.ToString();
        }
    }

    /// <summary>
    /// Runs the same trial-division search over the current counts after each food press and stores
    /// the result in gcf. Setting flagAlt here turns on the reduced display in DisplayRatio. For
    /// example, counts 3, 6, 9 give gcf 3 when i reaches 10.
    /// </summary>
    private void FindHCF()
    {
        GetComponent<AudioSource>().PlayOneShot(s_Key);

        int found = 0, i, gcd = 1;
        for (i = 1; found == 0; i ++)
        {
            if (greensNum % i == 0 && pattyNum % i == 0 && cheeseNum % i == 0)
            {
                gcd = i;
            }

            if (i > greensNum && i > pattyNum && i > cheeseNum)
            {
                found = 1;
                flagAlt = found;
                gcf = gcd;
            }                
        }
    }

    private void ResetIndicator()
    {
        gIndicator.ClearList();
        pIndicator.ClearList();
        cIndicator.ClearList();
    }

    //Reset burger focod score,number of stacks etc
    private void BurgerReset()
    {        
        // BackToPool only deactivates each piece, so the children are detached after the loop
        // instead of during it.
        foreach (Transform child in mainBurger.transform)
        {
            backToPool = child.gameObject;
            BackToPool();
        }

        mainBurger.transform.DetachChildren();
    }

    //Put unused food to food pool
    private void BackToPool()
    {
        EventDelegate.Remove(backToPool.GetComponent<TweenPosition>().onFinished, FoodSound);
        EventDelegate.Remove(backToPool.GetComponent<TweenPosition>().onFinished, MoveDown);
        backToPool.GetComponent<UIPlayTween>().enabled = false;
        backToPool.GetComponent<TweenPosition>().enabled = false;
        backToPool.GetComponent<UI2DSprite>().depth = 16;
        backToPool.GetComponent<P11_ChangeSprite>().landed = false;    
        backToPool.GetComponent<P11_ChangeSprite> ().CheckLand ();
        backToPool.SetActive(false);

        if (backToPool.transform.name.Contains(foodName01))
        {
            EventDelegate.Remove(backToPool.GetComponent<TweenPosition>().onFinished, gIndicator.PlusOne);
            foodPool.greens.Add(backToPool);
        }

        if (backToPool.transform.name.Contains(foodName02))
        {
            EventDelegate.Remove(backToPool.GetComponent<TweenPosition>().onFinished, cIndicator.PlusOne);
            foodPool.patty.Add(backToPool);
        }

        if (backToPool.transform.name.Contains(foodName03))
        {
            EventDelegate.Remove(backToPool.GetComponent<TweenPosition>().onFinished, pIndicator.PlusOne);
            foodPool.cheese.Add(backToPool);
        }
    }

    //Check if the answer is correct
    private void CheckAnswer()
    {
        // The answer is the displayed ratio text, so correctness depends on DisplayRatio having
        // reduced the counts the same way FindQuestHCF reduced the target. For example, 4:6
        // stacked shows "2:3", which matches a target of 2:3.
        answerString = ratioLabel.text;

        if (answerString == question)
        {
            correct = true;
        }

        else
        {
            correct = false;
        }
    }

    /// <summary>
    /// Greens button handler. It replays the floating score labels, rewinding them only if more
    /// than 1 s has passed since the last press. It adds 100 food points and shifts the indicator
    /// offsets so the greens indicator sits apart. The piece is stacked before greensNum is
    /// incremented, so its height uses the previous count, and FindHCF then refreshes gcf.
    /// </summary>
    public void AddGreens()
    {
        if (fadeOutTimer > 1)
        {
            lblFoodBonus.GetComponent<TweenPosition>().ResetToBeginning();
            lblFoodScore.GetComponent<TweenPosition>().ResetToBeginning();
        }

        lblFoodBonus.GetComponent<TweenPosition>().enabled = true;
        lblFoodBonus.GetComponent<TweenPosition>().PlayForward();
        lblFoodScore.GetComponent<TweenPosition>().enabled = true;
        lblFoodScore.GetComponent<TweenPosition>().PlayForward();
        fadeOutTimer = 0;
        lblFoodScore.GetComponent<TweenAlpha>().ResetToBeginning();
        lblFoodScore.GetComponent<TweenAlpha>().PlayForward();      
        lblFoodBonus.GetComponent<TweenAlpha>().ResetToBeginning();
        lblFoodBonus.GetComponent<TweenAlpha>().PlayForward();
        minion.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = panelGame.GetComponent<P11_Event_PanelGameScript>().foodLandSprites[foodNum01];
        foodScore += 100;
        gIndicator.offset = -200;
        pIndicator.offset = 320;
        cIndicator.offset = 450;
        StackBurgers(foodName01);
        greensNum++;
        FindHCF();
    }

    /// <summary>
    /// Patty button handler. It follows the same steps as AddGreens but uses the patty slot, the
    /// patty sprite and the patty indicator offsets.
    /// </summary>
    public void AddPatty()
    {
        if (fadeOutTimer > 1)
        {
            lblFoodBonus.GetComponent<TweenPosition>().ResetToBeginning();
            lblFoodScore.GetComponent<TweenPosition>().ResetToBeginning();
        }

        lblFoodBonus.GetComponent<TweenPosition>().enabled = true;
        lblFoodBonus.GetComponent<TweenPosition>().PlayForward();
        lblFoodScore.GetComponent<TweenPosition>().enabled = true;
        lblFoodScore.GetComponent<TweenPosition>().PlayForward();
        fadeOutTimer = 0;
        lblFoodScore.GetComponent<TweenAlpha>().ResetToBeginning();
        lblFoodScore.GetComponent<TweenAlpha>().PlayForward();
        lblFoodBonus.GetComponent<TweenAlpha>().ResetToBeginning();
        lblFoodBonus.GetComponent<TweenAlpha>().PlayForward();
        minion.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = panelGame.GetComponent<P11_Event_PanelGameScript>().foodLandSprites[foodNum02];
        foodScore += 100;
        gIndicator.offset = -380;
        pIndicator.offset = 200;
        cIndicator.offset = 450;
        StackBurgers(foodName02);
        pattyNum++;
        FindHCF();
    }

    /// <summary>
    /// Cheese button handler. It follows the same steps as AddGreens but uses the cheese slot, the
    /// cheese sprite and the cheese indicator offsets.
    /// </summary>
    public void AddCheese()
    {
        if (fadeOutTimer > 1)
        {
            lblFoodBonus.GetComponent<TweenPosition>().ResetToBeginning();
            lblFoodScore.GetComponent<TweenPosition>().ResetToBeginning();
        }

        lblFoodBonus.GetComponent<TweenPosition>().enabled = true;
        lblFoodBonus.GetComponent<TweenPosition>().PlayForward();
        lblFoodScore.GetComponent<TweenPosition>().enabled = true;
        lblFoodScore.GetComponent<TweenPosition>().PlayForward();
        fadeOutTimer = 0;
        lblFoodScore.GetComponent<TweenAlpha>().ResetToBeginning();
        lblFoodScore.GetComponent<TweenAlpha>().PlayForward();
        lblFoodBonus.GetComponent<TweenAlpha>().ResetToBeginning();
        lblFoodBonus.GetComponent<TweenAlpha>().PlayForward();
        minion.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = panelGame.GetComponent<P11_Event_PanelGameScript>().foodLandSprites[foodNum03];
        foodScore += 100;
        gIndicator.offset = -380;
        pIndicator.offset = 450;
        cIndicator.offset = 200;
        StackBurgers(foodName03);
        cheeseNum++;
        FindHCF();
    }

    public void FoodSound()
    {
        // The two hit clips alternate by the parity of totalStacks when the piece lands.
        if (totalStacks % 2 == 0)
            GetComponent<AudioSource>().PlayOneShot (s_Hit);
        else
            GetComponent<AudioSource> ().PlayOneShot (s_Hit2);
    }

    public void MoveDown()
    {
        // Moves the spawn point's local y by 45, the same step StackBurgers uses per layer.
        spawnPoint.transform.localPosition += new Vector3(0, 45, 0);
    }

    //Submit answer
    public void SubmitAnswer()
    {
        // Freezing questionStart stops the timer and the per-frame label updates. The indicator
        // labels then show the final counts.
        questionStart = false;
        gIndiText.text = greensNum.ToString();
        pIndiText.text = pattyNum.ToString();
        cIndiText.text = cheeseNum.ToString();
        GetComponent<AudioSource>().PlayOneShot(s_Submit);
        // Must run before CheckAnswer so that question holds the reduced target.
        FindQuestHCF();

        // feedBackNum 1 means more pieces were stacked than the target counts add up to, and 2
        // covers all other cases.
        if (totalStacks > questCheese + questPatty + questGreens)
        {
            panelFeedback.GetComponent<P11_PanelFeedbackScript>().feedBackNum = 1;
        }

        else
        {
            panelFeedback.GetComponent<P11_PanelFeedbackScript>().feedBackNum = 2;
        }

        // Makes room for one more layer, so the top bun lands above the last piece.
        totalStacks++;
        StackBurgers("Bun_Top");
        CheckAnswer();

        print("Answer submitted!");

        StartCoroutine(animSubmit());

        //Compile answer
        userAnswerP183 = new AnswerP183();
        // Each submission, whether correct or not, appends one answer. postResult sends the list
        // as answers.
        userAnswerP183.question_id = sQuestions.data.questions[currentQID].id.ToString();

        numbersP183 = new NumbersP183();
        numbersP183.patty = pattyNum.ToString();
        numbersP183.green = greensNum.ToString();
        numbersP183.cheese = cheeseNum.ToString();

        userAnswerP183.answer = numbersP183;

        if (correct)
        {
            userCorrectCount++;
            userAnswerP183.correct = "1";
            userAnswerArr.Add(userAnswerP183);
            print("correct");
        }

        else
        {
            userAnswerP183.correct = "0";
            userAnswerArr.Add(userAnswerP183);
            print("fail");
        }

        // Advances to the next question after the feedback timing in animSubmit.
        StartCoroutine(NextQuestion());
    }

    /// <summary>
    /// Clears the stack and the indicators, then re-stacks the current question's presets.
    /// SetPresetAnswers reassigns the three counts from the presets, but the timer keeps running
    /// from its current value.
    /// </summary>
    public void Reset()
    {
        foodScore = 0;
        spawnPoint.transform.position = initialPos;
        BurgerReset();
        ResetIndicator();        
        StartCoroutine(SetPresetAnswers());
        GetComponent<AudioSource>().PlayOneShot(s_Reset);
    }

    public void SkipTut()
    {
        skipTut = true;
    }

    public void OnClickStoryPlayButton()
    {
        panelStory.SetActive(false);
        panelTutorial.SetActive(true);
        panelTutorial.GetComponent<Animator>().enabled = true;
        // Restores normal time so the tutorial animator and the coroutine waits can advance.
        Time.timeScale = 1f;
    }

    public void HideTutorial()
    {
        // Toggles only the SpriteRenderer, so each tutorial object stays active while hidden.
        for (int i = 0; i < tutorialObjs.Length; i++)
        {
            tutorialObjs[i].GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    public void ShowTutorial()
    {
        for (int i = 0; i < tutorialObjs.Length; i++)
        {
            tutorialObjs[i].GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    /// <summary>
    /// Ends the round. It picks a multiplier from the server difficulty and sets accuracy to the
    /// percentage correct. The speed badge requires a positive timeBonus, meaning under 240 s used
    /// in total.
    /// </summary>
    private IEnumerator endAnim()
    {
        panelGame.SetActive (false);
        panelGUI.SetActive (false);

        if (sQuestions.data.status.difficulty == 1)
        {
            multiplier = 1f; 
        }

        else if (sQuestions.data.status.difficulty == 2)
        {
            multiplier = 1.5f;
        }

        else if (sQuestions.data.status.difficulty == 3)
        {
            multiplier = 2f;
        }

        else if (sQuestions.data.status.difficulty == 4)
        {
            multiplier = 2.5f;
        }

        else if (sQuestions.data.status.difficulty == 5)
        {
            multiplier = 3f;
        }

        float temp = ((float)userCorrectCount / (float)numOfQuestions) * 100;
        userAccuracy = (int)temp;
        // timeBonus is the 240 s less the time spent answering, so the bonus is timeBonus × 50 ×
        // multiplier. For example, at difficulty 2 with 100 s spent, 3 correct and 500 food points:
        // 3000 + 10500 + 500 = 14000.
        userScore = (1000 * userCorrectCount) + (int)((timeBonus * 50) * multiplier) + (actualFoodScore);

        if (timeBonus > 0)
            isAcquiredSpeedBadge = true;

        // 80 percent or more adds 3000 points and awards the accuracy badge. For example, 4 of 5
        // correct gives 80.
        if (userAccuracy >= 80)
        {
            isAcquiredAccuracyBadge = true;
            userScore += 3000;
        }

        // For example, 3 of 5 gives 60, which is rank 2. Accuracy below 20, which means 0 correct,
        // leaves rank at its default of 0.
        if (userAccuracy >= 20 && userAccuracy < 40)
        {
            rank = 0;
        }

        else if (userAccuracy >= 40 && userAccuracy < 60)
        {
            rank = 1;
        }

        else if (userAccuracy >= 60 && userAccuracy < 80)
        {
            rank = 2;
        }

        else if (userAccuracy >= 80 && userAccuracy < 100)
        {
            rank = 3;
        }

        else if (userAccuracy == 100)
        {
            rank = 4;
            isPassed = true;
        }

        print("userAccuracy : " + userAccuracy);
        print("userScore : " + userScore);
        print("isAcquiredAccuracyBadge : " + isAcquiredAccuracyBadge);
        print("isAcquiredSpeedBadge : " + isAcquiredSpeedBadge);
        print("rank : " + rank);
        print("isPassed : " + isPassed);

        // Only a perfect round counts as passed, and then the stored difficulty goes up by one.
        // Int32.Parse throws if playerCurrentDifficulty is not an integer string.
        if (isPassed)
        {
            int playerDifficulty = Int32.Parse (playerCurrentDifficulty);
            playerDifficulty++;
            GameSetting.SetPlanetDiff (planetID, playerDifficulty.ToString ());
        }

        bgmObj.transform.GetComponent<AudioSource>().Stop();
        panelResultPage.SetActive (true);
        // playerScore is public and carries the final score for the result page.
        playerScore = userScore;

        yield return new WaitForSeconds (0.4f);
    }

    private void postResult()
    {
        Debug.Log ("Posting Result");
        // Builds the result JSON with Newtonsoft. The hash is a SHA-1 of the JSON, the
        // DateTime.Today text and a fixed suffix. The same date text goes in the random field so
        // the hash can be recomputed from the form. Nothing is posted in practice mode or without
        // network reachability.
        JsonResultP183 jsonResultP183 = new JsonResultP183 ();
        JSONP183Badges jsonP183Badges = new JSONP183Badges();
        jsonP183Badges.accuracy = isAcquiredAccuracyBadge.ToString ();
        jsonP183Badges.speed = isAcquiredSpeedBadge.ToString ();

        //Main result
        jsonResultP183.score = userScore.ToString ();
        jsonResultP183.status = isPassed.ToString();
        jsonResultP183.badges = jsonP183Badges;
        jsonResultP183.answers = userAnswerArr;
        string resultString = JsonConvert.SerializeObject(jsonResultP183);
        Debug.Log ("Post Answer : "+resultString);
        sha1.toSha1 sample = new sha1.toSha1 ();
        string random_time = DateTime.Today.ToString ();
        Debug.Log (random_time);
        string hash_key = sample.Sha1Sum (resultString + random_time + "YOUR_HASH_SALT");
        Debug.Log (hash_key);
        if (!DifficultySelectorScript.isPracticeMode)
        {
            if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork
                || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                string postDomainName = GameSetting.DOMAIN_NAME + POSTAnswerUrl;
                Debug.Log ("POST url : " + postDomainName);
                WWWForm form = new WWWForm ();
                form.AddField ("game_result", resultString);
                form.AddField ("random", random_time);
                form.AddField ("hash", hash_key);

                //Header info
                Dictionary<string,string> header = new Dictionary<string,string> ();
                // The X-game-code header is copied from PlayerPrefs. GETQuestion sends the same
                // header.
                header.Add ("X-game-code", PlayerPrefs.GetString ("X-game-code"));
                Debug.Log ("header: X-game-code");

                WWW www = new WWW (postDomainName, form.data, header);
                StartCoroutine (postResult (www));
            } 

            else if (Application.internetReachability == NetworkReachability.NotReachable)
            {
            }

        }
    }

    /// <summary>
    /// Waits for the WWW request to finish and logs either the response text or the error.
    /// </summary>
    IEnumerator postResult(WWW www) {
        yield return www;

        if (www.error == null) {
            Debug.Log ("post Ok!: " + www.text);
        } else {
            Debug.Log ("post Error: " + www.error);
        }
    }

    /// <summary>
    /// Builds the question URL. Practice mode appends
    /// DifficultySelectorScript.selectedDifficultiesURL. It attaches the X-game-code header and
    /// hands the request to wwwGETQuestion.
    /// </summary>
    public void GETQuestion() {

        Debug.Log ("got internet~~");

        string DOMAIN_NAME = GameSetting.DOMAIN_NAME + GETQuestionUrl;
        print ("url : " + DOMAIN_NAME);

        if (DifficultySelectorScript.isPracticeMode)
        {
            DOMAIN_NAME = GameSetting.DOMAIN_NAME + GETQuestionUrl + DifficultySelectorScript.selectedDifficultiesURL;
            print ("url : " + DOMAIN_NAME);

        }

        Dictionary<string,string> getRequestHeader = new Dictionary<string, string> ();

        Debug.Log ("PlayerPrefs.GetString(X-game-code) read");
        getRequestHeader.Add ("X-game-code", PlayerPrefs.GetString ("X-game-code"));

        WWW www = new WWW (DOMAIN_NAME, null, getRequestHeader);

        StartCoroutine (wwwGETQuestion (www));

    }

    /// <summary>
    /// Loads questions from GameSetting.GetLocalData for this planet and difficulty and
    /// deserializes them into sQuestions. Only then does it show the story panel and call
    /// SetQuestion, so those steps come after the data is set. The score label reads "Offline"
    /// until animSubmit or Update writes it.
    /// </summary>
    IEnumerator wwwGETQuestion(WWW www) {
        Debug.Log ("Getting Question...");
        yield return new WaitForSeconds (0f);
        Debug.Log ("Tried 5 times, please check internet connection");
        Debug.Log ("Using Local Data");

        string localData = GameSetting.GetLocalData (planetID, playerCurrentDifficulty);
        print("localData : " + localData);
        sQuestions =  JsonConvert.DeserializeObject<JsonResponseP183>(localData);

        playerScoreObj.GetComponent<UILabel> ().text = "Offline";
        OnStoryPanel ();
        SetQuestion ();

    }
}
