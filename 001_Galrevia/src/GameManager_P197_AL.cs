/*
 * Runs a number-sequence bridge puzzle. The question's five options are the values of five planks
 * in order; some planks start blank, and the player drags four numbered tiles onto them.
 * DeserializeObjectFromJson parses the question data, GetCurrentQuestion picks the question for
 * the tutorial, normal mode, adaptive mode or dummy data, and InitializeQuestion lays out planks,
 * tiles and distractors for it. Update submits once every empty flag has been cleared, and a
 * coroutine then checks each plank, animates the character climbing or falling, and records the
 * answer. The tutorial uses the same board, with its own submit coroutine and panels stepped
 * through by GoToNextTutorialStep.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Overrides hooks declared by GameManager_ZapZapMath and uses its helpers, such as SubmitAnswer,
/// NextQuestion, StartGame, EndGame and the score and answer-list methods, to run one question at a
/// time.
/// </summary>
public class GameManager_P197_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Parsed server response, set by DeserializeObjectFromJson. GetQuestions and
    /// GetCurrentQuestion read its questions and all_questions lists, so any real-data question
    /// lookup needs parsing to have happened first.
    /// </summary>
    private JsonResponse_P197 questionData;
    /// <summary>
    /// Built by GenerateDummyQuestions and indexed with GetCurrentQuestionIndex when useDummyData
    /// is true. It holds five entries, so an index of 5 or more throws.
    /// </summary>
    private List<ResponseQuestion_P197> dummyQuestionList;

    // this is to set an initial index, as well as to move to next tutorial steps
    private int tutorialIndex;
    /// <summary>
    /// The five planks of the bridge, from step1 at the top (local y 126) to step5 at the bottom (y
    /// -375). The character climbs from step5 upward, and plank n always holds question_option_n.
    /// </summary>
    public UI2DSprite step1;
    public UI2DSprite step2;
    public UI2DSprite step3;
    public UI2DSprite step4;
    public UI2DSprite step5;
    /// <summary>
    /// Sprite under the character's start position; its depth is 10 after each InitializeQuestion
    /// and is raised to 40 when a wrong answer makes the character fall.
    /// </summary>
    public UI2DSprite startpoint;

    /// <summary>
    /// Sprites of the four draggable answer tiles; InitializeQuestion puts them at depth 51, above
    /// every plank and plank label.
    /// </summary>
    public UI2DSprite ans1;
    public UI2DSprite ans2;
    public UI2DSprite ans3;
    public UI2DSprite ans4;

    /// <summary>
    /// Plank texts. Label n is compared with question_option_n when an answer is checked, and the
    /// planks left blank start with empty text.
    /// </summary>
    public UILabel label1;
    public UILabel label2;
    public UILabel label3;
    public UILabel label4;
    public UILabel label5;
    /// <summary>
    /// Texts on the four answer tiles: InitializeQuestion places the missing options and random
    /// distractors on them.
    /// </summary>
    public UILabel anslabel1;
   public UILabel anslabel2;
    public UILabel anslabel3;
    public UILabel anslabel4;
    /// <summary>
    /// Filled with all five correct options whenever a submitted answer is wrong.
    /// </summary>
    public UILabel correctlabel1;
    public UILabel correctlabel2;
    public UILabel correctlabel3;
    public UILabel correctlabel4;
    public UILabel correctlabel5;
    /// <summary>
    /// True for each plank left blank by InitializeQuestion. Update submits only when all five are
    /// false; this class itself only resets them to false and then sets the blank ones at each
    /// InitializeQuestion.
    /// </summary>
    public bool empty1;
    public bool empty2;
    public bool empty3;
    public bool empty4;
    public bool empty5;

    /// <summary>
    /// Draggable answer tiles. InitializeQuestion resets their position, answeredin flag and space
    /// value each question, and Update hides the ones whose answeredin flag is set when the answer
    /// goes in.
    /// </summary>
    public GameP197_Drag_AL drag1;
    public GameP197_Drag_AL drag2;
    public GameP197_Drag_AL drag3;
    public GameP197_Drag_AL drag4;

    /// <summary>
    /// Moves the character between plank heights: each hop copies the current position into from,
    /// sets to to the next height, then restarts the tween.
    /// </summary>
    public TweenPosition jonestweenpos;
    /// <summary>
    /// Activated by InitializeQuestion, highlightbridge only in the tutorial; all of them are
    /// hidden when the tutorial answer is submitted.
    /// </summary>
    public GameObject highlightbridge;
    public GameObject highlight1;
    public GameObject highlight2;
    public GameObject highlight3;
    public GameObject highlight4;

    /// <summary>
    /// Markers faded to alpha 0 at each InitializeQuestion; the tutorial fades in the marker of
    /// each wrong plank.
    /// </summary>
    public GameObject correct1;
    public GameObject correct2;
    public GameObject correct3;
    public GameObject correct4;
    public GameObject correct5;

    /// <summary>
    /// jonesanim's transform is the character, whose y decides where failing planks drop to;
    /// scrollanim and chestanim play the scroll and chest states.
    /// </summary>
    public Animator jonesanim;
    public Animator scrollanim;
    public Animator chestanim;

    /// <summary>
    /// Played for each hop (jump), for the plank that gives way (traptrigger) and for the drop
    /// (falling).
    /// </summary>
    public AudioClip traptrigger;
    public AudioClip falling;
    public AudioClip jump;

    /// <summary>
    /// Set true by InitializeQuestion and cleared by Update right before SubmitAnswer. Update's
    /// check runs every frame, so this flag is what limits each question to one submission.
    /// </summary>
    bool submitready;
    public BoxCollider2D submitcollider;
    public BoxCollider2D resetcollider;

    /// <summary>
    /// transition is turned off and on again before the tutorial board changes; tutorialsuccess is
    /// shown when the tutorial is passed or its panels run out.
    /// </summary>
    public GameObject transition;
    public GameObject tutorialsuccess;


    public bool submit;
    public bool input;
    /// <summary>
    /// playedtutorial is set after a failed tutorial round; istutorial is true only while the board
    /// was last set up by the tutorial branch of InitializeQuestion.
    /// </summary>
    public bool playedtutorial;
    public bool istutorial;
    private Vector3 submittextup;
    private Vector3 resettextup;

    // HAND ANIMATION 
    public GameObject hand;
    /// <summary>
    /// Hint timer. While handbool is true, Update adds frame time and shows hand after 5 seconds at
    /// difficulty 1 or 10 seconds otherwise. InitializeQuestion resets and hides it, and the submit
    /// coroutine stops it.
    /// </summary>
    public float handtimer;
    public bool handbool;

    // cH e C k   A n s w e R
    public CorrectAnswerDisplay correctAnsDisplay;

    // transition
    public float timer;
    public float timelimit;

    private string[] split;
    /// <summary>
    /// One tutorial panel per step; GoToNextTutorialStep shows only the entry at tutorialIndex and
    /// hides the rest.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    /// <summary>
    /// Five sprites of the correct-answer view, matched to planks 1 to 5; InitializeQuestion fades
    /// those matching blank planks to alpha 0.4, so the list needs at least five entries.
    /// </summary>
    public List<UI2DSprite> showcorrectplank = new List<UI2DSprite>();
    /// <summary>
    /// Labels of the correct-answer view, filled with the five options after a wrong answer; needs
    /// five entries.
    /// </summary>
    public List<UILabel> showcorrectplanklabel = new List<UILabel>();







    /// <summary>
    /// Parses the JSON into questionData. In adaptive mode it also hands the data to
    /// AdaptiveLearningManager when online and reports how many questions each difficulty has.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // questionData is replaced on each call. In adaptive mode data and all_questions are
        // dereferenced below, so the JSON must contain them.
        this.questionData = JsonConvert.DeserializeObject<JsonResponse_P197>(jsonString);
        // attempts to insert total questions for difficulties
        GameManager_ZapZapMath.ResponseData normalData = questionData.data;
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // SetUpForOnline receives the data and the total game time only when the manager
            // reports being online; the per-difficulty counts below are sent either way.
            if (AdaptiveLearningManager.Instance.GetIsOnline())
                AdaptiveLearningManager.Instance.SetUpForOnline(this, normalData, this.totalGameTime);

            // Maps each difficulty group to its question count, e.g. group "1" with 10 questions
            // and group "2" with 8 give {1: 10, 2: 8}. int.Parse throws on a non-numeric
            // difficulty, and Add throws if two groups share one.
            Dictionary<int, int> totalQuestionsPerDifficulty = new Dictionary<int, int>();
            for (int i = 0, iMax = questionData.data.all_questions.Count; i < iMax; i++)
            {
                int totalQuestions = questionData.data.all_questions[i].questions.Count;
                int difficulty = int.Parse(questionData.data.all_questions[i].difficulty);
                totalQuestionsPerDifficulty.Add(difficulty, totalQuestions);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsPerDifficulty);
        }
    }

    /// <summary>
    /// Returns the question list of the first all_questions group whose difficulty text equals the
    /// argument, or null when none matches. The match is exact text, so "1" does not match "01".
    /// </summary>
    private List<ResponseQuestion_P197> GetQuestions(string difficulty)
    {
        for (int i = 0, iMax = questionData.data.all_questions.Count; i < iMax; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }
        return null;
    }

    /// <summary>
    /// Gives the base class the parsed data, typed as the base ResponseData.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    protected ResponseQuestion_P197 GetCurrentQuestion()
    {
        // During the tutorial, this returns a fixed tutorial sequence, 5, 10, 15, 20, 25. A new
        // object is built on each call, and it has no id.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            return new ResponseQuestion_P197()
            {
               question_option_1 = "5",
                    question_option_2 = "10",
               question_option_3="15",
               question_option_4="20",
               question_option_5="25",
                difficulty="1",
            };
        }
        else
        {
       
            // Outside the tutorial, dummy data is indexed by the base question index. Real data
            // uses that same index into questions in normal mode, and in adaptive mode the
            // manager's current difficulty selects a group and its own index picks within it.
            if (useDummyData == false)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return this.questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    int currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P197> questions = this.GetQuestions(currentDifficulty.ToString());
                    int index = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    // questions is null when no group has the current difficulty, and the
                    // manager's index has to lie within that group's list.
                    return questions[index];
                }
            }
            else
            {
                return this.dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        //never meant to be here
        return new ResponseQuestion_P197()
        {
           question_option_1 = "5",
                    question_option_2 = "10",
            question_option_3 = "15",
            question_option_4 = "20",
            question_option_5 = "25",
            difficulty="1"
        };
    }

    protected override void OnStart()
    {
      GetSoundManager().PlayBackgroundMusic(this.backgroundMusicClip);
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        // place other functions here for AFTER data is loaded.
    }

    protected override void SetUpGame()
    {
        // Both callbacks point to InitializeQuestion, so a replayed question gets a freshly
        // randomized board, with tiles and distractors placed anew.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = this.InitializeQuestion; // this is here to bind InitializeQuestion to be run when a question is initialized
            AdaptiveLearningManager.Instance.onQuestionReplayed = this.InitializeQuestion; // this is here to bind InitializeQuestion to be run when a question is replayed
        }
    }

    protected override void OnJsonDataDeserialized()
    {

    }

    protected override void OnGameStarted()
    {
        // Builds the board for the first question once the game has started.
        this.InitializeQuestion();
    }
    protected override void OnGameEnded()
    {

    }

    /// <summary>
    /// Resets the whole board, then fills it for the current question: plank texts, which planks
    /// are blank, which tiles carry the missing options, the distractors, and the character's start
    /// pose. The layout depends on the game status and on the adaptive manager's current difficulty
    /// level.
    /// </summary>
    protected override void InitializeQuestion()
    {
        // Cleared first and set again only in the tutorial branch below.
        istutorial = false;
        // In the tutorial this is a new object with the fixed sequence; otherwise it comes from
        // loaded or dummy data.
        ResponseQuestion_P197 currentQuestion = this.GetCurrentQuestion();
        submitready = true;
       // Picks three distinct tile slots from 1 to 4 (the integer Random.Range excludes its upper
       // bound 5). col and col2 get the two missing options; col3 is used only at difficulty 5.
       // Each do-while redraws until the slot differs from those already taken, e.g. col 2, col2
       // 4, col3 1.
       int col = UnityEngine.Random.Range(1,5);
        int col2;
        do
{
   col2 =  UnityEngine.Random.Range(1,5);

} while (col2 == col);
int col3;
        do
{
   col3=  UnityEngine.Random.Range(1,5);

} while (col3 == col || col3 == col2);

        // Clearing every text matters: the distractor step further down fills exactly the tiles
        // still empty, and blank planks must start with no text.
        anslabel1.text = "";
        anslabel2.text = "";
        anslabel3.text = "";
        anslabel4.text = "";
        label1.text = "";
        label2.text = "";
        label3.text = "";
        label4.text = "";
        label5.text = "";
        // All flags start false; the branch below sets true only for the planks it leaves blank.
        // If the level matches no branch, none is set and Update's submit check passes on its next
        // frame.
        empty1 = false;
        empty2 = false;
        empty3 = false;
        empty4 = false;
        empty5 = false;
        // Reactivates the tiles that Update hid at the previous submit, together with their
        // highlights.
        drag1.gameObject.SetActive(true);
        drag2.gameObject.SetActive(true);
        drag3.gameObject.SetActive(true);
        drag4.gameObject.SetActive(true);
        highlight1.SetActive(true);
        highlight2.SetActive(true);
        highlight3.SetActive(true);
        highlight4.SetActive(true);
        // Tiles go back to a 2 by 2 grid at x -175 and 175, y 539 and 368.
        drag1.transform.localPosition = new Vector3(-175, 539, 0);
        drag2.transform.localPosition = new Vector3(175, 539, 0);
        drag3.transform.localPosition = new Vector3(-175, 368, 0);
        drag4.transform.localPosition = new Vector3(175, 368, 0);
        // Plank heights from top to bottom. The submit coroutine's hop targets (-260, -124, 6,
        // 123, 245) each lie roughly 120 above step5 through step1, so moving a plank means moving
        // its hop target too.
        step1.transform.localPosition = new Vector3(0, 126, 0);
            step2.transform.localPosition = new Vector3(0, 6, 0);
        step3.transform.localPosition = new Vector3(0, -119, 0);
        step4.transform.localPosition = new Vector3(0, -245, 0);
        step5.transform.localPosition = new Vector3(0, -375, 0);
        // Each label sits one depth above its plank, and the pairs rise by 3 from top to bottom,
        // so lower planks draw over higher ones.
        step1.depth = 0;
        label1.depth = 1;
        step2.depth = 3;
        label2.depth = 4;
        step3.depth = 6;
        label3.depth = 7;
        step4.depth = 9;
        label4.depth = 10;
        step5.depth = 12;
        label5.depth = 13;
        // Returns startpoint to depth 10 after a fall raised it to 40.
        startpoint.depth = 10;
        drag1.answeredin = false;
        drag2.answeredin = false;
        drag3.answeredin = false;
        drag4.answeredin = false;
        // Tiles at 51 and their texts at 52 stay above every plank and label, including the 40 to
        // 47 used during a fall.
        ans1.depth = 51;
        ans2.depth = 51;
        ans3.depth = 51;
        ans4.depth = 51;
        anslabel1.depth = 52;
        anslabel2.depth = 52;
        anslabel3.depth = 52;
        anslabel4.depth = 52;
        // Fades the five correction markers out over 0.2 seconds so none from the previous round
        // stays visible.
        TweenAlpha.Begin(correct1, 0.2f, 0);
        TweenAlpha.Begin(correct2, 0.2f, 0);
        TweenAlpha.Begin(correct3, 0.2f, 0);
        TweenAlpha.Begin(correct4, 0.2f, 0);
        TweenAlpha.Begin(correct5, 0.2f, 0);
        // Tutorial board: planks 3 and 5 blank and faded, the fixed values 5, 10 and 20 on planks
        // 1, 2 and 4, and 15 and 25 on tiles col and col2.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            istutorial = true;
            highlightbridge.SetActive(true);
            // Alpha 0.4 marks a blank plank and alpha 1 a filled one; Update sets all five back to
            // 1 on submit.
            step3.color = new Vector4(1, 1, 1, 0.4f);
                        step5.color = new Vector4(1, 1, 1, 0.4f);
                        step1.color = new Vector4(1, 1, 1, 1);
                    step2.color = new Vector4(1, 1, 1, 1);
            step4.color = new Vector4(1, 1, 1, 1);
                        empty3 = true;
            empty5 = true;
            label1.text = currentQuestion.question_option_1;
            label2.text = currentQuestion.question_option_2;
            label4.text = currentQuestion.question_option_4;
          // col and col2 always differ, so option 3 and option 5 land on two different tiles; the
          // two tiles still empty get distractors after the branches.
          if (col == 1)
{
    anslabel1.text = currentQuestion.question_option_3;
}
if (col == 2)
{
    anslabel2.text = currentQuestion.question_option_3;
}
if (col == 3)
{
    anslabel3.text = currentQuestion.question_option_3;
}
if (col == 4)
{
    anslabel4.text = currentQuestion.question_option_3;
}
if (col2 == 1)
{
    anslabel1.text = currentQuestion.question_option_5;
}
if (col2 == 2)
{
    anslabel2.text = currentQuestion.question_option_5;
}
if (col2 == 3)
{
    anslabel3.text = currentQuestion.question_option_5;
}
if (col2 == 4)
{
    anslabel4.text = currentQuestion.question_option_5;
}

        }
        else if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3)
        {
           // Levels 1 and 3 blank planks 3 and 5, as the tutorial does, and also fade the matching
           // sprites of the correct-answer view.
           step3.color = new Vector4(1, 1, 1, 0.4f);
                        step5.color = new Vector4(1, 1, 1, 0.4f);
                        step1.color = new Vector4(1, 1, 1, 1);
                    step2.color = new Vector4(1, 1, 1, 1);
            step4.color = new Vector4(1, 1, 1, 1);

            showcorrectplank[0].color = new Vector4(1, 1, 1, 1);
            showcorrectplank[1].color = new Vector4(1, 1, 1, 1);
            showcorrectplank[2].color = new Vector4(1, 1, 1, 0.4f);
            showcorrectplank[3].color = new Vector4(1, 1, 1, 1);
            showcorrectplank[4].color = new Vector4(1, 1, 1, 0.4f);
            empty3 = true;
            empty5 = true;
            label1.text = currentQuestion.question_option_1;
            label2.text = currentQuestion.question_option_2;
            label4.text = currentQuestion.question_option_4;
            // The question text lists planks from 5 down to 1 with ? for blanks, e.g. options 5,
            // 10, 15, 20, 25 give "? , 20 , ? , 10 , 5".
            correctAnsDisplay.q_Label.GetComponent<UILabel>().text  = "? , " +  label4.text + " , ? , " + label2.text + " , " + label1.text;
            if (col == 1)
{
    anslabel1.text = currentQuestion.question_option_3;
}
if (col == 2)
{
    anslabel2.text = currentQuestion.question_option_3;
}
if (col == 3)
{
    anslabel3.text = currentQuestion.question_option_3;
}
if (col == 4)
{
    anslabel4.text = currentQuestion.question_option_3;
}
if (col2 == 1)
{
    anslabel1.text = currentQuestion.question_option_5;
}
if (col2 == 2)
{
    anslabel2.text = currentQuestion.question_option_5;
}
if (col2 == 3)
{
    anslabel3.text = currentQuestion.question_option_5;
}
if (col2 == 4)
{
    anslabel4.text = currentQuestion.question_option_5;
}
        }
            else if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4)
        {
        
                    // Levels 2 and 4 blank planks 2 and 4 and show planks 1, 3 and 5; options 2
                    // and 4 go to tiles col and col2.
                    step2.color = new Vector4(1, 1, 1, 0.4f);
            step4.color = new Vector4(1, 1, 1, 0.4f);
                    step1.color = new Vector4(1, 1, 1, 1);
            step3.color = new Vector4(1, 1, 1, 1);
                        step5.color = new Vector4(1, 1, 1, 1);
            showcorrectplank[0].color = new Vector4(1, 1, 1, 1);
            showcorrectplank[1].color = new Vector4(1, 1, 1, 0.4f);
            showcorrectplank[2].color = new Vector4(1, 1, 1, 1);
            showcorrectplank[3].color = new Vector4(1, 1, 1, 0.4f);
            showcorrectplank[4].color = new Vector4(1, 1, 1, 1);
            empty2 = true;
             empty4 = true;
            label1.text = currentQuestion.question_option_1;
            label3.text = currentQuestion.question_option_3;
            label5.text = currentQuestion.question_option_5;
            // e.g. options 3, 6, 9, 12, 15 show "15 , ? , 9 , ? , 3".
            correctAnsDisplay.q_Label.GetComponent<UILabel>().text  = label5.text + " , ? , " + label3.text + " , ? , " + label1.text;
            if (col == 1)
{
    anslabel1.text = currentQuestion.question_option_2;
}
if (col == 2)
{
    anslabel2.text = currentQuestion.question_option_2;
}
if (col == 3)
{
    anslabel3.text = currentQuestion.question_option_2;
}
if (col == 4)
{
    anslabel4.text = currentQuestion.question_option_2;
}
if (col2 == 1)
{
    anslabel1.text = currentQuestion.question_option_4;
}
if (col2 == 2)
{
    anslabel2.text = currentQuestion.question_option_4;
}
if (col2 == 3)
{
    anslabel3.text = currentQuestion.question_option_4;
}
if (col2 == 4)
{
    anslabel4.text = currentQuestion.question_option_4;
}
        }
        else if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
        {

              // Level 5 blanks planks 3, 4 and 5, so three tiles carry options 3, 5 and 4 at col,
              // col2 and col3, and only one tile is left for a distractor.
              step3.color = new Vector4(1, 1, 1, 0.4f);
              step4.color = new Vector4(1, 1, 1, 0.4f);
              step5.color = new Vector4(1, 1, 1, 0.4f);
              step1.color = new Vector4(1, 1, 1, 1);
              step2.color = new Vector4(1, 1, 1, 1);
              showcorrectplank[0].color = new Vector4(1, 1, 1, 1);
              showcorrectplank[1].color = new Vector4(1, 1, 1, 1);
              showcorrectplank[2].color = new Vector4(1, 1, 1, 0.4f);
              showcorrectplank[3].color = new Vector4(1, 1, 1, 0.4f);
              showcorrectplank[4].color = new Vector4(1, 1, 1, 0.4f);
              empty3 = true;
              empty4 = true;
              empty5 = true;
              label1.text = currentQuestion.question_option_1;
              label2.text = currentQuestion.question_option_2;
              correctAnsDisplay.q_Label.GetComponent<UILabel>().text  = label1.text + " , " + label2.text + " , ? , ? , ?";
              // This second assignment is the text that stays, e.g. 5 and 10 on planks 1 and 2
              // show "? , ? , ? , 10 , 5".
              correctAnsDisplay.q_Label.GetComponent<UILabel>().text  = "? , ? , ? , " +  label2.text + " , " + label1.text;
            if (col == 1)
{
    anslabel1.text = currentQuestion.question_option_3;
}
if (col == 2)
{
    anslabel2.text = currentQuestion.question_option_3;
}
if (col == 3)
{
    anslabel3.text = currentQuestion.question_option_3;
}
if (col == 4)
{
    anslabel4.text = currentQuestion.question_option_3;
}
if (col2 == 1)
{
    anslabel1.text = currentQuestion.question_option_5;
}
if (col2 == 2)
{
    anslabel2.text = currentQuestion.question_option_5;
}
if (col2 == 3)
{
    anslabel3.text = currentQuestion.question_option_5;
}
if (col2 == 4)
{
    anslabel4.text = currentQuestion.question_option_5;
}
if (col3 == 1)
{
    anslabel1.text = currentQuestion.question_option_4;
}
if (col3 == 2)
{
    anslabel2.text = currentQuestion.question_option_4;
}
if (col3 == 3)
{
    anslabel3.text = currentQuestion.question_option_4;
}
if (col3 == 4)
{
    anslabel4.text = currentQuestion.question_option_4;
}
        }
        // Each tile still empty gets a distractor from option 1 inclusive to option 5 exclusive,
        // redrawn until it differs from the other three tile texts. For 5 to 25 the draw is 5 to
        // 24. Levels 1 to 4 and the tutorial leave two tiles for this, level 5 one. Int32.Parse
        // throws if either option is not an integer.
        if (anslabel1.text == string.Empty)
        {
            do
            {
                anslabel1.text = UnityEngine.Random.Range(Int32.Parse(currentQuestion.question_option_1), Int32.Parse(currentQuestion.question_option_5)).ToString();
            } while (anslabel1.text == anslabel2.text || anslabel1.text == anslabel3.text || anslabel1.text == anslabel4.text);
        }
        if (anslabel2.text == string.Empty)
        {
            do
            {
                anslabel2.text = UnityEngine.Random.Range(Int32.Parse(currentQuestion.question_option_1), Int32.Parse(currentQuestion.question_option_5)).ToString();
            } while (anslabel2.text == anslabel1.text || anslabel2.text == anslabel3.text || anslabel2.text == anslabel4.text);
        }
        if (anslabel3.text == string.Empty)
        {
            do
            {
                anslabel3.text = UnityEngine.Random.Range(Int32.Parse(currentQuestion.question_option_1), Int32.Parse(currentQuestion.question_option_5)).ToString();
            } while (anslabel3.text == anslabel1.text || anslabel3.text == anslabel2.text || anslabel3.text == anslabel4.text);
        }
        if (anslabel4.text == string.Empty)
        {
            do
            {
                anslabel4.text = UnityEngine.Random.Range(Int32.Parse(currentQuestion.question_option_1), Int32.Parse(currentQuestion.question_option_5)).ToString();
            } while (anslabel4.text == anslabel1.text || anslabel4.text == anslabel2.text || anslabel4.text == anslabel3.text );
        }

        // Resets each tile's space value, puts the character back at y -640 in its idle state,
        // plays the scroll coming in and returns the chest to its default state.
        drag1.space = 0;
        drag2.space = 0;
        drag3.space = 0;
        drag4.space = 0;
        jonesanim.transform.localPosition = new Vector3(0, -640, 0);
        jonesanim.Play("ExplorerJ_Idle");
        scrollanim.Play("Scrollin");
        chestanim.Play("New State");
    
        // Restarts the hint countdown with the hand hidden.
        handtimer = 0;
        handbool = true;
hand.SetActive(false);
    
    if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered(); // REQUIRED FOR ADAPTIVE LEARNING
        }
        // The coroutine yields for one frame and does nothing else.
        this.StartCoroutine(this.RunAnimationOfInitializingQuestion());
    }
    /// <summary>
    /// InitializeQuestion runs first so the board is ready; with tutorialIndex 0,
    /// GoToNextTutorialStep shows the first panel and leaves the index at 1.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        this.InitializeQuestion();
        tutorialIndex = 0;
        this.GoToNextTutorialStep();
    }
    protected override void ProceedToPlayingGame()
    {
        // Builds the board, then starts the game through the base StartGame.
        this.InitializeQuestion();
        this.StartGame();
    }
    protected override void OnAnswerSubmitted()
    {
        
    }
    protected override void RunSubmittingAnswer()
    {
        // Answer checking runs as a coroutine so the hops can wait between steps; the tutorial has
        // its own version below.
        this.StartCoroutine(this.RunAnimationOfSubmittingAnswer());
    }

        protected override void RunSubmittingAnswerForTutorial()
    {
        this.StartCoroutine(this.RunAnimationOfSubmittingAnswerDuringTutorial());
    }
    protected override void RunNextQuestionAnimation()
    {
        // Moving to the next question is a rebuild of the board with fresh random tile slots; no
        // separate transition animation runs.
        this.InitializeQuestion();
    }

    protected override void GenerateDummyQuestions()
    {
        // Builds five local questions, one per difficulty 1 to 5 with ids 1 to 5, for runs with
        // useDummyData set; each question field holds the counting step.
        this.dummyQuestionList = new List<ResponseQuestion_P197>();
        ResponseQuestion_P197 q1 = new ResponseQuestion_P197();
        q1.id = "1";
        q1.question = "3";
        q1.difficulty = "1";
        this.dummyQuestionList.Add(q1);

        ResponseQuestion_P197 q2 = new ResponseQuestion_P197();
        q2.id = "2";
        q2.question = "6";
        q2.difficulty = "2";
        this.dummyQuestionList.Add(q2);

        ResponseQuestion_P197 q3 = new ResponseQuestion_P197();
        q3.id = "3";
        q3.question = "2";
        q3.difficulty = "3";
        this.dummyQuestionList.Add(q3);
        ResponseQuestion_P197 q4 = new ResponseQuestion_P197();
        q4.id = "4";
        q4.question = "7";
        q4.difficulty = "4";
        this.dummyQuestionList.Add(q4);
        ResponseQuestion_P197 q5 = new ResponseQuestion_P197();
        q5.id = "5";
        q5.question = "5";
        q5.difficulty = "5";
        this.dummyQuestionList.Add(q5);
        // Each counts by its question in the option fields InitializeQuestion parses: "3" gives 3, 6, 9, 12, 15.
        foreach (ResponseQuestion_P197 q in this.dummyQuestionList)
        {
            int step = int.Parse(q.question);
            q.question_option_1 = step.ToString();
            q.question_option_2 = (step * 2).ToString();
            q.question_option_3 = (step * 3).ToString();
            q.question_option_4 = (step * 4).ToString();
            q.question_option_5 = (step * 5).ToString();
        }
    }

    /// <summary>
    /// Runs every frame: a click while tutorialIndex is 0 advances the tutorial, a fully filled
    /// bridge is submitted once, and the hint hand is timed.
    /// </summary>
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
           // tutorialIndex is 0 before the tutorial starts and right after a failed tutorial
           // round, so a click then shows the first panel; GoToNextTutorialStep ignores the click
           // outside the TUTORIAL status.
           if (tutorialIndex == 0)
           {
               GoToNextTutorialStep();
           }
        }
        // Fires when the board is ready and no plank is still flagged empty. It restores full
        // alpha and label visibility on every plank and hides tiles dropped onto planks.
        // submitready is cleared before SubmitAnswer so later frames do not submit again.
        if (submitready && !empty1 && !empty2 && !empty3 && !empty4 && !empty5)
        {
            step1.alpha = 1;
            step2.alpha = 1;
            step3.alpha = 1;
            step4.alpha = 1;
            step5.alpha = 1;
            label1.enabled = true;
            label2.enabled = true;
            label3.enabled = true;
            label4.enabled = true;
            label5.enabled = true;
            // Only tiles flagged answeredin are hidden; tiles that were never used stay on screen.
            if (drag1.answeredin)
            {
                drag1.gameObject.SetActive(false);
            }
            if (drag2.answeredin)
            {
                drag2.gameObject.SetActive(false);
            }
            if (drag3.answeredin)
            {
                drag3.gameObject.SetActive(false);
            }
            if (drag4.answeredin)
            {
                drag4.gameObject.SetActive(false);
            }
            submitready = false;
            SubmitAnswer();
        }

        // Hand animation

        if (handbool == true)
        {
       
            // Difficulty 1 uses the 5-second branch; any other level, including whatever the
            // adaptive manager returns in normal mode, waits 10 seconds. The timer resets on each
            // showing and keeps counting until handbool is cleared.
            handtimer = handtimer + Time.deltaTime;
            if (handtimer >= 5 && AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
            {
                    
                handtimer = 0;
                hand.SetActive(true);
            }
            else if (handtimer >= 10)
            {
                handtimer = 0;
                hand.SetActive(true);

            }
    }
    }
       

    /// <summary>
    /// Splits numbers between left and right around the value first found at left. Both indices
    /// move inward past smaller and larger values, out-of-place pairs are swapped, and the final
    /// right index is returned as the split point.
    /// </summary>
    public static int Partition(int[] numbers, int left, int right)
    {
        int pivot = numbers[left];
        while (true)
        {
            while (numbers[left] < pivot)
            {
                left++;
            }

            while (numbers[right] > pivot)
            {
                right--;
            }

            if (left < right)
            {
                int temp = numbers[right];

                numbers[right] = numbers[left];
                numbers[left] = temp;

                // When the swapped values are equal neither inner loop moves, so left is stepped
                // on to keep the outer loop from repeating the same swap.
                if (numbers[left] == numbers[right])
                {
                    left++;
                }
            }
            else
            {
                return right;
            }
        }
    }
    /// <summary>
    /// Partitions arr between left and right inclusive, then repeats on the range before the split
    /// index and the range after it, changing the array in place.
    /// </summary>
    public static void QuickSort_Recursive(int[] arr, int left, int right)
    {
        if (left < right)
        {
            int pivot = Partition(arr, left, right);

            if (pivot > 1)
            {
                QuickSort_Recursive(arr, left, pivot - 1);
            }

            if (pivot + 1 < right)
            {
                QuickSort_Recursive(arr, pivot + 1, right);
            }
        }
    }
    private IEnumerator RunAnimationOfInitializingQuestion()
    {


        yield return null;
    }

    /// <summary>
    /// Checks the filled bridge and plays the outcome. On a right answer the character hops up all
    /// five planks to the chest and the score rises; on a wrong one it hops to the first wrong
    /// plank counted from the bottom and falls, and the correct answer is shown. The answer is
    /// recorded either way, then the coroutine waits for feedback and moves on or ends the game.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
    
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();
         // Stops and hides the hint so it cannot appear during the animation.
         handbool = false;
         handtimer = 0;
         hand.SetActive(false);
        ResponseQuestion_P197 _currentQuestion = this.GetCurrentQuestion();
        // The answer counts as correct only when all five plank texts equal options 1 to 5 in
        // order, compared as strings.
        if (label1.text == _currentQuestion.question_option_1 && label2.text == _currentQuestion.question_option_2 && label3.text == _currentQuestion.question_option_3 && label4.text == _currentQuestion.question_option_4 && label5.text == _currentQuestion.question_option_5)
       
        {
            isAnswerCorrect = true;
        }

        // The scroll is played out and given half a second before the character moves.
        scrollanim.Play("ScrollOut");
        yield return new WaitForSeconds(0.5f);

        // answered all correctly
        if (isAnswerCorrect)
        {
            // Six hops 0.833 seconds apart: y -260, -124, 6, 123 and 245 for planks 5 to 1, then
            // 420 past the top plank.
            jonesanim.Play("ExplorerJ_Jumping");
            yield return new WaitForSeconds(0.25f);    
            this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
            jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, -260, 0);
            jonestweenpos.ResetToBeginning();
            jonestweenpos.PlayForward();
            yield return new WaitForSeconds(0.833f);
            this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
            jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, -124, 0);
            jonestweenpos.ResetToBeginning();
            jonestweenpos.PlayForward();
            yield return new WaitForSeconds(0.833f);
            this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
            jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, 6, 0);
            jonestweenpos.ResetToBeginning();
            jonestweenpos.PlayForward();
            yield return new WaitForSeconds(0.833f);
            this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
            jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, 123, 0);
            jonestweenpos.ResetToBeginning();
            jonestweenpos.PlayForward();
            yield return new WaitForSeconds(0.833f);
            this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
            jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, 245, 0);
            jonestweenpos.ResetToBeginning();
            jonestweenpos.PlayForward();
            yield return new WaitForSeconds(0.833f);
            this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
            jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, 420, 0);
            jonestweenpos.ResetToBeginning();
            jonestweenpos.PlayForward();
            yield return new WaitForSeconds(0.5833f);
            jonesanim.Play("ExplorerJ_Succeed");
            chestanim.Play("ChestOpen");
            this.GetSoundManager().PlaySoundEffect(this.winningSoundClip);
            // The score is the correct count times 1000, so the third correct answer sets "3000".
            this.IncreaseUserCorrectCount();
            this.SetUserScore((this.GetUserCorrectCount() * 1000).ToString());
            this.ShowCorrect();
            userAnswer.correct = "1";
            userAnswer.question_id = _currentQuestion.id;
            // The recorded answer is the five plank texts joined by commas, e.g. "5,10,15,20,25".
            userAnswer.answer = label1.text + "," + label2.text + "," + label3.text + "," + label4.text + "," + label5.text;
            this.AddUserAnswerIntoList(userAnswer);
            
        }
        else
        {
            // Wrong answer: the correct values are written out, and one flag per plank marks which
            // texts differ from their options.
            correctlabel1.text = _currentQuestion.question_option_1;
            correctlabel2.text = _currentQuestion.question_option_2;
            correctlabel3.text = _currentQuestion.question_option_3;
            correctlabel4.text = _currentQuestion.question_option_4;
            correctlabel5.text = _currentQuestion.question_option_5;

            bool wrong1 = false;
            bool wrong2 = false;
            bool wrong3 = false;
            bool wrong4 = false;
            bool wrong5 = false;
            if (label5.text != _currentQuestion.question_option_5)
            {
                wrong5 = true;
            }
            if (label4.text != _currentQuestion.question_option_4)
            {
                wrong4 = true;
            }
            if (label3.text != _currentQuestion.question_option_3)
            {
                wrong3 = true;
            }
            if (label2.text != _currentQuestion.question_option_2)
            {
                wrong2 = true;
            }
            if (label1.text != _currentQuestion.question_option_1)
            {
                wrong1 = true;
            }
            // The branch is picked by the lowest wrong plank, since checking runs from plank 5,
            // the first hop, upward. E.g. wrong planks 2 and 4 take the plank-4 branch, with two
            // hops before the trap.
            if (label5.text != _currentQuestion.question_option_5)
            {
                jonesanim.Play("ExplorerJ_Jumping");

                yield return new WaitForSeconds(0.25f);
            this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, -260, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();

                yield return new WaitForSeconds(0.833f);
                this.GetSoundManager().PlaySoundEffect(this.traptrigger, 1.0f);
                jonesanim.Play("ExplorerJ_Idle");
                // The plank under the character and every other wrong plank tween to 1200 below
                // the character's current y over 0.5 seconds, e.g. from -260 they go to -1460;
                // correct planks stay put.
                TweenPosition.Begin(step5.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                
                    if (wrong1)
                    {
                         TweenPosition.Begin(step1.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                    }
                    if (wrong2)
                    {
                         TweenPosition.Begin(step2.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                    }
                    if (wrong3)
                    {
                         TweenPosition.Begin(step3.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                    }
                    if (wrong4)
                    {
                         TweenPosition.Begin(step4.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                    }

                yield return new WaitForSeconds(0.5f);
                this.GetSoundManager().PlaySoundEffect(this.falling, 1.0f);
                // The character then drops to y -1200 playing its failed state, with startpoint
                // raised to depth 40.
                startpoint.depth = 40;

                
                jonesanim.Play("ExplorerJ_Failed");
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, -1200, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();
            }
            else if (label4.text != _currentQuestion.question_option_4)
            {
                
                jonesanim.Play("ExplorerJ_Jumping");

                yield return new WaitForSeconds(0.25f);
            this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, -260, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();

                yield return new WaitForSeconds(0.833f);
            this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
            jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, -124, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();

                yield return new WaitForSeconds(0.833f);
                jonesanim.Play("ExplorerJ_Idle");
                this.GetSoundManager().PlaySoundEffect(this.traptrigger, 1.0f);
                // Planks already crossed get raised depths before the fall, starting at 40 with
                // each label one above; these stay above planks still at their start depths of 0
                // to 13.
                step5.depth = 40;
                label5.depth = 41;
                TweenPosition.Begin(step4.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                
                    if (wrong1)
                    {
                         TweenPosition.Begin(step1.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                    }
                    if (wrong2)
                    {
                         TweenPosition.Begin(step2.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                    }
                    if (wrong3)
                    {
                         TweenPosition.Begin(step3.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                    }
                    if (wrong5)
                    {
                         TweenPosition.Begin(step5.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                    }
                
                yield return new WaitForSeconds(0.5f);
                startpoint.depth = 40;
                this.GetSoundManager().PlaySoundEffect(this.falling, 1.0f);
                
                jonesanim.Play("ExplorerJ_Failed");
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, -1200, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();
            }
            else if (label3.text != _currentQuestion.question_option_3)
            {
                
                jonesanim.Play("ExplorerJ_Jumping");

                yield return new WaitForSeconds(0.25f);
            this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, -260, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();

                yield return new WaitForSeconds(0.833f);
            this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, -124, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();

                yield return new WaitForSeconds(0.833f);
              this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, 6, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();
                

                yield return new WaitForSeconds(0.833f);
            jonesanim.Play("ExplorerJ_Idle");
            this.GetSoundManager().PlaySoundEffect(this.traptrigger, 1.0f);
            step5.depth = 42;
                label5.depth = 43;
                step4.depth = 40;
                label4.depth = 41;
                TweenPosition.Begin(step3.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                

                    if (wrong1)
                    {
                         TweenPosition.Begin(step1.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                    }
                    if (wrong2)
                    {
                         TweenPosition.Begin(step2.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                    }
                   if (wrong5)
                    {
                         TweenPosition.Begin(step5.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                    }
                    if (wrong4)
                    {
                         TweenPosition.Begin(step4.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                    }

                yield return new WaitForSeconds(0.5f);
            this.GetSoundManager().PlaySoundEffect(this.falling, 1.0f);
            startpoint.depth = 40;

            
                jonesanim.Play("ExplorerJ_Failed");
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, -1200, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();
            }
            else if (label2.text != _currentQuestion.question_option_2)
            {
              
                jonesanim.Play("ExplorerJ_Jumping");

                yield return new WaitForSeconds(0.25f);
            this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, -260, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();
                
                yield return new WaitForSeconds(0.833f);
                this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, -124, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();

                yield return new WaitForSeconds(0.833f);
                this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, 6, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();


                yield return new WaitForSeconds(0.833f);
                this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, 123, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();
                

                yield return new WaitForSeconds(0.833f);
            jonesanim.Play("ExplorerJ_Idle");

            this.GetSoundManager().PlaySoundEffect(this.traptrigger, 1.0f);
            // Each later branch raises every crossed plank, the lowest one highest, e.g. failing
            // at plank 2 gives planks 5, 4 and 3 the depths 44, 42 and 40.
            step5.depth = 44;
                label5.depth = 45;
                step4.depth = 42;
                label4.depth = 43;
            step3.depth = 40;
                label3.depth = 41;
                TweenPosition.Begin(step2.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                

                    if (wrong1)
                    {
                        TweenPosition.Begin(step1.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                    }
                   if (wrong3)
                    {
                         TweenPosition.Begin(step3.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                    }
                   if (wrong5)
                    {
                        TweenPosition.Begin(step5.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                    }
                    if (wrong4)
                    {
                         TweenPosition.Begin(step4.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                    }

                yield return new WaitForSeconds(0.5f);
            this.GetSoundManager().PlaySoundEffect(this.falling, 1.0f);
            startpoint.depth = 40;


                jonesanim.Play("ExplorerJ_Failed");
                jonestweenpos.from = jonestweenpos.transform.localPosition;
jonestweenpos.to = new Vector3(0, -1200, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();
            }
            else if (label1.text != _currentQuestion.question_option_1)
            {
              
                jonesanim.Play("ExplorerJ_Jumping");

                yield return new WaitForSeconds(0.25f);
            this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, -260, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();

                 yield return new WaitForSeconds(0.833f);
            this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, -124, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();

                yield return new WaitForSeconds(0.833f);
            this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, 6, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();

                yield return new WaitForSeconds(0.833f);
              this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, 123, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();

                yield return new WaitForSeconds(0.833f);
              this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, 245, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();
                

                yield return new WaitForSeconds(0.833f);
            jonesanim.Play("ExplorerJ_Idle");
            
            this.GetSoundManager().PlaySoundEffect(this.traptrigger, 1.0f);
            step5.depth = 46;
                label5.depth = 47;
                step4.depth = 44;
                label4.depth = 45;
                step3.depth = 42;
                label3.depth = 43;
                step2.depth = 40;
                label2.depth = 41;
                TweenPosition.Begin(step1.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                

                   if (wrong2)
                    {
                        TweenPosition.Begin(step2.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                    }
                   if (wrong3)
                    {
                         TweenPosition.Begin(step3.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                    }
                    if (wrong5)
                    {
                        TweenPosition.Begin(step5.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                    }
                    if (wrong4)
                    {
                         TweenPosition.Begin(step4.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                    }
                   yield return new WaitForSeconds(0.5f);
            this.GetSoundManager().PlaySoundEffect(this.falling, 1.0f);
            startpoint.depth = 40;

            
                jonesanim.Play("ExplorerJ_Failed");
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, -1200, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();
            }

            // Shared by all wrong branches: losing sound, the answer logged with correct "0", and
            // the correct-answer view labelled with the five options.
            this.GetSoundManager().PlaySoundEffect(this.losingSoundClip);
            this.ShowWrong();
             userAnswer.correct = "0";
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = label1.text + "," + label2.text + "," + label3.text + "," + label4.text + "," + label5.text;
            this.AddUserAnswerIntoList(userAnswer);
            showcorrectplanklabel[0].text = _currentQuestion.question_option_1;
            showcorrectplanklabel[1].text = _currentQuestion.question_option_2;
            showcorrectplanklabel[2].text = _currentQuestion.question_option_3;
            showcorrectplanklabel[3].text = _currentQuestion.question_option_4;
            showcorrectplanklabel[4].text = _currentQuestion.question_option_5;
        // After 1.45 seconds the correct-answer panel slides in from x 2000 to 0, stays for its
        // tween duration plus 2.25 seconds, slides out to x -2000 and is hidden again.
        yield return new WaitForSeconds(1.45f);
        correctAnsDisplay.panel.gameObject.SetActive(true);
        correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000f, 0f);
        correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
        correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
        correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
        yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + .25f);
        yield return new WaitForSeconds(2f);

        correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
        correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000f, 0f);
        correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
        correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
        yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
        correctAnsDisplay.panel.gameObject.SetActive(false);
    
        }

        
        // Normal mode adds a fixed 1.5 seconds; adaptive mode waits frame by frame until the
        // feedback controller stops animating.
        yield return new WaitForSeconds(0.5f);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation())
            {
                yield return null;
            }
        }

        // The progress bar gets the outcome, the question id and the joined answer.
        this.UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

        if (GameSetting.IsNormalGameMode())
        {
            // Normal mode waits for the score update coroutine to finish before deciding what
            // comes next; in adaptive mode this coroutine ends here without calling NextQuestion.
            yield return this.StartCoroutine(this.UpdateUserScore());

            // In accuracy mode a single wrong bridge ends the game and clears the correct
            // count. Other types continue.
            if (isAnswerCorrect == false && this.gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                this.ResetUserCorrectCount();
                this.EndGame();
            }
            else
            {
                this.NextQuestion();
            }
        }
    }


 /// <summary>
 /// Tutorial version of the answer check: the same climb and fall, but no answer is recorded and no
 /// correct-answer panel slides in. A right answer leads out of the tutorial; a wrong one shows the
 /// correction markers and sets the same board up again.
 /// </summary>
 private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        bool isAnswerCorrect = false;
        // Waits one frame, then hides all tutorial panels and highlights before the check.
        yield return null;
        foreach (GameObject tutorialStepObject in tutorialStepObjectList)
        {
            tutorialStepObject.SetActive(false);
        }
        highlightbridge.SetActive(false);
        highlight1.SetActive(false);
            highlight2.SetActive(false);
        highlight3.SetActive(false);
        highlight4.SetActive(false);

        // The question here is the fixed 5, 10, 15, 20, 25 sequence, since GetCurrentQuestion
        // builds it while the status is TUTORIAL.
        ResponseQuestion_P197 _currentQuestion = this.GetCurrentQuestion();
        if (label1.text == _currentQuestion.question_option_1 && label2.text == _currentQuestion.question_option_2 && label3.text == _currentQuestion.question_option_3 && label4.text == _currentQuestion.question_option_4 && label5.text == _currentQuestion.question_option_5)
        {
            isAnswerCorrect = true;
        }

        if (isAnswerCorrect)
        {
            jonesanim.Play("ExplorerJ_Jumping");
            yield return new WaitForSeconds(0.25f);
            this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
            jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, -260, 0);
            jonestweenpos.ResetToBeginning();
            jonestweenpos.PlayForward();
            yield return new WaitForSeconds(0.833f);
            this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
            jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, -124, 0);
            jonestweenpos.ResetToBeginning();
            jonestweenpos.PlayForward();
            yield return new WaitForSeconds(0.833f);
            this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
            jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, 6, 0);
            jonestweenpos.ResetToBeginning();
            jonestweenpos.PlayForward();
            yield return new WaitForSeconds(0.833f);
            this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
            jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, 123, 0);
            jonestweenpos.ResetToBeginning();
            jonestweenpos.PlayForward();
            yield return new WaitForSeconds(0.833f);
            this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
            jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, 245, 0);
            jonestweenpos.ResetToBeginning();
            jonestweenpos.PlayForward();
            yield return new WaitForSeconds(0.833f);
            this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
            jonestweenpos.from = jonestweenpos.transform.localPosition;
            jonestweenpos.to = new Vector3(0, 420, 0);
            jonestweenpos.ResetToBeginning();
            jonestweenpos.PlayForward();
            yield return new WaitForSeconds(0.5833f);
            jonesanim.Play("ExplorerJ_Succeed");
            chestanim.Play("ChestOpen");
            this.GetSoundManager().PlaySoundEffect(this.winningSoundClip);
            this.IncreaseUserCorrectCount();
            this.SetUserScore((this.GetUserCorrectCount() * 1000).ToString());
            this.ShowCorrect();
             // After 2.5 seconds transition is reactivated, and 0.5 seconds later NextQuestion
             // runs and tutorialIndex jumps to 8. If the status is still TUTORIAL,
             // GoToNextTutorialStep then shows panel 8 when the list has that many entries, or
             // else shows tutorialsuccess, starts the game and builds a new board.
             yield return new WaitForSeconds(2.5f);
        transition.SetActive(false);
        transition.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        this.NextQuestion();
        tutorialIndex = 8;
        tutorialsuccess.SetActive(true);
        GoToNextTutorialStep();
        }
        else
        {
            // As in normal play, the correct values are written out and a flag per plank marks
            // which ones differ; the branch is again picked by the lowest wrong plank.
            correctlabel1.text = _currentQuestion.question_option_1;
            correctlabel2.text = _currentQuestion.question_option_2;
            correctlabel3.text = _currentQuestion.question_option_3;
            correctlabel4.text = _currentQuestion.question_option_4;
            correctlabel5.text = _currentQuestion.question_option_5;

            bool wrong1 = false;
            bool wrong2 = false;
            bool wrong3 = false;
            bool wrong4 = false;
            bool wrong5 = false;
            if (label5.text != _currentQuestion.question_option_5)
            {
                wrong5 = true;
            }
            if (label4.text != _currentQuestion.question_option_4)
            {
                wrong4 = true;
            }
            if (label3.text != _currentQuestion.question_option_3)
            {
                wrong3 = true;
            }
            if (label2.text != _currentQuestion.question_option_2)
            {
                wrong2 = true;
            }
            if (label1.text != _currentQuestion.question_option_1)
            {
                wrong1 = true;
            }
            if (label5.text != _currentQuestion.question_option_5)
            {
                jonesanim.Play("ExplorerJ_Jumping");

                yield return new WaitForSeconds(0.25f);
                this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, -260, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();

                yield return new WaitForSeconds(0.833f);
                this.GetSoundManager().PlaySoundEffect(this.traptrigger, 1.0f);
                jonesanim.Play("ExplorerJ_Idle");
                TweenPosition.Begin(step5.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                if (wrong1)
                {
                    TweenPosition.Begin(step1.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                }
                if (wrong2)
                {
                    TweenPosition.Begin(step2.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                }
                if (wrong3)
                {
                    TweenPosition.Begin(step3.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                }
                if (wrong4)
                {
                    TweenPosition.Begin(step4.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                }

                yield return new WaitForSeconds(0.5f);
                this.GetSoundManager().PlaySoundEffect(this.falling, 1.0f);
                startpoint.depth = 40;
                jonesanim.Play("ExplorerJ_Failed");
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, -1200, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();
            }
            else if (label4.text != _currentQuestion.question_option_4)
            {

                jonesanim.Play("ExplorerJ_Jumping");

                yield return new WaitForSeconds(0.25f);
                this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, -260, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();

                yield return new WaitForSeconds(0.833f);
                this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, -124, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();

                yield return new WaitForSeconds(0.833f);
                jonesanim.Play("ExplorerJ_Idle");
                this.GetSoundManager().PlaySoundEffect(this.traptrigger, 1.0f);
                step5.depth = 40;
                label5.depth = 41;
                TweenPosition.Begin(step4.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                if (wrong1)
                {
                    TweenPosition.Begin(step1.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                }
                if (wrong2)
                {
                    TweenPosition.Begin(step2.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                }
                if (wrong3)
                {
                    TweenPosition.Begin(step3.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                }
                if (wrong5)
                {
                    TweenPosition.Begin(step5.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                }

                yield return new WaitForSeconds(0.5f);
                startpoint.depth = 40;
                this.GetSoundManager().PlaySoundEffect(this.falling, 1.0f);
                jonesanim.Play("ExplorerJ_Failed");
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, -1200, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();
            }
            else if (label3.text != _currentQuestion.question_option_3)
            {

                jonesanim.Play("ExplorerJ_Jumping");

                yield return new WaitForSeconds(0.25f);
                this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, -260, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();

                yield return new WaitForSeconds(0.833f);
                this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, -124, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();

                yield return new WaitForSeconds(0.833f);
                this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, 6, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();


                yield return new WaitForSeconds(0.833f);
                jonesanim.Play("ExplorerJ_Idle");
                this.GetSoundManager().PlaySoundEffect(this.traptrigger, 1.0f);
                step5.depth = 42;
                label5.depth = 43;
                step4.depth = 40;
                label4.depth = 41;
                TweenPosition.Begin(step3.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));


                if (wrong1)
                {
                    TweenPosition.Begin(step1.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                }
                if (wrong2)
                {
                    TweenPosition.Begin(step2.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                }
                if (wrong5)
                {
                    TweenPosition.Begin(step5.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                }
                if (wrong4)
                {
                    TweenPosition.Begin(step4.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                }

                yield return new WaitForSeconds(0.5f);
                this.GetSoundManager().PlaySoundEffect(this.falling, 1.0f);
                startpoint.depth = 40;


                jonesanim.Play("ExplorerJ_Failed");
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, -1200, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();
            }
            else if (label2.text != _currentQuestion.question_option_2)
            {

                jonesanim.Play("ExplorerJ_Jumping");

                yield return new WaitForSeconds(0.25f);
                this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, -260, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();

                yield return new WaitForSeconds(0.833f);
                this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, -124, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();

                yield return new WaitForSeconds(0.833f);
                this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, 6, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();


                yield return new WaitForSeconds(0.833f);
                this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, 123, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();


                yield return new WaitForSeconds(0.833f);
                jonesanim.Play("ExplorerJ_Idle");

                this.GetSoundManager().PlaySoundEffect(this.traptrigger, 1.0f);
                step5.depth = 44;
                label5.depth = 45;
                step4.depth = 42;
                label4.depth = 43;
                step3.depth = 40;
                label3.depth = 41;
                TweenPosition.Begin(step2.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));


                if (wrong1)
                {
                    TweenPosition.Begin(step1.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                }
                if (wrong3)
                {
                    TweenPosition.Begin(step3.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                }
                if (wrong5)
                {
                    TweenPosition.Begin(step5.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                }
                if (wrong4)
                {
                    TweenPosition.Begin(step4.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                }

                yield return new WaitForSeconds(0.5f);
                this.GetSoundManager().PlaySoundEffect(this.falling, 1.0f);
                startpoint.depth = 40;


                jonesanim.Play("ExplorerJ_Failed");
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, -1200, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();
            }
            else if (label1.text != _currentQuestion.question_option_1)
            {

                jonesanim.Play("ExplorerJ_Jumping");

                yield return new WaitForSeconds(0.25f);
                this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, -260, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();

                yield return new WaitForSeconds(0.833f);
                this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, -124, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();

                yield return new WaitForSeconds(0.833f);
                this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, 6, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();

                yield return new WaitForSeconds(0.833f);
                this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, 123, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();

                yield return new WaitForSeconds(0.833f);
                this.GetSoundManager().PlaySoundEffect(this.jump, 1.0f);
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, 245, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();


                yield return new WaitForSeconds(0.833f);
                jonesanim.Play("ExplorerJ_Idle");

                this.GetSoundManager().PlaySoundEffect(this.traptrigger, 1.0f);
                step5.depth = 46;
                label5.depth = 47;
                step4.depth = 44;
                label4.depth = 45;
                step3.depth = 42;
                label3.depth = 43;
                step2.depth = 40;
                label2.depth = 41;
                TweenPosition.Begin(step1.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));


                if (wrong2)
                {
                    TweenPosition.Begin(step2.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                }
                if (wrong3)
                {
                    TweenPosition.Begin(step3.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                }
                if (wrong5)
                {
                    TweenPosition.Begin(step5.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                }
                if (wrong4)
                {
                    TweenPosition.Begin(step4.gameObject, 0.5f, new Vector3(0, jonesanim.transform.localPosition.y - 1200, 0));
                }
                yield return new WaitForSeconds(0.5f);
                this.GetSoundManager().PlaySoundEffect(this.falling, 1.0f);
                startpoint.depth = 40;


                jonesanim.Play("ExplorerJ_Failed");
                jonestweenpos.from = jonestweenpos.transform.localPosition;
                jonestweenpos.to = new Vector3(0, -1200, 0);
                jonestweenpos.ResetToBeginning();
                jonestweenpos.PlayForward();
            }
            // Only in the tutorial: the correction marker of each wrong plank fades in over 0.5
            // seconds.
            if (wrong1)
            {
                TweenAlpha.Begin(correct1, 0.5f, 1);
            }
            if (wrong2)
            {
                TweenAlpha.Begin(correct2, 0.5f, 1);
            }
            if (wrong3)
            {
                TweenAlpha.Begin(correct3, 0.5f, 1);
            }
            if (wrong5)
            {
                TweenAlpha.Begin(correct5, 0.5f, 1);
            }
            if (wrong4)
            {
                TweenAlpha.Begin(correct4, 0.5f, 1);
            }
            this.GetSoundManager().PlaySoundEffect(this.losingSoundClip);
            this.ShowWrong();
            yield return new WaitForSeconds(2.5f);
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            // Setting tutorialIndex to 1 shows the second panel; the index is then forced to 0 so
            // the next click in Update shows the first panel again. RunNextQuestionAnimation
            // rebuilds the tutorial board with new random tile slots.
            tutorialIndex = 1;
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
  /// Does nothing outside the TUTORIAL status. Otherwise it hides every panel and shows the one at
  /// tutorialIndex, or, once the index reaches the list count, shows tutorialsuccess, starts the
  /// game and builds the first real board. The index is incremented in both cases, so each call
  /// moves one panel forward.
  /// </summary>
  public void GoToNextTutorialStep()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            foreach (GameObject tutorialStepObject in tutorialStepObjectList)
            {
                tutorialStepObject.SetActive(false);
            }

            if (tutorialIndex < tutorialStepObjectList.Count)
            {
                tutorialStepObjectList[tutorialIndex].SetActive(true);
            }
            else
            {
                Debug.Log(tutorialIndex.ToString()+"gg");
                tutorialsuccess.SetActive(true);
                this.StartGame();
                this.InitializeQuestion();
            }
            tutorialIndex++;
        }
    }
    /// <summary>
    /// Response wrapper whose data property is redeclared with this game's data type, holding the
    /// question lists.
    /// </summary>
    public class JsonResponse_P197 : JsonResponse
    {
        public new ResponseData_P197 data { get; set; }
    }

    /// <summary>
    /// questions serves normal mode by position; all_questions holds one group per difficulty for
    /// adaptive mode.
    /// </summary>
    public class ResponseData_P197 : ResponseData
    {
        public List<ResponseQuestion_P197> questions { get; set; }
        public List<ResponseQuestion_P197_Question> all_questions { get; set; }
    }

    /// <summary>
    /// difficulty is kept as text: DeserializeObjectFromJson parses it to an int, while
    /// GetQuestions matches it as text.
    /// </summary>
    public class ResponseQuestion_P197_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P197> questions { get; set; }
    }

    /// <summary>
    /// The five options are the bridge values in plank order 1 to 5; options 1 and 5 must be
    /// integer strings, since InitializeQuestion parses them to bound the distractors.
    /// </summary>
    public class ResponseQuestion_P197 : ResponseQuestion
    {

        public  string question_option_1;
        public string question_option_2;
        public string question_option_3;
        public string question_option_4;
        public string question_option_5;
    }
}
