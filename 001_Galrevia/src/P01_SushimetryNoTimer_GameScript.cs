/*
 * Runs one round of a shape-counting quiz: it fetches a list of questions from a server, uses the
 * first five, offers shape pieces on a moving belt, and compares the pieces served into a bowl
 * against each question's answer counts. Control goes from Start to GETQuestion, then through the
 * server callback to the tutorial choice, then to SetUpQuestion. FixedUpdate moves the belt and
 * bowl in, Submit sends them out, and CheckAnswer leads to StartFeedbackAnimation, which either
 * sets up the next question or calls StartCalculateResult to post the result and fill the result
 * panel. The shared state is currentQuestionIndex, which is 1-based, and the four per-shape
 * counters. GenerateSushiInBowl raises those counters, CheckAnswer and AddUserAnswer read them,
 * and ResetQuestionData zeroes them. Movement is switched by the flags isMovingSushiBelt,
 * isMovingFast, isQuestioning and isMovingToFeedback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Newtonsoft.Json;
using Facebook.Unity;

/// <summary>
/// The object this sits on needs an AudioSource, since every sound in this class is played through
/// GetComponent&lt;AudioSource&gt;() on this object.
/// </summary>
public class P01_SushimetryNoTimer_GameScript: MonoBehaviour {

    #region
    /// <summary>
    /// Root of the GET response that ConvertedReturnGETJSON deserializes with Json.NET; the
    /// property names follow the JSON keys, and Json.NET matches them case-insensitively by
    /// default.
    /// </summary>
    public class P112JsonResponse
    {
        public string status { get; set; }
        public P112ResponseData data { get; set; }
    }

    public class P112ResponseData
    {
        public p112ResponsePlanet planet { get; set; }
        public P112ResponseStatus status { get; set; }
        /// <summary>
        /// Passed unchanged to the result page at the end of the round.
        /// </summary>
        public ResponseCoinReward coin_rewards { get; set; }
        /// <summary>
        /// Only the first entry's score is shown, and only when online and the list is non-empty.
        /// </summary>
        public List<P112PlanetTopScore> planet_top_score { get; set; }
        /// <summary>
        /// Read at index currentQuestionIndex - 1 while that index runs from 1 to 5, so the round
        /// reads entries 0 to 4.
        /// </summary>
        public List<P112ResponseQuestions> questions { get; set; }
    }

    public class P112PlanetTopScore
    {
        public string nickname1 { get; set; }
        public string nickname2 { get; set; }
        public string avatar { get; set; }
        public int score { get; set; }
    }


    public class P112ResponseQuestions
    {
        public int id { get; set; }
        public string question { get; set; }
        public int difficulty { get; set; }
        /// <summary>
        /// How many pieces of each shape the belt offers for this question; ResetQuestionData
        /// passes these counts to the Generate...InSelection methods.
        /// </summary>
        public p112questions questions { get; set; }
        /// <summary>
        /// How many of each shape must be in the bowl for CheckAnswer to mark the question correct.
        /// </summary>
        public p112answers answers { get; set; }
    }




    /// <summary>
    /// angle3, angle4, angle5 and angle6 are the counts for triangles, quadrilaterals, pentagons
    /// and hexagons, following the order in which ResetQuestionData passes them to the matching
    /// Generate methods.
    /// </summary>
    public class p112questions
    {
        public int angle3 { get; set; }
        public int angle4 { get; set; }
        public int angle5 { get; set; }
        public int angle6 { get; set; }
    }

    public class p112answers
    {
        /// <summary>
        /// Same shape mapping as p112questions; CheckAnswer compares each field with the player's
        /// counter for that shape.
        /// </summary>
        public int angle3 { get; set; }
        public int angle4 { get; set; }
        public int angle5 { get; set; }
        public int angle6 { get; set; }
    }

    public class p112ResponsePlanet
    {
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int question_count { get; set; }
        public P112badgeGet badges { get; set; }
    }

    public class p112subject
    {
        public string subject_code { get; set; }
        public string name { get; set; }
        public string description { get; set; }
    }

    public class p112ResponseSubjects
    {
        public string id { get; set; }
        public string code { get; set; }
    }

    public class P112ResponseStatus
    {
        /// <summary>
        /// ConvertedReturnGETJSON stores difficulty through GameSetting.SetPlanetDiff, and
        /// StartCalculateResult sends it back as a string in the POST body.
        /// </summary>
        public int star { get; set; }
        public int difficulty { get; set; }
        public int top_score { get; set; }
    }

    public class P112badgeGet
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
        public string score_mul_base { get; set; }
        public string score_mul_accuracy { get; set; }
        public string score_mul_speed { get; set; }

    }

    //POST
    public class JsonResultP112
    {
        /// <summary>
        /// Body of the result POST, filled in StartCalculateResult and serialized with
        /// JsonConvert.SerializeObject.
        /// </summary>
        public int score { get; set; }
        /// <summary>
        /// Set from a bool's ToString, so it carries "True" or "False"; the badge strings in
        /// P112Badges are filled the same way.
        /// </summary>
        public string status { get; set; }
        public string difficulty { get; set; }
        public P112Badges badges { get; set; }
        /// <summary>
        /// One entry per answered question, in answer order, appended by AddUserAnswer.
        /// </summary>
        public List<AnswerP112> answers { get; set; }
    }

    public class AnswerP112
    {
        public int question_id { get; set; }
        /// <summary>
        /// The player's per-shape counts at the moment the answer was checked.
        /// </summary>
        public p112answerObj answer { get; set; }
        /// <summary>
        /// 1 for a correct answer, 0 for a wrong one.
        /// </summary>
        public int correct { get; set; }
    }

    public class P112Badges
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
    }

    public class p112answerObj
    {
        public int angle3 { get; set; }
        public int angle4 { get; set; }
        public int angle5 { get; set; }
        public int angle6 { get; set; }
    }
    #endregion

    /// <summary>
    /// Null until the GET callback runs. Every question method indexes into it, and the tutorial
    /// choice panel that leads to any question only appears after ConvertedReturnGETJSON has filled
    /// it.
    /// </summary>
    P112JsonResponse sQuestions;

    /// <summary>
    /// Used for the GET request and for SetPlanetDiff; the POST and the result page use the planet
    /// id from the response instead.
    /// </summary>
    private string planetID = "112";
    private string gameTitle = "Sushi-san";
    /// <summary>
    /// Handed to the result page together with the rank computed by calculateGameResult.
    /// </summary>
    private string[] rankNameArr = new string[] { "Star Gazer", "Star Finder", "Star Mapper", "Star Player", "Interstellar Ace" };

    //-------------

    private p112answerObj thisAnswerObj = new p112answerObj();
    private AnswerP112 thisAnswerP112data = new AnswerP112();
    /// <summary>
    /// Collects answers across the whole round and is not cleared anywhere in this class.
    /// </summary>
    private List<AnswerP112> p112POSTList = new List<AnswerP112>();
    /// <summary>
    /// Replaced with the server difficulty in StartCalculateResult before it is used.
    /// </summary>
    private string diff = "1";

    //game variables
    //result variables
    public int userCorrectCount;
    /// <summary>
    /// While true, Update drains timeBonus. Both question setups set it, and only
    /// StartCalculateResult clears it, so tutorial play and feedback animations also use up time.
    /// </summary>
    public bool isGaming;
    /// <summary>
    /// 1-based: question n reads list entry n - 1. After the fifth answer it becomes 6, and
    /// SetUpQuestion then ends the round.
    /// </summary>
    public int currentQuestionIndex;
    public GameSetting.GameTypeID gameTypeID;
    private string playerCurrentDifficulty;
    private float multiplier;
    /// <summary>
    /// Starts at 240 in Start and falls by real seconds while isGaming; for example, 70 seconds of
    /// play leaves 170 for calculateGameResult.
    /// </summary>
    private float timeBonus;
    private bool isAcquiredSpeedBadge;
    private bool isAcquiredAccuracyBadge;
    private bool isPassed;
    private int rank;

    //story info

    private string storyTextArray = "Mathling! Some of the staff have fallen sick, you need to help prepare the sushi!";

    /// <summary>
    /// Shown as step 1 of the interactive tutorial, and shown again after a wrong tutorial answer.
    /// </summary>
    private string tutorialText1 = "Drag the right sushi into the bowl based on the question above.";
    private string tutorialText2 = "Tap 'Submit' to submit your answer.";

    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

    //UI objects
    public Sprite[] storyCardSpriteArray;

    public GameObject gamePanel;
    public GameObject loadingPanel;
    public GameObject progressBarPanel;
    public GameObject feedbackPanel;
    public GameObject resultPanel;
    public GameObject generalUIPanel;
    public GameObject tutorialPanel;
    public GameObject storyCardPanel;
    public GameObject tutorialConfirmationPanel;
    public GameObject questionLabelObject;
    public GameObject userScoreLabelObject;
    public GameObject worldScoreLabelObject;
    //tutorial-related
    public GameObject tutorialHandObject;
    public GameObject tutorialSushiObject;
    public GameObject tutorialSubmitButtonObject;
    public GameObject tutorialSushiBowlObject;
    public GameObject tutorialLabelObject;
    public GameObject tutorialQuestionLabelObject;
    public GameObject storyLabelObject;
    /// <summary>
    /// When set, Submit goes to CheckInteractiveTutorialAnswer, FixedUpdate does not reveal the
    /// buttons, and GenerateSushiInBowl reveals Submit itself after two pieces.
    /// </summary>
    public bool isInteractiveTutorial;
    /// <summary>
    /// Makes sure the Submit reveal starts only once per tutorial attempt;
    /// SetUpInteractiveTutorialQuestion clears it.
    /// </summary>
    public bool isTutorialAnswered;

    public GameObject submitButtonObject;
    public GameObject resetButtonObject;
    /// <summary>
    /// Read by FixedUpdate. With isQuestioning, it drives the fast entry until the bowl reaches x
    /// 0, while isMovingToFeedback drives the exit after Submit.
    /// </summary>
    public bool isMovingSushiBelt;
    public bool isMovingFast;
    public bool isMovingToFeedback;
    /// <summary>
    /// Taken from the first belt tile's UI2DSprite width in Start; it sets the spacing in
    /// SetSushiBeltObjectPosition.
    /// </summary>
    private int sushiBeltWidth;
    public bool isQuestioning;
    public string questionString;
    public GameObject sushiObjectsParent;
    public GameObject servedSushiObjectsParent;
    public GameObject sushiBowlParentObject;
    public GameObject activatedServedSushiParent;
    public GameObject sushiObjectGeneratedPoint;
    public GameObject servedSushiGeneratedPoint;
    public GameObject sushiBowlGeneratedPoint;
    public GameObject sushiBeltLeftPoint;
    /// <summary>
    /// Copied from sushiBeltLeftPoint in Start. Belt tiles are laid out leftward from it and
    /// recycled once their x reaches its x.
    /// </summary>
    private Vector3 leftBoundryPoint;
    public GameObject sushiBowlCapObject;
    public GameObject pFeedbackCardObject;
    public GameObject nFeedbackCardObject;
    /// <summary>
    /// Belt tiles moved together by RunSushiBeltTransition.
    /// </summary>
    public GameObject[] sushiBeltObjectArray = new GameObject[10];
    /// <summary>
    /// Pools of selectable pieces; each Generate...InSelection call activates the first n entries
    /// of its pool.
    /// </summary>
    public GameObject[] sushiTriangleObjectArray = new GameObject[5];
    public GameObject[] sushiHexagonObjectArray = new GameObject[5];
    public GameObject[] sushiQuadObjectArray = new GameObject[5];
    public GameObject[] sushiPentagonObjectArray = new GameObject[5];

    /// <summary>
    /// Served pieces shown in the bowl, indexed by the per-shape counter of the same shape.
    /// </summary>
    public GameObject[] servedSushiTriangleArray = new GameObject[5];
    public GameObject[] servedSushiHexagonArray = new GameObject[5];
    public GameObject[] servedSushiQuadArray = new GameObject[5];
    public GameObject[] servedSushiPentagonArray = new GameObject[5];

    /// <summary>
    /// Served pieces per shape for the current question. Each counter is also the next free index
    /// into its served array.
    /// </summary>
    private int totalUserTriangleSushi;
    private int totalUserQuadSushi;
    private int totalUserPentagonSushi;
    private int totalUserHexagonSushi;

    public string localizedAnd;
    public string localizedTriangle;
    public string localizedTriangles;
    public string localizedPentagon;
    public string localizedPentagons;
    public string localizedHexagon;
    public string localizedHexagons;
    public string localizedQuadrilateral;
    public string localizedQuadrilaterals;

    //sound effect
    public AudioClip correctAudio;
    public AudioClip wrongAudio;
    public AudioClip bowlClosedAudio;
    public AudioClip generateNewSushiAudio;
    public AudioClip vomitAudio;
    public AudioClip happyAudio;
    /// <summary>
    /// Random.Range(0, 4) on ints excludes the upper bound, so it picks indexes 0 to 3 of these
    /// four clips.
    /// </summary>
    public AudioClip[] serveSushiAudioArray = new AudioClip[4];

    public TutorialObjectsManagerScript tutorialObjectsScript;

    #region MonoBehavior functions
    // Use this for initialization
    void Start () {
        isMovingSushiBelt = false;
        isQuestioning = false;

        isGaming = false;
        // The index is 1-based, so the first question reads list entry 0.
        currentQuestionIndex = 1;
        // Time budget that Update drains while isGaming is true.
        timeBonus = 240;
        userCorrectCount = 0;
        // Fetched once here; SetUpLocalizedQuestionLabel swaps these words into every question
        // label.
        localizedAnd = GameSetting.GetLocalizedString("and");
        localizedTriangle = GameSetting.GetLocalizedString("Triangle");
        localizedTriangles = GameSetting.GetLocalizedString("Triangles");
        localizedPentagon = GameSetting.GetLocalizedString("Pentagon");
        localizedPentagons = GameSetting.GetLocalizedString("Pentagons");
        localizedHexagon = GameSetting.GetLocalizedString("Hexagon");
        localizedHexagons = GameSetting.GetLocalizedString("Hexagons");
        localizedQuadrilateral = GameSetting.GetLocalizedString("Quadrilateral");
        localizedQuadrilaterals = GameSetting.GetLocalizedString("Quadrilaterals");

        // Must be read before SetSushiBeltObjectPosition, which lays the tiles out from this
        // point.
        leftBoundryPoint = sushiBeltLeftPoint.transform.localPosition;
        // The tile width must be known before the layout call below, which spaces tiles by width
        // minus 10.
        sushiBeltWidth = sushiBeltObjectArray[0].GetComponent<UI2DSprite>().width;
        SetSushiBeltObjectPosition();
        questionLabelObject.GetComponent<UILabel>().text = " ";
        sushiBowlParentObject.SetActive(false);
        submitButtonObject.SetActive(false);
        resetButtonObject.SetActive(false);
        // Hides every active piece so nothing is draggable before a question is set up.
        ResetAllSushiPosition();

        isInteractiveTutorial = false;
        OnOffAllInteractiveTutorialObjects(false);

        tutorialConfirmationPanel.SetActive(false);
        tutorialPanel.SetActive(false);
        progressBarPanel.SetActive(true);
        gamePanel.SetActive(false);
        storyCardPanel.SetActive(false);
        resultPanel.SetActive(false);
        feedbackPanel.SetActive(false);
        // The loading panel stays up until OnStoryPanelAfterGetQuestion hides it after the
        // response arrives.
        loadingPanel.SetActive(true);

        // Starts the whole flow; nothing else happens until the GET callback runs.
        GETQuestion();
    }
	
	// Update is called once per frame
	void Update () {
		// Frame time is subtracted only during play, so time spent loading or on the result panel
		// does not count.
		if (isGaming)
        {
            timeBonus -= Time.deltaTime;
        }
        // Escape toggles pause. A pause menu with an x scale below 0.3 is treated as closed, so
        // the press opens it; otherwise the press resumes.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameObject thisPauseObject = GameObject.FindGameObjectWithTag("PauseMenu");
            if (thisPauseObject.transform.localScale.x < 0.3f)
            {
                OnClickPauseMenuButton();
            }
            else
            {
                OnClickResumeGameButton();
            }
        }
    }

    /// <summary>
    /// Movement runs on the fixed timestep, so speeds are local units per fixed step rather than
    /// per second.
    /// </summary>
    void FixedUpdate()
    {
        if (isMovingSushiBelt && isQuestioning)
        {
            if (isMovingFast)
            {
                // At 30 units per step, a bowl starting at x -600 would reach x 0 after 20 steps.
                RunSushiBeltTransition(30);
                RunSushiBowlTransition(30);
                // Once the bowl reaches x 0 the fast phase ends. Only the fast branch moves things
                // while questioning, so the belt and bowl stop there. Reset and Submit are shown
                // outside the tutorial; in the tutorial, StartShowSubmitButtonAnimation shows
                // Submit instead.
                if (sushiBowlParentObject.transform.localPosition.x >= 0)
                {
                    if (!isInteractiveTutorial)
                    {
                        //show reset/submit button
                        resetButtonObject.SetActive(true);
                        resetButtonObject.GetComponent<UI2DSprite>().color = Color.white;
                        submitButtonObject.SetActive(true);
                        submitButtonObject.GetComponent<UI2DSprite>().color = Color.white;
                    }
                    isMovingFast = false;
                }
            }

            // Every movement flag is cleared before CheckAnswer, so this branch cannot call it
            // again on the next step.
            if (sushiBowlParentObject.transform.localPosition.x >= 1300)
            {
                isQuestioning = false;
                isMovingFast = false;
                isMovingSushiBelt = false;
                isMovingToFeedback = false;

                //button
                CheckAnswer();
            }
        }

        // After Submit, the belt and bowl move at 50 units per step; a bowl at x 0 passes 1300
        // after 26 steps. The flag is then cleared so CheckAnswer runs once.
        if (isMovingToFeedback)
        {
            RunSushiBeltTransition(50);
            RunSushiBowlTransition(50);
            if (sushiBowlParentObject.transform.localPosition.x >= 1300)
            {
                //previous move
                isMovingToFeedback = false;

                //button
                CheckAnswer();
            }
        }
    }
    #endregion

    #region UI button functions
    /// <summary>
    /// Starts the guided tutorial question instead of the first real question.
    /// </summary>
    public void OnClickYesTutorialButton()
    {
        tutorialConfirmationPanel.SetActive(false);
        isInteractiveTutorial = true;
        StartCoroutine(StartInteractiveTutorialAnimation());
    }

    /// <summary>
    /// Skips the guided tutorial and goes straight to question 1.
    /// </summary>
    public void OnClickNoTutorialButton()
    {
        tutorialConfirmationPanel.SetActive(false);
        isInteractiveTutorial = false;
        SetUpQuestion();
    }

    /// <summary>
    /// Reached after a correct tutorial answer. It clears the tutorial mode first, so Submit and
    /// the button reveal behave normally for real questions.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        tutorialObjectsScript.OffInteractiveTutorialMainPanel();
        isInteractiveTutorial = false;
        SetUpQuestion();
    }

    /// <summary>
    /// Restocks the current question's pieces and zeroes the counters, leaving the bowl where it
    /// is.
    /// </summary>
    public void OnClickResetButton()
    {
        Debug.Log("clicked reset button, reseting data");
        ResetQuestionData();
    }

    public void OnClickSubmitButton()
    {
        Debug.Log("clicked submit button, checking question");
        if (!isInteractiveTutorial)
        {
            // ResetSushiBowlPosition leaves the cap at scale 0.1 and y 300; these tweens grow it
            // to full size and drop it to y 160.
            sushiBowlCapObject.SetActive(true);
            TweenScale.Begin(sushiBowlCapObject, 0.1f, new Vector3(1, 1, 1));
            TweenPosition.Begin(sushiBowlCapObject, 0.3f, new Vector3(0, 160, 0));
            this.gameObject.GetComponent<AudioSource>().PlayOneShot(bowlClosedAudio);

            // Hands the bowl to FixedUpdate's feedback branch; CheckAnswer runs when the bowl
            // reaches x 1300.
            isQuestioning = false;
            isMovingFast = false;
            isMovingSushiBelt = false;
            isMovingToFeedback = true;
        }
        else
        {
            // In the tutorial the answer is checked at once, without moving the bowl away.
            CheckInteractiveTutorialAnswer();
        }
    }

    /// <summary>
    /// Plays the scripted hand demonstration, which ends by setting up question 1.
    /// </summary>
    public void OnClickStoryPlayGameButton()
    {
        storyCardPanel.SetActive(false);
        StartCoroutine(StartTutorialAnimation());
    }

    public void OnClickSkipTutorialButton()
    {
        // Stops StartTutorialAnimation so its own SetUpQuestion call does not also run. This stops
        // every coroutine started by this component.
        StopAllCoroutines();
        tutorialPanel.SetActive(false);
        gamePanel.SetActive(true);
        SetUpQuestion();
    }

    public void OnClickPauseMenuButton()
    {
        // Disables the colliders of pieces tagged One and Two so they cannot be dragged while
        // paused; the tag search returns only active objects.
        GameObject[] previousSushiArray = GameObject.FindGameObjectsWithTag("One");
        foreach (GameObject thisSushiObject in previousSushiArray)
        {
            thisSushiObject.GetComponent<P01_Sushimetry_K_SushiScript>().OnOffCollider(false);
        }
        GameObject[] previousServedSushiArray = GameObject.FindGameObjectsWithTag("Two");
        foreach (GameObject thisServedSushiObject in previousServedSushiArray)
        {
            thisServedSushiObject.GetComponent<P01_Sushimetry_K_ServedSushiScript>().OnOffCollider(false);
        } 
    }

    public void OnClickResumeGameButton()
    {
        // Colliders come back after a 0.3 second delay rather than on the same frame.
        StartCoroutine(StartResumeSushiColliderAnimation());
    }
    #endregion

    #region sushi-related functions
    /// <summary>
    /// Colliders are turned off first, then each active tagged piece is reset and deactivated.
    /// Pieces that are already inactive are not found by the tag search and are left unchanged.
    /// </summary>
    private void ResetAllSushiPosition()
    {
        OnOffSushiCollider(false);
        OnOffServedSushiCollider(false);

        GameObject[] previousSushiArray = GameObject.FindGameObjectsWithTag("One");
        foreach (GameObject thisSushiObject in previousSushiArray)
        {
            thisSushiObject.GetComponent<P01_Sushimetry_K_SushiScript>().ResetToInitialPosition();
            thisSushiObject.SetActive(false);
        }
        GameObject[] previousServedSushiArray = GameObject.FindGameObjectsWithTag("Two");
        foreach (GameObject thisServedSushiObject in previousServedSushiArray)
        {
            thisServedSushiObject.GetComponent<P01_Sushimetry_K_ServedSushiScript>().ResetToInitialPosition();
            thisServedSushiObject.SetActive(false);
        }
    }

    /// <summary>
    /// Activates the first in_index pieces of the hexagon pool; a count of 0 activates none, and
    /// the rest stay as ResetAllSushiPosition left them.
    /// </summary>
    private void GenerateHexagonSushiInSelection(int in_index)
    {
        Debug.Log("GenerateHexagonSushiInSelection");
        for (int i = 0; i < in_index; i++)
        {
            sushiHexagonObjectArray[i].SetActive(true);
            sushiHexagonObjectArray[i].GetComponent<P01_Sushimetry_K_SushiScript>().GenerateToGameScreen();
            sushiHexagonObjectArray[i].GetComponent<P01_Sushimetry_K_SushiScript>().ActivateSushi();
        }
    }

    /// <summary>
    /// Same pattern for triangles, driven by the question's angle3 count.
    /// </summary>
    private void GenerateTriangleSushiInSelection(int in_index) 
    {
        Debug.Log("GenerateTriangleSushiInSelection");
        for (int i = 0; i < in_index; i++)
        {
            sushiTriangleObjectArray[i].SetActive(true);
            sushiTriangleObjectArray[i].GetComponent<P01_Sushimetry_K_SushiScript>().GenerateToGameScreen();
            sushiTriangleObjectArray[i].GetComponent<P01_Sushimetry_K_SushiScript>().ActivateSushi();
        }
    }

    /// <summary>
    /// Same pattern for quadrilaterals, driven by the question's angle4 count.
    /// </summary>
    private void GenerateQuadSushiInSelection(int in_index) 
    {
        Debug.Log("GenerateQuadSushiInSelection");
        for (int i = 0; i < in_index; i++)
        {
            sushiQuadObjectArray[i].SetActive(true);
            sushiQuadObjectArray[i].GetComponent<P01_Sushimetry_K_SushiScript>().GenerateToGameScreen();
            sushiQuadObjectArray[i].GetComponent<P01_Sushimetry_K_SushiScript>().ActivateSushi();
        }
    }

    /// <summary>
    /// Same pattern for pentagons, driven by the question's angle5 count.
    /// </summary>
    private void GeneratePentagonSushiInSelection(int in_index)
    {
        Debug.Log("GeneratePentagonSushiInSelection");
        for (int i = 0; i < in_index; i++)
        {
            sushiPentagonObjectArray[i].SetActive(true);
            sushiPentagonObjectArray[i].GetComponent<P01_Sushimetry_K_SushiScript>().GenerateToGameScreen();
            sushiPentagonObjectArray[i].GetComponent<P01_Sushimetry_K_SushiScript>().ActivateSushi();
        }
    }

    /// <summary>
    /// Affects only active objects tagged One, which are the selectable pieces.
    /// </summary>
    private void OnOffSushiCollider(bool in_isActivating)
    {
        GameObject[] previousSushiArray = GameObject.FindGameObjectsWithTag("One");
        foreach (GameObject thisSushiObject in previousSushiArray)
        {
            thisSushiObject.GetComponent<P01_Sushimetry_K_SushiScript>().OnOffCollider(in_isActivating);
        }
    }

    /// <summary>
    /// Affects only active objects tagged Two, which are the served pieces in the bowl.
    /// </summary>
    private void OnOffServedSushiCollider(bool in_isActivating)
    {
        GameObject[] previousServedSushiArray = GameObject.FindGameObjectsWithTag("Two");
        foreach (GameObject thisServedSushiObject in previousServedSushiArray)
        {
            thisServedSushiObject.GetComponent<P01_Sushimetry_K_ServedSushiScript>().OnOffCollider(in_isActivating);
        }
    }

    /// <summary>
    /// Shows the next unused served piece of the given shape and raises that shape's counter. For
    /// example, a second triangle uses servedSushiTriangleArray[1] and leaves the triangle counter
    /// at 2.
    /// </summary>
    public void GenerateSushiInBowl(P01_Sushimetry_K_SushiScript.ShapeType in_shapeType)
    {
        Debug.Log("generate sushi in bowl: " + in_shapeType);
        switch (in_shapeType)
        {
            case P01_Sushimetry_K_SushiScript.ShapeType.HEXAGON:
                servedSushiHexagonArray[totalUserHexagonSushi].SetActive(true);
                // Moving the piece under activatedServedSushiParent groups it with the pieces
                // already served in the bowl.
                servedSushiHexagonArray[totalUserHexagonSushi].transform.parent = activatedServedSushiParent.transform;
                servedSushiHexagonArray[totalUserHexagonSushi].GetComponent<P01_Sushimetry_K_ServedSushiScript>().GenerateToSushiBowl();
                servedSushiHexagonArray[totalUserHexagonSushi].GetComponent<P01_Sushimetry_K_ServedSushiScript>().ActivateServedSushi();
                totalUserHexagonSushi++;
                break;
            case P01_Sushimetry_K_SushiScript.ShapeType.PENTAGON:
                servedSushiPentagonArray[totalUserPentagonSushi].SetActive(true);
                servedSushiPentagonArray[totalUserPentagonSushi].transform.parent = activatedServedSushiParent.transform;
                servedSushiPentagonArray[totalUserPentagonSushi].GetComponent<P01_Sushimetry_K_ServedSushiScript>().GenerateToSushiBowl();
                servedSushiPentagonArray[totalUserPentagonSushi].GetComponent<P01_Sushimetry_K_ServedSushiScript>().ActivateServedSushi();
                totalUserPentagonSushi++;
                break;
            case P01_Sushimetry_K_SushiScript.ShapeType.QUADRILATERAL:
                servedSushiQuadArray[totalUserQuadSushi].SetActive(true);
                servedSushiQuadArray[totalUserQuadSushi].transform.parent = activatedServedSushiParent.transform;
                servedSushiQuadArray[totalUserQuadSushi].GetComponent<P01_Sushimetry_K_ServedSushiScript>().GenerateToSushiBowl();
                servedSushiQuadArray[totalUserQuadSushi].GetComponent<P01_Sushimetry_K_ServedSushiScript>().ActivateServedSushi();
                totalUserQuadSushi++;
                break;
            case P01_Sushimetry_K_SushiScript.ShapeType.TRIANGLE:
                servedSushiTriangleArray[totalUserTriangleSushi].SetActive(true);
                servedSushiTriangleArray[totalUserTriangleSushi].transform.parent = activatedServedSushiParent.transform;
                servedSushiTriangleArray[totalUserTriangleSushi].GetComponent<P01_Sushimetry_K_ServedSushiScript>().GenerateToSushiBowl();
                servedSushiTriangleArray[totalUserTriangleSushi].GetComponent<P01_Sushimetry_K_ServedSushiScript>().ActivateServedSushi();
                totalUserTriangleSushi++;
                break;
            // An unknown shape changes no counter, but the serve sound below still plays.
            default:
                Debug.Log("error in generate sushi in bowl");
                break;
        }

        // The total is used only by the tutorial check below.
        int totalServedSushi = totalUserHexagonSushi + totalUserPentagonSushi + totalUserQuadSushi + totalUserTriangleSushi;
        int randomSushiSE = UnityEngine.Random.Range(0, 4);
        this.gameObject.GetComponent<AudioSource>().PlayOneShot(serveSushiAudioArray[randomSushiSE]);

        if (isInteractiveTutorial)
        {
            // The first time two pieces are in the bowl during a tutorial attempt, Submit is
            // revealed; the flag stops the reveal from starting again in the same attempt.
            if (!isTutorialAnswered && totalServedSushi == 2)
            {
                isTutorialAnswered = true;
                StartCoroutine(StartShowSubmitButtonAnimation());
            }
        }
    }
    #endregion

    #region question-related functions
    /// <summary>
    /// Sets up a fixed practice question with two pieces of each shape;
    /// CheckInteractiveTutorialAnswer expects exactly 1 triangle and 1 pentagon.
    /// </summary>
    private void SetUpInteractiveTutorialQuestion()
    {
        Debug.Log("set up interactive question: 1 Triangle and 1 Pentagon");
        //reset questioning data
        SetSushiBeltObjectPosition();
        ResetAllSushiPosition();

        questionString = SetUpLocalizedQuestionLabel("1 Triangle and 1 Pentagon");
        Debug.Log("questionString: " + questionString);

        //set up new data
        //genenrate new questions and answers
        questionLabelObject.GetComponent<UILabel>().text = questionString;

        // Counters are zeroed here directly because ResetQuestionData reads server question data
        // and is not used for the tutorial.
        totalUserHexagonSushi = 0;
        totalUserPentagonSushi = 0;
        totalUserQuadSushi = 0;
        totalUserTriangleSushi = 0;

        GenerateTriangleSushiInSelection(2);
        GenerateQuadSushiInSelection(2);
        GeneratePentagonSushiInSelection(2);
        GenerateHexagonSushiInSelection(2);

        ResetSushiBowlPosition();
        submitButtonObject.SetActive(false);
        resetButtonObject.SetActive(false);

        //start moving belt
        isMovingSushiBelt = true;
        // The same entry movement as a real question; isGaming set here means tutorial time also
        // drains timeBonus.
        isMovingFast = true;
        isQuestioning = true;
        isGaming = true;

        isTutorialAnswered = false;
    }


    /// <summary>
    /// Ends the round once the index passes 5; for example, after the fifth answer the index is 6,
    /// and this starts StartCalculateResult instead of a question.
    /// </summary>
    private void SetUpQuestion()
    {
        Debug.Log("set up question: " + currentQuestionIndex + ", total count: " + sQuestions.data.questions.Count);
        if (currentQuestionIndex > 5)
        {
            Debug.Log("5th questions already!!");
            StartCoroutine(StartCalculateResult());
            return;
        }

        //reset questioning data
        SetSushiBeltObjectPosition();
        
        //set up new data
        SetUpRealDataQuestion();
        // The bowl goes back to its spawn point and the buttons stay hidden until FixedUpdate
        // brings the bowl to x 0.
        ResetSushiBowlPosition();
        submitButtonObject.SetActive(false);
        resetButtonObject.SetActive(false);
        //start moving belt
        isMovingSushiBelt = true;
        isMovingFast = true;
        isQuestioning = true;
        isGaming = true;
    }

    /// <summary>
    /// The question text and the pieces offered both come from the same index,
    /// currentQuestionIndex - 1, as CheckAnswer and the answer record use.
    /// </summary>
    private void SetUpRealDataQuestion()
    {
        // The text and the pieces for this question come from list entry currentQuestionIndex - 1.
        Debug.Log("set up real data question: " + currentQuestionIndex + ", question ID: " + sQuestions.data.questions[currentQuestionIndex - 1].id);
        questionString = sQuestions.data.questions[currentQuestionIndex - 1].question;
        questionString = SetUpLocalizedQuestionLabel(questionString);
        Debug.Log("questionString: " + questionString);
        //genenrate new questions and answers
        questionLabelObject.GetComponent<UILabel>().text = questionString;

        ResetQuestionData();
    }

    /// <summary>
    /// Clears the board and restocks the pieces for the current question. Both a new question and
    /// the Reset button use it, so the counters always start from zero.
    /// </summary>
    private void ResetQuestionData()
    {
        Debug.Log("reset question data, questionString: " + questionString);
        ResetAllSushiPosition();

        totalUserHexagonSushi = 0;
        totalUserPentagonSushi = 0;
        totalUserQuadSushi = 0;
        totalUserTriangleSushi = 0;

        GenerateTriangleSushiInSelection(sQuestions.data.questions[currentQuestionIndex - 1].questions.angle3);
        GenerateQuadSushiInSelection(sQuestions.data.questions[currentQuestionIndex - 1].questions.angle4);
        GeneratePentagonSushiInSelection(sQuestions.data.questions[currentQuestionIndex - 1].questions.angle5);
        GenerateHexagonSushiInSelection(sQuestions.data.questions[currentQuestionIndex - 1].questions.angle6);
        this.gameObject.GetComponent<AudioSource>().PlayOneShot(generateNewSushiAudio);
    }
    #endregion

    #region sushi bowl-related functions
    /// <summary>
    /// Copies the spawn point's world position, not its local one, so the bowl lands on that point
    /// whatever its parent is.
    /// </summary>
    private void ResetSushiBowlPosition()
    {
        sushiBowlParentObject.transform.position = sushiBowlGeneratedPoint.transform.position;
        sushiBowlParentObject.SetActive(true);
        sushiBowlCapObject.SetActive(false);
        sushiBowlCapObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        // The cap is hidden, shrunk and raised so the tweens in OnClickSubmitButton can close it
        // from this starting pose.
        sushiBowlCapObject.transform.localPosition = new Vector3(0, 300, 0);
    }

    /// <summary>
    /// Only x changes; z is forced to 0 on each step.
    /// </summary>
    private void RunSushiBowlTransition(float in_speed)
    {
        Vector3 thisPosition = sushiBowlParentObject.transform.localPosition;
        sushiBowlParentObject.transform.localPosition = new Vector3(thisPosition.x + in_speed, thisPosition.y, 0);
    }
    #endregion

    #region sushi belt related functions
    /// <summary>
    /// Places tile 0 at the boundary and each later tile width minus 10 further left; with width
    /// 240, the tiles sit at boundary, boundary - 230, boundary - 460, and so on.
    /// </summary>
    private void SetSushiBeltObjectPosition()
    {
        sushiBeltObjectArray[0].transform.localPosition = leftBoundryPoint;
        for (int i = 1; i < sushiBeltObjectArray.Length; i++)
        {
            sushiBeltObjectArray[i].transform.localPosition = new Vector3(sushiBeltObjectArray[i - 1].transform.localPosition.x - (sushiBeltWidth - 10), leftBoundryPoint.y, 0);
        }
    }

    private void RunSushiBeltTransition(float in_speed)
    {
        // Tiles move right by in_speed. A tile whose position before this step had already reached
        // the boundary x is moved back behind the chain, which keeps the belt looping.
        for (int i = 0; i < sushiBeltObjectArray.Length; i++)
        {
            Vector3 thisPosition = sushiBeltObjectArray[i].transform.localPosition;
            sushiBeltObjectArray[i].transform.localPosition = new Vector3(thisPosition.x + in_speed, thisPosition.y, 0);

            //reset position
            if (thisPosition.x >= leftBoundryPoint.x)
            {
                // Tile 0 goes 180 behind the last tile, which has not moved yet this step. After
                // the last tile moves, the gap is 180 + in_speed, for example 210 at speed 30.
                if (i == 0)
                {
                    sushiBeltObjectArray[i].transform.localPosition = new Vector3(sushiBeltObjectArray[sushiBeltObjectArray.Length - 1].transform.localPosition.x - 180, leftBoundryPoint.y, 0);
                }
                else if (i != 0)
                {
                    // Other tiles go 230 behind the tile before them, which has already moved this
                    // step, so that gap stays 230.
                    sushiBeltObjectArray[i].transform.localPosition = new Vector3(sushiBeltObjectArray[i - 1].transform.localPosition.x - 230, leftBoundryPoint.y, 0);
                }
            }
        }
    }
    #endregion

    #region answer checking function
    private void CheckAnswer()
    {
        submitButtonObject.SetActive(false);
        resetButtonObject.SetActive(false);

        // The difficulty is only logged here.
        int thisDifficulty = sQuestions.data.questions[currentQuestionIndex - 1].difficulty;
        int thisResultID = -1;
        Debug.Log("current question sushi ID: " + questionString + ", thisDifficulty: " + thisDifficulty);
        // All four counts must match exactly, so extra pieces make the answer wrong. For example,
        // with an answer of 2 triangles and 1 hexagon, serving 2 triangles, 1 hexagon and 1
        // quadrilateral is marked 0.
        if (totalUserTriangleSushi == sQuestions.data.questions[currentQuestionIndex - 1].answers.angle3
            && totalUserQuadSushi == sQuestions.data.questions[currentQuestionIndex - 1].answers.angle4
            && totalUserPentagonSushi == sQuestions.data.questions[currentQuestionIndex - 1].answers.angle5
            && totalUserHexagonSushi == sQuestions.data.questions[currentQuestionIndex - 1].answers.angle6)
        {
            //correct answer
            thisResultID = 1;
        }
        else
        {
            //wrong answer
            thisResultID = 0;
        }

        Debug.Log("thisResultID: " + thisResultID);
        StartCoroutine(StartFeedbackAnimation(thisResultID));
    }

    private void CheckInteractiveTutorialAnswer()
    {
        submitButtonObject.SetActive(false);
        resetButtonObject.SetActive(false);

        // Matches the fixed practice question: exactly 1 triangle, 1 pentagon and no other shapes.
        if (totalUserTriangleSushi == 1 && totalUserQuadSushi == 0 && totalUserPentagonSushi == 1 && totalUserHexagonSushi == 0)
        {
            StartCoroutine(StartCorrectInteractiveTutorialFeedback());
        }
        else
        {
            //wrong answer
            StartCoroutine(StartWrongInteractiveTutorialFeedback());
        }
    }
    #endregion

    /// <summary>
    /// Swaps English words in the question text for the localized words loaded in Start. The search
    /// is case-sensitive and works on substrings.
    /// </summary>
    private string SetUpLocalizedQuestionLabel(string in_questionString)
    {
        string thisQuestionString = in_questionString;
        // "and" is replaced wherever it appears as a substring, before any shape names.
        if (thisQuestionString.Contains("and"))
        {
            thisQuestionString = thisQuestionString.Replace("and", localizedAnd);
        }

        if (thisQuestionString.Contains("Triangle"))
        {
            // Checking for the plural first stops Replace("Triangle") from turning "Triangles"
            // into the singular word followed by a stray "s"; the same order is used for every
            // shape.
            if (thisQuestionString.Contains("Triangles"))
            {
                thisQuestionString = thisQuestionString.Replace("Triangles", localizedTriangles);
            }
            else
            {
                thisQuestionString = thisQuestionString.Replace("Triangle", localizedTriangle);
            }
        }
        if (thisQuestionString.Contains("Hexagon"))
        {
            if (thisQuestionString.Contains("Hexagons"))
            {
                thisQuestionString = thisQuestionString.Replace("Hexagons", localizedHexagons);
            }
            else
            {
                thisQuestionString = thisQuestionString.Replace("Hexagon", localizedHexagon);
            }
        }
        if (thisQuestionString.Contains("Pentagon"))
        {
            if (thisQuestionString.Contains("Pentagons"))
            {
                thisQuestionString = thisQuestionString.Replace("Pentagons", localizedPentagons);
            }
            else
            {
                thisQuestionString = thisQuestionString.Replace("Pentagon", localizedPentagon);
            }
        }
        if (thisQuestionString.Contains("Quadrilateral"))
        {
            if (thisQuestionString.Contains("Quadrilaterals"))
            {
                thisQuestionString = thisQuestionString.Replace("Quadrilaterals", localizedQuadrilaterals);
            }
            else
            {
                thisQuestionString = thisQuestionString.Replace("Quadrilateral", localizedQuadrilateral);
            }
        }

        Debug.Log(thisQuestionString);
        return thisQuestionString;
    }


    /// <summary>
    /// Shows or hides all four tutorial highlights together.
    /// </summary>
    private void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
    {
        tutorialObjectsScript.submitButtonHighlightObject.SetActive(in_isOnOff);
        tutorialObjectsScript.questionHighlightObject.SetActive(in_isOnOff);
        tutorialObjectsScript.optionHighlightObject.SetActive(in_isOnOff);
        tutorialObjectsScript.extraHighlightObject.SetActive(in_isOnOff);
    }

    #region UI animation
    /// <summary>
    /// Scripted demonstration with waits of 5, 1, 3, 1 and 5 seconds, about 15 seconds in all,
    /// after which it sets up question 1. The skip button can cut it short.
    /// </summary>
    private IEnumerator StartTutorialAnimation()
    {
        tutorialPanel.SetActive(true);
        //question appear
        tutorialQuestionLabelObject.GetComponent<TweenAlpha>().enabled = true;
        tutorialLabelObject.GetComponent<UILabel>().text = "Look at the shape name";

        yield return new WaitForSeconds(5f);
        
        //animation
        tutorialQuestionLabelObject.GetComponent<TweenAlpha>().enabled = false;

        tutorialLabelObject.GetComponent<UILabel>().text = "Click and drag enough sushi with same shape";
        TweenPosition.Begin(tutorialHandObject, 0.5f, tutorialSushiObject.transform.localPosition);
        yield return new WaitForSeconds(1f);
        tutorialSushiObject.GetComponent<UI2DSprite>().color = Color.grey;

        TweenPosition.Begin(tutorialHandObject, 2f, tutorialSushiBowlObject.transform.localPosition);
        TweenPosition.Begin(tutorialSushiObject, 2f, tutorialSushiBowlObject.transform.localPosition);
        yield return new WaitForSeconds(3f);
        tutorialLabelObject.GetComponent<UILabel>().text = "Click submit";
        TweenPosition.Begin(tutorialHandObject, 1f, tutorialSubmitButtonObject.transform.localPosition);
        yield return new WaitForSeconds(1f);
        tutorialSubmitButtonObject.GetComponent<UI2DSprite>().color = Color.grey;

        yield return new WaitForSeconds(5f);

        tutorialPanel.SetActive(false);
        gamePanel.SetActive(true);
        SetUpQuestion();
    }

    /// <summary>
    /// The highlights and the step 1 text go up before the practice question is built a tenth of a
    /// second later.
    /// </summary>
    private IEnumerator StartInteractiveTutorialAnimation()
    {
        //1. on all objects
        OnOffAllInteractiveTutorialObjects(true);
        tutorialObjectsScript.SetupTutorialLabelPanel();

        tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);
        yield return new WaitForSeconds(0.1f);

        //2. set up question
        SetUpInteractiveTutorialQuestion();
    }

    /// <summary>
    /// Reveals Submit only after two pieces are served, so the player cannot submit an empty bowl
    /// in the tutorial.
    /// </summary>
    private IEnumerator StartShowSubmitButtonAnimation()
    {
        tutorialObjectsScript.OnOffTutorialTextParentWithText(2, tutorialText2);
        yield return new WaitForSeconds(0.1f);
        //show submit button
        submitButtonObject.SetActive(true);
        submitButtonObject.GetComponent<UI2DSprite>().color = Color.white;
    }

    /// <summary>
    /// After a wrong answer, the feedback shows for 2 seconds; then the practice question is
    /// rebuilt from scratch and the step 1 text is shown again.
    /// </summary>
    private IEnumerator StartWrongInteractiveTutorialFeedback()
    {
        //1. show "wrong" feedback
        tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialWrongFeedbackString);
        gameObject.GetComponent<AudioSource>().PlayOneShot(wrongAudio);
        yield return new WaitForSeconds(2f);

        //2. reset items and question
        SetUpInteractiveTutorialQuestion();
        yield return new WaitForSeconds(0.1f);

        tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);
    }

    /// <summary>
    /// Nothing follows the short wait; the round continues only when OnClickContinueGameButton is
    /// pressed.
    /// </summary>
    private IEnumerator StartCorrectInteractiveTutorialFeedback()
    {
        //1. off all objects
        OnOffAllInteractiveTutorialObjects(false);

        //2. show label panel
        tutorialObjectsScript.SetupContinueGameLabelPanel(tutorialCorrectFeedbackString);
        gameObject.GetComponent<AudioSource>().PlayOneShot(correctAudio);
        yield return new WaitForSeconds(0.1f);

        //3. click resume button to set up question
    }

    /// <summary>
    /// Plays feedback for a 1 (correct) or 0 (wrong) result, records the answer, updates the score
    /// label, then moves on or ends the round.
    /// </summary>
    private IEnumerator StartFeedbackAnimation(int in_resultStatus)
    {
        feedbackPanel.SetActive(true);
        bool isCorrect = false;
        if (in_resultStatus == 1)
        {
            Debug.Log("correct~~");
            isCorrect = true;
            this.gameObject.GetComponent<AudioSource>().PlayOneShot(happyAudio);
            this.gameObject.GetComponent<AudioSource>().PlayOneShot(correctAudio);
            //set up pFeedbackCardObject
            progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQuestionIndex - 1, true);
            // Must run before the next setup, because it reads the per-shape counters that
            // ResetQuestionData zeroes.
            AddUserAnswer(sQuestions.data.questions[currentQuestionIndex - 1].id, 1);
            userCorrectCount++;
            pFeedbackCardObject.SetActive(true);

            pFeedbackCardObject.GetComponent<Animator>().enabled = true;
            // The feedback card plays for 2 seconds before the flow continues.
            yield return new WaitForSeconds(2f);
            pFeedbackCardObject.GetComponent<Animator>().enabled = false;
            pFeedbackCardObject.SetActive(false);
        }
        else if (in_resultStatus == 0)
        {
            Debug.Log("wrong~~");
            isCorrect = false;
            this.gameObject.GetComponent<AudioSource>().PlayOneShot(vomitAudio);
            this.gameObject.GetComponent<AudioSource>().PlayOneShot(wrongAudio);
            progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQuestionIndex - 1, false);
            AddUserAnswer(sQuestions.data.questions[currentQuestionIndex - 1].id, 0);
            //animation
            nFeedbackCardObject.SetActive(true);

            nFeedbackCardObject.GetComponent<Animator>().enabled = true;
            yield return new WaitForSeconds(2f);
            nFeedbackCardObject.GetComponent<Animator>().enabled = false;
            nFeedbackCardObject.SetActive(false);
        }
        feedbackPanel.SetActive(false);
        // Each correct answer is worth 1000 on the label; 3 correct answers show "3000".
        userScoreLabelObject.GetComponent<UILabel>().text = (userCorrectCount * 1000).ToString();

        // In accuracy mode, one wrong answer ends the round with the correct count reset to zero. In
        // the other modes, play moves on to the next question.
        if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            userCorrectCount = 0;
            StartCoroutine(StartCalculateResult());
        }
        else
        {
            //move onto the next level
            currentQuestionIndex++;
            // After the fifth question, the index becomes 6 and SetUpQuestion ends the round.
            SetUpQuestion();
        }
    }

    /// <summary>
    /// Waits 0.3 seconds, then turns the colliders of all active pieces back on.
    /// </summary>
    private IEnumerator StartResumeSushiColliderAnimation()
    {
        yield return new WaitForSeconds(0.3f);
        GameObject[] previousSushiArray = GameObject.FindGameObjectsWithTag("One");
        foreach (GameObject thisSushiObject in previousSushiArray)
        {
            thisSushiObject.GetComponent<P01_Sushimetry_K_SushiScript>().OnOffCollider(true);
        }
        GameObject[] previousServedSushiArray = GameObject.FindGameObjectsWithTag("Two");
        foreach (GameObject thisServedSushiObject in previousServedSushiArray)
        {
            thisServedSushiObject.GetComponent<P01_Sushimetry_K_ServedSushiScript>().OnOffCollider(true);
        }
    }
    #endregion

    #region server-related functions
    public void GETQuestion()
    {
        ServerRequest sr = new ServerRequest();
        sr.Callback_GET += new ServerRequest.CallbackEventHandler(ConvertedReturnGETJSON);
        // Difficulty comes from the saved "playerSelectedDiff" preference, with "NULL" sent when
        // it was never saved. ConvertedReturnGETJSON is subscribed to Callback_GET before the
        // request starts.
        StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    private void ConvertedReturnGETJSON(string jsonStr)
    {
        print("jsonStr : " + jsonStr);
        sQuestions = JsonConvert.DeserializeObject<P112JsonResponse>(jsonStr);
        // The difficulty reported by the server, not the saved preference, is stored for this
        // planet.
        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);
        // When offline, the label reads "Offline"; StartCalculateResult passes that label text on
        // to the result page.
        if (GameSetting.isOnline())
        {
            if (sQuestions.data.planet_top_score.Count != 0)
            {
                worldScoreLabelObject.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
                resultPanel.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
            }
        }
        else
        {
            worldScoreLabelObject.GetComponent<UILabel>().text = "Offline";
        }
        // Shows the story and the tutorial choice, which is the only way the first question is
        // started.
        OnStoryPanelAfterGetQuestion();
    }

    private IEnumerator StartCalculateResult()
    {
        // Stops timeBonus from draining any further.
        isGaming = false;
        this.gameObject.GetComponent<AudioSource>().Stop();
        diff = sQuestions.data.status.difficulty.ToString();
        yield return new WaitForSeconds(0.2f);
        Debug.Log("game end and calculating score");

        GameResult gr = new GameResult();
        // currentQuestionIndex - 1 is the number of questions reached. After five answers it is 6
        // - 1 = 5; after a wrong third answer in accuracy mode it is 3 - 1 = 2, with a correct
        // count of 0.
        gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), diff, userCorrectCount, currentQuestionIndex - 1, timeBonus, 60);
        print("gr.userScore : " + gr.userScore);
        JsonResultP112 jr = new JsonResultP112();
        P112Badges badges = new P112Badges();

        // Bool ToString gives "True" or "False".
        badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
        badges.speed = gr.isAcquiredSpeedBadge.ToString();

        jr.score = gr.userScore;
        jr.status = gr.isPassed.ToString();
        jr.difficulty = sQuestions.data.status.difficulty.ToString();
        jr.badges = badges;
        jr.answers = p112POSTList;
        string serializedResult = JsonConvert.SerializeObject(jr);


        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += new ServerRequest.CallbackEventHandler(sr_PostCallBack);
        // The POST is started, and the result panel below is filled at once without waiting for
        // the reply; the callback only prints it.
        StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), serializedResult));

        //setup result
        resultPanel.SetActive(true);
        gamePanel.SetActive(false);
        generalUIPanel.SetActive(false);
        // The world score is read back from the label, so it is either the top score or "Offline".
        resultPanel.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(), gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, rankNameArr, worldScoreLabelObject.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
    }

    void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }
    #endregion

    public void OnStoryPanelAfterGetQuestion()
    {
        loadingPanel.SetActive(false);
        gamePanel.SetActive(true);
        // storyTextArray is a single string used as the localization key for the story text.
        storyLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(storyTextArray);
        tutorialConfirmationPanel.SetActive(true);
    }

    /// <summary>
    /// Appends the current per-shape counts as the answer to in_questionID. New objects are made on
    /// each call so later answers do not overwrite entries already in the list.
    /// </summary>
    public void AddUserAnswer(int in_questionID, int in_correct)
    {
        thisAnswerObj = new p112answerObj();
        thisAnswerP112data = new AnswerP112();
        thisAnswerObj.angle3 = totalUserTriangleSushi;
        thisAnswerObj.angle4 = totalUserQuadSushi;
        thisAnswerObj.angle5 = totalUserPentagonSushi;
        thisAnswerObj.angle6 = totalUserHexagonSushi;

        thisAnswerP112data.answer = thisAnswerObj;
        thisAnswerP112data.question_id = in_questionID;
        thisAnswerP112data.correct = in_correct;

        p112POSTList.Add(thisAnswerP112data);
    }
}
