/*
 * Runs one planet's bridge puzzle as a Unity component: five numeric questions are fetched from
 * the server, the player drags four numbered choices onto the blank steps, and the character
 * either walks across or falls. Start records where the choices sit and calls GETQuestion, whose
 * callback parses the JSON into questionlist1–5, sets difficulty and shows the tutorial prompt.
 * The prompt's handlers call resetquestion, which lays out each round through setnum. Update plays
 * the timed intro, fills the steps once every empty flag is cleared, checks them with checkans and
 * animates the outcome from wrongstep. When Level passes 5, resetquestion calls postResult.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Inspector fields hold the scene references. The nested classes give Json.NET the shape of the
/// GET response and of the posted result, and every value in them is a string that this class
/// parses or builds itself.
/// </summary>
public class BridgeGameManager : MonoBehaviour
{
    /// <summary>
    /// Top-level shape of the question response. useLocalData compares status with "success", while
    /// ConvertedReturnGETJSON reads only data.
    /// </summary>
    public class JsonResponse_P197
    {
        public string status { get; set; }
        public ResponseData_StandardAlgorithm data { get; set; }
    }

    /// <summary>
    /// Everything the game reads from a response. questions must hold at least five entries because
    /// the callback indexes 0 to 4. The first entry of planet_top_score becomes the world high
    /// score, and coin_rewards is handed unchanged to the results page.
    /// </summary>
    public class ResponseData_StandardAlgorithm
    {
        public ResponsePlanet_StandardAlgorithm planet { get; set; }
        public ResponseStatus_StandardAlgorithm status { get; set; }
        public ResponseCoinReward coin_rewards { get; set; }
        public List<ResponsePlanetTopScore_StandardAlgorithm> planet_top_score { get; set; }
        public List<ResponseQuestions_StandardAlgorithm> questions { get; set; }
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

    /// <summary>
    /// Only difficulty is read from here; the callback stores it as playerCurrentDifficulty, and
    /// that value is later sent to scoring and to the planet's saved difficulty.
    /// </summary>
    public class ResponseStatus_StandardAlgorithm
    {
        public string star { get; set; }
        public string difficulty { get; set; }
        public string top_score { get; set; }

    }

    /// <summary>
    /// Only score is read, and only from the first entry, when the game is online and the list is
    /// not empty.
    /// </summary>
    public class ResponsePlanetTopScore_StandardAlgorithm
    {
        public string nickname1 { get; set; }
        public string nickname2 { get; set; }
        public string avatar { get; set; }
        public string score { get; set; }
    }

    /// <summary>
    /// One question: the five option strings are parsed with int.Parse into a questionlist, options
    /// 4 and 5 only when difficulty is 3 or more. The first question's difficulty sets the layout
    /// for all five rounds.
    /// </summary>
    public class ResponseQuestions_StandardAlgorithm
    {
        public string id { get; set; }
        public string question_option_1 { get; set; }
        public string question_option_2 { get; set; }
        public string question_option_3 { get; set; }
        public string question_option_4 { get; set; }
        public string question_option_5 { get; set; }
        public string difficulty { get; set; }
    }

    /// <summary>
    /// Body posted by postResult. score comes from the calculated GameResult, while status and both
    /// badges are bool.ToString() output, so they read "True" or "False". answers is the list that
    /// checkans built during play.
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
    /// One recorded attempt: answer is the entered numbers joined by commas, and correct is "1"
    /// when every step matched and "0" otherwise.
    /// </summary>
    public class Answer_StandardAlgorithm
    {
        public string question_id { get; set; }
        public string answer { get; set; }
        public string correct { get; set; }
    }

    /// <summary>
    /// Questions solved outside the tutorial. The win branch of Update raises it before calling
    /// resetquestion, so the fifth question is already counted when postResult reads it. The score
    /// label at the end of Update shows it times 1000.
    /// </summary>
    public int NumOfCorrect;
    public GameObject BGMPlayer;
    public AudioSource SFXAudioSource;
    public UILabel TutorialText;
    public GameObject panelTutorialConfirm;
    public GameObject panelTutorial;
    public GameObject FinishAndContinuetext;

    public Sprite MathlingFall;
    /// <summary>
    /// Fixed tutorial puzzles, one per difficulty. setnum and checkans both read indexes 0 to 4, so
    /// each list needs five entries.
    /// </summary>
    public List<int> TutorialDiff1 = new List<int>();
    public List<int> TutorialDiff2 = new List<int>();
    public List<int> TutorialDiff3 = new List<int>();
    public List<int> TutorialDiff4 = new List<int>();
    public List<int> TutorialDiff5 = new List<int>();
    /// <summary>
    /// While true, checkans records nothing, a wrong answer retries the same puzzle without
    /// advancing Level, and a win waits for any key before the real questions start at Level 1.
    /// </summary>
    public bool tutorial;
    public GameObject panelFeedback;
    public GameObject WinCard;
    public GameObject WrongCard;
    /// <summary>
    /// Value 1 to 5, taken from the first question. Difficulties 1 and 2 use three steps with step
    /// 2 given. Difficulties 3 and 4 use five steps with steps 2 to 4 given. Difficulty 5 uses five
    /// steps with steps 2 and 4 given.
    /// </summary>
    public int difficulty;
    /// <summary>
    /// Current question, 1 to 5, which selects both the questionlist and the JSON question id. The
    /// outcome branches raise it after each round, and the value 6 makes resetquestion post the
    /// result.
    /// </summary>
    public int Level;
    /// <summary>
    /// Two different choice slots, 1 to 4, that receive the correct answers in setnum.
    /// </summary>
    int rand1;
    int rand2;
    /// <summary>
    /// Seconds since the current sequence began. The intro and every outcome branch add frame time
    /// to it and schedule sounds, sprites and tweens against it. resetquestion sets it back to 0,
    /// and so does the end of the intro.
    /// </summary>
    public float time;
    /// <summary>
    /// Drives the pulse of the step 2 and step 4 labels for difficulty 3 and above; AlphaFull marks
    /// the falling half of each pulse.
    /// </summary>
    public float fadetime;
    public bool AlphaFull;
    /// <summary>
    /// Lets the one-time setup of a fall run only on the first frame past its threshold;
    /// resetquestion and Start set it back to true.
    /// </summary>
    private bool setonce;
    /// <summary>
    /// True while the six-second intro sequence in Update is running; resetquestion sets it.
    /// </summary>
    private bool resetAnims;
    /// <summary>
    /// Keeps the splash clip to one play per fall.
    /// </summary>
    private bool watersplash;
    public bool posremember;
    /// <summary>
    /// Both strings go through GameSetting.GetLocalizedString as lookup keys before they are shown.
    /// </summary>
    string CompleteTutorial = "Congratulations, you did it! Keep up the good work!";
    string RetryTutorial = "Don’t give up, Try again";
    /// <summary>
    /// Sequence counters for scheduled sounds. Each value allows one Play once time passes its mark
    /// and then moves to the next value, so every sound fires once even though the checks run on
    /// every frame. resetquestion sets both to 1, and the answer check sets play back to 1.
    /// </summary>
    int play = 1;
    int rocketplay = 1;

    //UI Drag
    public UI2DSprite mathling;
    public Sprite Walk1;
    public Sprite Walk2;
    public Sprite mathlingWinSprite;
    public Sprite StandSprite;

    /// <summary>
    /// Walk frames indexed 0 to 7 by walkToMidAnim, so it needs at least eight sprites.
    /// </summary>
    public List<Sprite> WalkSpritesheest = new List<Sprite>();

    public UI2DSprite TreasureChest;
    public Sprite TreasureClose;
    public Sprite TreasureOpen;

    public GameObject Diamond;
    /// <summary>
    /// Numbers shown on the five steps. checkans parses them with int.Parse, so at check time each
    /// one it reads must hold an integer.
    /// </summary>
    public UILabel step1num;
    public UILabel step2num;
    public UILabel step3num;
    public UILabel step4num;
    public UILabel step5num;
    public UI2DSprite step1;
    public UI2DSprite step2;
    public UI2DSprite step3;
    public UI2DSprite step4;
    public UI2DSprite step5;
    public bool enabledrag;
    /// <summary>
    /// True means the step still waits for a number. resetquestion sets the given and unused steps
    /// to false, and Update copies and checks the answers once all five are false.
    /// </summary>
    public bool step1Empty;
    public bool step2Empty;
    public bool step3Empty;
    public bool step4Empty;
    public bool step5Empty;
    /// <summary>
    /// Result of checkans: 0 while idle, 1 to 5 for the first wrong step, and -1 when every step
    /// matched. Update animates the cases 1, 3, 5 and -1.
    /// </summary>
    public int wrongstep;

    public UIButton resetbutton;

    public Animator StepPanelAnim;
    public Animator SubmitBlockLAnim;
    public Animator SubmitBlockRAnim;
    public Animator mathlingAnim;
    public Animator AnswerINAnim;

    public GameObject answerchoice1;
    public GameObject answerchoice2;
    public GameObject answerchoice3;
    public GameObject answerchoice4;

    /// <summary>
    /// Draggable choices. step is the step number (1 to 5) a choice was dropped on, or 0 when it is
    /// not placed, and childlabel carries its number into the step label.
    /// </summary>
    public BridgeDrag answer1;
    public BridgeDrag answer2;
    public BridgeDrag answer3;
    public BridgeDrag answer4;

    public UILabel ans1label;
    public UILabel ans2label;
    public UILabel ans3label;
    public UILabel ans4label;
    public UILabel userscore;

    private UI2DSprite sprite;

    /// <summary>
    /// World positions of the four choices, captured in Start and restored by resetquestion after
    /// the fill step moves the choices off to (500, 500, 0).
    /// </summary>
    Vector3 ans1defaultpos;
    Vector3 ans2defaultpos;
    Vector3 ans3defaultpos;
    Vector3 ans4defaultpos;

    /// <summary>
    /// Raised by submitanswer or by the fill step in Update, and cleared in the same Update pass
    /// that runs checkans.
    /// </summary>
    public bool checkanswer;
    public string planetID;
    public string gameTitle;

    string GETQuestionUrl;
    string POSTAnswerUrl;

    /// <summary>
    /// Rank names handed to the results page along with the rank index from GameResult.
    /// </summary>
    public string[] rankNameArr = { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };

    /// <summary>
    /// Parsed server response. It stays null until the GET callback runs, and checkans and
    /// postResult read question ids and coin rewards from it.
    /// </summary>
    JsonResponse_P197 sQuestions;

    public int int_QuestionInt;
    bool bool_QuestionCorrect;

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
    public List<AudioClip> SFXClips = new List<AudioClip>();

    int userCorrectCount;
    string playerCurrentDifficulty;
    /// <summary>
    /// One entry per non-tutorial check, in play order, sent as answers in postResult.
    /// </summary>
    List<Answer_StandardAlgorithm> userAnswerArr = new List<Answer_StandardAlgorithm>();

    float multiplier;
    bool isAcquiredSpeedBadge;
    bool isAcquiredAccuracyBadge;
    bool isPassed;
    int rank;
    int userAccuracy;
    int userScore;
    /// <summary>
    /// Countdown in seconds that starts at 240 and loses frame time in every Update from the first
    /// frame. It is not clamped, and whatever remains is passed to the score calculation.
    /// </summary>
    float timeBonus = 240;
    public GameObject panel_TutorialConfirm;

    /// <summary>
    /// Five integers per question. The callback assigns them by index, so each list must already
    /// contain five elements. For difficulty 2 or lower, indexes 3 and 4 are set to 0.
    /// </summary>
    public List<int> questionlist1 = new List<int>();
    public List<int> questionlist2 = new List<int>();
    public List<int> questionlist3 = new List<int>();
    public List<int> questionlist4 = new List<int>();
    public List<int> questionlist5 = new List<int>();

    /// <summary>
    /// Compares the step labels with the expected list for the current round, sets wrongstep, and
    /// outside the tutorial appends one Answer_StandardAlgorithm to userAnswerArr. It is called
    /// once per check from Update.
    /// </summary>
    public void checkans(List<int> questionlist)
    {
        Answer_StandardAlgorithm tempAnswer = new Answer_StandardAlgorithm();

        // Steps 1 to 3 are parsed for every difficulty. Given steps were written by setnum, and
        // blank ones were written by the fill step in Update just before the check.
        int temp1 = int.Parse(step1num.text);
        int temp2 = int.Parse(step2num.text);
        int temp3 = int.Parse(step3num.text);
        // At difficulty 1 or 2 these stay 0 and are compared with the zeros the callback stored in
        // indexes 3 and 4, so steps 4 and 5 always match there.
        int temp4 = 0;
        int temp5 = 0;

        if (!tutorial)
        {
            // Example: steps 4, 8 and 12 give the answer string "4,8,12".
            tempAnswer.answer = temp1.ToString() + "," + temp2.ToString() + "," + temp3.ToString();
        }
        

        // Five-step layouts extend the string, for example "4,8,12,16,20".
        if (difficulty >= 3)
        {
            temp4 = int.Parse(step4num.text);
            temp5 = int.Parse(step5num.text);  

            if (!tutorial)
            {
                tempAnswer.answer += "," + temp4.ToString() + "," + temp5.ToString();
            }
                    
        }
      
        // Level picks the question id by index: Level 3 reads questions[2]. Outside 1 to 5 the id
        // stays null.
        if (Level == 1)
        {
            tempAnswer.question_id = sQuestions.data.questions[0].id;
        }
            

        if (Level == 2)
        {
            tempAnswer.question_id = sQuestions.data.questions[1].id;
        }
            

        if (Level == 3)
        {
            tempAnswer.question_id = sQuestions.data.questions[2].id;
        }

        if (Level == 4)
        {
            tempAnswer.question_id = sQuestions.data.questions[3].id;
        }

        if (Level == 5)
        {
            tempAnswer.question_id = sQuestions.data.questions[4].id;
        }

        // Indexes 0 to 4 are read here and below, so a list with fewer than five entries throws
        // before any comparison.
        Debug.Log(questionlist[0]);
        Debug.Log(questionlist[1]);
        Debug.Log(questionlist[2]);
        Debug.Log(questionlist[3]);
        Debug.Log(questionlist[4]);


        // Only the first mismatch counts, checked from step 1 upward. Example: expected 2, 4, 6
        // and entered 2, 4, 7 gives wrongstep 3 and records "0". Because setnum fills steps 2 and
        // 4 from the same list in every layout, wrongstep 2 or 4 would need a different number
        // written onto a given step.
        if (temp1 != questionlist[0])
        {
            wrongstep = 1;
            if (!tutorial)
            {
                tempAnswer.correct = "0";
                userAnswerArr.Add(tempAnswer);
            }
                    
        }
        else if (temp2 != questionlist[1])
        {
            wrongstep = 2;
            if (!tutorial)
            {
                tempAnswer.correct = "0";
                userAnswerArr.Add(tempAnswer);
            }
                    
        }
        else if (temp3 != questionlist[2])
        {
            wrongstep = 3;

            if (!tutorial)
            {
                tempAnswer.correct = "0";
                userAnswerArr.Add(tempAnswer);
            }
                    
        }
        else if (temp4 != questionlist[3])
        {
            wrongstep = 4;
            if (!tutorial)
            {
                tempAnswer.correct = "0";
                userAnswerArr.Add(tempAnswer);
            }
                    
        }
        else if (temp5 != questionlist[4])
        {
            wrongstep = 5;
            if (!tutorial)
            {
                tempAnswer.correct = "0";
                userAnswerArr.Add(tempAnswer);
            }
                    
        }
        else
        {
            if (!tutorial)
            {
                tempAnswer.correct = "1";
                userAnswerArr.Add(tempAnswer);
            }
            // Every step matched; -1 starts the win sequence in Update.
            wrongstep = -1;
        }
    }

    /// <summary>
    /// Writes the given step numbers and fills the four choice labels: the correct answers go into
    /// random slots and distinct random numbers fill the other slots. It is called by resetquestion
    /// with either a tutorial list or a questionlist.
    /// </summary>
    public void setnum(List<int> questionlist)
    {
        // These given steps match the empty flags that resetquestion sets to false for the same
        // difficulty.
        if (difficulty == 1 || difficulty == 2)
        {
            step2num.text = questionlist[1].ToString();
        }
        if (difficulty == 3 || difficulty == 4)
        {
            step2num.text = questionlist[1].ToString();
            step3num.text = questionlist[2].ToString();
            step4num.text = questionlist[3].ToString();
        }
        if (difficulty == 5)
        {
            step2num.text = questionlist[1].ToString();
            step4num.text = questionlist[3].ToString();
        }

        //difficulty 1,2
        rand1 = UnityEngine.Random.Range(1, 5);
        rand2 = rand1;
        do
        {
            rand2 = UnityEngine.Random.Range(1, 5);
        } while (rand2 == rand1);
        // With three steps the blanks are steps 1 and 3, so the correct choices are entries 0 and
        // 2.
        if (difficulty == 1 || difficulty == 2)
        {
            if (rand1 == 1)
            {
                ans1label.text = questionlist[0].ToString();
            }
            else if (rand1 == 2)
            {
                ans2label.text = questionlist[0].ToString();
            }
            else if (rand1 == 3)
            {
                ans3label.text = questionlist[0].ToString();
            }
            else if (rand1 == 4)
            {
                ans4label.text = questionlist[0].ToString();
            }
            //rand2
            if (rand2 == 1)
            {
                ans1label.text = questionlist[2].ToString();
            }
            else if (rand2 == 2)
            {
                ans2label.text = questionlist[2].ToString();
            }
            else if (rand2 == 3)
            {
                ans3label.text = questionlist[2].ToString();
            }
            else if (rand2 == 4)
            {
                ans4label.text = questionlist[2].ToString();
            }
            // Each free label takes a random value from entry 0 plus 5 up to, but not including,
            // entry 2 plus 5, redrawn until its text differs from the other three labels. Example:
            // 3, 6, 9 draws from 8 to 13, and a draw of 9 repeats because another label already
            // shows 9. A loop ends only when such a value exists in the range.
            if (rand1 != 1 && rand2 != 1)
            {
                do
                {
                    ans1label.text = UnityEngine.Random.Range(questionlist[0] + 5, questionlist[2] + 5).ToString();
                } while (ans1label.text == ans2label.text || ans1label.text == ans3label.text || ans1label.text == ans4label.text);
            }
            if (rand1 != 2 && rand2 != 2)
            {
                do
                {
                    ans2label.text = UnityEngine.Random.Range(questionlist[0] + 5, questionlist[2] + 5).ToString();
                } while (ans2label.text == ans1label.text || ans2label.text == ans3label.text || ans2label.text == ans4label.text);
            }
            if (rand1 != 3 && rand2 != 3)
            {
                do
                {
                    ans3label.text = UnityEngine.Random.Range(questionlist[0] + 5, questionlist[2] + 5).ToString();
                } while (ans3label.text == ans1label.text || ans3label.text == ans2label.text || ans3label.text == ans4label.text);
            }
            if (rand1 != 4 && rand2 != 4)
            {
                do
                {
                    ans4label.text = UnityEngine.Random.Range(questionlist[0] + 5, questionlist[2] + 5).ToString();
                } while (ans4label.text == ans1label.text || ans4label.text == ans2label.text || ans4label.text == ans3label.text);
            }
        }
        //difficulty 3,4
        if (difficulty == 3 || difficulty == 4)
        {
            if (rand1 == 1)
            {
                ans1label.text = questionlist[0].ToString();
            }
            else if (rand1 == 2)
            {
                ans2label.text = questionlist[0].ToString();
            }
            else if (rand1 == 3)
            {
                ans3label.text = questionlist[0].ToString();
            }
            else if (rand1 == 4)
            {
                ans4label.text = questionlist[0].ToString();
            }
            //rand2
            if (rand2 == 1)
            {
                ans1label.text = questionlist[4].ToString();
            }
            else if (rand2 == 2)
            {
                ans2label.text = questionlist[4].ToString();
            }
            else if (rand2 == 3)
            {
                ans3label.text = questionlist[4].ToString();
            }
            else if (rand2 == 4)
            {
                ans4label.text = questionlist[4].ToString();
            }
            if (rand1 != 1 && rand2 != 1)
            {
                do
                {
                    ans1label.text = UnityEngine.Random.Range(questionlist[0] + 5, questionlist[4] + 5).ToString();
                } while (ans1label.text == ans2label.text || ans1label.text == ans3label.text || ans1label.text == ans4label.text);
            }
            if (rand1 != 2 && rand2 != 2)
            {
                do
                {
                    ans2label.text = UnityEngine.Random.Range(questionlist[0] + 5, questionlist[4] + 5).ToString();
                } while (ans2label.text == ans1label.text || ans2label.text == ans3label.text || ans2label.text == ans4label.text);
            }
            if (rand1 != 3 && rand2 != 3)
            {
                do
                {
                    ans3label.text = UnityEngine.Random.Range(questionlist[0] + 5, questionlist[4] + 5).ToString();
                } while (ans3label.text == ans1label.text || ans3label.text == ans2label.text || ans3label.text == ans4label.text);
            }
            if (rand1 != 4 && rand2 != 4)
            {
                do
                {
                    ans4label.text = UnityEngine.Random.Range(questionlist[0] + 5, questionlist[4] + 5).ToString();
                } while (ans4label.text == ans1label.text || ans4label.text == ans2label.text || ans4label.text == ans3label.text);
            }
        }
        //difficulty 5
        if (difficulty == 5)
        {
            // Difficulty 5 has three blanks (1, 3 and 5), so a third slot go is drawn until it
            // differs from both rand1 and rand2. That leaves one label for a distractor.
            int go;
            do
            {
                go = UnityEngine.Random.Range(1, 5);
            } while (rand1 == go || rand2 == go);
            // Here rand1 holds entry 2 and rand2 holds entry 0, the reverse of the other layouts.
            if (rand1 == 1)
            {
                ans1label.text = questionlist[2].ToString();
            }
            else if (rand1 == 2)
            {
                ans2label.text = questionlist[2].ToString();
            }
            else if (rand1 == 3)
            {
                ans3label.text = questionlist[2].ToString();
            }
            else if (rand1 == 4)
            {
                ans4label.text = questionlist[2].ToString();
            }
            //rand2
            if (rand2 == 1)
            {
                ans1label.text = questionlist[0].ToString();
            }
            else if (rand2 == 2)
            {
                ans2label.text = questionlist[0].ToString();
            }
            else if (rand2 == 3)
            {
                ans3label.text = questionlist[0].ToString();
            }
            else if (rand2 == 4)
            {
                ans4label.text = questionlist[0].ToString();
            }
            //go
            if (go == 1)
            {
                ans1label.text = questionlist[4].ToString();
            }
            else if (go == 2)
            {
                ans2label.text = questionlist[4].ToString();
            }
            else if (go == 3)
            {
                ans3label.text = questionlist[4].ToString();
            }
            else if (go == 4)
            {
                ans4label.text = questionlist[4].ToString();
            }
            // The one remaining label draws from entry 2 plus 5 up to, but not including, entry 4
            // plus 5, still distinct from the other three labels.
            if (rand1 != 1 && rand2 != 1 && go != 1)
            {
                do
                {
                    ans1label.text = UnityEngine.Random.Range(questionlist[2] + 5, questionlist[4] + 5).ToString();
                } while (ans1label.text == ans2label.text || ans1label.text == ans3label.text || ans1label.text == ans4label.text);
            }
            if (rand1 != 2 && rand2 != 2 && go != 2)
            {
                do
                {
                    ans2label.text = UnityEngine.Random.Range(questionlist[2] + 5, questionlist[4] + 5).ToString();
                } while (ans2label.text == ans1label.text || ans2label.text == ans3label.text || ans2label.text == ans4label.text);
            }
            if (rand1 != 3 && rand2 != 3 && go != 3)
            {
                do
                {
                    ans3label.text = UnityEngine.Random.Range(questionlist[2] + 5, questionlist[4] + 5).ToString();
                } while (ans3label.text == ans1label.text || ans3label.text == ans2label.text || ans3label.text == ans4label.text);
            }
            if (rand1 != 4 && rand2 != 4 && go != 4)
            {
                do
                {
                    ans4label.text = UnityEngine.Random.Range(questionlist[2] + 5, questionlist[4] + 5).ToString();
                } while (ans4label.text == ans1label.text || ans4label.text == ans2label.text || ans4label.text == ans3label.text);
            }
        }

    }

    // Use this for initialization
    private void Start()	
    {
        // Marks steps 3 and 5 empty, stores the choice positions that resetquestion restores
        // later, and puts the character and chest in their start state. Only then does it request
        // the questions; the board is not laid out until a tutorial prompt handler calls
        // resetquestion.
        enabledrag = true;
        step3Empty = true;
        step5Empty = true;
        ans1defaultpos = answerchoice1.transform.position;
        ans2defaultpos = answerchoice2.transform.position;
        ans3defaultpos = answerchoice3.transform.position;
        ans4defaultpos = answerchoice4.transform.position;
        checkanswer = false;
        wrongstep = 0;
        setonce = true;
        mathling.transform.position = new Vector3(0.009908454f, 4.479861f, 0f);
        mathling.sprite2D = StandSprite;
        TreasureChest.sprite2D = TreasureClose;
        Diamond.SetActive(false);

        GETQuestion();
    }

    /// <summary>
    /// Lowers the step's alpha by the frame's time on every call, and the outcome branches call it
    /// every frame during a fall. Starting from full opacity it fades over about one second.
    /// </summary>
    public void stepFadeOut(UI2DSprite step)
    {
        if (step.color.a != 0.0f)
        {
            step.color = new Vector4(step.color.r, step.color.g, step.color.b, step.color.a - Time.deltaTime);
        }
    }

    /// <summary>
    /// Only raises the flag; the comparison runs in the next Update.
    /// </summary>
    public void submitanswer()
    {
        Debug.Log("check");
        checkanswer = true;
    }

    /// <summary>
    /// Picks a walk frame from time in 0.2-second slots. Later tests override earlier ones, so the
    /// last mark passed wins: at time 1.05 the 1.0 test is the last true one and frame 4 shows. The
    /// cycle runs through frames 0 to 7 twice. Below 0.2 the sprite is left as it was, and after
    /// 3.2 it stays on frame 7.
    /// </summary>
    public void walkToMidAnim()
    {
        mathling.width = 96;
        if (time > 0.2f)
        {
            mathling.sprite2D = WalkSpritesheest[0];
        }
        if (time > 0.4f)
        {
            mathling.sprite2D = WalkSpritesheest[1];
        }
        if (time > 0.6f)
        {
            mathling.sprite2D = WalkSpritesheest[2];
        }
        if (time > 0.8f)
        {
            mathling.sprite2D = WalkSpritesheest[3];
        }
        if (time > 1.0f)
        {
            mathling.sprite2D = WalkSpritesheest[4];
        }
        if (time > 1.2f)
        {
            mathling.sprite2D = WalkSpritesheest[5];
        }
        if (time > 1.4f)
        {
            mathling.sprite2D = WalkSpritesheest[6];
        }
        if (time > 1.6f)
        {
            mathling.sprite2D = WalkSpritesheest[7];
        }
        if (time > 1.8f)
        {
            mathling.sprite2D = WalkSpritesheest[0];
        }
        if (time > 2.0f)
        {
            mathling.sprite2D = WalkSpritesheest[1];
        }
        if (time > 2.2f)
        {
            mathling.sprite2D = WalkSpritesheest[2];
        }
        if (time > 2.4f)
        {
            mathling.sprite2D = WalkSpritesheest[3];
        }
        if (time > 2.6f)
        {
            mathling.sprite2D = WalkSpritesheest[4];
        }
        if (time > 2.8f)
        {
            mathling.sprite2D = WalkSpritesheest[5];
        }
        if (time > 3.0f)
        {
            mathling.sprite2D = WalkSpritesheest[6];
        }
        if (time > 3.2f)
        {
            mathling.sprite2D = WalkSpritesheest[7];
        }
    }
    /// <summary>
    /// Prepares the next round or a retry. It restores colors, choices, labels, the character and
    /// the chest, restarts the intro, marks the given steps as filled and calls setnum. It also
    /// posts the final result once Level is past 5.
    /// </summary>
    public void resetquestion()
    {
        watersplash = false;
        this.TutorialText.text = GameSetting.GetLocalizedString("Drag and drop the holoboards onto the answer spaces provided.");
        rocketplay = 1;
        play = 1;
        StepPanelAnim.gameObject.SetActive(false);
        // Wrong answers fade a step with stepFadeOut, so every step is made opaque again here.
        step1.color = new Vector4(1, 1, 1, 1);
        step2.color = new Vector4(1, 1, 1, 1);
        step3.color = new Vector4(1, 1, 1, 1);
        step4.color = new Vector4(1, 1, 1, 1);
        step5.color = new Vector4(1, 1, 1, 1);
        StepPanelAnim.gameObject.SetActive(true);
        StepPanelAnim.enabled = true;
        mathlingAnim.Play("MathlingEnterScene");

        // Level reaches 6 only after the fifth question, so the result is posted once here. The
        // rest of the method still runs, but no branch below matches Level 6, so setnum is
        // skipped.
        if (Level > 5)
        {
            postResult();
            SFXAudioSource.mute = true;
            BGMPlayer.SetActive(false);
        }
        
        AnswerINAnim.enabled = true;
        AnswerINAnim.Play("New State");
        // These lines restart the intro in Update from time 0. Setting wrongstep to 0 stops every
        // outcome branch, and setonce rearms the one-time fall setup.
        resetAnims = true;
        time = 0;
        wrongstep = 0;
        setonce = true;

        time = 0f;
        answerchoice1.transform.position = ans1defaultpos;
        answerchoice2.transform.position = ans2defaultpos;
        answerchoice3.transform.position = ans3defaultpos;
        answerchoice4.transform.position = ans4defaultpos;
        // Every step starts empty and blank; the difficulty block below then marks the given ones
        // as filled.
        step1Empty = true;
        step1num.text = string.Empty;
        step2Empty = true;
        step2num.text = string.Empty;
        step3Empty = true;
        step3num.text = string.Empty;
        step4Empty = true;
        step4num.text = string.Empty;
        step5Empty = true;
        step5num.text = string.Empty;
        mathlingAnim.enabled = true;
        mathling.transform.localPosition = new Vector3(-802f, -92f, 0f);

        mathling.transform.localRotation = Quaternion.Euler(0, 0, 0);
        // Step 0 detaches each choice from any step, so the fill block in Update copies nothing
        // stale.
        answer1.step = 0;
        answer2.step = 0;
        answer3.step = 0;
        answer4.step = 0;
        answer1.childlabel.text = null;
        answer2.childlabel.text = null;
        answer3.childlabel.text = null;
        answer4.childlabel.text = null;
        mathling.sprite2D = StandSprite;
        // This world position is assigned after the local position above, so this one is the
        // position that holds when the method returns.
        mathling.transform.position = new Vector3(0.009908454f, 4.479861f, 0f);

        mathling.sprite2D = StandSprite;

        TreasureChest.sprite2D = TreasureClose;
        // The tutorial win squashes the chest's y scale to 0.02, so the scale is restored here.
        TreasureChest.transform.localScale = new Vector3(0.03f, 0.03f, 0f);
        Diamond.SetActive(false);

        
        // Given and unused steps count as filled, so the fill check in Update waits only for the
        // blanks. Difficulties 1 and 2 leave steps 1 and 3 blank, 3 and 4 leave steps 1 and 5, and
        // 5 leaves steps 1, 3 and 5.
        if (difficulty == 1 || difficulty == 2)
        {
            step2Empty = false;
            step4Empty = false;
            step5Empty = false;
        }
        else if (difficulty == 3 || difficulty == 4)
        {
            step2Empty = false;
            step3Empty = false;
            step4Empty = false;
        }
        else if (difficulty == 5)
        {
            step2Empty = false;
            step4Empty = false;
        }

        // The tutorial clears the labels again and applies the same flags with that difficulty's
        // fixed TutorialDiff list instead of a server question.
        if (tutorial)
        {
            step1Empty = true;
            step1num.text = null;
            step2Empty = true;
            step2num.text = null;
            step3Empty = true;
            step3num.text = null;
            step4Empty = true;
            step4num.text = null;
            step5Empty = true;
            step5num.text = null;

            if(difficulty == 1)
            {              
                setnum(TutorialDiff1);
                step2Empty = false;
                step4Empty = false;
                step5Empty = false;
            }
            if (difficulty == 2)
            {
                setnum(TutorialDiff2);
                step2Empty = false;
                step4Empty = false;
                step5Empty = false;
            }
            if (difficulty == 3)
            {
                setnum(TutorialDiff3);
                step2Empty = false;
                step3Empty = false;
                step4Empty = false;
            }
            if (difficulty == 4)
            {
                setnum(TutorialDiff4);
                step2Empty = false;
                step3Empty = false;
                step4Empty = false;
            }
            if (difficulty == 5)
            {
                setnum(TutorialDiff5);
                step2Empty = false;
                step4Empty = false;
            }

        }
        // Level chooses which question is laid out; at Level 6 nothing is chosen.
        if (!tutorial)
        {

            if (Level == 1)
            {
                Debug.Log("ff");
                setnum(questionlist1);
            }
            if (Level == 2)
            {
                Debug.Log("ff");
                setnum(questionlist2);
            }
            if (Level == 3)
            {
                setnum(questionlist3);
            }
            if (Level == 4)
            {
                setnum(questionlist4);
            }
            if (Level == 5)
            {
                setnum(questionlist5);
            }
          

        }

    }

    /// <summary>
    /// Starts the tutorial at the current difficulty. Level keeps the value 1 set by the callback,
    /// and the tutorial win sets it to 1 again.
    /// </summary>
    public void tutorialconfirm()
    {
        tutorial = true;
        resetquestion();
        panelTutorialConfirm.SetActive(false);
        panelTutorial.SetActive(true);
    }

    /// <summary>
    /// Skips the tutorial and lays out question 1 right away.
    /// </summary>
    public void tutorialdeny()
    {
        tutorial = false;
        Level = 1;
        resetquestion();
        panelTutorialConfirm.SetActive(false);
    }

    /// <summary>
    /// Starts the asynchronous question request for this planet. The difficulty comes from
    /// PlayerPrefs "playerSelectedDiff", which defaults to the text "NULL", and the reply arrives
    /// in ConvertedReturnGETJSON.
    /// </summary>
    public void GETQuestion()
    {
        ServerRequest myGETRequest = new ServerRequest();
        myGETRequest.Callback_GET += ConvertedReturnGETJSON;

        StartCoroutine(myGETRequest.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    /// <summary>
    /// Handles the GET reply. It parses the JSON, stores the difficulty, shows the high score,
    /// copies all five questions into questionlist1–5, sizes the board and shows the tutorial
    /// prompt. Any missing question or non-numeric option throws during parsing.
    /// </summary>
    private void ConvertedReturnGETJSON(string jsonStr){
        print("jsonStr : " + jsonStr);

        sQuestions = JsonConvert.DeserializeObject<JsonResponse_P197>(jsonStr);

        // Two difficulties are kept: the status one, as a string, goes to GameSetting and scoring,
        // while the int field used for the layout is read below from the first question.
        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

        // Offline, the label shows "Offline", and postResult later passes that same text to the
        // results page.
        if (GameSetting.isOnline())
        {
            if(sQuestions.data.planet_top_score.Count != 0)
            {
                label_HighScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
                panel_Results.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
            }
           
        }
        else
        {
            label_HighScore.GetComponent<UILabel>().text = "Offline";
        }

        difficulty = int.Parse(sQuestions.data.questions[0].difficulty);

        panel_Loading.SetActive(false);
        BGMPlayer.SetActive(true);

        // Five-step layouts take all five options of each question.
        if (difficulty >= 3)
        {
            questionlist1[0] = int.Parse(sQuestions.data.questions[0].question_option_1);
            questionlist1[1] = int.Parse(sQuestions.data.questions[0].question_option_2);
            questionlist1[2] = int.Parse(sQuestions.data.questions[0].question_option_3);
            questionlist1[3] = int.Parse(sQuestions.data.questions[0].question_option_4);
            questionlist1[4] = int.Parse(sQuestions.data.questions[0].question_option_5);


            questionlist2[0] = int.Parse(sQuestions.data.questions[1].question_option_1);
            questionlist2[1] = int.Parse(sQuestions.data.questions[1].question_option_2);
            questionlist2[2] = int.Parse(sQuestions.data.questions[1].question_option_3);
            questionlist2[3] = int.Parse(sQuestions.data.questions[1].question_option_4);
            questionlist2[4] = int.Parse(sQuestions.data.questions[1].question_option_5);

            questionlist3[0] = int.Parse(sQuestions.data.questions[2].question_option_1);
            questionlist3[1] = int.Parse(sQuestions.data.questions[2].question_option_2);
            questionlist3[2] = int.Parse(sQuestions.data.questions[2].question_option_3);
            questionlist3[3] = int.Parse(sQuestions.data.questions[2].question_option_4);
            questionlist3[4] = int.Parse(sQuestions.data.questions[2].question_option_5);

            questionlist4[0] = int.Parse(sQuestions.data.questions[3].question_option_1);
            questionlist4[1] = int.Parse(sQuestions.data.questions[3].question_option_2);
            questionlist4[2] = int.Parse(sQuestions.data.questions[3].question_option_3);
            questionlist4[3] = int.Parse(sQuestions.data.questions[3].question_option_4);
            questionlist4[4] = int.Parse(sQuestions.data.questions[3].question_option_5);

            questionlist5[0] = int.Parse(sQuestions.data.questions[4].question_option_1);
            questionlist5[1] = int.Parse(sQuestions.data.questions[4].question_option_2);
            questionlist5[2] = int.Parse(sQuestions.data.questions[4].question_option_3);
            questionlist5[3] = int.Parse(sQuestions.data.questions[4].question_option_4);
            questionlist5[4] = int.Parse(sQuestions.data.questions[4].question_option_5);

        }
        else {
            // Three-step layouts store 0 in indexes 3 and 4, which matches the 0 that checkans
            // uses for the missing steps 4 and 5.
            questionlist1[0] = int.Parse(sQuestions.data.questions[0].question_option_1);
            questionlist1[1] = int.Parse(sQuestions.data.questions[0].question_option_2);
            questionlist1[2] = int.Parse(sQuestions.data.questions[0].question_option_3);
            questionlist1[3] = 0;
            questionlist1[4] = 0;
           

            questionlist2[0] = int.Parse(sQuestions.data.questions[1].question_option_1);
            questionlist2[1] = int.Parse(sQuestions.data.questions[1].question_option_2);
            questionlist2[2] = int.Parse(sQuestions.data.questions[1].question_option_3);
            questionlist2[3] = 0;
            questionlist2[4] = 0;

            questionlist3[0] = int.Parse(sQuestions.data.questions[2].question_option_1);
            questionlist3[1] = int.Parse(sQuestions.data.questions[2].question_option_2);
            questionlist3[2] = int.Parse(sQuestions.data.questions[2].question_option_3);
            questionlist3[3] = 0;
            questionlist3[4] = 0;

            questionlist4[0] = int.Parse(sQuestions.data.questions[3].question_option_1);
            questionlist4[1] = int.Parse(sQuestions.data.questions[3].question_option_2);
            questionlist4[2] = int.Parse(sQuestions.data.questions[3].question_option_3);
            questionlist4[3] = 0;
            questionlist4[4] = 0;

            questionlist5[0] = int.Parse(sQuestions.data.questions[4].question_option_1);
            questionlist5[1] = int.Parse(sQuestions.data.questions[4].question_option_2);
            questionlist5[2] = int.Parse(sQuestions.data.questions[4].question_option_3);
            questionlist5[3] = 0;
            questionlist5[4] = 0;
        }

        // Play begins at question 1 once the player answers the tutorial prompt.
        Level = 1;

        panelTutorialConfirm.SetActive(true);

        // Three-step layouts hide steps 4 and 5 entirely.
        if (difficulty <= 2)
        {
            step4.gameObject.SetActive(false);
            step5.gameObject.SetActive(false);
        }
        

        // Five-step layouts narrow steps 1 to 3 and all four choices to 120 so that five steps
        // fit.
        if (difficulty >= 3)
        {
            step1.width = 120;
            step2.width = 120;
            step3.width = 120;
            answer1.GetComponent<UI2DSprite>().width = 120;
            answer2.GetComponent<UI2DSprite>().width = 120;
            answer3.GetComponent<UI2DSprite>().width = 120;
            answer4.GetComponent<UI2DSprite>().width = 120;

        }
        if (difficulty == 5)
        {
            this.TutorialText.text = GameSetting.GetLocalizedString("Drag and drop the holoboards onto the answer spaces provided.");
        }

    }

    //use recovery(offline) data
    private void useLocalData()
    {
        Debug.Log("Use LocalData");
        // Loads cached JSON keyed by planet and playerCurrentDifficulty, so
        // playerCurrentDifficulty must be set first. A status other than "success" is only logged,
        // and execution continues.
        string jsonStr = GameSetting.GetLocalData(planetID, playerCurrentDifficulty);
        sQuestions = JsonConvert.DeserializeObject<JsonResponse_P197>(jsonStr);
        if (sQuestions.status.ToString() != "success")
        {
            NGUIDebug.Log("Not able to get local Data " + planetID);
        }

        label_HighScore.GetComponent<UILabel>().text = "Offline";
        panel_Results.GetComponent<ResultPageScript>().setWorldScore("Offline");
    }

    private void postResult(){
        // Called from resetquestion once Level passes 5. It computes the final score, posts it
        // with every recorded answer and opens the results page.
        BGMPlayer.SetActive(false);

        Debug.Log("game end and calculating score");
        GameResult gr = new GameResult();

        // Passes the literal id 203, the difficulty string, the number solved out of 5 questions,
        // the remaining timeBonus and 60. The same literal id goes to setScore below.
        gr = GameUtilZap.calculateGameResult(203.ToString(), playerCurrentDifficulty,
                                    NumOfCorrect, 5, timeBonus, 60);

        print("gr.userScore : " + gr.userScore);

        JsonResult_StandardAlgorithm jr = new JsonResult_StandardAlgorithm();
        JSON_StandardAlgorithm_Badges jb = new JSON_StandardAlgorithm_Badges();

        jb.accuracy = gr.isAcquiredAccuracyBadge.ToString();
        jb.speed = gr.isAcquiredSpeedBadge.ToString();

        jr.score = gr.userScore.ToString();
        jr.status = gr.isPassed.ToString();
        jr.difficulty = difficulty.ToString();
        jr.badges = jb;

        // Holds one entry per non-tutorial check, in the order the questions were played.
        jr.answers = userAnswerArr;

        string json = JsonConvert.SerializeObject(jr);

        ServerRequest myPOSTRequest = new ServerRequest();
        myPOSTRequest.Callback_POST += sr_PostCallBack;
        // The post runs as a coroutine, and the results page opens immediately without waiting for
        // the reply.
        StartCoroutine(myPOSTRequest.wwwPOSTGameResult(planetID.ToString(), json));

        //tell player the final result
        panel_Results.SetActive(true);

        // The high score passed here is the label text, which may be a number from the server or
        // "Offline".
        panel_Results.GetComponent<ResultPageScript>().setScore("203", gr.userAccuracy, gr.userScore, gr.rank,
            gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, difficulty.ToString(), "Holobridge", rankNameArr,label_HighScore.GetComponent<UILabel>().text,sQuestions.data.coin_rewards);
    }

    /// <summary>
    /// The server's reply is only logged.
    /// </summary>
    private void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }

	// Update is called once per frame
	void Update ()
    {
        // Counts down on every frame, including loading and the tutorial, and is never reset in
        // this file.
        timeBonus -= Time.deltaTime;

        // Intro sequence, six seconds from resetquestion. The character walks in with three clip-3
        // sounds in the first 1.1 seconds and then stands. The step panel animation for the layout
        // plays, the choices slide in from 4.2 seconds, and at 6 seconds the animators stop and
        // time returns to 0.
        if (resetAnims)
        {
            time += Time.deltaTime;
            if(time <= 1.1f)
            {
                walkToMidAnim();
                SFXAudioSource.clip = SFXClips[3];
                if (play == 1 && time >= 0.0f)
                {
                    SFXAudioSource.Play();
                    play = 2;
                }
                if (play == 2 && time >= 0.4f)
                {
                    SFXAudioSource.Play();
                    play = 3;
                }
                if (play == 3 && time >= 0.8f)
                {
                    SFXAudioSource.Play();
                    play = 4;
                }
            }
            else
            {
                mathling.width = 140;
                mathling.sprite2D = StandSprite;
            }

            
            // Each layout plays clip 0 once per given step before 4 seconds: once for difficulties
            // 1 and 2, twice for difficulty 5 and three times for 3 and 4. It then plays the clip
            // four times from 4.0 to 4.9 seconds, one for each choice sliding in.
            if (difficulty == 1 || difficulty == 2)
            {
                SFXAudioSource.clip = SFXClips[0];
                StepPanelAnim.SetBool("Diff12", true);
                StepPanelAnim.Play("Diff12QuestionIN");
                if (rocketplay == 1 && time >= 1.5f)
                {
                    SFXAudioSource.Play();
                    rocketplay = 2;
                }
                if (rocketplay == 2 && time >= 4.0f)
                {
                    SFXAudioSource.Play();
                    rocketplay = 3;
                }
                if (rocketplay == 3 && time >= 4.3f)
                {
                    SFXAudioSource.Play();
                    rocketplay = 4;
                }
                if (rocketplay == 4 && time >= 4.6f)
                {
                    SFXAudioSource.Play();
                    rocketplay = 5;
                }
                if (rocketplay == 5 && time >= 4.9f)
                {
                    SFXAudioSource.Play();
                    rocketplay = 6;
                }
            }
            else if (difficulty == 5)
            {
                SFXAudioSource.clip = SFXClips[0];
                StepPanelAnim.SetBool("Diff5", true);
                StepPanelAnim.Play("Diff5QuestionIN");
                if (rocketplay == 1 && time >= 1.5f)
                {
                    SFXAudioSource.Play();
                    rocketplay = 2;
                }
                if (rocketplay == 2 && time >= 2.0f)
                {
                    SFXAudioSource.Play();
                    rocketplay = 3;
                }
                if (rocketplay == 3 && time >= 4.0f)
                {
                    SFXAudioSource.Play();
                    rocketplay = 4;
                }
                if (rocketplay == 4 && time >= 4.3f)
                {
                    SFXAudioSource.Play();
                    rocketplay = 5;
                }
                if (rocketplay == 5 && time >= 4.6f)
                {
                    SFXAudioSource.Play();
                    rocketplay = 6;
                }
                if (rocketplay == 6 && time >= 4.9f)
                {
                    SFXAudioSource.Play();
                    rocketplay = 7;
                }
            }
            else if (difficulty == 3 || difficulty == 4)
            {
                SFXAudioSource.clip = SFXClips[0];
                StepPanelAnim.SetBool("Diff34", true);
                StepPanelAnim.Play("Diff34QuestionIN");
                if (rocketplay == 1 && time >= 1.5f)
                {
                    SFXAudioSource.Play();
                    rocketplay = 2;
                }
                if (rocketplay == 2 && time >= 2.0f)
                {
                    SFXAudioSource.Play();
                    rocketplay = 3;
                }
                if (rocketplay == 3 && time >= 2.5f)
                {
                    SFXAudioSource.Play();
                    rocketplay = 4;
                }
                if (rocketplay == 4 && time >= 4.0f)
                {
                    SFXAudioSource.Play();
                    rocketplay = 5;
                }
                if (rocketplay == 5 && time >= 4.3f)
                {
                    SFXAudioSource.Play();
                    rocketplay = 6;
                }
                if (rocketplay == 6 && time >= 4.6f)
                {
                    SFXAudioSource.Play();
                    rocketplay = 7;
                }
                if (rocketplay == 7 && time >= 4.9f)
                {
                    SFXAudioSource.Play();
                    rocketplay = 8;
                }
            }
            if (time >= 4.2f)
            {
                AnswerINAnim.Play("AnswerIn");
            }
            if (time >= 6.0f)
            {
                AnswerINAnim.enabled = false;
                posremember = true;
                StepPanelAnim.enabled = false;
                resetAnims = false;
                // Resetting time here lets the outcome branches start their schedules from 0.
                time = 0;
            }
        }


        // Pulses the given labels on steps 2 and 4 at difficulty 3 and above. After 10 seconds,
        // alpha rises by frame time until it reaches 1, then falls until it reaches 0, and the
        // 10-second wait starts again. From the second cycle on, those labels stay near
        // transparent between pulses. Neither fadetime nor the alpha is reset between rounds.
        if (difficulty >= 3)
        {
            fadetime += Time.deltaTime;
            if (fadetime >= 10.0F && !AlphaFull)
            {
                step2num.color = new Vector4(1, 1, 1, step2num.color.a + Time.deltaTime);
                step4num.color = new Vector4(1, 1, 1, step4num.color.a + Time.deltaTime);
                if (step2num.color.a >= 1.0f)
                {
                    AlphaFull = true;
                }
            }
            if (AlphaFull)
            {
                step2num.color = new Vector4(1, 1, 1, step2num.color.a - Time.deltaTime);
                step4num.color = new Vector4(1, 1, 1, step4num.color.a - Time.deltaTime);
                if (step2num.color.a <= 0.0f)
                {
                    AlphaFull = false;
                    fadetime = 0;
                }
            }
        }

        // Runs once every step counts as filled. It copies each placed choice's number into the
        // step it was dropped on, makes that step opaque and moves the choice off to (500, 500,
        // 0). If two choices name the same step, the later answer in this order wins.
        if (!step1Empty && !step2Empty && !step3Empty && !step4Empty && !step5Empty)
        {
            StepPanelAnim.enabled = false;
            if (answer1.step == 1)
            {
                step1num.text = answer1.childlabel.text;
                
                step1.color = new Vector4(1, 1, 1, 1);
                answerchoice1.transform.position = new Vector3(500, 500, 0);
               
            }
            if (answer1.step == 2)
            {
                step2num.text = answer1.childlabel.text;
                
                step2.color = new Vector4(1, 1, 1, 1);
                answerchoice1.transform.position = new Vector3(500, 500, 0);
            }
            if (answer1.step == 3)
            {
                step3num.text = answer1.childlabel.text;
                
                step3.color = new Vector4(1, 1, 1, 1);
                answerchoice1.transform.position = new Vector3(500, 500, 0);
            }
            if (answer1.step == 4)
            {
                step4num.text = answer1.childlabel.text;
                
                step4.color = new Vector4(1, 1, 1, 1);
                answerchoice1.transform.position = new Vector3(500, 500, 0);
            }
            if (answer1.step == 5)
            {
                step5num.text = answer1.childlabel.text;
                
                step5.color = new Vector4(1, 1, 1, 1);
                answerchoice1.transform.position = new Vector3(500, 500, 0);
            }
            if (answer2.step == 1)
            {
                step1num.text = answer2.childlabel.text;
                
                step1.color = new Vector4(1, 1, 1, 1);
                answerchoice2.transform.position = new Vector3(500, 500, 0);
            }
            if (answer2.step == 2)
            {
                step2num.text = answer2.childlabel.text;
                
                step2.color = new Vector4(1, 1, 1, 1);
                answerchoice2.transform.position = new Vector3(500, 500, 0);
            }
            if (answer2.step == 3)
            {
                step3num.text = answer2.childlabel.text;
               
                step3.color = new Vector4(1, 1, 1, 1);
                answerchoice2.transform.position = new Vector3(500, 500, 0);
            }
            if (answer2.step == 4)
            {
                step4num.text = answer2.childlabel.text;
                
                step4.color = new Vector4(1, 1, 1, 1);
                answerchoice2.transform.position = new Vector3(500, 500, 0);
            }
            if (answer2.step == 5)
            {
                step5num.text = answer2.childlabel.text;
                
                step5.color = new Vector4(1, 1, 1, 1);
                answerchoice2.transform.position = new Vector3(500, 500, 0);
            }
            if (answer3.step == 1)
            {
                step1num.text = answer3.childlabel.text;
                
                step1.color = new Vector4(1, 1, 1, 1);
                answerchoice3.transform.position = new Vector3(500, 500, 0);
            }
            if (answer3.step == 2)
            {
                step2num.text = answer3.childlabel.text;
                
                step2.color = new Vector4(1, 1, 1, 1);
                answerchoice3.transform.position = new Vector3(500, 500, 0);
            }
            if (answer3.step == 3)
            {
                step3num.text = answer3.childlabel.text;
               
                step3.color = new Vector4(1, 1, 1, 1);
                answerchoice3.transform.position = new Vector3(500, 500, 0);
            }
            if (answer3.step == 4)
            {
                step4num.text = answer3.childlabel.text;
               
                step4.color = new Vector4(1, 1, 1, 1);
                answerchoice3.transform.position = new Vector3(500, 500, 0);
            }
            if (answer3.step == 5)
            {
                step5num.text = answer3.childlabel.text;
                
                step5.color = new Vector4(1, 1, 1, 1);
                answerchoice3.transform.position = new Vector3(500, 500, 0);
            }
            if (answer4.step == 1)
            {
                step1num.text = answer4.childlabel.text;
                
                step1.color = new Vector4(1, 1, 1, 1);
                answerchoice4.transform.position = new Vector3(500, 500, 0);
            }
            if (answer4.step == 2)
            {
                step2num.text = answer4.childlabel.text;
               
                step2.color = new Vector4(1, 1, 1, 1);
                answerchoice4.transform.position = new Vector3(500, 500, 0);
            }
            if (answer4.step == 3)
            {
                step3num.text = answer4.childlabel.text;
               
                step3.color = new Vector4(1, 1, 1, 1);
                answerchoice4.transform.position = new Vector3(500, 500, 0);
            }
            if (answer4.step == 4)
            {
                step4num.text = answer4.childlabel.text;
                
                step4.color = new Vector4(1, 1, 1, 1);
                answerchoice4.transform.position = new Vector3(500, 500, 0);
            }
            if (answer4.step == 5)
            {
                step5num.text = answer4.childlabel.text;
               
                step5.color = new Vector4(1, 1, 1, 1);
                answerchoice4.transform.position = new Vector3(500, 500, 0);
            }
            // Setting step1Empty back to true stops this block from firing again on the next
            // frame; resetquestion clears it for the next round.
            checkanswer = true;
            step1Empty = true;
        }

        // The tutorial checks against its fixed list for the difficulty, and real play checks
        // against the Level's list. The play counter is restarted here, so the outcome branch's
        // footstep schedule begins from its first sound.
        if(checkanswer)
        {
            if (tutorial)
            {
                if (difficulty == 1)
                {
                    checkans(TutorialDiff1);
                }
                else if (difficulty == 2)
                {
                   checkans(TutorialDiff2);
                }
                else if (difficulty == 3)
                {
                   checkans(TutorialDiff3);
                }
                else if (difficulty == 4)
                {
                   checkans(TutorialDiff4);
                }
                else if (difficulty == 5)
                {
                    checkans(TutorialDiff5);
                }
            }
            else
            {
                if (Level == 1)
                {
                    checkans(questionlist1);
                }
                else if (Level == 2)
                {
                    checkans(questionlist2);
                }
                else if (Level == 3)
                {
                    checkans(questionlist3);
                }
                else if (Level == 4)
                {
                    checkans(questionlist4);
                }
                else if (Level == 5)
                {
                    checkans(questionlist5);
                }
            }
            
            checkanswer = false;
            play = 1;
            mathlingAnim.Play("MathlingCrossBridge");
        }

        // Wrong first step: the character walks, falls at the first step, the splash plays and the
        // wrong card shows. At 4 seconds the game moves to the next question, or in the tutorial
        // it retries the same puzzle.
        if (wrongstep == 1)
        {
            Debug.Log("Wrong1");
            time += Time.deltaTime;
            if (!tutorial)
            {
                walkToMidAnim();

                if (difficulty == 1 || difficulty == 2)
                {
                    if (play == 1 && time >= 0.0f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 2;
                    }
                    if (play == 2 && time >= 0.4f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 3;
                    }
                    // Three-step layouts fall at 0.5 seconds after two footsteps, at x -202.8. The
                    // narrower five-step layouts fall at 0.33 seconds after one footstep, at x
                    // -281 (next block).
                    if (time >= 0.5f)
                    {
                        mathling.sprite2D = MathlingFall;
                        stepFadeOut(step1);
                        // Runs once per fall. It plays clip 1, stops the Animator so it no longer
                        // drives the character, and then lets the one-second tweens tilt the
                        // character to 55 degrees and drop it to y -1050.
                        if (setonce)
                        {
                            SFXAudioSource.clip = SFXClips[1];
                            SFXAudioSource.Play();
                            mathlingAnim.Play("New State");
                            mathlingAnim.enabled = false;
                            mathling.sprite2D = MathlingFall;
                            mathling.gameObject.transform.localPosition = new Vector3(-202.8f, -92.0f, 0.0F);
                            TweenRotation.Begin(mathling.gameObject, 1.0f, Quaternion.Euler(0.0F, 0.0F, 55.0f));
                            TweenPosition.Begin(mathling.gameObject, 1.0f, new Vector3(-202.8f, -1050.0f, 0.0f));
                            setonce = false;
                            panelFeedback.SetActive(true);
                            WrongCard.SetActive(true);
                        }
                    }
                }
                if (difficulty >= 3)
                {
                    if (play == 1 && time >= 0.0f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 2;
                    }
                    if (time >= 0.33f)
                    {
                        mathling.sprite2D = MathlingFall;
                        stepFadeOut(step1);
                        if (setonce)
                        {
                            SFXAudioSource.clip = SFXClips[1];
                            SFXAudioSource.Play();
                            mathlingAnim.Play("New State");
                            mathlingAnim.enabled = false;
                            mathling.sprite2D = MathlingFall;
                            mathling.gameObject.transform.localPosition = new Vector3(-281f, -92.0f, 0.0F);
                            TweenRotation.Begin(mathling.gameObject, 1.0f, Quaternion.Euler(0.0F, 0.0F, 55.0f));
                            TweenPosition.Begin(mathling.gameObject, 1.0f, new Vector3(-281f, -1050.0f, 0.0f));
                            setonce = false;
                            panelFeedback.SetActive(true);
                            WrongCard.SetActive(true);
                        }
                    }
                }
                
                if(time >= 2.2f && !watersplash)
                {
                    SFXAudioSource.clip = SFXClips[2];
                    SFXAudioSource.Play();
                    watersplash = true;
                }
                // Level is raised before resetquestion, so finishing question 5 makes Level 6 and
                // posts the result.
                if (time >= 4.0f)
                {
                    Level += 1;
                    resetquestion();
                    WrongCard.SetActive(false);
                    panelFeedback.SetActive(false);
                    
                    // After the increment, Level - 2 is the finished question counted from 0:
                    // finishing question 1 gives Level 2, so index 0 is marked wrong.
                    object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(Level - 2, false);   
                    

                }
            }
            else
            {
                // Tutorial version of the first-step fall. It uses the same positions, but the
                // splash comes at 2.4 seconds and the round retries without any change to Level.
                walkToMidAnim();
                if (difficulty == 1 || difficulty == 2)
                {
                    
                    if (time >= 0.5f)
                    {
                        if (play == 1 && time >= 0.0f)
                        {
                            SFXAudioSource.clip = SFXClips[3];
                            SFXAudioSource.Play();
                            play = 2;
                        }
                        if (play == 2 && time >= 0.4f)
                        {
                            SFXAudioSource.clip = SFXClips[3];
                            SFXAudioSource.Play();
                            play = 3;
                        }
                        mathling.sprite2D = MathlingFall;
                        stepFadeOut(step1);
                        if (setonce)
                        {
                            SFXAudioSource.clip = SFXClips[1];
                            SFXAudioSource.Play();
                            mathlingAnim.Play("New State");
                            mathlingAnim.enabled = false;
                            mathling.sprite2D = MathlingFall;
                            mathling.gameObject.transform.localPosition = new Vector3(-202.8f, -92.0f, 0.0F);
                            TweenRotation.Begin(mathling.gameObject, 1.0f, Quaternion.Euler(0.0F, 0.0F, 55.0f));
                            TweenPosition.Begin(mathling.gameObject, 1.0f, new Vector3(-202.8f, -1050.0f, 0.0f));
                            setonce = false;
                            panelFeedback.SetActive(true);
                            WrongCard.SetActive(true);
                        }
                    }
                }
                if (difficulty >= 3)
                {
                    if (play == 1 && time >= 0.0f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 2;
                    }
                    if (time >= 0.33f)
                    {
                        mathling.sprite2D = MathlingFall;
                        stepFadeOut(step1);
                        if (setonce)
                        {
                            SFXAudioSource.clip = SFXClips[1];
                            SFXAudioSource.Play();
                            mathlingAnim.Play("New State");
                            mathlingAnim.enabled = false;
                            mathling.sprite2D = MathlingFall;
                            mathling.gameObject.transform.localPosition = new Vector3(-281f, -92.0f, 0.0F);
                            TweenRotation.Begin(mathling.gameObject, 1.0f, Quaternion.Euler(0.0F, 0.0F, 55.0f));
                            TweenPosition.Begin(mathling.gameObject, 1.0f, new Vector3(-281f, -1050.0f, 0.0f));
                            setonce = false;
                            panelFeedback.SetActive(true);
                            WrongCard.SetActive(true);
                        }
                    }
                }
                 
                if (time >= 2.4f && !watersplash)
                {
                    SFXAudioSource.clip = SFXClips[2];
                    SFXAudioSource.Play();
                    watersplash = true;
                }
                // Retry in the tutorial. The character's local position and its Animator are set
                // again after resetquestion, so this local position overrides the world position
                // that resetquestion assigns last.
                if (time >= 4.0f)
                {
                    
                    this.TutorialText.text = GameSetting.GetLocalizedString(RetryTutorial);
                    resetquestion();
                    WrongCard.SetActive(false);
                    panelFeedback.SetActive(false);
                    mathlingAnim.enabled = true;
                    mathling.transform.localPosition = new Vector3(-802f, -92f, 0f);
                }
            }
        }

        // Wrong third step. With three steps that is the last step, reached at 1.333 seconds after
        // four footsteps, at x 226. With five steps it is the middle step, reached at 0.916
        // seconds after three footsteps, at x -5.
        if (wrongstep == 3)
        {
            Debug.Log("Wrong3");
            time += Time.deltaTime;
            if (!tutorial)
            {
                if (difficulty == 1 || difficulty == 2)
                {
                    if (play == 1 && time >= 0.0f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 2;
                    }
                    if (play == 2 && time >= 0.4f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 3;
                    }
                    if (play == 3 && time >= 0.8f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 4;
                    }
                    if (play == 4 && time >= 1.2f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 5;
                    }
                    walkToMidAnim();
                    if (time >= 1.333f)
                    {
                        mathling.sprite2D = MathlingFall;
                        stepFadeOut(step3);
                        if (setonce)
                        {
                            SFXAudioSource.clip = SFXClips[1];
                            SFXAudioSource.Play();
                            mathlingAnim.Play("New State");
                            mathlingAnim.enabled = false;
                            mathling.sprite2D = MathlingFall;
                            mathling.gameObject.transform.localPosition = new Vector3(226f, -92.0f, 0.0F);
                            TweenRotation.Begin(mathling.gameObject, 1.0f, Quaternion.Euler(0.0F, 0.0F, 55.0f));
                            TweenPosition.Begin(mathling.gameObject, 1.0f, new Vector3(226f, -1050.0f, 0.0f));
                            setonce = false;
                            panelFeedback.SetActive(true);
                            WrongCard.SetActive(true);
                        }
                    }
                }
                if (difficulty >= 3)
                {
                    walkToMidAnim();
                    if (play == 1 && time >= 0.0f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 2;
                    }
                    if (play == 2 && time >= 0.4f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 3;
                    }
                    if (play == 3 && time >= 0.8f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 4;
                    }
                    if (time >= 0.916f)
                    {
                        mathling.sprite2D = MathlingFall;
                        stepFadeOut(step3);
                        if (setonce)
                        {
                            SFXAudioSource.clip = SFXClips[1];
                            SFXAudioSource.Play();
                            mathlingAnim.Play("New State");
                            mathlingAnim.enabled = false;
                            mathling.sprite2D = MathlingFall;
                            mathling.gameObject.transform.localPosition = new Vector3(-5f, -92.0f, 0.0F);
                            TweenRotation.Begin(mathling.gameObject, 1.0f, Quaternion.Euler(0.0F, 0.0F, 55.0f));
                            TweenPosition.Begin(mathling.gameObject, 1.0f, new Vector3(-5f, -1050.0f, 0.0f));
                            setonce = false;
                            panelFeedback.SetActive(true);
                            WrongCard.SetActive(true);
                        }
                    }
                }
                if (time >= 2.4f && !watersplash)
                {
                    SFXAudioSource.clip = SFXClips[2];
                    SFXAudioSource.Play();
                    watersplash = true;
                }
                // Same advance as the other wrong branches: Level moves to the next question,
                // resetquestion runs, and the progress bar marks index Level - 2 as wrong.
                if (time >= 4.0f)
                {
                    Level += 1;
                    resetquestion();
                    WrongCard.SetActive(false);
                    panelFeedback.SetActive(false);

                    
                    object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(Level - 2, false);

                }
            }
            else
            {
                
                if (difficulty == 1 || difficulty == 2)
                {
                    if (play == 1 && time >= 0.0f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 2;
                    }
                    if (play == 2 && time >= 0.4f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 3;
                    }
                    if (play == 3 && time >= 0.8f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 4;
                    }
                    if (play == 4 && time >= 1.2f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 5;
                    }
                    walkToMidAnim();
                    if (time >= 1.333f)
                    {
                        mathling.sprite2D = MathlingFall;
                        stepFadeOut(step3);
                        if (setonce)
                        {
                            SFXAudioSource.clip = SFXClips[1];
                            SFXAudioSource.Play();
                            mathlingAnim.Play("New State");
                            mathlingAnim.enabled = false;
                            mathling.sprite2D = MathlingFall;
                            mathling.gameObject.transform.localPosition = new Vector3(226f, -92.0f, 0.0F);
                            TweenRotation.Begin(mathling.gameObject, 1.0f, Quaternion.Euler(0.0F, 0.0F, 55.0f));
                            TweenPosition.Begin(mathling.gameObject, 1.0f, new Vector3(226f, -1050.0f, 0.0f));
                            setonce = false;
                            panelFeedback.SetActive(true);
                            WrongCard.SetActive(true);
                        }
                    }
                }
                if (difficulty >= 3)
                {
                    if (play == 1 && time >= 0.0f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 2;
                    }
                    if (play == 2 && time >= 0.4f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 3;
                    }
                    if (play == 3 && time >= 0.8f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 4;
                    }
                    walkToMidAnim();
                    if (time >= 0.916f)
                    {
                        mathling.sprite2D = MathlingFall;
                        stepFadeOut(step3);
                        if (setonce)
                        {
                            SFXAudioSource.clip = SFXClips[1];
                            SFXAudioSource.Play();
                            mathlingAnim.Play("New State");
                            mathlingAnim.enabled = false;
                            mathling.sprite2D = MathlingFall;
                            mathling.gameObject.transform.localPosition = new Vector3(-5f, -92.0f, 0.0F);
                            TweenRotation.Begin(mathling.gameObject, 1.0f, Quaternion.Euler(0.0F, 0.0F, 55.0f));
                            TweenPosition.Begin(mathling.gameObject, 1.0f, new Vector3(-5f, -1050.0f, 0.0f));
                            setonce = false;
                            panelFeedback.SetActive(true);
                            WrongCard.SetActive(true);
                        }
                    }
                }

                if (time >= 2.4f && !watersplash)
                {
                    SFXAudioSource.clip = SFXClips[2];
                    SFXAudioSource.Play();
                    watersplash = true;
                }

                // In the tutorial the same puzzle is laid out again, and Level does not change.
                if (time >= 4.0f)
                {
                    this.TutorialText.text = GameSetting.GetLocalizedString( RetryTutorial);
                    resetquestion();
                    WrongCard.SetActive(false);
                    panelFeedback.SetActive(false);
                    mathlingAnim.enabled = true;
                    mathling.transform.localPosition = new Vector3(-802f, -92f, 0f);
                }
            }
        }

        // Wrong fifth step, which only five-step layouts have. The character walks four footsteps
        // and falls at 1.33 seconds at x 246.
        if (wrongstep == 5)
        {
            Debug.Log("Wrong5");
            time += Time.deltaTime;
            if (!tutorial)
            {
                if (difficulty >= 3)
                {
                    if (play == 1 && time >= 0.0f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 2;
                    }
                    if (play == 2 && time >= 0.4f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 3;
                    }
                    if (play == 3 && time >= 0.8f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 4;
                    }
                    if (play == 4 && time >= 1.2f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 5;
                    }
                    walkToMidAnim();
                    if (time >= 1.33f)
                    {
                        mathling.sprite2D = MathlingFall;
                        stepFadeOut(step5);
                        if (setonce)
                        {
                            SFXAudioSource.clip = SFXClips[1];
                            SFXAudioSource.Play();
                            mathlingAnim.Play("New State");
                            mathlingAnim.enabled = false;
                            mathling.sprite2D = MathlingFall;
                            mathling.gameObject.transform.localPosition = new Vector3(246f, -92.0f, 0.0F);
                            TweenRotation.Begin(mathling.gameObject, 1.0f, Quaternion.Euler(0.0F, 0.0F, 55.0f));
                            TweenPosition.Begin(mathling.gameObject, 1.0f, new Vector3(246f, -1050.0f, 0.0f));
                            setonce = false;
                            panelFeedback.SetActive(true);
                            WrongCard.SetActive(true);
                        }
                    }
                }
                if (time >= 2.4f && !watersplash)
                {
                    SFXAudioSource.clip = SFXClips[2];
                    SFXAudioSource.Play();
                    watersplash = true;
                }
                // Same advance as the other wrong branches; the cards are hidden before
                // resetquestion here, which has no effect on the outcome.
                if (time >= 4.0f)
                {
                    Level += 1;
                    WrongCard.SetActive(false);
                    panelFeedback.SetActive(false);
                    resetquestion();
                    object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(Level - 2, false);
                   

                }
            }
            else
            {
                if (difficulty >= 3)
                {
                    if (play == 1 && time >= 0.0f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 2;
                    }
                    if (play == 2 && time >= 0.4f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 3;
                    }
                    if (play == 3 && time >= 0.8f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 4;
                    }
                    if (play == 4 && time >= 1.2f)
                    {
                        SFXAudioSource.clip = SFXClips[3];
                        SFXAudioSource.Play();
                        play = 5;
                    }
                    walkToMidAnim();
                    if (time >= 1.33f)
                    {
                        mathling.sprite2D = MathlingFall;
                        stepFadeOut(step5);
                        if (setonce)
                        {
                            SFXAudioSource.clip = SFXClips[1];
                            SFXAudioSource.Play();
                            mathlingAnim.Play("New State");
                            mathlingAnim.enabled = false;
                            mathling.sprite2D = MathlingFall;
                            mathling.gameObject.transform.localPosition = new Vector3(246f, -92.0f, 0.0F);
                            TweenRotation.Begin(mathling.gameObject, 1.0f, Quaternion.Euler(0.0F, 0.0F, 55.0f));
                            TweenPosition.Begin(mathling.gameObject, 1.0f, new Vector3(246f, -1050.0f, 0.0f));
                            setonce = false;
                            panelFeedback.SetActive(true);
                            WrongCard.SetActive(true);
                        }
                    }
                }
                if (time >= 2.4f && !watersplash)
                {
                    SFXAudioSource.clip = SFXClips[2];
                    SFXAudioSource.Play();
                    watersplash = true;
                }
                if (time >= 4.0f)
                {
                    this.TutorialText.text = GameSetting.GetLocalizedString(RetryTutorial);
                    resetquestion();
                    WrongCard.SetActive(false);
                    panelFeedback.SetActive(false);
                    mathlingAnim.enabled = true;
                    mathling.transform.localPosition = new Vector3(-802f, -92f, 0f);
                }
            }
        }

        else if (wrongstep == -1)
        {
            // All steps correct: eight clip-3 footsteps between 0 and 2.4 seconds while the
            // character crosses, then the win pose, open chest and diamond from 3.3 seconds.
            Debug.Log("Win");
            time += Time.deltaTime;
            SFXAudioSource.clip = SFXClips[3];
            if (play == 1 && time >= 0.0f)
            {
                SFXAudioSource.Play();
                play = 2;
            }
            if (play == 2 && time >= 0.4f)
            {
                SFXAudioSource.Play();
                play = 3;
            }
            if (play == 3 && time >= 0.8f)
            {
                SFXAudioSource.Play();
                play = 4;
            }
            if (play == 4 && time >= 1.2f)
            {
                SFXAudioSource.Play();
                play = 5;
            }
            if (play == 5 && time >= 1.5f)
            {
                SFXAudioSource.Play();
                play = 6;
            }
            if (play == 6 && time >= 1.8f)
            {
                SFXAudioSource.Play();
                play = 7;
            }
            if (play == 7 && time >= 2.1f)
            {
                SFXAudioSource.Play();
                play = 8;
            }
            if (play == 8 && time >= 2.4f)
            {
                SFXAudioSource.Play();
                play = 9;
            }

            walkToMidAnim();
            
            if (time >= 3.3f)
            {
                // This block repeats on every frame from 3.3 to 5 seconds. At 5 seconds Level and
                // NumOfCorrect both rise before resetquestion, so the score posted after question
                // 5 includes this win.
                if (!tutorial)
                {
                    mathling.transform.position = new Vector3(0.07964683f, 5.591385f, 0f);
                    mathling.sprite2D = mathlingWinSprite;
                    panelFeedback.SetActive(true);
                    WinCard.SetActive(true);
                    TreasureChest.transform.position = new Vector3(-0.001165883f, 5.525491f, 0f);
                    TreasureChest.sprite2D = TreasureOpen;
                    Diamond.SetActive(true);
                    if (time >= 5f)
                    {
                        Level += 1;
                        NumOfCorrect += 1;
                        WinCard.SetActive(false);
                        panelFeedback.SetActive(false);
                        resetquestion();
                        // True marks the finished question, at index Level - 2, as correct.
                        object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(Level - 2, true);

                    }
                }
                else
                {
                    mathling.transform.position = new Vector3(0.07964683f, 5.591385f, 0f);
                    mathling.sprite2D = mathlingWinSprite;
                    TreasureChest.transform.position = new Vector3(-0.001165882f, 5.568438f, 0f);
                    TreasureChest.transform.localScale = new Vector3(0.03f, 0.02f, 0f);
                    TreasureChest.sprite2D = TreasureOpen;
                    Diamond.SetActive(true);
                    panelTutorial.transform.position = new Vector3(0.06253619f, 4.0f, 0f);
                    FinishAndContinuetext.SetActive(true);
                    this.TutorialText.text = GameSetting.GetLocalizedString(CompleteTutorial);
                    // The tutorial win waits for any key. It then starts the real questions at
                    // Level 1 with tutorial turned off, so resetquestion lays out questionlist1.
                    if(Input.anyKeyDown)
                    {
                        Level = 1;
                        tutorial = false;
                        resetquestion();
                        panelTutorial.SetActive(false);
                    }
                }
            }
        }

        // The on-screen score is 1000 per solved question: 3 solved shows "3000". At 0 the label
        // keeps its existing text, and this display is separate from the score that postResult
        // calculates.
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
