/*
 * Runs a five-question long-division minigame in which the player picks each quotient digit of a
 * four-digit dividend with arrow buttons, then picks the remainder. Start requests the questions,
 * and ConvertedReturnGETJSON copies them into Q1 to Q5 and shows the tutorial prompt, whose
 * buttons call ResetLevel to lay out the current level. Submit checks the chosen digit for the
 * current stage and raises flags that Update plays out as timed drill and dirt animations, sharing
 * timer and tempnum between steps. A win or loss makes Update increment level and call ResetLevel,
 * which posts the recorded answers and score once level passes 5.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

using System.Text;
using Newtonsoft.Json;

/// <summary>
/// All game state lives on this one MonoBehaviour: the UI wired in the inspector, the per-question
/// lists, and the boolean flags that Update polls each frame to sequence the animations that follow
/// each Submit.
/// </summary>
public class DrillerManager : MonoBehaviour
{
    /// <summary>
    /// One shared source plays every effect: each sound assigns its clip and then calls Play, so
    /// starting a new sound cuts off the one before it.
    /// </summary>
    public AudioSource sfxaudiosource;
    /// <summary>
    /// Holds nine segments, three for each point of health. At health 2 Submit hides indices 0 to
    /// 2, at health 1 it hides 0 to 5, and at 0 it hides all nine. ResetLevel turns all nine back
    /// on.
    /// </summary>
    public List<GameObject> healthbar = new List<GameObject>();
    /// <summary>
    /// Clips are played by index: 0 on each brick break and on the final break, 1 when the laser
    /// phase of a stage starts, and 2 at 0.9 s into that phase.
    /// </summary>
    public List<AudioClip> sfxaudioclips = new List<AudioClip>();
    /// <summary>
    /// Faded by Update two seconds after ResetLevel makes divisionoverlaypanel fully opaque again
    /// and sets divisionoverlayout.
    /// </summary>
    public TweenAlpha divisionoverlay;
    public UIPanel divisionoverlaypanel;
    public Animator BrickAnim;
    public Animator LaserAnim;
    /// <summary>
    /// Show the quotient digits accepted so far. ResetLevel puts "?" in the first one, and Update
    /// puts "?" in each later one when its stage opens.
    /// </summary>
    public UILabel Answer1label;
    public UILabel Answer2label;
    public UILabel Answer3label;
    public UILabel Answer4label;
    /// <summary>
    /// ResetLevel fills these with the four dividend digits. During stages 1 to 3, Update
    /// overwrites the first three with the running differences left after each product is
    /// subtracted.
    /// </summary>
    public UILabel Drill1label;
    public UILabel Drill2label;
    public UILabel Drill3label;
    public UILabel Drill4label;
    /// <summary>
    /// Each one first shows the product of a quotient digit and the divisor, split over two columns
    /// when the product has two digits. Later it shows the amount carried forward after
    /// subtraction. A single space blanks a column whose drill label has reached 0.
    /// </summary>
    public UILabel Dirt1label;
    public UILabel Dirt2label;
    public UILabel Dirt3label;
    public UILabel Dirt4label;
    /// <summary>
    /// Copies of the dividend digits made by ResetLevel. They are hidden there and shown 2.5 s into
    /// stage 1, just as the Drill labels start to change, so the original digits stay visible.
    /// </summary>
    public UILabel SubDrill1;
    public UILabel SubDrill2;
    public UILabel SubDrill3;
    public UILabel SubDrill4;
    /// <summary>
    /// Holds the divisor as text. Every product in Submit and Update is recomputed by parsing this
    /// label, so it must hold an integer for as long as a level runs.
    /// </summary>
    public UILabel Divisorlabel;
    /// <summary>
    /// The digit the player has chosen. Submit, skip and both arrow methods parse it with
    /// int.Parse. InputLabel2 mirrors it for display.
    /// </summary>
    public UILabel InputLabel;
    public UILabel InputLabel2;
    public UILabel tutoriallabel;
    public UILabel userscore;

    public GameObject bgmplayer;
    public GameObject TreasureRoom;
    public GameObject InputBox;
    /// <summary>
    /// Hidden by ResetLevel and shown at the end of stage 4, when input switches to the remainder.
    /// </summary>
    public GameObject remainderlabel;
    public GameObject Dirt1;
    public GameObject Dirt2;
    public GameObject Dirt3;
    public GameObject Dirt4;
    public GameObject Drill1;
    public GameObject Drill2;
    public GameObject Drill3;
    public GameObject Drill4;
    /// <summary>
    /// Shifted sideways at the last stage when the third drill label is 0. ResetLevel puts it back
    /// at its start position.
    /// </summary>
    public GameObject dirt;
    public GameObject panelfeedback;
    /// <summary>
    /// Shown by Update during the win and lose sequences and hidden again when the next level
    /// loads.
    /// </summary>
    public GameObject wincard;
    public GameObject wrongcard;
    public GameObject panel1;
    public GameObject panel2;
    public GameObject bg;
    /// <summary>
    /// Shown by Start and again once the questions have loaded. Its buttons call AcceptTutorial or
    /// Denytutorial, and either choice is what first calls ResetLevel.
    /// </summary>
    public GameObject paneltutorialconfirm;
    public GameObject paneltutorial;
    /// <summary>
    /// Activated by the win sequence. While it is active, any held key or mouse button hides
    /// paneltutorial, which the win sequence waits on before loading the next level.
    /// </summary>
    public GameObject endtutoriallabel;
    /// <summary>
    /// Both overlays are cleared by ResetLevel and shown again only when tutorial is true.
    /// </summary>
    public GameObject Increaseoverlay;
    public GameObject decreaseoverlay;
    /// <summary>
    /// Question number: values 1 to 5 select Q1 to Q5 and server question index level - 1. It is
    /// set to 1 when questions load and raised after each win or loss, and a value above 5 makes
    /// ResetLevel post the result. A tutorial win sets it to 0, so the increment that follows
    /// brings it back to 1.
    /// </summary>
    public int level;

    /// <summary>
    /// Scratch integer shared by the arrow methods, Submit and Update. Within a stage, Update
    /// stores the drill value in it at the 2.5 s step and subtracts the product again at the 3.5 s
    /// step, so those two steps must run in that order.
    /// </summary>
    private int tempnum;
    /// <summary>
    /// Keeps the player's chosen digit while skip submits 0.
    /// </summary>
    private int tempnum1;

    /// <summary>
    /// Copied from the first question's difficulty when the questions load. ResetLevel uses it to
    /// pick the tutorial question, and postResult sends it with the result.
    /// </summary>
    public int difficulty;
    /// <summary>
    /// Reset to 3 for each level. Each wrong digit in stages 1 to 4 costs one, and reaching 0 loses
    /// the level. A wrong remainder in stage 5 loses the level whatever health is left.
    /// </summary>
    public int health;

    /// <summary>
    /// Counts the levels won through a level branch of stage 5. Update shows it times 1000 as the
    /// score, and postResult passes it to the score calculation.
    /// </summary>
    private int NumOfCorrect = 0;
    /// <summary>
    /// Seconds since the current animation phase began, advanced by Update. It is reset to 0 at
    /// each stage change and at the end of each win or loss, because the drill, win and lose
    /// sequences all read it.
    /// </summary>
    public float timer;

    /// <summary>
    /// Master flag. While it is true, Update advances timer and runs the steps for the current
    /// stage, and drilldirt1 to drilldirt4 select the laser phase of stages 1 to 4. Submit sets it
    /// on a correct digit, and the last step of each stage clears it.
    /// </summary>
    private bool drilldirt;
    private bool drilldirt1;
    private bool drilldirt2;
    private bool drilldirt3;
    private bool drilldirt4;

    /// <summary>
    /// Set when the laser phase of a stage ends at 2 s. At 3.5 s each one triggers the move to the
    /// next column and the stage increment.
    /// </summary>
    private bool drill1rest;
    private bool drill2rest;
    private bool drill3rest;
    private bool drill4rest;

    /// <summary>
    /// Set by a correct digit in stages 1 to 3. At 2.5 s Update subtracts the product from the
    /// drill labels once and then clears the flag.
    /// </summary>
    private bool changedrillnum1;
    private bool changedrillnum2;
    private bool changedrillnum3;

    /// <summary>
    /// Guard the three stage 4 steps: drill4p1 the first frame, drill4p2 the layout at 1.3 s, and
    /// drill4p3 the hand-over to stage 5 at 2 s.
    /// </summary>
    private bool drill4p1;
    private bool drill4p2;
    private bool drill4p3;

    private bool reset;
    /// <summary>
    /// True while the fixed tutorial question is being played. AcceptTutorial sets it, and any
    /// correct remainder clears it.
    /// </summary>
    private bool tutorial;
    /// <summary>
    /// Blocks the arrow buttons and Submit while an animation plays. Submit sets it on entry. It is
    /// cleared again after a wrong digit or when the next stage opens, and Update sets it on every
    /// frame of a loss.
    /// </summary>
    private bool disableinput;
    /// <summary>
    /// Start Update's end-of-level sequences. Each sequence runs on timer and loads the next level
    /// at 3 s.
    /// </summary>
    private bool win;
    private bool lose;

    /// <summary>
    /// Let the 1 s step of the win or lose sequence run only once per level. ResetLevel sets both
    /// back to true.
    /// </summary>
    private bool win1;
    private bool lose1;

    /// <summary>
    /// Make the laser start and the sound at 0.9 s play once per stage. Both are cleared at 2 s,
    /// when the laser phase ends.
    /// </summary>
    private bool lasersound;
    private bool lasersound1;

    /// <summary>
    /// Each list holds one question as dividend, divisor, quotient and remainder, in that order.
    /// ConvertedReturnGETJSON writes the values by index, which does not grow a List, so each list
    /// must already have four entries. ResetLevel reads four characters of the dividend, so the
    /// dividend needs at least four digits.
    /// </summary>
    public List<int> Q1 = new List<int>();
    public List<int> Q2 = new List<int>();
    public List<int> Q3 = new List<int>();
    public List<int> Q4 = new List<int>();
    public List<int> Q5 = new List<int>();
    /// <summary>
    /// Same layout as Q1, overwritten by ResetLevel with a fixed question for difficulty 1 to 5.
    /// </summary>
    public List<int> questiontutorial = new List<int>();

    /// <summary>
    /// Set by ResetLevel. Update counts divisionoverlaytimer up to 2 s, then restarts the overlay
    /// tween and clears this flag.
    /// </summary>
    private bool divisionoverlayout;

    /// <summary>
    /// Values 1 to 4 mean the player is choosing quotient digit 1 to 4, and 5 means the remainder.
    /// Update increments it when each stage's animation ends, and ResetLevel sets it back to 1.
    /// </summary>
    public int stage;
    private float divisionoverlaytimer;

    /// <summary>
    /// split is reused for every digit lookup. The numbers it splits contain no spaces, so Split('
    /// ') returns one element and split[0][i] is the character at position i.
    /// </summary>
    private string tempstr;
    private string[] split;

    private TweenPosition fail1;
    private TweenPosition fail2;
    /// <summary>
    /// Restarted from the beginning on every wrong digit, so the shake replays even if the last one
    /// has not finished.
    /// </summary>
    public TweenPosition failshake;
    public TweenPosition failshake2;

    /// <summary>
    /// Sent with the question request and with the result post, and used as the key when the planet
    /// difficulty is stored.
    /// </summary>
    public string planetID;
    public string gameTitle;

    //comms
    private string GETQuestionUrl;
    private string POSTAnswerUrl;
    /// <summary>
    /// Parsed question response. Its question ids are attached to every recorded answer, so it must
    /// be loaded before Submit can record anything.
    /// </summary>
    private JsonResponse_P201 sQuestions;

    public GameObject label_UserScore;
    /// <summary>
    /// Shows the planet top score or "Offline". postResult also passes its text to the result page.
    /// </summary>
    public GameObject label_HighScore;
    public GameObject panel_Results;
    public GameObject panel_Loading;
    /// <summary>
    /// Its ProgressBar receives the zero-based question index and a success flag once per level,
    /// outside the tutorial.
    /// </summary>
    public GameObject object_ProgressBar;

    //scores
    private int userCorrectCount;
    /// <summary>
    /// The server's current difficulty as text. It is stored for the planet and passed to the score
    /// calculation.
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
    /// Counts down by frame time from 240 from the moment the component starts, loading and
    /// tutorial included, and is passed to the score calculation. Nothing clamps it, so it can go
    /// below 0.
    /// </summary>
    private float timeBonus = 240f;
    /// <summary>
    /// Passed to the result page together with the computed rank.
    /// </summary>
    public string[] rankNameArr = { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };
    /// <summary>
    /// Answers posted at the end of the game. An entry is added for each loss by health at stage 1,
    /// 2 or 4, for each correct remainder in a level branch, and for each wrong remainder while
    /// tutorial is false.
    /// </summary>
    private List<Answer_StandardAlgorithm> userAnswerArr = new List<Answer_StandardAlgorithm>();

    /// <summary>
    /// Accepts the tutorial. It shows the tutorial panel and sets tutorial before calling
    /// ResetLevel, so ResetLevel replaces the level's digits with the fixed tutorial question.
    /// </summary>
    public void AcceptTutorial()
    {
        paneltutorialconfirm.SetActive(false);
        paneltutorial.SetActive(true);
        tutorial = true;
        ResetLevel();

    }
    /// <summary>
    /// Skips the tutorial and lays out the current level, which ConvertedReturnGETJSON has set to
    /// 1.
    /// </summary>
    public void Denytutorial()
    {
        paneltutorialconfirm.SetActive(false);
        tutorial = false;
        ResetLevel();
    }

    /// <summary>
    /// Steps the chosen digit down and wraps below 0 to 9: 0 becomes -1, which is shown as "9". It
    /// relies on InputLabel holding an integer; ResetLevel sets it to "1" and stage 4 sets it to
    /// "0".
    /// </summary>
    public void DecreaseInput()
    {
        if (disableinput == false)
        {
            tempnum = int.Parse(InputLabel.text);
            tempnum -= 1;
            InputLabel.text = tempnum.ToString();
            if (tempnum < 0)
            {
                InputLabel.text = "9";
            }
            InputLabel2.text = InputLabel.text;
        }

    }

    /// <summary>
    /// Steps the chosen digit up. From 9 it shows "1" rather than "0", so 0 can be reached only by
    /// stepping down from 1.
    /// </summary>
    public void IncreaseInput()
    {
        if (disableinput == false)
        {
            tempnum = int.Parse(InputLabel.text);
            tempnum += 1;
            InputLabel.text = tempnum.ToString();
            if (tempnum >= 10)
            {
                InputLabel.text = "1";
            }
            InputLabel2.text = InputLabel.text;
        }

    }

    /// <summary>
    /// Checks the chosen digit for the current stage. In stages 1 to 4 it compares the digit with
    /// the matching character of the quotient, padded to four characters. A match stores the digit
    /// and its product and sets the flags that Update animates; a miss costs health. Stage 5
    /// compares the digit with the remainder and ends the level either way.
    /// </summary>
    public void Submit()
    {
        if (disableinput == false)
        {
            tutoriallabel.text = GameSetting.GetLocalizedString("Tap the < or > arrow to navigate to find the number you need");
            disableinput = true;
            split.Initialize();
            // Quotients of 1000 or more already have four digits. Smaller ones get a leading zero
            // so that character i lines up with dividend digit i. Example: 840 for 5041 / 6
            // becomes "0840", so stage 1 expects 0 and stage 2 expects 8.
            if (tutorial == true)
            {
                if (questiontutorial[2] >= 1000)
                {
                    split = questiontutorial[2].ToString().Split(' ');
                }
                else
                {
                    tempstr = "0" + questiontutorial[2].ToString();
                    split = tempstr.Split(' ');
                }
            }
            else if (level == 1)
            {
                if (Q1[2] >= 1000)
                {
                    split = Q1[2].ToString().Split(' ');
                }
                else
                {
                    tempstr = "0" + Q1[2].ToString();
                    split = tempstr.Split(' ');
                }
            }
            else if (level == 2)
            {
                if (Q2[2] >= 1000)
                {
                    split = Q2[2].ToString().Split(' ');
                }
                else
                {
                    tempstr = "0" + Q2[2].ToString();
                    split = tempstr.Split(' ');
                }
            }
            else if (level == 3)
            {
                if (Q3[2] >= 1000)
                {
                    split = Q3[2].ToString().Split(' ');
                }
                else
                {
                    tempstr = "0" + Q3[2].ToString();
                    split = tempstr.Split(' ');
                }
            }
            else if (level == 4)
            {
                if (Q4[2] >= 1000)
                {
                    split = Q4[2].ToString().Split(' ');
                }
                else
                {
                    tempstr = "0" + Q4[2].ToString();
                    split = tempstr.Split(' ');
                }
            }
            else if (level == 5)
            {
                if (Q5[2] >= 1000)
                {
                    split = Q5[2].ToString().Split(' ');
                }
                else
                {
                    tempstr = "0" + Q5[2].ToString();
                    split = tempstr.Split(' ');
                }
            }

            // Stage 1 checks the first quotient digit. On a match, Update later subtracts that
            // digit times the divisor from the first dividend digit.
            if (stage == 1)
            {
                // First character of the padded quotient, converted back to a number.
                tempnum = int.Parse(split[0][0].ToString());
                Debug.Log(tempnum);
                if (int.Parse(InputLabel.text) == tempnum)
                {
                    tutoriallabel.text = GameSetting.GetLocalizedString("Tap the < or > arrow to navigate to find the number you need");
                    Answer1label.text = InputLabel.text;
                    drilldirt = true;
                    drilldirt1 = true;
                    changedrillnum1 = true;
                }
                else
                {
                    // Each miss costs one health. The bar keeps six segments at health 2 and three
                    // at health 1, and the warning text changes with it.
                    health = health - 1;
                    if (health == 2)
                    {
                        tutoriallabel.text = GameSetting.GetLocalizedString("Be careful! That was the wrong value!");
                        healthbar[0].SetActive(false);
                        healthbar[1].SetActive(false);
                        healthbar[2].SetActive(false);
                        healthbar[3].SetActive(true);
                        healthbar[4].SetActive(true);
                        healthbar[5].SetActive(true);
                        healthbar[6].SetActive(true);
                        healthbar[7].SetActive(true);
                        healthbar[8].SetActive(true);
                    }
                    if (health == 1)
                    {
                        tutoriallabel.text = GameSetting.GetLocalizedString("Watch out! The drill may not take much more!");
                        healthbar[0].SetActive(false);
                        healthbar[1].SetActive(false);
                        healthbar[2].SetActive(false);
                        healthbar[3].SetActive(false);
                        healthbar[4].SetActive(false);
                        healthbar[5].SetActive(false);
                        healthbar[6].SetActive(true);
                        healthbar[7].SetActive(true);
                        healthbar[8].SetActive(true);
                    }
                    // At zero health the level is lost. lose starts Update's lose sequence, and an
                    // answer with the current level's question id is recorded; during the tutorial
                    // the id still comes from sQuestions by level.
                    if (health <= 0)
                    {
                        tutoriallabel.text = GameSetting.GetLocalizedString("Oh no! You were so close. Try again.");
                        healthbar[0].SetActive(false);
                        healthbar[1].SetActive(false);
                        healthbar[2].SetActive(false);
                        healthbar[3].SetActive(false);
                        healthbar[4].SetActive(false);
                        healthbar[5].SetActive(false);
                        healthbar[6].SetActive(false);
                        healthbar[7].SetActive(false);
                        healthbar[8].SetActive(false);
                        lose = true;

                        Answer_StandardAlgorithm tempanswer = new Answer_StandardAlgorithm();

                        if (level == 1)
                        {
                            tempanswer.question_id = sQuestions.data.questions[0].id;
                        }
                        if (level == 2)
                        {
                            tempanswer.question_id = sQuestions.data.questions[1].id;
                        }
                        if (level == 3)
                        {
                            tempanswer.question_id = sQuestions.data.questions[2].id;
                        }
                        if (level == 4)
                        {
                            tempanswer.question_id = sQuestions.data.questions[3].id;
                        }
                        if (level == 5)
                        {
                            tempanswer.question_id = sQuestions.data.questions[4].id;
                        }
                        tempanswer.answer = ("thousands answered wrong " + InputLabel.text);
                        tempanswer.correct = "0";
                        userAnswerArr.Add(tempanswer);
                        Debug.Log("count" + userAnswerArr.Count);
                    }
                    // Input is re-enabled so the player can try the same digit again. If lose was
                    // just set, Update disables input again on the next frame.
                    disableinput = false;
                    Debug.Log("WRONG");
                    // Both shake tweens are rewound and replayed on every miss.
                    failshake.enabled = true;
                    failshake.ResetToBeginning();
                    failshake.PlayForward();
                    failshake2.enabled = true;
                    failshake2.ResetToBeginning();
                    failshake2.PlayForward();
                }
            }
            else if (stage == 2)
            {
                // Stage 2 checks the second quotient digit and builds its product here, so the
                // dirt labels are ready when Update reveals them.
                tutoriallabel.text = GameSetting.GetLocalizedString("Tap the < or > arrow to navigate to find the number you need");

                tempnum = int.Parse(split[0][1].ToString());
                if (int.Parse(InputLabel.text) == tempnum)
                {
                    Answer2label.text = InputLabel.text;
                    Dirt2label.text = (int.Parse(Answer2label.text) * int.Parse(Divisorlabel.text)).ToString();
                    // A two-digit product is split over the previous and current dirt columns.
                    // Example: 8 times 6 is 48, so Dirt1label shows 4 and Dirt2label shows 8.
                    if (int.Parse(Dirt2label.text) >= 10)
                    {
                        split = Dirt2label.text.Split(' ');
                        Dirt1label.text = split[0][0].ToString();
                        Dirt2label.text = split[0][1].ToString();
                    }

                    // Kept hidden until Update enables it 1.2 s into the laser phase.
                    Dirt2label.enabled = false;
                    drilldirt = true;
                    drilldirt2 = true;
                    changedrillnum2 = true;
                }
                else
                {
                    health = health - 1;
                    if (health == 2)
                    {
                        tutoriallabel.text = GameSetting.GetLocalizedString("Be careful! That was the wrong value!");
                        healthbar[0].SetActive(false);
                        healthbar[1].SetActive(false);
                        healthbar[2].SetActive(false);
                        healthbar[3].SetActive(true);
                        healthbar[4].SetActive(true);
                        healthbar[5].SetActive(true);
                        healthbar[6].SetActive(true);
                        healthbar[7].SetActive(true);
                        healthbar[8].SetActive(true);
                    }
                    if (health == 1)
                    {
                        tutoriallabel.text = GameSetting.GetLocalizedString("Watch out! The drill may not take much more!");
                        healthbar[0].SetActive(false);
                        healthbar[1].SetActive(false);
                        healthbar[2].SetActive(false);
                        healthbar[3].SetActive(false);
                        healthbar[4].SetActive(false);
                        healthbar[5].SetActive(false);
                        healthbar[6].SetActive(true);
                        healthbar[7].SetActive(true);
                        healthbar[8].SetActive(true);
                    }
                    if (health <= 0)
                    {
                        tutoriallabel.text = GameSetting.GetLocalizedString("Oh no! You were so close. Try again.");
                        healthbar[0].SetActive(false);
                        healthbar[1].SetActive(false);
                        healthbar[2].SetActive(false);
                        healthbar[3].SetActive(false);
                        healthbar[4].SetActive(false);
                        healthbar[5].SetActive(false);
                        healthbar[6].SetActive(false);
                        healthbar[7].SetActive(false);
                        healthbar[8].SetActive(false);
                        lose = true;

                        Answer_StandardAlgorithm tempanswer = new Answer_StandardAlgorithm();

                        if (level == 1)
                        {
                            tempanswer.question_id = sQuestions.data.questions[0].id;
                        }
                        if (level == 2)
                        {
                            tempanswer.question_id = sQuestions.data.questions[1].id;
                        }
                        if (level == 3)
                        {
                            tempanswer.question_id = sQuestions.data.questions[2].id;
                        }
                        if (level == 4)
                        {
                            tempanswer.question_id = sQuestions.data.questions[3].id;
                        }
                        if (level == 5)
                        {
                            tempanswer.question_id = sQuestions.data.questions[4].id;
                        }
                        tempanswer.answer = ("Hundreds answered wrong" + InputLabel.text);
                        tempanswer.correct = "0";
                        userAnswerArr.Add(tempanswer);
                        Debug.Log("count" + userAnswerArr.Count);
                    }
                    disableinput = false;
                    Debug.Log("WRONG");
                    failshake.enabled = true;
                    failshake.ResetToBeginning();
                    failshake.PlayForward();
                    failshake2.enabled = true;
                    failshake2.ResetToBeginning();
                    failshake2.PlayForward();
                }

            }
            else if (stage == 3)
            {
                // Stage 3 repeats stage 2 one column to the right. Example: 4 times 6 is 24, which
                // puts 2 under the second digit and 4 under the third.
                tutoriallabel.text = GameSetting.GetLocalizedString("Tap the < or > arrow to navigate to find the number you need");

                tempnum = int.Parse(split[0][2].ToString());
                if (int.Parse(InputLabel.text) == tempnum)
                {
                    Answer3label.text = InputLabel.text;
                    Dirt3label.text = (int.Parse(Answer3label.text) * int.Parse(Divisorlabel.text)).ToString();
                    if (int.Parse(Dirt3label.text) >= 10)
                    {
                        split = Dirt3label.text.Split(' ');
                        Dirt2label.text = split[0][0].ToString();
                        Dirt3label.text = split[0][1].ToString();
                    }

                    Dirt3label.enabled = false;
                    drilldirt3 = true;
                    drilldirt = true;
                    changedrillnum3 = true;
                }
                else
                {
                    health = health - 1;
                    if (health == 2)
                    {
                        tutoriallabel.text = GameSetting.GetLocalizedString("Be careful! That was the wrong value!");
                        healthbar[0].SetActive(false);
                        healthbar[1].SetActive(false);
                        healthbar[2].SetActive(false);
                        healthbar[3].SetActive(true);
                        healthbar[4].SetActive(true);
                        healthbar[5].SetActive(true);
                        healthbar[6].SetActive(true);
                        healthbar[7].SetActive(true);
                        healthbar[8].SetActive(true);
                    }
                    if (health == 1)
                    {
                        tutoriallabel.text = GameSetting.GetLocalizedString("Watch out! The drill may not take much more!");
                        healthbar[0].SetActive(false);
                        healthbar[1].SetActive(false);
                        healthbar[2].SetActive(false);
                        healthbar[3].SetActive(false);
                        healthbar[4].SetActive(false);
                        healthbar[5].SetActive(false);
                        healthbar[6].SetActive(true);
                        healthbar[7].SetActive(true);
                        healthbar[8].SetActive(true);
                    }
                    if (health <= 0)
                    {
                        tutoriallabel.text = GameSetting.GetLocalizedString("Oh no! You were so close. Try again.");
                        healthbar[0].SetActive(false);
                        healthbar[1].SetActive(false);
                        healthbar[2].SetActive(false);
                        healthbar[3].SetActive(false);
                        healthbar[4].SetActive(false);
                        healthbar[5].SetActive(false);
                        healthbar[6].SetActive(false);
                        healthbar[7].SetActive(false);
                        healthbar[8].SetActive(false);
                        // A loss at this stage adds no entry to userAnswerArr, unlike a loss at
                        // stage 1, 2 or 4.
                        lose = true;
                    }
                    disableinput = false;
                    Debug.Log("WRONG");
                    failshake.enabled = true;
                    failshake.ResetToBeginning();
                    failshake.PlayForward();
                    failshake2.enabled = true;
                    failshake2.ResetToBeginning();
                    failshake2.PlayForward();
                }

            }
            else if (stage == 4)
            {
                // Stage 4 checks the last quotient digit. No changedrillnum flag is set here, so
                // Update makes no subtraction on the drill labels for this stage.
                tutoriallabel.text = GameSetting.GetLocalizedString("Tap the < or > arrow to navigate to find the number you need");

                tempnum = int.Parse(split[0][3].ToString());
                if (int.Parse(InputLabel.text) == tempnum)
                {
                    Answer4label.text = InputLabel.text;
                    Dirt4label.text = (int.Parse(Answer4label.text) * int.Parse(Divisorlabel.text)).ToString();
                    if (int.Parse(Dirt4label.text) >= 10)
                    {
                        split = Dirt4label.text.Split(' ');
                        Dirt3label.text = split[0][0].ToString();
                        Dirt4label.text = split[0][1].ToString();
                    }

                    // Kept hidden until Update enables it at 1.2 s in stage 4.
                    Dirt4label.enabled = false;
                    drilldirt4 = true;
                    drilldirt = true;
                }
                else
                {
                    health = health - 1;
                    if (health == 2)
                    {
                        tutoriallabel.text = GameSetting.GetLocalizedString("Be careful! That was the wrong value!");
                        healthbar[0].SetActive(false);
                        healthbar[1].SetActive(false);
                        healthbar[2].SetActive(false);
                        healthbar[3].SetActive(true);
                        healthbar[4].SetActive(true);
                        healthbar[5].SetActive(true);
                        healthbar[6].SetActive(true);
                        healthbar[7].SetActive(true);
                        healthbar[8].SetActive(true);
                    }
                    if (health == 1)
                    {
                        tutoriallabel.text = GameSetting.GetLocalizedString("Watch out! The drill may not take much more!");
                        healthbar[0].SetActive(false);
                        healthbar[1].SetActive(false);
                        healthbar[2].SetActive(false);
                        healthbar[3].SetActive(false);
                        healthbar[4].SetActive(false);
                        healthbar[5].SetActive(false);
                        healthbar[6].SetActive(true);
                        healthbar[7].SetActive(true);
                        healthbar[8].SetActive(true);
                    }
                    if (health <= 0)
                    {
                        tutoriallabel.text = GameSetting.GetLocalizedString("Oh no! You were so close. Try again.");
                        healthbar[0].SetActive(false);
                        healthbar[1].SetActive(false);
                        healthbar[2].SetActive(false);
                        healthbar[3].SetActive(false);
                        healthbar[4].SetActive(false);
                        healthbar[5].SetActive(false);
                        healthbar[6].SetActive(false);
                        healthbar[7].SetActive(false);
                        healthbar[8].SetActive(false);
                        lose = true;
                        Answer_StandardAlgorithm tempanswer = new Answer_StandardAlgorithm();

                        if (level == 1)
                        {
                            tempanswer.question_id = sQuestions.data.questions[0].id;
                        }
                        if (level == 2)
                        {
                            tempanswer.question_id = sQuestions.data.questions[1].id;
                        }
                        if (level == 3)
                        {
                            tempanswer.question_id = sQuestions.data.questions[2].id;
                        }
                        if (level == 4)
                        {
                            tempanswer.question_id = sQuestions.data.questions[3].id;
                        }
                        if (level == 5)
                        {
                            tempanswer.question_id = sQuestions.data.questions[4].id;
                        }
                        tempanswer.answer = ("Ones answered wrong" + InputLabel.text);
                        tempanswer.correct = "0";
                        userAnswerArr.Add(tempanswer);
                        Debug.Log("count" + userAnswerArr.Count);
                    }
                    disableinput = false;
                    Debug.Log("WRONG");
                    failshake.enabled = true;
                    failshake.ResetToBeginning();
                    failshake.PlayForward();
                    failshake2.enabled = true;
                    failshake2.ResetToBeginning();
                    failshake2.PlayForward();
                }

            }
            else if (stage == 5)
            {
                tutoriallabel.text = GameSetting.GetLocalizedString("Tap the < or > arrow to navigate to find the number you need");
                Debug.Log("s5");
                // A branch fires only when both the level matches and the value equals that
                // question's remainder. The tutorial branch is checked after all five level
                // branches, and the level 1 branch is skipped during the tutorial.
                if (int.Parse(InputLabel.text) == Q1[3] && level == 1 && tutorial == false)
                {
                    // When the third drill label is above 0, Drill3 is also tweened down beside
                    // Drill4.
                    if (int.Parse(Drill3label.text) > 0)
                    {
                        TweenPosition.Begin(Drill3, 1f, new Vector3(-77f, -2208f, 0));
                    }
                    // This branch requires tutorial to be false, so it always counts the level as
                    // correct.
                    if (tutorial == false)
                    {
                        NumOfCorrect++;
                    }
                    else
                    {
                        level = 0;
                    }
                    tutoriallabel.text = GameSetting.GetLocalizedString("Congratulations, you did it! Keep up the good work!");
                    TweenPosition.Begin(Drill4, 1f, new Vector3(0f, -2208f, 0));
                    // win starts Update's win sequence. tutorial is cleared so the next ResetLevel
                    // lays out a server question.
                    win = true;
                    tutorial = false;
                    Debug.Log("win");

                    // Records the correct remainder against the first server question.
                    Answer_StandardAlgorithm tempanswer = new Answer_StandardAlgorithm();
                    tempanswer.answer = ("remainder" + InputLabel.text);
                    tempanswer.correct = "1";
                    tempanswer.question_id = sQuestions.data.questions[0].id;
                    userAnswerArr.Add(tempanswer);
                    Debug.Log("count" + userAnswerArr.Count);
                    // The panels slide up and the treasure room comes into view. The other correct
                    // branches repeat these tweens.
                    TweenPosition.Begin(panel1, 1, new UnityEngine.Vector3(0, 1235, 0));
                    TweenPosition.Begin(panel2, 1, new UnityEngine.Vector3(0, 1425, 0));
                    TweenPosition.Begin(TreasureRoom, 1, new UnityEngine.Vector3(-19, -2153, 0));
                }
                else if (int.Parse(InputLabel.text) == Q2[3] && level == 2)
                {
                    // The level 2 to 5 branches repeat level 1 for their own question, without the
                    // tutorial check or the congratulation text; Update's win sequence sets that
                    // text at 1 s.
                    if (int.Parse(Drill3label.text) > 0)
                    {
                        TweenPosition.Begin(Drill3, 1f, new Vector3(-77f, -2208f, 0));
                    }
                    if (tutorial == false)
                    {
                        NumOfCorrect++;
                    }
                    else
                    {
                        level = 0;
                    }
                    TweenPosition.Begin(Drill4, 1f, new Vector3(0f, -2208f, 0));
                    win = true;
                    tutorial = false;
                    Debug.Log("win");

                    Answer_StandardAlgorithm tempanswer = new Answer_StandardAlgorithm();
                    tempanswer.answer = ("remainder" + InputLabel.text);
                    tempanswer.correct = "1";
                    tempanswer.question_id = sQuestions.data.questions[1].id;
                    userAnswerArr.Add(tempanswer);
                    Debug.Log("count" + userAnswerArr.Count);
                    TweenPosition.Begin(panel1, 1, new UnityEngine.Vector3(0, 1235, 0));
                    TweenPosition.Begin(panel2, 1, new UnityEngine.Vector3(0, 1425, 0));
                    TweenPosition.Begin(TreasureRoom, 1, new UnityEngine.Vector3(-19, -2153, 0));
                }
                else if (int.Parse(InputLabel.text) == Q3[3] && level == 3)
                {
                    if (int.Parse(Drill3label.text) > 0)
                    {
                        TweenPosition.Begin(Drill3, 1f, new Vector3(-77f, -2208f, 0));
                    }
                    if (tutorial == false)
                    {
                        NumOfCorrect++;
                    }
                    else
                    {
                        level = 0;
                    }
                    TweenPosition.Begin(Drill4, 1f, new Vector3(0f, -2208f, 0));
                    win = true;
                    tutorial = false;
                    Debug.Log("win");

                    Answer_StandardAlgorithm tempanswer = new Answer_StandardAlgorithm();
                    tempanswer.answer = ("remainder" + InputLabel.text);
                    tempanswer.correct = "1";
                    tempanswer.question_id = sQuestions.data.questions[2].id;
                    userAnswerArr.Add(tempanswer);
                    Debug.Log("count" + userAnswerArr.Count);
                    TweenPosition.Begin(panel1, 1, new UnityEngine.Vector3(0, 1235, 0));
                    TweenPosition.Begin(panel2, 1, new UnityEngine.Vector3(0, 1425, 0));
                    TweenPosition.Begin(TreasureRoom, 1, new UnityEngine.Vector3(-19, -2153, 0));
                }
                else if (int.Parse(InputLabel.text) == Q4[3] && level == 4)
                {
                    if (int.Parse(Drill3label.text) > 0)
                    {
                        TweenPosition.Begin(Drill3, 1f, new Vector3(-77f, -2208f, 0));
                    }
                    if (tutorial == false)
                    {
                        NumOfCorrect++;
                    }
                    else
                    {
                        level = 0;
                    }
                    TweenPosition.Begin(Drill4, 1f, new Vector3(0f, -2208f, 0));
                    win = true;
                    tutorial = false;
                    Debug.Log("win");

                    Answer_StandardAlgorithm tempanswer = new Answer_StandardAlgorithm();
                    tempanswer.answer = ("remainder" + InputLabel.text);
                    tempanswer.correct = "1";
                    tempanswer.question_id = sQuestions.data.questions[3].id;
                    userAnswerArr.Add(tempanswer);
                    Debug.Log("count" + userAnswerArr.Count);
                    TweenPosition.Begin(panel1, 1, new UnityEngine.Vector3(0, 1235, 0));
                    TweenPosition.Begin(panel2, 1, new UnityEngine.Vector3(0, 1425, 0));
                    TweenPosition.Begin(TreasureRoom, 1, new UnityEngine.Vector3(-19, -2153, 0));
                }
                else if (int.Parse(InputLabel.text) == Q5[3] && level == 5)
                {
                    if (int.Parse(Drill3label.text) > 0)
                    {
                        TweenPosition.Begin(Drill3, 1f, new Vector3(-77f, -2208f, 0));
                    }
                    if (tutorial == false)
                    {
                        NumOfCorrect++;
                    }
                    else
                    {
                        level = 0;
                    }
                    TweenPosition.Begin(Drill4, 1f, new Vector3(0f, -2208f, 0));
                    win = true;
                    tutorial = false;
                    Debug.Log("win");

                    Answer_StandardAlgorithm tempanswer = new Answer_StandardAlgorithm();
                    tempanswer.answer = ("remainder" + InputLabel.text);
                    tempanswer.correct = "1";
                    tempanswer.question_id = sQuestions.data.questions[4].id;
                    userAnswerArr.Add(tempanswer);
                    Debug.Log("count" + userAnswerArr.Count);
                    TweenPosition.Begin(panel1, 1, new UnityEngine.Vector3(0, 1235, 0));
                    TweenPosition.Begin(panel2, 1, new UnityEngine.Vector3(0, 1425, 0));
                    TweenPosition.Begin(TreasureRoom, 1, new UnityEngine.Vector3(-19, -2153, 0));
                }
                else if (int.Parse(InputLabel.text) == questiontutorial[3] && tutorial == true)
                {
                    // Tutorial win: level is set to 0 so that Update's increment after the win
                    // brings play to level 1. No answer is recorded.
                    if (int.Parse(Drill3label.text) > 0)
                    {
                        TweenPosition.Begin(Drill3, 1f, new Vector3(-77f, -2208f, 0));
                    }
                    if (tutorial == false)
                    {
                        NumOfCorrect++;
                    }
                    else
                    {
                        level = 0;
                    }
                    TweenPosition.Begin(Drill4, 1f, new Vector3(0f, -2208f, 0));
                    win = true;
                    tutorial = false;
                    Debug.Log("win");
                    TweenPosition.Begin(panel1, 1, new UnityEngine.Vector3(0, 1235, 0));
                    TweenPosition.Begin(panel2, 1, new UnityEngine.Vector3(0, 1425, 0));
                    TweenPosition.Begin(TreasureRoom, 1, new UnityEngine.Vector3(-19, -2153, 0));
                }
                else
                {
                    // Wrong remainder: the drills stop at a shallower depth and the level is lost
                    // outright, whatever health remains. Input stays disabled from the start of
                    // Submit.
                    if (int.Parse(Drill3label.text) > 0)
                    {
                        TweenPosition.Begin(Drill3, 1f, new Vector3(-77f, -1170f, 0));
                        TweenPosition.Begin(Drill4, 1f, new Vector3(90f, -1170f, 0));
                    }
                    else
                    {

                        TweenPosition.Begin(Drill4, 1f, new Vector3(0f, -1170f, 0));
                        
                    }
                    lose = true;
                    Debug.Log("WRONG");

                    Answer_StandardAlgorithm tempanswer = new Answer_StandardAlgorithm();
                    // The question id is chosen by level. A level outside 1 to 5 leaves it unset.
                    if (level == 1)
                    {
                        tempanswer.question_id = sQuestions.data.questions[0].id;
                    }
                    if (level == 2)
                    {
                        tempanswer.question_id = sQuestions.data.questions[1].id;
                    }
                    if (level == 3)
                    {
                        tempanswer.question_id = sQuestions.data.questions[2].id;
                    }
                    if (level == 4)
                    {
                        tempanswer.question_id = sQuestions.data.questions[3].id;
                    }
                    if (level == 5)
                    {
                        tempanswer.question_id = sQuestions.data.questions[4].id;
                    }
                    tempanswer.answer = ("wrong remainder " + InputLabel.text);
                    tempanswer.correct = "0";
                    // A wrong remainder during the tutorial is not recorded.
                    if (tutorial == false)
                    {
                        userAnswerArr.Add(tempanswer);
                    }
                    Debug.Log("count" + userAnswerArr.Count);

                }
            }
        }
    }


    /// <summary>
    /// Restores every drill, dirt block, panel and label to its starting layout, sets stage 1 and
    /// full health, then splits the current level's dividend into the four drill labels. The
    /// tutorial block runs after the level blocks, so when tutorial is true its fixed question
    /// overwrites the level's digits. Above level 5 none of the level blocks match, and the result
    /// is posted instead.
    /// </summary>
    public void ResetLevel()
    {
        paneltutorial.transform.localPosition = new Vector3(54, -73, 0);
        Increaseoverlay.SetActive(false);
        decreaseoverlay.SetActive(false);

        // The overlay becomes opaque again, and Update starts its fade two seconds later.
        divisionoverlaypanel.alpha = 1f;
        divisionoverlayout = true;

        SubDrill1.enabled = false;
        SubDrill2.enabled = false;
        SubDrill3.enabled = false;
        SubDrill4.enabled = false;

        Drill1.transform.localPosition = new Vector3(-239f, -159f, 0);
        Drill2.transform.localPosition = new Vector3(-73f, -159f, 0);
        Drill3.transform.localPosition = new Vector3(91f, -159f, 0);
        Drill4.transform.localPosition = new Vector3(258f, -159f, 0);

        panel1.transform.localPosition = new Vector3(0, 0, 0);
        panel2.transform.localPosition = new Vector3(0, 0, 0);
        dirt.transform.localPosition = new Vector3(96.552f, 251.48f, 0);
        // The background jumps to its lowest position and tweens up. Each later stage tweens it
        // further, to -4000, -3000 and -2000.
        bg.transform.localPosition = new Vector3(0f, -6000, 0);
        TweenPosition.Begin(bg, 1f, new Vector3(0f, -5000f, 0));

        InputBox.transform.localPosition = new Vector3(-237f, 474f, 0);
        TreasureRoom.transform.localPosition = new Vector3(-19, -1837, 0);

        // Every level, tutorial included, starts at stage 1 with three health.
        stage = 1;
        health = 3;
        healthbar[0].SetActive(true);
        healthbar[1].SetActive(true);
        healthbar[2].SetActive(true);
        healthbar[3].SetActive(true);
        healthbar[4].SetActive(true);
        healthbar[5].SetActive(true);
        healthbar[6].SetActive(true);
        healthbar[7].SetActive(true);
        healthbar[8].SetActive(true);
        Dirt1label.text = string.Empty;
        Dirt2label.text = string.Empty;
        Dirt3label.text = string.Empty;
        Dirt4label.text = string.Empty;
        Answer1label.text = "?";
        Answer2label.text = string.Empty;
        Answer3label.text = string.Empty;
        Answer4label.text = string.Empty;
        // Input starts at 1, which is the value the arrow methods parse next.
        InputLabel.text = "1";
        Dirt1.SetActive(true);
        Dirt2.SetActive(false);
        Dirt3.SetActive(false);
        Dirt4.SetActive(false);

        // Both animators return to their idle states before the brick entry animation starts.
        LaserAnim.Play("New State", -1);
        BrickAnim.Play("New State 0", -1);
        BrickAnim.Play("BrickIn", -1);
        tutoriallabel.text = GameSetting.GetLocalizedString("Tap the < or > arrow to navigate to find the number you need");

        remainderlabel.SetActive(false);


        disableinput = false;

        // Re-arms the one-time 1 s steps of the next win or lose sequence.
        win1 = true;
        lose1 = true;

        win = false;
        lose = false;


        // Example: 5041 becomes "5041", and the drill labels read 5, 0, 4 and 1. A dividend with
        // fewer than four digits makes split[0][3] throw an IndexOutOfRangeException.
        if (level == 1)
        {
            split = Q1[0].ToString().Split(' ');
            Drill1label.text = split[0][0].ToString();
            Drill2label.text = split[0][1].ToString();
            Drill3label.text = split[0][2].ToString();
            Drill4label.text = split[0][3].ToString();
            SubDrill1.text = Drill1label.text;
            SubDrill2.text = Drill2label.text;
            SubDrill3.text = Drill3label.text;
            SubDrill4.text = Drill4label.text;
            Divisorlabel.text = Q1[1].ToString();
            TweenPosition.Begin(Dirt1, 1f, new Vector3(-210f, -470f, 0));
        }
        if (level == 2)
        {
            split = Q2[0].ToString().Split(' ');
            Drill1label.text = split[0][0].ToString();
            Drill2label.text = split[0][1].ToString();
            Drill3label.text = split[0][2].ToString();
            Drill4label.text = split[0][3].ToString();
            SubDrill1.text = Drill1label.text;
            SubDrill2.text = Drill2label.text;
            SubDrill3.text = Drill3label.text;
            SubDrill4.text = Drill4label.text;
            Divisorlabel.text = Q2[1].ToString();
            TweenPosition.Begin(Dirt1, 1f, new Vector3(-210f, -470f, 0));
        }
        if (level == 3)
        {
            split = Q3[0].ToString().Split(' ');
            Drill1label.text = split[0][0].ToString();
            Drill2label.text = split[0][1].ToString();
            Drill3label.text = split[0][2].ToString();
            Drill4label.text = split[0][3].ToString();
            SubDrill1.text = Drill1label.text;
            SubDrill2.text = Drill2label.text;
            SubDrill3.text = Drill3label.text;
            SubDrill4.text = Drill4label.text;
            Divisorlabel.text = Q3[1].ToString();
            TweenPosition.Begin(Dirt1, 1f, new Vector3(-210f, -470f, 0));
        }
        if (level == 4)
        {
            split = Q4[0].ToString().Split(' ');
            Drill1label.text = split[0][0].ToString();
            Drill2label.text = split[0][1].ToString();
            Drill3label.text = split[0][2].ToString();
            Drill4label.text = split[0][3].ToString();
            SubDrill1.text = Drill1label.text;
            SubDrill2.text = Drill2label.text;
            SubDrill3.text = Drill3label.text;
            SubDrill4.text = Drill4label.text;
            Divisorlabel.text = Q4[1].ToString();
            TweenPosition.Begin(Dirt1, 1f, new Vector3(-210f, -470f, 0));
        }
        if (level == 5)
        {
            split = Q5[0].ToString().Split(' ');
            Drill1label.text = split[0][0].ToString();
            Drill2label.text = split[0][1].ToString();
            Drill3label.text = split[0][2].ToString();
            Drill4label.text = split[0][3].ToString();
            SubDrill1.text = Drill1label.text;
            SubDrill2.text = Drill2label.text;
            SubDrill3.text = Drill3label.text;
            SubDrill4.text = Drill4label.text;
            Divisorlabel.text = Q5[1].ToString();
            TweenPosition.Begin(Dirt1, 1f, new Vector3(-210f, -470f, 0));
        }
        // Tutorial questions are fixed for difficulty 1 to 5. Each has remainder 1 and a quotient
        // that matches its dividend; for example, 1001 divided by 2 is 500 remainder 1, which
        // Submit pads to "0500". For a difficulty outside 1 to 5, questiontutorial keeps whatever
        // it held.
        if (tutorial == true)
        {
            Increaseoverlay.SetActive(true);
            decreaseoverlay.SetActive(true);
            if (difficulty == 1)
            {

                questiontutorial[0] = 1001;
                questiontutorial[1] = 2;
                questiontutorial[2] = 500;
                questiontutorial[3] = 1;
                split = questiontutorial[0].ToString().Split(' ');
                Drill1label.text = split[0][0].ToString();
                Drill2label.text = split[0][1].ToString();
                Drill3label.text = split[0][2].ToString();
                Drill4label.text = split[0][3].ToString();
                SubDrill1.text = Drill1label.text;
                SubDrill2.text = Drill2label.text;
                SubDrill3.text = Drill3label.text;
                SubDrill4.text = Drill4label.text;
                Divisorlabel.text = questiontutorial[1].ToString();
                TweenPosition.Begin(Dirt1, 1f, new Vector3(-210f, -470f, 0));
            }
            if (difficulty == 2)
            {
                questiontutorial[0] = 2101;
                questiontutorial[1] = 2;
                questiontutorial[2] = 1050;
                questiontutorial[3] = 1;
                split = questiontutorial[0].ToString().Split(' ');
                Drill1label.text = split[0][0].ToString();
                Drill2label.text = split[0][1].ToString();
                Drill3label.text = split[0][2].ToString();
                Drill4label.text = split[0][3].ToString();
                SubDrill1.text = Drill1label.text;
                SubDrill2.text = Drill2label.text;
                SubDrill3.text = Drill3label.text;
                SubDrill4.text = Drill4label.text;
                Divisorlabel.text = questiontutorial[1].ToString();
                TweenPosition.Begin(Dirt1, 1f, new Vector3(-210f, -470f, 0));
            }
            if (difficulty == 3)
            {
                questiontutorial[0] = 2201;
                questiontutorial[1] = 4;
                questiontutorial[2] = 550;
                questiontutorial[3] = 1;
                split = questiontutorial[0].ToString().Split(' ');
                Drill1label.text = split[0][0].ToString();
                Drill2label.text = split[0][1].ToString();
                Drill3label.text = split[0][2].ToString();
                Drill4label.text = split[0][3].ToString();
                SubDrill1.text = Drill1label.text;
                SubDrill2.text = Drill2label.text;
                SubDrill3.text = Drill3label.text;
                SubDrill4.text = Drill4label.text;
                Divisorlabel.text = questiontutorial[1].ToString();
                TweenPosition.Begin(Dirt1, 1f, new Vector3(-210f, -470f, 0));
            }
            if (difficulty == 4)
            {
                questiontutorial[0] = 4301;
                questiontutorial[1] = 4;
                questiontutorial[2] = 1075;
                questiontutorial[3] = 1;
                split = questiontutorial[0].ToString().Split(' ');
                Drill1label.text = split[0][0].ToString();
                Drill2label.text = split[0][1].ToString();
                Drill3label.text = split[0][2].ToString();
                Drill4label.text = split[0][3].ToString();
                SubDrill1.text = Drill1label.text;
                SubDrill2.text = Drill2label.text;
                SubDrill3.text = Drill3label.text;
                SubDrill4.text = Drill4label.text;
                Divisorlabel.text = questiontutorial[1].ToString();
                TweenPosition.Begin(Dirt1, 1f, new Vector3(-210f, -470f, 0));
            }
            if (difficulty == 5)
            {
                questiontutorial[0] = 5041;
                questiontutorial[1] = 6;
                questiontutorial[2] = 840;
                questiontutorial[3] = 1;
                split = questiontutorial[0].ToString().Split(' ');
                Drill1label.text = split[0][0].ToString();
                Drill2label.text = split[0][1].ToString();
                Drill3label.text = split[0][2].ToString();
                Drill4label.text = split[0][3].ToString();
                SubDrill1.text = Drill1label.text;
                SubDrill2.text = Drill2label.text;
                SubDrill3.text = Drill3label.text;
                SubDrill4.text = Drill4label.text;
                Divisorlabel.text = questiontutorial[1].ToString();
                TweenPosition.Begin(Dirt1, 1f, new Vector3(-210f, -470f, 0));
            }
        }
        // After the fifth level the music object is disabled and postResult builds and sends the
        // result.
        if (level > 5)
        {
            bgmplayer.SetActive(false);
            postResult();
        }
    }


    /// <summary>
    /// Submits 0 for the current stage without changing the shown digit: the input is saved,
    /// replaced with 0, submitted and restored, and InputLabel2 is left as it was. At stages 1 to 4
    /// a 0 is accepted only when the expected digit is 0; otherwise it costs health like any miss.
    /// </summary>
    public void skip()
    {
        tempnum1 = int.Parse(InputLabel.text);
        InputLabel.text = "0";
        Submit();
        InputLabel.text = tempnum1.ToString();
    }

    /// <summary>
    /// Shows the loading panel and the tutorial prompt, clears the end flags and starts the
    /// question request. No level is laid out until the player answers the prompt.
    /// </summary>
    void Start()
    {
        win = false;
        lose = false;

        panel_Loading.SetActive(true);
        paneltutorialconfirm.SetActive(true);
        GETQuestion();
    }

    /// <summary>
    /// Runs every frame. It counts down timeBonus, fades the division overlay, steps the drill
    /// animation for the current stage by timer thresholds, runs the win or lose sequence and
    /// refreshes the score label. Within a stage the steps fire at 0, 0.9, 1.2, 2.0, 2.5 and 3.5 s
    /// after Submit.
    /// </summary>
    void Update() {
        timeBonus -= Time.deltaTime;
        // The overlay fade starts only after two full seconds have been counted since ResetLevel.
        if (divisionoverlayout == true)
        {
            divisionoverlaytimer += Time.deltaTime;
            if (divisionoverlaytimer >= 2f)
            {
                divisionoverlay.enabled = true;
                divisionoverlay.ResetToBeginning();
                divisionoverlay.PlayForward();
                divisionoverlayout = false;
                divisionoverlaytimer = 0;
            }

        }
        // A stage's 3.5 s step increments stage and resets timer in the same frame in which the
        // next stage's block is checked. That block does nothing until the next Submit sets its
        // drilldirt flag.
        if (drilldirt == true)
        {
            timer += Time.deltaTime;

            if (stage == 1 && drilldirt1 == true)
            {

                if (lasersound == false)
                {
                    // Starts the laser once per stage; the lasersound flag stops it from
                    // restarting on later frames.
                    sfxaudiosource.clip = sfxaudioclips[1];
                    sfxaudiosource.Play();
                    lasersound = true;
                    LaserAnim.Play("SubmitAnim1");

                }
                if (timer >= 0.9f && lasersound1 == false)
                {
                    sfxaudiosource.clip = sfxaudioclips[2];
                    sfxaudiosource.Play();
                    lasersound1 = true;
                }
                // Re-evaluated on every frame from 1.2 s until the 3.5 s step replaces Dirt1label
                // with the amount carried forward.
                if (timer >= 1.2f)
                {
                    //calculate
                    Dirt1label.text = (int.Parse(Answer1label.text) * int.Parse(Divisorlabel.text)).ToString();
                }
                // At 2 s the laser stops, the background rises, and Drill1 drops to -720 while the
                // others lift to 161.
                if (timer >= 2.0f)
                {
                    //move things
                    TweenPosition.Begin(bg, 2.5f, new Vector3(0, -4000, 0));
                    LaserAnim.Play("New State");
                    TweenPosition.Begin(Drill1, 1f, new Vector3(-239f, -720f, 0));
                    TweenPosition.Begin(Drill2, 1f, new Vector3(-73f, 161f, 0));
                    TweenPosition.Begin(Drill3, 1f, new Vector3(91f, 161f, 0));
                    TweenPosition.Begin(Drill4, 1f, new Vector3(258f, 161f, 0));

                    drilldirt1 = false;
                    drill1rest = true;
                    lasersound = false;
                    lasersound1 = false;
                }
            }
            // Runs once. Drill1label becomes the first dividend digit minus the product, and
            // tempnum keeps the original digit for the 3.5 s step. Example: 5 minus 0 times 6
            // leaves 5.
            if (timer >= 2.5f && changedrillnum1 == true)
            {
                //change drill number

                SubDrill1.enabled = true;
                SubDrill2.enabled = true;
                SubDrill3.enabled = true;
                SubDrill4.enabled = true;
                tempnum = int.Parse(Drill1label.text);
                Drill1label.text = (tempnum - (int.Parse(Answer1label.text) * int.Parse(Divisorlabel.text))).ToString();
                BrickAnim.Play("BrickBreak");
                sfxaudiosource.clip = sfxaudioclips[0];
                sfxaudiosource.Play();
                changedrillnum1 = false;
            }
            // Opens stage 2. tempnum minus the product is the amount carried forward (5 in the
            // example), and Dirt1label shows it. When it is above 0, the first drill and dirt
            // block return to view. The input box moves over the second column.
            if (timer >= 3.5f && drill1rest == true)
            {

                

                //move down

                disableinput = false;
                tempnum = tempnum - (int.Parse(Answer1label.text) * int.Parse(Divisorlabel.text));
                Dirt1label.text = tempnum.ToString();

                Answer2label.text = "?";
                TweenPosition.Begin(InputBox, 1f, new Vector3(-72f, 474f, 0));

                TweenPosition.Begin(Drill1, 1f, new Vector3(-239f, 161f, 0));
                TweenPosition.Begin(Drill2, 1f, new Vector3(-73f, -159f, 0));
                Dirt1.transform.localPosition = new Vector3(-210f, -1200f, 0);
                Dirt1.SetActive(false);
                Dirt2.SetActive(true);
                BrickAnim.Play("BrickIn");
                Debug.Log(tempnum);
                if (tempnum > 0)
                {
                    Dirt1.SetActive(true);
                    TweenPosition.Begin(Drill1, 1f, new Vector3(-239f, -159f, 0));
                    TweenPosition.Begin(Dirt1, 1f, new Vector3(-210f, -470f, 0));
                }
                stage++;
                timer = 0f;
                drill1rest = false;
                drilldirt = false;
            }
            if (stage == 2 && drilldirt2 == true)
            {
                if (lasersound == false)
                {
                    sfxaudiosource.clip = sfxaudioclips[1];
                    sfxaudiosource.Play();
                    lasersound = true;
                    LaserAnim.Play("SubmitAnim2");

                }
                if (timer >= 0.9f && lasersound1 == false)
                {
                    sfxaudiosource.clip = sfxaudioclips[2];
                    sfxaudiosource.Play();
                    lasersound1 = true;
                }
                if (timer >= 1.2f)
                {
                    Dirt2label.enabled = true;
                }
                if (timer >= 2.0f)
                {
                    TweenPosition.Begin(bg, 2.5f, new Vector3(0, -3000, 0));
                    LaserAnim.Play("New State");
                    TweenPosition.Begin(Drill1, 1f, new Vector3(-239f, 161f, 0));
                    TweenPosition.Begin(Drill2, 1f, new Vector3(-73f, -720f, 0));
                    TweenPosition.Begin(Drill3, 1f, new Vector3(91f, 161f, 0));
                    TweenPosition.Begin(Drill4, 1f, new Vector3(258f, 161f, 0));
                    // When Dirt1label holds a nonzero number, Drill1 also drops to -720 together
                    // with Drill2.
                    if (int.Parse(Dirt1label.text) != 0)
                    {
                        TweenPosition.Begin(Drill1, 1f, new Vector3(-239f, -720f, 0));
                    }
                    drilldirt2 = false;
                    drill2rest = true;
                    lasersound = false;
                    lasersound1 = false;
                }
            }
            // Joins the first two drill labels into one number before subtracting. Example: "5"
            // and "0" give 50, and since the product 48 is at least 10, Drill2label becomes 2 and
            // Drill1label 0. For a one-digit product the first label is left unchanged.
            if (timer >= 2.5f && changedrillnum2 == true)
            {
                tempnum = int.Parse(Drill1label.text + Drill2label.text);

                

                BrickAnim.Play("BrickBreak");
                sfxaudiosource.clip = sfxaudioclips[0];
                sfxaudiosource.Play();
                if ((int.Parse(Answer2label.text) * int.Parse(Divisorlabel.text)) >= 10)
                {
                    Drill2label.text = Drill1label.text + Drill2label.text;
                    Drill2label.text = (int.Parse(Drill2label.text) - (int.Parse(Answer2label.text) * int.Parse(Divisorlabel.text))).ToString();
                    Drill1label.text = "0";
                }
                else
                {
                    Drill2label.text = (tempnum - (int.Parse(Answer2label.text) * int.Parse(Divisorlabel.text))).ToString();
                }
                changedrillnum2 = false;
            }
            // Opens stage 3. A first drill label of "0" blanks Dirt1label with a space. tempnum
            // minus the product gives the amount carried forward (50 - 48 = 2), which Dirt2label
            // shows.
            if (timer >= 3.5f && drill2rest == true)
            {

                

                disableinput = false;
                if (Drill1label.text == "0")
                {
                    Dirt1label.text = " ";
                }
                //move down

                tempnum = tempnum - (int.Parse(Answer2label.text) * int.Parse(Divisorlabel.text));
                Dirt2label.text = tempnum.ToString();

                Answer3label.text = "?";
                TweenPosition.Begin(InputBox, 1f, new Vector3(91f, 474f, 0));

                TweenPosition.Begin(Drill1, 1f, new Vector3(-239f, 161f, 0));
                TweenPosition.Begin(Drill2, 1f, new Vector3(-73f, 161f, 0));
                TweenPosition.Begin(Drill3, 1f, new Vector3(91f, -159f, 0));
                Dirt2.transform.localPosition = new Vector3(-62, -1200, 0);
                Dirt1.transform.localPosition = new Vector3(-210f, -1200f, 0);
                TweenPosition.Begin(Dirt3, 1f, new Vector3(79f, -470f, 0));
                Dirt1.SetActive(false);
                Dirt2.SetActive(false);
                Dirt3.SetActive(true);
                BrickAnim.Play("BrickIn");
                if (tempnum > 0)
                {
                    Dirt2.SetActive(true);
                    TweenPosition.Begin(Drill2, 1f, new Vector3(-73f, -159f, 0));
                    TweenPosition.Begin(Dirt2, 1f, new Vector3(-62f, -470f, 0));
                }
                stage++;
                timer = 0;
                drill2rest = false;
                drilldirt = false;
            }
            // Stage 3 follows the same timing as stage 2, one column to the right, with the
            // background one step higher.
            if (stage == 3 && drilldirt3 == true)
            {
                LaserAnim.Play("SubmitAnim3");
                if (lasersound == false)
                {
                    sfxaudiosource.clip = sfxaudioclips[1];
                    sfxaudiosource.Play();
                    lasersound = true;
                }
                if (timer >= 0.9f && lasersound1 == false)
                {
                    sfxaudiosource.clip = sfxaudioclips[2];
                    sfxaudiosource.Play();
                    lasersound1 = true;
                }

                if (timer >= 1.2f)
                {
                    Dirt3label.enabled = true;
                }
                if (timer >= 2.0f)
                {
                    LaserAnim.Play("New State");
                    TweenPosition.Begin(bg, 2.5f, new Vector3(0, -2000, 0));
                    TweenPosition.Begin(Drill1, 1f, new Vector3(-239f, 161f, 0));
                    TweenPosition.Begin(Drill2, 1f, new Vector3(-73f, 161f, 0));
                    TweenPosition.Begin(Drill3, 1f, new Vector3(91f, -720f, 0));
                    TweenPosition.Begin(Drill4, 1f, new Vector3(258f, 161f, 0));
                    if (int.Parse(Dirt2label.text) != 0)
                    {
                        TweenPosition.Begin(Drill2, 1f, new Vector3(-73f, -720f, 0));
                    }
                    drilldirt3 = false;
                    drill3rest = true;
                    lasersound = false;
                    lasersound1 = false;
                }
            }
            // Example: "2" and "4" give 24. Subtracting the product 24 leaves 0 in Drill3label,
            // and Drill2label becomes "0".
            if (timer >= 2.5f && changedrillnum3 == true)
            {
                tempnum = int.Parse(Drill2label.text + Drill3label.text);

                

                BrickAnim.Play("BrickBreak");
                sfxaudiosource.clip = sfxaudioclips[0];
                sfxaudiosource.Play();
                if (((int.Parse(Answer3label.text) * int.Parse(Divisorlabel.text))) >= 10)
                {
                    Drill3label.text = Drill2label.text + Drill3label.text;
                    Drill3label.text = (int.Parse(Drill3label.text) - (int.Parse(Answer3label.text) * int.Parse(Divisorlabel.text))).ToString();
                    Drill2label.text = "0";
                }
                else
                {
                    Drill3label.text = (tempnum - (int.Parse(Answer3label.text) * int.Parse(Divisorlabel.text))).ToString();
                    Debug.Log("hh");
                }
                changedrillnum3 = false;
            }
            // Opens stage 4. When the amount carried forward is 0, as in the example, the third
            // dirt block stays hidden and Drill3 stays raised.
            if (timer >= 3.5f && drill3rest == true)
            {
                
                if (Drill2label.text == "0")
                {
                    Dirt2label.text = " ";
                }
                Answer4label.text = "?";

                disableinput = false;
                tempnum = tempnum - (int.Parse(Answer3label.text) * int.Parse(Divisorlabel.text));
                Dirt3label.text = tempnum.ToString();

                TweenPosition.Begin(InputBox, 1f, new Vector3(260f, 474f, 0));

                TweenPosition.Begin(Drill3, 1f, new Vector3(91f, 161f, 0));
                TweenPosition.Begin(Drill2, 1f, new Vector3(-73f, 161f, 0));
                TweenPosition.Begin(Drill4, 1f, new Vector3(258f, -159f, 0));
                //move down
                Dirt2.transform.localPosition = new Vector3(-62, -1200, 0);
                Dirt3.transform.localPosition = new Vector3(79, -1200, 0);
                TweenPosition.Begin(Dirt4, 1f, new Vector3(228f, -470f, 0));
                Dirt1.SetActive(false);
                Dirt2.SetActive(false);
                Dirt3.SetActive(false);
                Dirt4.SetActive(true);
                BrickAnim.Play("BrickIn");
                if (tempnum > 0)
                {
                    Dirt3.SetActive(true);
                    TweenPosition.Begin(Drill3, 1f, new Vector3(91f, -159f, 0));
                    TweenPosition.Begin(Dirt3, 1f, new Vector3(79f, -470f, 0));
                }
                stage++;
                timer = 0;
                drill3rest = false;
                drilldirt = false;
            }
            // Stage 4 has no laser and no subtraction on the drill labels. Update only moves the
            // drills to the final layout and then hands over to the remainder stage.
            if (stage == 4 && drilldirt4 == true)
            {
                if (timer >= 1.2f)
                {
                    Dirt4label.enabled = true;
                }
                // On the first frame, Drill4 goes down (with Drill3 when its label is above 0),
                // and the last two dirt blocks move off screen.
                if (drill4p1 == false)
                {
                    if (int.Parse(Drill3label.text) > 0)
                    {
                        TweenPosition.Begin(Drill3, 1f, new Vector3(91f, -382f, 0));
                    }

                    TweenPosition.Begin(Drill4, 1f, new Vector3(258f, -382f, 0));
                    Dirt4.transform.localPosition = new Vector3(228f, -1200f, 0);
                    Dirt3.transform.localPosition = new Vector3(79f, -1200f, 0);
                    drill4p1 = true;
                }
                // At 1.3 s the final layout is set. Drill3 joins Drill4 when its label is above 0;
                // otherwise it is lifted away and the dirt shifts. The input resets to 0 for the
                // remainder, and the remainder label appears.
                if (timer >= 1.3f && drill4p2 == false)
                {
                    if (int.Parse(Drill3label.text) > 0)
                    {
                        TweenPosition.Begin(Drill3, 1f, new Vector3(-77f, -532f, 0));
                        TweenPosition.Begin(Drill4, 1f, new Vector3(90f, -532f, 0));
                    }
                    else
                    {

                        TweenPosition.Begin(Drill3, 1f, new Vector3(91f, 300f, 0));
                        TweenPosition.Begin(Drill4, 1f, new Vector3(0f, -532f, 0));
                        TweenPosition.Begin(dirt, 1, new Vector3(10, 251.4803f, 0));
                    }
                    BrickAnim.Play("LastStage");
                    TweenPosition.Begin(Drill1, 1f, new Vector3(-239f, 300f, 0));
                    TweenPosition.Begin(Drill2, 1f, new Vector3(-73f, 300f, 0));
                    TweenPosition.Begin(InputBox, 1f, new Vector3(260f, 471f, 0));
                    TweenPosition.Begin(panel1, 1, new UnityEngine.Vector3(0, 400, 0));
                    TweenPosition.Begin(panel2, 1, new UnityEngine.Vector3(0, 400, 0));
                    TweenPosition.Begin(TreasureRoom, 1, new UnityEngine.Vector3(-19, -1630, 0));

                    InputLabel.text = "0";
                    InputLabel2.text = "0";
                    paneltutorial.transform.localPosition = new Vector3(54, 1061, 0);
                    remainderlabel.SetActive(true);
                    drill4p2 = true;
                }
                // At 2 s stage becomes 5 and all stage 4 flags are cleared, so the next Submit
                // checks the remainder.
                if (timer >= 2f && drill4p3 == false)
                {
                    stage++;
                    timer = 0;
                    drilldirt4 = false;
                    drilldirt = false;
                    drill4p1 = false;
                    drill4p2 = false;
                    drill4p3 = false;
                    disableinput = false;
                }
            }
        }
        // Win sequence on the shared timer: from 0.3 s the final break plays; at 1 s the progress
        // bar, text and win card update once; from 3 s the next level loads as soon as the
        // tutorial panel is inactive. After a tutorial, that panel is hidden only by a key or
        // mouse press once endtutoriallabel appears.
        if (win == true)
        {
            timer += Time.deltaTime;
            if (timer >= 0.3f)
            {
                sfxaudiosource.clip = sfxaudioclips[0];
                sfxaudiosource.Play();
                BrickAnim.Play("LastBreak");
            }
            if (timer >= 1.0f && win1 == true) {
                if (!tutorial)
                {
                    // level - 1 is the zero-based index of the question just played.
                    object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(level - 1, true);
                }
                tutoriallabel.text = GameSetting.GetLocalizedString("Congratulations, you did it! Keep up the good work!");
                endtutoriallabel.SetActive(true);
                panelfeedback.SetActive(true);
                wincard.SetActive(true);
                win1 = false;

            }
            if (timer >= 3.0f && !paneltutorial.activeInHierarchy)
            {

                // ResetLevel runs before win is cleared, and when level reaches 6 it posts the
                // result.
                level++;
                ResetLevel();
                win = false;
                timer = 0;
                panelfeedback.SetActive(false);
                wincard.SetActive(false);
                

               
            }

        }
        // Lose sequence: input stays disabled and the wrong card is shown on every frame. After 3
        // s the next level loads, so a lost question is not retried.
        if (lose == true)
        {
            disableinput = true;
            panelfeedback.SetActive(true);
            wrongcard.SetActive(true);
            timer += Time.deltaTime;
            if (timer >= 1.0f && lose1 == true) {
                if (!tutorial)
                {
                    object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(level - 1, false);
                }
                tutoriallabel.text = GameSetting.GetLocalizedString("Oh no! You were so close. Try again.");
                lose1 = false;
                
            }
            // Like a win, a loss moves on to the next question, and the game ends after the fifth
            // one.
            if (timer >= 3.0f)
            {

                level++;
                ResetLevel();
                lose = false;
                timer = 0;
                panelfeedback.SetActive(false);
                wrongcard.SetActive(false);
            }
        }
        // Any key or mouse button held while endtutoriallabel is active hides the tutorial panel,
        // which lets a waiting win sequence continue.
        if (Input.anyKey && endtutoriallabel.activeInHierarchy == true)
        {
            paneltutorial.SetActive(false);
        }

        // The score shown is NumOfCorrect times 1000. At 0 the label keeps whatever text it
        // already had.
        if (NumOfCorrect == 1)
        {
            userscore.text = "1000";
        }
        else if (NumOfCorrect == 2)
        {
            userscore.text = "2000";
        }
        else if (NumOfCorrect == 3)
        {
            userscore.text = "3000";
        }
        else if (NumOfCorrect == 4)
        {
            userscore.text = "4000";
        }
        else if (NumOfCorrect == 5)
        {
            userscore.text = "5000";
        }
    }



    #region "Comms"

    /// <summary>
    /// Starts the question request for this planet with the stored selected difficulty, or "NULL"
    /// when none is stored. The response arrives in ConvertedReturnGETJSON.
    /// </summary>
    public void GETQuestion()
    {
        ServerRequest sr = new ServerRequest();
        sr.Callback_GET += new ServerRequest.CallbackEventHandler(ConvertedReturnGETJSON);
        StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    /// <summary>
    /// Parses the response and prepares play. It stores the status difficulty for the planet, shows
    /// the top score when online, takes difficulty from the first question, sets level to 1 and
    /// copies five questions into Q1 to Q5. Each field goes through int.Parse, so a non-numeric
    /// value or fewer than five questions throws out of this callback.
    /// </summary>
    void ConvertedReturnGETJSON(string jsonStr)
    {
        print("jsonStr : " + jsonStr);

        sQuestions = JsonConvert.DeserializeObject<JsonResponse_P201>(jsonStr);
        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();

        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);
        if (GameSetting.isOnline())
        {

            // Only the first top-score entry is used. An empty list leaves the high-score label
            // unchanged.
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

        // The difficulty used for the tutorial and the result comes from the first question, not
        // from the status difficulty stored above.
        difficulty = int.Parse(sQuestions.data.questions[0].difficulty);
        panel_Loading.SetActive(false);
        bgmplayer.SetActive(true);
        level = 1;

        // Order inside each list: dividend, divisor, quotient, remainder.
        Q1[0] = (int.Parse(sQuestions.data.questions[0].question));
        Q1[1] = (int.Parse(sQuestions.data.questions[0].question_divisor));
        Q1[2] = (int.Parse(sQuestions.data.questions[0].answer));
        Q1[3] = (int.Parse(sQuestions.data.questions[0].answer_remainder));

        Q2[0] = (int.Parse(sQuestions.data.questions[1].question));
        Q2[1] = (int.Parse(sQuestions.data.questions[1].question_divisor));
        Q2[2] = (int.Parse(sQuestions.data.questions[1].answer));
        Q2[3] = (int.Parse(sQuestions.data.questions[1].answer_remainder));

        Q3[0] = int.Parse(sQuestions.data.questions[2].question);
        Q3[1] = int.Parse(sQuestions.data.questions[2].question_divisor);
        Q3[2] = int.Parse(sQuestions.data.questions[2].answer);
        Q3[3] = int.Parse(sQuestions.data.questions[2].answer_remainder);

        Q4[0] = int.Parse(sQuestions.data.questions[3].question);
        Q4[1] = int.Parse(sQuestions.data.questions[3].question_divisor);
        Q4[2] = int.Parse(sQuestions.data.questions[3].answer);
        Q4[3] = int.Parse(sQuestions.data.questions[3].answer_remainder);

        Q5[0] = int.Parse(sQuestions.data.questions[4].question);
        Q5[1] = int.Parse(sQuestions.data.questions[4].question_divisor);
        Q5[2] = int.Parse(sQuestions.data.questions[4].answer);
        Q5[3] = int.Parse(sQuestions.data.questions[4].answer_remainder);

        paneltutorialconfirm.SetActive(true);


    }

    /// <summary>
    /// Loads stored question data for the planet and current difficulty into sQuestions and shows
    /// "Offline" for the scores. It does not fill Q1 to Q5 or reset the level.
    /// </summary>
    void useLocalData()
    {
        Debug.Log("Use LocalData");
        string jsonStr = GameSetting.GetLocalData(planetID, playerCurrentDifficulty);
        sQuestions = JsonConvert.DeserializeObject<JsonResponse_P201>(jsonStr);
        // A status other than "success" is only logged, and the method carries on with whatever
        // was parsed.
        if (sQuestions.status.ToString() != "success")
        {
            NGUIDebug.Log("Not able to get local Data " + planetID);
        }
        label_HighScore.GetComponent<UILabel>().text = "Offline";
        panel_Results.GetComponent<ResultPageScript>().setWorldScore("Offline");
    }

    /// <summary>
    /// Computes the final result from NumOfCorrect out of 5 and the remaining timeBonus, posts it
    /// with every recorded answer, and opens the result page without waiting for the post to
    /// finish. Badge flags and pass status are sent as bool strings, "True" or "False".
    /// </summary>
    void postResult()
    {
        Debug.Log("game end and calculating score");
        GameResult gr = new GameResult();
        // The current difficulty text, the count of correct levels, the question total of 5 and
        // timeBonus go into the shared score calculation.
        gr = GameUtilZap.calculateGameResult("224", playerCurrentDifficulty, NumOfCorrect, 5, timeBonus, 60);
        print("gr.userScore : " + gr.userScore);


        JsonResult_StandardAlgorithm tempJsonResult = new JsonResult_StandardAlgorithm();
        JSON_StandardAlgorithm_Badges tempbadges = new JSON_StandardAlgorithm_Badges();
        tempbadges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
        tempbadges.speed = gr.isAcquiredSpeedBadge.ToString();
        tempJsonResult.score = gr.userScore.ToString();
        tempJsonResult.status = gr.isPassed.ToString();
        tempJsonResult.difficulty = difficulty.ToString();
        tempJsonResult.badges = tempbadges;
        tempJsonResult.answers = userAnswerArr;
        // Newtonsoft uses the property names of the result classes as the JSON keys.
        string answerJson = JsonConvert.SerializeObject(tempJsonResult);
        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += new ServerRequest.CallbackEventHandler(sr_PostCallBack);
        StartCoroutine(sr.wwwPOSTGameResult(planetID.ToString(), answerJson));
        panel_Results.SetActive(true);
        panel_Results.GetComponent<ResultPageScript>().setScore("224", gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, difficulty.ToString(), "Finding Quotient", rankNameArr, label_HighScore.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
    }


    /// <summary>
    /// Only logs the server reply; the result page is already showing by the time it arrives.
    /// </summary>
    private void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }
    #endregion


    #region "JSON FILE"

    /// <summary>
    /// Shapes that Newtonsoft fills from the question response. Every scalar is a string, which is
    /// why ConvertedReturnGETJSON converts numbers with int.Parse.
    /// </summary>
    public class JsonResponse_P201
    {
        public string status { get; set; }
        public ResponseData_StandardAlgorithm data { get; set; }
    }

    /// <summary>
    /// The questions list must hold at least five entries, and planet_top_score may be empty.
    /// </summary>
    public class ResponseData_StandardAlgorithm
    {
        public ResponsePlanet_StandardAlgorithm planet { get; set; }
        public ResponseStatus_StandardAlgorithm status { get; set; }
        public List<ResponsePlanetTopScore_StandardAlgorithm> planet_top_score { get; set; }
        public ResponseCoinReward coin_rewards { get; set; }
        public List<ResponseQuestions_StandardAlgorithm> questions { get; set; }
    }

    /// <summary>
    /// Planet details from the response.
    /// </summary>
    public class ResponsePlanet_StandardAlgorithm
    {
        public string id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string parameters { get; set; }
        public string question_count { get; set; }
        public ResponseBadges_StandardAlgorithm badges { get; set; }
    }

    public class ResponseBadges_StandardAlgorithm
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
        public string score_mul_base { get; set; }
        public string score_mul_accuracy { get; set; }
        public string score_mul_speed { get; set; }
    }

    public class ResponseStatus_StandardAlgorithm
    {
        public string star { get; set; }
        public string difficulty { get; set; }
        public string top_score { get; set; }
    }

    /// <summary>
    /// ConvertedReturnGETJSON reads only score from the first entry.
    /// </summary>
    public class ResponsePlanetTopScore_StandardAlgorithm
    {
        public string nickname1 { get; set; }
        public string nickname2 { get; set; }
        public string avatar { get; set; }
        public string score { get; set; }
    }
    /// <summary>
    /// One question: the dividend, divisor, quotient and remainder as numeric strings, plus its id
    /// and difficulty.
    /// </summary>
    public class ResponseQuestions_StandardAlgorithm
    {
        public string id { get; set; }
        public string question { get; set; }
        public string question_divisor { get; set; }
        public string answer { get; set; }
        public string answer_remainder { get; set; }
        public string difficulty { get; set; }
    }

    /// <summary>
    /// Body posted by postResult, carrying the score, pass status, difficulty, badges and the full
    /// userAnswerArr list.
    /// </summary>
    public class JsonResult_StandardAlgorithm
    {
        public string score { get; set; }
        public string status { get; set; }
        public string difficulty { get; set; }
        public JSON_StandardAlgorithm_Badges badges { get; set; }
        public List<Answer_StandardAlgorithm> answers { get; set; }

    }

    public class JSON_StandardAlgorithm_Badges
    {
        public string speed { get; set; }
        public string accuracy { get; set; }

    }
    /// <summary>
    /// One recorded attempt: question_id from the server, a text naming the stage and the digit
    /// entered, and correct set to "1" or "0".
    /// </summary>
    public class Answer_StandardAlgorithm
    {
        public string question_id { get; set; }
        public string answer { get; set; }
        public string correct { get; set; }
    }


    #endregion
}
