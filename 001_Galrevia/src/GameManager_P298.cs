/*
 * Sets up and runs one question of a battery game about adding two mixed numbers that share a
 * denominator. InitializeQuestion parses the question string into the six number labels and
 * derives denom and the summed whole parts. From the answer string it works out the total
 * numerator finalneed and splits it into a whole part and a remainder, then puts every battery,
 * card, tween and hint back to its start. BatteryAppear, checkcharge and checktransfer move the
 * board through its steps using denom, numwholetotal, wholeneeded and numerneeded, so
 * InitializeQuestion has to run before them. Submitting turns the player's whole and numerator
 * back into one numerator, compares it with finalneed, records the answer, and then moves on or
 * ends the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameManager_P298_AL's battery game for the battery parts that name GameManager_P298
/// (BatteryChargeAndTransfer, MaxChargeDrag, MaximumChargeHolding): the fields those parts fill
/// are of their types, and the steps that use those fields are restated here with them.
/// </summary>
public class GameManager_P298 : GameManager_P298_AL
{
    /// <summary>
    /// Because these are declared with new, methods compiled in GameManager_P298_AL keep reading
    /// the base fields of the same names. Only code in this class, such as the selfnum reads and
    /// writes below, goes through these.
    /// </summary>
    public new BatteryChargeAndTransfer batteryfraction1;
    public new BatteryChargeAndTransfer batteryfraction2;
    public new BatteryChargeAndTransfer transfertarget1;
    public new BatteryChargeAndTransfer transfertarget2;
    public new BatteryChargeAndTransfer batterywhole1;
    public new BatteryChargeAndTransfer batterywhole2;
    public new BatteryChargeAndTransfer batterywhole3;
    public new BatteryChargeAndTransfer batterywhole4;
    /// <summary>
    /// InitializeQuestion sets holding.play to true for each new question.
    /// </summary>
    public new MaximumChargeHolding holding;

    /// <summary>
    /// The answer as one numerator over denom; an answer of "11/4" gives 11. Both submit coroutines
    /// compare the player's answer against this value.
    /// </summary>
    private int finalneed;
    /// <summary>
    /// The sum of the two whole parts of the question. Only levels 3, 4 and 5 assign it, so at
    /// other levels it keeps whatever it held before. It decides how many whole batteries are
    /// shown, and at level 4 it is added into numwholetotal.
    /// </summary>
    private int questionwhole;
    /// <summary>
    /// The answer split into full batteries and a remainder; 11 over 4 gives 2 and 3. checktransfer
    /// waits for that many full batteries plus one battery holding the remainder.
    /// </summary>
    private float wholeneeded;
    private float numerneeded;
    /// <summary>
    /// How many batteries are full. checktransfer recounts it from zero on every call.
    /// </summary>
    private float totalwhole;

    protected override void InitializeQuestion()
    {

        ResponseQuestion_P298 _currentQuestion = GetCurrentQuestion();

        // Turns the final input, the plus sign and both fraction lines back on for the new
        // question.
        finalinputanim.gameObject.SetActive(true);
        addsymbol.SetActive(true);
        divideline1.SetActive(true);
        divideline2.SetActive(true);

        // Splitting on '+', ',' and '/' gives six parts: the whole, numerator and denominator of
        // the first number, then the same for the second. For example, "1+2/5,0+3/5" gives 1, 2,
        // 5, 0, 3, 5. Only the first character of each part is kept, so every part is a single
        // digit on this path.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1 ||
            GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            split = _currentQuestion.question.Split('+', ',', '/');
            whole1.text = split[0][0].ToString();
            up1.text = split[1][0].ToString();
            bot1.text = split[2][0].ToString();
            whole2.text = split[3][0].ToString();
            up2.text = split[4][0].ToString();
            bot2.text = split[5][0].ToString();

            // The _1 labels are cleared here. BatteryAppear treats an empty up1_1 or up2_1 as a
            // fraction battery that has no value yet.
            whole1_1.text = string.Empty;
            up1_1.text = string.Empty;
            bot1_1.text = string.Empty;
            whole2_1.text = string.Empty;
            up2_1.text = string.Empty;
            bot2_1.text = string.Empty;

            whole1_0.text = whole1.text;
            up1_0.text = up1.text;
            bot1_0.text = bot1.text;
            whole2_0.text = whole2.text;
            up2_0.text = up2.text;
            bot2_0.text = bot2.text;

            // denom comes from the first number's denominator only. The second denominator is
            // shown but never used in any sum.
            denom = int.Parse(split[2][0].ToString());
            // The final answer input starts at 0 wholes and 1 over denom.
            finalwhole.text = "0";
            finalnumer.text = "1";
            finaldenom.text = denom.ToString();
        }

        // At level 2, a question of length 11 has only single digits. Length 12 means one part has
        // two digits, and at this level that part is the first numerator.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
        {
            if (_currentQuestion.question.Length == 11)
            {
                split = _currentQuestion.question.Split('+', ',', '/');
                whole1.text = split[0][0].ToString();
                up1.text = split[1][0].ToString();
                bot1.text = split[2][0].ToString();
                whole2.text = split[3][0].ToString();
                up2.text = split[4][0].ToString();
                bot2.text = split[5][0].ToString();
                denom = int.Parse(split[2][0].ToString());
                // The leading digit of the printed quotient becomes simplify1, the whole part
                // hidden inside the first fraction, and simplify2 is what is left over. For
                // example, 7/3 prints as 2.333333, so simplify1 is "2" and simplify2 is 7 - 2*3 =
                // 1. Reading one character only works for quotients below 10.
                float frac = float.Parse(up1.text) / denom;
                split1 = frac.ToString().Split('+', ',', '/');
                simplify1 = split1[0][0].ToString();
                simplify2 = (float.Parse(up1.text) - float.Parse(simplify1) * denom).ToString();
                whole1_1.text = string.Empty;
                up1_1.text = string.Empty;
                bot1_1.text = string.Empty;
                whole2_1.text = string.Empty;
                up2_1.text = string.Empty;
                bot2_1.text = string.Empty;

                finalwhole.text = "0";
                finalnumer.text = "1";
                finaldenom.text = denom.ToString();
            }

            if (_currentQuestion.question.Length == 12)
            {
                split = _currentQuestion.question.Split('+', ',', '/');
                whole1.text = split[0][0].ToString();
                // Here the first numerator keeps both of its digits. For "0+12/5,0+2/5", up1
                // becomes "12", and 12/5 then gives simplify1 "2" and simplify2 "2".
                up1.text = split[1][0].ToString() + split[1][1];
                bot1.text = split[2][0].ToString();
                whole2.text = split[3][0].ToString();
                up2.text = split[4][0].ToString();
                bot2.text = split[5][0].ToString();
                denom = int.Parse(split[2][0].ToString());
                float frac = float.Parse(up1.text) / denom;
                split1 = frac.ToString().Split('+', ',', '/');
                simplify1 = split1[0][0].ToString();
                simplify2 = (float.Parse(up1.text) - float.Parse(simplify1) * denom).ToString();
                whole1_1.text = string.Empty;
                up1_1.text = string.Empty;
                bot1_1.text = string.Empty;
                whole2_1.text = string.Empty;
                up2_1.text = string.Empty;
                bot2_1.text = string.Empty;

                finalwhole.text = "0";
                finalnumer.text = "1";
                finaldenom.text = denom.ToString();
            }
        }

        // Level 3 reads single digits only and records the summed wholes; wholes of 1 and 2 give
        // questionwhole 3.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3)
        {
            split = _currentQuestion.question.Split('+', ',', '/');
            whole1.text = split[0][0].ToString();
            up1.text = split[1][0].ToString();
            bot1.text = split[2][0].ToString();
            whole2.text = split[3][0].ToString();
            up2.text = split[4][0].ToString();
            bot2.text = split[5][0].ToString();

            whole1_1.text = string.Empty;
            up1_1.text = string.Empty;
            bot1_1.text = string.Empty;
            whole2_1.text = string.Empty;
            up2_1.text = string.Empty;
            bot2_1.text = string.Empty;

            denom = int.Parse(split[2][0].ToString());
            finalwhole.text = "0";
            finalnumer.text = "1";
            finaldenom.text = denom.ToString();

            questionwhole = int.Parse(whole1.text) + int.Parse(whole2.text);
        }

        // Level 4 works like level 2 but takes the whole part out of the second fraction, and it
        // also records questionwhole. BatteryAppear later adds the two together.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4)
        {
            if (_currentQuestion.question.Length == 11)
            {
                split = _currentQuestion.question.Split('+', ',', '/');
                whole1.text = split[0][0].ToString();
                up1.text = split[1][0].ToString();
                bot1.text = split[2][0].ToString();
                whole2.text = split[3][0].ToString();
                up2.text = split[4][0].ToString();
                bot2.text = split[5][0].ToString();
                denom = int.Parse(split[2][0].ToString());
                float frac = float.Parse(up2.text) / denom;
                split1 = frac.ToString().Split('+', ',', '/');
                simplify1 = split1[0][0].ToString();
                simplify2 = (float.Parse(up2.text) - float.Parse(simplify1) * denom).ToString();
                whole1_1.text = string.Empty;
                up1_1.text = string.Empty;
                bot1_1.text = string.Empty;
                whole2_1.text = string.Empty;
                up2_1.text = string.Empty;
                bot2_1.text = string.Empty;

                denom = int.Parse(split[2][0].ToString());
                finalwhole.text = "0";
                finalnumer.text = "1";
                finaldenom.text = denom.ToString();
                questionwhole = int.Parse(whole1.text) + int.Parse(whole2.text);
            }

            if (_currentQuestion.question.Length == 12)
            {
                split = _currentQuestion.question.Split('+', ',', '/');
                whole1.text = split[0][0].ToString();
                up1.text = split[1][0].ToString();
                bot1.text = split[2][0].ToString();
                whole2.text = split[3][0].ToString();
                // The length 12 case at this level keeps two digits for the second numerator
                // instead of the first.
                up2.text = split[4][0].ToString() + split[4][1].ToString();
                bot2.text = split[5][0].ToString();
                denom = int.Parse(split[2][0].ToString());
                float frac = float.Parse(up2.text) / denom;
                split1 = frac.ToString().Split('+', ',', '/');
                simplify1 = split1[0][0].ToString();
                simplify2 = (float.Parse(up2.text) - float.Parse(simplify1) * denom).ToString();
                whole1_1.text = string.Empty;
                up1_1.text = string.Empty;
                bot1_1.text = string.Empty;
                whole2_1.text = string.Empty;
                up2_1.text = string.Empty;
                bot2_1.text = string.Empty;

                finalwhole.text = "0";
                finalnumer.text = "1";
                finaldenom.text = denom.ToString();
                questionwhole = int.Parse(whole1.text) + int.Parse(whole2.text);
            }
        }

        // Level 5 parses the same way as level 3. Later in this method it is the only level that
        // hides no duplicate card.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
        {
            split = _currentQuestion.question.Split('+', ',', '/');
            whole1.text = split[0][0].ToString();
            up1.text = split[1][0].ToString();
            bot1.text = split[2][0].ToString();
            whole2.text = split[3][0].ToString();
            up2.text = split[4][0].ToString();
            bot2.text = split[5][0].ToString();

            whole1_1.text = string.Empty;
            up1_1.text = string.Empty;
            bot1_1.text = string.Empty;
            whole2_1.text = string.Empty;
            up2_1.text = string.Empty;
            bot2_1.text = string.Empty;

            denom = int.Parse(split[2][0].ToString());

            finalwhole.text = "0";
            finalnumer.text = "1";
            finaldenom.text = denom.ToString();

            questionwhole = int.Parse(whole1.text) + int.Parse(whole2.text);
        }

        // These copies are shown in the question area. A whole part of 0 is blanked so that
        // "0+3/5" reads as the bare fraction.
        whole1_0.text = whole1.text;
        up1_0.text = up1.text;
        bot1_0.text = bot1.text;
        whole2_0.text = whole2.text;
        up2_0.text = up2.text;
        bot2_0.text = bot2.text;

        if (whole1_0.text == "0")
        {
            whole1_0.text = string.Empty;
        }

        if (whole2_0.text == "0")
        {
            whole2_0.text = string.Empty;
        }

        // All four division groups are hidden first, and then only the group matching denom is
        // shown. A denom outside 3 to 6 leaves none of them visible.
        foreach (GameObject obj in division3)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in division4)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in division5)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in division6)
        {
            obj.SetActive(false);
        }

        Debug.Log(denom);

        if (denom == 3)
        {
            foreach (GameObject obj in division3)
            {
                obj.SetActive(true);
            }
        }

        if (denom == 4)
        {
            foreach (GameObject obj in division4)
            {
                obj.SetActive(true);
            }
        }

        if (denom == 5)
        {
            foreach (GameObject obj in division5)
            {
                obj.SetActive(true);
            }
        }

        if (denom == 6)
        {
            foreach (GameObject obj in division6)
            {
                obj.SetActive(true);
            }
        }

        // Puts this manager's own object back at the centre of its parent.
        transform.localPosition = new Vector3(0, 0, 0);
        totalwhole = 0;
        // The fraction and whole counts are taken from the labels as parsed. At levels 2 and 4,
        // BatteryAppear replaces numwholetotal with a value that includes the wholes hidden in the
        // improper fraction.
        numfraction1 = int.Parse(up1.text);
        numfraction2 = int.Parse(up2.text);
        numwholetotal = int.Parse(whole1.text) + int.Parse(whole2.text);

        // Moves batteryin back under step3anim at full scale. This undoes the tutorial's
        // wrong-answer branch, which places it in textbubble at 0.4 scale.
        batteryin.transform.SetParent(step3anim.transform);
        batteryin.transform.localPosition = new Vector3(0, 0, 0);
        batteryin.transform.localScale = new Vector3(1, 1, 1);
        // Puts the answer panel, feedback, box, box cover and duplicate cards back at their
        // starting positions.
        LastInputPanel.transform.localPosition = new Vector3(0, -1665, 0);
        feedback.transform.localPosition = new Vector3(-1455, 302, 0);
        Step1anim.transform.localPosition = new Vector3(0, 0, 0);
        box.transform.localPosition = new Vector3(0, -793, 0);
        boxcover.transform.localPosition = new Vector3(0, -462, 0);
        carddup1.transform.localPosition = new Vector3(1, -565, 0);
        carddup2.transform.localPosition = new Vector3(1, -565, 0);
        carddup3.transform.localPosition = new Vector3(1, -565, 0);
        carddup4.transform.localPosition = new Vector3(1, -565, 0);

        // Closes the battery box halves and turns the knob back to zero so the box starts shut;
        // batteryboxopen is cleared to match.
        batteryboxtop.transform.localPosition = new Vector3(0, 47, 0);
        batteryboxbot.transform.localPosition = new Vector3(0, -71, 0);

        boxturnknob.transform.localRotation = Quaternion.Euler(0, 0, 0);
        Step1anim.gameObject.SetActive(true);
        Step1anim.Play("New State");
        profanim.Play("New State");

        divide1_1.SetActive(false);
        divide2_1.SetActive(false);
        add1_1.SetActive(false);
        add2_1.SetActive(false);
        add3_1.SetActive(false);

        Step1anim.enabled = true;
        step2anim.enabled = true;
        step3anim.enabled = true;
        step2anim.gameObject.SetActive(false);
        step3anim.gameObject.SetActive(false);

        // Shows all six batteries in one row, x from -350 to 350 in steps of 140. Each starts
        // empty, with a fill y scale of 0 and a selfnum of 0.
        batterywhole1.gameObject.SetActive(true);
        batterywhole2.gameObject.SetActive(true);
        batterywhole3.gameObject.SetActive(true);
        batterywhole4.gameObject.SetActive(true);
        batteryfraction1.gameObject.SetActive(true);
        batteryfraction2.gameObject.SetActive(true);
        batterywhole1.transform.localPosition = new Vector3(-350, -735, 0);
        batterywhole2.transform.localPosition = new Vector3(-210, -735, 0);
        batterywhole3.transform.localPosition = new Vector3(-70, -735, 0);
        batterywhole4.transform.localPosition = new Vector3(70, -735, 0);
        batteryfraction1.transform.localPosition = new Vector3(210, -735, 0);
        batteryfraction2.transform.localPosition = new Vector3(350, -735, 0);
        batteryfill1.transform.localScale = new Vector3(1, 0, 1);
        batteryfill2.transform.localScale = new Vector3(1, 0, 1);
        batteryfill3.transform.localScale = new Vector3(1, 0, 1);
        batteryfill4.transform.localScale = new Vector3(1, 0, 1);
        batteryfill5.transform.localScale = new Vector3(1, 0, 1);
        batteryfill6.transform.localScale = new Vector3(1, 0, 1);
        batteryfraction1.selfnum = 0;
        batteryfraction2.selfnum = 0;
        batterywhole1.selfnum = 0;
        batterywhole2.selfnum = 0;
        batterywhole3.selfnum = 0;
        batterywhole4.selfnum = 0;

        batterywhole1.transform.localScale = new Vector3(1, 1, 0);
        batterywhole2.transform.localScale = new Vector3(1, 1, 0);
        batterywhole3.transform.localScale = new Vector3(1, 1, 0);
        batterywhole4.transform.localScale = new Vector3(1, 1, 0);
        batteryfraction1.transform.localScale = new Vector3(1, 1, 0);
        batteryfraction2.transform.localScale = new Vector3(1, 1, 0);
        // The six scale tweens are re-enabled and rewound. checktransfer disables them again once
        // the transfer step is solved.
        batteryscale1.enabled = true;
        batteryscale2.enabled = true;
        batteryscale3.enabled = true;
        batteryscale4.enabled = true;
        batteryscale5.enabled = true;
        batteryscale6.enabled = true;
        batteryscale1.ResetToBeginning();
        batteryscale2.ResetToBeginning();
        batteryscale3.ResetToBeginning();
        batteryscale4.ResetToBeginning();
        batteryscale5.ResetToBeginning();
        batteryscale6.ResetToBeginning();

        batteryboxopen = false;

        // The answer is read as numerator/denominator. Length 4 means a two-digit numerator such
        // as "11/4", and length 3 a single digit such as "7/4". Any other length leaves finalneed,
        // wholeneeded and numerneeded as they were.
        split1 = _currentQuestion.answer.Split('+', ',', '/');

        if (_currentQuestion.answer.Length == 4)
        {
            string frac = split1[0][0].ToString() + split1[0][1].ToString();
            finalneed = int.Parse(frac);
            // Worked through for "11/4" with denom 4: the quotient prints with leading digit 2, so
            // wholeneeded is 2 and numerneeded is 11 - 2*4 = 3.
            float totaldivide = int.Parse(frac) / denom;
            split1 = totaldivide.ToString().Split('+', ',', '/');
            wholeneeded = int.Parse(split1[0][0].ToString());
            numerneeded = int.Parse(frac) - (wholeneeded * denom);
            Debug.Log(wholeneeded);
            Debug.Log(numerneeded);
        }

        if (_currentQuestion.answer.Length == 3)
        {
            string frac = split1[0][0].ToString();
            finalneed = int.Parse(frac);
            float totaldivide = int.Parse(frac) / denom;
            split1 = totaldivide.ToString().Split('+', ',', '/');
            wholeneeded = int.Parse(split1[0][0].ToString());
            numerneeded = int.Parse(frac) - (wholeneeded * denom);
            Debug.Log(wholeneeded);
            Debug.Log(numerneeded);
        }

        // A questionwhole of 1 to 4 shows exactly that many whole batteries. A value of 0, or one
        // above 5, leaves all four as set earlier, and 5 calls SubmitAnswer straight away.
        if (questionwhole == 1)
        {
            batterywhole1.gameObject.SetActive(true);
            batterywhole2.gameObject.SetActive(false);
            batterywhole3.gameObject.SetActive(false);
            batterywhole4.gameObject.SetActive(false);
        }

        if (questionwhole == 2)
        {
            batterywhole1.gameObject.SetActive(true);
            batterywhole2.gameObject.SetActive(true);
            batterywhole3.gameObject.SetActive(false);
            batterywhole4.gameObject.SetActive(false);
        }

        if (questionwhole == 3)
        {
            batterywhole1.gameObject.SetActive(true);
            batterywhole2.gameObject.SetActive(true);
            batterywhole3.gameObject.SetActive(true);
            batterywhole4.gameObject.SetActive(false);
        }

        if (questionwhole == 4)
        {
            batterywhole1.gameObject.SetActive(true);
            batterywhole2.gameObject.SetActive(true);
            batterywhole3.gameObject.SetActive(true);
            batterywhole4.gameObject.SetActive(true);
        }

        if (questionwhole == 5)
        {
            SubmitAnswer();
        }


        // Duplicate cards are hidden by level. Levels 1 and 2 and the tutorial hide carddup1 and
        // carddup3, levels 3 and 4 hide carddup3, and level 5 hides neither. This method never
        // turns them back on.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1 ||
            GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            carddup1.gameObject.SetActive(false);
            carddup3.gameObject.SetActive(false);
        }

        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
        {
            carddup1.gameObject.SetActive(false);
            carddup3.gameObject.SetActive(false);
        }

        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3)
        {
            carddup3.gameObject.SetActive(false);
        }

        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4)
        {
            carddup3.gameObject.SetActive(false);
        }

        // All four cards start hidden, and the arrow into the card slot is shown.
        Card1.SetActive(false);
        Card2.SetActive(false);
        Card3.SetActive(false);
        Card4.SetActive(false);
        cardinarrow.SetActive(true);

        // In the tutorial every highlight starts on. checktransfer turns off the battery
        // highlights, and the tutorial submit turns off the answer highlights.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            highlight1.SetActive(true);
            cardhighlight1.SetActive(true);
            cardhighlight2.SetActive(true);
            cardhighlight3.SetActive(true);
            cardhighlight4.SetActive(true);
            batteryhighlight1.SetActive(true);
            batteryhighlight2.SetActive(true);
            batteryhighlight3.SetActive(true);
            batteryhighlight4.SetActive(true);
            batteryhighlight5.SetActive(true);
            batteryhighlight6.SetActive(true);
            answerhighlight1.SetActive(true);
            answerhighlight2.SetActive(true);
        }

        // Builds the correct answer as a mixed number. For "11/4", the whole is 11/4 = 2 by
        // integer division and the numerator becomes 11 - 2*4 = 3, giving 2 3/4. Only the first
        // character of the denominator is read.
        split = _currentQuestion.answer.Split('+', ',', '/');


        if (split[0].Length == 1)
        {
            correctnumer.text = split[0][0].ToString();
        }

        if (split[0].Length == 2)
        {
            correctnumer.text = split[0][0].ToString() + split[0][1].ToString();
        }

        correctdenom.text = split[1][0].ToString();
        correctwhole.text = Mathf.Abs(int.Parse(correctnumer.text) / int.Parse(correctdenom.text)).ToString();
        correctnumer.text =
            (int.Parse(correctnumer.text) - int.Parse(correctwhole.text) * int.Parse(correctdenom.text)).ToString();

        // Returns the power cable to normal scale and its idle state before the new question.
        cable.transform.localScale = new Vector3(1, 1, 1);
        cableanim.Play("New State");
        holding.play = true;

        // The dup labels mirror the question's six numbers.
        whole1dup.text = whole1.text;
        up1dup.text = up1.text;
        bot1dup.text = bot1.text;
        whole2dup.text = whole2.text;
        up2dup.text = up2.text;
        bot2dup.text = bot2.text;

        // Restarts the hint hand's idle count and selects step 1. The step bools pick which hint
        // the hand animator plays, and only one of them is true at a time.
        handtimer = 0;
        handbool = true;
        hand.SetBool("step1", true);
        hand.SetBool("step2", false);
        hand.SetBool("step3", false);
        hand.SetBool("step4", false);
        hand.Play("Step1");


        // The adaptive manager is told the question is ready only after everything above has been
        // reset.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
    }

    /// <summary>
    /// Both submit overrides only start a coroutine, so the waiting and animation run over several
    /// frames.
    /// </summary>
    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    /// <summary>
    /// Ends charging (chargebattery off, batterytransfer on) and fills the batteries from the
    /// numbers laid so far.
    /// </summary>
    public new void BatteryAppear()
    {
        Debug.Log("batappear");
        chargebattery = false;
        batterytransfer = true;

        // At levels 2 and 3, a Card4 sitting at x 1500 sets whole2_1 to "0". Here x 1500 is how
        // each card is tested as having been played.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2 ||
            AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3)
        {
            if (Card4.transform.localPosition.x == 1500)
            {
                whole2_1.text = "0";
            }
        }

        batteryfraction1.gameObject.SetActive(true);
        batteryfraction2.gameObject.SetActive(true);

        // At level 2, the full batteries are the wholes found inside the first fraction. Level 4
        // adds the question's wholes, so simplify1 "1" with wholes 1 and 1 fills 3 batteries.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
        {
            numwholetotal = int.Parse(simplify1);
        }

        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4)
        {
            numwholetotal = int.Parse(simplify1) + questionwhole;
        }

        // A numwholetotal of 1 to 4 fills that many whole batteries, each with selfnum set to
        // denom, which checktransfer counts as full. A value of 0 or above 4 fills none.
        if (numwholetotal == 1)
        {
            batterywhole1.selfnum = denom;
            batteryfill1.transform.localScale = new Vector3(1, 1, 1);
        }

        if (numwholetotal == 2)
        {
            batterywhole1.selfnum = denom;
            batterywhole2.selfnum = denom;
            batteryfill1.transform.localScale = new Vector3(1, 1, 1);
            batteryfill2.transform.localScale = new Vector3(1, 1, 1);
        }

        if (numwholetotal == 3)
        {
            batterywhole1.selfnum = denom;
            batterywhole2.selfnum = denom;
            batterywhole3.selfnum = denom;
            batteryfill1.transform.localScale = new Vector3(1, 1, 1);
            batteryfill2.transform.localScale = new Vector3(1, 1, 1);
            batteryfill3.transform.localScale = new Vector3(1, 1, 1);
        }

        if (numwholetotal == 4)
        {
            batterywhole1.selfnum = denom;
            batterywhole2.selfnum = denom;
            batterywhole3.selfnum = denom;
            batterywhole4.selfnum = denom;
            batteryfill1.transform.localScale = new Vector3(1, 1, 1);
            batteryfill2.transform.localScale = new Vector3(1, 1, 1);
            batteryfill3.transform.localScale = new Vector3(1, 1, 1);
            batteryfill4.transform.localScale = new Vector3(1, 1, 1);
        }

        // A fraction battery fills to its numerator over denom; up1_1 of "2" with denom 5 gives a
        // y scale of 0.4. An empty label leaves that battery empty.
        if (up1_1.text != string.Empty)
        {
            batteryfraction1.selfnum = int.Parse(up1_1.text);
            batteryfill5.transform.localScale = new Vector3(1, (float.Parse(up1_1.text) / denom), 1);
        }

        if (up2_1.text != string.Empty)
        {
            batteryfill6.transform.localScale = new Vector3(1, (float.Parse(up2_1.text) / denom), 1);
            batteryfraction2.selfnum = int.Parse(up2_1.text);
        }

        // Only when all four cards sit at x 1500 does the board move on. The arrow is hidden, the
        // plus signs are shown (just the third one at level 1), the hint moves to step 3, and the
        // tutorial goes to index 2.
        if (Card1.transform.localPosition.x == 1500)
        {
            if (Card2.transform.localPosition.x == 1500)
            {
                if (Card3.transform.localPosition.x == 1500)
                {
                    if (Card4.transform.localPosition.x == 1500)
                    {
                        cardinarrow.SetActive(false);
                        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
                        {
                            add3_1.SetActive(true);
                        }
                        else
                        {
                            add3_1.SetActive(true);
                            add1_1.SetActive(true);
                            add2_1.SetActive(true);
                        }

                        handpanel.enabled = false;
                        handtimer = 0;
                        hand.SetBool("step1", false);
                        hand.SetBool("step2", false);
                        hand.SetBool("step3", true);
                        hand.SetBool("step4", false);
                        hand.Play("Step3");
                        tutorialIndex = 2;
                        GoToNextTutorialStep();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves from charging to transfer once the whole battery count equals numwholetotal and both
    /// fraction batteries hold the numbers in up1_1 and up2_1. Both labels must hold integers here,
    /// or int.Parse throws.
    /// </summary>
    public new void checkcharge()
    {
        if (numwholetotal == batterywholenum && batteryfraction1.selfnum == int.Parse(up1_1.text) &&
            batteryfraction2.selfnum == int.Parse(up2_1.text))
        {
            chargebattery = false;
            batterytransfer = true;
        }
    }

    /// <summary>
    /// Counts every battery that holds exactly denom, fraction batteries included, as one full
    /// battery.
    /// </summary>
    public new void checktransfer()
    {
        totalwhole = 0;
        if (batterywhole1.selfnum == denom)
        {
            totalwhole = totalwhole + 1;
        }

        if (batterywhole2.selfnum == denom)
        {
            totalwhole = totalwhole + 1;
        }

        if (batterywhole3.selfnum == denom)
        {
            totalwhole = totalwhole + 1;
        }

        if (batterywhole4.selfnum == denom)
        {
            totalwhole = totalwhole + 1;
        }

        if (batteryfraction1.selfnum == denom)
        {
            totalwhole = totalwhole + 1;
        }

        if (batteryfraction2.selfnum == denom)
        {
            totalwhole = totalwhole + 1;
        }

        // The transfer is solved when the full count equals wholeneeded and some battery holds
        // numerneeded; for 11 over 4, that means two batteries at 4 and one at 3. When numerneeded
        // is 0, any battery still at 0 passes the second test.
        if (wholeneeded == totalwhole)
        {
            if (batteryfraction1.selfnum == numerneeded || batteryfraction2.selfnum == numerneeded ||
                batterywhole1.selfnum == numerneeded || batterywhole2.selfnum == numerneeded ||
                batterywhole3.selfnum == numerneeded || batterywhole4.selfnum == numerneeded)
            {
                // Stops the transfer, freezes the scale tweens, slides in the final input, and
                // restarts the camera tween. It then moves the tutorial to step 3 and the hint
                // hand to step 4.
                batterytransfer = false;

                batteryscale1.enabled = false;
                batteryscale2.enabled = false;
                batteryscale3.enabled = false;
                batteryscale4.enabled = false;
                batteryscale5.enabled = false;
                batteryscale6.enabled = false;

                finalinputanim.enabled = true;
                finalinputanim.Play("New State");
                finalinputanim.Play("FinalInputin");

                batteryhighlight1.SetActive(false);
                batteryhighlight2.SetActive(false);
                batteryhighlight3.SetActive(false);
                batteryhighlight4.SetActive(false);
                batteryhighlight5.SetActive(false);
                batteryhighlight6.SetActive(false);

                cameratween.ResetToBeginning();
                cameratween.PlayForward();


                tutorialIndex = 3;
                GoToNextTutorialStep();

                handpanel.enabled = false;
                handtimer = 0;
                hand.SetBool("step1", false);
                hand.SetBool("step2", false);
                hand.SetBool("step3", false);
                hand.SetBool("step4", true);
                hand.Play("Step4");
            }
        }
    }

    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;

        JsonAnswer userAnswer = new JsonAnswer();
        ResponseQuestion_P298 _currentQuestion = GetCurrentQuestion();

        // Stops the hint hand's idle count so the hand cannot appear while the result plays.
        handbool = false;
        handtimer = 0;
        handpanel.enabled = false;



        // The player's answer becomes one numerator: whole 2 and numerator 3 over denom 4 give 11.
        // An unreduced entry such as 1 and 7 also gives 11, so it counts as correct.
        float answernumer = float.Parse(finalwhole.text) * denom + float.Parse(finalnumer.text);

        if (answernumer == finalneed)
        {
            isAnswerCorrect = true;
        }

        // The step animators are disabled so they do not fight the tweens. The cable widens over
        // 0.2 s, then plays its clip while the step panels slide to x 1300 and the feedback moves
        // to the centre.
        Step1anim.enabled = false;
        step2anim.enabled = false;
        step3anim.enabled = false;
        robotanim.Play("New State");
        finalinputanim.enabled = false;

        cableanim.enabled = false;
        TweenScale.Begin(cable, 0.2f, new Vector3(1.5f, 1, 1));

        yield return new WaitForSeconds(0.3f);

        cableanim.enabled = true;
        cableanim.Play("powercablecorrect");
        TweenPosition.Begin(step2anim.gameObject, 0.5f, new Vector3(1300, 0, 0));
        TweenPosition.Begin(step3anim.gameObject, 0.5f, new Vector3(1300, 0, 0));
        TweenPosition.Begin(LastInputPanel.gameObject, 0.5f, new Vector3(1300, -1124, 0));
        TweenPosition.Begin(feedback, 0.5f, new Vector3(0, 302, 0));

        yield return new WaitForSeconds(0.5f);
        // For a correct answer, the robot activates, and after 3 s the correct feedback and
        // winning sound play before the answer is recorded with correct set to "1".
        if (isAnswerCorrect)
        {
            robotanim.Play("RobotActivate");
            yield return new WaitForSeconds(3);
            ShowCorrect();
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            yield return new WaitForSeconds(2.5f);

            userAnswer.correct = "1";
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = finalwhole.text + "+" + finalnumer.text + "+" + finaldenom.text;
            AddUserAnswerIntoList(userAnswer);
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
            // A wrong answer picks the robot clip by direction: one clip when the total is too
            // large, another when it is too small.
            if (answernumer > finalneed)
            {
                robotanim.Play("RobotDeactivate");
            }
            else
            {
                robotanim.Play("RobotDeactive 2");
            }

            yield return new WaitForSeconds(1);
            ShowWrong();
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            yield return new WaitForSeconds(2.5f);
            // The loop counts steps of denom until i is no longer positive, then removes one. For
            // 11 with denom 4, i takes 11, 7 and 3 (three counts) and stops at -1, so the whole is
            // 3 - 1 = 2 and the top is 11 - 8 = 3, showing 2 3/4.
            showcorrectwhole.text = "0";
            for (int i = finalneed; i > 0; i -= Mathf.RoundToInt(denom))
            {
                showcorrectwhole.text = (int.Parse(showcorrectwhole.text) + 1).ToString();
            }

            showcorrectwhole.text = (int.Parse(showcorrectwhole.text) - 1).ToString();
            showcorrectbot.text = denom.ToString();
            showcorrecttop.text = (finalneed - (int.Parse(showcorrectwhole.text) * denom)).ToString();

            showcorrectfrac1top.text = up1.text;
            showcorrectfrac2top.text = up2.text;
            showcorrectfrac1bot.text = bot1.text;
            showcorrectfrac2bot.text = bot2.text;
            showcorrectfrac1whole.text = whole1.text;
            showcorrectfrac2whole.text = whole2.text;

            // Zero wholes are blanked in the shown question. The second fraction's whole label
            // sits at x 60 when blank and at x 115 when shown.
            if (showcorrectfrac1whole.text == "0")
            {
                showcorrectfrac1whole.text = string.Empty;
            }

            if (showcorrectfrac2whole.text == "0")
            {
                showcorrectfrac2whole.text = string.Empty;
                showcorrectfrac2whole.transform.localPosition = new Vector3(60f, 196f, 0f);
            }
            else
            {
                showcorrectfrac2whole.transform.localPosition = new Vector3(115f, 196f, 0f);
            }

            // The wrong answer is passed to AddUserAnswerIntoList in this branch as well.
            userAnswer.correct = "0";
            // The answer is recorded as whole+numerator+denominator; an answer of 2 3/4 is stored
            // as "2+3+4".
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = finalwhole.text + "+" + finalnumer.text + "+" + finaldenom.text;
            AddUserAnswerIntoList(userAnswer);

            // The correct-answer panel slides in from x 2000 to 0, stays for the tween's duration
            // plus 2.25 s, then slides out to -2000 and is hidden. The same tween is reused, so
            // its from and to are set again before each play.
            yield return new WaitForSeconds(1.45f);
            correctAnsDisplay.panel.gameObject.SetActive(true);

            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);
            yield return new WaitForSeconds(2f);

            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
            correctAnsDisplay.panel.gameObject.SetActive(false);
        }


        // Normal mode waits a fixed 1.5 s more. Adaptive mode checks once per frame, after at
        // least one frame, until the feedback controller stops animating.
        yield return new WaitForSeconds(0.5f);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // The progress bar is updated in both modes with the result and the recorded answer.
        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode moves on from here. In adaptive mode the coroutine ends without calling
        // NextQuestion or EndGame.
        if (GameSetting.IsNormalGameMode())
        {
            yield return StartCoroutine(UpdateUserScore());

            // In accuracy mode, a wrong answer ends the game instead of moving on.
            if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                ResetUserCorrectCount();
                EndGame();
            }
            else
            {
                NextQuestion();
            }
        }
    }

    /// <summary>
    /// The tutorial result is neither recorded nor scored; it only moves the tutorial on.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        bool isAnswerCorrect = false;
        // Waits one frame before hiding the answer highlights and every tutorial step object.
        yield return null;
        answerhighlight1.SetActive(false);
        answerhighlight2.SetActive(false);

        foreach (GameObject obj in tutorialStepObjectList)
        {
            obj.SetActive(false);
        }


        // Uses the same single-numerator check as the normal submit.
        float answernumer = float.Parse(finalwhole.text) * denom + float.Parse(finalnumer.text);

        if (answernumer == finalneed)
        {
            isAnswerCorrect = true;
        }

        Step1anim.enabled = false;
        step2anim.enabled = false;
        step3anim.enabled = false;
        robotanim.Play("New State");
        finalinputanim.enabled = false;

        cableanim.enabled = false;
        TweenScale.Begin(cable, 0.2f, new Vector3(1.5f, 1, 1));

        yield return new WaitForSeconds(0.3f);

        cableanim.enabled = true;
        cableanim.Play("powercablecorrect");
        TweenPosition.Begin(step2anim.gameObject, 0.5f, new Vector3(1300, 0, 0));
        TweenPosition.Begin(step3anim.gameObject, 0.5f, new Vector3(1300, 0, 0));
        TweenPosition.Begin(LastInputPanel.gameObject, 0.5f, new Vector3(1300, -1124, 0));
        TweenPosition.Begin(feedback, 0.5f, new Vector3(0, 302, 0));

        // For a correct answer, the transition object is switched off and on so that it is enabled
        // again even if it was left active, and the tutorial then goes to index 5.
        if (isAnswerCorrect)
        {
            yield return new WaitForSeconds(0.3f);
            robotanim.Play("RobotActivate");
            yield return new WaitForSeconds(3);
            ShowCorrect();
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            yield return new WaitForSeconds(2.5f);
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            tutorialIndex = 5;
            GoToNextTutorialStep();
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
            if (answernumer > finalneed)
            {
                robotanim.Play("RobotDeactivate");
            }
            else
            {
                robotanim.Play("RobotDeactive 2");
            }

            yield return new WaitForSeconds(1);

            // For a wrong answer, the batteries return to their row, and batteryin moves into
            // textbubble at 0.4 scale while the professor shows the correct answer.
            // InitializeQuestion moves batteryin back.
            batterywhole1.transform.localPosition = new Vector3(-350, -735, 0);
            batterywhole2.transform.localPosition = new Vector3(-210, -735, 0);
            batterywhole3.transform.localPosition = new Vector3(-70, -735, 0);
            batterywhole4.transform.localPosition = new Vector3(70, -735, 0);
            batteryfraction1.transform.localPosition = new Vector3(210, -735, 0);
            batteryfraction2.transform.localPosition = new Vector3(350, -735, 0);
            batteryin.transform.SetParent(textbubble.transform);
            batteryin.transform.localPosition = new Vector3(219, 467, 0);
            batteryin.transform.localScale = new Vector3(0.4f, 0.4f, 0);

            yield return new WaitForSeconds(1);
            profanim.Play("showcorrect");
            ShowWrong();
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            yield return new WaitForSeconds(3.5f);
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            // Sends the tutorial back to index 0, marks it as played and starts the next-question
            // animation.
            tutorialIndex = 0;
            GoToNextTutorialStep();
            playedtutorial = true;
            RunNextQuestionAnimation();
        }
    }
}
