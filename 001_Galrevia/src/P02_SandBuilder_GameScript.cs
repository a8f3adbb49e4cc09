/*
 * Runs one round of a sum-building puzzle. Start picks a variant from four inspector flags and
 * requests questions, and ConvertedReturnGETJSON parses the reply and opens the story and tutorial
 * choice. For each question, the text is evaluated to a target total and three to six numeric
 * options are dealt onto shuffled slots. Each tapped option is copied onto a hanging plate until
 * the player submits, or the countdown in two variants submits for them. CheckAnswer compares the
 * summed picks with the target, StartFeedbackAnimation records the result and advances
 * currentQuestionIndex, and StartCalculateResult scores and posts the round.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;

using System.Xml.XPath;
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Newtonsoft.Json;

public class P02_SandBuilder_GameScript : MonoBehaviour
{
    /// <summary>
    /// Parsed GET response. It is null until ConvertedReturnGETJSON runs, so every question,
    /// difficulty and planet lookup must come after the server callback.
    /// </summary>
    private JsonResponseP02SCSeries sQuestions;

    /// <summary>
    /// Record for the question being judged. StartFeedbackAnimation replaces it with a fresh
    /// instance before filling it, so entries already added to userAnswerArray are not overwritten.
    /// </summary>
    private AnswerP02SCSeries userAnswer = new AnswerP02SCSeries();
    /// <summary>
    /// One answer record per judged question, in play order. The whole list is sent as the answers
    /// field of the posted result.
    /// </summary>
    private List<AnswerP02SCSeries> userAnswerArray = new List<AnswerP02SCSeries>();
    /// <summary>
    /// Correct answers this round. It is shown as the score times 1000 and passed to the result
    /// calculation, and it is set to zero after a miss in accuracy mode.
    /// </summary>
    public int userCorrectCount;
    /// <summary>
    /// Gates Update. While it is true, the time bonus drains and, in the timed variants, the
    /// per-question countdown runs.
    /// </summary>
    public bool isGaming;

    private bool isGotInternet;

    /// <summary>
    /// One-based index into sQuestions.data.questions. It starts at 1 and is read up to 5, so entry
    /// 0 is never used here and the list needs at least six entries. Once the index passes 5,
    /// SetUpQuestion ends the round.
    /// </summary>
    public int currentQuestionIndex;
    
    /// <summary>
    /// Picked values joined with a trailing separator, such as "300, 200, ", or "0" when nothing
    /// was picked. It is stored as the answer text of the record.
    /// </summary>
    private string answerString;
    /// <summary>
    /// Set in Start from the variant flags and sent with the question request, so Start must assign
    /// it before calling GETQuestion.
    /// </summary>
    private string planetID;
    
    private string gameTitle = string.Empty;
    /// <summary>
    /// Rank titles passed to the result page together with the computed rank.
    /// </summary>
    private string[] rankNameArr = new string[] { "Star Gazer", "Star Finder", "Star Mapper", "Star Player", "Interstellar Ace" };
    
    public GameSetting.GameTypeID gameTypeID;
    /// <summary>
    /// Starts at 240 and drops by the frame time while isGaming is true, across all questions
    /// rather than per question. The amount left is passed to the result calculation.
    /// </summary>
    private float timeBonus = 240.0f;

    private string playerCurrentDifficulty;
    private string diff = "1";
    private float multiplier;
    private bool isAcquiredSpeedBadge;
    private bool isAcquiredAccuracyBadge;
    private bool isPassed;
    private int rank;

    /// <summary>
    /// Variant flags set in the inspector. Variants 107 and 156 hide the timer, while 108 and 130
    /// show it and count down in Update. Start, the story text and the tutorial text test these
    /// flags in fixed orders, so if several are set, the first match in each chain wins.
    /// </summary>
    public bool is_NT999_107;
    private string storyTextArray107 = "Mathling! We need your help to transport the sand construction!";

    public bool is_WT999_108;
    private string storyTextArray108 = "Mathling! We need your help to rush our construction to meet the deadline!";

    public bool is_WT9999_130;
    private string storyTextArray130 = "Hey, could you help us out over here? We really need your help!";

    public bool is_NT9999_156;
    private string storyTextArray156 = "Please help us, we need to meet a deadline!";

    // panels
    public GameObject gamePanel;
    public GameObject loadingPanel;
    public GameObject progressBarPanel;
    public GameObject feedbackPanel;
    public GameObject resultPanel;
    public GameObject generalUIPanel;
    
    public GameObject tutorialPanel;
    public GameObject storyCardPanel;
    public GameObject tutorialConfirmationPanel;

    // UI    
    public GameObject storyLabelObject;

    public GameObject tutorialHandObject;
    public GameObject tutorialSubmitButtonObject;
    public GameObject tutorialLabelObject;
    public GameObject tutorialBrick1Object;
    public GameObject tutorialBrick2Object;
    public GameObject tutorialQuestionObject;

    public bool isInteractiveTutorial;
    /// <summary>
    /// Instruction shown in interactive practice for variants 107 and 156. The text below is used
    /// for 108 and 130.
    /// </summary>
    private string tutorialText1_NT = "Using the cards below, make the correct amount of sand that you see at the top and tap Submit.";
    private string tutorialText2_NT = string.Empty;

    private string tutorialText1_WT = "Using the cards below, quickly make the correct amount of sand that you see at the top.";
    private string tutorialText2_WT = string.Empty;

    /// <summary>
    /// Shown in place of the instruction after a wrong practice answer. The instruction returns
    /// about four seconds later.
    /// </summary>
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

    public GameObject questionLabelObject;
    public GameObject userScoreLabelObject;
    public GameObject worldScoreLabelObject;

    public GameObject timerSpriteObject;
    public GameObject timerParent;

    public GameObject submitButtonObject;
    public GameObject resetButtonObject;

    // loading Level
    public Sprite[] optionValueSpriteArray = new Sprite[5];
    public GameObject[] optionLoadSpriteObjectArray = new GameObject[6];

    /// <summary>
    /// Six reusable option objects. Only the first totalOptionAmount get values for a question, but
    /// the submit and reset loops touch all six.
    /// </summary>
    public GameObject[] optionLoadObjectArray = new GameObject[6];

    // loading question
    public bool isQuestioning;
    /// <summary>
    /// Option values in server order. Entry i always goes to optionLoadObjectArray[i]; only the
    /// screen slot is shuffled.
    /// </summary>
    public int[] optionValue = new int[6];
    /// <summary>
    /// Number of options in play, from 3 to 6. The loops that fill, show or re-enable options stop
    /// at this count.
    /// </summary>
    public int totalOptionAmount;

    /// <summary>
    /// Target sum for the current question, produced by evaluating the question text.
    /// </summary>
    public int questionTotal;

    /// <summary>
    /// Sorted copy of the current option values, handed to every option object at setup. It is
    /// cleared before each fill so values from an earlier question do not remain.
    /// </summary>
    private List<int> optionValueList = new List<int>();

    // condition sprite value set up
    public int userChosenOptionCount;
    /// <summary>
    /// Four threshold values chosen by difficulty in SetUpConditionAccordingPlanetID and passed to
    /// every option object.
    /// </summary>
    private int conditionSprite1Value;
    private int conditionSprite2Value;
    private int conditionSprite3Value;
    private int conditionSprite4Value;
    
    // option prefab
    public GameObject option3PiecesParent;
    public GameObject option4PiecesParent;
    public GameObject option5PiecesParent;
    public GameObject option6PiecesParent;
    /// <summary>
    /// Slot positions for each layout size. SetOptionSizeAndParent indexes them with the shuffled
    /// arrangement, so each array needs as many entries as its size.
    /// </summary>
    public GameObject[] option3PiecesPositionArray = new GameObject[3];
    public GameObject[] option4PiecesPositionArray = new GameObject[4];
    public GameObject[] option5PiecesPositionArray = new GameObject[5];
    public GameObject[] option6PiecesPositionArray = new GameObject[6];
    /// <summary>
    /// Shuffled permutation of 0 to n-1. Entry i is the slot index used for option i.
    /// </summary>
    public int[] randomOptionArrangement;
    /// <summary>
    /// Option objects in the order they were tapped. The checks sum them, and the list is cleared
    /// when a question is set up or reset.
    /// </summary>
    public List<GameObject> userAnswerList;

    /// <summary>
    /// Sum of the tapped option values from the most recent check.
    /// </summary>
    public int answerTotalAmount;

    public GameObject swingParent;
    public GameObject leftRope;
    public GameObject rightRope;
    public GameObject optionPlaceAreaObjectsParent;
    /// <summary>
    /// Six plate slots that display tapped values. They are filled in tap order, with
    /// userChosenOptionCount as the slot index.
    /// </summary>
    public GameObject[] placedOptionObjectArray = new GameObject[6];
    public GameObject[] placedOptionLabelObjectArray = new GameObject[6];
    public GameObject[] placedOptionSpriteObjectArray = new GameObject[6];

    public GameObject pFeedbackCardObject;
    public GameObject nFeedbackCardObject;

    public GameObject musicManagerObject;
    public GameObject timerAudioSourceObject;

    public AudioClip hookInAudio;
    public AudioClip hookOutAudio;
    public AudioClip correctAudio;
    public AudioClip wrongAudio;
    public AudioClip plateFallDownAudio;

    public TutorialObjectsManagerScript tutorialObjectsScript;
    /// <summary>
    /// Set true only in SetUpQuestion and cleared on submit, so the countdown runs for real
    /// questions and never during practice.
    /// </summary>
    public bool isTimerCountdown;
    public float timerCount;
    public float timerFillAmount;
    /// <summary>
    /// Seconds allowed per question. The timer fill is timerCount divided by this value; for
    /// example, 9 seconds in gives 36 / 45 = 0.8.
    /// </summary>
    public float timerPerQuestion = 45.0f;
    public Sprite[] storyCardSpriteArray;


    // Start is called before the first frame update
    void Start()
    {
        // Chooses the planet ID, title and timer visibility. If no flag is set, planetID stays
        // unassigned and the title stays empty.
        if (is_NT999_107)
        {
            planetID = "107";
            timerParent.SetActive(false);
            gameTitle = "Mega Builder";
        }
        else if (is_WT999_108)
        {
            planetID = "108";
            timerParent.SetActive(true);
            gameTitle = "Mega Quick Builder";
        }
        else if (is_NT9999_156)
        {
            planetID = "156";
            timerParent.SetActive(false);
            gameTitle = "Super Builder";
        }
        else if (is_WT9999_130)
        {
            planetID = "130";
            timerParent.SetActive(true);
            gameTitle = "Super Fast Builder";
        }

        // Parks the swing at its rest height of 440 and the plate 1500 units up, out of view.
        // StartHookPlateEaseInAnimation later slides the plate down to 0.
        swingParent.transform.localPosition = new Vector3(0, 440, 0);
        optionPlaceAreaObjectsParent.SetActive(true);
        optionPlaceAreaObjectsParent.transform.localPosition = new Vector3(0, 1500, 0);
        resetButtonObject.SetActive(false);
        submitButtonObject.SetActive(false);

        // Questions are read from index 1, not 0.
        currentQuestionIndex = 1;

        questionLabelObject.GetComponent<UILabel>().text = " ";

        isGaming = false;
        timerAudioSourceObject.SetActive(false);


        // Interactive practice stays off until the player answers the tutorial prompt. Its
        // highlight overlays start hidden.
        isInteractiveTutorial = false;
        OnOffAllInteractiveTutorialObjects(false);

        tutorialConfirmationPanel.SetActive(false);
        tutorialPanel.SetActive(false);
        progressBarPanel.SetActive(true);
        gamePanel.SetActive(false);
        storyCardPanel.SetActive(false);
        resultPanel.SetActive(false);
        feedbackPanel.SetActive(false);

        // The loading panel stays up until the request returns. GETQuestion comes last because it
        // sends the planetID set above.
        loadingPanel.SetActive(true);
        GETQuestion();
    }

    // Update is called once per frame
    void Update()
    {
        if (isGaming)
        {
            // Drains for the whole round, including the time spent on feedback animations, because
            // isGaming stays true between questions.
            timeBonus -= Time.deltaTime;
            
            // Only variants 108 and 130 run the per-question countdown. The other variants refill
            // timerCount but never decrease it.
            if (is_WT9999_130 || is_WT999_108)
            {
                if (isTimerCountdown)
                {
                    timerCount -= Time.deltaTime;

                    timerFillAmount = timerCount / timerPerQuestion;
                    timerSpriteObject.GetComponent<UI2DSprite>().fillAmount = timerFillAmount;
                
                    // OnClickSubmitButton clears isTimerCountdown, so the automatic submit fires
                    // only once per question. With nothing picked, it is judged wrong through the
                    // empty-list branch.
                    if (timerCount < 0)
                    {
                        // auto submit
                        OnClickSubmitButton();
                    }
                }
                else
                {
                    // nothing
                }
            }
        }
    }

    /// <summary>
    /// Yes starts the fixed practice question instead of the first real question.
    /// </summary>
    public void OnClickYesTutorialButton()
    {
        tutorialConfirmationPanel.SetActive(false);
        isInteractiveTutorial = true;
        StartCoroutine(StartInteractiveTutorialAnimation());
    }

    /// <summary>
    /// No skips practice and goes straight to the question at currentQuestionIndex, which is still
    /// 1.
    /// </summary>
    public void OnClickNoTutorialButton()
    {
        tutorialConfirmationPanel.SetActive(false);
        isInteractiveTutorial = false;
        SetUpQuestion();
    }

    /// <summary>
    /// Reached after a correct practice answer. Practice never advances currentQuestionIndex, so
    /// the real round starts at question 1.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        tutorialObjectsScript.OffInteractiveTutorialMainPanel();
        isInteractiveTutorial = false;
        SetUpQuestion();
    }

    /// <summary>
    /// Returns the picks to the tray without moving or re-shuffling the options.
    /// </summary>
    public void OnClickResetButton()
    {
        Debug.Log("clicked reset button, reseting data");

        ResetQuestionData();
    }

    public void OnClickSubmitButton()
    {
        Debug.Log("clicked submit button, checking question");

        // Reached from the button or from the countdown. The timer stops and the buttons hide
        // first, then all six options are deactivated so no taps arrive during feedback.
        isTimerCountdown = false;
        timerAudioSourceObject.SetActive(false);
        OnOffButtons(false);
        
        for (int i = 0; i < optionLoadObjectArray.Length; i++)
        {
            optionLoadObjectArray[i].GetComponent<P02_BuilderLoadDataScript>().ActivateOptionObject(false);
        }
        
        // Practice is judged against the fixed total of 500; real questions are judged against
        // questionTotal.
        if (!isInteractiveTutorial)
        {
            CheckAnswer();
        }
        else
        {
            CheckTutorialAnswer();
        }
    }

    /// <summary>
    /// Story-card path. It runs the scripted, non-interactive walkthrough, which itself ends by
    /// setting up the first question.
    /// </summary>
    public void OnClickStoryPlayGameButton()
    {
        storyCardPanel.SetActive(false);
        StartCoroutine(StartTutorialAnimation());
    }

    public void OnClickSkipTutorialButton()
    {
        // StopAllCoroutines halts every coroutine running on this behaviour, including the
        // walkthrough, so the walkthrough's own final SetUpQuestion does not run as well.
        StopAllCoroutines();
        tutorialPanel.SetActive(false);
        gamePanel.SetActive(true);
        SetUpQuestion();
    }

    /// <summary>
    /// Chooses four threshold values by variant group and difficulty and pushes them to all six
    /// option objects. A difficulty with no matching branch keeps whatever values the fields held
    /// before.
    /// </summary>
    private void SetUpConditionAccordingPlanetID()
    {
        if (is_NT999_107 || is_WT999_108)
        {
            if (sQuestions.data.status.difficulty == 1 || sQuestions.data.status.difficulty == 2 || sQuestions.data.status.difficulty == 4)
            {
                conditionSprite1Value = 50;
                conditionSprite2Value = 150;
                conditionSprite3Value = 250;
                conditionSprite4Value = 350;
            }
            else if (sQuestions.data.status.difficulty == 3 || sQuestions.data.status.difficulty == 5)
            {
                conditionSprite1Value = 100;
                conditionSprite2Value = 250;
                conditionSprite3Value = 500;
                conditionSprite4Value = 750;
            }   
            
            for (int i = 0; i < 6; i++)
            {
                optionLoadObjectArray[i].GetComponent<P02_BuilderLoadDataScript>().SetUpConditionValue(conditionSprite1Value, conditionSprite2Value, conditionSprite3Value, conditionSprite4Value);
            }
        }

        if (is_WT9999_130 || is_NT9999_156)
        {
            if (sQuestions.data.status.difficulty == 1)
            {
                conditionSprite1Value = 500;
                conditionSprite2Value = 1000;
                conditionSprite3Value = 1500;
                conditionSprite4Value = 2000;
            }
            else if (sQuestions.data.status.difficulty == 3 || sQuestions.data.status.difficulty == 5)
            {
                conditionSprite1Value = 1000;
                conditionSprite2Value = 250;
                conditionSprite3Value = 500;
                conditionSprite4Value = 750;
            }

            for (int i = 0; i < 6; i++)
            {
                optionLoadObjectArray[i].GetComponent<P02_BuilderLoadDataScript>().SetUpConditionValue(conditionSprite1Value, conditionSprite2Value, conditionSprite3Value, conditionSprite4Value);
            }
        }
    }

    /// <summary>
    /// Practice question with a target fixed at 500 and options 300, 200 and 100. Only 300 plus 200
    /// is correct, since 100 + 300 = 400 and all three make 600. The countdown stays off because
    /// only SetUpQuestion sets isTimerCountdown.
    /// </summary>
    private void SetUpInteractiveTutorialQuestion()
    {
        Debug.Log("set up tutorial question: " + 500);

        optionPlaceAreaObjectsParent.SetActive(false);
        userChosenOptionCount = 0;

        optionValueList.Clear();
        ResetAllOptionObjects();
        ResetAllPlacedBrickObject();

        questionLabelObject.GetComponent<UILabel>().text = (500).ToString();
        Debug.Log("set up 3 options");
        optionValue[0] = 300;
        optionValue[1] = 200;
        optionValue[2] = 100;
        totalOptionAmount = 3;

        for (int i = 0; i < totalOptionAmount; i++)
        {
            optionValueList.Add(optionValue[i]);
        }
            
        // The sorted list is handed to each option object in the same way as for real questions.
        optionValueList.Sort();
        SetOptionSizeAndParent(3, option3PiecesParent, option3PiecesPositionArray);
        userAnswerList.Clear();
        PutOptionObjectsOnScreen();

        StartCoroutine(StartHookPlateEaseInAnimation());
        isGaming = true;
    }

    // point 5: show base condition from decided question
    private void SetUpQuestion()
    {
        // Deals the question at currentQuestionIndex, or ends the round. The same method serves
        // the first question and every later one, as called from StartFeedbackAnimation.
        Debug.Log("set up question: " + currentQuestionIndex);

        // After five answered questions the index has gone from 1 to 6, which ends the round here
        // instead of reading question 6.
        if (currentQuestionIndex > 5)
        {
            Debug.Log("5th questions already!!");
            StartCoroutine(StartCalculateResult());
        }
        else
        {
            optionPlaceAreaObjectsParent.SetActive(false);
            userChosenOptionCount = 0;

            // Moves the previous options off-screen and empties the plate before the new fill, so
            // nothing from the last question stays visible.
            ResetAllOptionObjects();
            ResetAllPlacedBrickObject();

            // real question
            SetUpRealDataQuestion();

            StartCoroutine(StartHookPlateEaseInAnimation());
            isGaming = true;
            
            // The countdown is refilled for every variant, but Update decreases it only for 108
            // and 130.
            timerCount = timerPerQuestion;
            isTimerCountdown = true;

            if (is_WT9999_130 || is_WT999_108)
            {
                timerAudioSourceObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shows the question text unchanged but evaluates a copy without commas. For example,
    /// "1,200+300" is displayed with its comma and evaluates to 1500. The int cast truncates any
    /// fractional result toward zero.
    /// </summary>
    private void SetUpRealDataQuestion()
    {
        Debug.Log("question: " + sQuestions.data.questions[currentQuestionIndex].question);
        
        string question = sQuestions.data.questions[currentQuestionIndex].question;
        question = question.Replace(",", string.Empty);

        questionLabelObject.GetComponent<UILabel>().text = sQuestions.data.questions[currentQuestionIndex].question;
        questionTotal = (int)Evaluate(question);
        
        Debug.Log("questionTotal: " + questionTotal);
            Debug.Log("option list: " + sQuestions.data.questions[currentQuestionIndex].answer_option_1 + ", " +
            sQuestions.data.questions[currentQuestionIndex].answer_option_2 + ", " +
            sQuestions.data.questions[currentQuestionIndex].answer_option_3 + ", " +
            sQuestions.data.questions[currentQuestionIndex].answer_option_4 + ", " +
            sQuestions.data.questions[currentQuestionIndex].answer_option_5 + ", " +
            sQuestions.data.questions[currentQuestionIndex].answer_option_6);

        // The option count comes from which of options 4 to 6 are empty strings. All filled gives
        // 6; only 6 empty gives 5; 5 and 6 empty gives 4; all three empty gives 3. Options 1 to 3
        // are always parsed.
        if (sQuestions.data.questions[currentQuestionIndex].answer_option_6 != string.Empty && sQuestions.data.questions[currentQuestionIndex].answer_option_5 != string.Empty && sQuestions.data.questions[currentQuestionIndex].answer_option_4 != string.Empty)
        {
            SetAllOptionBrickObjects(6);
        }
        else if (sQuestions.data.questions[currentQuestionIndex].answer_option_6 == string.Empty && sQuestions.data.questions[currentQuestionIndex].answer_option_5 != string.Empty && sQuestions.data.questions[currentQuestionIndex].answer_option_4 != string.Empty)
        {
            SetAllOptionBrickObjects(5);
        }
        else if (sQuestions.data.questions[currentQuestionIndex].answer_option_6 == string.Empty && sQuestions.data.questions[currentQuestionIndex].answer_option_5 == string.Empty && sQuestions.data.questions[currentQuestionIndex].answer_option_4 != string.Empty)
        {
            SetAllOptionBrickObjects(4);
        }
        else if (sQuestions.data.questions[currentQuestionIndex].answer_option_6 == string.Empty && sQuestions.data.questions[currentQuestionIndex].answer_option_5 == string.Empty && sQuestions.data.questions[currentQuestionIndex].answer_option_4 == string.Empty)
        {
            SetAllOptionBrickObjects(3);
        }

        // Clears the picks from the previous question before the new options appear.
        userAnswerList.Clear();
        PutOptionObjectsOnScreen();
    }

    /// <summary>
    /// Converts arithmetic text into an XPath number() expression and evaluates it against an empty
    /// document. Plus, minus and times get spaces around them, slash becomes div and percent
    /// becomes mod. For example, "12*3+4" becomes number(12 * 3 + 4) and yields 40.
    /// </summary>
    public static double Evaluate(string expression)
    {
        Debug.Log("expression: " + expression);
        var xsltExpression =
           string.Format("number({0})",
              new Regex(@"([\+\-\*])")
                 .Replace(expression, " ${1} ")
                 .Replace("/", " div ")
                 .Replace("%", " mod "));

        // XPathNavigator.Evaluate returns an object, and number() gives a double, hence the cast.
        return (double)new XPathDocument
           (new StringReader("<r/>"))
              .CreateNavigator()
              .Evaluate(xsltExpression);
    }

    /// <summary>
    /// Parses the first in_totalOption server options into optionValue, builds the sorted list and
    /// lays the options out. int.Parse throws on text that is not a whole number, which stops the
    /// question setup. Any count other than 3 to 6 only logs.
    /// </summary>
    private void SetAllOptionBrickObjects(int in_totalOption)
    {
        // generate 1 ~ 6 brick depends on total
        optionValueList.Clear();

        switch (in_totalOption)
        {
            case 3:
                Debug.Log("set up 3 options");
                optionValue[0] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_1);
                optionValue[1] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_2);
                optionValue[2] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_3);
                totalOptionAmount = 3;

                for (int i = 0; i < totalOptionAmount; i++)
                {
                    optionValueList.Add(optionValue[i]);
                }
                optionValueList.Sort();

                SetOptionSizeAndParent(3, option3PiecesParent, option3PiecesPositionArray);
                break;

            case 4:
                Debug.Log("set up 4 options");
                optionValue[0] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_1);
                optionValue[1] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_2);
                optionValue[2] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_3);
                optionValue[3] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_4);
                totalOptionAmount = 4;

                for (int i = 0; i < totalOptionAmount; i++)
                {
                    optionValueList.Add(optionValue[i]);
                }

                optionValueList.Sort();

                SetOptionSizeAndParent(4, option4PiecesParent, option4PiecesPositionArray);

                break;

            case 5:
                Debug.Log("set up 5 options");
                optionValue[0] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_1);
                optionValue[1] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_2);
                optionValue[2] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_3);
                optionValue[3] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_4);
                optionValue[4] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_5);
                totalOptionAmount = 5;

                for (int i = 0; i < totalOptionAmount; i++)
                {
                    optionValueList.Add(optionValue[i]);
                }

                optionValueList.Sort();

                SetOptionSizeAndParent(5, option5PiecesParent, option5PiecesPositionArray);
                
                break;

            case 6:
                Debug.Log("set up 6 options");
                optionValue[0] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_1);
                optionValue[1] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_2);
                optionValue[2] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_3);
                optionValue[3] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_4);
                optionValue[4] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_5);
                optionValue[5] = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_6);
                totalOptionAmount = 6;

                for (int i = 0; i < totalOptionAmount; i++)
                {
                    optionValueList.Add(optionValue[i]);
                }

                optionValueList.Sort();

                SetOptionSizeAndParent(6, option6PiecesParent, option6PiecesPositionArray);
                
                break;

            default:
                Debug.Log("error in set all cards object");
                break;
        }
    }
    
    /// <summary>
    /// Builds a random permutation by rejection: each draw from 0 to n-1 is kept only if it is
    /// unseen. For example, with n = 3, draws 2, 2, 0, 1 give [2, 0, 1], so option 0 goes to slot
    /// 2.
    /// </summary>
    private void SetOptionSizeAndParent(int in_totalOption, GameObject in_brickParent, GameObject[] in_targetPosition)
    {
        Debug.Log("Reset options arrangement!!");
        bool isAlreadyHave = false;
        
        int index = 0;
        int randomNumber = 0;
        randomOptionArrangement = new int[in_totalOption];

        //set originally each option arrangement is -1
        for (int i = 0; i < in_totalOption; i++)
        {
            // Pre-filling with -1 matters because a new int array holds zeros, and a draw of 0
            // would otherwise look already taken.
            randomOptionArrangement[i] = -1;
        }

        do
        {
            isAlreadyHave = false;
            randomNumber = Random.Range(0, in_totalOption);

            for (int i = 0; i < in_totalOption; i++)
            {
                if (randomOptionArrangement[i] == randomNumber)
                {
                    isAlreadyHave = true;
                    break;
                }
            }

            if (!isAlreadyHave)
            {
                // keep random number as new option
                randomOptionArrangement[index] = randomNumber;
                index++;
            }
        } while (index < in_totalOption);

        // set up value and position to each option
        for (int i = 0; i < in_totalOption; i++)
        {
            // Each option object receives its value, its shuffled slot, the layout parent and the
            // sorted value list.
            optionLoadObjectArray[i].SetActive(true);
            optionLoadObjectArray[i].GetComponent<P02_BuilderLoadDataScript>().SetBrickObjectData(optionValue[i], in_targetPosition[randomOptionArrangement[i]], in_brickParent, optionValueList);
        }
    }

    /// <summary>
    /// Sprite IDs 1 to 5 pick optionValueSpriteArray[id - 1] with heights 105, 120, 130, 140 and
    /// 180. Any other ID leaves the sprite and height unchanged. The width is set to 245 in every
    /// case.
    /// </summary>
    private void SetUpOptionValueSprite(GameObject in_gameObject, int in_optionValue, int in_spriteID)
    {
        if (in_spriteID == 1)
        {
            Debug.Log("set up display with value 1 sprite");
            in_gameObject.GetComponent<UI2DSprite>().sprite2D = optionValueSpriteArray[0];
            in_gameObject.GetComponent<UI2DSprite>().height = 105;
        }
        else if (in_spriteID == 2)
        {
            Debug.Log("set up display with value 2 sprite");
            in_gameObject.GetComponent<UI2DSprite>().sprite2D = optionValueSpriteArray[1];
            in_gameObject.GetComponent<UI2DSprite>().height = 120;
        }
        else if (in_spriteID == 3)
        {
            Debug.Log("set up display with value 3 sprite");
            in_gameObject.GetComponent<UI2DSprite>().sprite2D = optionValueSpriteArray[2];
            in_gameObject.GetComponent<UI2DSprite>().height = 130;
        }
        else if (in_spriteID == 4)
        {
            Debug.Log("set up display with value 4 sprite");
            in_gameObject.GetComponent<UI2DSprite>().sprite2D = optionValueSpriteArray[3];
            in_gameObject.GetComponent<UI2DSprite>().height = 140;
        }
        else if (in_spriteID == 5)
        {
            Debug.Log("set up display with value 5 sprite");
            in_gameObject.GetComponent<UI2DSprite>().sprite2D = optionValueSpriteArray[4];
            in_gameObject.GetComponent<UI2DSprite>().height = 180;
        }
        
        in_gameObject.GetComponent<UI2DSprite>().width = 245;
    }
    
    /// <summary>
    /// Moves all six option objects off-screen, not just those in use, so a six-option layout
    /// leaves nothing behind when the next question has three.
    /// </summary>
    private void ResetAllOptionObjects()
    {
        Debug.Log("reset all option");

        for (int i = 0; i < optionLoadObjectArray.Length; i++)
        {
            optionLoadObjectArray[i].GetComponent<P02_BuilderLoadDataScript>().ResetBrickPositionOutOfScreen();
        }
    }

    /// <summary>
    /// Re-shows the options that taps had hidden, at their current slots. Only the first
    /// totalOptionAmount are affected.
    /// </summary>
    private void ResetOptionWithoutResetPosition()
    {
        for (int i = 0; i < totalOptionAmount; i++)
        {
            optionLoadObjectArray[i].SetActive(true);
        }
    }

    /// <summary>
    /// Asks each option in use to move onto the screen. Options beyond totalOptionAmount stay where
    /// ResetAllOptionObjects left them.
    /// </summary>
    private void PutOptionObjectsOnScreen()
    {
        Debug.Log("put bricks on screen");
       
        for (int i = 0; i < totalOptionAmount; i++)
        {
            optionLoadObjectArray[i].GetComponent<P02_BuilderLoadDataScript>().ActivateOptionObjectToScreen();
        }
    }

    /// <summary>
    /// Hides all six plate slots, whatever the number of options in play.
    /// </summary>
    private void ResetAllPlacedBrickObject()
    {
        for (int i = 0; i < 6; i++)
        {
           placedOptionObjectArray[i].SetActive(false);
        }
    }

    /// <summary>
    /// Called with the tapped option. Hiding it prevents a second tap, and the next plate slot is
    /// filled. userChosenOptionCount is the slot index, so with at most six options it stays within
    /// the six slots until a reset. For example, the second tap fills slot 1 and leaves the count
    /// at 2.
    /// </summary>
    public void ClickedOption(int in_brickValue, GameObject in_brickObject, int in_spriteID)
    {
        Debug.Log("clicking option : " + in_brickObject.GetComponent<P02_BuilderLoadDataScript>().optionIntValue + ", answerListCount : " + userAnswerList.Count);
        userAnswerList.Add(in_brickObject);
        in_brickObject.SetActive(false);

        // Each placed value starts 20 units above the slot's current height at one tenth scale.
        // StartHookMovementWithObjectAppearedAnimation then grows it and slides it to the origin.
        Vector3 tempPosition = placedOptionSpriteObjectArray[userChosenOptionCount].transform.localPosition;
       
        // pick option
        SetUpOptionValueSprite(placedOptionSpriteObjectArray[userChosenOptionCount], in_brickValue, in_spriteID);
        placedOptionSpriteObjectArray[userChosenOptionCount].transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        placedOptionSpriteObjectArray[userChosenOptionCount].transform.localPosition = new Vector3(0, tempPosition.y + 20, 0);
        
        placedOptionLabelObjectArray[userChosenOptionCount].GetComponent<UILabel>().text = in_brickValue.ToString();
        placedOptionObjectArray[userChosenOptionCount].SetActive(true);
        StartCoroutine(StartHookMovementWithObjectAppearedAnimation(placedOptionSpriteObjectArray[userChosenOptionCount]));
        
        userChosenOptionCount++;
    }

    /// <summary>
    /// Sums optionIntValue over the tapped objects and compares the sum with questionTotal. For a
    /// target of 500 with picks 300 and 200, answerString becomes "300, 200, ", the total is 500
    /// and the answer is correct. An empty pick list is always wrong and records "0".
    /// </summary>
    private void CheckAnswer()
    {
        Debug.Log("check answer");
        
        answerTotalAmount = 0;
        bool isCorrect = true;

        // user answer here
        if (userAnswerList.Count == 0)
        {
            answerString = "0";
            isCorrect = false;
        }
        else
        {
            answerString = string.Empty;

            foreach (GameObject tempObject in userAnswerList)
            {
                answerString += tempObject.GetComponent<P02_BuilderLoadDataScript>().optionIntValue.ToString() + ", ";
                answerTotalAmount = answerTotalAmount + tempObject.GetComponent<P02_BuilderLoadDataScript>().optionIntValue;
            }
            
            Debug.Log("answerTotalAmount: " + answerTotalAmount);
            
            if (answerTotalAmount == questionTotal)
            {
                isCorrect = true;
            }
            else
            {
                isCorrect = false;
            }
        }
        StartCoroutine(StartFeedbackAnimation(isCorrect));
    }

    /// <summary>
    /// Same summing as CheckAnswer, but against the fixed practice target of 500 and followed by
    /// the tutorial feedback instead of the scored feedback.
    /// </summary>
    private void CheckTutorialAnswer()
    {
        Debug.Log("check tutorial answer");

        answerTotalAmount = 0;
        bool isCorrect = true;

        // user answer here
        if (userAnswerList.Count == 0)
        {
            answerString = "0";
            isCorrect = false;
        }
        else
        {
            answerString = string.Empty;

            foreach (GameObject tempObject in userAnswerList)
            {
                answerString += tempObject.GetComponent<P02_BuilderLoadDataScript>().optionIntValue.ToString() + ", ";
                answerTotalAmount = answerTotalAmount + tempObject.GetComponent<P02_BuilderLoadDataScript>().optionIntValue;
            }

            Debug.Log("answerTotalAmount: " + answerTotalAmount);

            if (answerTotalAmount == 500)
            {
                isCorrect = true;
            }
            else
            {
                isCorrect = false;
            }
        }
        StartCoroutine(StartTutorialFeedbackAnimation(isCorrect));
    }

    /// <summary>
    /// Clears the picks for the current question without dealing again. The slot count, pick list
    /// and plate are reset together, so the next tap goes to slot 0.
    /// </summary>
    private void ResetQuestionData()
    {
        Debug.Log("reset question data");
        userChosenOptionCount = 0;

        userAnswerList.Clear();

        ResetOptionWithoutResetPosition();
        ResetAllPlacedBrickObject();
    }

    // point 2 : submit function
    private void OnOffButtons(bool in_isAble)
    {
        // Showing turns both buttons on with a white tint, except that reset stays hidden during
        // interactive practice. Hiding turns both off.
        if (in_isAble)
        {
            if (!isInteractiveTutorial)
            {
                resetButtonObject.SetActive(true);
                resetButtonObject.GetComponent<UI2DSprite>().color = Color.white;
            }
            submitButtonObject.SetActive(true);
            submitButtonObject.GetComponent<UI2DSprite>().color = Color.white;
        }
        else if (!in_isAble)
        {
            submitButtonObject.SetActive(false);
            resetButtonObject.SetActive(false);
        }
    }

    /// <summary>
    /// Switches the three highlight overlays on the tutorial manager together.
    /// </summary>
    private void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
    {
        tutorialObjectsScript.submitButtonHighlightObject.SetActive(in_isOnOff);
        tutorialObjectsScript.questionHighlightObject.SetActive(in_isOnOff);
        tutorialObjectsScript.optionHighlightObject.SetActive(in_isOnOff);
    }

    /// <summary>
    /// Scripted walkthrough. The question pulses for 2 s, the hand moves to each brick and greys
    /// it, then to submit, and after a final 2 s the first question starts, about 9.9 s in total.
    /// </summary>
    IEnumerator StartTutorialAnimation()
    {
        tutorialPanel.SetActive(true);
        tutorialLabelObject.GetComponent<UILabel>().text = "Look at the question";
        tutorialQuestionObject.GetComponent<TweenScale>().enabled = true;
        yield return new WaitForSeconds(2.0f);

        tutorialLabelObject.GetComponent<UILabel>().text = "Choose enough bricks to make correct total amount";
        tutorialQuestionObject.GetComponent<TweenScale>().enabled = false;
        TweenPosition.Begin(tutorialHandObject, 1.0f, tutorialBrick1Object.transform.localPosition);
        yield return new WaitForSeconds(1.3f);
        tutorialBrick1Object.GetComponent<UI2DSprite>().color = Color.grey;
        
        yield return new WaitForSeconds(1.0f);
        TweenPosition.Begin(tutorialHandObject, 1.0f, tutorialBrick2Object.transform.localPosition);
        yield return new WaitForSeconds(1.3f);
        tutorialBrick2Object.GetComponent<UI2DSprite>().color = Color.grey;

        yield return new WaitForSeconds(1.0f);
        tutorialLabelObject.GetComponent<UILabel>().text = "Click Fly";
        TweenPosition.Begin(tutorialHandObject, 1.0f, tutorialSubmitButtonObject.transform.localPosition);
        yield return new WaitForSeconds(1.3f);
        tutorialSubmitButtonObject.GetComponent<UI2DSprite>().color = Color.grey;
        yield return new WaitForSeconds(2.0f);

        tutorialPanel.SetActive(false);
        gamePanel.SetActive(true);
        SetUpQuestion();
    }

    /// <summary>
    /// Turns on the highlights and the instruction text for the variant, then deals the practice
    /// question after 0.1 s.
    /// </summary>
    IEnumerator StartInteractiveTutorialAnimation()
    {
        OnOffAllInteractiveTutorialObjects(true);
        tutorialObjectsScript.SetupTutorialLabelPanel();

        if (is_NT999_107 | is_NT9999_156)
        {
            tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1_NT);
        }
        else if (is_WT999_108 || is_WT9999_130)
        {
            tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1_WT);
        }

        yield return new WaitForSeconds(0.1f);
        SetUpInteractiveTutorialQuestion();
    }

    /// <summary>
    /// Shows the second-step text for the variant, then shows the buttons after 0.1 s.
    /// </summary>
    IEnumerator StartShowSubmitButtonAnimation()
    {
        if (is_NT999_107 | is_NT9999_156)
        {
            tutorialObjectsScript.OnOffTutorialTextParentWithText(2, tutorialText2_NT);
        }
        else if (is_WT999_108 || is_WT9999_130)
        {
            tutorialObjectsScript.OnOffTutorialTextParentWithText(2, tutorialText2_WT);
        }

        yield return new WaitForSeconds(0.1f);
        OnOffButtons(true);
    }

    /// <summary>
    /// A correct answer turns off the highlights and shows the continue panel, whose button leads
    /// to OnClickContinueGameButton. A wrong answer shows the message, deals the practice question
    /// again after 1 s (clearing the picks and sliding the plate back in), and restores the
    /// instruction 3 s later.
    /// </summary>
    IEnumerator StartTutorialFeedbackAnimation(bool in_isCorrect)
    {
        if (in_isCorrect)
        {
            OnOffAllInteractiveTutorialObjects(false);
            tutorialObjectsScript.SetupContinueGameLabelPanel(tutorialCorrectFeedbackString);
            gameObject.GetComponent<AudioSource>().PlayOneShot(correctAudio);

            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialWrongFeedbackString);
            gameObject.GetComponent<AudioSource>().PlayOneShot(wrongAudio);

            yield return new WaitForSeconds(1.0f);
            SetUpInteractiveTutorialQuestion();
            
            yield return new WaitForSeconds(3.0f);
            if (is_NT999_107 | is_NT9999_156)
            {
                tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1_NT);
            }
            else if (is_WT999_108 || is_WT9999_130)
            {
                tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1_WT);
            }
        }
    }

    /// <summary>
    /// Pop-in for a placed value: it scales to 1 and slides to the origin in 0.1 s, while the swing
    /// dips from 440 to 435 and returns.
    /// </summary>
    IEnumerator StartHookMovementWithObjectAppearedAnimation(GameObject in_placedOptionSpriteObject)
    {
        TweenScale.Begin(in_placedOptionSpriteObject, 0.1f, new Vector3(1.0f, 1.0f, 1.0f));
        TweenPosition.Begin(in_placedOptionSpriteObject, 0.1f, new Vector3(0.0f, 0, 0));

        TweenPosition.Begin(swingParent, 0.1f, new Vector3(0, 435, 0));
        yield return new WaitForSeconds(0.1f);
       
        TweenPosition.Begin(swingParent, 0.1f, new Vector3(0, 440, 0));
    }

    /// <summary>
    /// Resets the ropes and swing, undoing a previous fall, and drops the plate from 1500 to 0 in
    /// 0.5 s. The buttons appear only after it lands, so submitting cannot start before the plate
    /// arrives.
    /// </summary>
    IEnumerator StartHookPlateEaseInAnimation()
    {
        Quaternion leftRopeAngle = Quaternion.Euler(0, 180, 0);
        Quaternion rightRopeAngle = Quaternion.Euler(0, 0, 0);

        swingParent.transform.localPosition = new Vector3(0, 440, 0);
        leftRope.transform.localRotation = leftRopeAngle;
        rightRope.transform.localRotation = rightRopeAngle;
        optionPlaceAreaObjectsParent.SetActive(true);
        optionPlaceAreaObjectsParent.transform.localPosition = new Vector3(0, 1500, 0);
        gameObject.GetComponent<AudioSource>().PlayOneShot(hookInAudio);
        TweenPosition.Begin(optionPlaceAreaObjectsParent, 0.5f, new Vector3(0.0f, 0, 0));

        yield return new WaitForSeconds(0.5f);
        OnOffButtons(true);
    }

    /// <summary>
    /// After a correct answer, lifts the plate from 0 back to 1500 over 0.5 s.
    /// </summary>
    IEnumerator StartHookPlateEaseOutAnimation()
    {
        optionPlaceAreaObjectsParent.transform.localPosition = new Vector3(0, 0, 0);
        gameObject.GetComponent<AudioSource>().PlayOneShot(hookInAudio);
        TweenPosition.Begin(optionPlaceAreaObjectsParent, 0.5f, new Vector3(0.0f, 1500, 0));
        
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Fall for a wrong answer. The ropes rotate 90 degrees about z; at 0.3 s the swing drops to
    /// 365, then bounces to 380 and back with the thud, about 0.7 s in total.
    /// </summary>
    IEnumerator StartHookFallDownAnimation()
    {
        Quaternion leftRopeAngle = Quaternion.Euler(0, 180, 90);
        Quaternion rightRopeAngle = Quaternion.Euler(0, 0, 90);

        TweenRotation.Begin(leftRope, 0.5f, leftRopeAngle);
        TweenRotation.Begin(rightRope, 0.5f, rightRopeAngle);
        yield return new WaitForSeconds(0.3f);

        TweenPosition.Begin(swingParent, 0.2f, new Vector3(0, 365, 0));
        yield return new WaitForSeconds(0.2f);

        gameObject.GetComponent<AudioSource>().PlayOneShot(plateFallDownAudio);
        TweenPosition.Begin(swingParent, 0.1f, new Vector3(0, 380, 0));
        yield return new WaitForSeconds(0.1f);
       
        TweenPosition.Begin(swingParent, 0.1f, new Vector3(0, 365, 0));
    }

    IEnumerator StartFeedbackAnimation(bool in_isCorrect)
    {
        Debug.Log("answerString : " + answerString);

        // A fresh record per question keeps earlier entries in userAnswerArray intact.
        userAnswer = new AnswerP02SCSeries();
        userAnswer.question_id = sQuestions.data.questions[currentQuestionIndex].id;
        userAnswer.answer = answerString;

        feedbackPanel.SetActive(true);
        
        if (in_isCorrect)
        {
            Debug.Log("Correct");
            userCorrectCount++;

            userAnswer.correct = 1;
            // On a correct answer the plate lifts first, and the card waits 0.5 s for the lift
            // before showing for 2 s.
            StartCoroutine(StartHookPlateEaseOutAnimation());

            yield return new WaitForSeconds(0.5f);
            gameObject.GetComponent<AudioSource>().PlayOneShot(correctAudio);
            pFeedbackCardObject.SetActive(true);
            pFeedbackCardObject.GetComponent<Animator>().enabled = true;
            yield return new WaitForSeconds(2.0f);
            
            pFeedbackCardObject.GetComponent<Animator>().enabled = false;
            pFeedbackCardObject.SetActive(false);
        }
        else
        {
            Debug.Log("Wrong");
            userAnswer.correct = 0;

            // On a wrong answer the fall runs alongside the card, which shows at once for 2 s.
            StartCoroutine(StartHookFallDownAnimation());

            gameObject.GetComponent<AudioSource>().PlayOneShot(wrongAudio);
            nFeedbackCardObject.SetActive(true);
            nFeedbackCardObject.GetComponent<Animator>().enabled = true;
            yield return new WaitForSeconds(2.0f);

            nFeedbackCardObject.GetComponent<Animator>().enabled = false;
            nFeedbackCardObject.SetActive(false);
        }

        // Progress cells are zero-based, so question 1 marks cell 0.
        progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQuestionIndex - 1, in_isCorrect);
        userAnswerArray.Add(userAnswer);
        
        // The score label is 1000 per correct answer; for example, 3 correct shows 3000.
        userScoreLabelObject.GetComponent<UILabel>().text = (userCorrectCount * 1000).ToString();
       
        yield return new WaitForSeconds(1.0f);

        // In accuracy mode a single wrong answer ends the round at once, and the correct count is
        // zeroed before scoring. In every other mode the round continues to the next question
        // whether the answer was right or wrong.
        if (!in_isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            userCorrectCount = 0;
            StartCoroutine(StartCalculateResult());
        }
        else
        {
            // Moves to the next question. SetUpQuestion ends the round once the index passes 5.
            currentQuestionIndex++;
            SetUpQuestion();
        }
    }

    /// <summary>
    /// Sends the planet ID and the saved difficulty, falling back to the text NULL when none is
    /// saved. ConvertedReturnGETJSON is registered to receive the JSON, and the request runs as a
    /// coroutine on this behaviour.
    /// </summary>
    public void GETQuestion()
    {
        ServerRequest SR = new ServerRequest();
        SR.Callback_GET += new ServerRequest.CallbackEventHandler(ConvertedReturnGETJSON);
        StartCoroutine(SR.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    // from GETQuestion()
    private void ConvertedReturnGETJSON(string jsonStr)
    {
        print("jsonStr : " + jsonStr);
        // Deserializes into the nested classes below. The difficulty is then stored through
        // GameSetting under this planet's ID.
        sQuestions = JsonConvert.DeserializeObject<JsonResponseP02SCSeries>(jsonStr);
        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();

        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

        // SC Online
        if (GameSetting.isOnline())
        {
            // Only the first top-score entry is shown, and only when the list is non-empty.
            // Otherwise the label keeps its existing text, which later goes to the result page as
            // the world score.
            if (sQuestions.data.planet_top_score.Count != 0)
            {
                worldScoreLabelObject.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
                resultPanel.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
            }
        }
        else // SC Offline
        {
            worldScoreLabelObject.GetComponent<UILabel>().text = "Offline";
        }

        // Questions are ready at this point, so the story and tutorial prompt can open.
        OnStoryPanelAfterGetQuestion();
    }

    /// <summary>
    /// Holds a question text and a difficulty, both set through the constructor.
    /// </summary>
    public class SpaceTaxiNoTimerQuestionClass
    {
        public SpaceTaxiNoTimerQuestionClass(string in_question, int in_difficulty)
        {
            question = in_question;
            difficulty = in_difficulty;
        }

        public string question { get; set; }
        public int difficulty { get; set; }
    }

    // full json for get question
    public class JsonResponseP02SCSeries
    {
        public JsonResponseP02SCSeries()
        {
        }

        /// <summary>
        /// Shape of the GET reply. Newtonsoft matches these property names, such as status and
        /// data, to the JSON keys.
        /// </summary>
        public string status { get; set; }
        public ResponseDataP02SCSeries data { get; set; }
    }
    
    public class ResponseDataP02SCSeries
    {
        public ResponseDataP02SCSeries()
        {
        }

        /// <summary>
        /// planet.id is the planet key for scoring and the POST, status.difficulty chooses
        /// thresholds and is sent back, coin_rewards goes to the result page, and the first
        /// planet_top_score entry is the world score.
        /// </summary>
        public ResponsePlanetP02SCSeries planet { get; set; }
        public ResponseStatusP02SCSeries status { get; set; }
        public ResponseCoinReward coin_rewards { get; set; }
        public List<ResponsePlanetTopScoreP02SCSeries> planet_top_score { get; set; }
        /// <summary>
        /// Read at indexes 1 to 5 by the question setup and the answer records.
        /// </summary>
        public List<ResponseQuestionsP02SCSeries> questions { get; set; }
    }

    // planet include badges
    public class ResponsePlanetP02SCSeries
    {
        public ResponsePlanetP02SCSeries()
        {
        }

        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int question_count { get; set; }
        public ResponseBadgesP02SCSeries badges { get; set; }
    }

    // under planet
    public class ResponseBadgesP02SCSeries
    {
        public ResponseBadgesP02SCSeries()
        {
        }

        public string speed { get; set; }
        public string accuracy { get; set; }
        public string score_mul_base { get; set; }
        public string score_mul_accuracy { get; set; }
        public string score_mul_speed { get; set; }
    }

    // under data
    public class ResponseStatusP02SCSeries
    {
        public ResponseStatusP02SCSeries()
        {
        }

        // 0 : not yet done, 1 : passed, 2 : finished (both passed and speed)
        public int star { get; set; }
        // difficulty: 1 ~ 5
        public int difficulty { get; set; }
        public int top_score { get; set; }
    }

    // under data
    public class ResponsePlanetTopScoreP02SCSeries
    {
        public ResponsePlanetTopScoreP02SCSeries()
        {
        }

        public string nickname1 { get; set; }
        public string nickname2 { get; set; }
        public string avatar { get; set; }
        /// <summary>
        /// Shown as the world score when it belongs to the first entry in the list.
        /// </summary>
        public int score { get; set; }
    }

    // under data
    public class ResponseQuestionsP02SCSeries
    {
        public ResponseQuestionsP02SCSeries()
        {
        }

        /// <summary>
        /// id is copied into each answer record. The six option strings are parsed as integers, and
        /// options 4 to 6 may be empty to reduce the option count.
        /// </summary>
        public int id { get; set; }
        public string question { get; set; }
        public string answer_option_1 { get; set; }
        public string answer_option_2 { get; set; }
        public string answer_option_3 { get; set; }
        public string answer_option_4 { get; set; }
        public string answer_option_5 { get; set; }
        public string answer_option_6 { get; set; }
        public int fixed_num { get; set; }
        public int difficulty { get; set; }
        public List<QuestionSubjectP02SCSeries> subject { get; set; }
    }

    // under questions
    public class QuestionSubjectP02SCSeries
    {
        public QuestionSubjectP02SCSeries()
        {
        }

        public string subject_code { get; set; }
        public string name { get; set; }
        public string description { get; set; }
    }

    // full json for post result
    public class JsonResultP02SCSeries
    {
        public JsonResultP02SCSeries()
        {
        }

        /// <summary>
        /// Body of the result POST. Every field is a string, and booleans become "True" or "False"
        /// through ToString.
        /// </summary>
        public string score { get; set; }
        public string status { get; set; }
        public string difficulty { get; set; }
        public JSONP02SCSeriesBadges badges { get; set; }
        public List<AnswerP02SCSeries> answers { get; set; }
    }

    // under JsonResultP02SCSeries (BADGES)
    public class JSONP02SCSeriesBadges
    {
        public JSONP02SCSeriesBadges()
        {
        }

        public string speed { get; set; }
        public string accuracy { get; set; }
        public string score_mul_base { get; set; }
        public string score_mul_accuracy { get; set; }
        public string score_mul_speed { get; set; }
    }

    // under results (ANSWERS)
    public class AnswerP02SCSeries
    {
        public AnswerP02SCSeries()
        {
        }

        /// <summary>
        /// question_id comes from the response entry, answer holds answerString, and correct is 1
        /// or 0.
        /// </summary>
        public int question_id { get; set; }
        public string answer { get; set; }
        public int correct { get; set; }
    }

    // point 11 : game end and check result
    private IEnumerator StartCalculateResult()
    {
        // Stops the countdown and the bonus drain, silences this object's audio source, and reads
        // the difficulty text again from the response.
        isGaming = false;
        gameObject.GetComponent<AudioSource>().Stop();
        diff = sQuestions.data.status.difficulty.ToString();
        yield return new WaitForSeconds(0.3f);

        Debug.Log("game end and calculating score");

        GameResult gr = new GameResult();

        // The questions-answered count is currentQuestionIndex - 1. A full round leaves the index
        // at 6, giving 5. A miss in accuracy mode on question 3 gives 2, with the correct count
        // already zeroed. The remaining timeBonus is passed along with 60.
        gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), diff, userCorrectCount, currentQuestionIndex - 1, timeBonus, 60);
        print("gr.userScore : " + gr.userScore);

        JsonResultP02SCSeries jr = new JsonResultP02SCSeries();

        JSONP02SCSeriesBadges badges = new JSONP02SCSeriesBadges();
        badges.accuracy = (gr.isAcquiredAccuracyBadge).ToString();
        badges.speed = (gr.isAcquiredSpeedBadge).ToString();

        jr.score = gr.userScore.ToString();
        jr.status = (gr.isPassed).ToString();
        jr.difficulty = (sQuestions.data.status.difficulty).ToString();
        jr.badges = badges;
        jr.answers = userAnswerArray;
        // Serializes the complete result, including every answer record collected this round.
        string serializedResult = JsonConvert.SerializeObject(jr);

        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += new ServerRequest.CallbackEventHandler(sr_PostCallBack);
        // The result panel opens right away without waiting for the POST reply, whose callback
        // only prints it.
        StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), serializedResult));
        resultPanel.SetActive(true);

        gamePanel.SetActive(false);
        generalUIPanel.SetActive(false);

        // The world score passed here is whatever the label shows: the top score, "Offline", or
        // the label's existing text.
        resultPanel.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(), gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, rankNameArr, worldScoreLabelObject.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
    }


    private void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }

    /// <summary>
    /// Runs once the questions have arrived. It hides the loading panel, shows the localized story
    /// text for the variant and opens the tutorial prompt, where Yes leads to interactive practice
    /// and No leads to the first question.
    /// </summary>
    public void OnStoryPanelAfterGetQuestion()
    {
        loadingPanel.SetActive(false);
        gamePanel.SetActive(true);

        if (is_NT999_107)
        {
            storyLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(storyTextArray107);
        }
        else if (is_WT999_108)
        {
            storyLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(storyTextArray108);
        }
        else if (is_WT9999_130)
        {
            storyLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(storyTextArray130);
        }
        else if (is_NT9999_156)
        {
            storyLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(storyTextArray156);
        }

        tutorialConfirmationPanel.SetActive(true);
    }
}
