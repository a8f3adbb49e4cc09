/*
 * Runs a five-question number game on one Unity component. It fetches questions from the server
 * and shows each one on a five-digit display beside a ruler. It then grades the value the player
 * dials, plays a timed success or failure sequence, and posts a scored result at the end.
 * ConvertedReturnGETJSON loads the questions and answer lists, and resetquestion and
 * ShowCorrectAnswer read them by level. UI buttons only set flags such as submit and
 * submitRestrict; Update consumes them each frame and drives both sequences on the shared time
 * counter. Each sequence ends by arming reset and calling resetquestion, which draws the next
 * question or, once level passes 5, calls postResult.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class timemachineGameManager : MonoBehaviour {

    /// <summary>
    /// Mirrors the data object of the question response. Newtonsoft.Json fills these properties by
    /// matching JSON keys to the property names. Numeric values arrive as strings and are parsed
    /// only where they are used.
    /// </summary>
    public class ResponseData_StandardAlgorithm
    {
        public ResponsePlanet_StandardAlgorithm planet{ get; set; }
        public ResponseStatus_StandardAlgorithm status { get; set; }
        public ResponseCoinReward coin_rewards { get; set; }
        /// <summary>
        /// Read only at index 0 and only when online; an empty list leaves the high score label as
        /// it was.
        /// </summary>
        public List<ResponsePlanetTopScore_StandardAlgorithm> planet_top_score{ get; set; }
        /// <summary>
        /// ConvertedReturnGETJSON reads indexes 0 to 4 directly, so the response must carry at
        /// least five questions or an ArgumentOutOfRangeException stops the load.
        /// </summary>
        public List<ResponseQuestions_StandardAlgorithm> questions{ get; set; }
    }

    public class ResponsePlanet_StandardAlgorithm
    {
        public string id { get; set; }
        public string name{ get; set; }
        public string description { get; set; }
        public string parameters { get; set; }
        public string question_count{ get; set; }
        public ResponseBadges_StandardAlgorithm badges{ get; set; }
    }

    public class ResponseBadges_StandardAlgorithm
    {
        public string speed { get; set; }
        public string accuracy{ get; set; }
        public string score_mul_base{ get; set; }
        public string score_mul_accuracy { get; set; }
        public string score_mul_speed{ get; set; }
    }

    public class ResponseStatus_StandardAlgorithm
    {
        /// <summary>
        /// Only difficulty is read; it becomes playerCurrentDifficulty and is saved per planet.
        /// </summary>
        public string star { get; set; }
        public string difficulty{ get; set; }
        public string top_score { get; set; }
    }

    public class ResponsePlanetTopScore_StandardAlgorithm
    {
        public string nickname1 { get; set; }
        public string nickname2{ get; set; }
        public string avatar { get; set; }
        public string score{ get; set; }
    }

    /// <summary>
    /// question and answer must parse as integers, id is echoed back in the posted answers, and the
    /// first question's difficulty sets the difficulty field.
    /// </summary>
    public class ResponseQuestions_StandardAlgorithm
    {
        public string id{ get; set; }
        public string question{ get; set; }
        public string answer{ get; set; }
        public string difficulty { get; set; }
    }


    /// <summary>
    /// Top-level shape of the GET response; status is compared with "success" only in useLocalData.
    /// </summary>
    public class JsonResponse_P198
    {
        public string status { get; set;}
        public ResponseData_StandardAlgorithm data { get; set; }
    }


    /// <summary>
    /// Outgoing result body serialized by postResult. The pass and badge values come from
    /// bool.ToString, so they carry "True" or "False".
    /// </summary>
    public class JsonResult_StandardAlgorithm
    {
        public string score { get; set;}
        public string status{ get; set;}
        public string difficulty{ get; set;}
        public JSON_StandardAlgorithm_Badges badges{ get; set; }
        public List<Answer_StandardAlgorithm> answers {get;set;} 
    }

    public class JSON_StandardAlgorithm_Badges
    {
        public string speed{ get; set; }
        public string accuracy { get; set; }
    }

    /// <summary>
    /// One entry per graded question. correct is "1" or "0" as set in Update, and answer is the
    /// dialed value without leading zeros.
    /// </summary>
    public class Answer_StandardAlgorithm{
        public string question_id { get; set;}
        public string answer{ get; set;}
        public string correct{ get; set;}
    }

    public GameObject ZapElectric;
    public GameObject WholeBody;
    public GameObject EyeLid;
    /// <summary>
    /// StraightArm is swapped in when the zap hits, and BendArm restores the resting pose at 5 s.
    /// </summary>
    public Sprite StraightArm;
    public Sprite BendArm;
    public GameObject SucessBall;
    public GameObject Submitbutton;
    public GameObject RulerArrow;

    public UI2DSprite NumbersBorder;
    /// <summary>
    /// Count of correct non-tutorial answers; it feeds the score label in Update and the score
    /// calculation in postResult.
    /// </summary>
    private int NumOfCorrect = 0;
    /// <summary>
    /// Captured in Start so resetquestion can undo the red tint the failure sequence puts on the
    /// border.
    /// </summary>
    private Vector4 BorderOrgColor;

    /// <summary>
    /// Filled by index in ConvertedReturnGETJSON, so the list must already hold at least five
    /// entries when the response arrives; assigning by index into an empty list throws.
    /// </summary>
    public List<int> questions = new List<int>();
    /// <summary>
    /// answer[i] pairs with questions[i]; a submission at level n must equal answer[n-1].
    /// </summary>
    public List<int> answer = new List<int>();
    /// <summary>
    /// Starts the failure sequence in Update, which clears it after 6.4 s. A debug build also sets
    /// it on the A key.
    /// </summary>
    public bool Zap = false;
    /// <summary>
    /// One-shot guards for the timed sequences, each marking that its sound or effect has already
    /// fired so later frames skip it. The teleport and Zap sequences share them, and only
    /// resetquestion clears them.
    /// </summary>
    private bool playteleport = false;
    private bool playteleportcharge = false;
    private bool playbeeping = false;
    private bool playEletricflow = false;
    private bool playshaking = false;

    /// <summary>
    /// Index 0 is hidden during the teleport, and indexes 1 and 2 are reposed during the zap, so
    /// the list needs at least three entries; every entry is tinted in the flicker.
    /// </summary>
    public List<UI2DSprite> MathlingBodyParts = new List<UI2DSprite>();
    /// <summary>
    /// level is 0 until questions arrive, 1 to 5 while a question is on screen, and 6 after the
    /// last answer. difficulty comes from the first question and selects the practice question.
    /// </summary>
    public int difficulty = 0, level = 0;
    public Animator WholeBodyAnim;
    public Animator SucessBallAnim;
    public Animator FlashingLightsAnim;
    public Animator ShakeCamera;
    public UILabel questionlabel;
    public UILabel Ones, Tens, Hundreds, Thousands, TenThousands, RulerL, RulerR;
    public UILabel TutorialLabel, userscore;
    /// <summary>
    /// Passed through GameSetting.GetLocalizedString before it is displayed.
    /// </summary>
    private string CompleteTutorial = "Congratulations, you did it! Keep up the good work!";
    private string RetryTutorial = "Don’t give up, Try again";
    public GameObject ConfirmTutorial, TutorialPanel;
    public UILabel FinishTutorial;

    /// <summary>
    /// Scratch value shared by the digit buttons and the submit check; it only has meaning within
    /// one call.
    /// </summary>
    private int tempNum = 0;
    /// <summary>
    /// resetquestion does nothing unless reset is true, and it clears reset on entry.
    /// submitRestrict locks the digit and submit buttons from a submission until the next
    /// resetquestion.
    /// </summary>
    public bool reset = false, submitRestrict;
    /// <summary>
    /// When true, a correct tutorial answer ends the teleport sequence at 3.77 s with the
    /// completion message instead of moving on. Start sets it; DenyTutorial and dismissal of the
    /// tutorial panel clear it.
    /// </summary>
    private bool tutorialSucess = false;
    /// <summary>
    /// Set by SubmitAnswer and consumed on the next Update, so grading always happens inside the
    /// frame loop.
    /// </summary>
    private bool submit = false;
    private bool answercorrect = false;
    /// <summary>
    /// While true, resetquestion shows a fixed practice question, and Update grades against fixed
    /// answers without advancing level or recording anything.
    /// </summary>
    private bool tutorial = false;
    /// <summary>
    /// Starts the success sequence in Update and is cleared when that sequence ends.
    /// </summary>
    private bool teleport = false;
    private string tempstr;
    /// <summary>
    /// Holds Split(' ') of a number string, which has no spaces, so split[0] is always the whole
    /// digit string.
    /// </summary>
    private string[] split;
    #region New Logic Data Storage
    public GameObject BGMPlayer; 
    /// <summary>
    /// Seconds elapsed in the running teleport or Zap sequence; both add to it and set it back to 0
    /// when they end.
    /// </summary>
    public float time = 0f;
    public string planetID;
    public string gameTitle;
    private string GETQuestionUrl;
    private string POSTAnswerUrl;
    /// <summary>
    /// Last parsed response; Update reads question ids from it, and postResult reads its coin
    /// rewards.
    /// </summary>
    private JsonResponse_P198 sQuestions;
    public int int_QuestionInt = 0;
    private bool bool_QuestionCorrect = false;
    /// <summary>
    /// panel_Loading is hidden once the questions load. The two cards show the outcome of an answer
    /// and are hidden again by resetquestion.
    /// </summary>
    public GameObject panel_Loading,panel_GUI,panel_Game,panel_Pause,panel_Results,
    object_CardCorrect, object_CardWrong,label_UserScore,label_HighScore,object_ProgressBar;

    public AudioClip audio_Correct,audio_Wrong;

    private int userCorrectCount;
    private string playerCurrentDifficulty;
    // for result calculation logic
    private float multiplier;
    private bool isAcquiredSpeedBadge;
    private bool isAcquiredAccuracyBadge;
    private bool isPassed;
    /// <summary>
    /// Passed unchanged to ResultPageScript.setScore together with the rank from the score
    /// calculation.
    /// </summary>
    public string[] rankNameArr= {"Beginner","Rookie","Captain","Ranger","Champion"};
    private int rank;
    private int userAccuracy;
    private int userScore;
    /// <summary>
    /// Graded answers in the order given; the list is posted with the result.
    /// </summary>
    private List<Answer_StandardAlgorithm> userAnswerArr = new List<Answer_StandardAlgorithm>();

    public GameObject panel_TutorialConfirm;
    /// <summary>
    /// Starts at 240, and Update subtracts frame time from the first frame on, including loading
    /// and tutorial time. postResult passes what remains to the score calculation. It is not
    /// clamped and can go below zero.
    /// </summary>
    private float timeBonus = 240;
    #endregion

    //----------- Number adjusting ----------//
    public void IncreaseOnes()
    {
        // Each digit button reads its label and writes the value plus or minus one, then wraps at
        // the ends. Example: "9" is first written as "10" and then replaced by "0" because tempNum
        // was 9. The five button pairs differ only in which label they change. All do nothing
        // while submitRestrict is set, and int.Parse assumes the label holds one digit.
        if (!submitRestrict)
        {
            tempNum = int.Parse(Ones.text);
            Ones.text = (tempNum + 1).ToString();
            if (tempNum == 9)
            {
                Ones.text = "0";
            }
        }
    }

    /// <summary>
    /// Mirror of IncreaseOnes: "0" is first written as "-1" and then replaced by "9".
    /// </summary>
    public void DecreaseOnes()
    {
        if (!submitRestrict)
        {
            tempNum = int.Parse(Ones.text);
            Ones.text = (tempNum - 1).ToString();
            if (tempNum == 0)
            {
                Ones.text = "9";
            }
        }
    }

    public void IncreaseTens()
    {
        if (!submitRestrict)
        {
            tempNum = int.Parse(Tens.text);
            Tens.text = (tempNum + 1).ToString();
            if (tempNum == 9)
            {
                Tens.text = "0";
            }
        }
    }

    public void DecreaseTens()
    {
        if (!submitRestrict)
        {
            tempNum = int.Parse(Tens.text);
            Tens.text = (tempNum - 1).ToString();
            if (tempNum == 0)
            {
                Tens.text = "9";
            }
        }
    }

    public void IncreaseHundreds()
    {
        if (!submitRestrict)
        {
            tempNum = int.Parse(Hundreds.text);
            Hundreds.text = (tempNum + 1).ToString();
            if (tempNum == 9)
            {
                Hundreds.text = "0";
            }
        }
    }

    public void DecreaseHundreds()
    {
        if (!submitRestrict)
        {
            tempNum = int.Parse(Hundreds.text);
            Hundreds.text = (tempNum - 1).ToString();
            if (tempNum == 0)
            {
                Hundreds.text = "9";
            }
        }
    }

    /// <summary>
    /// Thousands and ten-thousands are only zeroed by resetquestion and never filled from a
    /// question. They are still part of the submitted number, so dialing them changes the graded
    /// value.
    /// </summary>
    public void IncreaseThousand()
    {
        if (!submitRestrict)
        {
            tempNum = int.Parse(Thousands.text);
            Thousands.text = (tempNum + 1).ToString();
            if (tempNum == 9)
            {
                Thousands.text = "0";
            }
        }
    }

    public void DecreaseThousand()
    {
        if (!submitRestrict)
        {
            tempNum = int.Parse(Thousands.text);
            Thousands.text = (tempNum - 1).ToString();
            if (tempNum == 0)
            {
                Thousands.text = "9";
            }
        }
    }

    public void IncreaseTenThousand()
    {
        if (!submitRestrict)
        {
            tempNum = int.Parse(TenThousands.text);
            TenThousands.text = (tempNum + 1).ToString();
            if (tempNum == 9)
            {
                TenThousands.text = "0";
            }
        }
    }

    public void DecreaseTenThousand()
    {
        if (!submitRestrict)
        {
            tempNum = int.Parse(TenThousands.text);
            TenThousands.text = (tempNum - 1).ToString();
            if (tempNum == 0)
            {
                TenThousands.text = "9";
            }
        }
    }


    //----------- Tutorial Logic ----------//

    public void AcceptTutorial()
    {
        // Turns on tutorial mode and shows the tutorial panel. reset must be set before
        // resetquestion, which otherwise returns at once. With tutorial on, resetquestion ends by
        // overwriting the level's question with the practice question for the current difficulty.
        tutorial = true;
        ConfirmTutorial.SetActive(false);
        TutorialPanel.SetActive(true);
        reset = true;
        resetquestion();
    }

    public void DenyTutorial()
    {
        // Also clears tutorialSucess, so a later correct answer runs the full teleport sequence to
        // the next question instead of the tutorial ending.
        tutorial = false;
        tutorialSucess = false;
        ConfirmTutorial.SetActive(false);
        reset = true;
        resetquestion();
    }



    //----------- Main Game Logic ----------//
    public void SubmitAnswer()
    {
        // Only raises flags; Update grades on its next frame. submitRestrict blocks a second
        // submission and any digit change until resetquestion clears it at the end of the feedback
        // sequence.
        if (!submitRestrict)
        {
            submit = true;
            Submitbutton.SetActive(false);
            submitRestrict = true;
        }
    }

    /// <summary>
    /// Moves the arrow to a fixed x for ones digits 1 to 9, at a fixed height. x rises by about
    /// 0.03 per step, from -0.1176 to 0.1264. Any other value, including 0, leaves the arrow where
    /// it was. It sets transform.position, so the values are world coordinates.
    /// </summary>
    public void SetRulerArrow(int num)
    {
        if (num == 1)
        {
            RulerArrow.transform.position = new Vector3(-0.1176f, -0.4375f, 0);
            UnityEngine.Debug.Log("1");
        }
        else if (num == 2)
        {
            RulerArrow.transform.position = new Vector3(-0.0858f, -0.4375f, 0);
            UnityEngine.Debug.Log("2");
        }
        else if (num == 3)
        {
            RulerArrow.transform.position = new Vector3(-0.0571f, -0.4375f, 0);
            UnityEngine.Debug.Log("3");
        }
        else if (num == 4)
        {
            RulerArrow.transform.position = new Vector3(-0.0246f, -0.4375f, 0);
            UnityEngine.Debug.Log("4");
        }
        else if (num == 5)
        {
            RulerArrow.transform.position = new Vector3(0.0048f, -0.4375f, 0);
            UnityEngine.Debug.Log("5");
        }
        else if (num == 6)
        {
            RulerArrow.transform.position = new Vector3(0.035f, -0.4375f, 0);
            UnityEngine.Debug.Log("6");
        }
        else if (num == 7)
        {
            RulerArrow.transform.position = new Vector3(0.0644f, -0.4375f, 0);
            UnityEngine.Debug.Log("7");
        }
        else if (num == 8)
        {
            RulerArrow.transform.position = new Vector3(0.0954f, -0.4375f, 0);
            UnityEngine.Debug.Log("8");
        }
        else if (num == 9)
        {
            RulerArrow.transform.position = new Vector3(0.1264f, -0.4375f, 0);
            UnityEngine.Debug.Log("9");
        }
    }

    /// <summary>
    /// Returns the round to a clean state and draws the question for the current level. The order
    /// matters: the level question is drawn first, the tutorial block then overwrites it, and the
    /// level &gt; 5 check comes last so the result is posted after the final feedback sequence.
    /// </summary>
    public void resetquestion()
    {
        if (reset)
        { 
            object_CardWrong.SetActive(false);
            object_CardCorrect.SetActive(false);

            reset = false;
            // Unlocks the input that SubmitAnswer locked.
            submitRestrict = false;
            Submitbutton.SetActive(true);
            Ones.text = "0";
            Tens.text = "0";
            Hundreds.text = "0";
            Thousands.text = "0";
            TenThousands.text = "0";
            // Only the three lower digits are recolored, matching the ones the failure sequence
            // turns yellow.
            Ones.color = new Vector4(1f,1f,1f,1f);
            Tens.color = new Vector4(1f,1f,1f,1f);
            Hundreds.color = new Vector4(1f,1f,1f,1f);
            NumbersBorder.color = BorderOrgColor;
            WholeBodyAnim.SetBool("Idle",true);
            // Clearing the guards lets the next teleport or Zap sequence play its sounds and
            // effects again.
            playteleport = false;
            playteleportcharge = false;
            playbeeping = false;
            playEletricflow = false;
            playshaking = false;
            // Past the fifth question the submit button stays hidden while the result is posted
            // below.
            if (level >= 6)
            {
                Submitbutton.SetActive(false);
            }

            // Level n shows questions[n-1]. The ruler brackets the answer with a span of 10. If
            // the answer is above the question it is the right end, otherwise the left end.
            // Example: question 16 with answer 20 gives 10 to 20, and question 14 with answer 10
            // also gives 10 to 20.
            if (level == 1)
            {
                questionlabel.text = questions[0].ToString();
                if (answer[0] - questions[0] > 0)
                {
                    RulerR.text = answer[0].ToString();
                    RulerL.text = (answer[0] - 10).ToString();

                }
                else
                {
                    RulerR.text = (answer[0] + 10).ToString();
                    RulerL.text = (answer[0]).ToString();
                }
                // Digits are read from the decimal string. Below 100, two characters go to tens
                // and ones; otherwise the first three go to hundreds, tens and ones. A question
                // must therefore be 10 to 999, since a one-digit value throws
                // IndexOutOfRangeException on the second character. Example: 137 gives hundreds 1,
                // tens 3, ones 7, with the arrow at position 7.
                if (questions[0] < 100)
                {
                    split = questions[0].ToString().Split(' ');
                    Tens.text = split[0][0].ToString();
                    Ones.text = split[0][1].ToString();
                    SetRulerArrow(int.Parse(Ones.text));
                }
                else
                {
                    split = questions[0].ToString().Split(' ');
                    Hundreds.text = split[0][0].ToString();
                    Tens.text = split[0][1].ToString();
                    Ones.text = split[0][2].ToString();
                    SetRulerArrow(int.Parse(Ones.text));
                }
            }
            else if (level == 2)
            {
                // Same layout as level 1 using index 1; levels 3 to 5 repeat it with indexes 2 to
                // 4.
                questionlabel.text = questions[1].ToString();
                if (answer[1] - questions[1] > 0)
                {
                    RulerR.text = answer[1].ToString();
                    RulerL.text = (answer[1] - 10).ToString();

                }
                else
                {
                    RulerR.text = (answer[1] + 10).ToString();
                    RulerL.text = (answer[1]).ToString();
                }
                if (questions[1] < 100)
                {
                    split = questions[1].ToString().Split(' ');
                    Tens.text = split[0][0].ToString();
                    Ones.text = split[0][1].ToString();
                    SetRulerArrow(int.Parse(Ones.text));
                }
                else
                {
                    split = questions[1].ToString().Split(' ');
                    Hundreds.text = split[0][0].ToString();
                    Tens.text = split[0][1].ToString();
                    Ones.text = split[0][2].ToString();
                    SetRulerArrow(int.Parse(Ones.text));
                }
            }
            else if (level == 3)
            {
                questionlabel.text = questions[2].ToString();
                if (answer[2] - questions[2] > 0)
                {
                    RulerR.text = answer[2].ToString();
                    RulerL.text = (answer[2] - 10).ToString();

                }
                else
                {
                    RulerR.text = (answer[2] + 10).ToString();
                    RulerL.text = (answer[2]).ToString();
                }
                if (questions[2] < 100)
                {
                    split = questions[2].ToString().Split(' ');
                    Tens.text = split[0][0].ToString();
                    Ones.text = split[0][1].ToString();
                    SetRulerArrow(int.Parse(Ones.text));
                }
                else
                {
                    split = questions[2].ToString().Split(' ');
                    Hundreds.text = split[0][0].ToString();
                    Tens.text = split[0][1].ToString();
                    Ones.text = split[0][2].ToString();
                    SetRulerArrow(int.Parse(Ones.text));
                }
            }
            else if (level == 4)
            {
                questionlabel.text = questions[3].ToString();
                if (answer[3] - questions[3] > 0)
                {
                    RulerR.text = answer[3].ToString();
                    RulerL.text = (answer[3] - 10).ToString();

                }
                else
                {
                    RulerR.text = (answer[3] + 10).ToString();
                    RulerL.text = (answer[3]).ToString();
                }
                if (questions[3] < 100)
                {
                    split = questions[3].ToString().Split(' ');
                    Tens.text = split[0][0].ToString();
                    Ones.text = split[0][1].ToString();
                    SetRulerArrow(int.Parse(Ones.text));
                }
                else
                {
                    split = questions[3].ToString().Split(' ');
                    Hundreds.text = split[0][0].ToString();
                    Tens.text = split[0][1].ToString();
                    Ones.text = split[0][2].ToString();
                    SetRulerArrow(int.Parse(Ones.text));
                }
            }
            else if (level == 5)
            {
                questionlabel.text = questions[4].ToString();
                if (answer[4] - questions[4] > 0)
                {
                    RulerR.text = answer[4].ToString();
                    RulerL.text = (answer[4] - 10).ToString();

                }
                else
                {
                    RulerR.text = (answer[4] + 10).ToString();
                    RulerL.text = (answer[4]).ToString();
                }
                if (questions[4] < 100)
                {
                    split = questions[4].ToString().Split(' ');
                    Tens.text = split[0][0].ToString();
                    Ones.text = split[0][1].ToString();
                    SetRulerArrow(int.Parse(Ones.text));
                }
                else
                {
                    split = questions[4].ToString().Split(' ');
                    Hundreds.text = split[0][0].ToString();
                    Tens.text = split[0][1].ToString();
                    Ones.text = split[0][2].ToString();
                    SetRulerArrow(int.Parse(Ones.text));
                }
            }

            // Fixed practice questions for difficulties 1 to 5; any other difficulty keeps the
            // level's question. Update accepts 20 for 16, 10 for 14, 120 for 116, 110 for 114 and
            // 520 for 516. In each case that is the ruler end nearer the question.
            if (tutorial)
            {
                if (difficulty == 1)
                {
                    questionlabel.text = "16";
                    RulerR.text = 20.ToString();
                    RulerL.text = 10.ToString();
                    Hundreds.text = "0".ToString();
                    Tens.text = 1.ToString();
                    Ones.text = 6.ToString();
                    SetRulerArrow(int.Parse(Ones.text));
                }
                if (difficulty == 2)
                {
                    questionlabel.text = "14";
                    RulerR.text = 20.ToString();
                    RulerL.text = 10.ToString();
                    Hundreds.text = "0".ToString();
                    Tens.text = 1.ToString();
                    Ones.text = 4.ToString();
                    SetRulerArrow(int.Parse(Ones.text));
                }
                if (difficulty == 3)
                {
                    questionlabel.text = "116";
                    RulerR.text = 120.ToString();
                    RulerL.text = 110.ToString();
                    Hundreds.text = 1.ToString();
                    Tens.text = 1.ToString();
                    Ones.text = 6.ToString();
                    SetRulerArrow(int.Parse(Ones.text));
                }
                if (difficulty == 4)
                {
                    questionlabel.text = "114";
                    RulerR.text = 120.ToString();
                    RulerL.text = 110.ToString();
                    Hundreds.text = 1.ToString();
                    Tens.text = 1.ToString();
                    Ones.text = 4.ToString();
                    SetRulerArrow(int.Parse(Ones.text));
                }
                if (difficulty == 5)
                {
                    questionlabel.text = "516";
                    RulerR.text = 520.ToString();
                    RulerL.text = 510.ToString();
                    Hundreds.text = 5.ToString();
                    Tens.text = 1.ToString();
                    Ones.text = 6.ToString();
                    SetRulerArrow(int.Parse(Ones.text));
                }
            }

            // level passes 5 only after the fifth answer, so this sends the result when the last
            // feedback sequence calls back in here.
            if(level > 5)
            {
                postResult();
            }

        }
    }

    /// <summary>
    /// Writes the expected answer into the digits during the failure sequence. Update has already
    /// advanced level by then, so this reads answer[level-2]: level 2 shows answer[0] and level 6
    /// shows answer[4]. In tutorial mode level is not advanced, so at level 1 no branch matches and
    /// the digits keep their zeroed values. Digits split by the same two-or-three character rule as
    /// resetquestion.
    /// </summary>
    public void ShowCorrectAnswer()
    {
        if (level == 2)
        {
            if (answer[0] < 100)
            {
                split = answer[0].ToString().Split(' ');
                Tens.text = split[0][0].ToString();
                Ones.text = split[0][1].ToString();
                split.Initialize();
            }
            else
            {
                split = answer[0].ToString().Split(' ');
                Hundreds.text = split[0][0].ToString();
                Tens.text = split[0][1].ToString();
                Ones.text = split[0][2].ToString();

            }
        }
        else if (level == 3)
        {
            if (answer[1] < 100)
            {
                split = answer[1].ToString().Split(' ');
                Tens.text = split[0][0].ToString();
                Ones.text = split[0][1].ToString();
            }
            else
            {
                split = answer[1].ToString().Split(' ');
                Hundreds.text = split[0][0].ToString();
                Tens.text = split[0][1].ToString();
                Ones.text = split[0][2].ToString();
            }
        }
        else if (level == 4)
        {
            if (answer[2] < 100)
            {
                split = answer[2].ToString().Split(' ');
                Tens.text = split[0][0].ToString();
                Ones.text = split[0][1].ToString();
            }
            else
            {
                split = answer[2].ToString().Split(' ');
                Hundreds.text = split[0][0].ToString();
                Tens.text = split[0][1].ToString();
                Ones.text = split[0][2].ToString();
            }
        }
        else if (level == 5)
        {
            if (answer[3] < 100)
            {
                split = answer[3].ToString().Split(' ');
                Tens.text = split[0][0].ToString();
                Ones.text = split[0][1].ToString();
            }
            else
            {
                split = answer[3].ToString().Split(' ');
                Hundreds.text = split[0][0].ToString();
                Tens.text = split[0][1].ToString();
                Ones.text = split[0][2].ToString();
            }
        }
        else if (level == 6)
        {
            if (answer[4] < 100)
            {
                split = answer[4].ToString().Split(' ');
                Tens.text = split[0][0].ToString();
                Ones.text = split[0][1].ToString();
            }
            else
            {
                split = answer[4].ToString().Split(' ');
                Hundreds.text = split[0][0].ToString();
                Tens.text = split[0][1].ToString();
                Ones.text = split[0][2].ToString();
            }
        }
    }
    // Use this for initialization
    void Start()
    {
        #region New Logic
        // Captures the border color before anything tints it; the questions then arrive later
        // through ConvertedReturnGETJSON.
        BorderOrgColor = NumbersBorder.color;
        #endregion
        GETQuestion();
        tutorialSucess = true;
        // Arms resetquestion, but nothing here calls it. The first question is drawn when
        // AcceptTutorial or DenyTutorial runs.
        reset = true;
        submit = false;
        answercorrect = false;
    }



    //----------- New Logic ----------//

    #region GET new data and Set OLD
    public void GETQuestion() {
        // The parse handler is subscribed before the coroutine starts. The saved difficulty falls
        // back to the string "NULL" when none has been chosen.
        ServerRequest sr = new ServerRequest();
        sr.Callback_GET += ConvertedReturnGETJSON;
        StartCoroutine(sr.wwwGETQuestion(planetID,PlayerPrefs.GetString("playerSelectedDiff","NULL")));
    }

    /// <summary>
    /// Parses the question response and loads it into the game. If data, status or questions is
    /// missing, a NullReferenceException stops the method, and the loading panel stays up because
    /// it is hidden only after those reads.
    /// </summary>
    void ConvertedReturnGETJSON(string jsonStr){
        print("jsonStr : " + jsonStr);
        sQuestions = JsonConvert.DeserializeObject<JsonResponse_P198> (jsonStr);

        // The server's difficulty, not the requested one, becomes the current difficulty and is
        // saved for this planet.
        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
        GameSetting.SetPlanetDiff(planetID,playerCurrentDifficulty);

        // The top world score is shown only when online and the list is not empty; offline, the
        // label reads "Offline".
        if (GameSetting.isOnline())        {
            if (sQuestions.data.planet_top_score.Count!= 0)
            {
                label_HighScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
                panel_Results.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
            }
        }
        else         {
            label_HighScore.GetComponent<UILabel>().text = "Offline";
        }
        // Practice question selection and the posted result both use the first question's
        // difficulty only.
        difficulty = int.Parse(sQuestions.data.questions[0].difficulty);

        panel_Loading.SetActive (false);

        BGMPlayer.SetActive (true);

        #region Data Assign
        // Selects questions[0], but nothing is drawn until resetquestion runs.
        level = 1;

        // Each question and answer string must parse as an integer, or a FormatException ends the
        // load here.
        questions [0] = int.Parse (sQuestions.data.questions[0].question);
        questions [1] = int.Parse (sQuestions.data.questions[1].question);
        questions [2] = int.Parse (sQuestions.data.questions[2].question);
        questions [3] = int.Parse (sQuestions.data.questions[3].question);
        questions [4] = int.Parse (sQuestions.data.questions[4].question);

        answer [0] = int.Parse (sQuestions.data.questions[0].answer);
        answer [1] = int.Parse (sQuestions.data.questions[1].answer);
        answer [2] = int.Parse (sQuestions.data.questions[2].answer);
        answer [3] = int.Parse (sQuestions.data.questions[3].answer);
        answer [4] = int.Parse (sQuestions.data.questions[4].answer);

        #endregion

    }

    /// <summary>
    /// Loads stored JSON for this planet and difficulty into sQuestions and marks the high scores
    /// as offline. It does not fill the questions and answer lists, and a status other than
    /// "success" is only logged.
    /// </summary>
    void useLocalData() {
        UnityEngine.Debug.Log ("Use LocalData");
        string locStr = GameSetting.GetLocalData (planetID, playerCurrentDifficulty);

        sQuestions =JsonConvert.DeserializeObject <JsonResponse_P198>(locStr);

        if (sQuestions.status.ToString() != "success")        {
            NGUIDebug.Log("Not able to get local Data " + planetID);
        }

        label_HighScore.GetComponent<UILabel>().text = "Offline";
        panel_Results.GetComponent<ResultPageScript>().setWorldScore ("Offline");
    }
    #endregion

    #region POST to server
    /// <summary>
    /// Ends the round: stops the background music, computes the result, posts it and opens the
    /// results panel without waiting for the reply. The calculation receives the correct count out
    /// of 5 and the remaining timeBonus.
    /// </summary>
    void postResult () {
        BGMPlayer.SetActive (false);
        #region Upload Result
        UnityEngine.Debug.Log ("game end and calculating score");

        GameResult gr = new GameResult();
        gr =  GameUtilZap.calculateGameResult (198.ToString(), playerCurrentDifficulty, NumOfCorrect, 5, timeBonus,60);
        print("gr.userScore : " + gr.userScore);

        #region Post to Server
        JsonResult_StandardAlgorithm jsonResult = new JsonResult_StandardAlgorithm ();
        JSON_StandardAlgorithm_Badges jsonBadges = new JSON_StandardAlgorithm_Badges ();

        jsonBadges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
        jsonBadges.speed = gr.isAcquiredSpeedBadge.ToString();

        jsonResult.score = gr.userScore.ToString();
        jsonResult.status = gr.isPassed.ToString ();
        // This is the integer from the first question, while the calculation above uses the
        // server's status difficulty string.
        jsonResult.difficulty = difficulty.ToString();
        jsonResult.badges = jsonBadges;
        // The list holds one entry per graded question, in answer order.
        jsonResult.answers = userAnswerArr;

        string resultString = JsonConvert.SerializeObject(jsonResult);

        ServerRequest sr = new ServerRequest ();
        sr.Callback_POST += sr_PostCallBack;
        StartCoroutine (sr.wwwPOSTGameResult(planetID.ToString (), resultString));

        // Shown right after the request starts, so the results screen does not depend on the POST
        // succeeding; sr_PostCallBack only logs the reply.
        panel_Results.SetActive (true);
        // The world score passed on is whatever label_HighScore holds: the top score, "Offline",
        // or its earlier text when the top score list was empty.
        panel_Results.GetComponent<ResultPageScript>().setScore("198",gr.userAccuracy,gr.userScore, gr.rank, gr.isAcquiredSpeedBadge,gr.isAcquiredAccuracyBadge, gr.isPassed,difficulty.ToString(),"Time Machine",
            rankNameArr, label_HighScore.GetComponent<UILabel>().text,sQuestions.data.coin_rewards);
        #endregion
        #endregion
    }

    /// <summary>
    /// Logs the server's reply; nothing else in this class depends on it.
    /// </summary>
    void sr_PostCallBack (string postResult) {
        MonoBehaviour.print ("postResult : " + postResult);
    }


    #endregion
    // Update is called once per frame
    void Update()
    {

        #region TimeBonus
        // Per-frame driver. It counts down the time bonus, advances whichever feedback sequence is
        // active, grades a pending submission, handles dismissal of the tutorial panel and
        // refreshes the score label. Grading runs after the sequence blocks, so a sequence it
        // starts adds its first frame time on the next frame.
        timeBonus -= Time.deltaTime;
        #endregion

        //----------- Events Logic ----------//
        if(Debug.isDebugBuild && Input.GetKeyDown (KeyCode.A) ) {
            // Debug-only shortcut that starts the failure sequence without grading.
            Zap = true;
        }
        // Success sequence on the time clock. Electric flow and flashing lights start at once,
        // beeping at 1.1 s, the success ball and charge sound at 2.3 s, and the teleport sound,
        // hidden body and correct card at 3.13 s. Each step fires once because of its guard flag.
        if (teleport)
        {
            time += Time.deltaTime;
            if (!playEletricflow)
            {
                FlashingLightsAnim.Play("Bar",-1);
                FlashingLightsAnim.SetBool("Reset",true);

                TimeMachineSoundManager.instance.PlaySFX(TimeMachineAudioClipID.SFX_ELECTRICFLOW);

                playEletricflow = true;
            }
            if (!playbeeping && time >= 1.1f)
            {
                TimeMachineSoundManager.instance.PlaySFX(TimeMachineAudioClipID.SFX_BEEPING);
                playbeeping = true;
            }
            if (!playteleportcharge && time >= 2.3f)
            {
                SucessBall.SetActive(true);
                SucessBallAnim.Play("SucessBall",-1);

                TimeMachineSoundManager.instance.PlaySFX(TimeMachineAudioClipID.SFX_TELEPORTCHARGE);

                playteleportcharge = true;
            }
            if (!playteleport && time >= 3.13f)
            {
                TimeMachineSoundManager.instance.PlaySFX(TimeMachineAudioClipID.SFX_TELEPORT);

                WholeBodyAnim.Play("New State",-1);
                MathlingBodyParts[0].gameObject.SetActive(false);


                playteleport = true;
                object_CardCorrect.SetActive(true);


            }
            // From 3.77 s the ball is hidden. On a tutorial success the sequence ends here:
            // tutorial turns off, time returns to 0 and the completion text shows, so the 4.8 s
            // step is never reached. The guard flags stay set until the tutorial panel is
            // dismissed and resetquestion runs.
            if(time >= 3.77f)
            {
                SucessBall.SetActive(false);
                if (tutorialSucess)
                {
                    TutorialLabel.text = GameSetting.GetLocalizedString(CompleteTutorial);


                    FinishTutorial.gameObject.SetActive(true);
                    object_CardCorrect.SetActive(true);
                    SucessBall.SetActive(false);
                    MathlingBodyParts[0].gameObject.SetActive(false);
                    teleport = false;
                    time = 0f;
                    tutorial = false;

                }

            }
            // Normal end: draws the next question, restores the body and marks progress. level was
            // already advanced, so level-2 is the index of the question just answered; answering
            // question 1 sets level 2 and marks slot 0.
            if(time >= 4.8f)
            {
                reset = true;
                resetquestion();
                MathlingBodyParts[0].gameObject.SetActive(true);
                WholeBodyAnim.SetBool("Idle",true);
                teleport = false;
                time = 0f;
                object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(level-2,true);
            }

        }
        // Failure sequence on the same clock. Flow and flash start at once and beeping at 1.1 s.
        // From 2.1 s the digits turn yellow, the border turns red, the correct answer appears and
        // the camera shakes.
        if (Zap)
        {
            UnityEngine.Debug.Log("ZAP!!!");
            time += Time.deltaTime;
            if(!playEletricflow)
            {
                FlashingLightsAnim.Play("Bar",-1);
                FlashingLightsAnim.SetBool("Reset",true);

                TimeMachineSoundManager.instance.PlaySFX(TimeMachineAudioClipID.SFX_ELECTRICFLOW);

                playEletricflow = true;
            }
            if (!playbeeping && time >= 1.1f)
            {
                TimeMachineSoundManager.instance.PlaySFX(TimeMachineAudioClipID.SFX_BEEPING);
                playbeeping = true;
            }
            if (!playshaking && time >= 2.1f)
            {
                Ones.color = new Vector4(1f,1f,0f,1);
                Tens.color = new Vector4(1f, 1f, 0f, 1);
                Hundreds.color = new Vector4(1f, 1f, 0f, 1);
                NumbersBorder.color = new Vector4(1f,0f,0f,1);
                ShowCorrectAnswer();
                ShakeCamera.Play("CameraShake", -1);
                ShakeCamera.SetBool("Reset", true);
                TimeMachineSoundManager.instance.PlaySFX(TimeMachineAudioClipID.SFX_SHAKING);
                playshaking = true;
            }
            // Windows of 0.1 s from 3.8 s to 4.9 s alternate a tilted, black-tinted pose with an
            // upright, white one to make the zap flicker. Each window runs on every frame whose
            // time falls inside it, so its work repeats for several frames, and a frame longer
            // than 0.1 s can step over a window. The first window also plays the zap sound and
            // swaps in the straight arm.
            if (time >= 3.8f && time <= 3.9f)
            {
                TimeMachineSoundManager.instance.PlaySFX(TimeMachineAudioClipID.SFX_ZAP);

                WholeBodyAnim.SetBool("Idle",false);
                WholeBodyAnim.Play("New State", -1);
                MathlingBodyParts[1].sprite2D = StraightArm;
                MathlingBodyParts[1].width = 66;
                MathlingBodyParts[1].height = 162;
                MathlingBodyParts[1].gameObject.transform.eulerAngles = new Vector3(0, 0, -145);
                MathlingBodyParts[1].gameObject.transform.localPosition = new Vector3(-169, -52, 0);
                MathlingBodyParts[2].gameObject.transform.localPosition = new Vector3(154, -50, 0);
                MathlingBodyParts[2].gameObject.transform.eulerAngles = new Vector3(0, 0, 117);
                ZapElectric.SetActive(true);
                ZapElectric.transform.eulerAngles = new Vector3(0, 0, -14);
                WholeBody.transform.eulerAngles = new Vector3(0, 0, -14);
                foreach (UI2DSprite MathlBodyParts in MathlingBodyParts)
                {
                    MathlBodyParts.color = new Vector4(0f, 0f, 0f, 1f);
                }
            }
            if (time >= 4f && time <= 4.1f)
            {
                ZapElectric.transform.eulerAngles = new Vector3(0, 0, 0);
                WholeBody.transform.eulerAngles = new Vector3(0, 0, 0);
                foreach (UI2DSprite MathlBodyParts in MathlingBodyParts)
                {
                    MathlBodyParts.color = new Vector4(1f, 1f, 1f, 1f);
                }
            }
            if (time >= 4.2f && time <= 4.3f)
            {
                ZapElectric.transform.eulerAngles = new Vector3(0, 0, -14);
                WholeBody.transform.eulerAngles = new Vector3(0, 0, -14);
                foreach (UI2DSprite MathlBodyParts in MathlingBodyParts)
                {
                    MathlBodyParts.color = new Vector4(0f, 0f, 0f, 1f);
                }
            }
            if (time >= 4.4f && time <= 4.5f)
            {
                ZapElectric.transform.eulerAngles = new Vector3(0, 0, 0);
                WholeBody.transform.eulerAngles = new Vector3(0, 0, 0);
                foreach (UI2DSprite MathlBodyParts in MathlingBodyParts)
                {
                    MathlBodyParts.color = new Vector4(1f, 1f, 1f, 1f);
                }
            }
            if (time >= 4.6f && time <= 4.7f)
            {
                ZapElectric.transform.eulerAngles = new Vector3(0, 0, -14);
                WholeBody.transform.eulerAngles = new Vector3(0, 0, -14);
                foreach (UI2DSprite MathlBodyParts in MathlingBodyParts)
                {
                    MathlBodyParts.color = new Vector4(0f, 0f, 0f, 1f);
                }
            }
            if (time >= 4.8f && time <= 4.9f)
            {
                ZapElectric.transform.eulerAngles = new Vector3(0, 0, 0);
                WholeBody.transform.eulerAngles = new Vector3(0, 0, 0);
                foreach (UI2DSprite MathlBodyParts in MathlingBodyParts)
                {
                    MathlBodyParts.color = new Vector4(1f, 1f, 1f, 1f);
                }
            }
            // From 5 s the arm returns to the bent pose, the eyelid closes and every part turns
            // dim grey; these lines run every frame until 6.4 s.
            if (time >= 5f)
            {
                object_CardWrong.SetActive(true);
                ZapElectric.SetActive(false);
                object_CardWrong.SetActive(true);
                MathlingBodyParts[1].sprite2D = BendArm;
                MathlingBodyParts[1].width = 126;
                MathlingBodyParts[1].height = 178;
                MathlingBodyParts[1].gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
                MathlingBodyParts[1].gameObject.transform.localPosition = new Vector3(-156, -156, 0);
                MathlingBodyParts[2].gameObject.transform.eulerAngles = new Vector3(0, 0, 29.5f);
                MathlingBodyParts[2].gameObject.transform.localPosition = new Vector3(154, -153, 0);
                EyeLid.SetActive(true);
                foreach (UI2DSprite MathlBodyParts in MathlingBodyParts)
                {
                    MathlBodyParts.color = new Vector4(0.11f, 0.11f, 0.11f, 1f);
                }

            }
            // End of the failure sequence: shows the instruction text, clears Zap and time, then
            // draws the next question. While tutorial is still on, it draws the same practice
            // question again. Progress uses level-2, as in the success path.
            if (time >= 6.4f)
            {
                TutorialLabel.text = GameSetting.GetLocalizedString("Tap the up arrow to increase the number and tap the down arrow to decrease the number.");
                Zap = false;
                time = 0;
                reset = true;
                resetquestion();
                EyeLid.SetActive(false);
                object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(level-2,false);
                foreach (UI2DSprite MathlBodyParts in MathlingBodyParts)
                {
                    MathlBodyParts.color = new Vector4(1f, 1f, 1f, 1f);
                }

            }
        }
        //----------- User Key Press Logic ----------//
        if (submit)
        {
            submit = false;
            // The five digit labels join into one number, and leading zeros drop out:
            // "0","0","0","2","0" gives 20.
            tempNum = int.Parse(TenThousands.text + Thousands.text + Hundreds.text + Tens.text + Ones.text);

            if (!tutorial)
            {
                // Outside the tutorial, level n is graded against answer[n-1]; the logs print
                // answer[0] in every branch.
                if (level == 1)
                {
                    UnityEngine.Debug.Log(tempNum);
                    UnityEngine.Debug.Log(answer[0]);
                    if (tempNum == answer[0])
                    {
                        answercorrect = true;
                    }
                }
                else if (level == 2)
                {
                    UnityEngine.Debug.Log(tempNum);
                    UnityEngine.Debug.Log(answer[0]);
                    if (tempNum == answer[1])
                    {
                        answercorrect = true;
                    }
                }
                else if (level == 3)
                {
                    UnityEngine.Debug.Log(tempNum);
                    UnityEngine.Debug.Log(answer[0]);
                    if (tempNum == answer[2])
                    {
                        answercorrect = true;
                    }
                }
                else if (level == 4)
                {
                    UnityEngine.Debug.Log(tempNum);
                    UnityEngine.Debug.Log(answer[0]);
                    if (tempNum == answer[3])
                    {
                        answercorrect = true;
                    }
                }
                else if (level == 5)
                {
                    UnityEngine.Debug.Log(tempNum);
                    UnityEngine.Debug.Log(answer[0]);
                    if (tempNum == answer[4])
                    {
                        answercorrect = true;
                    }
                }
            }
            else   //Tutorial 
            {
                // Practice answers per difficulty; each condition is checked separately.
                if (difficulty == 1 && tempNum == int.Parse("20"))
                {
                    answercorrect = true;
                }
                if (difficulty == 2 && tempNum == int.Parse("10"))
                {
                    answercorrect = true;
                }
                if (difficulty == 3 && tempNum == int.Parse("120"))
                {
                    answercorrect = true;
                }
                if (difficulty == 4 && tempNum == int.Parse("110"))
                {
                    answercorrect = true;
                }
                if (difficulty == 5 && tempNum == int.Parse("520"))
                {
                    answercorrect = true;
                }
            }

            if (answercorrect)
            {
                if (!tutorial)
                {
                    // Correct: counts the answer, advances level and starts the success sequence.
                    // answercorrect is cleared so the next submission starts from false.
                    answercorrect = false;
                    UnityEngine.Debug.Log("Correct!");
                    NumOfCorrect++;
                    level++;
                    teleport = true;

                    #region storing Answers
                    Answer_StandardAlgorithm userAnswer = new Answer_StandardAlgorithm();
                    // level has just been incremented, so for levels 2 to 6 the answered
                    // question's id is at index level-2.
                    if(level == 1){
                        userAnswer.question_id = sQuestions.data.questions[0].id;
                    }
                    if (level == 2){
                        userAnswer.question_id = sQuestions.data.questions[0].id;

                    }
                    if(level == 3){
                        userAnswer.question_id = sQuestions.data.questions[1].id;
                    }
                    if(level ==4){
                        userAnswer.question_id = sQuestions.data.questions[2].id;
                    }
                    if(level ==5){
                        userAnswer.question_id = sQuestions.data.questions[3].id;
                    }
                    if(level == 6){
                        userAnswer.question_id = sQuestions.data.questions[4].id;
                    }

                    userAnswer.answer = tempNum.ToString();
                    userAnswer.correct = "1";


                    userAnswerArr.Add(userAnswer);
                    #endregion
                }
                else
                {
                    // Tutorial correct: plays the success sequence without advancing level or
                    // recording anything, and zeroes the digits.
                    answercorrect = false;
                    teleport = true;

                    Ones.text = "0";
                    Tens.text = "0";
                    Hundreds.text = "0";
                    Thousands.text = "0";
                    TenThousands.text = "0";

                }


            }
            else
            {
                // Wrong: level still advances, so each question gets one attempt, and the failure
                // sequence starts. The recorded entry follows the correct case but with correct
                // set to "0".
                if (!tutorial)
                {
                    UnityEngine.Debug.Log("Wrong!");
                    level++;
                    Zap = true;

                    #region Storing Answers
                    Answer_StandardAlgorithm userAnswer = new Answer_StandardAlgorithm();
                    if(level == 1){
                        userAnswer.question_id = sQuestions.data.questions[0].id;
                    }
                    if (level == 2){
                        userAnswer.question_id = sQuestions.data.questions[0].id;

                    }
                    if(level == 3){
                        userAnswer.question_id = sQuestions.data.questions[1].id;
                    }
                    if(level ==4){
                        userAnswer.question_id = sQuestions.data.questions[2].id;
                    }
                    if(level ==5){
                        userAnswer.question_id = sQuestions.data.questions[3].id;
                    }
                    if(level == 6){
                        userAnswer.question_id = sQuestions.data.questions[4].id;
                    }

                    userAnswer.answer = tempNum.ToString();
                    userAnswer.correct = "0";


                    userAnswerArr.Add(userAnswer);
                    #endregion
                }
                else
                {
                    // Tutorial wrong: shows the retry text and plays the failure sequence, which
                    // reloads the same practice question because tutorial stays on.
                    TutorialLabel.text = GameSetting.GetLocalizedString(RetryTutorial);
                    Zap = true;
                    Ones.text = "0";
                    Tens.text = "0";
                    Hundreds.text = "0";
                    Thousands.text = "0";
                    TenThousands.text = "0";

                }

            }

        }
        // Once the tutorial is done, any key or mouse press while the tutorial panel is open
        // closes it, shows the body and draws the current level's question. Clearing
        // tutorialSucess makes later correct answers run the full success sequence.
        if (!tutorial && Input.anyKeyDown && TutorialPanel.activeSelf){

            MathlingBodyParts[0].gameObject.SetActive(true);
            TutorialPanel.SetActive(false);
            reset = true;
            resetquestion();
            tutorialSucess = false;
        }
        // Shows 1000 points per correct answer; with none correct the label keeps its current
        // text.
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
}
