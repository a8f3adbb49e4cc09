/*
 * Runs a long-multiplication puzzle. InitializeQuestion lays out a question's two factors, its two
 * partial products and the full product digit by digit in label rows and stores the expected
 * partials. It then shuffles the digits of the partial and product rows among those same labels,
 * and the player moves them back with exchange, a two-tap swap. RunAnimationOfSubmittingAnswer
 * parses the rows back into numbers and checks them against the stored partials and a product
 * recomputed from the untouched factor rows. It then plays the win or loss sequence, records the
 * answer and moves on; GetCurrentQuestion supplies questions from JSON, a dummy list or a fixed
 * tutorial question.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine.Purchasing;
using System.Linq;
using System;



public class GameManager_P321 : GameManager_ZapZapMath
{
    /// <summary>
    /// Reused by InitializeQuestion for three parses in turn: the question's two factors, the
    /// answer's two partials, then the product's digits.
    /// </summary>
    private string[] split;
    /// <summary>
    /// labelwithnum and numbersneeded are filled in step, so index i holds a label in one and the
    /// digit that label started with in the other.
    /// </summary>
    private List<UILabel> labelwithnum = new List<UILabel>();
    private List<string> numbersneeded = new List<string>();
    /// <summary>
    /// Digit indices into numbersneeded that the shuffle has already placed; it must start empty
    /// for each question.
    /// </summary>
    private List<int> chosennumber = new List<int>();
    /// <summary>
    /// Set by DeserializeObjectFromJson; GetQuestions and GetCurrentQuestion read question lists
    /// from it outside the tutorial and dummy paths.
    /// </summary>
    private JsonResponse_P307 questionData;
    private List<ResponseQuestion_P307> dummyQuestionList;
    /// <summary>
    /// Index of the step object the next GoToNextTutorialStep call shows.
    /// </summary>
    private int tutorialIndex;

    /// <summary>
    /// Columns count from the right, so suffix _1 is the units digit. Rows 1 and 2 hold the
    /// factors, rows 3 and 4 the partial products and row 5 the full product; rowxtra is cleared
    /// each question and only checked on difficulties 4 and 5.
    /// </summary>
    public UILabel row1_1, row1_2, row1_3, row1_4;
    public UILabel row2_1, row2_2, row2_3;
    public UILabel row3_1, row3_2, row3_3, row3_4, row3_5;
    public UILabel row4_1, row4_2, row4_3, row4_4, row4_5;
    public UILabel row5_1, row5_2, row5_3, row5_4, row5_5, row5_6;
    public UILabel rowxtra_1, rowxtra_2, rowxtra_3, rowxtra_4;

    public GameObject row1, row2, row3, row4, rowxtra, multiplysym, firstdivline;

    public Animator mainsceneanim;
    public Animator chestanim;
    public Animator gateanim;
    public Animator trapflooranim;
    public Animator mathlinganim;
    public UI2DSprite floor2;
    public TweenPosition mathlingtweenpos;
    /// <summary>
    /// select1 is true between the first and second tap of exchange, and the selected fields hold
    /// the first tap's label and button until the second tap.
    /// </summary>
    private bool select1 = false;
    private UILabel selectedlabel;
    private UI2DSprite selectedbutton;
    private UI2DSprite selectedbuttonshadow;
    /// <summary>
    /// Expected partials stored by InitializeQuestion for the submit check. rowxtraanswer is
    /// private and not assigned in this class, so it stays 0.
    /// </summary>
    private int row3answer, row4answer, rowxtraanswer;

    public BoxCollider2D submitcollider, resetcollider;
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public GameObject transition, tutorialsuccess;


    public bool submit, input, playedtutorial;

    public CorrectAnswerDisplay correctAnsDisplay;
    /// <summary>
    /// Mirror labels for correctAnsDisplay, one for each board label in rows 1 to 5.
    /// </summary>
    public UILabel crow1_1, crow1_2, crow1_3, crow1_4;
    public UILabel crow2_1, crow2_2, crow2_3;
    public UILabel crow3_1, crow3_2, crow3_3, crow3_4, crow3_5;
    public UILabel crow4_1, crow4_2, crow4_3, crow4_4, crow4_5;
    public UILabel crow5_1, crow5_2, crow5_3, crow5_4, crow5_5, crow5_6;
    private Vector3 submittextup, resettextup;
    public float timer, timelimit;
    /// <summary>
    /// Lists of each row's labels, units column first. They stay empty until OnStart fills them,
    /// and InitializeQuestion clears and collects labels through them.
    /// </summary>
    private List<UILabel> row3list = new List<UILabel>();
    private List<UILabel> row4list = new List<UILabel>();
    private List<UILabel> row5list = new List<UILabel>();
    private List<UILabel> rowxtralist = new List<UILabel>();
    private List<UILabel> crow3list = new List<UILabel>();
    private List<UILabel> crow4list = new List<UILabel>();
    private List<UILabel> crow5list = new List<UILabel>();
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        this.questionData = JsonConvert.DeserializeObject<JsonResponse_P307>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, this.questionData.data, this.totalGameTime);
            }

            // Maps each difficulty bucket to its question count; buckets "1" with 5 questions and
            // "2" with 3 give {1: 5, 2: 3}. Dictionary.Add throws if two buckets share a
            // difficulty, and int.Parse throws on a non-numeric one.
            Dictionary<int, int> totalQuestionForDiffculties = new Dictionary<int, int>();
            int allQuestionCount = this.questionData.data.all_questions.Count;
            for (int i = 0; i < allQuestionCount; i++)
            {
                totalQuestionForDiffculties.Add(int.Parse(this.questionData.data.all_questions[i].difficulty), this.questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionForDiffculties);
        }
    }
    /// <summary>
    /// Linear search by exact string match on difficulty; returns null when no bucket matches, and
    /// the caller then indexes into that result.
    /// </summary>
    private List<ResponseQuestion_P307> GetQuestions(string difficulty)
    {
        int listSize = this.questionData.data.all_questions.Count;
        for (int i = 0; i < listSize; i++)
        {
            if (this.questionData.data.all_questions[i].difficulty == difficulty)
            {
                return this.questionData.data.all_questions[i].questions;
            }
        }
        return null;
    }
    protected override ResponseData GetQuestionResponseData()
    {
        return this.questionData.data;
    }
    /// <summary>
    /// In normal mode it indexes the flat list, in adaptive mode the bucket for the manager's
    /// current difficulty, and with dummy data the dummy list. In tutorial status, or when neither
    /// mode applies, it falls through and builds the fixed tutorial question as a new object on
    /// each call.
    /// </summary>
    protected ResponseQuestion_P307 GetCurrentQuestion()
    {
        GameStatus currentGameStatus = this.GetCurrentGameStatus();

        if (currentGameStatus != GameStatus.TUTORIAL)
        {
            if (this.useDummyData == false)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return this.questionData.data.questions[this.GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    // The int difficulty is turned back into a string, so a bucket is found only
                    // if its key is written as plain digits, such as "3".
                    List<ResponseQuestion_P307> questionsInDifficulty = GetQuestions(difficulty.ToString());
                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questionsInDifficulty[questionIndex];
                }
            }
            else
            {
                // GenerateDummyQuestions must have filled dummyQuestionList before this runs.
                return this.dummyQuestionList[this.GetCurrentQuestionIndex()];
            }
        }

        // The answer pairs the first factor times the second factor's units digit with the first
        // factor times its tens digit, written without the tens zero: 20 × 2 = 40 and 20 × 9 =
        // 180, and 40 + 1800 = 1840 = 20 × 92.
        ResponseQuestion_P307 questionObj = new ResponseQuestion_P307()
        {
            question = "20 x 92",
            answer = "40/180",
            difficulty = "1",
            question_option_2 = "3"
        };


        return questionObj;
    }
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(this.backgroundMusicClip);

        // Each list is cleared before it is rebuilt, so running OnStart again adds no duplicate
        // labels.
        row3list.Clear();
        row3list.Add(row3_1);
        row3list.Add(row3_2);
        row3list.Add(row3_3);
        row3list.Add(row3_4);
        row3list.Add(row3_5);

        crow3list.Clear();
        crow3list.Add(crow3_1);
        crow3list.Add(crow3_2);
        crow3list.Add(crow3_3);
        crow3list.Add(crow3_4);
        crow3list.Add(crow3_5);

        row4list.Clear();
        row4list.Add(row4_1);
        row4list.Add(row4_2);
        row4list.Add(row4_3);
        row4list.Add(row4_4);
        row4list.Add(row4_5);

        row5list.Clear();
        row5list.Add(row5_1);
        row5list.Add(row5_2);
        row5list.Add(row5_3);
        row5list.Add(row5_4);
        row5list.Add(row5_5);
        row5list.Add(row5_6);

        crow4list.Clear();
        crow4list.Add(row4_1);
        crow4list.Add(row4_2);
        crow4list.Add(row4_3);
        crow4list.Add(row4_4);
        crow4list.Add(row4_5);

        crow5list.Clear();
        crow5list.Add(row5_1);
        crow5list.Add(row5_2);
        crow5list.Add(row5_3);
        crow5list.Add(row5_4);
        crow5list.Add(row5_5);
        crow5list.Add(row5_6);


        rowxtralist.Clear();
        rowxtralist.Add(rowxtra_1);
        rowxtralist.Add(rowxtra_2);
        rowxtralist.Add(rowxtra_3);
        rowxtralist.Add(rowxtra_4);

        // Drops any half-done exchange selection.
        select1 = false;
    }
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // The adaptive manager rebuilds the board both for a new question and for a replay of
            // the current one.
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }
    protected override void OnJsonDataDeserialized()
    {

    }
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }
    protected override void OnGameEnded()
    {

    }
    /// <summary>
    /// Builds and scrambles the board for the current question and resets the scene. It runs at
    /// game start, for the tutorial, for each next question and from the adaptive callbacks. The
    /// parsing expects "A x B" with A of 2 to 4 digits and B of 2 or 3 digits; other lengths leave
    /// the previous question's digits in those factor labels.
    /// </summary>
    protected override void InitializeQuestion()
    {
        ResponseQuestion_P307 _currentQuestion = GetCurrentQuestion();

        // Re-enables submitting, which the submit coroutines turn off.
        submitcollider.enabled = true;
        // Without these clears, labels and digits from the last question would mix into this
        // shuffle.
        labelwithnum.Clear();
        numbersneeded.Clear();
        chosennumber.Clear();
        // Each length case below writes only the columns it needs, so a shorter answer would
        // otherwise keep the previous question's high digits.
        foreach (UILabel row3 in row3list)
        {
            row3.text = string.Empty;
        }
        foreach (UILabel row4 in row4list)
        {
            row4.text = string.Empty;
        }
        foreach (UILabel row5 in row5list)
        {
            row5.text = string.Empty;
        }
        foreach (UILabel rowxtra in rowxtralist)
        {
            rowxtra.text = string.Empty;
        }




        // Splitting "20 x 92" on 'x' and ' ', dropping the empty parts between them, gives "20" and
        // "92".
        split = _currentQuestion.question.Split(new[] { 'x', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // The first factor is 2 to 4 digits, written right-to-left. Unused high columns are
        // cleared and hidden.
        if (split[0].Length == 2)
        {
            // The leftmost character goes to the highest column: "20" gives row1_2 = "2" and
            // row1_1 = "0".
            row1_2.text = split[0][0].ToString();
            row1_1.text = split[0][1].ToString();
            row1_3.text = string.Empty;
            row1_4.text = string.Empty;
            // The matching crow labels are shown or hidden with the board, so the correct-answer
            // display has the same columns.
            row1_3.gameObject.SetActive(false);
            row1_4.gameObject.SetActive(false);
            crow1_3.gameObject.SetActive(false);
            crow1_4.gameObject.SetActive(false);
        }
        if (split[0].Length == 3)
        {
            row1_3.text = split[0][0].ToString();
            row1_2.text = split[0][1].ToString();
            row1_1.text = split[0][2].ToString();
            row1_4.text = string.Empty;
            row1_3.gameObject.SetActive(true);
            row1_4.gameObject.SetActive(false);
            crow1_3.gameObject.SetActive(true);
            crow1_4.gameObject.SetActive(false);
        }
        if (split[0].Length == 4)
        {
            row1_4.text = split[0][0].ToString();
            row1_3.text = split[0][1].ToString();
            row1_2.text = split[0][2].ToString();
            row1_1.text = split[0][3].ToString();
            row1_3.gameObject.SetActive(true);
            row1_4.gameObject.SetActive(true);
            crow1_3.gameObject.SetActive(true);
            crow1_4.gameObject.SetActive(true);
        }
        if (split[1].Length == 2)
        {
            row2_2.text = split[1][0].ToString();
            row2_1.text = split[1][1].ToString();
            row2_3.text = string.Empty;
            row2_3.gameObject.SetActive(false);
            crow2_3.gameObject.SetActive(false);
        }
        if (split[1].Length == 3)
        {
            row2_3.text = split[1][0].ToString();
            row2_2.text = split[1][1].ToString();
            row2_1.text = split[1][2].ToString();
            row2_3.gameObject.SetActive(true);
            crow2_3.gameObject.SetActive(true);
        }
        // Each factor is rebuilt by concatenating its labels from the high column down, and
        // cleared columns add nothing: "" + "" + "2" + "0" gives 20, and 20 × 92 = 1840. This
        // computed product, not anything in the answer string, fills row 5.
        int multipliedanswer = int.Parse(row1_4.text + row1_3.text + row1_2.text + row1_1.text);
        multipliedanswer = multipliedanswer * int.Parse(row2_3.text + row2_2.text + row2_1.text);

        // The answer has the form "first partial/second partial". For "12 x 34" it is "48/36": 12
        // × 4 = 48 and 12 × 3 = 36, and 48 + 360 = 408.
        split = _currentQuestion.answer.Split('/');
        // A one-digit first partial shows as "0", and row3answer is 0.
        if (split[0].Length == 1)
        {
            row3answer = 0;
            row3_1.text = "0";
        }
        if (split[0].Length == 2)
        {
            // The partial is kept as a number for the submit check: "48" gives row3answer = 48,
            // row3_1 = "8" and row3_2 = "4".
            row3answer = int.Parse(split[0][0].ToString() + split[0][1].ToString());
            row3_1.text = split[0][1].ToString();
            row3_2.text = split[0][0].ToString();
        }
        if (split[0].Length == 3)
        {
            row3answer = int.Parse(split[0][0].ToString() + split[0][1].ToString() + split[0][2].ToString());
            row3_1.text = split[0][2].ToString();
            row3_2.text = split[0][1].ToString();
            row3_3.text = split[0][0].ToString();
        }
        if (split[0].Length == 4)
        {
            row3answer = int.Parse(split[0][0].ToString() + split[0][1].ToString() + split[0][2].ToString() + split[0][3].ToString());
            row3_1.text = split[0][3].ToString();
            row3_2.text = split[0][2].ToString();
            row3_3.text = split[0][1].ToString();
            row3_4.text = split[0][0].ToString();
        }
        if (split[0].Length == 5)
        {
            row3answer = int.Parse(split[0][0].ToString() + split[0][1].ToString() + split[0][2].ToString() + split[0][3].ToString() + split[0][4].ToString());
            row3_1.text = split[0][4].ToString();
            row3_2.text = split[0][3].ToString();
            row3_3.text = split[0][2].ToString();
            row3_4.text = split[0][1].ToString();
            row3_5.text = split[0][0].ToString();
        }
        // The second partial follows the same layout in row 4 for lengths 2 to 5: "36" gives
        // row4answer = 36, row4_1 = "6" and row4_2 = "3".
        if (split[1].Length == 2)
        {
            row4answer = int.Parse(split[1][0].ToString() + split[1][1].ToString());
            row4_1.text = split[1][1].ToString();
            row4_2.text = split[1][0].ToString();
        }
        if (split[1].Length == 3)
        {
            row4answer = int.Parse(split[1][0].ToString() + split[1][1].ToString() + split[1][2].ToString());
            row4_1.text = split[1][2].ToString();
            row4_2.text = split[1][1].ToString();
            row4_3.text = split[1][0].ToString();
        }
        if (split[1].Length == 4)
        {
            row4answer = int.Parse(split[1][0].ToString() + split[1][1].ToString() + split[1][2].ToString() + split[1][3].ToString());
            row4_1.text = split[1][3].ToString();
            row4_2.text = split[1][2].ToString();
            row4_3.text = split[1][1].ToString();
            row4_4.text = split[1][0].ToString();
        }
        if (split[1].Length == 5)
        {
            row4answer = int.Parse(split[1][0].ToString() + split[1][1].ToString() + split[1][2].ToString() + split[1][3].ToString() + split[1][4].ToString());
            row4_1.text = split[1][4].ToString();
            row4_2.text = split[1][3].ToString();
            row4_3.text = split[1][2].ToString();
            row4_4.text = split[1][1].ToString();
            row4_5.text = split[1][0].ToString();
        }
        // A product string has no '/', so split[0] is the whole product. 1840 gives row5_1 = "0",
        // row5_2 = "4", row5_3 = "8" and row5_4 = "1".
        split = multipliedanswer.ToString().Split('/');
        if (split[0].Length == 2)
        {
            row5_1.text = split[0][1].ToString();
            row5_2.text = split[0][0].ToString();
        }
        if (split[0].Length == 3)
        {
            row5_1.text = split[0][2].ToString();
            row5_2.text = split[0][1].ToString();
            row5_3.text = split[0][0].ToString();
        }
        if (split[0].Length == 4)
        {
            row5_1.text = split[0][3].ToString();
            row5_2.text = split[0][2].ToString();
            row5_3.text = split[0][1].ToString();
            row5_4.text = split[0][0].ToString();
        }
        if (split[0].Length == 5)
        {
            row5_1.text = split[0][4].ToString();
            row5_2.text = split[0][3].ToString();
            row5_3.text = split[0][2].ToString();
            row5_4.text = split[0][1].ToString();
            row5_5.text = split[0][0].ToString();
        }
        if (split[0].Length == 6)
        {
            row5_1.text = split[0][5].ToString();
            row5_2.text = split[0][4].ToString();
            row5_3.text = split[0][3].ToString();
            row5_4.text = split[0][2].ToString();
            row5_5.text = split[0][1].ToString();
            row5_6.text = split[0][0].ToString();
        }

        // These copies are made before the shuffle below, so the crow labels keep the digits in
        // their right places.
        crow1_1.text = row1_1.text;
        crow1_2.text = row1_2.text;
        crow1_3.text = row1_3.text;
        crow1_4.text = row1_4.text;
        crow2_1.text = row2_1.text;
        crow2_2.text = row2_2.text;
        crow2_3.text = row2_3.text;
        crow3_1.text = row3_1.text;
        crow3_2.text = row3_2.text;
        crow3_3.text = row3_3.text;
        crow3_4.text = row3_4.text;
        crow3_5.text = row3_5.text;
        crow4_1.text = row4_1.text;
        crow4_2.text = row4_2.text;
        crow4_3.text = row4_3.text;
        crow4_4.text = row4_4.text;
        crow4_5.text = row4_5.text;
        crow5_1.text = row5_1.text;
        crow5_2.text = row5_2.text;
        crow5_3.text = row5_3.text;
        crow5_4.text = row5_4.text;
        crow5_5.text = row5_5.text;
        crow5_6.text = row5_6.text;

        Debug.Log(row3answer + "+" + row4answer + "+" + rowxtraanswer + "=" + multipliedanswer);
        // Collects every answer label that has a digit, in row order. Factor rows 1 and 2 are left
        // out, so only partial and product digits are scrambled, and the rowxtra labels were just
        // cleared, so they add nothing.
        foreach (UILabel label in row3list)
            {
                if (label.text != string.Empty)
                {
                    labelwithnum.Add(label);
                    numbersneeded.Add(label.text);
                }
            }
        foreach (UILabel label2 in row4list)
            {
                if (label2.text != string.Empty)
                {
                    labelwithnum.Add(label2);
                    numbersneeded.Add(label2.text);
                }
            }
        foreach (UILabel label3 in row5list)
            {
                if (label3.text != string.Empty)
                {
                    labelwithnum.Add(label3);
                    numbersneeded.Add(label3.text);
                }
            }
        foreach (UILabel label4 in rowxtralist)
            {
                if (label4.text != string.Empty)
                {
                    labelwithnum.Add(label4);
                    numbersneeded.Add(label4.text);
                }
            }
            // Gives each collected label a distinct random index into numbersneeded, drawing again
            // until an unused index comes up. After Count passes every index has been used once,
            // so the digits are permuted across all answer rows, not just within each row. The
            // labels that hold text stay the same, so every row keeps its digit count.
            for (int i = 0; i < labelwithnum.Count; i++)
            {
                int randomnumberchosen;
                do
                {
                    randomnumberchosen = UnityEngine.Random.Range(0, numbersneeded.Count);
                }while (chosennumber.Contains(randomnumberchosen));
                    labelwithnum[i].text = numbersneeded[randomnumberchosen];
                    chosennumber.Add(randomnumberchosen);
            }
            
        // Puts floor2 back behind; the wrong-answer sequence raises it to depth 40.
        floor2.depth = -1;
        this.mainsceneanim.Play("MainSceneAppear", 0, 0);
        this.gateanim.Play("New State");
        this.chestanim.Play("New State");
        this.trapflooranim.Play("New State");
        this.mathlinganim.Play("ExplorerJ_Idle");
        // Returns the character to its start; the wrong-answer tween moves it away.
        this.mathlinganim.transform.localPosition = new Vector3(0, -605);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Sent only after the board is fully built and scrambled.
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        StartCoroutine(this.RunAnimationOfInitializingQuestion());
    }

    protected override void ProceedToGameTutorial()
    {
        InitializeQuestion();
        // The next GoToNextTutorialStep call shows step 0.
        this.tutorialIndex = 0;
    }
    protected override void ProceedToPlayingGame()
    {
        InitializeQuestion();
        StartGame();
    }
    protected override void OnAnswerSubmitted()
    {

    }
    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }
    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }
    protected override void RunNextQuestionAnimation()
    {
        // Building a fresh board is the whole next-question transition.
        InitializeQuestion();
    }
    /// <summary>
    /// Five questions, one for each difficulty 1 to 5, in the same "A x B" and partial-pair form;
    /// 105 x 32 gives 105 × 2 = 210 and 105 × 3 = 315.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        this.dummyQuestionList = new List<ResponseQuestion_P307>();
        ResponseQuestion_P307 question1 = new ResponseQuestion_P307();
        question1.id = "1";
        question1.question = "305 x 11";
        question1.answer = "305/305";
        question1.difficulty = "1";
        question1.question_option_2 = "3";
        dummyQuestionList.Add(question1);

        ResponseQuestion_P307 question2 = new ResponseQuestion_P307();
        question2.id = "2";
        question2.question = "12 x 34";
        question2.answer = "48/36";
        question2.difficulty = "2";
        question2.question_option_2 = "1";
        question2.question_option_3 = "7";
        dummyQuestionList.Add(question2);

        ResponseQuestion_P307 question3 = new ResponseQuestion_P307();
        question3.id = "3";
        question3.question = "23 x 41";
        question3.answer = "23/92";
        question3.difficulty = "3";
        question3.question_option_2 = "6";
        question3.question_option_3 = "8";
        dummyQuestionList.Add(question3);

        ResponseQuestion_P307 question4 = new ResponseQuestion_P307();
        question4.id = "4";
        question4.question = "105 x 32";
        question4.answer = "210/315";
        question4.difficulty = "4";
        question4.question_option_2 = "1";
        question4.question_option_3 = "5";
        question4.question_option_4 = "2";
        dummyQuestionList.Add(question4);

        ResponseQuestion_P307 question5 = new ResponseQuestion_P307();
        question5.id = "5";
        question5.question = "1108 x 21";
        question5.answer = "1108/2216";
        question5.difficulty = "5";
        question5.question_option_2 = "3";
        question5.question_option_3 = "4";
        question5.question_option_4 = "2";
        dummyQuestionList.Add(question5);
    }

    // Update is called once per frame
    void Update()
    {
    }
       
    /// <summary>
    /// Steps a digit label by one and wraps 9 to 0: "9" becomes "10", which is reset to "0". An
    /// empty or non-numeric label makes int.Parse throw.
    /// </summary>
    public void increase(UILabel Label)
    {
        Label.text = ((int.Parse(Label.text) + 1).ToString());
        if(Label.text == "10")
        {
            Label.text = "0";
        }
    }

    /// <summary>
    /// The first call stores the label and button and tints them a darker orange. The second call
    /// swaps its label's text with the stored one and restores the stored button's colours. Only
    /// the first button is ever tinted, so only that one is restored, and tapping the same label
    /// twice swaps it with itself and just clears the selection.
    /// </summary>
    public void exchange(UILabel label,UI2DSprite button, UI2DSprite buttonshadow)
    {
        if (select1 == false)
        {
            selectedlabel = label;
            select1 = true;
            selectedbutton = button;
            selectedbuttonshadow = buttonshadow;
            button.color = new Vector4(0.85f, 0.46f, 0.13f, 1f);
            buttonshadow.color = new Vector4(0.86f, 0.65f, 0.47f, 1f);
        }
        else
        {
            string temp = label.text;
            label.text = selectedlabel.text;
            selectedlabel.text = temp;
            selectedbutton.color = new Vector4(1f, 0.54f, 0.14f, 1f);
            selectedbuttonshadow.color = new Vector4(1f, 0.77f, 0.58f, 1f);
            select1 = false;
        }
    }

    private IEnumerator RunAnimationOfInitializingQuestion()
    {
       
        yield return null;
    }
    
    /// <summary>
    /// Grades after the scene-hide animation. Each row's labels are concatenated from the high
    /// column down and then parsed, and the product is recomputed from rows 1 and 2, which the
    /// shuffle never changes.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();

        this.mainsceneanim.Play("MainSceneDisappear",0,0);
        yield return new WaitForSeconds(0.666f);

        ResponseQuestion_P307 _currentQuestion = GetCurrentQuestion();

        // Turning off the submit collider blocks a second submission while this runs;
        // InitializeQuestion turns it back on.
        submit = true;
        submitcollider.enabled = false;
        // On difficulty 4 and 5, the extra row must also match rowxtraanswer. InitializeQuestion
        // only clears that row, so it is read with a leading "0": left empty, it reads 0.
        if (GetPlayerCurrentDifficulty() == "4" || GetPlayerCurrentDifficulty() == "5")
        {
            int multipliedanswer = int.Parse(row1_4.text + row1_3.text + row1_2.text + row1_1.text);
            multipliedanswer = multipliedanswer * int.Parse(row2_3.text + row2_2.text + row2_1.text);
            if (int.Parse(row3_5.text+row3_4.text + row3_3.text + row3_2.text + row3_1.text) == row3answer && int.Parse(row4_5.text + row4_4.text + row4_3.text + row4_2.text + row4_1.text) == row4answer && int.Parse(row5_6.text + row5_5.text + row5_4.text + row5_3.text + row5_2.text + row5_1.text) == multipliedanswer && int.Parse("0" + rowxtra_4.text + rowxtra_3.text + rowxtra_2.text + rowxtra_1.text) == rowxtraanswer)
            {

                isAnswerCorrect = true;
                
            }
        }
        else
        {
            int multipliedanswer = int.Parse(row1_4.text + row1_3.text + row1_2.text + row1_1.text);
            multipliedanswer = multipliedanswer * int.Parse(row2_3.text + row2_2.text + row2_1.text);
            // For 12 x 34 put back in order, row 3 reads "48", row 4 reads "36" and row 5 reads
            // "408". These match row3answer 48, row4answer 36 and 12 × 34 = 408.
            if (int.Parse(row3_5.text + row3_4.text + row3_3.text + row3_2.text + row3_1.text) == row3answer && int.Parse(row4_5.text + row4_4.text + row4_3.text + row4_2.text + row4_1.text) == row4answer && int.Parse(row5_6.text + row5_5.text + row5_4.text + row5_3.text + row5_2.text + row5_1.text) == multipliedanswer)
            {
                isAnswerCorrect = true;
            }
        }
        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(this.winningSoundClip, 1f);
            IncreaseUserCorrectCount();
            // The score is the correct count times 1000, so the third correct answer sets "3000".
            SetUserScore((GetUserCorrectCount() * 1000).ToString());
            this.gateanim.Play("gateopen");
            yield return new WaitForSeconds(1f);
            this.chestanim.Play("chestopen");
            yield return new WaitForSeconds(0.5f);
            this.mathlinganim.Play("ExplorerJ_Succeed");
            ShowCorrect();
            userAnswer.answer = string.Empty;
            userAnswer.correct = "1";
            userAnswer.question_id = _currentQuestion.id;
            // On this path the record holds an empty answer, correct "1" and the question id.
            AddUserAnswerIntoList(userAnswer);
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            this.trapflooranim.Play("TrapFloorOpen");
            yield return new WaitForSeconds(0.2f);
            // Raises floor2's draw depth for the fall; InitializeQuestion sets it back to -1.
            this.floor2.depth = 40;
            this.mathlinganim.Play("ExplorerJ_Failed");
            this.mathlingtweenpos.ResetToBeginning();
            this.mathlingtweenpos.enabled = true;
            ShowWrong();
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            yield return new WaitForSeconds(1.45f);
            // Slides the correct-answer panel in from x 2000 to the centre and holds it for the
            // slide time plus 2.25 s. It then slides the panel out to x -2000 and hides it. Both
            // slides reuse one tween, so from and to are set before each ResetToBeginning.
            this.correctAnsDisplay.panel.gameObject.SetActive(true);
            this.correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
            this.correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            this.correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            this.correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            yield return new WaitForSeconds(this.correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);
            yield return new WaitForSeconds(2f);

            this.correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            this.correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
            this.correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            this.correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            yield return new WaitForSeconds(this.correctAnsDisplay.corrAnsUi_TweenPos().duration);

            this.correctAnsDisplay.panel.gameObject.SetActive(false);
            userAnswer.correct = "0";
            userAnswer.question_id = _currentQuestion.id;
            AddUserAnswerIntoList(userAnswer);

        }

        yield return new WaitForSeconds(0.5f);

        // Normal mode waits a fixed 1.5 s more, while adaptive mode checks each frame until the
        // feedback animation stops.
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


        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, string.Empty, string.Empty);

        // Only normal mode advances from here; in adaptive mode the coroutine ends after the
        // progress bar update.
        if (GameSetting.IsNormalGameMode())
        {
            yield return StartCoroutine(UpdateUserScore());

            // In accuracy mode, one wrong answer resets the correct count and ends the game.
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
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        bool isAnswerCorrect = false;
        yield return null;
        this.mainsceneanim.Play("MainSceneDisappear", 0, 0);
        yield return new WaitForSeconds(0.666f);
        submit = true;
        submitcollider.enabled = false;
        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(this.winningSoundClip, 1f);
            ShowCorrect();
            yield return new WaitForSeconds(2.5f);
            yield return new WaitForSeconds(0.5f);
            NextQuestion();
            tutorialIndex = 8;
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            ShowWrong();
            yield return new WaitForSeconds(2.5f);
            yield return new WaitForSeconds(0.5f);
            // GoToNextTutorialStep shows the step at tutorialIndex and then increments it. After
            // that, tutorialIndex is reset to 0 and RunNextQuestionAnimation rebuilds the board.
            GoToNextTutorialStep();
            tutorialIndex = 0;
            playedtutorial = true;
            RunNextQuestionAnimation();
        }
    }
    private IEnumerator RunAnimationOfShowingNextQuestion()
    {

        yield return null;
    }

    /// <summary>
    /// Does nothing outside tutorial status. It hides every step object and then shows the one at
    /// tutorialIndex, but once the index is past the last step it starts the game and rebuilds the
    /// board instead. The index rises in both cases: with 3 steps, calls at 0, 1 and 2 show steps
    /// and the call at 3 starts the game.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            foreach (GameObject objItem in tutorialStepObjectList)
            {
                objItem.SetActive(false);
            }

            if (tutorialIndex < tutorialStepObjectList.Count)
            {
                tutorialStepObjectList[tutorialIndex].SetActive(true);
            }
            else
            {
                Debug.Log(tutorialIndex.ToString() +"gg");
                StartGame();
                InitializeQuestion();
            }

            tutorialIndex++;
        }
    }

    /// <summary>
    /// The JSON shape has data.questions for normal mode, read by index, and all_questions for
    /// adaptive mode, which groups questions under a difficulty string.
    /// </summary>
    public class JsonResponse_P307 : JsonResponse
    {
        public ResponseData_P307 data { get; set; }
    }

    public class ResponseData_P307 : ResponseData
    {
        public List<ResponseQuestion_P307> questions { get; set; }
        public List<ResponseQuestion_P307_Question> all_questions { get; set; }
    }

    public class ResponseQuestion_P307_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P307> questions { get; set; }
    }

    public class ResponseQuestion_P307 : ResponseQuestion
    {
        public string question_option_1;
        public string question_option_2;
        public string question_option_3;
        public string question_option_4;
    }
}
