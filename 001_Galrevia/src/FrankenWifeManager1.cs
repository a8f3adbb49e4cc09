/*
 * Runs a rounding quiz in which the player dials a number with three whole digits and four decimal
 * digits, then submits it. Start requests five questions; the callback copies them into the
 * questions and answer lists and shows the tutorial prompt, whose buttons call resetquestion.
 * Update works off shared flags: submit triggers a string comparison with the answer and a level
 * advance, then either the teleport (correct) or Zap (wrong) timed sequence, each ending in
 * resetquestion. Once level passes 5, resetquestion calls postResult, which scores the run, posts
 * the answers and opens the results panel.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Globalization;
using UnityEngine;

public class FrankenWifeManager1 : MonoBehaviour
{
    public AudioSource SFXAudioSource;
    /// <summary>
    /// Objects switched on and off and tilted by the teleport and Zap sequences in Update;
    /// Submitbutton is moved between a pressed and an idle pose by SubmitAnswer and resetquestion.
    /// </summary>
    public GameObject LightningDarkAll, ZapElectric, ZapL, ZapR, WholeBody,EyeLid, SucessBall,Submitbutton,RulerArrow;
    public Sprite StraightArm, BendArm;
    /// <summary>
    /// Frame around the dialed digits; ShowCorrectAnswer turns it red and resetquestion puts back
    /// the colour cached in BorderOrgColor.
    /// </summary>
    public UI2DSprite NumbersBorder;

    //Manager
    int NumOfCorrect;
    /// <summary>
    /// Border colour read in Start before anything recolours it, so resetquestion can undo the red
    /// set by ShowCorrectAnswer.
    /// </summary>
    Vector4 BorderOrgColor;
    /// <summary>
    /// Set by a wrong submission (or the debug key) and cleared when the wrong-answer sequence in
    /// Update reaches 3.2 seconds.
    /// </summary>
    public bool Zap;
    /// <summary>
    /// One-shot guards so each sound in a sequence plays once; resetquestion re-arms both, and the
    /// teleport and Zap sequences share them.
    /// </summary>
    bool playElectricshock;
    bool playElectricChannel;
    /// <summary>
    /// difficulty comes from the first fetched question and picks the round label and the tutorial
    /// item; level is 1-based, runs 1 to 5 during play, and is incremented on every submission, so
    /// it is one ahead while a feedback sequence plays.
    /// </summary>
    public int difficulty,level;
    public Animator FrankenAnim, SucessBallAnim, ShakeCamera;
    public UILabel questionlabel,Ones,Tens,Hundreds,Tenth,Hundredth,Thousandth,TenThousandth;
    public UILabel RulerL, RulerR, TutorialLabel, RoundLabel,userscore;
    /// <summary>
    /// Index 0 is played when a sequence starts and index 1 at 0.5 seconds, so the list needs at
    /// least two clips.
    /// </summary>
    public List<AudioClip> FrankenAudio = new List<AudioClip>();
    /// <summary>
    /// Written by index in ConvertedReturnGETJSON, so it must already hold at least five entries;
    /// resetquestion appends "0" to the entry it loads.
    /// </summary>
    public List<string> questions = new List<string>();
    /// <summary>
    /// Expected answers, compared as exact strings with the dialed digits, so each must have the
    /// form ddd.dddd, for example "130.0000".
    /// </summary>
    public List<string> answer = new List<string>();
    public List<int> round = new List<int>();
    public GameObject ConfirmTutorial, TutorialPanel;
    public UILabel FinishTutorial;
    public GameObject PanelFeedback,wrongcard,wincard;
    

    /// <summary>
    /// Scratch value shared by all the digit step methods.
    /// </summary>
    int tempNum;
    /// <summary>
    /// reset gates resetquestion: callers set it true first, and resetquestion clears it.
    /// submitRestrict blocks a second SubmitAnswer until resetquestion clears it.
    /// </summary>
    public bool reset,submitRestrict;
    /// <summary>
    /// submit is raised by SubmitAnswer and consumed by the next Update; teleport runs the
    /// correct-answer sequence; tutorial routes submissions to the fixed tutorial answer.
    /// </summary>
    bool submit,answercorrect,tutorial,teleport;
    string tempstr;
    /// <summary>
    /// Halves of a number split at '.', used to spread its digits over the seven labels by
    /// position.
    /// </summary>
    string[] split;
    string CompleteTutorial = "Congratulations, you did it! Keep up the good work!";
    string RetryTutorial = "Don’t give up, try again.";

    /// <summary>
    /// Steps the ones digit up with wrap-around: 9 first becomes "10", then the check on the old
    /// value replaces it with "0" in the same call, so "10" is never shown. int.Parse throws if the
    /// label holds anything but an integer.
    /// </summary>
    public void IncreaseOnes() {
        tempNum = int.Parse(Ones.text);
        Ones.text = (tempNum + 1).ToString();
        if (tempNum == 9) { Ones.text = "0"; }
    }

    /// <summary>
    /// Steps the ones digit down; 0 passes through "-1" and is replaced by "9" in the same call.
    /// </summary>
    public void DecreaseOnes() {
        tempNum = int.Parse(Ones.text);
        Ones.text = (tempNum - 1).ToString();
        if (tempNum == 0) { Ones.text = "9"; }
    }

    /// <summary>
    /// The remaining Increase/Decrease pairs repeat the ones-digit wrap logic for their own label.
    /// </summary>
    public void IncreaseTens() {
        tempNum = int.Parse(Tens.text);
        Tens.text = (tempNum + 1).ToString();
        if (tempNum == 9) { Tens.text = "0"; }
    }

    public void DecreaseTens() {
        tempNum = int.Parse(Tens.text);
        Tens.text = (tempNum - 1).ToString();
        if (tempNum == 0) { Tens.text = "9"; }
    }

    public void IncreaseHundreds() {
        tempNum = int.Parse(Hundreds.text);
        Hundreds.text = (tempNum + 1).ToString();
        if (tempNum == 9) { Hundreds.text = "0"; }
    }

    public void DecreaseHundreds() {
        tempNum = int.Parse(Hundreds.text);
        Hundreds.text = (tempNum - 1).ToString();
        if (tempNum == 0) { Hundreds.text = "9"; }
    }

    public void IncreaseTenth() {
        tempNum = int.Parse(Tenth.text);
        Tenth.text = (tempNum + 1).ToString();
        if (tempNum == 9) { Tenth.text = "0"; }
    }

    public void DecreaseTenth() {
        tempNum = int.Parse(Tenth.text);
        Tenth.text = (tempNum - 1).ToString();
        if (tempNum == 0) { Tenth.text = "9"; }
    }

    public void IncreaseHundredth() {
        tempNum = int.Parse(Hundredth.text);
        Hundredth.text = (tempNum + 1).ToString();
        if (tempNum == 9) { Hundredth.text = "0"; }
    }

    public void DecreaseHundredth() {
        tempNum = int.Parse(Hundredth.text);
        Hundredth.text = (tempNum - 1).ToString();
        if (tempNum == 0) { Hundredth.text = "9"; }
    }

    public void IncreaseThousandth() {
        tempNum = int.Parse(Thousandth.text);
        Thousandth.text = (tempNum + 1).ToString();
        if (tempNum == 9) { Thousandth.text = "0"; }
    }

    public void DecreaseThousandth() {
        tempNum = int.Parse(Thousandth.text);
        Thousandth.text = (tempNum - 1).ToString();
        if (tempNum == 0) { Thousandth.text = "9"; }
    }

    public void IncreaseTenThousandth() {
        tempNum = int.Parse(TenThousandth.text);
        TenThousandth.text = (tempNum + 1).ToString();
        if (tempNum == 9) { TenThousandth.text = "0"; }
    }

    public void DecreaseTenThousandth() {
        tempNum = int.Parse(TenThousandth.text);
        TenThousandth.text = (tempNum - 1).ToString();
        if (tempNum == 0) { TenThousandth.text = "9"; }
    }


    /// <summary>
    /// Starts the tutorial: tutorial is set before resetquestion so that its tutorial branch
    /// replaces the level 1 question with the fixed practice item.
    /// </summary>
    public void AcceptTutorial() {
        tutorial = true;
        ConfirmTutorial.SetActive(false);
        TutorialPanel.SetActive(true);
        reset = true;
        resetquestion();
    }

    /// <summary>
    /// Skips the tutorial; with tutorial false, resetquestion loads the level 1 question straight
    /// away.
    /// </summary>
    public void DenyTutorial() {
        tutorial = false;
        ConfirmTutorial.SetActive(false);
        reset = true;
        resetquestion();
    }



    /// <summary>
    /// Queues the dialed number for checking in the next Update and moves the button into its
    /// pressed pose; submitRestrict makes further presses do nothing until resetquestion runs.
    /// </summary>
    public void SubmitAnswer() {
        if (!submitRestrict) {
            submit = true;
            Submitbutton.SetActive(true);
            submitRestrict = true;
            Submitbutton.gameObject.transform.localPosition = new Vector3(0,133,0);
            Submitbutton.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -180));
        }
    }

    /// <summary>
    /// Places the ruler arrow under the tick for a ones digit from 1 to 9; ticks sit about 29 units
    /// apart on a fixed row, for example 5 puts it at x = 5. Any other value, including 0, leaves
    /// the arrow where it was.
    /// </summary>
    public void SetRulerArrow(int num) {
        if(num == 1) {
            RulerArrow.transform.localPosition = new Vector3(-111.2f, -207.7f, 0);
            Debug.Log("1");
        }
        else if (num == 2) {
            RulerArrow.transform.localPosition = new Vector3(-82.6f, -207.7f, 0);
            Debug.Log("2");
        }
        else if (num == 3) {
            RulerArrow.transform.localPosition = new Vector3(-53.5f, -207.7f, 0);
            Debug.Log("3");
        }
        else if (num == 4) {
            RulerArrow.transform.localPosition = new Vector3(-24.5f, -207.7f, 0);
            Debug.Log("4");
        }
        else if (num == 5) {
            RulerArrow.transform.localPosition = new Vector3(5, -207.7f, 0);
            Debug.Log("5");
        }
        else if (num == 6) {
            RulerArrow.transform.localPosition = new Vector3(33.5f, -207.7f, 0);
            Debug.Log("6");
        }
        else if (num == 7) {
            RulerArrow.transform.localPosition = new Vector3(62.7f, -207.7f, 0);
            Debug.Log("7");
        }
        else if (num == 8) {
            RulerArrow.transform.localPosition = new Vector3(91.3f, -207.7f, 0);
            Debug.Log("8");
        }
        else if (num == 9) {
            RulerArrow.transform.localPosition = new Vector3(120.8f, -207.7f, 0);
            Debug.Log("9");
        }
    }

    /// <summary>
    /// Prepares the display for the current level: clears the flag, re-enables submitting, zeroes
    /// and whitens the digits, hides feedback, sets the round label, then loads the question, or
    /// the tutorial item if tutorial is set. It needs sQuestions loaded with at least five
    /// questions. When level exceeds 5 it posts the results instead.
    /// </summary>
    public void resetquestion() {
        if (reset) {
            Debug.Log(sQuestions.data.questions[4].id);
            reset = false;
            submitRestrict = false;
            // Returns the submit button to its idle pose, undoing the move made in SubmitAnswer.
            Submitbutton.SetActive(true);
            Submitbutton.gameObject.transform.localPosition = new Vector3(0, -12.8f, 0);
            Submitbutton.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            Ones.text = "0";
            Tens.text = "0";
            Hundreds.text = "0";
            Tenth.text = "0";
            Hundredth.text = "0";
            Thousandth.text = "0";
            TenThousandth.text = "0";
            Ones.color = new Vector4(1,1,1,1) ;
            Tens.color = new Vector4(1, 1, 1, 1);
            Hundreds.color = new Vector4(1, 1, 1, 1);
            Tenth.color = new Vector4(1, 1, 1, 1);
            Hundredth.color = new Vector4(1, 1, 1, 1);
            Thousandth.color = new Vector4(1, 1, 1, 1);
            TenThousandth.color = new Vector4(1, 1, 1, 1);
            NumbersBorder.color = BorderOrgColor;
            // Re-arms the one-shot sounds for the next teleport or Zap sequence.
            playElectricChannel = true;
            playElectricshock = true;
            PanelFeedback.SetActive(false);
            wrongcard.SetActive(false);
            wincard.SetActive(false);
            // Only difficulties 1 to 5 set a label; any other value leaves the previous text.
            if (difficulty == 1) {
                RoundLabel.text = GameSetting.GetLocalizedString("Round to nearest Tens");
                
            }
            if (difficulty == 2){
                RoundLabel.text = GameSetting.GetLocalizedString("Round to nearest Hundreds");
            }
            if (difficulty == 3){
                RoundLabel.text = GameSetting.GetLocalizedString("Round to nearest Tenths");
            }
            if (difficulty == 4){
                RoundLabel.text = GameSetting.GetLocalizedString("Round to nearest Hundredths");
            }
            if (difficulty == 5){
                RoundLabel.text = GameSetting.GetLocalizedString("Round to nearest Thousandths");
            }
            // Each level branch does the same work for questions and answers index level - 1.
            if (level == 1) {
                questionlabel.text = questions[0].ToString();
                // Ruler ends are ten units apart, with the answer at one end: if the answer is
                // above the question, for example question 123.456 and answer 130, the ruler reads
                // 120 to 130; otherwise it reads from the answer up to the answer plus 10.
                if (float.Parse(answer[0], CultureInfo.InvariantCulture) - float.Parse(questions[0], CultureInfo.InvariantCulture) > 0) {
                    RulerR.text = float.Parse(answer[0], CultureInfo.InvariantCulture).ToString();
                    RulerL.text = (float.Parse(answer[0], CultureInfo.InvariantCulture)- 10).ToString();
                }else {
                    RulerR.text = (float.Parse(answer[0], CultureInfo.InvariantCulture) + 10).ToString();
                    RulerL.text = (float.Parse(answer[0], CultureInfo.InvariantCulture)).ToString();
                }
                // Appending "0" makes a three-decimal question like "123.456" yield four decimal
                // digits, "123.4560". The stored question keeps the extra zero, so reloading a
                // level adds more, but only the first four decimals are read.
                questions[0] = questions[0] + "0";
                split = questions[0].Split('.');
                // Reading by position assumes exactly three digits before the point; other lengths
                // shift the digits or throw.
                Hundreds.text = split[0][0].ToString();
                Tens.text = split[0][1].ToString();
                Ones.text = split[0][2].ToString();
                Tenth.text = split[1][0].ToString();
                Hundredth.text = split[1][1].ToString();
                Thousandth.text = split[1][2].ToString();
                TenThousandth.text = split[1][3].ToString();
                Debug.Log(split[1][0]);
                Debug.Log(split[1][1]);
                Debug.Log(split[1][2]);
                Debug.Log(split[1][3]);
                // The arrow follows the ones digit of the question, so a question ending in 0
                // before the point leaves the arrow in its last position.
                SetRulerArrow(int.Parse(Ones.text));

            }
            else if (level == 2) {
                questionlabel.text = questions[1].ToString();
                if (float.Parse(answer[1], CultureInfo.InvariantCulture) - float.Parse(questions[1], CultureInfo.InvariantCulture) > 0) {
                    RulerR.text = float.Parse(answer[1], CultureInfo.InvariantCulture).ToString();
                    RulerL.text = (float.Parse(answer[1], CultureInfo.InvariantCulture) - 10).ToString();
                }
                else {
                    RulerR.text = (float.Parse(answer[1], CultureInfo.InvariantCulture) + 10).ToString();
                    RulerL.text = (float.Parse(answer[1], CultureInfo.InvariantCulture)).ToString();
                }
                questions[1] = questions[1] + "0";
                split = questions[1].Split('.');
                Hundreds.text = split[0][0].ToString();
                Tens.text = split[0][1].ToString();
                Ones.text = split[0][2].ToString();
                Tenth.text = split[1][0].ToString();
                Hundredth.text = split[1][1].ToString();
                Thousandth.text = split[1][2].ToString();
                TenThousandth.text = split[1][3].ToString();
                SetRulerArrow(int.Parse(Ones.text));
            }else if (level == 3) {
                questionlabel.text = questions[2].ToString();
                
                if (float.Parse(answer[2], CultureInfo.InvariantCulture) - float.Parse(questions[2], CultureInfo.InvariantCulture) > 0) {
                    RulerR.text = float.Parse(answer[2], CultureInfo.InvariantCulture).ToString();
                    RulerL.text = (float.Parse(answer[2], CultureInfo.InvariantCulture) - 10).ToString();
                }
                else {
                    RulerR.text = (float.Parse(answer[2], CultureInfo.InvariantCulture) + 10).ToString();
                    RulerL.text = (float.Parse(answer[2], CultureInfo.InvariantCulture)).ToString();
                }
                questions[2] = questions[2] + "0";
                split = questions[2].Split('.');
                Hundreds.text = split[0][0].ToString();
                Tens.text = split[0][1].ToString();
                Ones.text = split[0][2].ToString();
                Tenth.text = split[1][0].ToString();
                Hundredth.text = split[1][1].ToString();
                Thousandth.text = split[1][2].ToString();
                TenThousandth.text = split[1][3].ToString();
                SetRulerArrow(int.Parse(Ones.text));
            }else if (level == 4) {
                questionlabel.text = questions[3].ToString();
                if (float.Parse(answer[3], CultureInfo.InvariantCulture) - float.Parse(questions[3], CultureInfo.InvariantCulture) > 0) {
                    RulerR.text = float.Parse(answer[3], CultureInfo.InvariantCulture).ToString();
                    RulerL.text = (float.Parse(answer[3], CultureInfo.InvariantCulture) - 10).ToString();
                }
                else {
                    RulerR.text = (float.Parse(answer[3], CultureInfo.InvariantCulture) + 10).ToString();
                    RulerL.text = (float.Parse(answer[3], CultureInfo.InvariantCulture)).ToString();
                }
                questions[3] = questions[3] + "0";
                split = questions[3].Split('.');
                Hundreds.text = split[0][0].ToString();
                Tens.text = split[0][1].ToString();
                Ones.text = split[0][2].ToString();
                Tenth.text = split[1][0].ToString();
                Hundredth.text = split[1][1].ToString();
                Thousandth.text = split[1][2].ToString();
                TenThousandth.text = split[1][3].ToString();
                SetRulerArrow(int.Parse(Ones.text));
            }else if (level == 5) { 
                questionlabel.text = questions[4].ToString();
                
                if (float.Parse(answer[4], CultureInfo.InvariantCulture) - float.Parse(questions[4], CultureInfo.InvariantCulture) > 0) {
                    RulerR.text = float.Parse(answer[4], CultureInfo.InvariantCulture).ToString();
                    RulerL.text = (float.Parse(answer[4], CultureInfo.InvariantCulture) - 10).ToString();
                }
                else {
                    RulerR.text = (float.Parse(answer[4], CultureInfo.InvariantCulture) + 10).ToString();
                    RulerL.text = (float.Parse(answer[4], CultureInfo.InvariantCulture)).ToString();
                }
                questions[4] = questions[4] + "0";
                split = questions[4].Split('.');
                Hundreds.text = split[0][0].ToString();
                Tens.text = split[0][1].ToString();
                Ones.text = split[0][2].ToString();
                Tenth.text = split[1][0].ToString();
                Hundredth.text = split[1][1].ToString();
                Thousandth.text = split[1][2].ToString();
                TenThousandth.text = split[1][3].ToString();
                SetRulerArrow(int.Parse(Ones.text));
            }
            // Runs after the level branch and overwrites it with a fixed practice item whose
            // expected answer, checked in Update, is 200.0000 for every difficulty; only the
            // ruler's left end changes with difficulty.
            if (tutorial) {
                if (difficulty == 1) {
                    questionlabel.text = "199.9900";
                    RulerR.text = 200.ToString();
                    RulerL.text = (190).ToString();
                    TenThousandth.text = "0";
                    Thousandth.text = "0";
                    Hundredth.text = "9";
                    Tenth.text = "9";
                    Hundreds.text = "1";
                    Tens.text = "9";
                    Ones.text = "9";
                    SetRulerArrow(int.Parse(Ones.text));
                }
                if (difficulty == 2) {
                    questionlabel.text = "199.9900";
                    RulerR.text = 200.ToString();
                    RulerL.text = (100).ToString();
                    TenThousandth.text = "0";
                    Thousandth.text = "0";
                    Hundredth.text = "9";
                    Tenth.text = "9";
                    Hundreds.text = "1";
                    Tens.text = "9";
                    Ones.text = "9";
                    SetRulerArrow(int.Parse(Ones.text));
                }
                if (difficulty == 3) {
                    questionlabel.text = "199.9999";
                    RulerR.text = 200.ToString();
                    RulerL.text = (199.9).ToString();
                    TenThousandth.text = "9";
                    Thousandth.text = "9";
                    Hundredth.text = "9";
                    Tenth.text = "9";
                    Hundreds.text = "1";
                    Tens.text = "9";
                    Ones.text = "9";
                    SetRulerArrow(int.Parse(Ones.text));
                }
                if (difficulty == 4) {
                    questionlabel.text = "199.9999";
                    RulerR.text = 200.ToString();
                    RulerL.text = (199.99).ToString();
                    TenThousandth.text = "9";
                    Thousandth.text = "9";
                    Hundredth.text = "9";
                    Tenth.text = "9";
                    Hundreds.text = "1";
                    Tens.text = "9";
                    Ones.text = "9";
                    SetRulerArrow(int.Parse(Ones.text));
                }
                if (difficulty == 5) {
                    questionlabel.text = "199.9999";
                    RulerR.text = 200.ToString();
                    RulerL.text = (199.999).ToString();
                    TenThousandth.text = "9";
                    Thousandth.text = "9";
                    Hundredth.text = "9";
                    Tenth.text = "9";
                    Hundreds.text = "1";
                    Tens.text = "9";
                    Ones.text = "9";
                    SetRulerArrow(int.Parse(Ones.text));
                }
            }
            // Reached after the fifth submission, because Update increments level before calling
            // resetquestion.
            if(level > 5) {
                postResult();
            }
        }
    }

    /// <summary>
    /// Highlights the digits in yellow and the border in red, then fills the digits from the answer
    /// to the question just missed. Update has already incremented level, so index level - 2 is
    /// used: level 3 shows answer[1]. Outside levels 2 to 6 only the colours change.
    /// </summary>
    public void ShowCorrectAnswer() {
        NumbersBorder.color = new Vector4(1, 0, 0, 1);
        Ones.color = new Vector4(1f, 1f, 0, 1);
        Tens.color = new Vector4(1, 1, 0, 1);
        Hundreds.color = new Vector4(1, 1, 0, 1);
        Tenth.color = new Vector4(1, 1, 0, 1);
        Hundredth.color = new Vector4(1, 1, 0, 1);
        Thousandth.color = new Vector4(1, 1, 0, 1);
        TenThousandth.color = new Vector4(1, 1, 0, 1);
        if (level == 2) {
            split = answer[0].ToString().Split('.');
            Hundreds.text = split[0][0].ToString();
            Tens.text = split[0][1].ToString();
            Ones.text = split[0][2].ToString();
            Tenth.text = split[1][0].ToString();
            Hundredth.text = split[1][1].ToString();
            Thousandth.text = split[1][2].ToString();
            TenThousandth.text = split[1][3].ToString();
        }
        else if (level == 3) {
            split = answer[1].ToString().Split('.');
            Hundreds.text = split[0][0].ToString();
            Tens.text = split[0][1].ToString();
            Ones.text = split[0][2].ToString();
            Tenth.text = split[1][0].ToString();
            Hundredth.text = split[1][1].ToString();
            Thousandth.text = split[1][2].ToString();
            TenThousandth.text = split[1][3].ToString();
        }
        else if (level == 4) {
            split = answer[2].ToString().Split('.');
            Hundreds.text = split[0][0].ToString();
            Tens.text = split[0][1].ToString();
            Ones.text = split[0][2].ToString();
            Tenth.text = split[1][0].ToString();
            Hundredth.text = split[1][1].ToString();
            Thousandth.text = split[1][2].ToString();
            TenThousandth.text = split[1][3].ToString();
        }
        else if (level == 5) {
            split = answer[3].ToString().Split('.');
            Hundreds.text = split[0][0].ToString();
            Tens.text = split[0][1].ToString();
            Ones.text = split[0][2].ToString();
            Tenth.text = split[1][0].ToString();
            Hundredth.text = split[1][1].ToString();
            Thousandth.text = split[1][2].ToString();
            TenThousandth.text = split[1][3].ToString();
        }
        else if (level == 6) {
            split = answer[4].ToString().Split('.');
            Hundreds.text = split[0][0].ToString();
            Tens.text = split[0][1].ToString();
            Ones.text = split[0][2].ToString();
            Tenth.text = split[1][0].ToString();
            Hundredth.text = split[1][1].ToString();
            Thousandth.text = split[1][2].ToString();
            TenThousandth.text = split[1][3].ToString();
        }
    }

    // Use this for initialization
    void Start()
    {
        panel_Loading.SetActive(true);
        // Cached before any recolouring so resetquestion can restore it later.
        BorderOrgColor = NumbersBorder.color;
        // Asynchronous: questions arrive later in ConvertedReturnGETJSON, and the game waits for
        // the tutorial buttons it shows.
        GETQuestion(); //GameData
        // Pre-arms resetquestion for the first call made from AcceptTutorial or DenyTutorial.
        reset = true;
        submit = false;
        answercorrect = false;
    }

    /// <summary>
    ///  1.API
    /// </summary>
    public string planetID;
    public string gameTitle;

    /// <summary>
    /// Subscribes the handler before starting the request coroutine so no response is missed; the
    /// saved difficulty preference is sent, or "NULL" if none is stored.
    /// </summary>
    public void GETQuestion()
    {
        ServerRequest sr = new ServerRequest();
        sr.Callback_GET += new ServerRequest.CallbackEventHandler(ConvertedReturnGETJSON);
        StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }
    string GETQuestionUrl;
    string POSTAnswerUrl;

    /// <summary>
    /// Handles the question response: stores the difficulty, shows the top score when online and
    /// any score exists (otherwise "Offline"), copies the five questions and answers into the
    /// lists, and shows the tutorial prompt. It needs at least five questions in the response and
    /// throws on fewer.
    /// </summary>
    void ConvertedReturnGETJSON(string jsonStr)
    {
        print("jsonStr : " + jsonStr);

        sQuestions = JsonConvert.DeserializeObject<JsonResponse_P198>(jsonStr);
        // Stored for the result calculation in postResult and saved for this planet through
        // GameSetting.
        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

        if (GameSetting.isOnline())
        {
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

        // The gameplay difficulty comes from the first question, not from the status field read
        // above; int.Parse throws if it is not an integer.
        difficulty = int.Parse(sQuestions.data.questions[0].difficulty.ToString());

       
        panel_Loading.SetActive(false);
        BGMPlayer.SetActive(true);
        // Starts play at the first question; resetquestion reads questions[level - 1].
        level = 1;
        // Assigning by index needs the inspector-filled lists to already have five slots; List
        // indexers do not grow the list.
        questions[0] = sQuestions.data.questions[0].question.ToString();
        questions[1] = sQuestions.data.questions[1].question.ToString();
        questions[2] = sQuestions.data.questions[2].question.ToString();
        questions[3] = sQuestions.data.questions[3].question.ToString();
        questions[4] = sQuestions.data.questions[4].question.ToString();

        answer[0] = sQuestions.data.questions[0].answer.ToString();
        answer[1] = sQuestions.data.questions[1].answer.ToString();
        answer[2] = sQuestions.data.questions[2].answer.ToString();
        answer[3] = sQuestions.data.questions[3].answer.ToString();
        answer[4] = sQuestions.data.questions[4].answer.ToString();

        // Play waits here until AcceptTutorial or DenyTutorial calls resetquestion.
        this.panel_TutorialConfirm.SetActive(true);
    }


    /// <summary>
    /// Loads stored question JSON for this planet and difficulty and switches the score labels to
    /// "Offline"; a status other than "success" is only logged.
    /// </summary>
    void useLocalData()
    {
        Debug.Log("Use LocalData");
        string jsonString = GameSetting.GetLocalData(this.planetID, this.playerCurrentDifficulty);
        sQuestions = JsonConvert.DeserializeObject<JsonResponse_P198>(jsonString);

        if (sQuestions.status.ToString() != "success") NGUIDebug.Log("Not able to get local Data " + this.planetID);
        label_HighScore.GetComponent<UILabel>().text = "Offline";
        panel_Results.GetComponent<ResultPageScript>().setWorldScore("Offline");
    }


    /// <summary>
    /// Shape of the question response deserialized by Json.NET; property names match the JSON keys
    /// and every value is read as a string.
    /// </summary>
    public class JsonResponse_P198
    {
        public string status { get; set; }          //success,error

        public ResponseData_StandardAlgorithm data { get; set; } //Game data
    }

    /// <summary>
    /// The questions list feeds the gameplay; planet_top_score supplies the high score label, and
    /// coin_rewards goes to the result page.
    /// </summary>
    public class ResponseData_StandardAlgorithm
    {
        public ResponsePlanet_StandardAlgorithm planet { get; set; }     //星球資料
        public ResponseStatus_StandardAlgorithm status { get; set; }  //使用者狀態，表示是否第一次玩過。以及玩家難度
        public ResponseCoinReward coin_rewards { get; set; }             //星球給的獎勵
        public List<ResponsePlanetTopScore_StandardAlgorithm> planet_top_score { get; set; }
        public List<ResponseQuestions_StandardAlgorithm> questions { get; set; } //題目
    }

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

    public class ResponsePlanetTopScore_StandardAlgorithm
    {
        public string nickname1 { get; set; }
        public string nickname2 { get; set; }
        public string avatar { get; set; }
        public string score { get; set; }
    }

    /// <summary>
    /// One quiz item: id is echoed back in the submitted answers, and question and answer are
    /// numeric strings parsed and split by position in resetquestion.
    /// </summary>
    public class ResponseQuestions_StandardAlgorithm
    {
        public string id { get; set; }
        public string question { get; set; }
        public string answer { get; set; }
        public string difficulty { get; set; }
    }

    /// <summary>
    /// Rank names handed to the result page together with the rank from the game result.
    /// </summary>
    public string[] rankNameArr = new string[]{ "Beginner", "Rookie", "Captain", "Ranger", "Champion" };

    /// <summary>
    /// 2.POST RESULT
    /// </summary>
    public class JsonResult_StandardAlgorithm
    {
        /// <summary>
        /// Serialized and posted by postResult; score, status and difficulty are stringified
        /// values, so status carries "True" or "False".
        /// </summary>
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

    public class Answer_StandardAlgorithm
    {
        public string question_id { get; set; }
        public string answer { get; set; }
        /// <summary>
        /// "1" for a correct submission, "0" for a wrong one.
        /// </summary>
        public string correct { get; set; }
    }

    public GameObject panel_Loading;
    public GameObject panel_GUI;
    public GameObject panel_Game;
    public GameObject panel_Pause;
    public GameObject panel_Results;

    public GameObject object_CardCorrect;
    public GameObject object_CardWrong;

    public GameObject label_UserScore;
    public GameObject label_HighScore;
    public GameObject object_ProgressBar;

    public AudioClip audio_Correct;
    public AudioClip audio_Wrong;

    public GameObject BGMPlayer;

    int userCorrectCount = 0;
    /// <summary>
    /// Seconds into the current teleport or Zap sequence, shared by both and set back to 0 when
    /// each ends.
    /// </summary>
    public float time = 0.00f;
    string playerCurrentDifficulty;
    float multiplier = 0;
    /// <summary>
    /// Starts at 240 seconds and drops every frame from the first Update, including loading and
    /// tutorial time; its remaining value goes into the result calculation.
    /// </summary>
    float timeBonus = 60 * 4;
    bool isAcquiredSpeedBadge = false;
    bool isAcquiredAccuracyBadge = false;
    bool isPassed = false;
    int rank = 0;
    int userAccuracy = 0;
    int userScore = 0;

    /// <summary>
    /// Filled by ConvertedReturnGETJSON; resetquestion, the answer records and postResult all read
    /// from it.
    /// </summary>
    private JsonResponse_P198 sQuestions = null;
    /// <summary>
    /// One entry per real submission, in play order, posted as the answers array.
    /// </summary>
    List<Answer_StandardAlgorithm> userAnswerArr = new List<Answer_StandardAlgorithm>();

    public int int_QuestionInt = 0;
    private bool bool_QuestionCorrect = false;
    /// <summary>
    /// Scores the run and reports it: computes the result from correct count, five questions and
    /// the remaining time bonus, posts it without waiting for the reply, and opens the results
    /// panel at once.
    /// </summary>
    void postResult()
    {
        BGMPlayer.SetActive(false);
        Debug.Log("game end and calculating score");
        object_ProgressBar.SetActive(false);

        //A.計算資訊
        GameResult gr = new GameResult();
        gr = GameUtilZap.calculateGameResult(222.ToString(), playerCurrentDifficulty, this.NumOfCorrect, 5, this.timeBonus, 60);
        print("gr.userScore : " + gr.userScore);

        //B.整理資料
        JsonResult_StandardAlgorithm JSON_DataClass = new JsonResult_StandardAlgorithm();
        JSON_StandardAlgorithm_Badges jsonBadge = new JSON_StandardAlgorithm_Badges();
        // Badge flags are sent as bool.ToString text, "True" or "False".
        jsonBadge.accuracy = gr.isAcquiredAccuracyBadge.ToString();
        jsonBadge.speed = gr.isAcquiredSpeedBadge.ToString();

        JSON_DataClass.score = gr.userScore.ToString();
        JSON_DataClass.status = gr.isPassed.ToString();
        JSON_DataClass.difficulty = this.difficulty.ToString();
        JSON_DataClass.badges = jsonBadge;
        JSON_DataClass.answers = userAnswerArr;

        //C.POST
        string jsonString = JsonConvert.SerializeObject(JSON_DataClass);
        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += new ServerRequest.CallbackEventHandler(sr_PostCallBack);
        // The POST callback only prints the reply, so the results panel does not depend on the
        // server's answer.
        StartCoroutine(sr.wwwPOSTGameResult(this.planetID.ToString(), jsonString));

        //D. 結果畫面
        panel_Results.SetActive(true);

        // The high score shown is whatever the label holds: the fetched top score, or "Offline".
        panel_Results.GetComponent<ResultPageScript>().setScore("222", gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, (this.difficulty).ToString(), "Franken Wife", rankNameArr, label_HighScore.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
    }

    /// <summary>
    /// Logs the server reply to the posted result; nothing else depends on it.
    /// </summary>
    void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }

    // Update is called once per frame
    void Update()
    {
        // Time bonus counts down every frame whatever state the game is in.
        this.timeBonus -= Time.deltaTime;


        // In development builds, the A key forces the wrong-answer sequence, whatever the player has entered.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.A)) { Zap = true; }
        // Correct-answer sequence, timed by time: flashes from 0 to 1.1 seconds, wake animation
        // from 1.2, win card at 3.2, and at 5.2 either the tutorial ends or the next question
        // loads.
        if (teleport) {
            time = time + Time.deltaTime;
                // Shock sound once at the start, then the channel sound once from 0.5 seconds;
                // resetquestion re-arms both.
                if (playElectricshock) {
                    SFXAudioSource.clip = FrankenAudio[0];
                    SFXAudioSource.Play();
                    playElectricshock = false;
                }
                if (playElectricChannel && time >= 0.5f) {
                    SFXAudioSource.clip = FrankenAudio[1];
                    SFXAudioSource.Play();
                    playElectricChannel = false;
                }
            // Time windows alternate dark and tilted with normal and upright at 0.2-second steps,
            // giving three flashes; a window only applies on frames whose time falls inside it.
            if (time >= 0 && time <= 0.1f) {
                FrankenAnim.Play("New State", -1);
                ZapElectric.SetActive(true);
                LightningDarkAll.SetActive(true);
                ZapL.SetActive(true);
                ZapR.SetActive(true);
                ZapElectric.transform.eulerAngles = new Vector3(0, 0, -14.0f);
                WholeBody.transform.eulerAngles = new Vector3(0, 0, -14.0f);
                // Darkens every listed body part while the lightning frame is shown.
                foreach (UI2DSprite p in MathlingBodyParts)
                {
                    p.color = new Vector4(0, 0, 0, 1);
                }
            }
            if (time >= 0.2f && time <= 0.3f) {
                LightningDarkAll.SetActive(false);
                ZapElectric.transform.eulerAngles = new Vector3(0, 0, 0);
                WholeBody.transform.eulerAngles = new Vector3(0, 0, 0 );
                foreach (UI2DSprite p in MathlingBodyParts)
                {
                    p.color = new Vector4(1, 1, 1, 1);
                }
            }
            if (time >= 0.4f && time <= 0.5f) {
                LightningDarkAll.SetActive(true);
                ZapElectric.transform.eulerAngles = new Vector3(0, 0, -14.0f);
                WholeBody.transform.eulerAngles = new Vector3(0, 0, -14.0f);
                foreach (UI2DSprite p in MathlingBodyParts)
                {
                    p.color = new Vector4(0, 0, 0, 1);
                }
            }
            if (time >= 0.6f && time <= 0.7f) {
                LightningDarkAll.SetActive(false);
                ZapElectric.transform.eulerAngles = new Vector3(0, 0, 0);
                WholeBody.transform.eulerAngles = new Vector3(0, 0, 0);
                foreach (UI2DSprite p in MathlingBodyParts)
                {
                    p.color = new Vector4(1, 1, 1, 1);
                }
            }
            if (time >= 0.8f && time <= 0.9f) {
                LightningDarkAll.SetActive(true);
                ZapElectric.transform.eulerAngles = new Vector3(0, 0, -14.0f);
                WholeBody.transform.eulerAngles = new Vector3(0, 0, -14.0f);
                foreach (UI2DSprite p in MathlingBodyParts)
                {
                    p.color = new Vector4(0, 0, 0, 1);
                }
            }
            if (time >= 1f && time <= 1.1f) {
                LightningDarkAll.SetActive(false);
                ZapElectric.transform.eulerAngles = new Vector3(0, 0, 0);
                WholeBody.transform.eulerAngles = new Vector3(0, 0, 0);
                foreach (UI2DSprite p in MathlingBodyParts)
                {
                    p.color = new Vector4(1, 1, 1, 1);
                }
            }
            // After 1.2 seconds the zap visuals stay off and this branch runs every frame until
            // the sequence ends.
            if (time >= 1.2f) {
                LightningDarkAll.SetActive(false);
                ZapElectric.SetActive(false);
                ZapL.SetActive(false);
                ZapR.SetActive(false);
                foreach (UI2DSprite p in MathlingBodyParts)
                {
                    p.color = new Vector4(1, 1, 1, 1);
                }
                FrankenAnim.Play("FrankenAwake4",-1);
            }
            // Win card is shown two seconds after the wake animation starts.
            if (time >= 3.2f) {
                PanelFeedback.SetActive(true);
                wincard.SetActive(true);
            }

            if (time >= 5.2f) {
                // Ending the tutorial sets reset but does not call resetquestion; the first real
                // question loads when the player presses a key to dismiss TutorialPanel, handled
                // further down.
                if (tutorial) {
                    PanelFeedback.SetActive(false);
                    wincard.SetActive(false);
                    time = 0;
                    teleport = false;
                    reset = true;
                    tutorial = false;
                    FinishTutorial.gameObject.SetActive(true);
                    TutorialLabel.text = GameSetting.GetLocalizedString(CompleteTutorial);
                    FrankenAnim.Play("New State", -1);
                }
                else {
                    time = 0;
                    teleport = false;
                    // Progress slot level - 2 is the question just answered, because level was
                    // incremented on submit: answering question 1 gives level 2 and slot 0.
                    object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(level - 2, true); 
                    reset = true;
                    resetquestion();
                    FrankenAnim.Play("New State", -1);
                }
            }
        }
        // Wrong-answer sequence on the same timer: the same three flashes, then from 1.2 seconds
        // the correct answer and wrong card with the body dimmed, and at 3.2 seconds the next
        // question or the tutorial retry.
        if(Zap) {
            Debug.Log("ZAP!!!");
            time = time + Time.deltaTime;
            if (playElectricshock) {
                SFXAudioSource.clip = FrankenAudio[0];
                SFXAudioSource.Play();
                playElectricshock = false;
            }
            if (playElectricChannel && time >= 0.5f) {
                SFXAudioSource.clip = FrankenAudio[1];
                SFXAudioSource.Play();
                playElectricChannel = false;
            }
            if (time >= 0 && time <= 0.1f) {
                FrankenAnim.Play("New State", -1);
                ZapElectric.SetActive(true);
                LightningDarkAll.SetActive(true);
                ZapL.SetActive(true);
                ZapR.SetActive(true);
                ZapElectric.transform.eulerAngles = new Vector3(0, 0, -14.0f);
                WholeBody.transform.eulerAngles = new Vector3(0, 0, -14.0f);
                foreach (UI2DSprite p in MathlingBodyParts)
                {
                    p.color = new Vector4(0, 0, 0, 1);
                }
            }
            if (time >= 0.2f && time <= 0.3f) {
                LightningDarkAll.SetActive(false);
                ZapElectric.transform.eulerAngles = new Vector3(0, 0, 0);
                WholeBody.transform.eulerAngles = new Vector3(0, 0, 0);
                foreach (UI2DSprite p in MathlingBodyParts)
                {
                    p.color = new Vector4(1, 1, 1, 1);
                }
            }
            if (time >= 0.4f && time <= 0.5f) {
                LightningDarkAll.SetActive(true);
                ZapElectric.transform.eulerAngles = new Vector3(0, 0, -14.0f);
                WholeBody.transform.eulerAngles = new Vector3(0, 0, -14.0f);
                foreach (UI2DSprite p in MathlingBodyParts)
                {
                    p.color = new Vector4(0, 0, 0, 1);
                }
            }
            if (time >= 0.6f && time <= 0.7f) {
                LightningDarkAll.SetActive(false);
                ZapElectric.transform.eulerAngles = new Vector3(0, 0, 0);
                WholeBody.transform.eulerAngles = new Vector3(0, 0, 0);
                foreach (UI2DSprite p in MathlingBodyParts)
                {
                    p.color = new Vector4(1, 1, 1, 1);
                }
            }
            if (time >= 0.8f && time <= 0.9f) {
                LightningDarkAll.SetActive(true);
                ZapElectric.transform.eulerAngles = new Vector3(0, 0, -14.0f);
                WholeBody.transform.eulerAngles = new Vector3(0, 0, -14.0f);
                foreach (UI2DSprite p in MathlingBodyParts)
                {
                    p.color = new Vector4(0, 0, 0, 1);
                }
            }
            if (time >= 1f && time <= 1.1f) {
                LightningDarkAll.SetActive(false);
                ZapElectric.transform.eulerAngles = new Vector3(0, 0, 0);
                WholeBody.transform.eulerAngles = new Vector3(0, 0, 0);
                foreach (UI2DSprite p in MathlingBodyParts)
                {
                    p.color = new Vector4(1, 1, 1, 1);
                }
            }
            if (time >= 1.2f) {
                LightningDarkAll.SetActive(false);
                ZapElectric.SetActive(false);
                ZapL.SetActive(false);
                ZapR.SetActive(false);
                // Uses level - 2 to show the answer to the question just missed.
                ShowCorrectAnswer();
                PanelFeedback.SetActive(true);
                wrongcard.SetActive(true);
                foreach (UI2DSprite p in MathlingBodyParts)
                {
                    // Dims the body parts to near black while the wrong card is shown; the
                    // 3.2-second step restores white.
                    p.color = new Vector4(.11f, .11f, .11f, 1);
                }
            }
            // Clearing Zap here stops the sequence, so this step runs only once.
            if (time >= 3.2f) {
                foreach (UI2DSprite p in MathlingBodyParts)
                {
                    p.color = new Vector4(1f, 1f, 1f, 1);
                }
                Zap = false;
                PanelFeedback.SetActive(false);
                wincard.SetActive(false);
                // In the tutorial, resetquestion reloads the practice item because tutorial is
                // still true.
                if (tutorial) {
                    time = 0;
                    reset = true;
                    resetquestion();
                    FrankenAnim.Play("New State", -1);
                }
                else {
                    time = 0;
                    // Same slot arithmetic as the correct path, marked false for a wrong answer.
                    object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(level - 2, false);
                    reset = true;
                    resetquestion();
                    FrankenAnim.Play("New State", -1);
                }
            }
        }
        // Consumes the submission raised by SubmitAnswer once.
        if (submit) {
             submit = false;
            // Joins the digits as ddd.dddd, for example 1, 2, 9, 9, 9, 0, 0 gives "129.9900",
            // matching the answer format exactly.
            tempstr = Hundreds.text + Tens.text + Ones.text + "."+Tenth.text + Hundredth.text + Thousandth.text + TenThousandth.text;
            // Real play compares with the answer for the current level; the tutorial compares with
            // a fixed 200.0000.
            if (!tutorial) {
                if (level == 1) {
                    Debug.Log(tempstr);
                    Debug.Log(answer[0]);
                    // An exact string match is required, so "130.0000" and "130" do not match even
                    // though they are equal numbers.
                    if (tempstr == answer[0]) {
                        answercorrect = true;
                    }
                }else if (level == 2) {
                    Debug.Log(tempstr);
                    Debug.Log(answer[0]);
                    if (tempstr == answer[1]) {
                        answercorrect = true;
                    }
                }
                else if (level == 3) {
                    Debug.Log(tempstr);
                    Debug.Log(answer[0]);
                    if (tempstr == answer[2]) {
                        answercorrect = true;
                    }
                }
                else if (level == 4) {
                    Debug.Log(tempstr);
                    Debug.Log(answer[0]);
                    if (tempstr == answer[3]) {
                        answercorrect = true;
                    }
                }
                else if (level == 5) {
                    Debug.Log(tempstr);
                    Debug.Log(answer[0]);
                    if (tempstr == answer[4]) {
                        answercorrect = true;
                    }
                }
            }else {
                // Every difficulty accepts the same tutorial answer, 200.0000.
                if (difficulty == 1 && tempstr == "200" + ".0000") {
                    answercorrect = true;
                }
                if (difficulty == 2 && tempstr == "200" + ".0000") {
                    answercorrect = true;
                }
                if (difficulty == 3 && tempstr == "200" + ".0000") {
                    answercorrect = true;
                }
                if (difficulty == 4 && tempstr == "200" + ".0000") {
                    answercorrect = true;
                }
                if (difficulty == 5 && tempstr == "200" + ".0000") {
                    answercorrect = true;
                }
            }
            // Both results advance level once per submission, so five submissions take level to 6
            // and the next resetquestion posts the results.
            if (answercorrect) {
                if (!tutorial) {
                    answercorrect = false;
                    Debug.Log("Correct!");
                    NumOfCorrect++;
                    // Increments before the answer record, so the question_id lookups below use
                    // level - 2 to find the question just answered.
                    level = level + 1;
                    teleport = true;
                    Answer_StandardAlgorithm item = new Answer_StandardAlgorithm();
                    // level is at least 2 here, so this branch never matches; level 2 maps to
                    // question index 0, level 6 to index 4.
                    if (level == 1) {
                        item.question_id = sQuestions.data.questions[0].id;
                    }
                    if (level == 2) {
                        item.question_id = sQuestions.data.questions[0].id;
                    }
                    if (level == 3) {
                        item.question_id = sQuestions.data.questions[1].id;
                    }
                    if (level == 4) {
                        item.question_id = sQuestions.data.questions[2].id;
                    }
                    if (level == 5) {
                        item.question_id = sQuestions.data.questions[3].id;
                    }
                    if (level == 6) {
                        item.question_id = sQuestions.data.questions[4].id;
                    }
                    // Records the dialed string and a correct flag for the POST payload built in
                    // postResult.
                    item.answer = tempstr;
                    item.correct = "1";
                    userAnswerArr.Add(item);
                }
                else {
                    // Tutorial success plays the same teleport sequence, whose 5.2-second step
                    // ends the tutorial; the digits are zeroed, no answer is recorded and level
                    // stays the same.
                    answercorrect = false;                 
                    teleport = true;
                    Ones.text = "0";
                    Tens.text = "0";
                    Hundreds.text = "0";
                    Tenth.text = "0";
                    Hundredth.text = "0";
                    Thousandth.text = "0";
                    TenThousandth.text = "0";
                }


            } else {
                // A wrong real answer counts as a finished question, so level advances and the Zap
                // sequence moves on to the next one.
                if (!tutorial) {
                    Debug.Log("Wrong!");                    
                    // Same level - 2 question lookup as the correct path.
                    level = level + 1;
                    Zap = true;
                    Answer_StandardAlgorithm item = new Answer_StandardAlgorithm();
                    if (level == 1) {
                        item.question_id = sQuestions.data.questions[0].id;
                    }
                    if (level == 2) {
                        item.question_id = sQuestions.data.questions[0].id;
                    }
                    if (level == 3) {
                        item.question_id = sQuestions.data.questions[1].id;
                    }
                    if (level == 4) {
                        item.question_id = sQuestions.data.questions[2].id;
                    }
                    if (level == 5) {
                        item.question_id = sQuestions.data.questions[3].id;
                    }
                    if (level == 6) {
                        item.question_id = sQuestions.data.questions[4].id;
                    }
                    item.answer = tempstr;
                    item.correct = "0";
                    userAnswerArr.Add(item);
                    
                }else {
                    // Tutorial failure shows the retry text and plays the Zap sequence, which
                    // reloads the practice item at its end because tutorial stays true.
                    TutorialLabel.text = GameSetting.GetLocalizedString(RetryTutorial);
                    Zap = true;
                    Ones.text = "0";
                    Tens.text = "0";
                    Hundreds.text = "0";
                    Tenth.text = "0";
                    Hundredth.text = "0";
                    Thousandth.text = "0";
                    TenThousandth.text = "0";
                }
            }

        }
        // After the tutorial ends, TutorialPanel stays open until any key is pressed; that key
        // hides it, shows the first body part and loads the current level's question.
        if (!tutorial) {
            if (Input.anyKeyDown && TutorialPanel.activeSelf) {
                MathlingBodyParts[0].gameObject.SetActive(true);
                TutorialPanel.SetActive(false);
                reset = true;
                resetquestion();
            }
        }



        // Score label is 1000 per correct answer; at zero correct it keeps its initial text.
        if(NumOfCorrect == 1) {
            userscore.text = "1000";
        }else if (NumOfCorrect == 2) {
            userscore.text = "2000";
        }
        else if (NumOfCorrect == 3) {
            userscore.text = "3000";
        }
        else if (NumOfCorrect == 4) {
            userscore.text = "4000";
        }
        else if (NumOfCorrect == 5) {
            userscore.text = "5000";
        }
    }

    /// <summary>
    /// Body sprites recoloured by both sequences; index 0 is also switched on when the tutorial
    /// panel is dismissed.
    /// </summary>
    public List<UI2DSprite> MathlingBodyParts = new List<UI2DSprite>();

    /// <summary>
    /// Tutorial prompt shown by ConvertedReturnGETJSON once questions have loaded.
    /// </summary>
    public GameObject panel_TutorialConfirm;
}
