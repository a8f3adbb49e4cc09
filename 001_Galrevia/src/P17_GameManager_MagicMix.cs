/*
 * Runs one round of a color-and-number ball puzzle in which the player drags balls from a shuffled
 * pool into two answer slots. Start requests the questions, and ConvertedReturnGETJSON parses the
 * reply and deals the first question through DataAssigning, RepositionBallToQuestionBall and
 * RandomizerAnswerPoolSort; NextQuestion repeats that deal for later questions. SubmitAnsCheck
 * checks the two slots, and animSubmit records the answer and then either advances currentQID or
 * ends the round, after which animEnd scores and posts the answers. A tutorial mode shares the
 * same flow but is kept out of the recorded answers and the correct count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Many inspector arrays are indexed by fixed positions, so Question_ColorCode, Q_BallValue,
/// Question_BallObj and AnswerSequence need at least six entries, and AnswerSlot needs at least
/// two.
/// </summary>
public class P17_GameManager_MagicMix : MonoBehaviour
{
    public string planetID;
    public GameSetting.GameTypeID gameTypeID;
    /// <summary>
    /// Passed to the score calculation in animEnd; the round length itself comes from the
    /// currentQID test in animSubmit, which ends the round after index 4.
    /// </summary>
    public int numOfQuestions = 5;
    public string gameTitle = "Orbs Of Knowledge";
    public string[] rankNameArr;
    public string GETQuestionUrl;
    public string POSTAnswerUrl;

    private string currentDifficulty;
    /// <summary>
    /// Seconds of bonus time, 240 at start. Update lowers it while isGaming is true, and animEnd
    /// hands it to GameUtilZap.calculateGameResult.
    /// </summary>
    private float timeBonus = 4 * 60;
    /// <summary>
    /// One entry per non-tutorial submission, sent as JsonResultP110.answers at the end of the
    /// round.
    /// </summary>
    List<AnswerP110> userAnswerArr = new List<AnswerP110>();
    public GameObject panelResultPage;
    public GameObject panelTutorial, panelGUI, panelStoryCard, panelGame, panelProgressBar, panelLoading;
    public GameObject lblUserScore, lblHighScore;


    /// <summary>
    /// Index into sQuestions.data.questions for the question on screen; only animSubmit advances
    /// it.
    /// </summary>
    private int currentQID = 0;
    /// <summary>
    /// Counts non-tutorial correct answers; set to zero when a wrong answer ends an accuracy-mode
    /// round.
    /// </summary>
    private int userCorrectCount = 0;

    /// <summary>
    /// Null until ConvertedReturnGETJSON runs; every later method reads questions, status and
    /// planet data from it.
    /// </summary>
    JsonResponseP110 sQuestions;

    //Sprite
    public Sprite[] storyCardSpriteArray;
    /// <summary>
    /// NextQuestion sets each element's alpha back to 1, and AnimationSequence fades it toward 0.
    /// Color is a struct, so these writes change the array elements themselves.
    /// </summary>
    public Color[] ColorList;

    //string Value
    public string[] Question_ColorCode;

    //int Value
    public int[] Q_BallValue;

    //GameObject
    public GameObject[] Question_BallObj;
    /// <summary>
    /// Start positions, matched by index to Question_BallObj; each answer slot is also placed over
    /// the marker of the ball it replaces.
    /// </summary>
    public GameObject[] Question_BallObjDefaultPOS;
    /// <summary>
    /// Elements 0 and 1 are the drop targets. Their P17_CustomDropSurface_MagicMix holds the
    /// expected value and color and reports isFullyOccupied and isValueMatch.
    /// </summary>
    public GameObject[] AnswerSlot;
    /// <summary>
    /// Pool balls are moved under this object, and its UIGrid, if it has one, lays them out.
    /// </summary>
    public GameObject AnswerPool;

    //Exclusive for Hard mode only, & ver 2.1 Easy alternative code
    public int Ans1;
    /// <summary>
    /// Indices of the two question balls that form the answer at difficulty 3 and above;
    /// RandomCombinationCase_MagicMix always leaves them different.
    /// </summary>
    public int Ans2;

    //Use for validating user's answer
    public GameObject[] AnswerSequence;

    //Alternative
    public int[] RedHerringVal;
    public string[] RedHerring_ColorCode;

    //Submit Ans Btn
    public GameObject SubmitButton;

    //Hint System
    public GameObject HintButton;
    public P17_GodBehaviorManager_MagicMix GodManager;

    //for Random Sequence generation
    int RNGVal_1;
    /// <summary>
    /// NonRepeatingNumberGenerator sets these to 0 and 1 in either order.
    /// </summary>
    int RNGVal_2;

    //for BallPool's Prerequisite
    public List<GameObject> SelectionPoolChoices;
    /// <summary>
    /// Filled once in ConvertedReturnGETJSON with the objects named Fake_Ball1 to Fake_Ball5;
    /// GameObject.Find returns only active objects and gives null for a name it cannot find.
    /// </summary>
    public List<GameObject> FakeBalls;

    //ReshuffleFakeBallsColor Allocater
    [HideInInspector]
    public bool ReshuffleFakeBallsColor;

    //Hint Card
    public GameObject HintCard;
    /// <summary>
    /// TriggerHint indexes this by Difficulty_Personal - 1, so it needs one sprite for each
    /// difficulty from 1 to 3.
    /// </summary>
    public Sprite[] HintCard_Img;

    //Lighting Effect, on Ans CORRECT !
    public GameObject Special_Feedback;

    /// <summary>
    /// Holds the result of the last SubmitAnsCheck, which animSubmit reads after its wait.
    /// </summary>
    bool AnsIsCorrect;
    /// <summary>
    /// Built by AnswerDisplayConverter and stored as the answer text of the recorded AnswerP110.
    /// </summary>
    public string UserAnswer_String;

    /// <summary>
    /// Number text and color text for each AnswerSequence position; both arrays must be at least as
    /// long as AnswerSequence.
    /// </summary>
    public string[] Number;
    public string[] BallColor;
    public GameObject BGM;
    /// <summary>
    /// showSubmitButton switches this on every frame while both slots are full and off otherwise.
    /// </summary>
    public GameObject SubmitBtnPopoutSFX;

    //--PERSONAL CODE
    public int Difficulty_Personal = 1; //--- 1 = Easy || 2 = Normal || 3 = Hard

    //TUTORIAL - PERSONAL CODE
    int int_TutorialInt = 0;
    /// <summary>
    /// While this is true, submissions stay out of userAnswerArr and userCorrectCount and
    /// currentQID does not advance, so the tutorial keeps replaying the same question.
    /// </summary>
    bool bool_TutorialBool = false;
    public List<GameObject> list_TutorialStepsP17 = new List<GameObject>();
    /// <summary>
    /// Shared fade level for the ball colors: AnimationSequence drives it down to 0, and
    /// NextQuestion sets it back to 1.
    /// </summary>
    float All_Balls_alpha = 1f;

    public GameObject panel_TutorialConfirm;//Confirmation Panel Reference

    /// <summary>
    /// The flag must be set before Tutorial_NextStep runs, because that method only moves the step
    /// index on while tutorial mode is on.
    /// </summary>
    public void Panel_ToTutorial()
    {
        panel_TutorialConfirm.SetActive(false);
        bool_TutorialBool = true;
        Tutorial_NextStep();
    }

    /// <summary>
    /// Skips the tutorial: both panels close and tutorial mode stays off, so answers count toward
    /// the result.
    /// </summary>
    public void Panel_ToGame()
    {
        panelLoading.SetActive(false);
        panel_TutorialConfirm.SetActive(false);
        bool_TutorialBool = false;
    }

    /// <summary>
    /// Hides every step, shows the one at int_TutorialInt, then moves the index on by one. Once the
    /// index passes the last step, tutorial mode ends and the index returns to 0. Trace with three
    /// steps: Panel_ToTutorial shows step 0 and leaves the index at 1. A correct answer in
    /// animSubmit adds 1 first, so step 2 shows. A wrong answer calls this method and then
    /// subtracts 1, so step 1 shows and the index stays at 1.
    /// </summary>
    public void Tutorial_NextStep()
    {
        Debug.Log("Tutorial Step " + int_TutorialInt);
        foreach (GameObject tut in list_TutorialStepsP17)
        {
            tut.SetActive(false);
        }
        // When the index equals Count, no step is shown and tutorial mode ends.
        if (int_TutorialInt < list_TutorialStepsP17.Count)
        {
            list_TutorialStepsP17[int_TutorialInt].SetActive(true);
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

    /////////////////////////////////////////////////////
    /////nothing to assign in unity inspector after this
    /////////////////////////////////////////////////////
    // Use this for initialization
    void Start()
    {
        // The loading panel stays up until ConvertedReturnGETJSON receives the questions.
        panelLoading.SetActive(true);
        currentQID = 0;

        panelStoryCard.SetActive(false);
        panelTutorial.SetActive(false);

        SubmitBtnPopoutSFX.SetActive(false);

        // The submit collider stays off until the first deal in ConvertedReturnGETJSON turns it
        // back on.
        SubmitButton.GetComponent<BoxCollider2D>().enabled = false;
        GETQuestion();
    }

    public void DisableStoryCard()
    {
        panelStoryCard.SetActive(false);
        // The tutorial panel is shown for 1.9 seconds and then hidden again.
        StartCoroutine(ShowTutorial());
    }

    IEnumerator ShowTutorial()
    {
        panelTutorial.SetActive(true);
        yield return new WaitForSeconds(1.9f);
        panelTutorial.SetActive(false);
    }

    /// <summary>
    /// Plays the hint button's own clip and scales the hint card in over 0.2 s. The sprite follows
    /// the difficulty, so Difficulty_Personal 3 picks HintCard_Img[2].
    /// </summary>
    public void TriggerHint()
    {
        HintButton.GetComponent<AudioSource>().PlayOneShot(HintButton.GetComponent<AudioSource>().clip);

        HintCard.GetComponent<UI2DSprite>().sprite2D = HintCard_Img[Difficulty_Personal - 1];
        UITweener ts = TweenScale.Begin(HintCard, 0.2f, Vector3.one);
        ts.method = UITweener.Method.EaseIn;
    }

    public void CloseHint()
    {
        UITweener ts = TweenScale.Begin(HintCard, 0.2f, Vector3.zero);
        ts.method = UITweener.Method.EaseOut;
    }

    //DONT MODIFY !!! Reposition Selection pool
    void Reposition_AnswerBall()
    {
        // Moves every question ball back to its matching default marker, so
        // Question_BallObjDefaultPOS must be at least as long as Question_BallObj.
        for (int i = 0; i < Question_BallObj.Length; i++)
        {
            Question_BallObj[i].transform.position = Question_BallObjDefaultPOS[i].transform.position;
        }
    }

    //DONT MODIFY !!! Add Ball From Pool Manager for this Question
    void RepositionBallToQuestionBall()
    {
        // Difficulty 1 and 2 always hide balls 4 and 5, while 3 and above hide two random balls.
        // The hidden balls join the fake balls in SelectionPoolChoices and their colliders are
        // turned on so they can be dragged. The two answer slots take each hidden ball's value,
        // color and place, and AnswerSequence lists the board in order with the slots standing in
        // for the hidden balls.
        if (Difficulty_Personal <= 2)
        {
            // Four fakes, Fake_Ball1 to Fake_Ball4, plus the two answer balls give a pool of six.
            for (int i = 1; i < 5; i++)
            {
                SelectionPoolChoices.Add(GameObject.Find("Fake_Ball" + i.ToString()));
            }
            SelectionPoolChoices.Add(Question_BallObj[4]);
            SelectionPoolChoices.Add(Question_BallObj[5]);

            Question_BallObj[4].GetComponent<BoxCollider2D>().enabled = true;
            Question_BallObj[5].GetComponent<BoxCollider2D>().enabled = true;


            // The slot stores the expected value and color of the ball it replaces and sits where
            // that ball was.
            AnswerSlot[0].GetComponent<P17_CustomDropSurface_MagicMix>().AnsValue = Q_BallValue[4];
            AnswerSlot[0].GetComponent<P17_CustomDropSurface_MagicMix>().AnsColor = Question_ColorCode[4];
            AnswerSlot[0].transform.localPosition = Question_BallObjDefaultPOS[4].transform.localPosition;

            AnswerSlot[1].GetComponent<P17_CustomDropSurface_MagicMix>().AnsValue = Q_BallValue[5];
            AnswerSlot[1].GetComponent<P17_CustomDropSurface_MagicMix>().AnsColor = Question_ColorCode[5];
            AnswerSlot[1].transform.localPosition = Question_BallObjDefaultPOS[5].transform.localPosition;

            // Positions 0 to 3 hold the visible balls and positions 4 and 5 hold the slots;
            // AnswerDisplayConverter reads them in this order.
            AnswerSequence[0] = Question_BallObj[0];
            AnswerSequence[1] = Question_BallObj[1];
            AnswerSequence[2] = Question_BallObj[2];
            AnswerSequence[3] = Question_BallObj[3];
            AnswerSequence[4] = AnswerSlot[0];
            AnswerSequence[5] = AnswerSlot[1];
        }
        else if (Difficulty_Personal > 2)
        {
            // Three fakes plus the two answer balls give a pool of five.
            for (int i = 1; i < 4; i++)
            {
                SelectionPoolChoices.Add(GameObject.Find("Fake_Ball" + i.ToString()));
            }
            // Ans1 and Ans2 must be drawn here, before they index anything below.
            RandomCombinationCase_MagicMix();
            SelectionPoolChoices.Add(Question_BallObj[Ans1]);


            Question_BallObj[Ans1].GetComponent<BoxCollider2D>().enabled = true;

            AnswerSlot[0].GetComponent<P17_CustomDropSurface_MagicMix>().AnsValue = Q_BallValue[Ans1];
            AnswerSlot[0].GetComponent<P17_CustomDropSurface_MagicMix>().AnsColor = Question_ColorCode[Ans1];
            AnswerSlot[0].transform.localPosition = Question_BallObjDefaultPOS[Ans1].transform.localPosition;

            SelectionPoolChoices.Add(Question_BallObj[Ans2]);


            Question_BallObj[Ans2].GetComponent<BoxCollider2D>().enabled = true;

            AnswerSlot[1].GetComponent<P17_CustomDropSurface_MagicMix>().AnsValue = Q_BallValue[Ans2];
            AnswerSlot[1].GetComponent<P17_CustomDropSurface_MagicMix>().AnsColor = Question_ColorCode[Ans2];
            AnswerSlot[1].transform.localPosition = Question_BallObjDefaultPOS[Ans2].transform.localPosition;



            // Example with Ans1 = 1 and Ans2 = 4: the loop copies every ball into AnswerSequence,
            // then the two lines after it put AnswerSlot[0] at index 1 and AnswerSlot[1] at index
            // 4.
            for (int i = 0; i < Question_BallObj.Length; i++)
            {
                if (i != Ans1 || i != Ans2)
                {
                    AnswerSequence[i] = Question_BallObj[i];
                }
            }


            AnswerSequence[Ans1] = AnswerSlot[0];
            AnswerSequence[Ans2] = AnswerSlot[1];

        }

    }

    //Alternative Solution - Hard mode
    void RandomCombinationCase_MagicMix()
    {
        // Random.Range with int bounds excludes the upper bound, so with six balls each index
        // falls between 0 and 5. When both draws are equal, the method calls itself again until
        // they differ, which needs at least two balls.
        Ans1 = UnityEngine.Random.Range(0, Question_BallObj.Length);
        Ans2 = UnityEngine.Random.Range(0, Question_BallObj.Length);

        if (Ans1 == Ans2)
        {
            RandomCombinationCase_MagicMix();
        }
    }


    //generate 2 unique value between 0 - 1, this self-check if both number are the same and regenerate the number using recursion.
    void NonRepeatingNumberGenerator()
    {
        // Range(0, 2) yields 0 or 1, so after any retries the pair is either 0 and 1 or 1 and 0.
        RNGVal_1 = UnityEngine.Random.Range(0, 2);
        RNGVal_2 = UnityEngine.Random.Range(0, 2);

        if (RNGVal_1 == RNGVal_2)
        {
            NonRepeatingNumberGenerator();
        }
    }

    //Spawn Balls to Pool
    void RandomizerAnswerPoolSort()
    {
        int RNG;
        // Moves the pool balls under AnswerPool one at a time in random order, removing each from
        // SelectionPoolChoices. The list ends empty, so the next RepositionBallToQuestionBall
        // starts filling it from nothing.
        while (SelectionPoolChoices.Count != 0)
        {
            if (SelectionPoolChoices.Count == 0)
            {
                break;
            }
            else
            {
                RNG = UnityEngine.Random.Range(0, SelectionPoolChoices.Count);
                SelectionPoolChoices[RNG].transform.SetParent(AnswerPool.transform);
                // The ball's local position is taken from the pool's world position, offset by -1
                // on z; the grid reposition below then lays the balls out.
                SelectionPoolChoices[RNG].transform.localPosition = SelectionPoolChoices[RNG].transform.parent.transform.position + new Vector3(0, 0, -1);
                SelectionPoolChoices.RemoveAt(RNG);

            }
            //For Aesthetic purpose, Grouped balls together after random spawned individually.
            UIGrid gridChild = AnswerPool.GetComponent<UIGrid>();
            if (gridChild != null)
            {
                gridChild.Reposition();
            }

        }
    }

    //Reposition ball back to its original position , load in next question (lblQuestion, Ansbtn texts)
    void NextQuestion()
    {

        // Loads the new question's colors, values and difficulty first, because every step after
        // this reads them.
        DataAssigning();

        // DetachChildren moves the balls left in the slots to the scene root, so the board and
        // pool can be rebuilt.
        for (int i = 0; i < AnswerSlot.Length; i++)
        {
            if (AnswerSlot[i].transform.childCount != 0)
            {
                AnswerSlot[i].transform.DetachChildren();
            }
        }

        for (int i = 0; i < AnswerSlot.Length; i++)
        {
            AnswerSlot[i].GetComponent<UI2DSprite>().alpha = 1f;
        }

        // Makes the colors fully opaque again after AnimationSequence faded them.
        for (int i = 0; i < ColorList.Length; i++)
        {
            ColorList[i].a = 1f;
        }
        All_Balls_alpha = 1f;
        // Resets the god character's idle timer, so its idle and hint stages count from the new
        // question.
        GodManager.Timer = 0f;

        if (AnswerPool.transform.childCount != 0)
        {
            AnswerPool.transform.DetachChildren();
        }
        Reposition_AnswerBall();

        for (int i = 0; i < AnswerSlot.Length; i++)
        {
            if (AnswerSlot[i].transform.childCount != 0)
            {
                AnswerSlot[i].transform.DetachChildren();
            }
        }

        // Every question ball goes back under panelGame with dragging off, and only inactive balls
        // skip the color and value refresh. RepositionBallToQuestionBall then turns dragging back
        // on for the two answer balls.
        for (int i = 0; i < Question_BallObj.Length; i++)
        {
            Question_BallObj[i].transform.SetParent(panelGame.transform);
            Question_BallObj[i].GetComponent<BoxCollider2D>().enabled = false;

            if (Question_BallObj[i].activeSelf == true)
            {
                Question_BallObj[i].GetComponent<P17_IndividualBallController_MagicMix>().GetColorCode(Question_ColorCode[i]);
                Question_BallObj[i].GetComponent<P17_IndividualBallController_MagicMix>().AssignVisualValue(Q_BallValue[i]);
            }
        }

        RepositionBallToQuestionBall();
        RandomizerAnswerPoolSort();

        // Set on every later deal, but not on the first deal in ConvertedReturnGETJSON.
        ReshuffleFakeBallsColor = true;

        SubmitButton.GetComponent<BoxCollider2D>().enabled = true;
        // Starts the timeBonus countdown in Update; SubmitAnsCheck and animEnd clear it.
        isGaming = true;
    }



    /// <summary>
    /// Runs every frame from Update and starts a new 0.05-second scale tween each time. The button
    /// grows to full size while both slots report isFullyOccupied and shrinks to zero otherwise,
    /// and the pop sound object is toggled along with it.
    /// </summary>
    void showSubmitButton()
    {
        if (AnswerSlot[0].GetComponent<P17_CustomDropSurface_MagicMix>().isFullyOccupied && AnswerSlot[1].GetComponent<P17_CustomDropSurface_MagicMix>().isFullyOccupied)
        {
            SubmitBtnPopoutSFX.SetActive(true);
            TweenScale.Begin(SubmitButton, 0.05f, Vector3.one);
        }
        else
        {
            TweenScale.Begin(SubmitButton, 0.05f, Vector3.zero);
            SubmitBtnPopoutSFX.SetActive(false);
        }

    }

    // Update is called once per frame
    public bool isGaming = false;

    void Update()
    {
        // Example: after 90 seconds of play, timeBonus is 240 - 90 = 150.
        if (isGaming)
            timeBonus -= Time.deltaTime;

        showSubmitButton();

    }

    /// <summary>
    /// Copies question currentQID into the six color and value slots and refreshes
    /// Difficulty_Personal from the status block. int.Parse throws on number text that is not a
    /// whole number, and currentQID must be below the question count.
    /// </summary>
    void DataAssigning()
    {
        Difficulty_Personal = sQuestions.data.status.difficulty;

        Question_ColorCode[0] = sQuestions.data.questions[currentQID].color_1;
        Question_ColorCode[1] = sQuestions.data.questions[currentQID].color_2;
        Question_ColorCode[2] = sQuestions.data.questions[currentQID].color_3;
        Question_ColorCode[3] = sQuestions.data.questions[currentQID].color_4;
        Question_ColorCode[4] = sQuestions.data.questions[currentQID].color_5;
        Question_ColorCode[5] = sQuestions.data.questions[currentQID].color_6;

        Q_BallValue[0] = int.Parse(sQuestions.data.questions[currentQID].number_1);
        Q_BallValue[1] = int.Parse(sQuestions.data.questions[currentQID].number_2);
        Q_BallValue[2] = int.Parse(sQuestions.data.questions[currentQID].number_3);
        Q_BallValue[3] = int.Parse(sQuestions.data.questions[currentQID].number_4);
        Q_BallValue[4] = int.Parse(sQuestions.data.questions[currentQID].number_5);
        Q_BallValue[5] = int.Parse(sQuestions.data.questions[currentQID].number_6);
    }


    /// <summary>
    /// Stops the timer and captures the answer text, then disables submit while the feedback runs.
    /// The answer counts as right only when both slots report isValueMatch. In either case the
    /// feedback animation is set (3 for right, 4 for wrong), and AnimationSequence and animSubmit
    /// start together.
    /// </summary>
    public void SubmitAnsCheck()
    {
        isGaming = false;
        AnswerDisplayConverter();
        SubmitButton.GetComponent<AudioSource>().PlayOneShot(SubmitButton.GetComponent<AudioSource>().clip);
        SubmitButton.GetComponent<BoxCollider2D>().enabled = false;

        if (AnswerSlot[0].GetComponent<P17_CustomDropSurface_MagicMix>().isValueMatch && AnswerSlot[1].GetComponent<P17_CustomDropSurface_MagicMix>().isValueMatch)
        {
            Debug.Log("ANS CORRECT!");
            AnsIsCorrect = true;
            Special_Feedback.SetActive(true);
            Special_Feedback.GetComponent<Animator>().SetInteger("FeedBackAnim", 3);
            StartCoroutine(AnimationSequence());
            StartCoroutine(animSubmit());
        }
        else
        {
            Debug.Log("WRONG!");
            AnsIsCorrect = false;
            Special_Feedback.SetActive(true);
            Special_Feedback.GetComponent<Animator>().SetInteger("FeedBackAnim", 4);
            StartCoroutine(AnimationSequence());
            StartCoroutine(animSubmit());
        }
    }

    /// <summary>
    /// Resets the god character's timer and sets its animation to 3. After 0.4 s the slots are
    /// hidden and the ball colors fade by 0.1 per pass, with a 0.01 s wait each pass, which takes
    /// about ten passes from 1. The feedback object is switched off 5.5 s after the fade ends.
    /// </summary>
    IEnumerator AnimationSequence()
    {
        GodManager.Timer = 0.0f;
        GodManager.gameObject.GetComponent<Animator>().SetInteger("SwitchAnim", 3);

        yield return new WaitForSeconds(0.4f);

        for (int i = 0; i < AnswerSlot.Length; i++)
        {
            AnswerSlot[i].GetComponent<UI2DSprite>().alpha = 0f;
        }

        // The loop stops once alpha reaches 0 or drops below it, since repeated subtraction of 0.1
        // may not land exactly on 0.
        while (All_Balls_alpha != 0f)
        {
            if (All_Balls_alpha <= 0f)
                break;

            All_Balls_alpha -= 0.1f;


            for (int i = 0; i < ColorList.Length; i++)
            {
                ColorList[i].a = (All_Balls_alpha);
            }
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(5.5f);
        Special_Feedback.SetActive(false);

    }

    /// <summary>
    /// A question ball has a P17_IndividualBallController_MagicMix and gives its own color plus the
    /// number in its first child's UILabel. A slot has no controller: the dropped ball is its first
    /// child, and that ball's first child holds the number, so each slot must hold a ball when this
    /// runs. UserAnswer_String joins color then number for indices 0 to 4 with commas, so color
    /// text C with number 7 becomes C7.
    /// </summary>
    void AnswerDisplayConverter()
    {
        for (int i = 0; i < AnswerSequence.Length; i++)
        {
            if (AnswerSequence[i].GetComponent<P17_IndividualBallController_MagicMix>() == null)
            {
                Number[i] = AnswerSequence[i].transform.GetChild(0).gameObject.transform.GetChild(0).GetComponent<UILabel>().text;
                BallColor[i] = AnswerSequence[i].transform.GetChild(0).GetComponent<P17_IndividualBallController_MagicMix>().currentColor.ToString();
            }
            else
            {
                Number[i] = AnswerSequence[i].transform.GetChild(0).GetComponent<UILabel>().text;
                BallColor[i] = AnswerSequence[i].GetComponent<P17_IndividualBallController_MagicMix>().currentColor.ToString();
            }
        }
        UserAnswer_String = BallColor[0] + Number[0] + "," + BallColor[1] + Number[1] + "," + BallColor[2] + Number[2] + "," + BallColor[3] + Number[3] + "," + BallColor[4] + Number[4];
    }

    /// <summary>
    /// Waits 5.5 s for the feedback, then moves the tutorial or the progress bar on, records the
    /// answer and either deals the next question or ends the round. Outside the tutorial, a right
    /// answer raises userCorrectCount and marks correct as 1; a wrong answer marks it 0.
    /// </summary>
    IEnumerator animSubmit()
    {
        AnswerP110 userAnswerP110 = new AnswerP110();

        // Tutorial steps stay hidden while the feedback plays.
        foreach (GameObject tut in list_TutorialStepsP17)
        {
            tut.SetActive(false);
        }

        if (AnsIsCorrect)
        {
            print("Correct !");
            if (!bool_TutorialBool)
            {
                userCorrectCount++;
                userAnswerP110.correct = "1";
            }
            yield return new WaitForSeconds(5.5f);

            //Tutorial Progress
            if (bool_TutorialBool)
            {
                int_TutorialInt += 1;
                Tutorial_NextStep();
            }
            if (!bool_TutorialBool)
            {
                // UpdateProgressBar receives the current question index together with the outcome.
                panelProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, true);
            }

        }
        else
        {
            print("Wrong!");
            userAnswerP110.correct = "0";
            yield return new WaitForSeconds(5.5f);
            if (bool_TutorialBool)
            {
                Tutorial_NextStep();
                int_TutorialInt -= 1;
            }
            if (!bool_TutorialBool)
            {
                panelProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, false);
            }
        }

        if (!bool_TutorialBool)
        {
            //do not record tutorial as result
            userAnswerP110.question_id = (sQuestions.data.questions[currentQID].id);
            userAnswerP110.answer = UserAnswer_String;
            userAnswerArr.Add(userAnswerP110);
        }

        // Question 4 (the fifth, index 4) ends the round. In accuracy mode a wrong answer
        // ends it at once and sets the correct count to zero.
        if (currentQID != 4)
        {
            // In tutorial mode currentQID stays where it is, so NextQuestion deals the same
            // question again.
            if (!bool_TutorialBool)
            {
                if (AnsIsCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
                {
                    userCorrectCount = 0;
                    StartCoroutine(animEnd());
                }
                else
                {
                    currentQID++;
                }
            }
            NextQuestion();
        }
        else if (currentQID == 4)
        {
            StartCoroutine(animEnd());
        }
    }

    #region get API related

    /// <summary>
    /// ConvertedReturnGETJSON is registered as the callback before the request starts. The
    /// difficulty comes from the PlayerPrefs key playerSelectedDiff, and the text NULL is sent when
    /// no value is stored.
    /// </summary>
    public void GETQuestion()
    {
        ServerRequest sr = new ServerRequest();
        sr.Callback_GET += new ServerRequest.CallbackEventHandler(ConvertedReturnGETJSON);
        StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    //use this method to get the json string in readable format.... 
    void ConvertedReturnGETJSON(string jsonStr)
    {
        // Parses the reply into sQuestions, saves the returned difficulty for this planet and
        // fills the high score label. It then deals the first question the same way NextQuestion
        // does, and also fills FakeBalls and the random pair, which happens only here.
        print("jsonStr : " + jsonStr);
        sQuestions = JsonConvert.DeserializeObject<JsonResponseP110>(jsonStr);

        currentDifficulty = sQuestions.data.status.difficulty.ToString();

        GameSetting.SetPlanetDiff(planetID, currentDifficulty);

        if (GameSetting.isOnline())
        {
            // The world top score is shown only when online and only when the list has an entry.
            // Offline, the label reads Offline, and animEnd later passes that label text to the
            // result page.
            if (sQuestions.data.planet_top_score.Count != 0)
            {
                lblHighScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score;
                panelResultPage.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score);
            }
        }
        else
        {
            lblHighScore.GetComponent<UILabel>().text = "Offline";
        }

        panelLoading.SetActive(false);

        ////////////////////////////////////////////////////////////////
        ///////////////// Nothing after this

        // Confirmation Panel to push buttons
        panel_TutorialConfirm.SetActive(true);

        DataAssigning();

        NonRepeatingNumberGenerator();

        // Looks up five names, Fake_Ball1 to Fake_Ball5.
        for (int i = 1; i < 6; i++)
        {
            FakeBalls.Add(GameObject.Find("Fake_Ball" + i.ToString()));
        }

        Special_Feedback.SetActive(false);

        Reposition_AnswerBall();

        for (int i = 0; i < Question_BallObj.Length; i++)
        {
            Question_BallObj[i].transform.SetParent(panelGame.transform);
            Question_BallObj[i].GetComponent<BoxCollider2D>().enabled = false;

            if (Question_BallObj[i].activeSelf == true)
            {
                Question_BallObj[i].GetComponent<P17_IndividualBallController_MagicMix>().GetColorCode(Question_ColorCode[i]);
                Question_BallObj[i].GetComponent<P17_IndividualBallController_MagicMix>().AssignVisualValue(Q_BallValue[i]);
            }
        }
        RepositionBallToQuestionBall();
        RandomizerAnswerPoolSort();

        SubmitButton.GetComponent<BoxCollider2D>().enabled = true;
    }

    /// <summary>
    /// Stops play and music and hides the game. After 0.3 s it scores the round from the planet id,
    /// difficulty, correct count, numOfQuestions and remaining timeBonus. The result, with badge
    /// flags and recorded answers, is serialized and posted. The result page is shown at once
    /// without waiting for the POST reply, and the bool values go out as True or False through
    /// ToString.
    /// </summary>
    IEnumerator animEnd()
    {
        isGaming = false;
        BGM.GetComponent<AudioSource>().Stop();
        panelGame.SetActive(false);
        panelGUI.SetActive(false);

        currentDifficulty = sQuestions.data.status.difficulty.ToString();

        yield return new WaitForSeconds(0.3f);
        //game end and calculating score
        Debug.Log("game end and calculating score");

        GameResult gr = new GameResult();

        gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), currentDifficulty, userCorrectCount, numOfQuestions, timeBonus, 60);
        print("gr.userScore : " + gr.userScore);

        JsonResultP110 jr = new JsonResultP110();
        JSONP110Badges badges = new JSONP110Badges();

        badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
        badges.speed = gr.isAcquiredSpeedBadge.ToString();

        jr.score = gr.userScore.ToString();
        jr.status = gr.isPassed.ToString();
        jr.difficulty = sQuestions.data.status.difficulty.ToString();
        jr.badges = badges;
        jr.answers = userAnswerArr;

        string serializedResult = JsonConvert.SerializeObject(jr);

        ServerRequest sr = new ServerRequest();

        sr.Callback_POST += new ServerRequest.CallbackEventHandler(sr_PostCallBack);
        StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), serializedResult));

        panelResultPage.SetActive(true);
        panelResultPage.GetComponent<ResultPageScript>().setScore( sQuestions.data.planet.id.ToString(),
            gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, currentDifficulty, gameTitle, rankNameArr,  lblHighScore.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
    }

    /// <summary>
    /// Only logs the server's reply to the result POST.
    /// </summary>
    private void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }

    #endregion get API related

}


/// <summary>
/// Newtonsoft.Json maps the keys of the GET reply onto these property names.
/// </summary>
public class JsonResponseP110
{
    public string status { get; set; }
    public ResponseDataP110 data { get; set; }
}

public class ResponseDataP110
{
    public ResponsePlanetP110 planet { get; set; }
    public ResponseStatusP110 status { get; set; }
    public ResponseCoinReward coin_rewards { get; set; }
    /// <summary>
    /// Only the score of element 0 is read, and only when the list is not empty.
    /// </summary>
    public List<ResponsePlanetTopScoreP110> planet_top_score { get; set; }
    public List<ResponseQuestionsP110> questions { get; set; }

}

public class ResponsePlanetP110
{
    public string id { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public string question_count { get; set; }
    public ResponseBadgesP110 badges { get; set; }
}

public class ResponseBadgesP110
{
    public string speed { get; set; }
    public string accuracy { get; set; }
    public string score_mul_base { get; set; }
    public string score_mul_accuracy { get; set; }
    public string score_mul_speed { get; set; }
}

public class ResponseStatusP110
{
    public string star { get; set; }
    /// <summary>
    /// Read as an int: it picks the dealing rules and the hint card, and it is sent back as text in
    /// the result.
    /// </summary>
    public int difficulty { get; set; }
    public string top_score { get; set; }
}

public class ResponsePlanetTopScoreP110
{
    public string nickname1 { get; set; }
    public string nickname2 { get; set; }
    public string avatar { get; set; }
    public string score { get; set; }
}

/// <summary>
/// DataAssigning reads color_1 to color_6 and number_1 to number_6, parsing the numbers from
/// strings with int.Parse; id becomes the recorded question_id.
/// </summary>
public class ResponseQuestionsP110
{
    public string id { get; set; }
    public string color_1 { get; set; }
    public string number_1 { get; set; }
    public string color_2 { get; set; }
    public string number_2 { get; set; }
    public string color_3 { get; set; }
    public string number_3 { get; set; }
    public string color_4 { get; set; }
    public string number_4 { get; set; }
    public string color_5 { get; set; }
    public string number_5 { get; set; }
    public string color_6 { get; set; }
    public string number_6 { get; set; }
    public string fake_color_1 { get; set; }
    public string fake_number_1 { get; set; }
    public string fake_color_2 { get; set; }
    public string fake_number_2 { get; set; }
    public string difficulty { get; set; }
}

public class QuestionSubjectP110
{
    public string subject_code { get; set; }
    public string name { get; set; }
    public string description { get; set; }
}

/// <summary>
/// Body of the result POST, built in animEnd with every field as text.
/// </summary>
public class JsonResultP110
{
    public string score { get; set; }
    public string status { get; set; }
    public string difficulty { get; set; }
    public JSONP110Badges badges { get; set; }
    public List<AnswerP110> answers { get; set; }
}

public class JSONP110Badges
{
    public string speed { get; set; }
    public string accuracy { get; set; }
}

/// <summary>
/// One recorded answer: correct is 1 or 0 as text, and answer holds UserAnswer_String.
/// </summary>
public class AnswerP110
{
    public string question_id { get; set; }
    public string answer { get; set; }
    public string correct { get; set; }
}
