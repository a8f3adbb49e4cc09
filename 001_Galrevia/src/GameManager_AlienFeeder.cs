/*
 * Runs a five-question feeding mini-game with two variants chosen by planetID. On "204" the player
 * feeds numbers of the required parity, or two-term sums on difficulty 5; on "244" the player
 * feeds the repeated-addition string that equals the question's answer. Awake sets per-variant
 * thresholds and requests questions, and the JSON callback fills sQuestions and opens the tutorial
 * choice. Game_QuestionSetup then starts AnsSpawn, which builds and scrolls answer nodes. Each
 * pick reaches AnswerListAdd, which fills a bar and calls Game_QuestionSubmit once a threshold is
 * met; the submit coroutine plays feedback, records the answer and loops back to setup until
 * postResult scores and posts the run.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Needs an AudioSource on the same GameObject, because every feedback sound is played through
/// GetComponent&lt;AudioSource&gt;(). postResult disables that component when the run ends, so
/// later PlayOneShot calls on it are not heard.
/// </summary>
public class GameManager_AlienFeeder : MonoBehaviour
{
    // Server Config
    public string planetID;
    /// <summary>
    /// Passed unchanged to the results page in postResult.
    /// </summary>
    public string gameTitle;
    /// <summary>
    /// Read once, after each non-tutorial submission: an ACCURACY game ends on the first wrong
    /// answer instead of moving to the next question.
    /// </summary>
    public GameSetting.GameTypeID gameTypeID;
    /// <summary>
    /// Filled by ConvertedReturnGETJSON. Almost every game method reads
    /// sQuestions.data.status.difficulty or the questions list, so nothing past Awake may run
    /// before the server response has arrived.
    /// </summary>
    private JsonResponse_AlienFeeder sQuestions;

    [Header("Game Status")]
    public int int_QuestionInt;
    /// <summary>
    /// Set by Game_QuestionSubmit and cleared at the end of either submit coroutine. While it is
    /// set, a second submit, FastForward and SlowDown are all ignored.
    /// </summary>
    private bool bool_Submitting;
    /// <summary>
    /// Written by AnswerListAdd just before it calls Game_QuestionSubmit, and read by the submit
    /// coroutines to choose the correct or wrong card, sound and animation.
    /// </summary>
    private bool bool_QuestionCorrect;

    [Header("UI")]
    public GameObject panel_Loading;
    public GameObject panel_GUI;
    public GameObject panel_Game;
    public GameObject panel_Pause;
    public GameObject panel_Results;
    /// <summary>
    /// Besides showing feedback, the active state of the two cards pauses the timer in Update and
    /// ends the node-launch loop in AnsSpawn.
    /// </summary>
    public GameObject object_CardCorrect;
    public GameObject object_CardWrong;
    /// <summary>
    /// Shows the correct count with "000" appended, so 3 correct answers read "3000". The text is
    /// left unchanged while the count is zero.
    /// </summary>
    public GameObject label_UserScore;
    /// <summary>
    /// Holds either the server's top score or "Offline", and postResult forwards this text to the
    /// results page.
    /// </summary>
    public GameObject label_HighScore;

    [Header("ProgressBar")]
    public GameObject object_ProgressBar;

    [Header("SFX")]
    public AudioClip audio_Correct;
    public AudioClip audio_Wrong;

    [Header("General")]
    public string[] rankNameArr = { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };
    /// <summary>
    /// Operand-parsing flag: it stays false while digits of the left operand are read, and turns
    /// true at the first non-digit so that later digits go to str3.
    /// </summary>
    private bool no3Bool;
    private float remainder;
    /// <summary>
    /// str1 collects left-operand digits, str2 keeps the operator character and str3 collects
    /// right-operand digits when an equation string such as "7+3" is parsed.
    /// </summary>
    private string str1;
    private string str2;
    private string str3;
    /// <summary>
    /// Last value evaluated by AnswerListAdd. On "204" it is the picked number or the computed sum,
    /// on "244" it is a copy of the expected answer a. The submit coroutine stores it in the answer
    /// record.
    /// </summary>
    private string answer;
    private string q;                       // Question
    private string a;                       // Answer
    /// <summary>
    /// Used twice inside AnsSpawn: first as the build-loop counter up to answerIntMax, then as the
    /// cycling index of the spawner child to launch next.
    /// </summary>
    private int answerInt;
    /// <summary>
    /// Number of answer nodes built per question: 20 on "204" and 5 on "244", both set in Awake.
    /// </summary>
    private int answerIntMax;
    /// <summary>
    /// Receives one record per real (non-tutorial) submission and is posted as the answers list in
    /// postResult.
    /// </summary>
    private List<Answer_AlienFeeder> userAnswerArr = new List<Answer_AlienFeeder>();
    /// <summary>
    /// Wrong picks made on the current question. Game_QuestionSetup resets it to zero, and reaching
    /// wrongPassInt fails the question.
    /// </summary>
    private int wrongCount;
    /// <summary>
    /// Wrong picks allowed before a question fails: 3 on "204", 1 on "244". It also divides the
    /// sick-bar height into equal steps.
    /// </summary>
    private int wrongPassInt;
    /// <summary>
    /// Correct picks needed to pass, set to 1 in Awake. It also divides the hunger-bar height.
    /// </summary>
    private int correctPassInt;
    /// <summary>
    /// The child of alien chosen for the current "204" question. Its Animator receives the stateInt
    /// values 0, 2, 3 and 4, and the next AnsSpawn resets it to 0 before hiding it.
    /// </summary>
    private GameObject alienActive;

    [Header("Green")]
    public UILabel question_Label;
    public GameObject alien;
    public GameObject bowl;
    public GameObject scientist;
    public GameObject scientistSpeech;
    public GameObject answerObject;
    /// <summary>
    /// Child 0 is the fill widget whose height shows progress, and child 1 holds the emote sprite
    /// that AnsSpawn swaps per alien; sickBar uses the same layout.
    /// </summary>
    public GameObject hungerBar;
    public GameObject sickBar;
    /// <summary>
    /// Parent of every answer node. Its local x sets how far nodes travel (twice its magnitude) and
    /// which way the arrows face.
    /// </summary>
    public GameObject answerSpawner;
    public GameObject arrowPanelsContainer;
    /// <summary>
    /// Holds 1 to answerIntMax for "204" difficulties 1 to 4; it is shuffled, then read in order as
    /// the node labels.
    /// </summary>
    public List<int> arr_JellyList = new List<int>();
    /// <summary>
    /// Equation strings for "204" difficulty 5 and for "244". Duplicates are rejected while it is
    /// filled, so each node in a question shows a distinct string.
    /// </summary>
    public List<string> arr_EquatList = new List<string>();
    /// <summary>
    /// Picks accepted as correct on the current question. HungerBarAnim appends to it, and its
    /// count drives the bar height and the pass check in AnswerListAdd.
    /// </summary>
    public List<string> arr_AnsList = new List<string>();
    /// <summary>
    /// Indexed with the same index as the alien child chosen in AnsSpawn, so its order must match
    /// the children of alien; arr_EmoteHunger follows the same rule.
    /// </summary>
    public List<Sprite> arr_EmoteSick = new List<Sprite>();
    public List<Sprite> arr_EmoteHunger = new List<Sprite>();
    /// <summary>
    /// Only its Count is read, as the exclusive upper bound for the random alien index on
    /// difficulty 5.
    /// </summary>
    public List<GameObject> arr_Alien = new List<GameObject>();

    [Header("Dark")]
    public GameObject kebab;
    public GameObject skewer;
    public GameObject cake;
    public GameObject plus;
    /// <summary>
    /// Its collider is off from Awake on "244" and during each submission, and is turned on once
    /// AnsSpawn has laid out the nodes and started the arrows.
    /// </summary>
    public GameObject fastForward;

    private List<GameObject> arr_PlateList;
    /// <summary>
    /// Refilled by JellyPopcornArrSet for each numbered node and then consumed by
    /// JellyPopcornPosSet.
    /// </summary>
    private List<Vector2> arr_PopcornPos;
    public AudioClip audio_Yay;
    public AudioClip audio_Nay;

    //Score Calculation Attributes    
    private int userCorrectCount;
    /// <summary>
    /// Copy of the server's difficulty string, set in ConvertedReturnGETJSON and passed to scoring
    /// and to the results page.
    /// </summary>
    private string playerCurrentDifficulty;

    private float multiplier;
    private bool isAcquiredSpeedBadge;
    private bool isAcquiredAccuracyBadge;
    private bool isPassed;

    private int rank;
    private int userAccuracy;
    private int userScore;
    /// <summary>
    /// Starts at 240 and counts down in Update only during live play. It has no lower bound here,
    /// and postResult passes its current value to calculateGameResult.
    /// </summary>
    private float timeBonus = 240;

    #region [ Tutorial ]
    /// <summary>
    /// Index of the next tutorial step to show. Tutorial_NextStep and Tutorial_SubmitAnswer move it
    /// up and down as traced there.
    /// </summary>
    private int int_TutorialInt;
    /// <summary>
    /// True while the tutorial runs. It pauses the timer, makes setup use fixed question strings,
    /// sends submissions to Tutorial_SubmitAnswer and suppresses the scientist.
    /// </summary>
    private bool bool_TutorialBool;
    public GameObject panel_TutorialConfirm;
    /// <summary>
    /// Its direct children, in hierarchy order, become list_TutorialSteps in Awake.
    /// </summary>
    public GameObject object_TutorialObjects;
    public List<GameObject> list_TutorialSteps = new List<GameObject>();
    #endregion

    #region [ < Game Setup > ]
    /// <summary>
    /// Starts the real game from the tutorial prompt. It hides the loading panel as well, then sets
    /// up question int_QuestionInt, which is 0 at this point.
    /// </summary>
    public void Panel_ToGame()
    {
        panel_Loading.SetActive(false);
        panel_TutorialConfirm.SetActive(false);
        panel_Game.SetActive(true);
        Game_QuestionSetup();
    }

    /// <summary>
    /// The flag is set before Game_QuestionSetup so that setup picks the fixed tutorial strings
    /// instead of server questions. Tutorial_NextStep then shows step 0 and moves the index to 1.
    /// </summary>
    public void Panel_ToTutorial()
    {
        panel_TutorialConfirm.SetActive(false);
        bool_TutorialBool = true;
        panel_Game.SetActive(true);
        Game_QuestionSetup();
        Tutorial_NextStep();
    }

    /// <summary>
    /// Same feedback sequence as Game_QuestionSubmitIenum, but it records no answer, touches
    /// neither the progress bar nor userCorrectCount, and leaves int_QuestionInt unchanged, so the
    /// real game afterwards still begins at question 0.
    /// </summary>
    IEnumerator Tutorial_SubmitAnswer()
    {
        Debug.Log("Tutorial Question Submit");
        // Steps are hidden first, so no tutorial hint stays on screen while the card plays.
        foreach (GameObject t in list_TutorialSteps)
        {
            t.SetActive(false);
        }
        // The pause before feedback differs by variant: 0.4 s on "204" and 2 s on "244".
        if (planetID == "204")
        {
            yield return new WaitForSeconds(0.4f);
        }
        else if (planetID == "244")
        {
            yield return new WaitForSeconds(2);
        }
        if (bool_QuestionCorrect)
        {
            // The card's Animator is enabled just before the card is shown and disabled again
            // after it is hidden further down.
            object_CardCorrect.GetComponent<Animator>().enabled = true;
            object_CardCorrect.SetActive(true);
            GetComponent<AudioSource>().PlayOneShot(audio_Correct);
            GetComponent<AudioSource>().PlayOneShot(audio_Yay);
            if (planetID == "204")
            {
                // stateInt 2 follows a correct answer and 3 a wrong one; a wrong answer gets 4 one
                // second later, and the next AnsSpawn sets 0.
                alienActive.GetComponent<Animator>().SetInteger("stateInt", 2);
            }
            else if (planetID == "244")
            {
                // Rebind resets the Animator before Play, so the clip starts from its first frame.
                // Here the clip number is int_QuestionInt + 1, which is 1 during the tutorial,
                // whereas real submissions use userCorrectCount.
                alien.GetComponent<Animator>().Rebind();
                alien.GetComponent<Animator>().Play("AlienTamer_Evolve" + (int_QuestionInt + 1));
            }
        }
        else
        {
            object_CardWrong.GetComponent<Animator>().enabled = true;
            object_CardWrong.SetActive(true);
            GetComponent<AudioSource>().PlayOneShot(audio_Wrong);
            GetComponent<AudioSource>().PlayOneShot(audio_Nay);
            if (planetID == "204")
            {
                alienActive.GetComponent<Animator>().SetInteger("stateInt", 3);
            }
            else if (planetID == "244")
            {
                alien.GetComponent<Animator>().Rebind();
                alien.GetComponent<Animator>().Play("AlienTamer_Failed");
            }
        }
        // Two one-second waits keep the card visible for 2 s, and the "204" follow-up state falls
        // between them.
        yield return new WaitForSeconds(1f);
        if (planetID == "204" && !bool_QuestionCorrect)
        {
            alienActive.GetComponent<Animator>().SetInteger("stateInt", 4);
        }
        yield return new WaitForSeconds(1f);
        object_CardCorrect.SetActive(false);
        object_CardWrong.SetActive(false);
        object_CardCorrect.GetComponent<Animator>().enabled = object_CardWrong.GetComponent<Animator>().enabled = false;

        // userCorrectCount does not change in the tutorial, so the label only shows a count
        // carried over from real play.
        if (userCorrectCount > 0)
        {
            label_UserScore.GetComponent<UILabel>().text = userCorrectCount.ToString() + "000";
        }
        // Pops the score label to 1.3 times its size over 0.4 s and then scales it back to 1 over
        // the next 0.4 s.
        TweenScale.Begin(label_UserScore, 0.4f, new Vector3(1.3f, 1.3f, 1.3f));
        yield return new WaitForSeconds(0.4f);
        TweenScale.Begin(label_UserScore, 0.4f, Vector3.one);

        // Trace with the index at 1 after the first step. A correct answer raises it to 2, shows
        // step 2 and, since the flag is still true, moves it to 3 before the tutorial ends. A
        // wrong answer shows step 1, moves it to 2, then the decrement puts it back to 1, so a
        // further miss shows step 1 again.
        if (bool_QuestionCorrect)
        {
            int_TutorialInt++;
            Tutorial_NextStep();
            bool_TutorialBool = false;
        }
        else
        {
            Tutorial_NextStep();
            int_TutorialInt--;
        }
        // Cleared before the next setup so that answers for the next question can be submitted. If
        // the tutorial has just ended, that setup loads server question int_QuestionInt.
        bool_Submitting = false;
        Game_QuestionSetup();
    }

    /// <summary>
    /// Hides every step, then shows the step at the current index if it exists; past the last step
    /// the tutorial ends. While the tutorial is still on, the index then advances by one, otherwise
    /// it resets to 0.
    /// </summary>
    public void Tutorial_NextStep()
    {
        Debug.Log("Tutorial Step " + int_TutorialInt);
        foreach (GameObject t in list_TutorialSteps)
        {
            t.SetActive(false);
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

    /// <summary>
    /// Order matters here: the loading panel is shown, the tutorial list is rebuilt, the tweens are
    /// reset and the variant thresholds are set, all before the question request is started.
    /// </summary>
    private void Awake()
    {
        panel_Loading.SetActive(true);
        if (planetID == "244")
        {
            // On "244" the fast-forward control stays unclickable until the first set of answer
            // nodes is laid out.
            fastForward.GetComponent<BoxCollider2D>().enabled = false;
        }
        // Clearing first means the list holds only the current children of object_TutorialObjects,
        // whatever was assigned in the Inspector.
        list_TutorialSteps.Clear();
        foreach (Transform t in object_TutorialObjects.transform)
        {
            list_TutorialSteps.Add(t.gameObject);
        }
        // The scientist, the prompt and the speech bubble start from their tween start state, so
        // the first PlayForward animates them from there.
        scientist.GetComponent<TweenPosition>().ResetToBeginning();
        question_Label.GetComponent<TweenScale>().ResetToBeginning();
        scientistSpeech.GetComponent<TweenScale>().ResetToBeginning();
        // One correct pick passes a question in both variants. The variant only sets how many
        // wrong picks are allowed and how many answer nodes are built.
        correctPassInt = 1;
        if (planetID == "204")
        {
            wrongPassInt = 3;
            answerIntMax = 20;
        }
        else if (planetID == "244")
        {
            wrongPassInt = 1;
            answerIntMax = 5;
        }
        GETQuestion();
    }

    private void Update()
    {
        // The timer runs only while none of the loading, tutorial-confirm or results panels and
        // neither feedback card is showing, and not during the tutorial. At 60 frames per second
        // about 0.0167 is removed each frame.
        if (!panel_Loading.activeSelf && !panel_TutorialConfirm.activeSelf && !bool_TutorialBool && !panel_Results.activeSelf && !object_CardCorrect.activeSelf && !object_CardWrong.activeSelf)
        {
            timeBonus -= Time.deltaTime;
        }
    }
    #endregion

    #region [ < Game - Alien Feeder > ]
    private void Calculate()
    {
        foreach (string t in arr_AnsList)
        {
            answer = t;
            no3Bool = false;
            str1 = str2 = str3 = null;
            if (sQuestions.data.status.difficulty == "5")
            {
                foreach (char c in answer)
                {
                    if (c.ToString() != " " && c.ToString() != null)
                        if (int.TryParse(c.ToString(), out int i))
                        {
                            if (!no3Bool)
                            {
                                str1 = str1 + c.ToString();
                            }
                            else
                            {
                                str3 = str3 + c.ToString();
                            }
                        }
                        else
                        {
                            no3Bool = true;
                            str2 = c.ToString();
                        }
                }
                if (str2 == "+")
                {
                    answer = (int.Parse(str1) + int.Parse(str3)).ToString();
                }
                else if (str2 == "-")
                {
                    answer = (int.Parse(str1) - int.Parse(str3)).ToString();
                }
            }
            remainder = int.Parse(answer) % 2;
            if (remainder != 0)
            {
                if (sQuestions.data.status.difficulty == "1" || sQuestions.data.status.difficulty == "3")
                {
                    bool_QuestionCorrect = true;
                }
                else
                {
                    bool_QuestionCorrect = false;
                    break;
                }
            }
            else
            {
                if (sQuestions.data.status.difficulty == "2" || sQuestions.data.status.difficulty == "4" || sQuestions.data.status.difficulty == "5")
                {
                    bool_QuestionCorrect = true;
                }
                else
                {
                    bool_QuestionCorrect = false;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The list append and the height update run before the first yield. StartCoroutine executes up
    /// to that yield at once, so AnswerListAdd sees the new count immediately after starting this.
    /// Example: a full height of 200 with correctPassInt 1 and one pick gives 200 / 1 * 1 = 200.
    /// </summary>
    IEnumerator HungerBarAnim(string ans)
    {
        arr_AnsList.Add(ans);
        // The widget heights are integers, so the division happens first and truncates.
        hungerBar.transform.GetChild(0).GetComponent<UIWidget>().height = hungerBar.GetComponent<UIWidget>().height / correctPassInt * arr_AnsList.Count;
        yield return new WaitForSeconds(0f);
    }

    /// <summary>
    /// Like HungerBarAnim, the counter and height change synchronously. With wrongPassInt 3 and a
    /// full height of 150, each wrong pick adds 50, giving 50, 100, 150; on "244", with
    /// wrongPassInt 1, one miss fills the bar.
    /// </summary>
    IEnumerator SickBarAnim()
    {
        wrongCount++;
        sickBar.transform.GetChild(0).GetComponent<UIWidget>().height = sickBar.GetComponent<UIWidget>().height / wrongPassInt * wrongCount;
        // Outside the tutorial every wrong pick also plays the scientist's correction.
        if (!bool_TutorialBool)
        {
            StartCoroutine(ScientistAnim());
        }
        yield return new WaitForSeconds(0f);
    }

    /// <summary>
    /// Chooses the message from the same rule AnswerListAdd applies: difficulties 1 and 3 ask for
    /// odd numbers, 2, 4 and 5 for even ones, and "244" uses one generic message. The scientist and
    /// bubble tween in, stay for 1 s, then reverse, and the text is cleared.
    /// </summary>
    IEnumerator ScientistAnim()
    {
        var diff = int.Parse(sQuestions.data.status.difficulty);
        if (planetID == "204")
        {
            if (diff == 1 || diff == 3)
            {
                scientistSpeech.transform.GetChild(0).GetComponent<UILabel>().text = GameSetting.GetLocalizedString("That is not an odd number!");
            }
            else if (diff == 2 || diff == 4 || diff == 5)
            {
                scientistSpeech.transform.GetChild(0).GetComponent<UILabel>().text = GameSetting.GetLocalizedString("That is not an even number!");
            }
        }
        else if (planetID == "244") {
            scientistSpeech.transform.GetChild(0).GetComponent<UILabel>().text = GameSetting.GetLocalizedString("That is not correct!");
        }

        scientist.GetComponent<Animator>().SetBool("Wrong", true);
        scientist.GetComponent<TweenPosition>().PlayForward();
        scientistSpeech.GetComponent<TweenScale>().PlayForward();
        yield return new WaitForSeconds(1f);
        scientistSpeech.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
        scientist.GetComponent<Animator>().SetBool("Wrong", false);
        scientist.GetComponent<TweenPosition>().PlayReverse();
        scientistSpeech.GetComponent<TweenScale>().PlayReverse();
    }

    /// <summary>
    /// Judges one picked answer string. On "204" the number, or on difficulty 5 the value of the
    /// sum, must be odd for difficulties 1 and 3 and even for 2, 4 and 5. On "244" the string must
    /// equal a exactly. A correct pick goes to the hunger bar and a wrong one to the sick bar, and
    /// then the pass check below may submit.
    /// </summary>
    public void AnswerListAdd(string ans)
    {
        if (planetID == "204")
        {
            answer = ans;
            no3Bool = false;
            str1 = str2 = str3 = null;
            // Only difficulty 5 nodes carry equations. Other "204" nodes hold a plain number that
            // int.Parse reads directly.
            if (sQuestions.data.status.difficulty == "5")
            {
                foreach (char c in answer)
                {
                    // Spaces are skipped and digits accumulate, so "10+10" gives str1 "10", str2
                    // "+" and str3 "10".
                    if (c.ToString() != " " && c.ToString() != null)
                    {
                        if (int.TryParse(c.ToString(), out int i))
                        {
                            if (!no3Bool)
                            {
                                str1 = str1 + c.ToString();
                            }
                            else
                            {
                                str3 = str3 + c.ToString();
                            }
                        }
                        else
                        {
                            // Any non-digit character switches to the right operand and becomes
                            // the operator, and a later non-digit replaces an earlier one.
                            no3Bool = true;
                            str2 = c.ToString();
                        }
                    }
                }
                // Only "+" and "-" are evaluated. Example: "7+3" gives answer "10", which is even,
                // so it counts as correct on difficulty 5.
                if (str2 == "+")
                {
                    answer = (int.Parse(str1) + int.Parse(str3)).ToString();
                }
                else if (str2 == "-")
                {
                    answer = (int.Parse(str1) - int.Parse(str3)).ToString();
                }
            }
            // C#'s % keeps the sign of the dividend, so an odd negative gives -1, which still
            // differs from 0 and takes the odd branch. Example: "8" on difficulty 1 has remainder
            // 0, and 1 is not among 2, 4 and 5, so the sick bar grows.
            remainder = int.Parse(answer) % 2;
            if (remainder != 0)
            {
                if (sQuestions.data.status.difficulty == "1" || sQuestions.data.status.difficulty == "3")
                {
                    StartCoroutine(HungerBarAnim(ans));
                }
                else
                {
                    StartCoroutine(SickBarAnim());
                }
            }
            else if (sQuestions.data.status.difficulty == "2" || sQuestions.data.status.difficulty == "4" || sQuestions.data.status.difficulty == "5")
            {
                StartCoroutine(HungerBarAnim(ans));
            }
            else
            {
                StartCoroutine(SickBarAnim());
            }
        }
        else if (planetID == "244")
        {
            // On "244" the stored answer becomes the expected string a, not the picked one, and
            // equality is exact. "1+1" matches the tutorial answer, but "1 + 1" would not.
            Debug.Log(ans + ", " + a);
            answer = a;
            if (ans == answer)
            {
                StartCoroutine(HungerBarAnim(ans));
            }
            else
            {
                StartCoroutine(SickBarAnim());
            }
        }
        // While wrong picks are still under the limit, a question passes once enough correct picks
        // exist: one on difficulty 5, correctPassInt otherwise, which is also one. Once wrongCount
        // reaches wrongPassInt the question is submitted as failed, so on "204" the third miss
        // ends it.
        if (wrongCount < wrongPassInt)
        {
            if (sQuestions.data.status.difficulty == "5")
            {
                if (arr_AnsList.Count == 1)
                {
                    bool_QuestionCorrect = true;
                    Game_QuestionSubmit();
                }
            }
            else if (arr_AnsList.Count == correctPassInt)
            {
                bool_QuestionCorrect = true;
                Game_QuestionSubmit();
            }
        }
        else
        {
            bool_QuestionCorrect = false;
            Game_QuestionSubmit();
        }
    }

    /// <summary>
    /// Prepares and runs one question's answer stream. It picks and shows the alien, sets the
    /// prompt, generates and shuffles the answer values, instantiates one node per value, aims the
    /// arrows, then launches nodes one after another until feedback or results appear.
    /// </summary>
    IEnumerator AnsSpawn()
    {
        // Seconds a node's position tween takes to cross the screen before any FastForward or
        // SlowDown.
        var duration = 8;
        Animator currentAlienAnimator = null;
        if (planetID == "204")
        {
            // From the second question on, the previous "204" alien gets stateInt 0 and one second
            // before all alien children are hidden.
            if (alienActive != null)
            {
                alienActive.GetComponent<Animator>().SetInteger("stateInt", 0);
                yield return new WaitForSeconds(1f);
            }
            foreach (Transform t in alien.transform)
            {
                t.gameObject.SetActive(false);
            }
            if (sQuestions.data.status.difficulty == "5")
            {
                // Random.Range with integers excludes the upper bound, so the index runs from 0 to
                // Count - 1. The same index selects the alien child and both emote sprites, so all
                // of them need at least arr_Alien.Count entries.
                var random = Random.Range(0, arr_Alien.Count);
                alienActive = alien.transform.GetChild(random).gameObject;
                alien.transform.GetChild(random).gameObject.SetActive(true);
                hungerBar.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = arr_EmoteHunger[random];
                sickBar.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = arr_EmoteSick[random];
                currentAlienAnimator = alien.transform.GetChild(random).gameObject.GetComponent<Animator>();
            }
            else
            {
                // Difficulty d uses child d - 1; for example "3" shows child 2 and its emotes.
                var index = int.Parse(sQuestions.data.status.difficulty) - 1;
                alienActive = alien.transform.GetChild(index).gameObject;
                alien.transform.GetChild(index).gameObject.SetActive(true);
                hungerBar.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = arr_EmoteHunger[index];
                sickBar.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = arr_EmoteSick[index];
                currentAlienAnimator = alien.transform.GetChild(index).gameObject.GetComponent<Animator>();
            }
        }
        else if (planetID == "244")
        {
            // "244" has a single alien whose child 0 holds its forms. The form at index
            // userCorrectCount is shown, so it starts at form 0 and moves up one form per correct
            // answer.
            currentAlienAnimator = alien.GetComponent<Animator>();
            foreach (Transform t in alien.transform.GetChild(0))
            {
                t.gameObject.SetActive(false);
            }
            alien.transform.GetChild(0).transform.GetChild(userCorrectCount).gameObject.SetActive(true);
            alien.GetComponent<Animator>().Rebind();
            alien.GetComponent<Animator>().Play("AlienTamer_MonsterIdle");
        }
        if (planetID == "204")
        {
            // The "204" alien is placed at the origin when child 3 is the one showing, and 110
            // units higher otherwise.
            if (alien.transform.GetChild(3).gameObject.activeSelf)
            {
                alien.transform.localPosition = Vector2.zero;
            }
            else
            {
                alien.transform.localPosition = new Vector2(0, 110f);
            }
        }
        if (planetID == "204")
        {
            if (sQuestions.data.status.difficulty == "1" || sQuestions.data.status.difficulty == "3")
            {
                question_Label.text = GameSetting.GetLocalizedString("Feed me odd numbers!");
            }
            else if (sQuestions.data.status.difficulty == "2" || sQuestions.data.status.difficulty == "4" || sQuestions.data.status.difficulty == "5")
            {
                question_Label.text = GameSetting.GetLocalizedString("Feed me even numbers!");
            }
            else
            {
                question_Label.text = "NOT DIFFICULTY 1, 2, 3, 4, OR 5";
            }
        }
        else if (planetID == "244")
        {
            // The prompt embeds q between two localized parts; in the tutorial q is "2x1", giving
            // something like "Feed me 2x1 pieces!".
            question_Label.text = GameSetting.GetLocalizedString("Feed me") + " " + q + " " + GameSetting.GetLocalizedString("pieces!");
        }
        question_Label.GetComponent<TweenScale>().PlayForward();
        // Fills the value list. On "204" difficulty 5, the first half (i below 10 when the maximum
        // is 20) gets the doubles "1+1" to "10+10", which are always even. The second half gets
        // random "x+y" with x and y from 1 to 10, and a string already in the list is retried by
        // stepping i back. Other "204" difficulties just get 1 to 20.
        for (var i = 0; i < answerIntMax; i++)
        {
            if (planetID == "204")
            {
                if (sQuestions.data.status.difficulty == "5")
                {
                    if (i < answerIntMax / 2)
                    {
                        arr_EquatList.Add((i + 1) + "+" + (i + 1));
                    }
                    else
                    {
                        var isUnique = false;
                        // The integer Random.Range excludes 11, so each operand is 1 to 10.
                        // Doubles such as "4+4" already exist and are always retried.
                        var temp = Random.Range(1, 11) + "+" + Random.Range(1, 11);
                        foreach (string equation in arr_EquatList)
                        {
                            if (temp == equation)
                            {
                                isUnique = true;
                                break;
                            }
                        }
                        if (!isUnique)
                        {
                            arr_EquatList.Add(temp);
                        }
                        else
                        {
                            i--;
                        }
                    }
                }
                else
                {
                    arr_JellyList.Add(i + 1);
                }
            }
            else if (planetID == "244")
            {
                // On "244" the first entry is the correct answer a. Each other entry repeats one
                // random number from 1 to 10 as many times as a has terms: with a "3+3+3" and a
                // draw of 7, temp is "7+7+7". Any repeat of an existing string, including a
                // itself, is retried.
                var list = a.Split(new char[] { '+' });
                if (arr_EquatList.Count <= 0)
                {
                    Debug.Log("Adding " + a + " into List.");
                    arr_EquatList.Add(a);
                }
                else
                {
                    var jelly = Random.Range(1, 11).ToString();
                    var temp = jelly;
                    for (int j = 0; j < list.Length - 1; j++)
                    {
                        temp += "+" + jelly;
                    }
                    var isUnique = false;
                    foreach (string ans in arr_EquatList)
                    {
                        if (temp == ans)
                        {
                            isUnique = true;
                            break;
                        }
                    }
                    if (!isUnique)
                    {
                        arr_EquatList.Add(temp);
                    }
                    else
                    {
                        i--;
                    }
                }
            }
        }
        // In-place shuffle: each position swaps with a random position from itself to the end,
        // since the integer Random.Range excludes Count. The equation list below is shuffled the
        // same way, so the correct "244" entry lands anywhere.
        for (var i = 0; i < arr_JellyList.Count; i++)
        {
            var tempInt = arr_JellyList[i];
            var rand = Random.Range(i, arr_JellyList.Count);
            arr_JellyList[i] = arr_JellyList[rand];
            arr_JellyList[rand] = tempInt;
        }
        for (var i = 0; i < arr_EquatList.Count; i++)
        {
            var temp = arr_EquatList[i];
            var rand = Random.Range(i, arr_EquatList.Count);
            arr_EquatList[i] = arr_EquatList[rand];
            arr_EquatList[rand] = temp;
        }
        // NGUITools.AddChild instantiates answerObject under the spawner, so the newest node is
        // always the last child, which the next line reads back.
        for (answerInt = 0; answerInt < answerIntMax; answerInt++)
        {
            NGUITools.AddChild(answerSpawner, answerObject);
            var current = answerSpawner.transform.GetChild(answerSpawner.transform.childCount - 1);
            current.GetComponent<TweenPosition>().duration = duration;
            if (planetID == "204")
            {
                if (sQuestions.data.status.difficulty == "5")
                {
                    foreach (Transform t in current.transform.GetChild(0))
                    {
                        t.gameObject.SetActive(false);
                    }
                    current.GetComponent<UILabel>().text = arr_EquatList[answerInt];
                }
                else
                {
                    // Numbered "204" nodes get a zero-size widget, and their value is drawn as
                    // popcorn pieces arranged by JellyPopcornPosSet.
                    current.GetComponent<UIWidget>().height = current.GetComponent<UIWidget>().width = 0;
                    current.GetComponent<UILabel>().text = arr_JellyList[answerInt].ToString();
                    JellyPopcornPosSet(current.gameObject);
                }
            }
            else if (planetID == "244")
            {
                current.GetComponent<UILabel>().text = arr_EquatList[answerInt];
                // Difficulties 4 and 5 on "244" add a cake above the node at y 60 and hide every
                // child of the node's child 0.
                if (sQuestions.data.status.difficulty == "4" || sQuestions.data.status.difficulty == "5")
                {
                    NGUITools.AddChild(current.gameObject, cake);
                    current.GetChild(current.childCount - 1).localPosition = new Vector2(0, 60f);
                    foreach (Transform t in current.transform.GetChild(0))
                    {
                        t.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // Kebab layout for "244" difficulties below 4. The panel width used is 95% of
                    // child 0's width, and the count of pieces per kebab comes from the first term
                    // of the answer string.
                    var kebabPanel = current.transform.GetChild(0).gameObject;
                    var kebabPanelWidth = kebabPanel.GetComponent<UIWidget>().width * 0.95f;
                    var ansArr = arr_EquatList[answerInt].Split(new char[] { '+' });

                    current.GetComponent<UIWidget>().width = current.GetComponent<UIWidget>().height = 0;
                    var indexX = 0;
                    var indexY = 0;
                    // Positions are set on the children of the kebab prefab itself before any
                    // instance is made, so every kebab added below copies this grid. Pieces fill
                    // columns of five: indexY cycles 0 to 4, then indexX moves to the second
                    // column and later wraps back to 0. Spacing is 1.1 times a piece's size.
                    foreach (Transform t in kebab.transform)
                    {
                        float x;
                        // The offsets centre the grid: x is 0 for one column (under 6 pieces) and
                        // 1 for two, and y is the row count capped at 5. For 3 pieces the first
                        // sits half of 3 × 1.1 piece heights below centre.
                        if (int.Parse(ansArr[0]) < 6)
                        {
                            x = 0;
                        }
                        else
                        {
                            x = 1;
                        }
                        float y;
                        if (int.Parse(ansArr[0]) >= 5)
                        {
                            y = 5;
                        }
                        else
                        {
                            y = int.Parse(ansArr[0]);
                        }
                        t.localPosition = new Vector2(-t.GetComponent<UIWidget>().width * x * 1.1f / 2 + (t.GetComponent<UIWidget>().width * 1.1f) * indexX,
                            (-t.GetComponent<UIWidget>().height * y * 1.1f / 2 + t.GetComponent<UIWidget>().height * 1.1f * indexY));
                        if (indexY < 4)
                        {
                            indexY++;
                        }
                        else
                        {
                            indexY = 0;
                            if (indexX < 1)
                            {
                                indexX++;
                            }
                            else
                            {
                                indexX = 0;
                            }
                        }
                    }

                    // One kebab per term, centred in equal slots across the panel. With a width of
                    // 300 and 3 terms, each slot is 100 wide and the kebabs sit at x -100, 0 and
                    // 100, at y 50.
                    for (var i = 0; i < ansArr.Length; i++)
                    {
                        NGUITools.AddChild(kebabPanel, kebab);
                        var now = kebabPanel.transform.GetChild(kebabPanel.transform.childCount - 1).gameObject;
                        now.transform.localPosition = new Vector2(-kebabPanelWidth / 2 + (kebabPanelWidth / ansArr.Length) / 2 + (kebabPanelWidth / ansArr.Length) * i, 50f);
                        foreach (Transform t in now.transform)
                        {
                            t.gameObject.SetActive(false);
                        }
                        // Only the first N pieces are shown, N being the first term, so the kebab
                        // prefab needs at least that many children.
                        for (var j = 0; j < int.Parse(ansArr[0]); j++)
                        {
                            now.transform.GetChild(j).gameObject.SetActive(true);
                        }
                        // Five or more pieces get two skewers under the x of pieces 2 and 7, fewer
                        // get one under piece 2, always at y -47.5.
                        if (int.Parse(ansArr[0]) >= 5)
                        {
                            NGUITools.AddChild(now, skewer);
                            NGUITools.AddChild(now, skewer);
                            var now1 = now.transform.GetChild(now.transform.childCount - 2).gameObject;
                            var now2 = now.transform.GetChild(now.transform.childCount - 1).gameObject;
                            now1.transform.localPosition = new Vector2(now.transform.GetChild(2).localPosition.x, -47.5f);
                            now2.transform.localPosition = new Vector2(now.transform.GetChild(7).localPosition.x, -47.5f);
                        }
                        else
                        {
                            NGUITools.AddChild(now, skewer);
                            var now1 = now.transform.GetChild(now.transform.childCount - 1).gameObject;
                            now1.transform.localPosition = new Vector2(now.transform.GetChild(2).localPosition.x, -47.5f);
                        }
                    }
                    // One plus sign between each neighbouring pair of kebabs. It sits midway
                    // between kebab children i and i + 1 of the panel and is lowered by half its
                    // own height.
                    for (var i = 0; i < ansArr.Length - 1; i++)
                    {
                        NGUITools.AddChild(kebabPanel, plus);
                        if (i + 1 < ansArr.Length)
                        {
                            kebabPanel.transform.GetChild(kebabPanel.transform.childCount - 1).localPosition =
                            (new Vector2((kebabPanel.transform.GetChild(i).localPosition.x + kebabPanel.transform.GetChild(i + 1).localPosition.x) / 2,
                            kebabPanel.transform.GetChild(i).localPosition.y - plus.GetComponent<UIWidget>().height / 2));
                        }
                    }
                }
            }
            // The node name carries its label, for example "Answer Node (1+1)".
            current.name = "Answer Node (" + current.GetComponent<UILabel>().text + ")";
            // Nodes that carry a CurveTween_AlienFeeder are given the bowl as target, this
            // manager's GameObject and the current alien's Animator.
            if (current.GetComponent<CurveTween_AlienFeeder>() != null)
            {
                current.GetComponent<CurveTween_AlienFeeder>().target = bowl.gameObject;
                current.GetComponent<CurveTween_AlienFeeder>().gameManager = gameObject;
                current.GetComponent<CurveTween_AlienFeeder>().alienAnimator = currentAlienAnimator;
            }
        }
        // The arrows face and move according to the spawner's side. Left of the origin the
        // container is rotated and moves toward positive x; otherwise it is unrotated and moves
        // toward negative x.
        if (answerSpawner.transform.localPosition.x < 0)
        {
            arrowPanelsContainer.transform.localRotation = new Quaternion(0, 0, 180, 0);
            arrowPanelsContainer.GetComponent<TweenPosition>().to.x = Mathf.Abs(arrowPanelsContainer.GetComponent<TweenPosition>().to.x);
        }
        else
        {
            arrowPanelsContainer.transform.localRotation = Quaternion.identity;
            arrowPanelsContainer.GetComponent<TweenPosition>().to.x = -Mathf.Abs(arrowPanelsContainer.GetComponent<TweenPosition>().to.x);
        }
        arrowPanelsContainer.GetComponent<TweenPosition>().to.y = arrowPanelsContainer.GetComponent<TweenPosition>().to.y;
        // Matches the arrow speed to the node speed: nodes cover twice the spawner distance in
        // duration seconds. With the spawner at -400 and to.x at 200, this gives 8 × 200 / 800 = 2
        // s. The signs cancel on the other side too: 400 and -200 also give 2 s.
        arrowPanelsContainer.GetComponent<TweenPosition>().duration = duration * arrowPanelsContainer.GetComponent<TweenPosition>().to.x / (-answerSpawner.transform.localPosition.x * 2);
        arrowPanelsContainer.GetComponent<TweenPosition>().PlayForward();
        if (planetID == "244")
        {
            fastForward.GetComponent<BoxCollider2D>().enabled = true;
        }
        // Launch loop. Each pass restarts one node's tween from zero to twice the spawner
        // distance, gives its scale tween a random delay and length, waits 2 s, then waits a
        // further duration / 2 - 2 if positive, and moves to the next child, wrapping to 0 after
        // the last. At the default 8 s a node starts every 4 s, after one FastForward every 2 s.
        answerInt = 0;
        while (!object_CardCorrect.activeSelf && !object_CardWrong.activeSelf && !panel_Results.activeSelf)
        {
            var answerSpawner_Child = answerSpawner.transform.GetChild(answerInt);
            // The extra wait is read from the node's duration at launch time, so a speed change
            // only affects later launches.
            var wait = answerSpawner_Child.gameObject.GetComponent<TweenPosition>().duration / 2 - 2;
            answerSpawner_Child.GetComponent<TweenPosition>().from = Vector2.zero;
            answerSpawner_Child.GetComponent<TweenPosition>().to = new Vector2(-(answerSpawner.transform.localPosition.x) * 2, 0);
            answerSpawner_Child.GetComponent<TweenPosition>().ResetToBeginning();
            answerSpawner_Child.GetComponent<TweenPosition>().PlayForward();
            answerSpawner_Child.GetComponent<TweenScale>().delay = Random.Range(0.1f, 0.6f);
            answerSpawner_Child.GetComponent<TweenScale>().duration = Random.Range(0.3f, 0.6f);
            yield return new WaitForSeconds(2f);
            // Game_QuestionSubmit destroys every node, so the loop can also end here when no
            // children are left, as well as on the card or results check.
            if (answerSpawner.transform.childCount <= 0)
            {
                break;
            }
            if (wait > 0)
            {
                yield return new WaitForSeconds(wait);
            }
            if (answerInt >= answerSpawner.transform.childCount - 1)
            {
                answerInt = 0;
            }
            else
            {
                answerInt++;
            }
        }
        Debug.Log("Ans Stop Spawning");
    }

    /// <summary>
    /// Divides every node's travel time by 4 and recomputes the arrow duration from child 0 with
    /// the same ratio used in AnsSpawn. Calls compound (8 → 2 → 0.5), SlowDown undoes one call by
    /// multiplying by 4, and both are ignored during a submission.
    /// </summary>
    public void FastForward()
    {
        if (!bool_Submitting)
        {
            foreach (Transform t in answerSpawner.transform)
            {
                t.GetComponent<TweenPosition>().duration /= 4;
            }
            arrowPanelsContainer.GetComponent<TweenPosition>().duration = answerSpawner.transform.GetChild(0).GetComponent<TweenPosition>().duration * arrowPanelsContainer.GetComponent<TweenPosition>().to.x / (-answerSpawner.transform.localPosition.x * 2);
        }
    }

    public void SlowDown()
    {
        if (!bool_Submitting)
        {
            foreach (Transform t in answerSpawner.transform)
            {
                t.GetComponent<TweenPosition>().duration *= 4;
            }
            arrowPanelsContainer.GetComponent<TweenPosition>().duration = answerSpawner.transform.GetChild(0).GetComponent<TweenPosition>().duration * arrowPanelsContainer.GetComponent<TweenPosition>().to.x / (-answerSpawner.transform.localPosition.x * 2);
        }
    }
    #endregion

    #region [ < Game > ]
    /// <summary>
    /// Up to five questions are played (indices 0 to 4). Past them the run is posted instead of
    /// built; otherwise the question's counters, lists and both bar fills are reset before AnsSpawn
    /// starts.
    /// </summary>
    private void Game_QuestionSetup()
    {
        Debug.Log("Setting Up Question");
        if (int_QuestionInt > 4)
        {
            postResult();
        }
        else
        {
            wrongCount = 0;
            arr_AnsList.Clear();
            arr_JellyList.Clear();
            arr_EquatList.Clear();
            hungerBar.transform.GetChild(0).GetComponent<UIWidget>().height = sickBar.transform.GetChild(0).GetComponent<UIWidget>().height = 0;
            // The tutorial ignores sQuestions and uses fixed strings. Only "244" compares picks
            // against a, so its fixed "1+1" is the one pick counted as correct there.
            if (bool_TutorialBool)
            {
                if (planetID == "204")
                {
                    q = "1x2";
                    a = "1+1";
                }
                else if (planetID == "244")
                {
                    q = "2x1";
                    a = "1+1";
                }
            }
            else
            {
                q = sQuestions.data.questions[int_QuestionInt].question;
                a = sQuestions.data.questions[int_QuestionInt].answer;
            }
            StartCoroutine(AnsSpawn());
        }
    }

    /// <summary>
    /// Single entry point for ending a question. The flag blocks repeated calls while feedback
    /// plays, the fast-forward control is disabled on "244", the prompt tween is reset and all
    /// answer nodes are destroyed before the right feedback coroutine starts.
    /// </summary>
    public void Game_QuestionSubmit()
    {
        if (!bool_Submitting)
        {
            bool_Submitting = true;
            if (planetID == "244")
            {
                fastForward.GetComponent<BoxCollider2D>().enabled = false;
            }
            question_Label.GetComponent<TweenScale>().ResetToBeginning();
            foreach (Transform t in answerSpawner.transform)
            {
                Destroy(t.gameObject);
            }
            if (!bool_TutorialBool)
            {
                StartCoroutine(Game_QuestionSubmitIenum());
            }
            else
            {
                StartCoroutine(Tutorial_SubmitAnswer());
            }
        }
    }

    /// <summary>
    /// Plays feedback and records one real answer. The sequence is a variant delay, then the card,
    /// sounds and alien animation, 2 s of display, the answer record, the progress bar and the
    /// score pop, and finally either ending the run or setting up the next question.
    /// </summary>
    IEnumerator Game_QuestionSubmitIenum()
    {
        Debug.Log("Question Submit");
        Answer_AlienFeeder userAnswerAlienFeeder = new Answer_AlienFeeder();
        if (planetID == "204")
        {
            yield return new WaitForSeconds(0.4f);
        }
        else if (planetID == "244")
        {
            yield return new WaitForSeconds(2);
        }
        if (bool_QuestionCorrect)
        {
            object_CardCorrect.GetComponent<Animator>().enabled = true;
            object_CardCorrect.SetActive(true);
            userAnswerAlienFeeder.correct = "1";
            userCorrectCount++;
            GetComponent<AudioSource>().PlayOneShot(audio_Correct);
            GetComponent<AudioSource>().PlayOneShot(audio_Yay);
            if (planetID == "204")
            {
                alienActive.GetComponent<Animator>().SetInteger("stateInt", 2);
            }
            else if (planetID == "244")
            {
                alien.GetComponent<Animator>().Rebind();
                // The evolve clip follows the running correct count, so the second correct answer
                // plays "AlienTamer_Evolve2".
                alien.GetComponent<Animator>().Play("AlienTamer_Evolve" + (userCorrectCount));
            }
        }
        else
        {
            object_CardWrong.GetComponent<Animator>().enabled = true;
            object_CardWrong.SetActive(true);
            userAnswerAlienFeeder.correct = "0";
            GetComponent<AudioSource>().PlayOneShot(audio_Wrong);
            GetComponent<AudioSource>().PlayOneShot(audio_Nay);
            if (planetID == "204")
            {
                alienActive.GetComponent<Animator>().SetInteger("stateInt", 3);
            }
            else if (planetID == "244")
            {
                alien.GetComponent<Animator>().Rebind();
                alien.GetComponent<Animator>().Play("AlienTamer_Failed");
            }
        }
        yield return new WaitForSeconds(1f);
        if (planetID == "204" && !bool_QuestionCorrect)
        {
            alienActive.GetComponent<Animator>().SetInteger("stateInt", 4);
        }
        yield return new WaitForSeconds(1f);
        object_CardCorrect.SetActive(false);
        object_CardWrong.SetActive(false);
        object_CardCorrect.GetComponent<Animator>().enabled = object_CardWrong.GetComponent<Animator>().enabled = false;

        // int_QuestionInt is incremented only below, so the id here belongs to the question just
        // answered.
        userAnswerAlienFeeder.question_id = sQuestions.data.questions[int_QuestionInt].id;
        // This is the last value judged by AnswerListAdd: the number or computed sum on "204", the
        // expected string on "244".
        userAnswerAlienFeeder.answer = answer;
        userAnswerArr.Add(userAnswerAlienFeeder);

        // Receives the zero-based index of the question just finished together with its result.
        object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(int_QuestionInt, bool_QuestionCorrect);

        if (userCorrectCount > 0)
        {
            label_UserScore.GetComponent<UILabel>().text = userCorrectCount.ToString() + "000";
        }
        TweenScale.Begin(label_UserScore, 0.4f, new Vector3(1.3f, 1.3f, 1.3f));
        yield return new WaitForSeconds(0.4f);
        TweenScale.Begin(label_UserScore, 0.4f, Vector3.one);

        // Accuracy games end on the first wrong answer, with the correct count set to zero before
        // scoring.
        if (!bool_QuestionCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            userCorrectCount = 0;
            postResult();
        }
        else
        {
            // Moving to the next index before setup lets setup post the results once the index
            // reaches 5.
            int_QuestionInt++;
            Game_QuestionSetup();
        }
        // Cleared only after the next setup has started its AnsSpawn, so nothing can be submitted
        // until this coroutine ends.
        bool_Submitting = false;
    }

    /// <summary>
    /// Picks fixed popcorn positions for a numbered node from its label, which must parse as an
    /// integer. Difficulties 1 and 2 share one set of layouts and 3 and 4 another, and each case's
    /// list has exactly as many points as its number, from 1 to 20. Other difficulties clear the
    /// list, and a number outside 1 to 20 leaves the previous list in place.
    /// </summary>
    private void JellyPopcornArrSet(GameObject jelly)
    {
        var intOutput = int.Parse(jelly.GetComponent<UILabel>().text);
        if (sQuestions.data.status.difficulty == "1" || sQuestions.data.status.difficulty == "2")
        {
            switch (intOutput)
            {
                case 1:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (0, -50f)
                    };
                    break;
                case 2:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (30f, -50f),
                        new Vector2 (-30f, -50f)
                    };
                    break;
                case 3:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (0, -25f),
                        new Vector2 (-45f, -80f),
                        new Vector2 (45f, -80f)
                    };
                    break;
                case 4:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-30f, -25f),
                        new Vector2 (30f, -25f),
                        new Vector2 (-30f, -80f),
                        new Vector2 (30f, -80f)
                    };
                    break;
                case 5:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (0, 20f),
                        new Vector2 (-30f, -25f),
                        new Vector2 (30f, -25f),
                        new Vector2 (-30f, -80f),
                        new Vector2 (30f, -80f)
                    };
                    break;
                case 6:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-45f, -25f),
                        new Vector2 (-45f, -80f),
                        new Vector2 (0, -25f),
                        new Vector2 (0, -80f),
                        new Vector2 (45f, -25f),
                        new Vector2 (45f, -80f)
                    };
                    break;
                case 7:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (0, 20f),
                        new Vector2 (-45f, -25f),
                        new Vector2 (-45f, -80f),
                        new Vector2 (0, -25f),
                        new Vector2 (0, -80f),
                        new Vector2 (45f, -25f),
                        new Vector2 (45f, -80f)
                    };
                    break;
                case 8:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-60f, -25f),
                        new Vector2 (-60f, -80f),
                        new Vector2 (-20f, -25f),
                        new Vector2 (-20f, -80f),
                        new Vector2 (20f, -25f),
                        new Vector2 (20f, -80f),
                        new Vector2 (60f, -25f),
                        new Vector2 (60f, -80f)
                    };
                    break;
                case 9:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (0f, 20f),
                        new Vector2 (-60f, -25f),
                        new Vector2 (-60f, -80f),
                        new Vector2 (-20f, -25f),
                        new Vector2 (-20f, -80f),
                        new Vector2 (20f, -25f),
                        new Vector2 (20f, -80f),
                        new Vector2 (60f, -25f),
                        new Vector2 (60f, -80f)
                    };
                    break;
                case 10:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-90f, -25f),
                        new Vector2 (-90f, -80f),
                        new Vector2 (-45f, -25f),
                        new Vector2 (-45f, -80f),
                        new Vector2 (0f, -25f),
                        new Vector2 (0f, -80f),
                        new Vector2 (45f, -25f),
                        new Vector2 (45f, -80f),
                        new Vector2 (90f, -25f),
                        new Vector2 (90f, -80f)
                    };
                    break;
                case 11:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (0, -25f),
                        new Vector2 (-90f, -75f),
                        new Vector2 (-90f, -115f),
                        new Vector2 (-45f, -75f),
                        new Vector2 (-45f, -115f),
                        new Vector2 (0, -75f),
                        new Vector2 (0, -115f),
                        new Vector2 (45f, -75f),
                        new Vector2 (45f, -115f),
                        new Vector2 (90f, -75f),
                        new Vector2 (90f, -115f)
                    };
                    break;
                case 12:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-30f, -25f),
                        new Vector2 (30f, -25f),
                        new Vector2 (-90f, -75f),
                        new Vector2 (-90f, -115f),
                        new Vector2 (-45f, -75f),
                        new Vector2 (-45f, -115f),
                        new Vector2 (0, -75f),
                        new Vector2 (0, -115f),
                        new Vector2 (45f, -75f),
                        new Vector2 (45f, -115f),
                        new Vector2 (90f, -75f),
                        new Vector2 (90f, -115f)
                    };
                    break;
                case 13:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (0f, 20f),
                        new Vector2 (-30f, -20f),
                        new Vector2 (30f, -20f),
                        new Vector2 (-90f, -75f),
                        new Vector2 (-90f, -115f),
                        new Vector2 (-45f, -75f),
                        new Vector2 (-45f, -115f),
                        new Vector2 (0, -75f),
                        new Vector2 (0, -115f),
                        new Vector2 (45f, -75f),
                        new Vector2 (45f, -115f),
                        new Vector2 (90f, -75f),
                        new Vector2 (90f, -115f)
                    };
                    break;
                case 14:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-30f, 20f),
                        new Vector2 (30f, 20f),
                        new Vector2 (-30f, -20f),
                        new Vector2 (30f, -20f),
                        new Vector2 (-90f, -75f),
                        new Vector2 (-90f, -115f),
                        new Vector2 (-45f, -75f),
                        new Vector2 (-45f, -115f),
                        new Vector2 (0, -75f),
                        new Vector2 (0, -115f),
                        new Vector2 (45f, -75f),
                        new Vector2 (45f, -115f),
                        new Vector2 (90f, -75f),
                        new Vector2 (90f, -115f)
                    };
                    break;
                case 15:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (0, 45f),
                        new Vector2 (-25f, 5f),
                        new Vector2 (25f, 5f),
                        new Vector2 (-25f, -35f),
                        new Vector2 (25f, -35f),
                        new Vector2 (-90f, -90f),
                        new Vector2 (-90f, -130f),
                        new Vector2 (-45f, -90f),
                        new Vector2 (-45f, -130f),
                        new Vector2 (0, -90f),
                        new Vector2 (0, -130f),
                        new Vector2 (45f, -90f),
                        new Vector2 (45f, -130f),
                        new Vector2 (90f, -90f),
                        new Vector2 (90f, -130f)
                    };
                    break;
                case 16:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-45f, 5f),
                        new Vector2 (45f, 5f),
                        new Vector2 (0, 5f),
                        new Vector2 (0, -35f),
                        new Vector2 (-45f, -35f),
                        new Vector2 (45f, -35f),
                        new Vector2 (-90f, -75f),
                        new Vector2 (-90f, -115f),
                        new Vector2 (-45f, -75f),
                        new Vector2 (-45f, -115f),
                        new Vector2 (0, -75f),
                        new Vector2 (0, -115f),
                        new Vector2 (45f, -75f),
                        new Vector2 (45f, -115f),
                        new Vector2 (90f, -75f),
                        new Vector2 (90f, -115f)
                    };
                    break;
                case 17:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (0, 45f),
                        new Vector2 (-45f, 5f),
                        new Vector2 (45f, 5f),
                        new Vector2 (0, 5f),
                        new Vector2 (0, -35f),
                        new Vector2 (-45f, -35f),
                        new Vector2 (45f, -35f),
                        new Vector2 (-90f, -75f),
                        new Vector2 (-90f, -115f),
                        new Vector2 (-45f, -75f),
                        new Vector2 (-45f, -115f),
                        new Vector2 (0, -75f),
                        new Vector2 (0, -115f),
                        new Vector2 (45f, -75f),
                        new Vector2 (45f, -115f),
                        new Vector2 (90f, -75f),
                        new Vector2 (90f, -115f)
                    };
                    break;
                case 18:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-60f, 20f),
                        new Vector2 (60f, 20f),
                        new Vector2 (-60f, -20f),
                        new Vector2 (60f, -20f),
                        new Vector2 (-20f, 20f),
                        new Vector2 (20f, 20f),
                        new Vector2 (-20f, -20f),
                        new Vector2 (20f, -20f),
                        new Vector2 (-90f, -75f),
                        new Vector2 (-90f, -115f),
                        new Vector2 (-45f, -75f),
                        new Vector2 (-45f, -115f),
                        new Vector2 (0, -75f),
                        new Vector2 (0, -115f),
                        new Vector2 (45f, -75f),
                        new Vector2 (45f, -115f),
                        new Vector2 (90f, -75f),
                        new Vector2 (90f, -115f)
                    };
                    break;
                case 19:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (0, 45f),
                        new Vector2 (-60f, 5f),
                        new Vector2 (60f, 5f),
                        new Vector2 (-60f, -35f),
                        new Vector2 (60f, -35f),
                        new Vector2 (-20f, 5f),
                        new Vector2 (20f, 5f),
                        new Vector2 (-20f, -35f),
                        new Vector2 (20f, -35f),
                        new Vector2 (-90f, -75f),
                        new Vector2 (-90f, -115f),
                        new Vector2 (-45f, -75f),
                        new Vector2 (-45f, -115f),
                        new Vector2 (0, -75f),
                        new Vector2 (0, -115f),
                        new Vector2 (45f, -75f),
                        new Vector2 (45f, -115f),
                        new Vector2 (90f, -75f),
                        new Vector2 (90f, -115f)
                    };
                    break;
                case 20:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-90f, -20f),
                        new Vector2 (-90f, 20f),
                        new Vector2 (-45f, -20f),
                        new Vector2 (-45f, 20f),
                        new Vector2 (0f, -20f),
                        new Vector2 (0f, 20f),
                        new Vector2 (45f, -20f),
                        new Vector2 (45f, 20f),
                        new Vector2 (90f, -20f),
                        new Vector2 (90f, 20f),
                        new Vector2 (-90f, -75f),
                        new Vector2 (-90f, -115f),
                        new Vector2 (-45f, -75f),
                        new Vector2 (-45f, -115f),
                        new Vector2 (0, -75f),
                        new Vector2 (0, -115f),
                        new Vector2 (45f, -75f),
                        new Vector2 (45f, -115f),
                        new Vector2 (90f, -75f),
                        new Vector2 (90f, -115f)
                    };
                    break;
            }
        }
        else if (sQuestions.data.status.difficulty == "3" || sQuestions.data.status.difficulty == "4")
        {
            switch (intOutput)
            {
                case 1:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (50f, -50f)
                    };
                    break;
                case 2:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (45f, -50f),
                        new Vector2 (-45f, 0f)
                    };
                    break;
                case 3:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (0, 0),
                        new Vector2 (-45f, -40f),
                        new Vector2 (30f, -60f)
                    };
                    break;
                case 4:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-30f, -25f),
                        new Vector2 (30f, -25f),
                        new Vector2 (-65f, -80f),
                        new Vector2 (65f, -80f)
                    };
                    break;
                case 5:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-30f, -20f),
                        new Vector2 (0f, 10f),
                        new Vector2 (0f, -50f),
                        new Vector2 (30f, 40f),
                        new Vector2 (30f, -80f)
                    };
                    break;
                case 6:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-30f, -25f),
                        new Vector2 (30f, -25f),
                        new Vector2 (-30f, -70f),
                        new Vector2 (30f, -70f),
                        new Vector2 (-30f, 15f),
                        new Vector2 (30f, -115f)
                    };
                    break;
                case 7:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-60f, -20f),
                        new Vector2 (-20f, 10f),
                        new Vector2 (-20f, -50f),
                        new Vector2 (20f, 40f),
                        new Vector2 (20f, -80f),
                        new Vector2 (60f, 70f),
                        new Vector2 (60f, -100f)
                    };
                    break;
                case 8:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-60f, 5f),
                        new Vector2 (-60f, -115f),
                        new Vector2 (-30f, -25f),
                        new Vector2 (-30f, -85f),
                        new Vector2 (30f, -25f),
                        new Vector2 (30f, -85f),
                        new Vector2 (60f, 5f),
                        new Vector2 (60f, -115f)
                    };
                    break;
                case 9:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (0, -55f),
                        new Vector2 (-60f, 5f),
                        new Vector2 (-60f, -115f),
                        new Vector2 (-30f, -25f),
                        new Vector2 (-30f, -85f),
                        new Vector2 (30f, -25f),
                        new Vector2 (30f, -85f),
                        new Vector2 (60f, 5f),
                        new Vector2 (60f, -115f)
                    };
                    break;
                case 10:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-90f, -25f),
                        new Vector2 (-90f, -85f),
                        new Vector2 (-45f, 5f),
                        new Vector2 (-45f, -115f),
                        new Vector2 (0f, -35f),
                        new Vector2 (0f, -145f),
                        new Vector2 (45f, 5f),
                        new Vector2 (45f, -115f),
                        new Vector2 (90f, -25f),
                        new Vector2 (90f, -85f)
                    };
                    break;
                case 11:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (0, -50f),
                        new Vector2 (-90f, -25f),
                        new Vector2 (-90f, -85f),
                        new Vector2 (-45f, 5f),
                        new Vector2 (-45f, -115f),
                        new Vector2 (0, 35f),
                        new Vector2 (0f, -145f),
                        new Vector2 (45f, 5f),
                        new Vector2 (45f, -115f),
                        new Vector2 (90f, -25f),
                        new Vector2 (90f, -85f)
                    };
                    break;
                case 12:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-100f, -25f),
                        new Vector2 (-100f, -85f),
                        new Vector2 (-60f, -5f),
                        new Vector2 (-60f, -115f),
                        new Vector2 (-20f, 15f),
                        new Vector2 (-20f, -135f),
                        new Vector2 (20f, -5f),
                        new Vector2 (20f, -115f),
                        new Vector2 (60f, -25f),
                        new Vector2 (60f, -85f),
                        new Vector2 (100f, -10f),
                        new Vector2 (100f, -100f)
                    };
                    break;
                case 13:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-100f, -15f),
                        new Vector2 (-100f, -85f),
                        new Vector2 (-60f, -15f),
                        new Vector2 (-60f, -85f),
                        new Vector2 (-20f, -15f),
                        new Vector2 (-20f, -85f),
                        new Vector2 (20f, -15f),
                        new Vector2 (20f, -85f),
                        new Vector2 (-60f, -50f),
                        new Vector2 (-20f, -50f),
                        new Vector2 (20f, -50f),
                        new Vector2 (60f, -50f),
                        new Vector2 (100f, -50f)
                    };
                    break;
                case 14:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-90f, -15f),
                        new Vector2 (-90f, -85f),
                        new Vector2 (-45f, -15f),
                        new Vector2 (-45f, -85f),
                        new Vector2 (0, -15f),
                        new Vector2 (0, -85f),
                        new Vector2 (45f, -15f),
                        new Vector2 (45f, -85f),
                        new Vector2 (90f, -15f),
                        new Vector2 (90f, -85f),
                        new Vector2 (-67.5f, -50f),
                        new Vector2 (-22.5f, -50f),
                        new Vector2 (22.5f, -50f),
                        new Vector2 (67.5f, -50f)
                    };
                    break;
                case 15:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (0, 20f),
                        new Vector2 (-30f, -10f),
                        new Vector2 (30f, -10f),
                        new Vector2 (-70f, -40f),
                        new Vector2 (70f, -40f),
                        new Vector2 (-105f, -70f),
                        new Vector2 (105f, -70f),
                        new Vector2 (-140f, -110f),
                        new Vector2 (140f, -110f),
                        new Vector2 (-95f, -110f),
                        new Vector2 (95f, -110f),
                        new Vector2 (-60f, -110f),
                        new Vector2 (60f, -110f),
                        new Vector2 (-20f, -110f),
                        new Vector2 (20f, -110f)
                    };
                    break;
                case 16:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-100f, -25f),
                        new Vector2 (-100f, -80f),
                        new Vector2 (-60f, -25f),
                        new Vector2 (-60f, -80f),
                        new Vector2 (-20f, -25f),
                        new Vector2 (-20f, -80f),
                        new Vector2 (55f, 55f),
                        new Vector2 (20f, -80f),
                        new Vector2 (85f, 10f),
                        new Vector2 (60f, -80f),
                        new Vector2 (100f, -25f),
                        new Vector2 (100f, -80f),
                        new Vector2 (-20f, 20f),
                        new Vector2 (-20f, 65f),
                        new Vector2 (-20f, 110f),
                        new Vector2 (20f, 100f)
                    };
                    break;
                case 17:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-135f, -25f),
                        new Vector2 (-135f, -75f),
                        new Vector2 (-90f, -25f),
                        new Vector2 (-90f, -75f),
                        new Vector2 (0, -50f),
                        new Vector2 (-45f, -50f),
                        new Vector2 (-45f, -15f),
                        new Vector2 (-45f, -85f),
                        new Vector2 (-45f, 20f),
                        new Vector2 (-45f, -115f),
                        new Vector2 (0f, -100f),
                        new Vector2 (0f, 0f),
                        new Vector2 (45f, -20f),
                        new Vector2 (45f, -80f),
                        new Vector2 (90f, -35f),
                        new Vector2 (90f, -65f),
                        new Vector2 (135f, -50f)
                    };
                    break;
                case 18:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-90f, -5f),
                        new Vector2 (90f, -5f),
                        new Vector2 (-55f, 25f),
                        new Vector2 (55f, 25f),
                        new Vector2 (-20f, 55f),
                        new Vector2 (20f, 55f),
                        new Vector2 (-45f, -40f),
                        new Vector2 (-45f, -75f),
                        new Vector2 (-45f, -115f),
                        new Vector2 (-90f, -40f),
                        new Vector2 (-90f, -75f),
                        new Vector2 (-90f, -115f),
                        new Vector2 (90f, -40f),
                        new Vector2 (90f, -75f),
                        new Vector2 (90f, -115f),
                        new Vector2 (45f, -40f),
                        new Vector2 (45f, -75f),
                        new Vector2 (45f, -115f)
                    };
                    break;
                case 19:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-75f, 0f),
                        new Vector2 (75f, 0f),
                        new Vector2 (50f, 40),
                        new Vector2 (-50f, 40),
                        new Vector2 (25f, 80f),
                        new Vector2 (-25f, 80),
                        new Vector2 (0f, 50f),
                        new Vector2 (-20f, -15),
                        new Vector2 (20f, -15f),
                        new Vector2 (50f, -80f),
                        new Vector2 (-50f, -80f),
                        new Vector2 (100f, -35f),
                        new Vector2 (-100f, -35f),
                        new Vector2 (100f, -75f),
                        new Vector2 (-100f, -75f),
                        new Vector2 (-20f, -115f),
                        new Vector2 (20f, -115f),
                        new Vector2 (-60f, -115f),
                        new Vector2 (60f, -115f)
                    };
                    break;
                case 20:
                    arr_PopcornPos = new List<Vector2> {
                        new Vector2 (-90f, 55f),
                        new Vector2 (90f, 55f),
                        new Vector2 (-60f, 25f),
                        new Vector2 (60f, 25f),
                        new Vector2 (-30f, -5f),
                        new Vector2 (-30f, -65f),
                        new Vector2 (30f, -5f),
                        new Vector2 (30f, -65f),
                        new Vector2 (-60f, -95f),
                        new Vector2 (60f, -95f),
                        new Vector2 (-90f, -125f),
                        new Vector2 (90f, -125f),
                        new Vector2 (0f, 25f),
                        new Vector2 (0f, 55f),
                        new Vector2 (0f, -95f),
                        new Vector2 (0f, -125f),
                        new Vector2 (-60f, -20f),
                        new Vector2 (60f, -50),
                        new Vector2 (-60f, -50),
                        new Vector2 (60f, -20f)
                    };
                    break;
            }
        }
        else
        {
            arr_PopcornPos.Clear();
        }
    }

    /// <summary>
    /// Shows one popcorn piece per position. All children of child 0 are hidden first, then the
    /// first N are shown, placed and given a 0.5 s tween down 15 units from their spot. A piece at
    /// (0, -25) bobs to (0, -40). Child 0 needs at least 20 children for the largest layouts.
    /// </summary>
    private void JellyPopcornPosSet(GameObject jelly)
    {
        var popcornInt = 0;
        foreach (Transform t in jelly.transform.GetChild(0))
        {
            t.gameObject.SetActive(false);
        }
        JellyPopcornArrSet(jelly);
        for (; popcornInt < arr_PopcornPos.Count; popcornInt++)
        {
            var temp = jelly.transform.GetChild(0).transform.GetChild(popcornInt).gameObject;
            temp.SetActive(true);
            temp.transform.localPosition = arr_PopcornPos[popcornInt];
            temp.GetComponent<TweenPosition>().from = temp.transform.localPosition;
            temp.GetComponent<TweenPosition>().to = new Vector2(temp.transform.localPosition.x, temp.transform.localPosition.y - 15f);
            temp.GetComponent<TweenPosition>().duration = 0.5f;
        }
    }

    /// <summary>
    /// The callback is registered before the request coroutine starts, so a quick reply is not
    /// missed. The difficulty sent comes from the "playerSelectedDiff" preference and falls back to
    /// the string "NULL".
    /// </summary>
    public void GETQuestion()
    {
        ServerRequest sr = new ServerRequest();
        sr.Callback_GET += new ServerRequest.CallbackEventHandler(ConvertedReturnGETJSON);
        StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    /// <summary>
    /// Deserializes the reply into sQuestions, records its difficulty for this planet, shows the
    /// high score, then swaps the loading panel for the tutorial prompt. Both panel methods above
    /// depend on this having run.
    /// </summary>
    private void ConvertedReturnGETJSON(string jsonStr)
    {
        print("jsonStr : " + jsonStr);
        sQuestions = JsonConvert.DeserializeObject<JsonResponse_AlienFeeder>(jsonStr);
        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);
        if (GameSetting.isOnline())
        {
            // Online, the high score comes from the first top-score entry and is also sent to the
            // results page. With an empty list the label keeps its current text.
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

    private void useLocalData()
    {
        Debug.Log("Use LocalData");
        string str = GameSetting.GetLocalData(planetID, playerCurrentDifficulty);
        sQuestions = JsonConvert.DeserializeObject<JsonResponse_AlienFeeder>(str);
        if (sQuestions.status.ToString() != "success")
        {
            NGUIDebug.Log("Not able to get local Data " + planetID);
        }
        label_HighScore.GetComponent<UILabel>().text = "Offline";
        panel_Results.GetComponent<ResultPageScript>().setWorldScore("Offline");
    }

    /// <summary>
    /// Ends the run. It hides the progress bar and silences audio, scores the run from the correct
    /// count, the questions reached, the remaining timeBonus and 60, posts the result and shows the
    /// results page at once without waiting for the reply.
    /// </summary>
    private void postResult()
    {
        Debug.Log("game end and calculating score");
        object_ProgressBar.SetActive(false);
        GetComponent<AudioSource>().enabled = false;
        GameResult gr = new GameResult();
        // In an ACCURACY game that stops on a miss, the correct count is 0 and int_QuestionInt is
        // the failed question's index, for example 2 when the third question fails.
        gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), playerCurrentDifficulty, userCorrectCount, int_QuestionInt, timeBonus, 60);
        print("gr.userScore : " + gr.userScore);
        JsonResult_AlienFeeder jsonResult_AlienFeeder = new JsonResult_AlienFeeder();
        JSON_AlienFeeder_Badges jsonResultBadges_AlienFeeder = new JSON_AlienFeeder_Badges();
        // bool.ToString yields "True" or "False", so the badges and the pass status are sent as
        // those strings.
        jsonResultBadges_AlienFeeder.accuracy = gr.isAcquiredAccuracyBadge.ToString();
        jsonResultBadges_AlienFeeder.speed = gr.isAcquiredSpeedBadge.ToString();
        jsonResult_AlienFeeder.score = gr.userScore.ToString();
        jsonResult_AlienFeeder.status = gr.isPassed.ToString();
        jsonResult_AlienFeeder.difficulty = sQuestions.data.status.difficulty.ToString();
        jsonResult_AlienFeeder.badges = jsonResultBadges_AlienFeeder;
        jsonResult_AlienFeeder.answers = userAnswerArr;
        string str = JsonConvert.SerializeObject(jsonResult_AlienFeeder);

        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += new ServerRequest.CallbackEventHandler(sr_PostCallBack);
        // The POST uses the planet id from the server reply, not planetID.
        StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), str));
        panel_Results.SetActive(true);
        panel_GUI.gameObject.SetActive(false);
        panel_Game.gameObject.SetActive(false);
        panel_Results.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(), gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, playerCurrentDifficulty, gameTitle, rankNameArr, label_HighScore.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
    }

    /// <summary>
    /// The server's reply to the posted result is only logged.
    /// </summary>
    private void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }
    #endregion

    #region [ < Class - Alien Feeder > ]
    /// <summary>
    /// Newtonsoft.Json matches these property names to JSON keys by name. Apart from the nested
    /// objects and lists, every value is kept as a string.
    /// </summary>
    public class JsonResponse_AlienFeeder
    {
        public string status { get; set; }
        public ResponseData_AlienFeeder data { get; set; }
    }

    /// <summary>
    /// The questions list is indexed by int_QuestionInt from 0 to 4, so a full run reads five
    /// entries.
    /// </summary>
    public class ResponseData_AlienFeeder
    {
        public ResponsePlanet_AlienFeeder planet { get; set; }
        public ResponseStatus_AlienFeeder status { get; set; }
        public ResponseCoinReward coin_rewards { get; set; }
        public List<ResponsePlanetTopScore_AlienFeeder> planet_top_score { get; set; }
        public List<ResponseQuestions_AlienFeeder> questions { get; set; }
    }


    /// <summary>
    /// Its id identifies the planet for scoring, for the POST and for the results page.
    /// </summary>
    public class ResponsePlanet_AlienFeeder
    {
        public string id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string parameters { get; set; }
        public string question_count { get; set; }
        public ResponseBadges_AlienFeeder badges { get; set; }
    }

    public class ResponseBadges_AlienFeeder
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
        public string score_mul_base { get; set; }
        public string score_mul_accuracy { get; set; }
        public string score_mul_speed { get; set; }
    }

    /// <summary>
    /// difficulty holds "1" to "5" and selects the parity rule, alien, layouts and node contents
    /// throughout the game.
    /// </summary>
    public class ResponseStatus_AlienFeeder
    {
        public string star { get; set; }
        public string difficulty { get; set; }
        public string top_score { get; set; }
    }

    /// <summary>
    /// Only the score of the first entry is read, for the high-score label and the results page.
    /// </summary>
    public class ResponsePlanetTopScore_AlienFeeder
    {
        public string nickname1 { get; set; }
        public string nickname2 { get; set; }
        public string avatar { get; set; }
        public string score { get; set; }
    }

    /// <summary>
    /// question becomes q, answer becomes a, and id goes into the answer record when the question
    /// is submitted.
    /// </summary>
    public class ResponseQuestions_AlienFeeder
    {
        public string id { get; set; }
        public string question { get; set; }
        public string answer { get; set; }
        public string difficulty { get; set; }
    }

    public class QuestionSubject_AlienFeeder
    {
        public string subject_code { get; set; }
        public string name { get; set; }
        public string description { get; set; }
    }

    /// <summary>
    /// Body of the result POST, built and serialized in postResult; answers is userAnswerArr.
    /// </summary>
    public class JsonResult_AlienFeeder
    {
        public string score { get; set; }
        public string status { get; set; }
        public string difficulty { get; set; }
        public JSON_AlienFeeder_Badges badges { get; set; }
        public List<Answer_AlienFeeder> answers { get; set; }
    }

    /// <summary>
    /// Each holds "True" or "False" from the computed game result.
    /// </summary>
    public class JSON_AlienFeeder_Badges
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
    }

    /// <summary>
    /// correct is "1" or "0", set in Game_QuestionSubmitIenum.
    /// </summary>
    public class Answer_AlienFeeder
    {
        public string question_id { get; set; }
        public string answer { get; set; }
        public string correct { get; set; }
    }
    #endregion
}
