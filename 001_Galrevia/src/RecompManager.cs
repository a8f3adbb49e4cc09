/*
 * Runs a five-question addition game: the player breaks two to four addends into tens and ones,
 * enters the tens total and the ones total, then enters the full sum as three digits. Start
 * requests the question set, and its callback fills Q1..Q5, sets difficulty and shows the tutorial
 * prompt. Confirmtutorial or Denytutorial then calls resetquestion, which lays out the current
 * level. Button handlers (Breakdown, the +/- spinners, SubmitTens, SubmitOnes, FinalSubmit) only
 * change labels, totals and flags such as stage2, resetlevel, loseanim and sucessanim. Update
 * turns those flags into timed sequences on the one shared time field, then advances level and
 * calls resetquestion again. Once level passes 5, resetquestion calls postResult, which scores the
 * run, posts the recorded answers and opens the results panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

/// <summary>
/// Inspector lists are read at fixed indexes, so the scene must supply at least 12 OnesTensChild
/// entries, 5 parts in each robot list, 2 clips in sfxs and 4 entries in each Q list.
/// </summary>
public class RecompManager : MonoBehaviour {
    /// <summary>
    /// Indices 0-7 are placed in pairs, one at y 32 and its partner at y -116. Indices 8-11 are
    /// parked far left by resetquestion and tweened into view, two, three or four of them depending
    /// on difficulty.
    /// </summary>
    public List<GameObject> OnesTensChild = new List<GameObject>();
    /// <summary>
    /// Index 0 plays when resetquestion lays out a question, and index 1 plays when Breakdown
    /// splits a number.
    /// </summary>
    public List<AudioClip> sfxs = new List<AudioClip>();
    /// <summary>
    /// When true, the next Update opens the tens and ones portals, slides both submit buttons down
    /// to y -1056, zeroes time and clears the flag again.
    /// </summary>
    public bool nextStage;
    public bool Firstten;
    public bool Firstone;
    public bool FirstLast;
    public AudioSource sfxplayer;
    public GameObject bgmplayer;
    /// <summary>
    /// Five parts per robot. Stage1Check moves them into a scattered pose on a wrong split, and
    /// resetquestion restores the assembled pose, using the same coordinates for both robots.
    /// </summary>
    public List<GameObject> mediumrobot1 = new List<GameObject>();
    public List<GameObject> mediumrobot2 = new List<GameObject>();
    /// <summary>
    /// The four addends for one question. ConvertedReturnGETJSON writes them by index, so each list
    /// must already hold four entries.
    /// </summary>
    public List<int> Q1 = new List<int>();
    public List<int> Q2 = new List<int>();
    public List<int> Q3 = new List<int>();
    public List<int> Q4 = new List<int>();
    public List<int> Q5 = new List<int>();
    public GameObject robotpanel, Stage1Objects, FinalInput, tutorialconfirm, 
    paneltutorial, box3, box4, monitor;
    /// <summary>
    /// Tens and Ones hold the player's tens and ones totals. LastHundred, LastTens and LastOnes
    /// each hold one digit of the final answer, and FinalSubmit joins them.
    /// </summary>
    public UILabel Tutorialtext, Ones, Tens, AddOnes, AddTens, FirstBox, SecondBox, 
    ThirdBox, FourthBox, SecondStageTens, SecondStageOnes, LastHundred, LastTens, LastOnes,lastlabel,
    monitorlabel,userscore;
    /// <summary>
    /// Scratch value shared by the spinner handlers and FinalSubmit; it holds the label value read
    /// before the change.
    /// </summary>
    private int tempnum;

    public UI2DSprite TensPortal, OnesPortal, FinalPortal, secondstagetens, secondstageones;
    public UIButton Onesplus, Onesminus, Onessubmit, tensplus, tensminus, tenssubmit, FinalOnesplus, FinalOnesminus, Finaltensplus, Finaltensminus, FinalHundredPlus, FinalHundredMinus, finalsubmit;

    public Animator TensOpen, OnesOpen, flashlightanim, portalspinanim, RobotFallApart, PortalL, PortalR;

    public GameObject panelfeedback, wincard, losecard, progressPanel;
    /// <summary>
    /// resetquestion sets portal1 on both portals, and Breakdown switches them to portal2 unless
    /// TensPortal already shows portal3.
    /// </summary>
    public Sprite portal1, portal2, portal3, portal4;
    /// <summary>
    /// resetquestion disables these, and Update enables them again about 2.9 seconds after a
    /// correct tens/ones split.
    /// </summary>
    public BoxCollider2D robot1, robot2;

    //NGUI VARIABLES
    public GameObject label_UserScore;
    public GameObject label_HighScore;

    public GameObject panel_Results;
    public GameObject panel_Loading;

    /// <summary>
    /// Counts correct final answers outside the tutorial. It drives the 1000-per-correct score
    /// label in Update and is passed to the result calculation.
    /// </summary>
    private int NumOfCorrect;
    /// <summary>
    /// Running sums of the tens and ones parts produced by Breakdown, zeroed in resetquestion;
    /// their sum is the expected final answer.
    /// </summary>
    public int tenstotal, onestotal;
    /// <summary>
    /// level runs 1-5 for the scored questions and selects both Qn and questions[level-1], and
    /// reaching 6 makes resetquestion post the result. difficulty comes from the first question and
    /// sets how many addends are shown.
    /// </summary>
    public int level, difficulty;
    /// <summary>
    /// Words of the last broken-down label; only the first word is used.
    /// </summary>
    private string[] split;
    /// <summary>
    /// disableinput blocks the final-digit wheels and further FinalSubmit judging until
    /// resetquestion clears it. sucessanim and loseanim start the win and lose sequences in Update.
    /// </summary>
    public bool disableinput, sucessanim, loseanim;
    /// <summary>
    /// Step flags that make each one-off action in the Update sequences fire once. resetquestion
    /// clears all of them except resetlevel, which Update clears itself.
    /// </summary>
    private bool TensSub, OnesSub, resetlevel, stage2part1, stage2part2, playportalspin
    , playflashlight, robotpaneltween, playrobotfallapart,stage1end;
    /// <summary>
    /// Counts down by frame time from 240 over the whole run, with no clamp here, and is handed to
    /// the score calculation in postResult.
    /// </summary>
    private float timeBonus = 240;

    /// <summary>
    /// One timer shared by the stage-2, reset-delay, win and lose sequences in Update. Each
    /// sequence adds frame time and zeroes it when done, so only one of them should run at a time.
    /// </summary>
    public float time;
    /// <summary>
    /// stage2 drives the move to the final-answer stage. tutorial makes FinalSubmit give immediate
    /// feedback without recording an answer, and keeps level from advancing on a loss.
    /// </summary>
    public bool stage2 , tutorial ;



    //string variables for new json api
    public string planetID;

    public string gameTitle;
    private string GETQuestionUrl;
    private string POSTAnswerUrl;

    /// <summary>
    /// Parsed GET response. questions[0..4] supply the five levels, and postResult later reads
    /// planet and coin_rewards from it.
    /// </summary>
    JsonResponse_P201 sQuestions;

    int userCorrectCount;
    string playerCurrentDifficulty;
    float multiplier;

    bool isAcquiredSpeedBadge;
    bool isAcquiredAccuracyBadge;
    bool isPassed;

    int rank;
    int userAccuracy;
    int userScore;

    /// <summary>
    /// Answers posted with the result. Stage1Check adds a "0" entry holding the split as text when
    /// the tens/ones totals are wrong, and FinalSubmit adds the typed sum with "1" or "0".
    /// </summary>
    public List<Answer_StandardAlgorithm> userAnswerArr = new List<Answer_StandardAlgorithm>();
    /// <summary>
    /// Passed to the results page together with the numeric rank.
    /// </summary>
    public string[] rankNameArr = new string[] { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };

    /// <summary>
    /// The loading panel stays up until ConvertedReturnGETJSON hides it; level is set to 1 here and
    /// again in that callback.
    /// </summary>
    private void Start() {
        level = 1;
        panel_Loading.SetActive(true);
        GETQuestion();
    }

    /// <summary>
    /// After the questions load, this makes resetquestion lay out the fixed 11+22+33+44 practice
    /// question instead of Q1.
    /// </summary>
    public void Confirmtutorial() {
        tutorial = true;
        tutorialconfirm.SetActive(false);
        paneltutorial.SetActive(true);
        resetquestion();

    }

    /// <summary>
    /// Starts the scored run at once, at the current level.
    /// </summary>
    public void Denytutorial() {
        tutorial = false;
        tutorialconfirm.SetActive(false);
        resetquestion();
    }

    /// <summary>
    /// Splits a two-digit number into its tens and ones parts, shows the two part objects in place
    /// of the whole, and adds the parts to the totals that Stage1Check and FinalSubmit compare
    /// against. Only the first two characters of the label's first word are read, so the text must
    /// start with at least two digits. For "47", child1label becomes "40" and child2label "7", so
    /// tenstotal grows by 40 and onestotal by 7. Breaking down 11, 22, 33 and 44 leaves tenstotal
    /// 100 and onestotal 10.
    /// </summary>
    public void Breakdown(GameObject breaks, GameObject child1, GameObject child2, UILabel label, UILabel child1label, UILabel child2label) {
        breaks.SetActive(false);
        child1.SetActive(true);
        child2.SetActive(true);
        sfxplayer.clip = sfxs[1];
        sfxplayer.Play();
        split = label.text.ToString().Split(' ');
        child1label.text = split[0][0].ToString() + "0";
        child2label.text = split[0][1].ToString();
        tenstotal += int.Parse(child1label.text);
        onestotal += int.Parse(child2label.text);

        if (TensPortal.sprite2D != portal3) {
            TensPortal.sprite2D = portal2;
            OnesPortal.sprite2D = portal2;
        }

        Tutorialtext.text = GameSetting.GetLocalizedString("Drag the parts into the correct portal");
    }

    /// <summary>
    /// Steps the tens total by 10 with no upper limit; the hint then points to the minus button.
    /// </summary>
    public void IncreaseTens() {
        tempnum = int.Parse(Tens.text);
        Tens.text = (tempnum + 10).ToString();
        Tutorialtext.text = GameSetting.GetLocalizedString("Tap the - button to decrease the value");
    }

    /// <summary>
    /// Steps down by 10 and floors at 0: any result of 0 or below shows "0", so 10 becomes 0 and
    /// never -10.
    /// </summary>
    public void DecreaseTens() {
        tempnum = int.Parse(Tens.text);
        Tens.text = (tempnum - 10).ToString();
        if (tempnum - 10 <= 0) {
            Tens.text = "0";
        }
    }

    /// <summary>
    /// Steps the ones total by 1 with no upper limit, since the ones of four addends can reach 36
    /// (9+9+9+9).
    /// </summary>
    public void IncreaseOnes() {
        tempnum = int.Parse(Ones.text);
        Ones.text = (tempnum + 1).ToString();
    }

    /// <summary>
    /// Steps down by 1 and floors at 0, as DecreaseTens does for tens.
    /// </summary>
    public void DecreaseOnes() {
        tempnum = int.Parse(Ones.text);
        Ones.text = (tempnum - 1).ToString();
        if (tempnum - 1 <= 0) {
            Ones.text = "0";
        }
    }

    /// <summary>
    /// Each final-answer digit wheel ignores taps once disableinput is set and wraps within 0-9, so
    /// 9 plus one shows 0.
    /// </summary>
    public void IncreaseLastHundred() {
        if (!disableinput) {
            Tutorialtext.text = GameSetting.GetLocalizedString("Tap the down arrow to decrease the value");
            tempnum = int.Parse(LastHundred.text);
            LastHundred.text = (tempnum + 1).ToString();
            if (tempnum + 1 >= 10) {
                LastHundred.text = "0";
            }
        }
    }

    /// <summary>
    /// Wraps the other way: 0 minus one shows 9.
    /// </summary>
    public void DecreaseLastHundred() {
        if (!disableinput) {
            Tutorialtext.text = GameSetting.GetLocalizedString("Tap the down arrow to decrease the value");
            tempnum = int.Parse(LastHundred.text);
            LastHundred.text = (tempnum - 1).ToString();
            if (tempnum - 1 <= -1) {
                LastHundred.text = "9";
            }
        }
    }

    /// <summary>
    /// Same 0-9 wrap for the tens digit of the final answer.
    /// </summary>
    public void IncreaseLastTens() {
        if (!disableinput) {
            Tutorialtext.text = GameSetting.GetLocalizedString("Tap the down arrow to decrease the value");
            tempnum = int.Parse(LastTens.text);
            LastTens.text = (tempnum + 1).ToString();
            if (tempnum + 1 >= 10) {
                LastTens.text = "0";
            }
        }
    }

    /// <summary>
    /// Tens digit going down; 0 wraps to 9.
    /// </summary>
    public void DecreaseLastTens() {
        if (!disableinput) {
            tempnum = int.Parse(LastTens.text);
            LastTens.text = (tempnum - 1).ToString();
            if (tempnum - 1 <= -1) {
                LastTens.text = "9";
            }
        }
    }

    /// <summary>
    /// Ones digit of the final answer; 9 wraps to 0.
    /// </summary>
    public void IncreaseLastOnes() {
        if (!disableinput) {
            tempnum = int.Parse(LastOnes.text);
            LastOnes.text = (tempnum + 1).ToString();
            if (tempnum + 1 >= 10) {
                LastOnes.text = "0";
            }
        }
    }

    /// <summary>
    /// Ones digit going down; 0 wraps to 9.
    /// </summary>
    public void DecreaseLastOnes() {
        if (!disableinput) {
            tempnum = int.Parse(LastOnes.text);
            LastOnes.text = (tempnum - 1).ToString();
            if (tempnum - 1 <= -1) {
                LastOnes.text = "9";
            }
        }
    }

    /// <summary>
    /// Locks the tens +, - and submit buttons both in look and by disabling their colliders, so the
    /// tens total cannot change after submission. Stage1Check judges only once the ones side is
    /// submitted too.
    /// </summary>
    public void SubmitTens() {
        tensplus.SetState(UIButtonColor.State.Disabled, true);
        tensminus.SetState(UIButtonColor.State.Disabled, true);
        tenssubmit.SetState(UIButtonColor.State.Disabled, true);
        tensplus.GetComponent<BoxCollider2D>().enabled = false;
        tensminus.GetComponent<BoxCollider2D>().enabled = false;
        tenssubmit.GetComponent<BoxCollider2D>().enabled = false;
        TensSub = true;
        Stage1Check();
    }

    /// <summary>
    /// Mirror of SubmitTens for the ones controls; whichever side is submitted second triggers the
    /// real check.
    /// </summary>
    public void SubmitOnes() {
        Onesplus.SetState(UIButtonColor.State.Disabled, true);
        Onesminus.SetState(UIButtonColor.State.Disabled, true);
        Onessubmit.SetState(UIButtonColor.State.Disabled, true);
        Onesplus.GetComponent<BoxCollider2D>().enabled = false;
        Onesminus.GetComponent<BoxCollider2D>().enabled = false;
        Onessubmit.GetComponent<BoxCollider2D>().enabled = false;
        OnesSub = true;
        Stage1Check();
    }

    /// <summary>
    /// Judges the three-digit final answer against tenstotal + onestotal. Outside the tutorial it
    /// records an Answer_StandardAlgorithm for questions[level-1] and starts the win or lose
    /// sequence in Update, without showing a card yet. In the tutorial it shows the win or lose
    /// card at once and records nothing. disableinput is set at the end either way, so later
    /// presses are ignored until resetquestion.
    /// </summary>
    public void FinalSubmit() {
        // Digits are joined as text before parsing, so "1", "1", "0" gives 110, the expected
        // answer for 11+22+33+44.
        tempnum = int.Parse(LastHundred.text + LastTens.text + LastOnes.text);
        // The scored path needs tutorial off and input still enabled; a level outside 1-5 matches
        // no branch, and nothing is recorded.
        if (tutorial == false && disableinput == false) {
            if (level == 1) {
                // A correct answer also raises NumOfCorrect, which Update shows as the score and
                // postResult uses for the final score.
                if (tempnum == tenstotal + onestotal) {
                    Debug.Log("WIN!!!");
                    sucessanim = true;
                    NumOfCorrect++;

                    Answer_StandardAlgorithm uA01 = new Answer_StandardAlgorithm();
                    uA01.question_id = sQuestions.data.questions[0].id;
                    uA01.answer = tempnum.ToString();
                    uA01.correct = "1";
                    userAnswerArr.Add(uA01);

                    Debug.Log(userAnswerArr[0].question_id);
                } else {
                    Debug.Log("WRONG!!!");
                    loseanim = true;

                    Answer_StandardAlgorithm uA02 = new Answer_StandardAlgorithm();
                    uA02.question_id = sQuestions.data.questions[0].id;
                    uA02.answer = tempnum.ToString();
                    uA02.correct = "0";
                    userAnswerArr.Add(uA02);

                    Debug.Log(userAnswerArr[0].question_id);
                }
            } else if (level == 2) {
                if (tempnum == tenstotal + onestotal) {
                    Debug.Log("WIN!!!");
                    sucessanim = true;
                    NumOfCorrect++;

                    Answer_StandardAlgorithm uA01 = new Answer_StandardAlgorithm();
                    uA01.question_id = sQuestions.data.questions[1].id;
                    uA01.answer = tempnum.ToString();
                    uA01.correct = "1";
                    userAnswerArr.Add(uA01);

                    Debug.Log(userAnswerArr[0].question_id);
                } else {
                    Debug.Log("WRONG!!!");
                    loseanim = true;

                    Answer_StandardAlgorithm uA02 = new Answer_StandardAlgorithm();
                    uA02.question_id = sQuestions.data.questions[1].id;
                    uA02.answer = tempnum.ToString();
                    uA02.correct = "0";
                    userAnswerArr.Add(uA02);

                    Debug.Log(userAnswerArr[0].question_id);
                }
            } else if (level == 3) {
                if (tempnum == tenstotal + onestotal) {
                    Debug.Log("WIN!!!");
                    sucessanim = true;
                    NumOfCorrect++;

                    Answer_StandardAlgorithm uA01 = new Answer_StandardAlgorithm();
                    uA01.question_id = sQuestions.data.questions[2].id;
                    uA01.answer = tempnum.ToString();
                    uA01.correct = "1";
                    userAnswerArr.Add(uA01);

                    Debug.Log(userAnswerArr[0].question_id);
                } else {
                    Debug.Log("WRONG!!!");
                    loseanim = true;

                    Answer_StandardAlgorithm uA02 = new Answer_StandardAlgorithm();
                    uA02.question_id = sQuestions.data.questions[2].id;
                    uA02.answer = tempnum.ToString();
                    uA02.correct = "0";
                    userAnswerArr.Add(uA02);

                    Debug.Log(userAnswerArr[0].question_id);
                }
            } else if (level == 4) {
                if (tempnum == tenstotal + onestotal) {
                    Debug.Log("WIN!!!");
                    sucessanim = true;
                    NumOfCorrect++;

                    Answer_StandardAlgorithm uA01 = new Answer_StandardAlgorithm();
                    uA01.question_id = sQuestions.data.questions[3].id;
                    uA01.answer = tempnum.ToString();
                    uA01.correct = "1";
                    userAnswerArr.Add(uA01);

                    Debug.Log(userAnswerArr[0].question_id);
                } else {
                    Debug.Log("WRONG!!!");
                    loseanim = true;

                    Answer_StandardAlgorithm uA02 = new Answer_StandardAlgorithm();
                    uA02.question_id = sQuestions.data.questions[3].id;
                    uA02.answer = tempnum.ToString();
                    uA02.correct = "0";
                    userAnswerArr.Add(uA02);

                    Debug.Log(userAnswerArr[0].question_id);
                }
            } else if (level == 5) {
                if (tempnum == tenstotal + onestotal) {
                    Debug.Log("WIN!!!");
                    sucessanim = true;
                    NumOfCorrect++;

                    Answer_StandardAlgorithm uA01 = new Answer_StandardAlgorithm();
                    uA01.question_id = sQuestions.data.questions[4].id;
                    uA01.answer = tempnum.ToString();
                    uA01.correct = "1";
                    userAnswerArr.Add(uA01);

                    Debug.Log(userAnswerArr[0].question_id);
                } else {
                    Debug.Log("WRONG!!!");
                    loseanim = true;

                    Answer_StandardAlgorithm uA02 = new Answer_StandardAlgorithm();
                    uA02.question_id = sQuestions.data.questions[4].id;
                    uA02.answer = tempnum.ToString();
                    uA02.correct = "0";
                    userAnswerArr.Add(uA02);

                    Debug.Log(userAnswerArr[0].question_id);
                }
            }
        } else if (disableinput == false) {
            if (difficulty == 1) {
                if (tempnum == tenstotal + onestotal) {
                    Debug.Log("WIN!!!");
                    panelfeedback.SetActive(true);
                    wincard.SetActive(true);
                    sucessanim = true;
                    Tutorialtext.text = GameSetting.GetLocalizedString("Congratulations, you did it! Keep up the good work!");
                    // Moves the tutorial panel down to y -700 while the win card is up;
                    // resetquestion puts it back at y 450.
                    paneltutorial.transform.localPosition = new Vector3(54f,-700f,0f);
                } else {
                    Debug.Log("WRONG!!!");
                    panelfeedback.SetActive(true);
                    losecard.SetActive(true);
                    loseanim = true;
                    Tutorialtext.text = GameSetting.GetLocalizedString("Oh no! You were so close. Try again.");
                }
            } else if (difficulty == 2) {
                if (tempnum == tenstotal + onestotal) {
                    Debug.Log("WIN!!!");
                    panelfeedback.SetActive(true);
                    wincard.SetActive(true);
                    sucessanim = true;
                    Tutorialtext.text = GameSetting.GetLocalizedString("Congratulations, you did it! Keep up the good work!");
                    paneltutorial.transform.localPosition = new Vector3(54f,-700f,0f);
                } else {
                    Debug.Log("WRONG!!!");
                    panelfeedback.SetActive(true);
                    losecard.SetActive(true);
                    loseanim = true;
                    Tutorialtext.text = GameSetting.GetLocalizedString("Oh no! You were so close. Try again.");
                }
            } else if (difficulty >= 3) {
                if (tempnum == tenstotal + onestotal) {
                    Debug.Log("WIN!!!");
                    panelfeedback.SetActive(true);
                    wincard.SetActive(true);
                    sucessanim = true;
                    Tutorialtext.text = GameSetting.GetLocalizedString("Congratulations, you did it! Keep up the good work!");
                    paneltutorial.transform.localPosition = new Vector3(54f,-700f,0f);
                } else {
                    Debug.Log("WRONG!!!");
                    panelfeedback.SetActive(true);
                    losecard.SetActive(true);
                    loseanim = true;
                    Tutorialtext.text = GameSetting.GetLocalizedString("Oh no! You were so close. Try again.");
                }
            }
        }
        // Set on every path, including the ones that judged nothing, so a second press before
        // resetquestion has no effect.
        disableinput = true;
    }

    /// <summary>
    /// Runs its check only after both SubmitTens and SubmitOnes have set their flags. If the
    /// entered tens and ones totals both match the sums built by Breakdown, it sets stage2 and
    /// stage1end, and Update moves to the final-answer stage. Otherwise the question ends here as
    /// wrong. For 11+22+33+44 the player must enter 100 and 10.
    /// </summary>
    public void Stage1Check() {
        if (TensSub && OnesSub) {
            if (tenstotal == int.Parse(Tens.text) && onestotal == int.Parse(Ones.text)) {
                stage2 = true;
                stage1end = true;
            } else {
                // Wrong split: both robots take the same scattered pose, and resetquestion later
                // restores the assembled one.
                mediumrobot1[0].transform.localPosition = new Vector3(-12.0f, 134.0f, 0.0f);
                mediumrobot1[0].transform.localRotation = Quaternion.Euler(new Vector3(0.0f,0.0f,18.0f));
                mediumrobot1[1].transform.localPosition = new Vector3(-151.0f, -20.0f, 0.0f);
                mediumrobot1[1].transform.localRotation = Quaternion.Euler(new Vector3(0.0f,0.0f,166.0f));
                mediumrobot1[2].transform.localPosition = new Vector3(143.0f, -37.0f, 0.0f);
                mediumrobot1[2].transform.localRotation = Quaternion.Euler(new Vector3(0.0f,0.0f,168.0f));
                mediumrobot1[3].transform.localPosition = new Vector3(-98.0f, 27.0f, 0.0f);
                mediumrobot1[3].transform.localRotation = Quaternion.Euler(new Vector3(0.0f,0.0f,69.0f));
                mediumrobot1[4].transform.localPosition = new Vector3(96.0f, 22.0f, 0.0f);
                mediumrobot1[4].transform.localRotation = Quaternion.Euler(new Vector3(0.0f,0.0f,57.0f));

                mediumrobot2[0].transform.localPosition = new Vector3(-12.0f, 134.0f, 0.0f);
                mediumrobot2[0].transform.localRotation = Quaternion.Euler(new Vector3(0.0f,0.0f,18.0f));
                mediumrobot2[1].transform.localPosition = new Vector3(-151.0f, -20.0f, 0.0f);
                mediumrobot2[1].transform.localRotation = Quaternion.Euler(new Vector3(0.0f,0.0f,166.0f));
                mediumrobot2[2].transform.localPosition = new Vector3(143.0f, -37.0f, 0.0f);
                mediumrobot2[2].transform.localRotation = Quaternion.Euler(new Vector3(0.0f,0.0f,168.0f));
                mediumrobot2[3].transform.localPosition = new Vector3(-98.0f, 27.0f, 0.0f);
                mediumrobot2[3].transform.localRotation = Quaternion.Euler(new Vector3(0.0f,0.0f,69.0f));
                mediumrobot2[4].transform.localPosition = new Vector3(96.0f, 22.0f, 0.0f);
                mediumrobot2[4].transform.localRotation = Quaternion.Euler(new Vector3(0.0f,0.0f,57.0f));

                // The second-stage portals rise only to y -175 here, while the correct path in
                // Update raises them to y 175.
                TweenPosition.Begin(secondstagetens.gameObject, 1f, new Vector3(-223f, -175f, 0f));
                TweenPosition.Begin(secondstageones.gameObject, 1f, new Vector3(254f, -175f, 0f));

                // The wrong split is stored as text such as "110+37" so the entered pair is kept,
                // not a single sum. Only levels 1..5 outside the tutorial record an answer.
                if(tutorial == false && level == 1) {
                  Answer_StandardAlgorithm uA01 = new Answer_StandardAlgorithm();
                  uA01.answer = Tens.text + "+" + Ones.text;
                  uA01.question_id = sQuestions.data.questions[0].id;
                  uA01.correct = "0";
                  userAnswerArr.Add(uA01);
                }
                if(level == 2) {
                  Answer_StandardAlgorithm uA02 = new Answer_StandardAlgorithm();
                  uA02.answer = Tens.text + "+" + Ones.text;
                  uA02.question_id = sQuestions.data.questions[1].id;
                  uA02.correct = "0";
                  userAnswerArr.Add(uA02);
                }
                if(level == 3) {
                  Answer_StandardAlgorithm uA03 = new Answer_StandardAlgorithm();
                  uA03.answer = Tens.text + "+" + Ones.text;
                  uA03.question_id = sQuestions.data.questions[2].id;
                  uA03.correct = "0";
                  userAnswerArr.Add(uA03);
                }
                if(level == 4) {
                  Answer_StandardAlgorithm uA04 = new Answer_StandardAlgorithm();
                  uA04.answer = Tens.text + "+" + Ones.text;
                  uA04.question_id = sQuestions.data.questions[3].id;
                  uA04.correct = "0";
                  userAnswerArr.Add(uA04);
                }
                if(level == 5) {
                  Answer_StandardAlgorithm uA05 = new Answer_StandardAlgorithm();
                  uA05.answer = Tens.text + "+" + Ones.text;
                  uA05.question_id = sQuestions.data.questions[4].id;
                  uA05.correct = "0";
                  userAnswerArr.Add(uA05);
                }

                // The player's entries are copied to the second-stage labels before Tens and Ones
                // are overwritten with the correct totals in red; resetquestion sets the colour
                // back to black.
                SecondStageTens.text = Tens.text;
                SecondStageOnes.text = Ones.text;
                Tens.text = tenstotal.ToString();
                Ones.text = onestotal.ToString();
              
                Tens.color = new Vector4(1f, 0f, 0f, 1f);
                Ones.color = new Vector4(1f, 0f, 0f, 1f);
                Debug.Log("WRONG!!!");
                panelfeedback.SetActive(true);
                losecard.SetActive(true);
                // Update counts 2 seconds on this flag, then increments level outside the tutorial
                // and calls resetquestion.
                resetlevel = true;
                Tutorialtext.text = GameSetting.GetLocalizedString("Oh no! You were so close. Try again.");

                if (userAnswerArr.Count > 0) Debug.Log(userAnswerArr[0].question_id);

                // The progress bar slot is level-1, so level 1 marks slot 0.
                if (tutorial == false) {
                 progressPanel.GetComponent<ProgressBar>().UpdateProgressBar(level-1,false);
                }

            }
        }
    }

    /// <summary>
    /// Lays out the current level from scratch. It returns every piece, robot part, portal, panel
    /// and label to its start state, stops the animators at "New State", clears the Update flags,
    /// locks all entry buttons and zeroes the totals. It then fills the addend boxes from Qn or the
    /// tutorial numbers and brings in as many numbers as difficulty calls for. Every question is
    /// re-armed here, so any new per-question state must be cleared here too.
    /// </summary>
    public void resetquestion() {
        // After the fifth level, results are posted and the music stops, but the layout below
        // still runs; at level 6 no Qn branch matches and the boxes keep their previous numbers.
        if (level > 5) {
            postResult();
            bgmplayer.SetActive(false);
        }
        Debug.Log("reset");
        paneltutorial.transform.localPosition = new Vector3(54f,450f,0f);
        OnesTensChild[0].gameObject.transform.localPosition = new Vector3(-363.0f, 32.0f, 0.0f);
        OnesTensChild[1].gameObject.transform.localPosition = new Vector3(-279.0f, -116.0f, 0.0f);
        OnesTensChild[2].gameObject.transform.localPosition = new Vector3(-148.0f, 32.0f, 0.0f);
        OnesTensChild[3].gameObject.transform.localPosition = new Vector3(-64.0f, -116.0f, 0.0f);
        OnesTensChild[4].gameObject.transform.localPosition = new Vector3(82.0f, 32.0f, 0.0f);
        OnesTensChild[5].gameObject.transform.localPosition = new Vector3(167.0f, -116.0f, 0.0f);
        OnesTensChild[6].gameObject.transform.localPosition = new Vector3(281.0f, 32.0f, 0.0f);
        OnesTensChild[7].gameObject.transform.localPosition = new Vector3(365.0f, -116.0f, 0.0f);
        // The four whole numbers start far left, from x -1437 to -837 in steps of 200, and the
        // difficulty block at the end tweens them in.
        OnesTensChild[8].gameObject.transform.localPosition = new Vector3(-1437.0f, -127.0f, 0.0f);
        OnesTensChild[9].gameObject.transform.localPosition = new Vector3(-1237.0f, -127.0f, 0.0f);
        OnesTensChild[10].gameObject.transform.localPosition = new Vector3(-1037.0f, -127.0f, 0.0f);
        OnesTensChild[11].gameObject.transform.localPosition = new Vector3(-837.0f, -127.0f, 0.0f);
        OnesTensChild[8].gameObject.SetActive(true);
        OnesTensChild[9].gameObject.SetActive(true);
        OnesTensChild[10].gameObject.SetActive(true);
        OnesTensChild[11].gameObject.SetActive(true);

        // Assembled robot pose; Stage1Check scatters the same parts on a wrong split.
        mediumrobot1[0].transform.localPosition = new Vector3(1.0f, 144.0f, 0.0f);
        mediumrobot1[0].transform.localRotation = Quaternion.Euler(new Vector3(0.0f,0.0f,0.0f));
        mediumrobot1[1].transform.localPosition = new Vector3(85.0f, 25.0f, 0.0f);
        mediumrobot1[1].transform.localRotation = Quaternion.Euler(new Vector3(0.0f,0.0f,3.0f));
        mediumrobot1[2].transform.localPosition = new Vector3(-89.0f, 25.0f, 0.0f);
        mediumrobot1[2].transform.localRotation = Quaternion.Euler(new Vector3(0.0f,180.0f,0.0f));
        mediumrobot1[3].transform.localPosition = new Vector3(-98.0f, -37.0f, 0.0f);
        mediumrobot1[3].transform.localRotation = Quaternion.Euler(new Vector3(0.0f,180.0f,3.0f));
        mediumrobot1[4].transform.localPosition = new Vector3(94.0f, -34.0f, 0.0f);
        mediumrobot1[4].transform.localRotation = Quaternion.Euler(new Vector3(0.0f,0.0f,0.0f));

        mediumrobot2[0].transform.localPosition = new Vector3(1.0f, 144.0f, 0.0f);
        mediumrobot2[0].transform.localRotation = Quaternion.Euler(new Vector3(0.0f,0.0f,0.0f));
        mediumrobot2[1].transform.localPosition = new Vector3(85.0f, 25.0f, 0.0f);
        mediumrobot2[1].transform.localRotation = Quaternion.Euler(new Vector3(0.0f,0.0f,3.0f));
        mediumrobot2[2].transform.localPosition = new Vector3(-89.0f, 25.0f, 0.0f);
        mediumrobot2[2].transform.localRotation = Quaternion.Euler(new Vector3(0.0f,180.0f,0.0f));
        mediumrobot2[3].transform.localPosition = new Vector3(-98.0f, -37.0f, 0.0f);
        mediumrobot2[3].transform.localRotation = Quaternion.Euler(new Vector3(0.0f,180.0f,3.0f));
        mediumrobot2[4].transform.localPosition = new Vector3(94.0f, -34.0f, 0.0f);
        mediumrobot2[4].transform.localRotation = Quaternion.Euler(new Vector3(0.0f,0.0f,0.0f));

        TensPortal.sprite2D = portal1;
        OnesPortal.sprite2D = portal1;
        FinalPortal.sprite2D = portal2;
        monitor.transform.localPosition = new Vector3(-1207f, 494f, 0f);
        Stage1Objects.transform.localPosition = new Vector3(0f, 157f, 0f);
        FinalInput.transform.localPosition = new Vector3(0, -1850f, 0f);
        secondstagetens.transform.localPosition = new Vector3(-223f, -778f, 0f);
        secondstageones.transform.localPosition = new Vector3(254f, -778f, 0f);
        secondstagetens.gameObject.SetActive(true);
        secondstageones.gameObject.SetActive(true);
        robotpanel.SetActive(false);
        robotpanel.transform.localPosition = new Vector3(0f, -346f, 0f);
        AddOnes.text = string.Empty;
        AddTens.text = string.Empty;
        LastHundred.text = "0";
        LastTens.text = "0";
        LastOnes.text = "0";
        lastlabel.text = string.Empty;
        Tens.text = "0";
        Ones.text = "0";

        // Returning the animators to "New State" stops any portal, flashlight or robot clip left
        // playing by the last sequence.
        flashlightanim.Play("New State");
        portalspinanim.Play("New State");
        RobotFallApart.Play("New State");
        PortalR.Play("New State");
        PortalL.Play("New State");

        robotpanel.SetActive(false);
        playflashlight = false;
        playportalspin = false;
        robotpaneltween = false;
        playrobotfallapart = false;
        disableinput = false;
        stage1end = false;

        // The robot colliders stay off until Update enables them again after a correct split.
        robot1.enabled = false;
        robot2.enabled = false;

        robotpanel.transform.localPosition = new Vector3(0f, 400f, 0f);

        Tens.color = new Vector4(0f, 0f, 0f, 1f);
        Ones.color = new Vector4(0f, 0f, 0f, 1f);

        // The submit buttons go back to y -961; the nextStage handling in Update slides them to y
        // -1056.
        Onessubmit.transform.localPosition = new Vector3(206f, -961f, 0f);
        tenssubmit.transform.localPosition = new Vector3(-316, -961, 0);

        TensOpen.Play("New State",-1);
        OnesOpen.Play("New State",-1);

        //set buttons to disabled
        tensplus.SetState(UIButtonColor.State.Disabled, true);
        // All tens, ones and final-answer buttons start disabled, both in look and in their
        // colliders.
        tensminus.SetState(UIButtonColor.State.Disabled, true);
        tenssubmit.SetState(UIButtonColor.State.Disabled, true);
        tensplus.GetComponent<BoxCollider2D>().enabled = false;
        tensminus.GetComponent<BoxCollider2D>().enabled = false;
        tenssubmit.GetComponent<BoxCollider2D>().enabled = false;

        Onesplus.SetState(UIButtonColor.State.Disabled, true);
        Onesminus.SetState(UIButtonColor.State.Disabled, true);
        Onessubmit.SetState(UIButtonColor.State.Disabled, true);
        Onesplus.GetComponent<BoxCollider2D>().enabled = false;
        Onesminus.GetComponent<BoxCollider2D>().enabled = false;
        Onessubmit.GetComponent<BoxCollider2D>().enabled = false;

        FinalOnesplus.SetState(UIButtonColor.State.Disabled, true);
        FinalOnesminus.SetState(UIButtonColor.State.Disabled, true);
        Finaltensplus.SetState(UIButtonColor.State.Disabled, true);
        Finaltensminus.SetState(UIButtonColor.State.Disabled, true);
        FinalHundredPlus.SetState(UIButtonColor.State.Disabled, true);
        FinalHundredMinus.SetState(UIButtonColor.State.Disabled, true);
        finalsubmit.SetState(UIButtonColor.State.Disabled, true);
        FinalOnesplus.GetComponent<BoxCollider2D>().enabled = false;
        FinalOnesminus.GetComponent<BoxCollider2D>().enabled = false;
        Finaltensplus.GetComponent<BoxCollider2D>().enabled = false;
        Finaltensminus.GetComponent<BoxCollider2D>().enabled = false;
        FinalHundredPlus.GetComponent<BoxCollider2D>().enabled = false;
        FinalHundredMinus.GetComponent<BoxCollider2D>().enabled = false;
        finalsubmit.GetComponent<BoxCollider2D>().enabled = false;

        // Clearing TensSub and OnesSub makes Stage1Check wait for two fresh submits.
        TensSub = false;
        OnesSub = false;
        Firstten = true;
        Firstone = true;
        FirstLast = true;
        stage2 = false;
        stage2part1 = false;
        stage2part2 = false;
        tenstotal = 0;
        onestotal = 0;

        panelfeedback.SetActive(false);
        losecard.SetActive(false);
        wincard.SetActive(false);

        Tutorialtext.text = GameSetting.GetLocalizedString("Tap the robot to break it down");

        // Level n shows Qn in the four boxes and as "a+b+c+d" on the monitor.
        if (level == 1) {
            FirstBox.text = Q1[0].ToString();
            SecondBox.text = Q1[1].ToString();
            ThirdBox.text = Q1[2].ToString();
            FourthBox.text = Q1[3].ToString();
            monitorlabel.text = Q1[0].ToString() + "+" + Q1[1].ToString() + "+" + Q1[2].ToString() + "+" + Q1[3].ToString();
        } else if (level == 2) {
            FirstBox.text = Q2[0].ToString();
            SecondBox.text = Q2[1].ToString();
            ThirdBox.text = Q2[2].ToString();
            FourthBox.text = Q2[3].ToString();
            monitorlabel.text = Q2[0].ToString() + "+" + Q2[1].ToString() + "+" + Q2[2].ToString() + "+" + Q2[3].ToString();
        } else if (level == 3) {
            FirstBox.text = Q3[0].ToString();
            SecondBox.text = Q3[1].ToString();
            ThirdBox.text = Q3[2].ToString();
            FourthBox.text = Q3[3].ToString();
            monitorlabel.text = Q3[0].ToString() + "+" + Q3[1].ToString() + "+" + Q3[2].ToString() + "+" + Q3[3].ToString();
        } else if (level == 4) {
            FirstBox.text = Q4[0].ToString();
            SecondBox.text = Q4[1].ToString();
            ThirdBox.text = Q4[2].ToString();
            FourthBox.text = Q4[3].ToString();
            monitorlabel.text = Q4[0].ToString() + "+" + Q4[1].ToString() + "+" + Q4[2].ToString() + "+" + Q4[3].ToString();
        } else if (level == 5) {
            FirstBox.text = Q5[0].ToString();
            SecondBox.text = Q5[1].ToString();
            ThirdBox.text = Q5[2].ToString();
            FourthBox.text = Q5[3].ToString();
            monitorlabel.text = Q5[0].ToString() + "+" + Q5[1].ToString() + "+" + Q5[2].ToString() + "+" + Q5[3].ToString();
        }

        // The tutorial numbers override the level just shown; their tens and ones sums are 100 and
        // 10, so the final answer is 110.
        if (tutorial == true) {
            paneltutorial.SetActive(true);
            FirstBox.text = "11";
            SecondBox.text = "22";
            ThirdBox.text = "33";
            FourthBox.text = "44";
            monitorlabel.text = "11+22+33+44";
        }

        // Difficulty 1 uses two numbers. Pieces 0-3 are re-centred, numbers 8 and 9 tween to x
        // -100 and 100, and box3, box4 and the monitor are hidden.
        if (difficulty == 1) {
            OnesTensChild[0].gameObject.transform.localPosition = new Vector3(-159f, 32f, 0f);
            OnesTensChild[1].gameObject.transform.localPosition = new Vector3(-75f, -116f, 0f);
            OnesTensChild[2].gameObject.transform.localPosition = new Vector3(56.0f, 32.0f, 0.0f);
            OnesTensChild[3].gameObject.transform.localPosition = new Vector3(140.0f, -116.0f, 0.0f);
            TweenPosition.Begin(OnesTensChild[8].gameObject, 0.8f, new Vector3(-100f, -127f, 0f));
            TweenPosition.Begin(OnesTensChild[9].gameObject, 0.8f, new Vector3(100f, -127f, 0f));
            sfxplayer.clip = sfxs[0];
            sfxplayer.Play();
            monitor.SetActive(false);
            box3.SetActive(false);
            box4.SetActive(false);
        }

        // Difficulty 2 uses three numbers at x -200, 0 and 200, with pieces 0-5 re-centred and
        // box4 and the monitor hidden.
        if (difficulty == 2) {
            OnesTensChild[0].gameObject.transform.localPosition = new Vector3(-284.0f, 32.0f, 0.0f);
            OnesTensChild[1].gameObject.transform.localPosition = new Vector3(-200.0f, -116.0f, 0.0f);
            OnesTensChild[2].gameObject.transform.localPosition = new Vector3(-69.0f, 32.0f, 0.0f);
            OnesTensChild[3].gameObject.transform.localPosition = new Vector3(15.0f, -116.0f, 0.0f);
            OnesTensChild[4].gameObject.transform.localPosition = new Vector3(161.0f, 32.0f, 0.0f);
            OnesTensChild[5].gameObject.transform.localPosition = new Vector3(245.0f, -116.0f, 0.0f);
            TweenPosition.Begin(OnesTensChild[8].gameObject, 0.8f, new Vector3(-200f, -127f, 0f));
            TweenPosition.Begin(OnesTensChild[9].gameObject, 0.8f, new Vector3(0f, -127f, 0f));
            TweenPosition.Begin(OnesTensChild[10].gameObject, 0.8f, new Vector3(200f, -127f, 0f));
            sfxplayer.clip = sfxs[0];
            sfxplayer.Play();
            monitor.SetActive(false);
            box4.SetActive(false);
        }

        // Difficulty 3 and above uses all four numbers at x -300, -100, 100 and 300 with the
        // default piece layout; the monitor stays visible only above 3.
        if (difficulty >= 3) {
            TweenPosition.Begin(OnesTensChild[8].gameObject, 0.8f, new Vector3(-300f, -127f, 0f));
            TweenPosition.Begin(OnesTensChild[9].gameObject, 0.8f, new Vector3(-100f, -127f, 0f));
            TweenPosition.Begin(OnesTensChild[10].gameObject, 0.8f, new Vector3(100f, -127f, 0f));
            TweenPosition.Begin(OnesTensChild[11].gameObject, 0.8f, new Vector3(300f, -127f, 0f));
            sfxplayer.clip = sfxs[0];
            sfxplayer.Play();
            if (difficulty == 3) {
                monitor.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Drives every timed sequence from flags set by the button handlers. The blocks run in order
    /// each frame and share the time field. After a correct split the stage2 block advances time,
    /// and the stage1end block reads that same value to enable the robots near 2.9 seconds, before
    /// stage2 swaps stages at 3 seconds.
    /// </summary>
    void Update() {
        timeBonus -= Time.deltaTime;

        // Difficulty 4 blanks the ones helper label and difficulty 5 blanks both helper labels on
        // every frame, so they stay empty at those difficulties.
        if (difficulty == 4) {
            AddOnes.text = string.Empty;
        }
        if (difficulty == 5) {
            AddOnes.text = string.Empty;
            AddTens.text = string.Empty;
        }
       // stage1end is set together with stage2, so time here is the stage2 timer. Between 2.9 and
       // 3 seconds this enables the robot colliders and tweens the monitor to its reset position.
       if(stage1end == true){
         if(time >= 2.9f){
          robot1.enabled = true;
          robot2.enabled = true;
             TweenPosition.Begin(monitor, 2f, new Vector3(-1207f, 494f, 0f));
         }
       }

        if (nextStage == true) {
            Debug.Log("next");
            TensOpen.Play("TensOpen", -1);
            OnesOpen.Play("OnesOpen", -1);
            TweenPosition.Begin(Onessubmit.gameObject, 1f, new Vector3(206f, -1056, 0f));
            TweenPosition.Begin(tenssubmit.gameObject, 1f, new Vector3(-316f, -1056, 0f));

            time = 0f;
            nextStage = false;
        }

        if (resetlevel == true) {
            time += Time.deltaTime;

            // time is zeroed before resetquestion so the next sequence starts counting from 0.
            if (time >= 2f) {
                resetlevel = false;
                time = 0;
                if (tutorial == false) {
                    level++;
                }
                paneltutorial.SetActive(false);
                resetquestion();
            }
        }

        // Lose sequence, in seconds since FinalSubmit: the portal spins from the first frame and
        // the flashlight from 1.7. At 2.116 the robot panel appears with "RobotAppear", at 3.1
        // "RobotLose" plays and from 3.6 the lose card shows. At 5.2 the progress bar updates,
        // level steps on and resetquestion runs.
        if(loseanim == true) {
            time += Time.deltaTime;
            if (time >= 0.0001f && playportalspin == false) {
                playportalspin = true;
            }
            // The spin and flashlight clips are requested again on each frame while their flags
            // stay set; resetquestion stops them with "New State".
            if (playportalspin == true) {
                portalspinanim.Play("FinalPortal");
            }
            if (time >= 1.7f && playflashlight == false) {
                playflashlight = true;
            }
            if (time >= 2.116f && robotpaneltween == false) {
                robotpaneltween = true;
                robotpanel.SetActive(true);
                RobotFallApart.Play("RobotAppear");
            }
            if (playflashlight == true) {
                flashlightanim.Play("LightFlash");
            }
            if (time >= 3.1f && playrobotfallapart == false) {
                RobotFallApart.Play("RobotLose");
                playrobotfallapart = true;
            }
            if (time >= 3.6f) {
                panelfeedback.SetActive(true);
                losecard.SetActive(true);
            }
            // At 5.2 seconds the scored question is marked failed in slot level-1 before level
            // moves on.
            if (time >= 5.2f) {
                RobotFallApart.Play("New State");
                if (tutorial == false) {
                    progressPanel.GetComponent<ProgressBar>().UpdateProgressBar(level-1, false);
                }
                loseanim = false;
                time = 0f;
                // A wrong final answer still uses up a scored question; the tutorial stays on its level.
                if (tutorial == false) {
                    level++;
                }
                resetquestion();
            }
        }

        // Correct split: on the first frame both portals play "FinalPortal". After 3 seconds the
        // first-stage objects slide down, the second-stage portals and final input slide up, and
        // the entered totals are copied to the second-stage labels. time then stops advancing in
        // this block.
        if(stage2 == true) {
            if(stage2part2 == false) {
                time += Time.deltaTime;
            }
            if(stage2part1 == false) {
                stage2part1 = true;
                PortalR.Play("FinalPortal");
                PortalL.Play("FinalPortal");
            }
            if (time >= 3f && stage2part2 == false) {
                stage2part2 = true;
                TweenPosition.Begin(Stage1Objects, 1f, new Vector3(0f, -750f, 0f));
                TweenPosition.Begin(secondstagetens.gameObject, 1f, new Vector3(-223f, 175f, 0f));
                TweenPosition.Begin(secondstageones.gameObject, 1f, new Vector3(254f, 175f, 0f));
                TweenPosition.Begin(FinalInput.gameObject, 2f, new Vector3(0f, -650f, 0f));
                SecondStageTens.text = Tens.text;
                SecondStageOnes.text = Ones.text;
                Tutorialtext.text = GameSetting.GetLocalizedString("Drag the parts into the correct portal");
                time = 0f;
            }
        }

        // Win sequence, in seconds since FinalSubmit: the portal spins at once and the flashlight
        // from 1.7. From 2.6 the robot panel, "RobotAppear" and the win card are shown, and at 4.5
        // the next level is set up.
        if (sucessanim == true) { 
            time += Time.deltaTime;
            if (time >= 0.0001f && playportalspin == false) {
                playportalspin = true;
            }
            if (playportalspin == true) {
                portalspinanim.Play("FinalPortal");
            }
            if (time >= 1.7f && playflashlight == false) {
                playflashlight = true;
            }
            if (time >= 2.6f && robotpaneltween == false) {
                robotpaneltween = true;
            }
            if (robotpaneltween == true) {
                robotpanel.SetActive(true);
                RobotFallApart.Play("RobotAppear");
                panelfeedback.SetActive(true);
                wincard.SetActive(true);
            }
            if (playflashlight == true) {
                flashlightanim.Play("LightFlash");
            }
            // A scored win marks slot level-1 as passed and moves to the next level; a tutorial
            // win sends the player to level 1 of the scored run.
            if (time >= 4.5f) {
                if (tutorial == false) {
                 progressPanel.GetComponent<ProgressBar>().UpdateProgressBar(level-1, true);
                 level++;
                } else {
                    level = 1;
                }
         // Cleared on every win, so the tutorial ends after its first correct answer, while a
         // tutorial loss keeps it on.
         tutorial = false;
         paneltutorial.SetActive(false);
         sucessanim = false;
         time = 0;
         resetquestion();
        }

        }

        // The score label shows 1000 per correct final answer; with none correct it is left
        // unchanged.
        if (NumOfCorrect == 1) {
            userscore.text = "1000";
        } else if (NumOfCorrect == 2) {
            userscore.text = "2000";
        } else if (NumOfCorrect == 3) {
            userscore.text = "3000";
        } else if (NumOfCorrect == 4) {
            userscore.text = "4000";
        } else if (NumOfCorrect == 5) {
            userscore.text = "5000";
        }
    }

    /// <summary>
    /// Requests the question set for planetID at the difficulty saved under "playerSelectedDiff",
    /// or "NULL" when none is saved. ConvertedReturnGETJSON is subscribed to Callback_GET to handle
    /// the reply.
    /// </summary>
    public void GETQuestion() {
        ServerRequest sr = new ServerRequest();
        sr.Callback_GET += ConvertedReturnGETJSON;
        StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff","NULL")));
    }

    /// <summary>
    /// Parses the question response and readies the run. It stores the player's difficulty, shows
    /// the planet's top score when online, hides the loading panel and starts the music. It copies
    /// four addends from each of the first five questions into Q1..Q5 and finally shows the
    /// tutorial prompt. The response needs at least five questions whose options are integer
    /// strings, or indexing or int.Parse throws before the prompt appears.
    /// </summary>
    void ConvertedReturnGETJSON(string jsonStr) {
        print("jsonStr : " + jsonStr);

        sQuestions = JsonConvert.DeserializeObject<JsonResponse_P201>(jsonStr);

        // The player's difficulty from status is saved for this planet and used by postResult; the
        // game layout uses the first question's own difficulty instead.
        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);
        // The high score shows only when online with a non-empty list; online with no scores, the
        // label keeps its previous text.
        if (GameSetting.isOnline()) {
            if (sQuestions.data.planet_top_score.Count != 0) {
                label_HighScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
                panel_Results.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
            }
        } else {
            label_HighScore.GetComponent<UILabel>().text = "Offline";
        }

        difficulty = int.Parse(sQuestions.data.questions[0].difficulty);
        panel_Loading.SetActive(false);
        level = 1;
        bgmplayer.SetActive(true);
        Q1[0] = int.Parse(sQuestions.data.questions[0].question_option_1);
        Q1[1] = int.Parse(sQuestions.data.questions[0].question_option_2);
        Q1[2] = int.Parse(sQuestions.data.questions[0].question_option_3);
        Q1[3] = int.Parse(sQuestions.data.questions[0].question_option_4);

        Q2[0] = int.Parse(sQuestions.data.questions[1].question_option_1);
        Q2[1] = int.Parse(sQuestions.data.questions[1].question_option_2);
        Q2[2] = int.Parse(sQuestions.data.questions[1].question_option_3);
        Q2[3] = int.Parse(sQuestions.data.questions[1].question_option_4);

        Q3[0] = int.Parse(sQuestions.data.questions[2].question_option_1);
        Q3[1] = int.Parse(sQuestions.data.questions[2].question_option_2);
        Q3[2] = int.Parse(sQuestions.data.questions[2].question_option_3);
        Q3[3] = int.Parse(sQuestions.data.questions[2].question_option_4);

        Q4[0] = int.Parse(sQuestions.data.questions[3].question_option_1);
        Q4[1] = int.Parse(sQuestions.data.questions[3].question_option_2);
        Q4[2] = int.Parse(sQuestions.data.questions[3].question_option_3);
        Q4[3] = int.Parse(sQuestions.data.questions[3].question_option_4);

        Q5[0] = int.Parse(sQuestions.data.questions[4].question_option_1);
        Q5[1] = int.Parse(sQuestions.data.questions[4].question_option_2);
        Q5[2] = int.Parse(sQuestions.data.questions[4].question_option_3);
        Q5[3] = int.Parse(sQuestions.data.questions[4].question_option_4);
        
        tutorialconfirm.SetActive(true);
    }

    /// <summary>
    /// Loads questions for this planet and difficulty from local storage into sQuestions and sets
    /// both score displays to "Offline"; Q1..Q5 are filled only by ConvertedReturnGETJSON.
    /// </summary>
    void useLocalData() {
        Debug.Log("Use LocalData");
        string localData = GameSetting.GetLocalData(planetID, playerCurrentDifficulty);
        sQuestions = JsonConvert.DeserializeObject<JsonResponse_P201>(localData);
        // A status other than "success" is only logged through NGUIDebug, and sQuestions keeps the
        // parsed value.
        if (sQuestions.status.ToString() != "success") {
            NGUIDebug.Log("Not able to get local Data " + planetID);
        }

        label_HighScore.GetComponent<UILabel>().text = "Offline";
        panel_Results.GetComponent<ResultPageScript>().setWorldScore("Offline");
    }

    /// <summary>
    /// Builds the run's result from NumOfCorrect out of 5 and the remaining timeBonus, posts it
    /// with every recorded answer, and fills the results panel; resetquestion calls it once level
    /// exceeds 5.
    /// </summary>
    void postResult() {
        Debug.Log("game end and calculating score");

        GameResult result = new GameResult();
        // The arguments are game id 201, the player's difficulty, the correct count, question
        // count 5, the remaining time bonus and 60. The returned score, rank, accuracy and badge
        // flags feed both the post and the results page.
        result = GameUtilZap.calculateGameResult(201.ToString(),
            playerCurrentDifficulty,
            NumOfCorrect,
            5,
            timeBonus,
            60);

        print("gr.userScore : " + result.userScore);

        JsonResult_StandardAlgorithm qResult = new JsonResult_StandardAlgorithm();
        JSON_StandardAlgorithm_Badges qBadges = new JSON_StandardAlgorithm_Badges();

        // Badges and pass status are sent as bool.ToString() text, "True" or "False". difficulty
        // is the layout difficulty from the first question, not playerCurrentDifficulty.
        qBadges.accuracy = result.isAcquiredAccuracyBadge.ToString();
        qBadges.speed = result.isAcquiredSpeedBadge.ToString();
        qResult.score = result.userScore.ToString();
        qResult.status = result.isPassed.ToString();
        qResult.difficulty = difficulty.ToString();
        qResult.badges = qBadges;
        qResult.answers = userAnswerArr;

        string jsonStr = JsonConvert.SerializeObject(qResult);

        // The post runs as a coroutine, and sr_PostCallBack only prints its reply; the results
        // panel opens at once without waiting for it.
        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += this.sr_PostCallBack;
        StartCoroutine(sr.wwwPOSTGameResult(planetID.ToString(), jsonStr));

        panel_Results.SetActive(true);

        // The rank names and the high-score label text go to the results page along with the
        // computed values.
        panel_Results.GetComponent<ResultPageScript>().setScore(
            sQuestions.data.planet.id.ToString(),
            result.userAccuracy,
            result.userScore,
            result.rank,
            result.isAcquiredSpeedBadge,
            result.isAcquiredAccuracyBadge,
            result.isPassed,
            playerCurrentDifficulty,
            "Recomposer",
            rankNameArr,
            label_HighScore.GetComponent<UILabel>().text,
            sQuestions.data.coin_rewards);
    }

    private void sr_PostCallBack(string postResult) {
        print("postResult : " + postResult);
    }

    /// <summary>
    /// Shape of the GET response that Newtonsoft deserializes; the property names follow the JSON
    /// keys.
    /// </summary>
    public class JsonResponse_P201 {
        public string status { get; set; }

        public ResponseData_StandardAlgorithm data { get; set; }
    }

    /// <summary>
    /// questions supplies the five levels, status the player's difficulty and planet_top_score the
    /// high score; planet and coin_rewards go to the results page.
    /// </summary>
    public class ResponseData_StandardAlgorithm {
        public ResponsePlanet_StandardAlgorithm planet { get; set; }

        public ResponseStatus_StandardAlgorithm status { get; set; }

        public ResponseCoinReward coin_rewards { get; set; }

        public List<ResponsePlanetTopScore_StandardAlgorithm> planet_top_score { get; set; }

        public List<ResponseQuestions_StandardAlgorithm> questions { get; set; }
    }

    /// <summary>
    /// Only id is read in this class, for the results page.
    /// </summary>
    public class ResponsePlanet_StandardAlgorithm {
        public string id { get; set; }

        public string name { get; set; }

        public string description { get; set; }

        public string parameters { get; set; }

        public string question_count { get; set; }

        public ResponseBadges_StandardAlgorithm badges { get; set; }
    }

    public class ResponseBadges_StandardAlgorithm {
        public string speed { get; set; }

        public string accuracy { get; set; }

        public string score_mul_base { get; set; }

        public string score_mul_accuracy { get; set; }

        public string score_mul_speed { get; set; }
    }

    public class ResponseStatus_StandardAlgorithm {

        public string star { get; set; }

        public string difficulty { get; set; }

        public string top_score { get; set; }
    }

    /// <summary>
    /// Only score of the first entry is shown, as the planet's high score.
    /// </summary>
    public class ResponsePlanetTopScore_StandardAlgorithm {

        public string nickname1 { get; set; }

        public string nickname2 { get; set; }

        public string avatar { get; set; }

        public string score { get; set; }
    }

    /// <summary>
    /// One question: four addends as integer strings, an id used in the answer records, and a
    /// difficulty that is read from the first question only.
    /// </summary>
    public class ResponseQuestions_StandardAlgorithm {
        public string id { get; set; }

        public string question_option_1 { get; set; }

        public string question_option_2 { get; set; }

        public string question_option_3 { get; set; }

        public string question_option_4 { get; set; }

        public string difficulty { get; set; }
    }

    /// <summary>
    /// Body that postResult serializes and posts. All scalar values are strings, and answers is
    /// userAnswerArr itself.
    /// </summary>
    public class JsonResult_StandardAlgorithm {
        public string score { get; set; }

        public string status { get; set; }

        public string difficulty { get; set; }

        public JSON_StandardAlgorithm_Badges badges { get; set; }
        public List<Answer_StandardAlgorithm> answers { get; set; }
    }

    public class JSON_StandardAlgorithm_Badges {

        public string speed { get; set; }

        public string accuracy { get; set; }
    }

    /// <summary>
    /// One recorded answer: the question id, the typed answer (a number, or "tens+ones" text for a
    /// wrong split), and "1" or "0" for correct.
    /// </summary>
    public class Answer_StandardAlgorithm {

        public string question_id { get; set; }

        public string answer { get; set; }

        public string correct { get; set; }
    }
}
