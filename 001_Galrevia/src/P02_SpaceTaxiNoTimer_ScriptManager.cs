/*
 * Runs a five-round number game. The player taps number cards whose values must add up to the
 * target shown at the top, then taps Fly to submit. Start shows a loading panel and requests
 * questions, and the response callback stores them in sQuestions before offering an optional
 * guided round built from fixed values. Each real round flies in a random ship, lays out three to
 * six shuffled cards and, on submit, flies the ship out, sums the tapped cards, plays feedback and
 * records the answer. After round five, or the first miss in accuracy mode, a score is computed,
 * posted as JSON and shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Newtonsoft.Json;
using System.Text;
using System.Xml.XPath;
using System.IO;
using System.Text.RegularExpressions;

public class P02_SpaceTaxiNoTimer_ScriptManager : MonoBehaviour {
    /// <summary>
    /// Holds the parsed server response. It stays null until ConvertedReturnGETJSON runs, so no
    /// question setup or scoring may run before the request returns.
    /// </summary>
    JsonResponseP157 sQuestions;

    private string planetID = "157";
    private string gameTitle = "Space Taxi";
    /// <summary>
    /// Passed unchanged to the result page along with the rank computed by GameUtilZap.
    /// </summary>
    private string[] rankNameArr = new string[] { "Star Gazer", "Star Finder", "Star Mapper", "Star Player", "Interstellar Ace" };

    /// <summary>
    /// Seconds left for the speed bonus. Update counts it down every frame while isGaming is true,
    /// including during the guided round, and StartCalculateResult passes what is left to the score
    /// calculation. Nothing here clamps it at zero.
    /// </summary>
    private float timeBonus = 240f;
	/// <summary>
	/// Overwritten from the server's difficulty at scoring time before it is used.
	/// </summary>
	private string diff = "1";

    private string storyTextArray = "Hello, Mathling! Our officers have fallen sick; we'd really appreciate your help.";
    private string tutorialText1 = "Using the cards below, make the correct number of passengers that you see at the top and tap Fly.";
    private string tutorialText2 = "Tap 'Fly' to submit your answer.";

    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

    /// <summary>
    /// Record of the round being scored. StartFeedbackAnimation replaces it with a new object each
    /// round, so every entry appended to userAnswerArray is a separate object.
    /// </summary>
    AnswerP157 userAnswer = new AnswerP157();

    /// <summary>
    /// Collects one answer per scored round and is posted as the answers list of the result.
    /// </summary>
    List<AnswerP157> userAnswerArray = new List<AnswerP157>();
    public int userCorrectCount;
    public bool isGaming;
    bool isGotInternet;

    /// <summary>
    /// Round counter that starts at 1 in Start and also indexes sQuestions.data.questions directly,
    /// so the question list needs entries at indices 1 to 5. SetUpQuestion switches to scoring once
    /// it exceeds 5.
    /// </summary>
    public int currentQuestionIndex;
    /// <summary>
    /// Comma-separated tapped card values, such as "3, 5, " for cards 3 and 5, or "0" when nothing
    /// was tapped. It is sent as the recorded answer.
    /// </summary>
    string answerString;

    public GameSetting.GameTypeID gameTypeID;
    string playerCurrentDifficulty;
    float multiplier;
    bool isAcquiredSpeedBadge;
    bool isAcquiredAccuracyBadge;
    bool isPassed;
    int rank;

    /// <summary>
    /// Indexed by card value minus one, so a card valued 1 uses element 0. Card values must stay
    /// within the array's length.
    /// </summary>
    public Sprite[] cardSpriteArray = new Sprite[10];
    /// <summary>
    /// Indexed by tapped card value minus one, the same way as cardSpriteArray.
    /// </summary>
    public Sprite[] passangerSpriteArray = new Sprite[10];

    public Sprite[] storyCardSpriteArray;

    /// <summary>
    /// Pool of up to six card objects. The first totalCardAmount are used each round and the rest
    /// stay hidden.
    /// </summary>
    public GameObject[] cardObjectArray = new GameObject[6];
    public GameObject gamePanel;
    public GameObject loadingPanel;
    public GameObject progressBarPanel;
    public GameObject feedbackPanel;
    public GameObject resultPanel;
    public GameObject generalUIPanel;
    public GameObject tutorialPanel;
    public GameObject storyCardPanel;
    public GameObject tutorialConfirmationPanel;

    public GameObject storyLabelObject;

    public bool isInteractiveTutorial = false;
    /// <summary>
    /// Set once two cards have been tapped in the guided round, so the Fly button is revealed only
    /// once per attempt.
    /// </summary>
    public bool isTutorialAnswered = false;

    public GameObject questionLabelObject;
    public GameObject userScoreLabelObject;
    public GameObject worldScoreLabelObject;

    public GameObject tutorialHandObject;
    public GameObject tutorialSubmitButtonObject;
    public GameObject tutorialLabelObject;

    public GameObject tutorialCard1Object;
    public GameObject tutorialCard2Object;
    public GameObject tutorialQuestionObject;



    public GameObject submitButtonObject;
    public GameObject resetButtonObject;

    public bool isQuestioning;
    /// <summary>
    /// Index into spaceShipObjectArray and shipFlameObjectArray for this round's ship, 0 to 5.
    /// </summary>
    public int currentShipID;
    /// <summary>
    /// Number of cards in play this round. It also bounds the passenger and card loops used by
    /// layout and reset, so it must be set before they run.
    /// </summary>
    public int totalCardAmount;
	
	public GameObject card2Parent;
	public GameObject card3Parent;
	public GameObject card4Parent;
	public GameObject card5Parent;
	public GameObject card6Parent;

    /// <summary>
    /// Slot objects for each layout size. A card is sent to the slot whose index the shuffle
    /// assigns to it.
    /// </summary>
    public GameObject[] card2PositionArray = new GameObject[2];
    public GameObject[] card3PositionArray = new GameObject[3];
    public GameObject[] card4PositionArray = new GameObject[4];
    public GameObject[] card5PositionArray = new GameObject[5];
    public GameObject[] card6PositionArray = new GameObject[6];

    /// <summary>
    /// Card values for the round in option order. Entry i feeds cardObjectArray[i].
    /// </summary>
    public int[] optionValue = new int[6];
    /// <summary>
    /// A permutation of 0 to n-1 that maps card index to slot index. SetCardSizeAndParent rebuilds
    /// it each round.
    /// </summary>
    public int[] randomCardArrangement;

    /// <summary>
    /// Template sprites whose width and height are copied onto each card for the matching layout
    /// size.
    /// </summary>
    public GameObject card2SizeObject;
    public GameObject card3SizeObject;
    public GameObject card4SizeObject;
    public GameObject card5SizeObject;
    public GameObject card6SizeObject;

    public GameObject[] passangerObjectArray = new GameObject[6];

    public GameObject[] spaceShipObjectArray = new GameObject[6];
    public GameObject[] shipFlameObjectArray = new GameObject[6];

    /// <summary>
    /// Cards tapped this round, in tap order. Its count picks the next passenger slot, and it is
    /// read for scoring after the cards are hidden, so it is cleared only when the next question is
    /// built or on reset.
    /// </summary>
    public List<GameObject> userAnswerList;

    public int answerTotalAmount;

    public GameObject cardInitialPoint;
    public GameObject spaceShipInitialPoint;
    public GameObject spaceShipEndPoint;

    public GameObject pFeedbackCardObject;
    public GameObject nFeedbackCardObject;

    public GameObject musicManagerObject;

    public AudioClip planeInAudio;
    public AudioClip planeOutAudio;
    public AudioClip correctAudio;
    public AudioClip wrongAudio;

    public TutorialObjectsManagerScript tutorialObjectsScript;

    // Use this for initialization

    void Start () {
        // Hides every panel and button except the loading panel until the question request
        // returns. The flow then continues in ConvertedReturnGETJSON.
        resetButtonObject.SetActive(false);
		submitButtonObject.SetActive(false);
        
        currentQuestionIndex = 1;
        questionLabelObject.GetComponent<UILabel>().text = " ";

        isGaming = false;
		isInteractiveTutorial = false;
        OnOffAllInteractiveTutorialObjects(false);
        tutorialConfirmationPanel.SetActive(false);
        tutorialPanel.SetActive(false);
        
        progressBarPanel.SetActive(false);
        gamePanel.SetActive(false);
        storyCardPanel.SetActive(false);
        
        resultPanel.SetActive(false);
        feedbackPanel.SetActive(false);
        loadingPanel.SetActive(true);

        // Runs the evaluator on a fixed expression and logs the result, 780.
        double testIn = Evaluate("335+445");
        Debug.Log("testingEquation: "+ testIn);
		
        GETQuestion();
    }

    /// <summary>
    /// Counts timeBonus down by frame time only while a round is active.
    /// </summary>
    void Update() {
        if (isGaming) {
            timeBonus -= Time.deltaTime;
        }
    }

    #region Parsing Answer String
    /// <summary>
    /// Evaluates an arithmetic string with the XPath engine. The navigator over an empty document
    /// only provides an evaluation context, and number(...) forces a numeric result computed with
    /// XPath 1.0 double arithmetic and precedence. For "335+445" the query becomes number(335 +
    /// 445), giving 780.
    /// </summary>
    public static double Evaluate(string expression)
    {
        Debug.Log("expression: " + expression);
        XPathDocument doc = new XPathDocument(new StringReader("<r/>"));
        XPathNavigator nav = doc.CreateNavigator();

        string xPath = expression;
        // Wraps each +, - or * in spaces and puts the matched operator back through ${1}, so 2*3-1
        // becomes 2 * 3 - 1. Then / becomes div and % becomes mod, because XPath uses those names
        // for division and remainder.
        xPath = new Regex(@"([\+\-\*])").Replace(xPath, " ${1} ");
        xPath =
             xPath.Replace("/", " div ")
             .Replace("%", " mod ");

        return (double)nav.Evaluate("number(" + xPath + ")");
    }
    #endregion

    #region InteractiveTutorial
    /// <summary>
    /// Builds the fixed guided round: target 8 with cards 2, 5, 3 and 6, so either 2+6 or 5+3 is
    /// correct, matching the literal checked in CheckTutorialAnswer. The label is set before the
    /// ship call and again after it, so it ends on 8. It is called again after each wrong guided
    /// answer, which gives a new ship and a new shuffle.
    /// </summary>
    void SetUpInteractiveTutorialQuestion()
    {
        Debug.Log("set up tutorial question: 8");
		OffAllShip();
        ResetAllCard();
        SetQuestionLabel("13");
        RandomizeAndInSpaceShip();

        SetQuestionLabel("8");
        Debug.Log("set up 4 cards");
        optionValue[0] = 2;
        optionValue[1] = 5;
        optionValue[2] = 3;
        optionValue[3] = 6;
        // Must be set before SetCardSizeAndParent and the passenger loop, which both rely on it.
        totalCardAmount = 4;
        SetCardSizeAndParent(4, card4SizeObject, card4Parent, card4PositionArray);
        userAnswerList.Clear();
        for (int i = 0; i < totalCardAmount; i++)
        {
            passangerObjectArray[i].SetActive(false);
        }
        PutCardsOnScreen();

		isGaming = true;
        // Re-armed so the Fly button appears again after two taps on a retry.
        isTutorialAnswered = false;
    }

    /// <summary>
    /// Yes on the confirmation panel starts the guided round. The flag sends submit to
    /// CheckTutorialAnswer and stops OnOffButtons from showing the buttons.
    /// </summary>
    public void OnClickYesTutorialButton()
    {
        tutorialConfirmationPanel.SetActive(false);
        isInteractiveTutorial = true;
        StartCoroutine(StartInteractiveTutorialAnimation());
    }

    /// <summary>
    /// No skips the guided round and starts question 1 directly.
    /// </summary>
    public void OnClickNoTutorialButton()
    {
        tutorialConfirmationPanel.SetActive(false);
        isInteractiveTutorial = false;
        SetUpQuestion();
    }

    /// <summary>
    /// Shown after a correct guided answer. It clears the tutorial flag before SetUpQuestion, so
    /// the first real round uses the normal submit path and buttons.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        tutorialObjectsScript.OffInteractiveTutorialMainPanel();
        isInteractiveTutorial = false;
        SetUpQuestion();
    }
    #endregion

    #region Button Functions

    /// <summary>
    /// Returns the tapped cards to their slots and hides their passengers without reshuffling.
    /// </summary>
    public void OnClickResetButton()
    {
        Debug.Log("clicked reset button, reseting data");
        ResetQuestionData();
    }

    /// <summary>
    /// Buttons are hidden first so a second tap cannot start another fly-out or check while one is
    /// running.
    /// </summary>
    public void OnClickSubmitButton()
    {
        Debug.Log("clicked submit button, checking question");
        OnOffButtons(false);
        if (!isInteractiveTutorial) {
            StartCoroutine(StartSpaceShipOut());
        } else {
            CheckTutorialAnswer();
        }
    }

    /// <summary>
    /// Starts the scripted demo, which calls SetUpQuestion itself when it finishes.
    /// </summary>
    public void OnClickStoryPlayGameButton()
    {
        storyCardPanel.SetActive(false);
        StartCoroutine(StartTutorialAnimation());
    }

    /// <summary>
    /// StopAllCoroutines ends the running demo so that it does not call SetUpQuestion a second
    /// time. It also stops every other coroutine running on this component.
    /// </summary>
    public void OnClickSkipTutorialButton()
    {
        StopAllCoroutines();
        tutorialPanel.SetActive(false);
        gamePanel.SetActive(true);
        SetUpQuestion();
    }
    #endregion

    #region Set Up Question
    /// <summary>
    /// Either builds the round for currentQuestionIndex or, once that index passes 5, starts
    /// scoring. The score label shows 1000 per correct answer, so 3 correct reads 3000. Setting
    /// isGaming resumes the timeBonus countdown.
    /// </summary>
    void SetUpQuestion()
    {
        Debug.Log("set up question: " + currentQuestionIndex);
        progressBarPanel.SetActive(true);
        if (currentQuestionIndex > 5) {
            Debug.Log("5th questions already!!");
            StartCoroutine(StartCalculateResult());
        } else {
            OffAllShip();
            ResetAllCard();
            SetUpRealDataQuestion();
            userScoreLabelObject.GetComponent<UILabel>().text = (userCorrectCount * 1000).ToString();
            isGaming = true;
        }
    }

    void SetUpRealDataQuestion()
    {
        Debug.Log("question: " + sQuestions.data.questions[currentQuestionIndex].question);
        SetQuestionLabel(sQuestions.data.questions[currentQuestionIndex].question);
        RandomizeAndInSpaceShip();
        // The card count comes from which trailing options are blank. Options 4 to 6 all filled
        // gives six cards, only 6 blank gives five, 5 and 6 blank gives four, and all three blank
        // gives three. Options 1 to 3 must always hold integers, since SetAllCardsObject parses
        // them.
        if (sQuestions.data.questions[currentQuestionIndex].answer_option_6 != string.Empty && sQuestions.data.questions[currentQuestionIndex].answer_option_5 != string.Empty
            && sQuestions.data.questions[currentQuestionIndex].answer_option_4 != string.Empty)
        {
            SetAllCardsObject(6);
        }
        else if (sQuestions.data.questions[currentQuestionIndex].answer_option_6 == string.Empty && sQuestions.data.questions[currentQuestionIndex].answer_option_5 != string.Empty
            && sQuestions.data.questions[currentQuestionIndex].answer_option_4 != string.Empty)
        {
            SetAllCardsObject(5);
        }
        else if (sQuestions.data.questions[currentQuestionIndex].answer_option_6 == string.Empty && sQuestions.data.questions[currentQuestionIndex].answer_option_5 == string.Empty
            && sQuestions.data.questions[currentQuestionIndex].answer_option_4 != string.Empty)
        {
            SetAllCardsObject(4);
        }
        else if (sQuestions.data.questions[currentQuestionIndex].answer_option_6 == string.Empty && sQuestions.data.questions[currentQuestionIndex].answer_option_5 == string.Empty
            && sQuestions.data.questions[currentQuestionIndex].answer_option_4 == string.Empty)
        {
            SetAllCardsObject(3);
        }

        // Clears the previous round's picks and passengers before the cards come back on screen.
        userAnswerList.Clear();
        for (int i = 0; i < totalCardAmount; i++) {
            passangerObjectArray[i].SetActive(false);
        }
        PutCardsOnScreen();
    }
    #endregion

    #region Set up question function
    /// <summary>
    /// Writes the target only for the strings 0 to 10. Any other value, such as 11, logs an error
    /// and leaves the previous label text in place.
    /// </summary>
    void SetQuestionLabel(string in_number)
    {
        switch (in_number)
        {
            case "0":
                questionLabelObject.GetComponent<UILabel>().text = "0";
                break;
            case "1":
                questionLabelObject.GetComponent<UILabel>().text = "1";
                break;
            case "2":
                questionLabelObject.GetComponent<UILabel>().text = "2";
                break;
            case "3":
                questionLabelObject.GetComponent<UILabel>().text = "3";
                break;
            case "4":
                questionLabelObject.GetComponent<UILabel>().text = "4";
                break;
            case "5":
                questionLabelObject.GetComponent<UILabel>().text = "5";
                break;
            case "6":
                questionLabelObject.GetComponent<UILabel>().text = "6";
                break;
            case "7":
                questionLabelObject.GetComponent<UILabel>().text = "7";
                break;
            case "8":
                questionLabelObject.GetComponent<UILabel>().text = "8";
                break;
            case "9":
                questionLabelObject.GetComponent<UILabel>().text = "9";
                break;
            case "10":
                questionLabelObject.GetComponent<UILabel>().text = "10";
                break;
            default:
                Debug.Log("error at convert question to string");
                break;
        }
    }

    void RandomizeAndInSpaceShip()
    {
        // The int overload of Random.Range excludes its upper bound, so the ship index is 0 to 5,
        // one per entry in the ship arrays.
        currentShipID = UnityEngine.Random.Range(0, 6);
        StartCoroutine(StartSpaceShipIn());
    }

    /// <summary>
    /// Copies the first in_totalCard answer options into optionValue and picks the matching layout.
    /// int.Parse throws on a blank or non-numeric option, so every copied option must hold an
    /// integer.
    /// </summary>
    void SetAllCardsObject(int in_totalCard)
    {
        switch (in_totalCard)
        {
            case 2:
                Debug.Log("set up 2 cards");
                optionValue[0] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_1);
                optionValue[1] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_2);
                totalCardAmount = 2;
                SetCardSizeAndParent(2, card2SizeObject, card2Parent, card2PositionArray);
                break;
            case 3:
                Debug.Log("set up 3 cards");
                optionValue[0] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_1);
                optionValue[1] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_2);
                optionValue[2] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_3);
                totalCardAmount = 3;
                SetCardSizeAndParent(3, card3SizeObject, card3Parent, card3PositionArray);
                break;
            case 4:
                Debug.Log("set up 4 cards");
                optionValue[0] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_1);
                optionValue[1] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_2);
                optionValue[2] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_3);
                optionValue[3] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_4);
                totalCardAmount = 4;
                SetCardSizeAndParent(4, card4SizeObject, card4Parent, card4PositionArray);
                break;
            case 5:
                Debug.Log("set up 5 cards");
                optionValue[0] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_1);
                optionValue[1] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_2);
                optionValue[2] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_3);
                optionValue[3] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_4);
                optionValue[4] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_5);
                totalCardAmount = 5;
                SetCardSizeAndParent(5, card5SizeObject, card5Parent, card5PositionArray);
                break;
            case 6:
                Debug.Log("set up 6 cards");
                optionValue[0] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_1);
                optionValue[1] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_2);
                optionValue[2] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_3);
                optionValue[3] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_4);
                optionValue[4] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_5);
                optionValue[5] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_6);
                totalCardAmount = 6;
                SetCardSizeAndParent(6, card6SizeObject, card6Parent, card6PositionArray);
                break;
            default:
                Debug.Log("error in set all cards object");
                break;
        }
    }

    /// <summary>
    /// Shuffles the card-to-slot mapping. It then activates the first in_totalCard cards under the
    /// layout parent, giving each the template's size, the sprite for its value and its target
    /// slot.
    /// </summary>
    void SetCardSizeAndParent(int in_totalCard, GameObject in_cardExampleSize, GameObject in_cardParent, GameObject[] in_targetPosition)
    {
        // reset position array
        Debug.Log("Reset card arrangement!!");
        bool isDuplicate = false;
        int elementIndex = 0;
        int tempRand = 0;
        randomCardArrangement = new int[in_totalCard];
        // Filled with -1 first because the default 0 would look like an already-drawn slot 0. The
        // loop would then never accept 0 and would not end.
        for (int i = 0; i < in_totalCard; i++) {
            randomCardArrangement[i] = -1;
        }
        // Draws until every slot number from 0 to in_totalCard-1 appears once, rejecting repeats.
        // For three cards, draws of 1, 1, 0, 2 give [1, 0, 2], so card 0 goes to slot 1, card 1 to
        // slot 0 and card 2 to slot 2.
        do
        {
            isDuplicate = false;
            tempRand = UnityEngine.Random.Range(0, in_totalCard);
            for (int i = 0; i < in_totalCard; i++)
            {
                if (randomCardArrangement[i] == tempRand)
                {
                    isDuplicate = true;
                    break;
                }
            }
            if (!isDuplicate)
            {
                randomCardArrangement[elementIndex] = tempRand;
                elementIndex++;
            }
        } while (elementIndex < in_totalCard);

        for (int i = 0; i < in_totalCard; i++) {
            Debug.Log("card arrangement["+i+"]: "+ randomCardArrangement[i]);
        }
        for (int i = 0; i < in_totalCard; i++)
        {
            cardObjectArray[i].SetActive(true);
            // Entry i of optionValue sets card i's sprite and value, while the shuffle decides
            // only which slot object it targets.
            cardObjectArray[i].transform.parent = in_cardParent.transform;
            cardObjectArray[i].GetComponent<UI2DSprite>().width = in_cardExampleSize.GetComponent<UI2DSprite>().width;
            cardObjectArray[i].GetComponent<UI2DSprite>().height = in_cardExampleSize.GetComponent<UI2DSprite>().height;
            // The sprite index is the value minus one, so option values must be at least 1.
            cardObjectArray[i].GetComponent<UI2DSprite>().sprite2D = cardSpriteArray[optionValue[i] - 1];
            cardObjectArray[i].GetComponent<P02_NumberCardScript>().SetCardValueByInt(optionValue[i]);
            cardObjectArray[i].GetComponent<P02_NumberCardScript>().targetPosition = in_targetPosition[randomCardArrangement[i]];
        }
    }

    /// <summary>
    /// Covers all six cards regardless of totalCardAmount and disables their colliders, so cards
    /// left over from a larger layout are hidden too.
    /// </summary>
    void ResetAllCard()
    {
        Debug.Log("reset all card");
        for (int i = 0; i < cardObjectArray.Length; i++)
        {
            cardObjectArray[i].GetComponent<P02_NumberCardScript>().OffTweenPosition();
            cardObjectArray[i].GetComponent<P02_NumberCardScript>().ResetCardPositionAndParent();
            cardObjectArray[i].GetComponent<BoxCollider2D>().enabled = false;
            cardObjectArray[i].SetActive(false);
        }
    }

    /// <summary>
    /// Only passengers below totalCardAmount can be in use, because one is filled per tapped card
    /// and each card is hidden once tapped.
    /// </summary>
    void ResetAllPassenger()
    {
        for (int i = 0; i < totalCardAmount; i++)
        {
            passangerObjectArray[i].SetActive(false);
        }
    }

    /// <summary>
    /// Used by reset. It makes this round's cards visible again and restores their white tint,
    /// leaving them in their shuffled slots because their transforms are not touched.
    /// </summary>
    void ResetCardWithoutResetPosition()
    {
        for (int i = 0; i < totalCardAmount; i++)
        {
            cardObjectArray[i].SetActive(true);
			cardObjectArray[i].GetComponent<UI2DSprite>().color = Color.white;
        }
    }
    #endregion

    #region Game System Controller
    void PutCardsOnScreen()
    {
        Debug.Log("put cards on screen");
        for (int i = 0; i < totalCardAmount; i++)
        {
            cardObjectArray[i].GetComponent<P02_NumberCardScript>().ActivateCardToScreen();
        }
    }

    /// <summary>
    /// Each tap fills the passenger at index userAnswerList.Count, so the first tap fills passenger
    /// 0 and the second fills passenger 1. The tapped card is then hidden so it cannot be counted
    /// twice before a reset.
    /// </summary>
    public void ClickedCard(int in_cardValue, GameObject in_cardObject)
    {
        Debug.Log("clicking card : " + in_cardObject.GetComponent<P02_NumberCardScript>().cardIntValue + ", answerListCount : " + userAnswerList.Count);

        Quaternion tempQuaternion = Quaternion.Euler(0f, 0f, 0f);
        // Rotation is reset first because passenger objects are reused across rounds and may still
        // hold the -90 degree turn given for a value of 14.
        passangerObjectArray[userAnswerList.Count].transform.localRotation = tempQuaternion;
        if (in_cardValue == 14) {
            tempQuaternion = Quaternion.Euler(0f, 0f, -90f);
            passangerObjectArray[userAnswerList.Count].transform.localRotation = tempQuaternion;
        }

        passangerObjectArray[userAnswerList.Count].GetComponent<UI2DSprite>().sprite2D = passangerSpriteArray[in_cardValue - 1];
        passangerObjectArray[userAnswerList.Count].GetComponent<UI2DSprite>().MakePixelPerfect();
        passangerObjectArray[userAnswerList.Count].SetActive(true);

        userAnswerList.Add(in_cardObject);
        in_cardObject.SetActive(false);

        // In the guided round the Fly button appears only after exactly two taps, the count needed
        // for either correct pair.
        if (isInteractiveTutorial && !isTutorialAnswered && userAnswerList.Count == 2)
        {
            isTutorialAnswered = true;
            StartCoroutine(StartShowSubmitButtonAnimation());
        }
    }

    /// <summary>
    /// Sums the tapped card values and compares the decimal text of the sum with the question
    /// string, so the question must be written in plain form. For example, taps 3 and 5 on question
    /// 8 give total 8 and a match, while no taps records 0 and counts as wrong. The result goes
    /// straight to StartFeedbackAnimation.
    /// </summary>
    void CheckAnswer()
    {
        Debug.Log("check answer");
        answerTotalAmount = 0;
        bool result = true;
        if (userAnswerList.Count == 0)
        {
            answerString = "0";
            result = false;
        }
        else
        {
            answerString = string.Empty;
            foreach (GameObject cardObject in userAnswerList)
            {
                // The cards are already inactive here because StartSpaceShipOut hid them. Their
                // scripts still hold cardIntValue, since deactivating an object does not remove
                // its components.
                answerString = answerString + cardObject.GetComponent<P02_NumberCardScript>().cardIntValue.ToString() + ", ";
                answerTotalAmount = answerTotalAmount + cardObject.GetComponent<P02_NumberCardScript>().cardIntValue;
            }
            Debug.Log("answerTotalAmount: " + answerTotalAmount);
            if (answerTotalAmount.ToString() == sQuestions.data.questions[currentQuestionIndex].question)
            {
                result = true;
            }
            else
            {
                result = false;
            }
        }
        StartCoroutine(StartFeedbackAnimation(result));
    }

    /// <summary>
    /// Same summing as CheckAnswer, but compared against the fixed guided target 8. Nothing is
    /// recorded or counted toward the score.
    /// </summary>
    void CheckTutorialAnswer()
    {
        Debug.Log("check tutorial answer");
        answerTotalAmount = 0;
        bool result = true;
        if (userAnswerList.Count == 0)
        {
            answerString = "0";
            result = false;
        }
        else
        {
            answerString = string.Empty;
            foreach (GameObject cardObject in userAnswerList)
            {
                answerString = answerString + cardObject.GetComponent<P02_NumberCardScript>().cardIntValue.ToString() + ", ";
                answerTotalAmount = answerTotalAmount + cardObject.GetComponent<P02_NumberCardScript>().cardIntValue;
            }
            Debug.Log("answerTotalAmount: " + answerTotalAmount);
            if (answerTotalAmount.ToString() == "8")
            {
                result = true;
            }
            else
            {
                result = false;
            }
        }
        StartCoroutine(StartTutorialFeedbackAnimation(result));
    }

    /// <summary>
    /// Clearing userAnswerList resets the passenger index to 0, so the next tap fills the first
    /// passenger again.
    /// </summary>
    void ResetQuestionData()
    {
        Debug.Log("reset question data");
        userAnswerList.Clear();
        ResetAllPassenger();
        ResetCardWithoutResetPosition();
    }

    void OffAllShip()
    {
        foreach(GameObject shipObject in spaceShipObjectArray)
        {
            shipObject.SetActive(false);
        }
    }

    /// <summary>
    /// Showing is skipped in the guided round, where StartShowSubmitButtonAnimation reveals the Fly
    /// button and the reset button stays hidden. Hiding works in both modes.
    /// </summary>
    void OnOffButtons(bool in_isAble)
    {
        if (in_isAble) {
            if (!isInteractiveTutorial)
            {
                resetButtonObject.SetActive(true);
                resetButtonObject.GetComponent<UI2DSprite>().color = Color.white;

                submitButtonObject.SetActive(true);
                submitButtonObject.GetComponent<UI2DSprite>().color = Color.white;
            }
        } else if (!in_isAble) {
            submitButtonObject.SetActive(false);
            resetButtonObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turns the three tutorial highlight objects on or off together.
    /// </summary>
    void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
    {
        tutorialObjectsScript.submitButtonHighlightObject.SetActive(in_isOnOff);
        tutorialObjectsScript.questionHighlightObject.SetActive(in_isOnOff);
        tutorialObjectsScript.optionHighlightObject.SetActive(in_isOnOff);
    }
    #endregion

    #region IE
    //tutorial animation
    IEnumerator StartTutorialAnimation() {
        // Scripted hand demo lasting about 9.9 seconds (2 + 1.3 + 1 + 1.3 + 1 + 1.3 + 2). It
        // pulses the target through its scale tween, moves the hand to two cards and then the Fly
        // button, greying each one. It then opens the game panel and starts question 1.
        tutorialPanel.SetActive(true);
        tutorialLabelObject.GetComponent<UILabel>().text = "Look at the question";
        tutorialQuestionObject.GetComponent<TweenScale>().enabled = true;
        yield return new WaitForSeconds(2f);
        tutorialLabelObject.GetComponent<UILabel>().text = "Choose enough cards to make correct number";
        tutorialQuestionObject.GetComponent<TweenScale>().enabled = false;
        TweenPosition.Begin(tutorialHandObject, 1f, tutorialCard1Object.transform.localPosition);
        yield return new WaitForSeconds(1.3f);
        tutorialCard1Object.GetComponent<UI2DSprite>().color = Color.grey; //activate to glow
        yield return new WaitForSeconds(1f);
        TweenPosition.Begin(tutorialHandObject, 1f, tutorialCard2Object.transform.localPosition);
        yield return new WaitForSeconds(1.3f);
        tutorialCard2Object.GetComponent<UI2DSprite>().color = Color.grey; //activate to glow
        yield return new WaitForSeconds(1f);
        tutorialLabelObject.GetComponent<UILabel>().text = "Click Fly";
        TweenPosition.Begin(tutorialHandObject, 1f, tutorialSubmitButtonObject.transform.localPosition);
        yield return new WaitForSeconds(1.3f);
        tutorialSubmitButtonObject.GetComponent<UI2DSprite>().color = Color.grey; //activate to glow
        yield return new WaitForSeconds(2f);

        tutorialPanel.SetActive(false);
        gamePanel.SetActive(true);
        SetUpQuestion();

    }

    IEnumerator StartInteractiveTutorialAnimation()
    {
        // Shows the highlights and the first instruction, then builds the guided round after a 0.1
        // second wait.
        OnOffAllInteractiveTutorialObjects(true);
		tutorialObjectsScript.SetupTutorialLabelPanel();
        tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);
        yield return new WaitForSeconds(.1f);
        SetUpInteractiveTutorialQuestion();
    }

    IEnumerator StartShowSubmitButtonAnimation()
    {
        // Switches to the second instruction and reveals the Fly button directly, since
        // OnOffButtons does not show it while the guided flag is set.
        tutorialObjectsScript.OnOffTutorialTextParentWithText(2, tutorialText2);
        yield return new WaitForSeconds(.1f);
        submitButtonObject.SetActive(true);
        submitButtonObject.GetComponent<UI2DSprite>().color = Color.white;
    }

    IEnumerator StartTutorialFeedbackAnimation(bool in_isCorrect)
    {
        // A correct answer hides the highlights and shows the continue panel, whose button calls
        // OnClickContinueGameButton. A wrong answer shows the retry message for 2 seconds,
        // rebuilds the same fixed round with a new ship and shuffle, then restores the first
        // instruction.
        if (in_isCorrect)
        {
            OnOffAllInteractiveTutorialObjects(false);
            tutorialObjectsScript.SetupContinueGameLabelPanel(tutorialCorrectFeedbackString);
            gameObject.GetComponent<AudioSource>().PlayOneShot(correctAudio);
            yield return new WaitForSeconds(.1f);
        }
        else
        {
            tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialWrongFeedbackString);
            gameObject.GetComponent<AudioSource>().PlayOneShot(wrongAudio);
            yield return new WaitForSeconds(2f);
            SetUpInteractiveTutorialQuestion();
            yield return new WaitForSeconds(.1f);
            tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);
        }
    }

    IEnumerator StartSpaceShipIn()
    {
        // reset space ship position
        spaceShipObjectArray[currentShipID].SetActive(true);
        // Places the chosen ship at the start point with its flame on and slides it to x = 0 in
        // 0.3 seconds. After a 0.5 second wait it turns the flame off and settles the ship 10
        // units lower. Buttons are enabled only at the end, so submit cannot start while the ship
        // is arriving.
        shipFlameObjectArray[currentShipID].SetActive(true);
        spaceShipObjectArray[currentShipID].transform.localPosition = spaceShipInitialPoint.transform.localPosition;
        musicManagerObject.GetComponent<AudioSource>().PlayOneShot(planeInAudio);
        TweenPosition.Begin(spaceShipObjectArray[currentShipID], 0.3f, new Vector3(0f, spaceShipInitialPoint.transform.localPosition.y, 0f));
        yield return new WaitForSeconds(0.5f);

        shipFlameObjectArray[currentShipID].SetActive(false);
        TweenPosition.Begin(spaceShipObjectArray[currentShipID], 0.3f, new Vector3(0f, spaceShipInitialPoint.transform.localPosition.y - 10f, 0f));
        OnOffButtons(true);
    }

    IEnumerator StartSpaceShipOut()
    {
        // Hides buttons, passengers and cards, lifts the ship back to its start height, lights the
        // flame and sends it to x = -1600. CheckAnswer runs right after that last tween starts,
        // not when it ends, and reads userAnswerList, which ResetAllCard leaves intact.
        OnOffButtons(false);
        ResetAllPassenger();
        ResetAllCard();
        TweenPosition.Begin(spaceShipObjectArray[currentShipID], 0.3f, new Vector3(0f, spaceShipInitialPoint.transform.localPosition.y, 0f));
        yield return new WaitForSeconds(0.3f);
        shipFlameObjectArray[currentShipID].SetActive(true);
        yield return new WaitForSeconds(0.2f);
        musicManagerObject.GetComponent<AudioSource>().PlayOneShot(planeOutAudio);
        TweenPosition.Begin(spaceShipObjectArray[currentShipID], 0.3f, new Vector3(-1600f, spaceShipInitialPoint.transform.localPosition.y, 0f));
        CheckAnswer();
        
    }

    IEnumerator StartFeedbackAnimation(bool in_isCorrect)
    {
        // Records the round and plays the matching feedback card for 2 seconds. It then updates
        // the progress bar and, after 1 more second, either ends the run or moves on, so about 3
        // seconds pass before the next round.
        Debug.Log("answerString : " + answerString);
        userAnswer = new AnswerP157();
        // currentQuestionIndex has not advanced yet, so this is the id of the question just
        // answered.
        userAnswer.question_id = sQuestions.data.questions[currentQuestionIndex].id;
        userAnswer.answer = answerString;
        feedbackPanel.SetActive(true);
        
        if (in_isCorrect)
        {
			Debug.Log("Correct");
            // Only correct answers raise userCorrectCount, which drives both the score label and
            // the final calculation.
            userCorrectCount++;
            userAnswer.correct = 1;
            gameObject.GetComponent<AudioSource>().PlayOneShot(correctAudio);
            pFeedbackCardObject.SetActive(true);
            pFeedbackCardObject.GetComponent<Animator>().enabled = true;
            yield return new WaitForSeconds(2f);
            pFeedbackCardObject.GetComponent<Animator>().enabled = false;
            pFeedbackCardObject.SetActive(false);
        }
        else
        {
			Debug.Log("Wrong");
            userAnswer.correct = 0;
            gameObject.GetComponent<AudioSource>().PlayOneShot(wrongAudio);
            nFeedbackCardObject.SetActive(true);
            nFeedbackCardObject.GetComponent<Animator>().enabled = true;
            yield return new WaitForSeconds(2f);
            nFeedbackCardObject.GetComponent<Animator>().enabled = false;
            nFeedbackCardObject.SetActive(false);
        }

        // The progress bar is indexed from 0, so question 1 updates slot 0.
        progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQuestionIndex-1, in_isCorrect);
        userAnswerArray.Add(userAnswer);

        yield return new WaitForSeconds(1f);
		
        // In accuracy mode a wrong answer ends the run and sets the correct count to 0 before
        // scoring. Other modes go on to the next question.
        if (!in_isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY )
        {
            userCorrectCount = 0;
            StartCoroutine(StartCalculateResult());
        }
        else
        {
            // Advancing before SetUpQuestion lets the index reach 6 after the fifth answer, which
            // starts scoring.
            currentQuestionIndex++;
            SetUpQuestion();
        }
    }
    #endregion

    #region send request
    /// <summary>
    /// Requests questions for this planet at the difficulty stored under playerSelectedDiff,
    /// sending the text NULL when none is saved. ServerRequest passes the response body to
    /// ConvertedReturnGETJSON.
    /// </summary>
    public void GETQuestion()
    {
        // WWW api request
        ServerRequest server = new ServerRequest();
        server.Callback_GET += new ServerRequest.CallbackEventHandler(ConvertedReturnGETJSON);
        StartCoroutine(server.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    /// <summary>
    /// Runs after the question request. It parses the JSON, stores the server's difficulty for this
    /// planet in GameSetting, fills the world score, then shows the story text and the tutorial
    /// choice. Malformed JSON or a missing data object throws here before any panel changes.
    /// </summary>
    void ConvertedReturnGETJSON(string jsonStr)
    {
        print("jsonStr : " + jsonStr);
        
        // use new json parse
        sQuestions = JsonConvert.DeserializeObject<JsonResponseP157>(jsonStr);

        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

        // When online, the first top-score entry is shown only if the list is non-empty, and
        // otherwise the label keeps its previous text. When offline it reads Offline, which is
        // also the text the result page receives later.
        if (GameSetting.isOnline()) {
            if (sQuestions.data.planet_top_score.Count != 0) {
                worldScoreLabelObject.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
                resultPanel.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
            }
        } else {
            worldScoreLabelObject.GetComponent<UILabel>().text = "Offline";
        }

        OnStoryPanelAfterGetQuestion();
    }

    // calculate result function
    IEnumerator StartCalculateResult()
    {
        // Clearing isGaming freezes timeBonus before it is scored.
        isGaming = false;
        gameObject.GetComponent<AudioSource>().Stop();
        diff = sQuestions.data.status.difficulty.ToString();
        yield return new WaitForSeconds(.3f);
		Debug.Log("game end and calculating score");

        GameResult gr = new GameResult();
        // The answered count is currentQuestionIndex - 1. After five rounds the index is 6, giving
        // 5. A miss on question 3 in accuracy mode leaves the index at 3, giving 2, with
        // userCorrectCount already set to 0.
        gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), diff, userCorrectCount, currentQuestionIndex - 1, timeBonus, 60); // last param is fixed time due to no time limit left

        print("gr.userScore : " + gr.userScore);

        JsonResultP157 jr = new JsonResultP157();
        JSONP157Badges badges = new JSONP157Badges();
        // Booleans are sent as their .NET text, True or False, not as JSON booleans.
        badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
        badges.speed = gr.isAcquiredSpeedBadge.ToString();
        jr.score = gr.userScore.ToString();
        jr.status = gr.isPassed.ToString();
        jr.difficulty = sQuestions.data.status.difficulty.ToString();
        jr.badges = badges;
        jr.answers = userAnswerArray;
        string serializedResult = JsonConvert.SerializeObject(jr);

        // post to server
        ServerRequest sr = new ServerRequest();
        // The post runs in the background. The result panel is filled right away without waiting
        // for sr_PostCallBack.
        sr.Callback_POST += new ServerRequest.CallbackEventHandler(sr_PostCallBack);
        StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), serializedResult));

        resultPanel.SetActive(true);
        gamePanel.SetActive(false);
        generalUIPanel.SetActive(false);

        // put result on page
        resultPanel.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(), gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, 
            gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, rankNameArr, worldScoreLabelObject.GetComponent<UILabel>().text, 
            sQuestions.data.coin_rewards);
    }

    /// <summary>
    /// Logs the server's reply to the result post. Nothing else here reads it.
    /// </summary>
    void sr_PostCallBack(string postResult)
    {
        MonoBehaviour.print("postResult : " + postResult);
    }

    ////////////////////////
    // RESPONSE CLASS
    ////////////////////////
    public class SpaceTaxiNoTimerQuestionClass
    {
        /// <summary>
        /// Holds a question string and its difficulty, set through the constructor.
        /// </summary>
        public SpaceTaxiNoTimerQuestionClass(string in_question, int in_difficulty)
        {
            this.question = in_question;
            this.difficulty = in_difficulty;
        }
        public string question { get; set; }
        public int difficulty { get; set; }
    }
    #endregion send request
    /// <summary>
    /// Hides the loading panel and shows the game panel with the localized story text and the
    /// tutorial choice. The Yes or No buttons decide the next step.
    /// </summary>
    public void OnStoryPanelAfterGetQuestion()
    {
        loadingPanel.SetActive(false);
        gamePanel.SetActive(true);
        storyLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(storyTextArray);
        tutorialConfirmationPanel.SetActive(true);
    }

    /// <summary>
    /// Json.NET binds these properties by name, so they must match the keys of the server response.
    /// A renamed property is left null or default.
    /// </summary>
    public class JsonResponseP157
    {
        public JsonResponseP157()
        {

        }
        public string status { get; set; }
        public ResponseDataP157 data { get; set; }
    }

    public class ResponseDataP157
    {
        public ResponseDataP157()
        {

        }
        public ResponsePlanetP157 planet { get; set; }
        public ResponseStatusP157 status { get; set; }
        public ResponseCoinReward coin_rewards { get; set; } //additional
        public List<ResponsePlanetTopScoreP157> planet_top_score { get; set; }
        public List<ResponseQuestionsP157> questions { get; set; }
    }

    public class ResponsePlanetP157
    {
        public ResponsePlanetP157()
        {

        }
        /// <summary>
        /// planet.id is the value sent back for scoring and posting, not the planetID field used
        /// for the request.
        /// </summary>
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int question_count { get; set; }
        public ResponseBadgesP157 badges { get; set; }
    }

    public class ResponseBadgesP157
    {
        public ResponseBadgesP157()
        {

        }
        public string speed { get; set; }
        public string accuracy { get; set; }
        public string score_mul_base { get; set; }
        public string score_mul_accuracy { get; set; }
        public string score_mul_speed { get; set; }
    }

    public class ResponseStatusP157
    {
        public ResponseStatusP157()
        {

        }
        public int star { get; set; }
        public int difficulty { get; set; }
        public int top_score { get; set; }
    }

    public class ResponsePlanetTopScoreP157
    {
        public ResponsePlanetTopScoreP157()
        {

        }
        public string nickname1 { get; set; }
        public string nickname2 { get; set; }
        public string avatar { get; set; }
        public int score { get; set; }
    }

    public class ResponseQuestionsP157
    {
        public ResponseQuestionsP157()
        {

        }
        public int id { get; set; }
        /// <summary>
        /// The target total as text. CheckAnswer compares the sum against it as a string, and
        /// SetQuestionLabel displays it only for 0 to 10.
        /// </summary>
        public string question { get; set; }
        /// <summary>
        /// Options are numeric strings parsed with int.Parse. Options 4 to 6 may be empty to shrink
        /// the layout.
        /// </summary>
        public string answer_option_1 { get; set; }
        public string answer_option_2 { get; set; }
        public string answer_option_3 { get; set; }
        public string answer_option_4 { get; set; }
        public string answer_option_5 { get; set; }
        public string answer_option_6 { get; set; }
        public int fixed_num { get; set; }
        public int difficulty { get; set; }
        public List<QuestionSubjectP157> subject { get; set; }
    }

    public class QuestionSubjectP157
    {
        public QuestionSubjectP157()
        {

        }
        public string subject_code { get; set; }
        public string name { get; set; }
        public string description { get; set; }
    }
    
    // POST class
    public class JsonResultP157
    {
        public JsonResultP157()
        {

        }
        /// <summary>
        /// Serialized by Json.NET with these property names as the body of the result post. Score,
        /// status and difficulty are all sent as text.
        /// </summary>
        public string score { get; set; } //additional
        public string status { get; set; }
        public string difficulty { get; set; } //additional
        public JSONP157Badges badges { get; set; }
        public List<AnswerP157> answers { get; set; }
    }

    public class JSONP157Badges
    {
        public JSONP157Badges()
        {

        }
        /// <summary>
        /// Only speed and accuracy are filled when posting, as True or False text. The multiplier
        /// fields stay null.
        /// </summary>
        public string speed { get; set; }
        public string accuracy { get; set; }
        public string score_mul_base { get; set; }
        public string score_mul_accuracy { get; set; }
        public string score_mul_speed { get; set; }
    }

    public class AnswerP157
    {
        public AnswerP157()
        {

        }
        /// <summary>
        /// One scored round: the question id, the tapped values as text, and 1 for correct or 0 for
        /// wrong.
        /// </summary>
        public int question_id { get; set; }
        public string answer { get; set; }
        public int correct { get; set; }
    }
    
}
