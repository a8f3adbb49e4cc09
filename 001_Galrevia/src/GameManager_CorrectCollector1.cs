/*
 * Runs one true-or-false minigame round in a Unity scene. It chooses the title, layout and speed
 * mode from planetID, fetches the questions, then runs an optional tutorial question and up to
 * five scored questions before posting the result. Control goes from Start through GETQuestion to
 * ConvertedReturnGETJSON, which shows the tutorial prompt; Panel_ToTutorial or Panel_ToGame then
 * starts a loop in which Answer_True or Answer_False launches a submit coroutine that shows
 * feedback and calls the matching setup method. Fields carry the shared state: int_QuestionInt
 * indexes sQuestions, isSubmitting locks the buttons from a press until Anim_ButtonOpen releases
 * it, and float_Timer is rewound by both submit and setup while a single Game_SpeedModeTimer
 * coroutine counts it. Many methods branch on which objects are active, so the SetActive choices
 * made in Start decide the game variant for the rest of the round, and postResult ends it by
 * posting answers and filling the results panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.UI;
using System;

/// <summary>
/// Every sound plays through GetComponent&lt;AudioSource&gt;().PlayOneShot, so this component must
/// share its GameObject with an AudioSource.
/// </summary>
public class GameManager_CorrectCollector1 : MonoBehaviour
{
    #region public vars
    /// <summary>
    /// Compared against fixed ids in Start, the setup methods and Anim_AmberPop to choose title,
    /// layout, speed mode and tutorial statement; it is also sent with the question request and
    /// used as the local-data key.
    /// </summary>
    public string planetID;
    public string gameTitle;
    /// <summary>
    /// Passed unchanged to ResultPageScript.setScore together with the numeric rank that
    /// GameUtilZap computes.
    /// </summary>
    public string[] rankNameArr = { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };

    /// <summary>
    /// Only ACCURACY is tested here: in that mode the first wrong answer in Game_QuestionSubmit
    /// ends the round.
    /// </summary>
    public GameSetting.GameTypeID gameTypeID;
    /// <summary>
    /// Null until ConvertedReturnGETJSON runs; both setup methods, the clock animations and
    /// postResult index its questions by int_QuestionInt, so none of them may run before the GET
    /// callback.
    /// </summary>
    private JsonResponse_CorrectCollector sQuestions;

    private string question;                            // Stores question that is at playerSelectedQuestionNum
    private string answer;                              // Stores answer that is at playerSelectedQuestionNum
    /// <summary>
    /// Besides the two button values, the speed timer writes "Wrong" here on timeout, and whatever
    /// this holds is what gets recorded in userAnswerArr.
    /// </summary>
    private string string_Answer;                       // Stores player's answer
    private string string_TutorialAnswer;               // Stores the correct answer for tutorial
    /// <summary>
    /// Routes Answer_True and Answer_False to the tutorial submit and pauses both the timeBonus
    /// countdown in Update and the speed timer; Tutorial_NextStep clears it once the step list is
    /// used up.
    /// </summary>
    public bool bool_TutorialBool;                      // Stores whether to use Tutorial mode or Game mode
    private bool bool_QuestionCorrect;                  // Stores if the question is answered correctly or not
    /// <summary>
    /// Set by each answer path and by the timeout; cleared in Anim_ButtonOpen, half a second after
    /// the next question's buttons start rising.
    /// </summary>
    private bool isSubmitting;                  // Stores whether an answer is currently being submitted

    /// <summary>
    /// Runs from 0 to 5; Game_QuestionSetup posts the result once it passes 4.
    /// </summary>
    public int int_QuestionInt;                         // Stores the index of the current question
    /// <summary>
    /// Start does not reset it; Tutorial_NextStep uses it as an index into list_TutorialSteps and
    /// sets it back to 0 when the tutorial ends.
    /// </summary>
    public int int_TutorialInt;                         // Stores counter for number of tutorial steps

    [Header("Panels")]
    public GameObject panel_Loading;
    public GameObject panel_TutorialConfirm;
    public GameObject panel_StoryCard;
    public GameObject panel_GUI;
    public GameObject panel_Game;
    public GameObject panel_Pause;
    public GameObject panel_Results;

    [Header("Labels")]
    public GameObject label_UserScore;
    public GameObject label_HighScore;
    public GameObject object_ProgressBar;
    public GameObject label_Question;

    [Header("Objects")]
    public GameObject object_CardCorrect;               // Stores the Zap Card that shows Correct
    public GameObject object_CardWrong;                 // Stores the Zap Card that shows Wrong
    public GameObject object_Clock;                      // Stores the Clock object
    public GameObject object_ClockDigital;               // Stores the Digital Clock object
    public GameObject object_MagnifyingGlass;              // Stores the Magnifying Glass object
    public GameObject object_Scanner;              // Stores the Scanner object
    public GameObject object_Amber;                     // Stores the first object used in Correct Collector minigame
    public GameObject object_AmberOutline;                     // Stores the outline shown behind the Amber object
    public GameObject object_ButtonTrue;                 // Stores the True button
    public GameObject object_ButtonFalse;                // Stores the False button

    public GameObject object_SpeedModeTimer;            // Stores the object of the timer for Speed Mode

    /// <summary>
    /// Start activates index 0 for planet 111, index 1 for 147 and 148, the second-to-last entry
    /// for 167 and the last entry for any other id.
    /// </summary>
    public List<GameObject> list_ImagePackages = new List<GameObject>();
    /// <summary>
    /// Index 1 with a fixed tint is used for planet 148, index 0 with its default colour for 167.
    /// </summary>
    public List<Sprite> list_TimerSprite = new List<Sprite>();
    public List<Sprite> list_AmberSprite = new List<Sprite>();
    /// <summary>
    /// Indexed by question_object_1 minus one in the shape game; Anim_AmberOutlineAppear always
    /// reads entry 5 and reads entry 8 whenever the sprite matches none of entries 1, 2, 3 or 7, so
    /// it then needs at least nine entries.
    /// </summary>
    public List<Sprite> list_AmberQuestionSprite = new List<Sprite>();
    /// <summary>
    /// The digital-clock setup tries entries 0, 1 and 2 in that order and keeps the first non-null
    /// one.
    /// </summary>
    public List<Sprite> list_ClockDigitalPlateSprite = new List<Sprite>();
    /// <summary>
    /// The hour and minute hand lists are indexed with the same random pick as this plate list, so
    /// each must be at least as long as it.
    /// </summary>
    public List<Sprite> list_ClockPlateSprite = new List<Sprite>();
    public List<Sprite> list_ClockHourSprite = new List<Sprite>();
    public List<Sprite> list_ClockMinSprite = new List<Sprite>();

    public List<GameObject> list_TutorialSteps = new List<GameObject>();          // Stores the list of tutorial steps to clear the question
    public AudioClip audio_ButtonPressed;
    public AudioClip audio_Correct;
    public AudioClip audio_Wrong;

    /// <summary>
    /// Seconds counted toward float_TimerDuration in the current speed question; zeroed when the
    /// timer coroutine starts and again by submit and setup between questions.
    /// </summary>
    public float float_Timer;
    /// <summary>
    /// Seconds allowed per question; the timer bar turns yellow at half of it and red, with a
    /// shaking label, at three quarters.
    /// </summary>
    public float float_TimerDuration;
    /// <summary>
    /// Switched on by the timer loop while it counts and switched off by Game_QuestionSubmit and
    /// postResult.
    /// </summary>
    public GameObject timerAudioSourceObject;
    #endregion

    #region private vars
    /// <summary>
    /// Counts correct scored answers; the score label shows it followed by "000", and an
    /// accuracy-mode miss zeroes it before postResult.
    /// </summary>
    private int userCorrectCount;
    /// <summary>
    /// One entry per scored answer in question order, serialized into the POST body by postResult.
    /// </summary>
    private List<Answer_CorrectCollector> userAnswerArr = new List<Answer_CorrectCollector>();
    /// <summary>
    /// Read from GameSetting in Start, then replaced by the difficulty in the server reply.
    /// </summary>
    private string playerCurrentDifficulty;
    private float multiplier;
    /// <summary>
    /// A 240-second budget that Update counts down during live play and that postResult hands to
    /// GameUtilZap; nothing here clamps it, so it can drop below zero.
    /// </summary>
    private float timeBonus = 240f;
    private bool isAcquiredSpeedBadge;
    private bool isAcquiredAccuracyBadge;
    private bool isPassed;
    private int rank;
    private int userAccuracy;
    private int userScore;
    #endregion

    // Use this for initialization
    void Start()
    {
        // With the loading panel up, Update's countdown is stopped and Answer_True and
        // Answer_False do nothing until the question data has arrived.
        panel_Loading.SetActive(true);
        // Starts from the cached difficulty for this planet; ConvertedReturnGETJSON overwrites it
        // with the server's value.
        playerCurrentDifficulty = GameSetting.GetPlanetDiff(planetID);

        timerAudioSourceObject.SetActive(false);

        int_QuestionInt = 0;

        bool_TutorialBool = false;                  // Ensure tutorial is off
        panel_TutorialConfirm.SetActive(false);     // Ensure tutorial panel is off

        object_SpeedModeTimer.SetActive(false);

        object_Amber.SetActive(false);
        object_AmberOutline.SetActive(false);
        object_CardCorrect.SetActive(false);            // Ensure Zap Card object is off
        object_CardWrong.SetActive(false);              // Ensure Zap Card object is off
        object_Clock.SetActive(false);
        object_ClockDigital.SetActive(false);
        object_Scanner.SetActive(false);
        object_MagnifyingGlass.SetActive(false);
        // Child 0 of the question label starts hidden; only the clock planets switch it on below.
        label_Question.transform.GetChild(0).gameObject.SetActive(false);

        // A planet id not listed here keeps whatever title was set in the inspector.
        if (planetID == "111")
        {
            gameTitle = "Shape Collector";
        }
        else if (planetID == "147")
        {
            gameTitle = "Time Corrector";
        }
        else if (planetID == "148")
        {
            gameTitle = "Quick Time Corrector";
        }
        else if (planetID == "166")
        {
            gameTitle = "Amber Collect X";
        }
        else if (planetID == "167")
        {
            gameTitle = "Quick Collect X";
        }
        else if (planetID == "189")
        {
            gameTitle = "X Collector";
        }

        // Speed mode belongs to planets 148 and 167 only; whether object_SpeedModeTimer is active
        // later decides if Panel_ToTutorial and Panel_ToGame start Game_SpeedModeTimer.
        if (planetID == "148" || planetID == "167")
        {
            object_SpeedModeTimer.SetActive(true);

            if (planetID == "148")
            {
                object_SpeedModeTimer.GetComponent<UI2DSprite>().sprite2D = list_TimerSprite[1];
                object_SpeedModeTimer.GetComponent<UI2DSprite>().color = new Color32(184, 196, 240, 255);
            }
            else
            {
                object_SpeedModeTimer.GetComponent<UI2DSprite>().sprite2D = list_TimerSprite[0];
            }
        }
        else
        {
            object_SpeedModeTimer.SetActive(false);
        }

        // These activations pick the game variant for the whole round: the setup methods test
        // object_Amber, object_Scanner and object_MagnifyingGlass to choose the shape, clock or
        // math behaviour.
        if (planetID == "111")
        {
            object_Scanner.SetActive(true);
            list_ImagePackages[0].SetActive(true);
            object_Amber.SetActive(true);
            // Keeps the label's x at child 0's local x and moves it to y = -275; the clock planets
            // use -400 instead.
            label_Question.transform.localPosition = new Vector2(label_Question.transform.GetChild(0).transform.localPosition.x, -275);
        }
        else if (planetID == "147" || planetID == "148")
        {
            list_ImagePackages[1].SetActive(true);

            object_Amber.SetActive(false);
            label_Question.transform.GetChild(0).gameObject.SetActive(true);

            label_Question.transform.localPosition = new Vector2(label_Question.transform.GetChild(0).transform.localPosition.x, -400);
        }
        else
        {
            // Every id that is neither 111, 147 nor 148, including 166, 167 and 189, gets the math
            // layout with the magnifying glass.
            object_MagnifyingGlass.SetActive(true);
            if (planetID == "167")
                list_ImagePackages[list_ImagePackages.Count - 2].SetActive(true);
            else
                list_ImagePackages[list_ImagePackages.Count - 1].SetActive(true);
            object_Amber.SetActive(true);
        }

        // Both are cleared so nothing from the scene shows before the first question is set up.
        label_Question.GetComponent<UILabel>().text = null;
        object_Amber.GetComponent<UI2DSprite>().sprite2D = null;

        // Everything after this waits for the reply, which arrives in ConvertedReturnGETJSON.
        GETQuestion();
    }

    void Update()
    {
        // Counts down only while no loading panel, tutorial prompt, results panel or feedback card
        // is showing and the tutorial is off, so the feedback time between questions does not
        // reduce the bonus.
        if (!panel_Loading.activeSelf && !panel_TutorialConfirm.activeSelf && !bool_TutorialBool && !panel_Results.activeSelf && !object_CardCorrect.activeSelf && !object_CardWrong.activeSelf)
        {
            timeBonus -= Time.deltaTime;
        }
    }

    public void Answer_True()
    {
        // Ignored while loading, once results are showing, or while a submission is running; the
        // first accepted press sets isSubmitting, so repeated taps during the feedback do nothing.
        if (!panel_Loading.activeSelf && !panel_Results.activeSelf && !isSubmitting)
        {
            isSubmitting = true;
            GetComponent<AudioSource>().PlayOneShot(audio_ButtonPressed);

            // Compared with == against the question's answer, which is case-sensitive, so the
            // answer text must match "TRUE" exactly to count as correct.
            string_Answer = "TRUE";

            if (bool_TutorialBool)
            {
                StartCoroutine(Tutorial_QuestionSubmit());
            }
            else
            {
                StartCoroutine(Game_QuestionSubmit());
            }
        }
    }

    /// <summary>
    /// Same guard and routing as Answer_True, with "FALSE" as the answer.
    /// </summary>
    public void Answer_False()
    {
        if (!panel_Loading.activeSelf && !panel_Results.activeSelf && !isSubmitting)
        {
            isSubmitting = true;
            GetComponent<AudioSource>().PlayOneShot(audio_ButtonPressed);

            string_Answer = "FALSE";

            if (bool_TutorialBool)
            {
                StartCoroutine(Tutorial_QuestionSubmit());
            }
            else
            {
                StartCoroutine(Game_QuestionSubmit());
            }
        }
    }

    /// <summary>
    /// Counts float_Timer up to float_TimerDuration one frame at a time and pauses while a feedback
    /// card, the results panel or tutorial mode is showing. It keeps running across questions
    /// because submit and setup zero float_Timer rather than restart it; only a timeout ends the
    /// loop, records "Wrong" and starts a submit, which in turn starts a fresh copy of this
    /// coroutine.
    /// </summary>
    IEnumerator Game_SpeedModeTimer()
    {
        Debug.Log("Timer Start");
        // Saved so the position can be put back after the shaking red phase when time runs out.
        Vector2 startPos = object_SpeedModeTimer.transform.position;

        float_Timer = 0;
        object_SpeedModeTimer.transform.GetChild(0).GetComponent<TweenPosition>().enabled = false;
        object_SpeedModeTimer.transform.GetChild(0).GetComponent<UILabel>().color = Color.black;
        object_SpeedModeTimer.transform.GetChild(1).GetComponent<UI2DSprite>().color = Color.green;

        while (float_Timer < float_TimerDuration)
        {
            // Waiting zero seconds resumes on a later frame, so each pass adds that frame's
            // Time.deltaTime.
            yield return new WaitForSeconds(0);

            if (!object_CardCorrect.activeSelf && !object_CardWrong.activeSelf && !bool_TutorialBool && !panel_Results.activeSelf)
            {
                float_Timer += Time.deltaTime;

                // Shows the remaining time rounded to whole seconds: with a duration of 10 and 3.4
                // s elapsed, 6.6 is displayed as "7"; the fill falls from 1 to 0 over the same
                // span.
                object_SpeedModeTimer.transform.GetChild(0).GetComponent<UILabel>().text = (float_TimerDuration - float_Timer).ToString("F0");
                object_SpeedModeTimer.transform.GetChild(1).GetComponent<UI2DSprite>().fillAmount = 1 - float_Timer / float_TimerDuration;

                if (!timerAudioSourceObject.activeSelf)
                {
                    timerAudioSourceObject.SetActive(true);
                }

                // The red check comes first so it wins past three quarters: with a duration of 10
                // the bar turns yellow from 5 s and red from 7.5 s.
                if (float_Timer >= float_TimerDuration * 0.75f)
                {
                    object_SpeedModeTimer.transform.GetChild(0).GetComponent<UILabel>().color = Color.red;
                    object_SpeedModeTimer.transform.GetChild(0).GetComponent<TweenPosition>().enabled = true;
                    object_SpeedModeTimer.transform.GetChild(1).GetComponent<UI2DSprite>().color = Color.red;
                }
                else if (float_Timer >= float_TimerDuration * 0.5f)
                {
                    object_SpeedModeTimer.transform.GetChild(1).GetComponent<UI2DSprite>().color = Color.yellow;
                }
            }
        }

        Debug.Log("Time's Up");
        // Differs from both button values, so when the question's answer is "TRUE" or "FALSE" the
        // timeout is scored as a miss.
        string_Answer = "Wrong";
        // Blocks any button press that arrives while this timeout submit runs.
        isSubmitting = true;
        object_SpeedModeTimer.transform.position = startPos;
        StartCoroutine(Game_QuestionSubmit());
    }

    #region Screen Switching
    /// <summary>
    /// Setup runs before NextStep so the tutorial question is on screen when the first step
    /// appears; a timer started here does not count until tutorial mode is cleared.
    /// </summary>
    public void Panel_ToTutorial()
    {
        panel_TutorialConfirm.SetActive(false);
        bool_TutorialBool = true;
        Tutorial_QuestionSetup();
        Tutorial_NextStep();

        if (object_SpeedModeTimer.activeSelf && !panel_Results.activeSelf)
        {
            StartCoroutine(Game_SpeedModeTimer());
        }
    }

    /// <summary>
    /// Skips the tutorial and starts scoring at int_QuestionInt, which Start set to 0.
    /// </summary>
    public void Panel_ToGame()
    {
        panel_Loading.SetActive(false);                 // Turn off loading panel
        panel_TutorialConfirm.SetActive(false);         // Ensure TutorialConfirm Panel is off
        bool_TutorialBool = false;                      // Tutorial mode is off
        Game_QuestionSetup();

        if (object_SpeedModeTimer.activeSelf && !panel_Results.activeSelf)
        {
            StartCoroutine(Game_SpeedModeTimer());
        }
    }
    #endregion

    #region Animations
    /// <summary>
    /// Turns the hour hand to -30 degrees, one hour mark of 360/12, and the minute hand to 0, which
    /// shows one o'clock and makes the fixed tutorial statement true.
    /// </summary>
    void Anim_TutorialClockRotate()
    {
        float duration = 0.25f;

        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().from = Vector2.zero;
        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().to = new Vector3(0, 0, -30);
        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().duration = duration;
        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().ResetToBeginning();
        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().enabled = true;
        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().PlayForward();

        object_Clock.transform.GetChild(1).GetComponent<TweenRotation>().from = Vector2.zero;
        object_Clock.transform.GetChild(1).GetComponent<TweenRotation>().to = new Vector3(0, 0, 0);
        object_Clock.transform.GetChild(1).GetComponent<TweenRotation>().duration = duration;
        object_Clock.transform.GetChild(1).GetComponent<TweenRotation>().ResetToBeginning();
        object_Clock.transform.GetChild(1).GetComponent<TweenRotation>().enabled = true;
        object_Clock.transform.GetChild(1).GetComponent<TweenRotation>().PlayForward();
    }

    /// <summary>
    /// Shows five random readings 0.1 s apart and then settles on "01 : 00" to match the tutorial
    /// statement.
    /// </summary>
    IEnumerator Anim_TutorialClockFlash()
    {
        Debug.Log("Clock flashing");
        int int_Flash = 5;
        while (int_Flash > 0)
        {
            yield return new WaitForSeconds(0.1f);

            // Random.Range with int bounds excludes the upper bound, so hours fall in 0–24 and
            // minutes in 0–59.
            int text1 = UnityEngine.Random.Range(0, 25);
            int text2 = UnityEngine.Random.Range(0, 60);

            if (text1 < 10)
                object_ClockDigital.transform.GetChild(0).GetComponent<UILabel>().text = "0" + text1.ToString() + " : ";
            else
                object_ClockDigital.transform.GetChild(0).GetComponent<UILabel>().text = text1.ToString() + " : ";

            if (text2 < 10)
                object_ClockDigital.transform.GetChild(0).GetComponent<UILabel>().text = object_ClockDigital.transform.GetChild(0).GetComponent<UILabel>().text + text2.ToString() + "0";
            else
                object_ClockDigital.transform.GetChild(0).GetComponent<UILabel>().text = object_ClockDigital.transform.GetChild(0).GetComponent<UILabel>().text + text2.ToString();

            int_Flash = int_Flash - 1;
        }

        object_ClockDigital.transform.GetChild(0).GetComponent<UILabel>().text = "01 : 00";
    }
    #endregion


    #region Tutorial Mode
    /// <summary>
    /// Resets buttons and present Question based on number of questions left
    /// </summary>
    void Tutorial_QuestionSetup()
    {
        // Every tutorial answer set below is "TRUE"; the only server data used is the current
        // question's clock type.
        Debug.Log("Setting Up Tutorial Question");

        // Same limit as the > 4 check in Game_QuestionSetup.
        if (int_QuestionInt >= 5)
        {
            postResult();
        }
        else
        {
            #region randomize content 
            if (object_Amber.activeSelf)//Shapes and Math Both Games
            {
                if (object_Scanner.activeSelf)// for Shape Game
                {

                    Debug.Log("Tutorial Amber Question Set Up");
                    object_Amber.GetComponent<UI2DSprite>().sprite2D = list_AmberQuestionSprite[0];
                    label_Question.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("This is a Circle");
                    string_TutorialAnswer = "TRUE";

                }
                else// Math Game
                {
                    Debug.Log("Tutorial Amber Sprite Randomized");
                    object_Amber.GetComponent<UI2DSprite>().sprite2D = list_AmberSprite[UnityEngine.Random.Range(0, list_AmberSprite.Count)];

                    // For a math planet other than these three, the label and
                    // string_TutorialAnswer keep their previous values.
                    if (planetID == "166" || planetID == "167")
                    {
                        label_Question.GetComponent<UILabel>().text = "1x0=0";
                        string_TutorialAnswer = "TRUE";
                    }
                    else if (planetID == "189")
                    {
                        label_Question.GetComponent<UILabel>().text = "a+a=2a";
                        string_TutorialAnswer = "TRUE";

                    }
                }
                // The outline copies the sprite assigned just above, so it must run after that
                // assignment.
                Anim_AmberOutlineAppear();
                Anim_AmberPop();
            }

            if (object_MagnifyingGlass.activeSelf)
            {
                Anim_GlassEnterRotate();
            }
            else if (planetID == "147" || planetID == "148")
            {
                int clockPick = UnityEngine.Random.Range(0, list_ClockPlateSprite.Count);

                Debug.Log("Tutorial Hour");
                Debug.Log("Tutorial Minute");

                // Even in the tutorial the analog or digital choice comes from the current
                // question's question_type, "A" or "D"; any other value only logs and leaves both
                // clocks as they were.
                if (sQuestions.data.questions[int_QuestionInt].question_type == "A")
                {
                    object_Clock.SetActive(true);
                    object_ClockDigital.SetActive(false);
                }
                else if (sQuestions.data.questions[int_QuestionInt].question_type == "D")
                {
                    object_Clock.SetActive(false);
                    object_ClockDigital.SetActive(true);
                }
                else
                {
                    Debug.Log("Clock type not found.");
                }

                if (object_Clock.activeSelf)
                {
                    object_Clock.GetComponent<UI2DSprite>().sprite2D = list_ClockPlateSprite[clockPick];
                    object_Clock.transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D = list_ClockHourSprite[clockPick];
                    object_Clock.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = list_ClockMinSprite[clockPick];
                    Anim_TutorialClockRotate();

                    label_Question.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("It is one in the morning");
                    string_TutorialAnswer = "TRUE";
                }
                else if (object_ClockDigital.activeSelf)
                {
                    Sprite sprite;
                    // This random plate is replaced right below: the first non-null entry among 0,
                    // 1 and 2 is what ends up shown, and which one it is decides the label colour
                    // or the offsets.
                    object_ClockDigital.GetComponent<UI2DSprite>().sprite2D = list_ClockDigitalPlateSprite[UnityEngine.Random.Range(0, list_ClockDigitalPlateSprite.Count)];
                    StartCoroutine(Anim_TutorialClockFlash());

                    label_Question.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("It is one in the morning");
                    string_TutorialAnswer = "TRUE";

                    // adjust digital clock text offset
                    sprite = list_ClockDigitalPlateSprite[0];
                    object_ClockDigital.GetComponent<UI2DSprite>().sprite2D = sprite;
                    // A Unity object converts to false when null or destroyed, which is what sends
                    // the code on to the next entry.
                    if (sprite)
                    {
                        object_ClockDigital.transform.GetChild(0).GetComponent<UILabel>().color = Color.black;
                    }
                    else
                    {
                        sprite = list_ClockDigitalPlateSprite[1];
                        object_ClockDigital.GetComponent<UI2DSprite>().sprite2D = sprite;
                        if (sprite)
                        {
                            object_ClockDigital.transform.localPosition = new Vector2(0, 125);
                            object_ClockDigital.transform.GetChild(0).localPosition = new Vector2(0, -30);
                        }
                        else
                        {
                            sprite = list_ClockDigitalPlateSprite[2];
                            object_ClockDigital.GetComponent<UI2DSprite>().sprite2D = sprite;
                            if (sprite)
                            {
                                object_ClockDigital.transform.localPosition = new Vector2(0, 125);
                                object_ClockDigital.transform.GetChild(0).localPosition = new Vector2(0, -7);
                            }
                        }
                    }
                }
            }

            #endregion
        }
        // Runs even after postResult, which releases isSubmitting; answers stay blocked then
        // because the results panel is active.
        StartCoroutine(Anim_ButtonOpen());
        // Reverses the alpha tween that the submit coroutines play forward to hide the question.
        label_Question.GetComponent<TweenAlpha>().PlayReverse();
    }

    /// <summary>
    /// Takes in answer, compares it with the question's answer, and redirects to the next question
    /// </summary>
    /// <returns></returns>
    IEnumerator Tutorial_QuestionSubmit()
    {
        // Scores against the fixed string_TutorialAnswer, not against the server answer, and
        // records nothing in userAnswerArr.
        bool_QuestionCorrect = false;

        if (string_Answer == string_TutorialAnswer)
        {
            bool_QuestionCorrect = true;
            object_CardCorrect.GetComponent<Animator>().enabled = true;
            object_CardCorrect.SetActive(true);
            // Counter trace with two tutorial steps, starting from 0: entering showed step 0 and
            // left the counter at 1. A correct answer raises it to 2, NextStep finds no step 2,
            // clears tutorial mode and zeroes it. A wrong answer instead shows step 1, leaves 2,
            // and the decrement below brings it back to 1, so every retry shows step 1 again.
            int_TutorialInt++;
            Tutorial_NextStep();

            if (string_Answer == "TRUE")
            {
                // Child 3 marks the button that holds the right answer and child 4 the other
                // button; both markers stay on for one second.
                object_ButtonTrue.transform.GetChild(3).gameObject.SetActive(true);
                object_ButtonFalse.transform.GetChild(4).gameObject.SetActive(true);
            }
            else
            {
                object_ButtonFalse.transform.GetChild(3).gameObject.SetActive(true);
                object_ButtonTrue.transform.GetChild(4).gameObject.SetActive(true);
            }

            GetComponent<AudioSource>().PlayOneShot(audio_Correct);

            StartCoroutine(Anim_AmberPopShrink());
        }
        else
        {
            bool_QuestionCorrect = false;
            object_CardWrong.GetComponent<Animator>().enabled = true;
            object_CardWrong.SetActive(true);
            Tutorial_NextStep();
            int_TutorialInt--;

            if (string_Answer == "TRUE")
            {
                object_ButtonFalse.transform.GetChild(3).gameObject.SetActive(true);
                object_ButtonTrue.transform.GetChild(4).gameObject.SetActive(true);
            }
            else
            {
                object_ButtonTrue.transform.GetChild(3).gameObject.SetActive(true);
                object_ButtonFalse.transform.GetChild(4).gameObject.SetActive(true);
            }

            GetComponent<AudioSource>().PlayOneShot(audio_Wrong);

            StartCoroutine(Anim_AmberSpinFadeShrink());
        }

        // Timeline from the press: markers for 1 s, then button close (which waits a further
        // second), outline fade, glass exit and question fade; after a second wait the cards are
        // hidden and their animators disabled.
        yield return new WaitForSeconds(1);
        object_ButtonTrue.transform.GetChild(3).gameObject.SetActive(false);
        object_ButtonTrue.transform.GetChild(4).gameObject.SetActive(false);
        object_ButtonFalse.transform.GetChild(3).gameObject.SetActive(false);
        object_ButtonFalse.transform.GetChild(4).gameObject.SetActive(false);

        StartCoroutine(Anim_ButtonClose());

        Anim_AmberOutlineFade();
        Anim_GlassExitRotate();
        label_Question.GetComponent<TweenAlpha>().PlayForward();
        yield return new WaitForSeconds(1);
        StartCoroutine(Anim_StarSpin());
        object_CardCorrect.SetActive(false);
        object_CardWrong.SetActive(false);
        object_CardCorrect.GetComponent<Animator>().enabled = false;
        object_CardWrong.GetComponent<Animator>().enabled = false;

        // A correct answer moves straight into the scored questions at the unchanged
        // int_QuestionInt, a wrong one repeats the tutorial question. If more steps remain,
        // tutorial mode is still on and Answer_True and Answer_False keep routing here.
        if (bool_QuestionCorrect)
        {
            Game_QuestionSetup();
        }
        else
        {
            Tutorial_QuestionSetup();
        }
    }

    /// <summary>
    /// Present next tutorial steps to show player how to clear the question
    /// </summary>
    public void Tutorial_NextStep()
    {
        // Hides every step and shows the one at int_TutorialInt; running past the end of the list
        // turns tutorial mode off, which also lets Update and the speed timer start counting.
        Debug.Log("Tutorial Step " + int_TutorialInt);

        foreach (GameObject gm in list_TutorialSteps)
        {
            gm.SetActive(false);
        }

        if (int_TutorialInt < list_TutorialSteps.Count)
        {
            list_TutorialSteps[int_TutorialInt].SetActive(true);
        }
        else {
            bool_TutorialBool = false;
        }
                
        if (bool_TutorialBool)
        {
            int_TutorialInt++;
        }
        else {
            int_TutorialInt = 0;
        }
    }
    #endregion

    #region Amber Animations
    /// <summary>
    /// After a one-second delay, grows the sprite by 1 on each axis over 0.1 s, for example from
    /// 1.5 to 2.5, then shrinks it to zero over 0.1 s; the next Anim_AmberPop starts from zero
    /// again.
    /// </summary>
    IEnumerator Anim_AmberPopShrink()
    {
        float wait = 0.1f;

        //Wait before animation starts
        yield return new WaitForSeconds(1);

        //Amber Sprite Pop
        object_Amber.GetComponent<TweenScale>().from = new Vector2(object_Amber.transform.localScale.x, object_Amber.transform.localScale.y);
        object_Amber.GetComponent<TweenScale>().to = new Vector2(object_Amber.transform.localScale.x + 1, object_Amber.transform.localScale.y + 1);

        object_Amber.GetComponent<TweenScale>().duration = wait;
        object_Amber.GetComponent<TweenScale>().ResetToBeginning();
        object_Amber.GetComponent<TweenScale>().enabled = true;
        object_Amber.GetComponent<TweenScale>().PlayForward();

        yield return new WaitForSeconds(wait);

        //Amber Sprite Shrink
        object_Amber.GetComponent<TweenScale>().from = new Vector2(object_Amber.transform.localScale.x, object_Amber.transform.localScale.y);
        object_Amber.GetComponent<TweenScale>().to = Vector2.zero;

        object_Amber.GetComponent<TweenScale>().duration = wait;
        object_Amber.GetComponent<TweenScale>().ResetToBeginning();
        object_Amber.GetComponent<TweenScale>().enabled = true;
        object_Amber.GetComponent<TweenScale>().PlayForward();
    }

    /// <summary>
    /// Grows the sprite from zero to 1 for the shape game and to 1.5 for every other planet in 0.2
    /// s.
    /// </summary>
    void Anim_AmberPop()
    {
        float duration = 0.2f;
        object_Amber.GetComponent<TweenScale>().from = Vector2.zero;
        if (planetID == "111")
        {
            object_Amber.GetComponent<TweenScale>().to = Vector3.one;
        }
        else
        {
            object_Amber.GetComponent<TweenScale>().to = new Vector2(1.5f, 1.5f);
        }

        object_Amber.GetComponent<TweenScale>().duration = duration;
        object_Amber.GetComponent<TweenScale>().ResetToBeginning();
        object_Amber.GetComponent<TweenScale>().enabled = true;
        object_Amber.GetComponent<TweenScale>().PlayForward();
    }

    /// <summary>
    /// Wrong-answer version: after 1 s it spins once in 0.1 s while fading and shrinking to zero
    /// over 0.9 s, then resets rotation and alpha so the next sprite does not appear tilted or
    /// faded.
    /// </summary>
    IEnumerator Anim_AmberSpinFadeShrink()
    {
        float wait = 0.9f;

        //Wait before animation starts
        yield return new WaitForSeconds(1);

        //Amber Sprite Spin
        object_Amber.GetComponent<TweenRotation>().from = Vector2.zero;
        object_Amber.GetComponent<TweenRotation>().to = new Vector3(0, 0, 360);

        object_Amber.GetComponent<TweenRotation>().duration = 0.1f;
        object_Amber.GetComponent<TweenRotation>().ResetToBeginning();
        object_Amber.GetComponent<TweenRotation>().enabled = true;
        object_Amber.GetComponent<TweenRotation>().PlayForward();

        //Amber Sprite Fade
        object_Amber.GetComponent<TweenAlpha>().from = 1;
        object_Amber.GetComponent<TweenAlpha>().to = 0;

        object_Amber.GetComponent<TweenAlpha>().duration = wait;
        object_Amber.GetComponent<TweenAlpha>().ResetToBeginning();
        object_Amber.GetComponent<TweenAlpha>().enabled = true;
        object_Amber.GetComponent<TweenAlpha>().PlayForward();

        //Amber Sprite Shrink
        object_Amber.GetComponent<TweenScale>().from = new Vector2(object_Amber.transform.localScale.x, object_Amber.transform.localScale.y);
        object_Amber.GetComponent<TweenScale>().to = Vector2.zero;

        object_Amber.GetComponent<TweenScale>().duration = wait;
        object_Amber.GetComponent<TweenScale>().ResetToBeginning();
        object_Amber.GetComponent<TweenScale>().enabled = true;
        object_Amber.GetComponent<TweenScale>().PlayForward();

        yield return new WaitForSeconds(wait);

        //Reset spin and alpha
        object_Amber.GetComponent<TweenRotation>().enabled = false;
        object_Amber.transform.localRotation = Quaternion.identity;
        object_Amber.GetComponent<UI2DSprite>().alpha = 1;
    }

    /// <summary>
    /// Copies the current amber sprite to the outline and sets its scale and position by comparing
    /// it with fixed entries of list_AmberQuestionSprite; a sprite that matches none of them gets
    /// the default offset of (0, 75).
    /// </summary>
    void Anim_AmberOutlineAppear()
    {
        float duration = 0.5f;

        object_AmberOutline.GetComponent<UI2DSprite>().sprite2D = object_Amber.GetComponent<UI2DSprite>().sprite2D;

        if (object_AmberOutline.GetComponent<UI2DSprite>().sprite2D == list_AmberQuestionSprite[5])
        {
            object_AmberOutline.transform.localScale = new Vector2(1.1f, 1.2f);
        }
        else
        {
            object_AmberOutline.transform.localScale = new Vector2(1.2f, 1.2f);
        }

        if (object_AmberOutline.GetComponent<UI2DSprite>().sprite2D == list_AmberQuestionSprite[1])//2x2
        {
            object_AmberOutline.transform.localPosition = new Vector2(0, 90);
        }
        else if (object_AmberOutline.GetComponent<UI2DSprite>().sprite2D == list_AmberQuestionSprite[2])//3x3
        {
            object_AmberOutline.transform.localPosition = new Vector2(0, 95);
        }
        else if (object_AmberOutline.GetComponent<UI2DSprite>().sprite2D == list_AmberQuestionSprite[3])//4x4
        {
            object_AmberOutline.transform.localPosition = new Vector2(20, 95);
        }
        else if (object_AmberOutline.GetComponent<UI2DSprite>().sprite2D == list_AmberQuestionSprite[7])//Tallest Tree
        {
            object_AmberOutline.transform.localPosition = new Vector2(0, 85);
        }
        else if (object_AmberOutline.GetComponent<UI2DSprite>().sprite2D == list_AmberQuestionSprite[8])//Highest Tower
        {
            object_AmberOutline.transform.localPosition = new Vector2(10, 73);
        }
        else//1-6,9x9
        {
            object_AmberOutline.transform.localPosition = new Vector2(0, 75);
        }

        object_AmberOutline.SetActive(true);

        object_AmberOutline.GetComponent<TweenAlpha>().duration = duration;
        object_AmberOutline.GetComponent<TweenAlpha>().enabled = true;
        object_AmberOutline.GetComponent<TweenAlpha>().PlayForward();
    }

    /// <summary>
    /// Reverses the appear tween over 0.5 s; the outline object itself stays active.
    /// </summary>
    void Anim_AmberOutlineFade()
    {
        float duration = 0.5f;

        object_AmberOutline.GetComponent<TweenAlpha>().duration = duration;
        object_AmberOutline.GetComponent<TweenAlpha>().enabled = true;
        object_AmberOutline.GetComponent<TweenAlpha>().PlayReverse();
    }
    #endregion

    #region Magnifying Glass Animations
    /// <summary>
    /// Plays the inspector-configured rotation and position tweens forward over 0.25 s;
    /// Anim_GlassExitRotate reverses the same two tweens.
    /// </summary>
    void Anim_GlassEnterRotate()
    {
        float duration = 0.25f;

        object_MagnifyingGlass.GetComponent<TweenRotation>().duration = duration;
        object_MagnifyingGlass.GetComponent<TweenRotation>().enabled = true;
        object_MagnifyingGlass.GetComponent<TweenRotation>().PlayForward();

        object_MagnifyingGlass.GetComponent<TweenPosition>().duration = duration;
        object_MagnifyingGlass.GetComponent<TweenPosition>().enabled = true;
        object_MagnifyingGlass.GetComponent<TweenPosition>().PlayForward();
    }

    /// <summary>
    /// Called on every submit, whichever game variant is running.
    /// </summary>
    void Anim_GlassExitRotate()
    {
        float duration = 0.25f;

        object_MagnifyingGlass.GetComponent<TweenRotation>().duration = duration;
        object_MagnifyingGlass.GetComponent<TweenRotation>().enabled = true;
        object_MagnifyingGlass.GetComponent<TweenRotation>().PlayReverse();

        object_MagnifyingGlass.GetComponent<TweenPosition>().duration = duration;
        object_MagnifyingGlass.GetComponent<TweenPosition>().enabled = true;
        object_MagnifyingGlass.GetComponent<TweenPosition>().PlayReverse();
    }
    #endregion

    #region Buttons Animations
    /// <summary>
    /// Raises both buttons over 0.25 s and releases the submission lock 0.5 s later, so presses
    /// during the rise are ignored.
    /// </summary>
    IEnumerator Anim_ButtonOpen()
    {
        float wait = 0.25f;

        //Button Up
        object_ButtonTrue.transform.GetChild(0).GetComponent<TweenPosition>().duration = wait;
        object_ButtonTrue.transform.GetChild(0).GetComponent<TweenPosition>().enabled = true;
        object_ButtonTrue.transform.GetChild(0).GetComponent<TweenPosition>().PlayForward();

        //Button Up
        object_ButtonFalse.transform.GetChild(0).GetComponent<TweenPosition>().duration = wait;
        object_ButtonFalse.transform.GetChild(0).GetComponent<TweenPosition>().enabled = true;
        object_ButtonFalse.transform.GetChild(0).GetComponent<TweenPosition>().PlayForward();

        yield return new WaitForSeconds(0.5f);
        isSubmitting = false;
    }

    /// <summary>
    /// Waits 1 s before lowering, so when a submit calls it at its 1 s mark the buttons go down
    /// about 2 s after the press.
    /// </summary>
    IEnumerator Anim_ButtonClose()
    {
        float wait = 0.25f;

        yield return new WaitForSeconds(1);

        //Button Down
        object_ButtonTrue.transform.GetChild(0).GetComponent<TweenPosition>().duration = wait;
        object_ButtonTrue.transform.GetChild(0).GetComponent<TweenPosition>().enabled = true;
        object_ButtonTrue.transform.GetChild(0).GetComponent<TweenPosition>().PlayReverse();

        //Button Down
        object_ButtonFalse.transform.GetChild(0).GetComponent<TweenPosition>().duration = wait;
        object_ButtonFalse.transform.GetChild(0).GetComponent<TweenPosition>().enabled = true;
        object_ButtonFalse.transform.GetChild(0).GetComponent<TweenPosition>().PlayReverse();
    }

    /// <summary>
    /// Scale feedback for the True button; does nothing while isSubmitting is set.
    /// </summary>
    public void Anim_ButtonTrueShrink()
    {
        if (!isSubmitting)
        {
            object_ButtonTrue.GetComponent<TweenScale>().enabled = true;
            object_ButtonTrue.GetComponent<TweenScale>().PlayForward();
        }
    }

    public void Anim_ButtonTrueEnlarge()
    {
        if (!isSubmitting)
        {
            object_ButtonTrue.GetComponent<TweenScale>().enabled = true;
            object_ButtonTrue.GetComponent<TweenScale>().PlayReverse();
        }
    }

    /// <summary>
    /// Scale feedback for the False button; does nothing while isSubmitting is set.
    /// </summary>
    public void Anim_ButtonFalseShrink()
    {
        if (!isSubmitting)
        {
            object_ButtonFalse.GetComponent<TweenScale>().enabled = true;
            object_ButtonFalse.GetComponent<TweenScale>().PlayForward();
        }
    }

    public void Anim_ButtonFalseEnlarge()
    {
        if (!isSubmitting)
        {
            object_ButtonFalse.GetComponent<TweenScale>().enabled = true;
            object_ButtonFalse.GetComponent<TweenScale>().PlayReverse();
        }
    }
    #endregion

    #region Star Buttons Animations
    /// <summary>
    /// Halves the hour-hand tween duration for 2 s and then doubles whatever value it holds at that
    /// moment, so a duration assigned in between, such as the 0.25 s from Anim_ClockRotate, ends up
    /// doubled.
    /// </summary>
    IEnumerator Anim_StarSpin()
    {
        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().duration = object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().duration / 2;

        yield return new WaitForSeconds(2);

        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().duration = object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().duration * 2;
    }

    /// <summary>
    /// Switches the hour-hand tween to a 0.1 s ping-pong between -30 and 30 degrees for 2 s, then
    /// to a looping full turn with the saved duration; it only reconfigures the tween and does not
    /// enable or restart it.
    /// </summary>
    IEnumerator Anim_StarShake()
    {
        float duration_Start = object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().duration;
        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().from = new Vector3(0, 0, -30);
        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().to = new Vector3(0, 0, 30);

        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().duration = 0.1f;
        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().style = UITweener.Style.PingPong;

        yield return new WaitForSeconds(2);
        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().from = Vector3.zero;
        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().to = new Vector3(0, 0, -360);

        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().duration = duration_Start;
        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().style = UITweener.Style.Loop;
    }
    #endregion

    /// <summary>
    /// Hour hand angle is -30 per hour plus -0.5 per minute: 3:30 gives -90 + (-30*30)/60 = -105
    /// degrees. The minute hand gets -6 per minute, so 30 gives -180; a negative z angle turns a
    /// hand clockwise as seen by the default camera.
    /// </summary>
    void Anim_ClockRotate()
    {
        float duration = 0.25f;

        Debug.Log("Timer spin");

        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().from = new Vector2(object_Clock.transform.GetChild(0).transform.localRotation.x, object_Clock.transform.GetChild(0).transform.localRotation.y);
        // float.Parse and int.Parse throw on text that is not a number, so question_object_1 and
        // question_object_2 must hold plain numbers for clock questions.
        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().to = new Vector3(0, 0, -30 * float.Parse(sQuestions.data.questions[int_QuestionInt].question_object_1) + ((-30 * float.Parse(sQuestions.data.questions[int_QuestionInt].question_object_2)) / 60));
        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().duration = duration;
        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().ResetToBeginning();
        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().enabled = true;
        object_Clock.transform.GetChild(0).GetComponent<TweenRotation>().PlayForward();

        object_Clock.transform.GetChild(1).GetComponent<TweenRotation>().from = new Vector2(object_Clock.transform.GetChild(1).transform.localRotation.x, object_Clock.transform.GetChild(1).transform.localRotation.y);
        object_Clock.transform.GetChild(1).GetComponent<TweenRotation>().to = new Vector3(0, 0, -6 * int.Parse(sQuestions.data.questions[int_QuestionInt].question_object_2));
        object_Clock.transform.GetChild(1).GetComponent<TweenRotation>().duration = duration;
        object_Clock.transform.GetChild(1).GetComponent<TweenRotation>().ResetToBeginning();
        object_Clock.transform.GetChild(1).GetComponent<TweenRotation>().enabled = true;
        object_Clock.transform.GetChild(1).GetComponent<TweenRotation>().PlayForward();
    }

    /// <summary>
    /// Same random flicker as the tutorial version, but it ends on the question's hour and minute
    /// padded to two digits: "7" and "5" become "07 : 05".
    /// </summary>
    IEnumerator Anim_ClockFlash()
    {
        Debug.Log("Clock flashing");
        int int_Flash = 5;
        while (int_Flash > 0)
        {
            yield return new WaitForSeconds(0.1f);

            int text1 = UnityEngine.Random.Range(0, 25);
            int text2 = UnityEngine.Random.Range(0, 60);

            if (text1 < 10)
                object_ClockDigital.transform.GetChild(0).GetComponent<UILabel>().text = "0" + text1.ToString() + " : ";
            else
                object_ClockDigital.transform.GetChild(0).GetComponent<UILabel>().text = text1.ToString() + " : ";

            if (text2 < 10)
                object_ClockDigital.transform.GetChild(0).GetComponent<UILabel>().text = object_ClockDigital.transform.GetChild(0).GetComponent<UILabel>().text + text2.ToString() + "0";
            else
                object_ClockDigital.transform.GetChild(0).GetComponent<UILabel>().text = object_ClockDigital.transform.GetChild(0).GetComponent<UILabel>().text + text2.ToString();

            int_Flash = int_Flash - 1;
        }

        if (int.Parse(sQuestions.data.questions[int_QuestionInt].question_object_1) < 10)
            object_ClockDigital.transform.GetChild(0).GetComponent<UILabel>().text = "0" + sQuestions.data.questions[int_QuestionInt].question_object_1 + " : ";
        else
            object_ClockDigital.transform.GetChild(0).GetComponent<UILabel>().text = sQuestions.data.questions[int_QuestionInt].question_object_1 + " : ";

        if (int.Parse(sQuestions.data.questions[int_QuestionInt].question_object_2) < 10)
            object_ClockDigital.transform.GetChild(0).GetComponent<UILabel>().text = object_ClockDigital.transform.GetChild(0).GetComponent<UILabel>().text + "0" + sQuestions.data.questions[int_QuestionInt].question_object_2;
        else
            object_ClockDigital.transform.GetChild(0).GetComponent<UILabel>().text = object_ClockDigital.transform.GetChild(0).GetComponent<UILabel>().text + sQuestions.data.questions[int_QuestionInt].question_object_2;
    }

    #region Game Mode
    /// <summary>
    /// Takes in answer, compares it with the question's answer, and redirects to the next question
    /// </summary>
    /// <returns></returns>
    IEnumerator Game_QuestionSubmit()
    {
        Debug.Log("Question Submit");
        // Stops the ticking sound at once; the timer loop switches it on again when it next
        // counts.
        timerAudioSourceObject.SetActive(false);
        bool_QuestionCorrect = false;
        Answer_CorrectCollector userAnswerCC = new Answer_CorrectCollector();

        // After a timeout the old timer coroutine has finished, so a new one is started;
        // StartCoroutine runs it up to its first yield, which zeroes float_Timer at once.
        // Otherwise the running coroutine carries on and is just rewound to zero with its warning
        // colours cleared.
        if (float_Timer >= float_TimerDuration && !panel_Results.activeSelf)
        {
            StartCoroutine(Game_SpeedModeTimer());
        }
        else
        {
            float_Timer = 0;
            object_SpeedModeTimer.transform.GetChild(0).GetComponent<TweenPosition>().enabled = false;
            object_SpeedModeTimer.transform.GetChild(0).GetComponent<UILabel>().color = Color.black;
            object_SpeedModeTimer.transform.GetChild(1).GetComponent<UI2DSprite>().color = Color.green;
        }

        // A case-sensitive match; the timeout value "Wrong" goes down the wrong branch.
        if (string_Answer == answer)
        {
            bool_QuestionCorrect = true;
            object_CardCorrect.GetComponent<Animator>().enabled = true;
            object_CardCorrect.SetActive(true);
            userAnswerCC.correct = "1";
            userCorrectCount++;

            GetComponent<AudioSource>().PlayOneShot(audio_Correct);

            StartCoroutine(Anim_AmberPopShrink());
        }
        else
        {
            bool_QuestionCorrect = false;
            object_CardWrong.GetComponent<Animator>().enabled = true;
            object_CardWrong.SetActive(true);
            userAnswerCC.correct = "0";

            GetComponent<AudioSource>().PlayOneShot(audio_Wrong);

            StartCoroutine(Anim_AmberSpinFadeShrink());
        }

        // The markers follow the correct answer, not the player's choice: for any answer other
        // than "TRUE" the False button gets child 3.
        if (answer == "TRUE")
        {
            object_ButtonTrue.transform.GetChild(3).gameObject.SetActive(true);
            object_ButtonFalse.transform.GetChild(4).gameObject.SetActive(true);
        }
        else
        {
            object_ButtonFalse.transform.GetChild(3).gameObject.SetActive(true);
            object_ButtonTrue.transform.GetChild(4).gameObject.SetActive(true);
        }

        // The feedback card stays up through both one-second waits, which pauses the speed timer
        // and the countdown in Update.
        yield return new WaitForSeconds(1);

        object_ButtonTrue.transform.GetChild(3).gameObject.SetActive(false);
        object_ButtonTrue.transform.GetChild(4).gameObject.SetActive(false);
        object_ButtonFalse.transform.GetChild(3).gameObject.SetActive(false);
        object_ButtonFalse.transform.GetChild(4).gameObject.SetActive(false);

        StartCoroutine(Anim_ButtonClose());

        Anim_AmberOutlineFade();
        Anim_GlassExitRotate();
        label_Question.GetComponent<TweenAlpha>().PlayForward();
        yield return new WaitForSeconds(1);
        StartCoroutine(Anim_StarSpin());
        object_CardCorrect.SetActive(false);
        object_CardWrong.SetActive(false);
        object_CardCorrect.GetComponent<Animator>().enabled = false;
        object_CardWrong.GetComponent<Animator>().enabled = false;

        //Add answer to the array for submission
        userAnswerCC.question_id = sQuestions.data.questions[int_QuestionInt].id;
        // Recorded after the waits but before int_QuestionInt moves on, so the id, the answer and
        // the progress-bar update that follows all refer to the question just answered.
        userAnswerCC.answer = string_Answer;
        userAnswerArr.Add(userAnswerCC);

        //Update Progress Bar
        object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(int_QuestionInt, bool_QuestionCorrect);

        // Animate Score
        if (userCorrectCount > 0)
            label_UserScore.GetComponent<UILabel>().text = userCorrectCount.ToString() + "000";

        // With 3 correct the label reads "3000", while a count of 0 leaves its text unchanged; the
        // pop runs after the cards are hidden, so the speed timer counts during these 0.4 s until
        // setup rewinds it.
        TweenScale.Begin(label_UserScore, 0.4f, new Vector3(1.3f, 1.3f, 1.3f));

        yield return new WaitForSeconds(0.4f);

        TweenScale.Begin(label_UserScore, 0.4f, Vector3.one);

        // In accuracy mode the first wrong answer ends the round. The correct count is set to 0
        // before scoring, so an early miss posts a zero-correct result. int_QuestionInt is not
        // advanced, so postResult sees the index of the failed question.
        if (!bool_QuestionCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            userCorrectCount = 0;
            postResult();
        }
        else
        {
            // Advancing before setup makes setup read the next question; after the fifth answer
            // the index is 5 and setup calls postResult.
            int_QuestionInt++;
            Game_QuestionSetup();
        }
    }

    /// <summary>
    /// Resets buttons and present Question based on number of questions left
    /// </summary>
    void Game_QuestionSetup()
    {
        // Questions 0 to 4 are played and index 5 ends the round; the visuals are set first, then
        // the question and answer text, then the timer is rewound.
        Debug.Log("Setting Up Question " + int_QuestionInt);

        if (int_QuestionInt > 4)
        {
            postResult();
        }
        else
        {
            #region randomize content 
            if (object_Amber.activeSelf)//Shapes and Math Both Games
            {

                if (object_Scanner.activeSelf)// for Shape Game
                {
                    Debug.Log("Amber Question Set Up: " + int.Parse(sQuestions.data.questions[int_QuestionInt].question_object_1));
                    // question_object_1 is one-based here, so "3" shows
                    // list_AmberQuestionSprite[2]; this must come before Anim_AmberOutlineAppear,
                    // which reads the assigned sprite.
                    object_Amber.GetComponent<UI2DSprite>().sprite2D = list_AmberQuestionSprite[int.Parse(sQuestions.data.questions[int_QuestionInt].question_object_1) - 1];
                }
                else// Math Game
                {
                    Debug.Log("Amber Sprite Randomized");

                    object_Amber.GetComponent<UI2DSprite>().sprite2D = list_AmberSprite[UnityEngine.Random.Range(0, list_AmberSprite.Count)];
                }
                Anim_AmberOutlineAppear();
                Anim_AmberPop();
            }

            if (object_MagnifyingGlass.activeSelf)
            {
                Anim_GlassEnterRotate();
            }
            else if (planetID == "147" || planetID == "148")
            {
                // One random index chooses plate, hour hand and minute hand together so all three
                // come from the same set.
                int clockPick = UnityEngine.Random.Range(0, list_ClockPlateSprite.Count);

                Debug.Log("Hour: " + int.Parse(sQuestions.data.questions[int_QuestionInt].question_object_1));
                Debug.Log("Minute: " + sQuestions.data.questions[int_QuestionInt].question_object_2);

                if (sQuestions.data.questions[int_QuestionInt].question_type == "A")
                {
                    object_Clock.SetActive(true);
                    object_ClockDigital.SetActive(false);
                }
                else if (sQuestions.data.questions[int_QuestionInt].question_type == "D")
                {
                    object_Clock.SetActive(false);
                    object_ClockDigital.SetActive(true);
                }
                else
                {
                    Debug.Log("Clock type not found.");
                }

                if (object_Clock.activeSelf)
                {
                    object_Clock.GetComponent<UI2DSprite>().sprite2D = list_ClockPlateSprite[clockPick];
                    object_Clock.transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D = list_ClockHourSprite[clockPick];
                    object_Clock.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = list_ClockMinSprite[clockPick];
                    Anim_ClockRotate();
                }
                else if (object_ClockDigital.activeSelf)
                {
                    Sprite sprite;
                    // As in the tutorial, this random plate is replaced below by the first
                    // non-null entry among 0, 1 and 2.
                    object_ClockDigital.GetComponent<UI2DSprite>().sprite2D = list_ClockDigitalPlateSprite[UnityEngine.Random.Range(0, list_ClockDigitalPlateSprite.Count)];
                    StartCoroutine(Anim_ClockFlash());

                    // adjust digital clock text offset
                    sprite = list_ClockDigitalPlateSprite[0];
                    object_ClockDigital.GetComponent<UI2DSprite>().sprite2D = sprite;
                    if (sprite)
                    {
                        object_ClockDigital.transform.GetChild(0).GetComponent<UILabel>().color = Color.black;
                    }
                    else
                    {
                        sprite = list_ClockDigitalPlateSprite[1];
                        object_ClockDigital.GetComponent<UI2DSprite>().sprite2D = sprite;
                        if (sprite)
                        {
                            object_ClockDigital.transform.localPosition = new Vector2(0, 125);
                            object_ClockDigital.transform.GetChild(0).localPosition = new Vector2(0, -30);
                        }
                        else
                        {
                            sprite = list_ClockDigitalPlateSprite[2];
                            object_ClockDigital.GetComponent<UI2DSprite>().sprite2D = sprite;
                            if (sprite)
                            {
                                object_ClockDigital.transform.localPosition = new Vector2(0, 125);
                                object_ClockDigital.transform.GetChild(0).localPosition = new Vector2(0, -7);
                            }
                        }
                    }
                }
            }

            #endregion

            // The stored answer is what Game_QuestionSubmit compares string_Answer with; the label
            // shows the localized question text.
            question = sQuestions.data.questions[int_QuestionInt].question;
            answer = sQuestions.data.questions[int_QuestionInt].answer;
            label_Question.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(question);

            Debug.Log("Q: " + question + ", A: " + answer);

            // Same rewind as in submit; this second reset also discards the time counted during
            // the score animation, so each question starts from a full timer.
            if (float_Timer >= float_TimerDuration && !panel_Results.activeSelf)
            {
                StartCoroutine(Game_SpeedModeTimer());
            }
            else
            {
                float_Timer = 0;
                object_SpeedModeTimer.transform.GetChild(0).GetComponent<TweenPosition>().enabled = false;
                object_SpeedModeTimer.transform.GetChild(0).GetComponent<UILabel>().color = Color.black;
                object_SpeedModeTimer.transform.GetChild(1).GetComponent<UI2DSprite>().color = Color.green;
            }
        }

        // Also runs after postResult; answers stay blocked then because the results panel is
        // active.
        StartCoroutine(Anim_ButtonOpen());
        label_Question.GetComponent<TweenAlpha>().PlayReverse();
    }
    #endregion

    /// <summary>
    /// Ends the round: computes the result, posts it and swaps the game panels for the results
    /// panel. Activating panel_Results also stops the countdown in Update and the speed timer and
    /// blocks further answers.
    /// </summary>
    void postResult()
    {
        Debug.Log("game end and calculating score");

        object_ProgressBar.SetActive(false);
        timerAudioSourceObject.SetActive(false);

        GameResult gr = new GameResult();

        // int_QuestionInt is 5 after a full round, or the index of the missed question after an
        // accuracy-mode miss.
        gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), playerCurrentDifficulty, userCorrectCount, int_QuestionInt, timeBonus, 60);

        print("gr.userScore : " + gr.userScore);

        // create results and then POST to server
        JsonResult_CorrectCollector jr = new JsonResult_CorrectCollector();
        JSON_CorrectCollector_Badges jcb = new JSON_CorrectCollector_Badges();

        // bool.ToString gives "True" or "False", so the badges and pass status are sent as those
        // strings.
        jcb.accuracy = gr.isAcquiredAccuracyBadge.ToString();
        jcb.speed = gr.isAcquiredSpeedBadge.ToString();
        jr.score = gr.userScore.ToString();
        jr.status = gr.isPassed.ToString();
        // Difficulty is taken from the GET response that supplied the questions.
        jr.difficulty = sQuestions.data.status.difficulty.ToString();
        jr.badges = jcb;
        jr.answers = userAnswerArr;

        var attendanceResult = JsonConvert.SerializeObject(jr);

        ServerRequest sR_Server = new ServerRequest();
        // The reply is only logged in sr_PostCallBack; the results panel below is filled right
        // away without waiting for it.
        sR_Server.Callback_POST += new ServerRequest.CallbackEventHandler(sr_PostCallBack);
        StartCoroutine(sR_Server.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), attendanceResult));

        panel_Results.SetActive(true);
        panel_GUI.gameObject.SetActive(false);
        panel_Game.gameObject.SetActive(false);

        // The high score passed on is whatever the label shows: the server's top score, "Offline",
        // or its inspector text when the server list was empty.
        panel_Results.GetComponent<ResultPageScript>().setScore(
            sQuestions.data.planet.id.ToString(),
            gr.userAccuracy,
            gr.userScore,
            gr.rank,
            gr.isAcquiredSpeedBadge,
            gr.isAcquiredAccuracyBadge,
            gr.isPassed,
            playerCurrentDifficulty,
            gameTitle,
            rankNameArr,
            label_HighScore.GetComponent<UILabel>().text,
            sQuestions.data.coin_rewards);
    }

    void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }


    #region server connection

    /// <summary>
    /// Get the questions from the server.. uses the API url to get JSON data
    /// </summary>
    public void GETQuestion()
    {
        // Difficulty comes from the PlayerPrefs key "playerSelectedDiff", defaulting to the text
        // "NULL" when unset; the reply arrives through Callback_GET.
        ServerRequest sR_Server = new ServerRequest();
        sR_Server.Callback_GET += new ServerRequest.CallbackEventHandler(ConvertedReturnGETJSON);

        StartCoroutine(sR_Server.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    // Use the data from the question request to setup the game
    void ConvertedReturnGETJSON(string jsonStr)
    {
        // Stores the questions, caches the server difficulty for this planet, sets the high score,
        // then replaces the loading panel with the tutorial prompt, which is what lets play begin.
        print("jsonStr : " + jsonStr);

        sQuestions = JsonConvert.DeserializeObject<JsonResponse_CorrectCollector>(jsonStr);

        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

        if (GameSetting.isOnline())
        {
            // An empty top-score list leaves both the label and the results world score unchanged.
            if (sQuestions.data.planet_top_score.Count != 0)
            {
                label_HighScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
                panel_Results.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
            }
        }
        else
        {
            label_HighScore.GetComponent<UILabel>().text = "Offline";
        }

        panel_Loading.SetActive(false);
        panel_TutorialConfirm.SetActive(true);
    }


    /// <summary>
    /// Loads a local data if server is ususually not responsive... 
    /// </summary>
    private void useLocalData()
    {
        // Reads cached JSON for this planet and difficulty into sQuestions; a status other than
        // "success" is only logged, and the high score shows "Offline" either way.
        Debug.Log("Use LocalData");

        string jsonStr = GameSetting.GetLocalData(planetID, playerCurrentDifficulty);
        sQuestions = JsonConvert.DeserializeObject<JsonResponse_CorrectCollector>(jsonStr);

        if (sQuestions.status.ToString() != "success")
        {
            NGUIDebug.Log("Not able to get local Data " + planetID);
        }

        label_HighScore.GetComponent<UILabel>().text = "Offline";
        panel_Results.GetComponent<ResultPageScript>().setWorldScore("Offline");
    }

    #endregion
}
