/*
 * Runs a five-question staircase round. Each question has five step values. Some steps are shown,
 * and the player places answer tiles on the blank ones. The character then walks up the stairs and
 * either falls at the first wrong step or reaches the treasure. Start lays out the board and calls
 * GETQuestion; its callback fills questionlist1 to questionlist5 and shows the tutorial prompt,
 * whose handlers call resetquestion, which clears the board and calls setnum to place the numbers
 * and shuffled tiles. Update then works frame by frame on shared flags: it copies placed tiles
 * onto the steps, walks, grades with checkans into wrongstep, and plays the fall or win sequence
 * before raising Level and calling resetquestion again. Once Level passes 5, resetquestion calls
 * postResult, which scores the game, posts the recorded answers and opens the results panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Newtonsoft.Json;

public class GameMangerP197 : MonoBehaviour
{
    /// <summary>
    /// Count of rounds outside the tutorial that ended with every step right. Update raises it
    /// after a win and turns it into the score label, and postResult passes it to the score
    /// calculation.
    /// </summary>
    public int NumOfCorrect;
    public GameObject BGMPlayer;
    public UILabel TutorialText;
    public GameObject panelTutorialConfirm;
    public GameObject panelTutorial;

    public GameObject FinishAndContinuetext;

    public GameObject CorrectCard;
    public GameObject WrongCard;
    /// <summary>
    /// True while the tutorial round is played. It makes resetquestion and Update use the
    /// TutorialDiffN lists instead of questionlistN, keeps answers out of userAnswerArr, and makes
    /// a finished round show tutorial text instead of raising Level.
    /// </summary>
    bool tutorial=false;
    //Tutorial complete Message
    string CompleteTutorial = "Congratulations, you got the treasure! Let’s keep going.";
    /// <summary>
    /// Both tutorial messages go through GameSetting.GetLocalizedString before being put on
    /// TutorialText.
    /// </summary>
    string RetryTutorial = "Oops, looks like you got it wrong let's try again.";
    /// <summary>
    /// emptyblock is set on all steps in Start, filledblock on every substep by resetquestion, and
    /// dragblock on a substep by Update once a tile is placed there.
    /// </summary>
    public Sprite emptyblock;
    public Sprite filledblock;
    public Sprite dragblock;
    /// <summary>
    /// Taken from the first question's difficulty in ConvertedReturnGETJSON. Values 1 and 3 leave
    /// steps 3 and 5 blank, 2 and 4 leave steps 2 and 4 blank, and 5 leaves steps 3 to 5 blank; for
    /// any other value setnum writes no labels.
    /// </summary>
    public int difficulty;

    //get questionlist from json
    public List<int> TutorialDiff1 = new List<int>();
    /// <summary>
    /// Each TutorialDiffN and questionlistN holds one round's step values, index 0 for step 1
    /// through index 4 for step 5. setnum and checkans read indices 0 to 4, so every list needs at
    /// least five entries. The tutorial lists are picked by difficulty, the question lists by
    /// Level.
    /// </summary>
    public List<int> TutorialDiff2 = new List<int>();
    public List<int> TutorialDiff3 = new List<int>();
    public List<int> TutorialDiff4 = new List<int>();
    public List<int> TutorialDiff5 = new List<int>();
    public List<int> questionlist1 = new List<int>();
    public List<int> questionlist2 = new List<int>();
    public List<int> questionlist3 = new List<int>();
    public List<int> questionlist4 = new List<int>();
    public List<int> questionlist5 = new List<int>();

    /// <summary>
    /// Current question, 1 to 5. ConvertedReturnGETJSON and tutorialdeny set it to 1, each finished
    /// real round adds one, and a value above 5 makes resetquestion call postResult.
    /// </summary>
    public int Level;
    /// <summary>
    /// Tile slots, 1 to 4, that setnum drew for the first two correct answers; they are read only
    /// inside setnum.
    /// </summary>
    int rand1;
    int rand2;

    /// <summary>
    /// Seconds after the walk starts at which steps 2 to 5 give way, set to 1, 2, 3 and 4 in Start.
    /// Each fall branch plays the trap sound 0.5 seconds before its time and the crash 0.6 seconds
    /// after it.
    /// </summary>
    private float step2opentime;
    private float step3opentime;
    private float step4opentime;
    private float step5opentime;
    /// <summary>
    /// Shared stopwatch advanced by Time.deltaTime in whichever Update phase is active. The walk
    /// phase puts it back to 0 after one second and resetquestion zeroes it, so the result
    /// sequences time everything from that zero.
    /// </summary>
    public float time;
    /// <summary>
    /// One-shot latch. In the walk phase it limits the half-second jump sound to one play; the walk
    /// then sets it back to true so each result branch starts the win animation only once.
    /// </summary>
    bool setonce;
    /// <summary>
    /// playedfalling, playedcrash and playedtraptrigger keep each fall sound to one play per round.
    /// playedcrash is set together with the falling sound and cleared when the crash plays, so the
    /// crash cannot come before the fall.
    /// </summary>
    bool playedfalling;
    bool playedcrash;
    bool playedtraptrigger;
    /// <summary>
    /// One flag per jump window in jump, so each jump sound plays once per round; resetquestion
    /// clears all five.
    /// </summary>
    bool firstjump;
    bool secondjump;
    bool thirdjump;
    bool fourthjump;
    bool fifthjump;
    //sprite of mathling
    public UI2DSprite mathling;
    public Sprite Walk1;
    public Sprite Walk2;
    public Sprite mathlingWinSprite;
    public Sprite StandSprite;
    //sprite of treasure chest
    public UI2DSprite TreasureChest;
    public Sprite TreasureClose;
    public Sprite TreasureOpen;
    public GameObject Diamond;
    //sprite for walking
    public List<UnityEngine.Sprite> WalkSpritesheest = new List<UnityEngine.Sprite>();
    //sprite of steps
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


    //sprite of substeps

    public GameObject substep2;
    public GameObject substep3;
    public GameObject substep4;
    public GameObject substep5;

    public UI2DSprite substep2sprite;
    public UI2DSprite substep3sprite;
    public UI2DSprite substep4sprite;
    public UI2DSprite substep5sprite;


    public bool enabledrag;
    /// <summary>
    /// True while a step still needs a value. Update only copies tiles and walks when all five are
    /// false, and the walk sets step1Empty back to true so that block runs only one walk per round.
    /// </summary>
    public bool step1Empty;
    public bool step2Empty;
    public bool step3Empty;
    public bool step4Empty;
    public bool step5Empty;
    /// <summary>
    /// Result of checkans. 2 to 5 is the first step whose value is wrong, -1 means steps 2 to 5 all
    /// match, and 0 means not graded yet. Update picks the fall or win sequence from it, and
    /// resetquestion puts it back to 0.
    /// </summary>
    public int wrongstep;
    public UIButton resetbutton;


    public Animator step2animator;
    public Animator step3animator;
    public Animator step4animator;
    public Animator step5animator;
    public Animator SubmitBlockLAnim;
    public Animator SubmitBlockRAnim;
    public Animator mathlingAnim;

    /// <summary>
    /// Update reads answerN.step to learn which step (2 to 5) a tile is on and moves the matching
    /// answerchoiceN; resetquestion sets every step back to 0.
    /// </summary>
    public GameObject answerchoice1;
    public GameObject answerchoice2;
    public GameObject answerchoice3;
    public GameObject answerchoice4;
    public GameP197_DragObjectItem answer1;
    public GameP197_DragObjectItem answer2;
    public GameP197_DragObjectItem answer3;
    public GameP197_DragObjectItem answer4;

    public UILabel ans1label;
    public UILabel ans2label;
    public UILabel ans3label;
    public UILabel ans4label;
    public UILabel userscore;
    UI2DSprite sprite;


    /// <summary>
    /// Home positions of the four tiles, saved in Start so resetquestion can bring back tiles that
    /// Update parked at (500, 500, 0).
    /// </summary>
    Vector3 ans1defaultpos;
    Vector3 ans2defaultpos;
    Vector3 ans3defaultpos;
    Vector3 ans4defaultpos;
    /// <summary>
    /// Set by submitanswer or at the end of the walk. Update grades the round once with checkans
    /// and clears it in the same frame.
    /// </summary>
    public bool checkanswer;
    /// <summary>
    /// Comma-joined text of the five step values built by checkans, for example "3,5,7,9,11", kept
    /// as the recorded answer.
    /// </summary>
    string tempstr;

    //Tutorial Stage settings
    bool completetutorial = false;
    /// <summary>
    /// Lays out the board before server data arrives. Steps 3 and 5 are blank with their substeps
    /// hidden, which matches the difficulty 1 and 3 layout, and questionlist1 is shown through
    /// setnum. It saves the tiles' home positions that resetquestion relies on, sets the step
    /// give-way times and planetID, and starts the question request last because everything after
    /// depends on its reply.
    /// </summary>
    void Start()
    {
        Debug.Log(mathling.transform.position);
        playedfalling = false;
        playedcrash = false;
        playedtraptrigger = false;
        firstjump = false;
        secondjump = false;
        thirdjump = false;
        fourthjump = false;
        fifthjump = false;
        enabledrag = true;
        substep2.SetActive(true);
        substep4.SetActive(true);
        substep5.SetActive(false);
        substep3.SetActive(false);
        step3Empty = true;
        step5Empty = true;
        setnum(questionlist1);
        step1.sprite2D = emptyblock;
        step2.sprite2D = emptyblock;
        step4.sprite2D = emptyblock;
        step3.sprite2D = emptyblock;
        step5.sprite2D = emptyblock;


        ans1defaultpos = answerchoice1.transform.position;
        ans2defaultpos = answerchoice2.transform.position;
        ans3defaultpos = answerchoice3.transform.position;
        ans4defaultpos = answerchoice4.transform.position;

        checkanswer = false;
        wrongstep = 0;

        setonce = true;
        step2opentime = 1f;
        step3opentime = 2f;
        step4opentime = 3f;
        step5opentime = 4f;

        // planetID is the server key for both the question request and the result post.
        planetID = 197.ToString();
        // Same start position and standing sprite that resetquestion restores each round.
        mathling.transform.position = new Vector3(0.009908454f, 4.479861f, 0);
        mathling.sprite2D = StandSprite;
        TreasureChest.sprite2D = TreasureClose;
        Diamond.SetActive(false);

        GETQuestion();
    }
    /// <summary>
    /// Plays the jump sound once in each half-second window: 0.5 to 1, 1.5 to 2, 2.5 to 3, 3.5 to 4
    /// and 4.5 to 5 seconds. The third to fifth windows need the argument to be at least 4, 5 and
    /// 6. For example, wrongstep 3 gives two jumps before step 3 gives way at 2 seconds, while the
    /// win path passes 6 and gets all five. The parameter hides the field of the same name.
    /// </summary>
    public void jump(int wrongstep)
    {
        if (time >= 0.5f && time <= 1f)
        {
            if (!firstjump)
            {
                firstjump = true;
                SoundManagerScript.instance.PlaySFX(AudioClipID.SFX_JUMP);
            }
        }

        if (1.5f <= time && time <= 2f)
        {
            if (!secondjump)
            {
                secondjump = true;
                SoundManagerScript.instance.PlaySFX(AudioClipID.SFX_JUMP);
            }
        }

        if (2.5f <= time && time <= 3f && wrongstep >= 4)
        {
            if (!thirdjump)
            {
                thirdjump = true;
                SoundManagerScript.instance.PlaySFX(AudioClipID.SFX_JUMP);
            }
        }
        if (3.5f <= time && time <= 4f && wrongstep >= 5)
        {
            if (!fourthjump)
            {
                fourthjump = true;
                SoundManagerScript.instance.PlaySFX(AudioClipID.SFX_JUMP);
            }
        }

        if (4.5f <= time && time <= 5f && wrongstep >= 6)
        {
            if (!fifthjump)
            {
                fifthjump = true;
                SoundManagerScript.instance.PlaySFX(AudioClipID.SFX_JUMP);
            }
        }
    }

    /// <summary>
    /// Grading then happens on the next Update through checkanswer, whether or not a walk is
    /// running.
    /// </summary>
    public void submitanswer()
    {
        Debug.Log("check");
        checkanswer = true;

    }

    /// <summary>
    /// Alternates Walk1 and Walk2 every half second up to 6 seconds. Each passed threshold assigns
    /// in turn, so the highest one decides. At time 1.7 the sprite ends as Walk1, past 1.5 but not
    /// past 2.0. At 0.5 or less no sprite is set and the current one stays.
    /// </summary>
    public void walkUpanim()
    {
        mathling.width = 117;  //default without time = 0

        if (time > 0.5f)
        {
            mathling.sprite2D = Walk1;
        }
        if (time > 1.0f)
        {
            mathling.sprite2D = Walk2;
        }
        if (time > 1.5f)
        {
            mathling.sprite2D = Walk1;
        }
        if (time > 2.0f)
        {
            mathling.sprite2D = Walk2;
        }
        if (time > 2.5f)
        {
            mathling.sprite2D = Walk1;
        }
        if (time > 3.0f)
        {
            mathling.sprite2D = Walk2;
        }
        if (time > 3.5f)
        {
            mathling.sprite2D = Walk1;
        }
        if (time > 4.0f)
        {
            mathling.sprite2D = Walk2;
        }
        if (time > 4.5f)
        {
            mathling.sprite2D = Walk1;
        }
        if (time > 5.0f)
        {
            mathling.sprite2D = Walk2;
        }
        if (time > 5.5f)
        {
            mathling.sprite2D = Walk1;
        }
        if (time > 6.0f)
        {
            mathling.sprite2D = Walk2;
        }

    }

    /// <summary>
    /// Swaps between the first two WalkSpritesheest frames every 0.2 seconds during the short walk,
    /// so the list needs at least two sprites. As in walkUpanim, the highest passed threshold
    /// decides; time 0.5 gives index 1.
    /// </summary>
    public void walkToMidAnim()
    {
        mathling.width = 102;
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
            mathling.sprite2D = WalkSpritesheest[0];
        }
        if (time > 0.8f)
        {
            mathling.sprite2D = WalkSpritesheest[1];
        }
        if (time > 2.0f)
        {
            mathling.sprite2D = WalkSpritesheest[0];
        }
    }
    /// <summary>
    /// Writes one round's given step values and fills the four answer tiles. Difficulty 1 and 3
    /// show indices 0, 1 and 3 and put 2 and 4 on tiles; difficulty 2 and 4 show 0, 2 and 4 and put
    /// 1 and 3 on tiles; difficulty 5 shows 0 and 1 and puts 2, 3 and 4 on tiles. Correct answers
    /// go to randomly drawn tiles, and every other tile gets a random decoy whose text differs from
    /// the other three labels.
    /// </summary>
    public void setnum(List<int> questionlist)
    {
        if (difficulty == 1 || difficulty == 3)
        {
            step1num.text = questionlist[0].ToString();
            step2num.text = questionlist[1].ToString();
            step4num.text = questionlist[3].ToString();
        }
        else if (difficulty == 2 || difficulty == 4)
        {
            step1num.text = questionlist[0].ToString();
            step3num.text = questionlist[2].ToString();
            step5num.text = questionlist[4].ToString();
        }
        else if (difficulty == 5)
        {
            step1num.text = questionlist[0].ToString();
            step2num.text = questionlist[1].ToString();

        }
        // UnityEngine.Random.Range with int arguments excludes the upper bound, so rand1, rand2
        // and rand3 take 1 to 4, one value per answer tile.
        rand1 = UnityEngine.Random.Range(1, 5);
        // Starting rand2 equal to rand1 forces at least one draw, and the loop repeats until the
        // two slots differ.
        rand2 = rand1;
        while (rand2 == rand1)
        {
            rand2 = UnityEngine.Random.Range(1, 5);
        }
        Debug.Log(rand1);
        Debug.Log(rand2);
        // Difficulty 2 and 4 put the values of steps 2 and 4 (indices 1 and 3) on the tiles drawn
        // as rand1 and rand2.
        if (difficulty == 2 || difficulty == 4)
        {

            if (rand1 == 1)
            {
                ans1label.text = questionlist[1].ToString();
            }
            else if (rand1 == 2)
            {
                ans2label.text = questionlist[1].ToString();
            }
            else if (rand1 == 3)
            {
                ans3label.text = questionlist[1].ToString();
            }
            else if (rand1 == 4)
            {
                ans4label.text = questionlist[1].ToString();
            }
            //rand 2nd

            if (rand2 == 1)
            {
                ans1label.text = questionlist[3].ToString();
            }
            else if (rand2 == 2)
            {
                ans2label.text = questionlist[3].ToString();
            }
            else if (rand2 == 3)
            {
                ans3label.text = questionlist[3].ToString();
            }
            else if (rand2 == 4)
            {
                ans4label.text = questionlist[3].ToString();
            }

            //random others
            if (rand1 != 1 && rand2 != 1)
            {
                // Decoys come from Random.Range(questionlist[1] + 5, questionlist[3] + 5) with the
                // upper bound excluded, so values 1,3,5,7,9 give decoys 8 to 11. Labels are
                // compared as text, and the loop only ends once the drawn value matches none of
                // the other three labels' current text.
                do
                {
                    ans1label.text = UnityEngine.Random.Range(questionlist[1] + 5, questionlist[3] + 5).ToString();
                }
                while (ans1label.text == ans2label.text || ans1label.text == ans3label.text || ans1label.text == ans4label.text);
            }
            //ans2
            if (rand1 != 2 && rand2 != 2)
            {
                do
                {
                    ans2label.text = UnityEngine.Random.Range(questionlist[1] + 5, questionlist[3] + 5).ToString();
                }
                while (ans2label.text == ans1label.text || ans2label.text == ans3label.text || ans2label.text == ans4label.text);
            }
            //ans3
            if (rand1 != 3 && rand2 != 3)
            {
                do
                {
                    ans3label.text = UnityEngine.Random.Range(questionlist[1] + 5, questionlist[3] + 5).ToString();
                }
                while (ans3label.text == ans1label.text || ans3label.text == ans2label.text || ans3label.text == ans4label.text);
            }
            //ans4
            if (rand1 != 4 && rand2 != 4)
            {
                do
                {
                    ans4label.text = UnityEngine.Random.Range(questionlist[1] + 5, questionlist[3] + 5).ToString();
                }
                while (ans4label.text == ans1label.text || ans4label.text == ans2label.text || ans4label.text == ans3label.text);
            }
        }

        // Difficulty 1 and 3 put indices 2 and 4 (steps 3 and 5) on the drawn tiles. Decoys come
        // from questionlist[2] + 5 up to but not including questionlist[4] + 5, so values
        // 2,4,6,8,10 give decoys 11 to 14.
        if (difficulty == 1 || difficulty == 3)
        {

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
            //rand 2nd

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

            //random others
            if (rand1 != 1 && rand2 != 1)
            {
                // Same redraw-until-distinct rule as the difficulty 2 and 4 decoys, using the
                // difficulty 1 and 3 range.
                do
                {
                    ans1label.text = UnityEngine.Random.Range(questionlist[2] + 5, questionlist[4] + 5).ToString();

                }
                while (ans1label.text == ans2label.text || ans1label.text == ans3label.text || ans1label.text == ans4label.text);
            }
            //ans2
            if (rand1 != 2 && rand2 != 2)
            {
                do
                {
                    ans2label.text = UnityEngine.Random.Range(questionlist[2] + 5, questionlist[4] + 5).ToString();

                }
                while (ans2label.text == ans1label.text || ans2label.text == ans3label.text || ans2label.text == ans4label.text);
            }
            //ans3
            if (rand1 != 3 && rand2 != 3)
            {
                do
                {
                    ans3label.text = UnityEngine.Random.Range(questionlist[2] + 5, questionlist[4] + 5).ToString();

                }
                while (ans3label.text == ans1label.text || ans3label.text == ans2label.text || ans3label.text == ans4label.text);
            }
            //ans4
            if (rand1 != 4 && rand2 != 4)
            {
                do
                {
                    ans4label.text = UnityEngine.Random.Range(questionlist[2] + 5, questionlist[4] + 5).ToString();

                }
                while (ans4label.text == ans1label.text || ans4label.text == ans2label.text || ans4label.text == ans3label.text);
            }
        }
        // For difficulty 5 three distinct draws from 1..4 place the three correct answers, and
        // the one tile left gets a random decoy.
        if (difficulty == 5)
        {
            int rand3;
            // This loop ends because two of the four values 1..4 are taken by rand1 and rand2,
            // leaving two values for rand3.
            do
            {
                rand3 = UnityEngine.Random.Range(1, 5);
            }
            while (rand1 == rand3 || rand2 == rand3);
            // rand1, rand2 and rand3 receive indices 2, 3 and 4, so three of the four tiles carry
            // correct answers.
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
            //rand 2nd

            if (rand2 == 1)
            {
                ans1label.text = questionlist[3].ToString();
            }
            else if (rand2 == 2)
            {
                ans2label.text = questionlist[3].ToString();
            }
            else if (rand2 == 3)
            {
                ans3label.text = questionlist[3].ToString();
            }
            else if (rand2 == 4)
            {
                ans4label.text = questionlist[3].ToString();
            }

            //rand 3rd

            if (rand3 == 1)
            {
                ans1label.text = questionlist[4].ToString();
            }
            else if (rand3 == 2)
            {
                ans2label.text = questionlist[4].ToString();
            }
            else if (rand3 == 3)
            {
                ans3label.text = questionlist[4].ToString();
            }
            else if (rand3 == 4)
            {
                ans4label.text = questionlist[4].ToString();
            }



            //random others
            if (rand1 != 1 && rand2 != 1 && rand3 != 1)
            {
                // Only the one tile not chosen by any of the three draws meets its condition and
                // gets a decoy.
                do

                {

                    ans1label.text = UnityEngine.Random.Range(questionlist[2] + 5, questionlist[4] + 5).ToString();
                }
                while (ans1label.text == ans2label.text || ans1label.text == ans3label.text || ans1label.text == ans4label.text);
            }
            //ans2
            if (rand1 != 2 && rand2 != 2 && rand3 != 2)
            {
                do

                {

                    ans2label.text = UnityEngine.Random.Range(questionlist[2] + 5, questionlist[4] + 5).ToString();
                }
                while (ans2label.text == ans1label.text || ans2label.text == ans3label.text || ans2label.text == ans4label.text);
            }
            //ans3
            if (rand1 != 3 && rand2 != 3 && rand3 != 3)
            {
                do

                {

                    ans3label.text = UnityEngine.Random.Range(questionlist[2] + 5, questionlist[4] + 5).ToString();
                }
                while (ans3label.text == ans1label.text || ans3label.text == ans2label.text || ans3label.text == ans4label.text);
            }
            //ans4
            if (rand1 != 4 && rand2 != 4 && rand3 != 4)
            {
                do
                {

                    ans4label.text = UnityEngine.Random.Range(questionlist[2] + 5, questionlist[4] + 5).ToString();

                }
                while (ans4label.text == ans1label.text || ans4label.text == ans2label.text || ans4label.text == ans3label.text);
            }
        }

    }
    /// <summary>
    /// Prepares the next round from Level and difficulty. It first posts results when Level is past
    /// 5. It then puts every per-round flag, the timer, the tiles, the step labels, the substeps,
    /// the step and mathling animators and the chest back to their start state. The difficulty
    /// blocks mark given steps as filled and hide the substeps of blank ones. Finally setnum fills
    /// the numbers, from TutorialDiffN by difficulty in the tutorial and otherwise from
    /// questionlistN by Level.
    /// </summary>
    public void resetquestion()
    {
        // The rest of the reset still runs after postResult. With Level at 6 no question list
        // matches below, so setnum is not called and the step labels stay empty.
        if (Level > 5)
        {
            postResult();
        }
        wrongstep = 0;
        firstjump = false;
        secondjump = false;
        thirdjump = false;
        fourthjump = false;
        fifthjump = false;

        playedfalling = false;
        playedcrash = false;
        playedtraptrigger = false;
        setonce = true;
        // Zeroing time here lets the next walk and result sequences count their thresholds from 0.
        time = 0;
        answerchoice1.transform.position = ans1defaultpos;
        answerchoice2.transform.position = ans2defaultpos;
        answerchoice3.transform.position = ans3defaultpos;
        answerchoice4.transform.position = ans4defaultpos;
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
        // All four substeps are switched on with the filled sprite here, and the difficulty blocks
        // below switch the blank ones off again.
        substep2.SetActive(true);
        substep3.SetActive(true);
        substep4.SetActive(true);
        substep5.SetActive(true);
        substep2sprite.sprite2D = filledblock;
        substep3sprite.sprite2D = filledblock;
        substep4sprite.sprite2D = filledblock;
        substep5sprite.sprite2D = filledblock;
        // Clears the Fall bool that the fall branches in Update set, then plays each step's reset
        // state.
        step2animator.SetBool("Fall", false);
        step3animator.SetBool("Fall", false);
        step4animator.SetBool("Fall", false);
        step5animator.SetBool("Fall", false);
        step2animator.Play("Step2Reset");
        step3animator.Play("Step3Reset");
        step4animator.Play("Step4Reset");
        step5animator.Play("Step5Reset");
        // Putting each tile's step back to 0 stops Update from copying it onto a step in the next
        // round.
        answer1.step = 0;
        answer2.step = 0;
        answer3.step = 0;
        answer4.step = 0;
        answer1.childlabel.text = null;
        answer2.childlabel.text = null;
        answer3.childlabel.text = null;
        answer4.childlabel.text = null;


        // Depth 100 replaces the lower depth (73, 63, 53 or 43) that a fall gives the mathling.
        mathling.depth = 100;
        mathlingAnim.SetBool("Win", false);
        mathlingAnim.SetBool("Fail2", false);
        mathlingAnim.SetBool("Fail3", false);
        mathlingAnim.SetBool("Fail4", false);
        mathlingAnim.SetBool("Fail5", false);
        mathlingAnim.Play("New State");
        mathling.transform.position = new Vector3(0.009908454f, 4.479861f, 0);
        mathling.sprite2D = StandSprite;
        mathling.width = 150;  //default without time = 0
        TreasureChest.sprite2D = TreasureClose;
        TreasureChest.transform.localScale = new Vector3(0.03f, 0.03f, 0);
        TreasureChest.transform.position = new Vector3(-0.001050508f, 5.546347f, 0);
        Diamond.SetActive(false);
        WrongCard.SetActive(false);
        CorrectCard.SetActive(false);

        // Difficulty 2 and 4 leave steps 2 and 4 blank, with flags true and substeps hidden, while
        // steps 1, 3 and 5 count as filled.
        if (difficulty == 2 || difficulty == 4)
        {
            Debug.Log("diff2");
            step1Empty = false;
            step3Empty = false;
            step5Empty = false;
            step2Empty = true;
            step4Empty = true;
            substep2.SetActive(false);
            substep4.SetActive(false);
        }
        else if (difficulty == 1 || difficulty == 3)
        {

            // Difficulty 1 and 3 leave steps 3 and 5 blank; their flags are still true from the
            // reset above.
            step1Empty = false;
            step2Empty = false;
            step4Empty = false;
            substep3.SetActive(false);
            substep5.SetActive(false);

        }
        else if (difficulty == 5)
        {
            // Difficulty 5 leaves steps 3, 4 and 5 blank and counts only steps 1 and 2 as filled.
            step1Empty = false;
            step2Empty = false;
            substep3.SetActive(false);
            substep4.SetActive(false);
            substep5.SetActive(false);
        }
        // The tutorial clears the board again and applies the same layout rules. Its numbers come
        // from the TutorialDiffN list that matches the difficulty.
        if (tutorial == true)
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
            substep2.SetActive(true);
            substep3.SetActive(true);
            substep4.SetActive(true);
            substep5.SetActive(true);
            if (difficulty == 1)  //diff1
            {
                setnum(TutorialDiff1);
                step1Empty = false;
                step2Empty = false;
                step4Empty = false;
                substep3.SetActive(false);
                substep5.SetActive(false);
            }
            if (difficulty == 2)
            {
                setnum(TutorialDiff2);
                step1Empty = false;
                step3Empty = false;
                step5Empty = false;
                substep2.SetActive(false);
                substep4.SetActive(false);
            }
            if (difficulty == 3)
            {
                setnum(TutorialDiff3);
                step1Empty = false;
                step2Empty = false;
                step4Empty = false;
                substep3.SetActive(false);
                substep5.SetActive(false);
            }
            if (difficulty == 4)
            {
                setnum(TutorialDiff4);
                step1Empty = false;
                step3Empty = false;
                step5Empty = false;
                substep2.SetActive(false);
                substep4.SetActive(false);
            }
            if (difficulty == 5)
            {
                setnum(TutorialDiff5);
                step1Empty = false;
                step2Empty = false;
                substep3.SetActive(false);
                substep4.SetActive(false);
                substep5.SetActive(false);
            }
        }
        // Outside the tutorial, Level picks the question list; a Level above 5 picks none.
        if (tutorial == false)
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
    /// Grades the placed values against the round's list. It finds the first step from 2 upward
    /// whose value differs and stores it in wrongstep, or stores -1 when steps 2 to 5 all match;
    /// step 1 is never compared. Every step label must hold integer text, because int.Parse throws
    /// on empty or non-numeric text. When recording is allowed and the tutorial is off, it repeats
    /// the comparison to add a record for the current Level's question to userAnswerArr.
    /// </summary>
    public void checkans(List<int> questionlist)
    {

        int step2int = int.Parse(step2num.text);
        int step3int = int.Parse(step3num.text);
        int step4int = int.Parse(step4num.text);
        int step5int = int.Parse(step5num.text);
        Debug.Log(questionlist[1]);
        Debug.Log(questionlist[2]);
        Debug.Log(questionlist[3]);
        Debug.Log(questionlist[4]);
        // Step 1 text "3" and step values 5, 7, 9 and 11 give "3,5,7,9,11".
        tempstr = step1num.text + "," + step2int + "," + step3int + "," + step4int + "," + step5int;

        if (step2int != questionlist[1])
        {
            wrongstep = 2;
        }
        else if (step3int != questionlist[2])
        {
            wrongstep = 3;
        }
        else if (step4int != questionlist[3])
        {
            wrongstep = 4;
        }
        else if (step5int != questionlist[4])
        {
            wrongstep = 5;
        }
        else
        {
            wrongstep = -1;
        }
        // Only real rounds are recorded: tutorial must be off and completetutorial on. The
        // question id is taken from the server question at index Level - 1.
        if (completetutorial == true && tutorial == false)
        {
            Answer_StandardAlgorithm userAnswer = new Answer_StandardAlgorithm();
            if (Level == 1)
            {
                userAnswer.question_id = sQuestions.data.questions[0].id;
            }
            if (Level == 2)
            {
                userAnswer.question_id = sQuestions.data.questions[1].id;
            }
            if (Level == 3)
            {
                userAnswer.question_id = sQuestions.data.questions[2].id;
            }
            if (Level == 4)
            {
                userAnswer.question_id = sQuestions.data.questions[3].id;
            }
            if (Level == 5)
            {
                userAnswer.question_id = sQuestions.data.questions[4].id;
            }
            // correct is stored as the text "0" or "1", matching the wrongstep result computed
            // alongside it.
            userAnswer.answer = tempstr;
            if (step2int != questionlist[1])
            {
                wrongstep = 2;
                userAnswer.correct = "0";
            }
            else if (step3int != questionlist[2])
            {
                wrongstep = 3;
                userAnswer.correct = "0";
            }
            else if (step4int != questionlist[3])
            {
                wrongstep = 4;
                userAnswer.correct = "0";
            }
            else if (step5int != questionlist[4])
            {
                wrongstep = 5;
                userAnswer.correct = "0";
            }
            else
            {
                wrongstep = -1;
                userAnswer.correct = "1";
            }
            userAnswerArr.Add(userAnswer);
        }
        // tutorialconfirm clears completetutorial, so the first graded tutorial round is never
        // logged. Setting it after every call lets all later rounds be recorded once tutorial is
        // off.
        completetutorial = true;
    }

    /// <summary>
    /// Starts the tutorial. tutorial is turned on before resetquestion so the reset loads
    /// TutorialDiffN, and the tutorial panel replaces the confirm panel.
    /// </summary>
    public void tutorialconfirm()
    {
        completetutorial = false;
        tutorial = true;
        resetquestion();
        panelTutorialConfirm.SetActive(false);
        panelTutorial.SetActive(true);
    }
    /// <summary>
    /// Skips the tutorial. Recording is turned on and Level set to 1 before resetquestion, so the
    /// reset loads the first real question.
    /// </summary>
    public void tutorialdeny()
    {
        completetutorial = true;
        tutorial = false;
        Level = 1;
        resetquestion();
        panelTutorialConfirm.SetActive(false);
    }

    #region GameLogging


    // 1-Planet inner class
    // 2-Badges inner class
    // 3-Top score inner Class
    // 4-Status inner class
    // 5-Questions inner class





    #region getsetfunction
    public class JsonResponse_P197
    {
        /// <summary>
        /// Root of the question response deserialized with Newtonsoft.Json; property names match
        /// the JSON keys. useLocalData compares status with "success".
        /// </summary>
        public String status
        {
            get;
            set;
        }

        public ResponseData_StandardAlgorithm data
        {
            get;
            set;
        }

    }

    /// <summary>
    /// Payload of the question response. ConvertedReturnGETJSON reads status.difficulty,
    /// planet_top_score and questions, and postResult passes coin_rewards to the results page.
    /// </summary>
    public class ResponseData_StandardAlgorithm
    {
        public ResponsePlanet_StandardAlgorithm planet
        {
            get;
            set;
        }
        public ResponseStatus_StandardAlgorithm status
        {
            get;
            set;
        }
        public ResponseCoinReward coin_rewards
        {
            get;
            set;
        }
        /// <summary>
        /// Only entry 0 is read, and only when the game is online and the list is not empty.
        /// </summary>
        public List<ResponsePlanetTopScore_StandardAlgorithm> planet_top_score
        {
            get;
            set;
        }
        /// <summary>
        /// ConvertedReturnGETJSON reads entries 0 to 4, so the response must carry at least five
        /// questions.
        /// </summary>
        public List<ResponseQuestions_StandardAlgorithm> questions
        {
            get;
            set;
        }
    }


    /// <summary>
    /// Planet details from the response; every value arrives as a string.
    /// </summary>
    public class ResponsePlanet_StandardAlgorithm
    {
        public String id
        {
            get;
            set;
        }
        public String name
        {
            get;
            set;
        }
        public String description
        {
            get;
            set;
        }
        public String parameters
        {
            get;
            set;
        }
        public String question_count
        {
            get;
            set;
        }

        public ResponseBadges_StandardAlgorithm badges
        {
            get;
            set;
        }
    }


    /// <summary>
    /// Badge settings from the response, all kept as strings.
    /// </summary>
    public class ResponseBadges_StandardAlgorithm
    {
        public String speed
        {
            get;
            set;
        }
        public String accuracy
        {
            get;
            set;
        }
        public String score_mul_base
        {
            get;
            set;
        }
        public String score_mul_accuracy
        {
            get;
            set;
        }
        public String score_mul_speed
        {
            get;
            set;
        }
    }


    /// <summary>
    /// difficulty is copied into playerCurrentDifficulty and passed to GameSetting.SetPlanetDiff.
    /// </summary>
    public class ResponseStatus_StandardAlgorithm
    {
        public String star
        {
            get;
            set;
        }
        public String difficulty
        {
            get;
            set;
        }
        public String top_score
        {
            get;
            set;
        }
    }


    /// <summary>
    /// One top-score entry; its score becomes the shown high score and the results page's world
    /// score.
    /// </summary>
    public class ResponsePlanetTopScore_StandardAlgorithm
    {
        public String nickname1
        {
            get;
            set;
        }
        public String nickname2
        {
            get;
            set;
        }
        public String avatar
        {
            get;
            set;
        }
        public String score
        {
            get;
            set;
        }
    }


    /// <summary>
    /// One question. id is sent back with the answer, and question_option_1 to question_option_5
    /// are parsed with int.Parse into the five step values, so each must be integer text. The first
    /// question's difficulty sets the game difficulty.
    /// </summary>
    public class ResponseQuestions_StandardAlgorithm
    {
        public String id
        {
            get;
            set;
        }
        public String question_option_1
        {
            get;
            set;
        }
        public String question_option_2
        {
            get;
            set;
        }
        public String question_option_3
        {
            get;
            set;
        }
        public String question_option_4
        {
            get;
            set;
        }
        public String question_option_5
        {
            get;
            set;
        }
        public String difficulty
        {
            get;
            set;
        }

    }


    public class JsonResult_StandardAlgorithm
    {    // Below populate with calculated result
        /// <summary>
        /// Filled and serialized by postResult. score, status and difficulty are sent as text, and
        /// answers is userAnswerArr.
        /// </summary>
        public String score
        {
            get;
            set;
        }
        public String status
        {
            get;
            set;
        }
        public String difficulty
        {
            get;
            set;
        }
        public JSON_StandardAlgorithm_Badges badges
        {
            get;
            set;
        }
        public List<Answer_StandardAlgorithm> answers
        {
            get;
            set;
        }
    }


    /// <summary>
    /// Badge flags produced by bool.ToString, so each is "True" or "False".
    /// </summary>
    public class JSON_StandardAlgorithm_Badges
    {
        public String speed
        {
            get;
            set;
        }
        public String accuracy
        {
            get;
            set;
        }
    }


    /// <summary>
    /// One recorded round: the question id, the comma-joined step values from tempstr, and "0" or
    /// "1".
    /// </summary>
    public class Answer_StandardAlgorithm
    {
        public String question_id
        {
            get;
            set;
        }
        public String answer
        {
            get;
            set;
        }
        public String correct
        {
            get;
            set;
        }
    }


    /// <summary>
    /// Rank names passed to the results page together with the score.
    /// </summary>
    public string[] rankNameArr = new String[] { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };

    #endregion
    /// <summary>
    /// Last question response. postResult reads coin_rewards from it, so it must be set before the
    /// game ends.
    /// </summary>
    private JsonResponse_P197 sQuestions;
    public int int_QuestionInt = 0; // use for local data
    bool bool_QuestionCorrect;


    public string planetID; // Use for server side
    public string gameTitle; // for ResultPage Display

    public GameObject panel_Loading;
    public GameObject panel_GUI;
    public GameObject panel_Game;
    public GameObject panel_Pause;
    public GameObject panel_Results;
    public GameObject panel_TutorialConfirm;

    public GameObject object_CardCorrect;
    public GameObject object_CardWrong;


    public GameObject label_UserScore;
    public GameObject label_HighScore;
    public GameObject object_ProgressBar;

    // Sound Related Stuffs
    public AudioClip audio_Correct;
    public AudioClip audio_Wrong;



    private int userCorrectCount;
    /// <summary>
    /// Starts at 240 seconds, and Update subtracts Time.deltaTime every frame from scene start,
    /// through loading and the tutorial. postResult passes what is left to the score calculation.
    /// </summary>
    private float timeBonus = 60f * 4;
    private string playerCurrentDifficulty;
    private float multiplier;
    private Boolean isAcquiredSpeedBadge = false;
    private Boolean isAcquiredAccuracyBadge = false;
    private Boolean isPassed = false;
    private int rank = 0;
    private int userAccuracy;
    private int userScore;

    /// <summary>
    /// Answer records added by checkans and sent as answers by postResult.
    /// </summary>
    List<Answer_StandardAlgorithm> userAnswerArr = new List<Answer_StandardAlgorithm>();

    private String GETQuestionUrl;
    private String POSTAnswerUrl;

    #region GETQuestion

    /// <summary>
    /// Starts the question request as a coroutine. The difficulty sent is the saved player choice,
    /// or "NULL" if none was saved. The reply arrives in ConvertedReturnGETJSON.
    /// </summary>
    public void GETQuestion()
    {
        ServerRequest sr = new ServerRequest();
        sr.Callback_GET += ConvertedReturnGETJSON;
        StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    /// <summary>
    /// Turns the server reply into game state. It stores the difficulty, shows the top score when
    /// online, takes difficulty from the first question, hides loading, starts music, and copies
    /// the five option values of each of the five questions into questionlist1 to questionlist5. It
    /// ends by setting Level to 1 and showing the tutorial prompt, whose buttons start play.
    /// </summary>
    private void ConvertedReturnGETJSON(string jsonStr)
    {
        print("jsonStr : " + jsonStr);
        sQuestions = JsonConvert.DeserializeObject<JsonResponse_P197>(jsonStr);

        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

        if (GameSetting.isOnline())
        {
            // An empty top-score list leaves the high-score label unchanged; offline always shows
            // "Offline".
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

        difficulty = int.Parse(sQuestions.data.questions[0].difficulty);
        panel_Loading.SetActive(false);
        BGMPlayer.SetActive(true);
        // Assigning through the indexer does not grow a List, so each question list must already
        // hold at least five entries, or this throws ArgumentOutOfRangeException.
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
        Level = 1;
        panelTutorialConfirm.SetActive(true);
    }

    /// <summary>
    /// Loads the saved question response for this planet and difficulty into sQuestions and marks
    /// the high score as offline. A status other than "success" is only logged, and the question
    /// lists are not filled here.
    /// </summary>
    private void useLocalData()
    {
        Debug.Log("Use LocalData");
        String tempStr = GameSetting.GetLocalData(planetID, playerCurrentDifficulty);
        sQuestions = JsonConvert.DeserializeObject<JsonResponse_P197>(tempStr);

        if (sQuestions.status.ToString() != "success")
        {
            NGUIDebug.Log("Not able to get local Data " + planetID);
        }

        label_HighScore.GetComponent<UILabel>().text = "Offline";
        panel_Results.GetComponent<ResultPageScript>().setWorldScore("Offline");
    }

    #endregion

    #region POSTResult

    /// <summary>
    /// Ends the game. It stops the music and lets GameUtilZap.calculateGameResult score
    /// NumOfCorrect out of 5 using the remaining timeBonus. It then sends the score, pass status,
    /// difficulty, badges and recorded answers as JSON. The results page is filled right away and
    /// does not wait for the post reply.
    /// </summary>
    private void postResult()
    {
        BGMPlayer.SetActive(false);
        Debug.Log("game end and calculating score");
        GameResult gameResult = new GameResult();
        gameResult = GameUtilZap.calculateGameResult(197.ToString(), playerCurrentDifficulty, NumOfCorrect, 5, timeBonus, 60);

        print("gr.userScore : " + gameResult.userScore);

        JsonResult_StandardAlgorithm jsonResult = new JsonResult_StandardAlgorithm();
        JSON_StandardAlgorithm_Badges badges = new JSON_StandardAlgorithm_Badges();

        badges.accuracy = gameResult.isAcquiredAccuracyBadge.ToString();
        badges.speed = gameResult.isAcquiredSpeedBadge.ToString();

        jsonResult.score = gameResult.userScore.ToString();
        jsonResult.status = gameResult.isPassed.ToString();
        jsonResult.difficulty = difficulty.ToString();
        jsonResult.badges = badges;
        jsonResult.answers = userAnswerArr;

        string tempStr = JsonConvert.SerializeObject(jsonResult);

        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += sr_PostCallBack;
        // The post runs as a coroutine, and sr_PostCallBack only logs the reply.
        StartCoroutine(sr.wwwPOSTGameResult(planetID.ToString(), tempStr));

        // Show result page after post
        panel_Results.SetActive(true);

        panel_Results.GetComponent<ResultPageScript>().setScore("197", gameResult.userAccuracy, gameResult.userScore,
                                                                gameResult.rank, gameResult.isAcquiredSpeedBadge,
                                                                gameResult.isAcquiredAccuracyBadge, gameResult.isPassed, difficulty.ToString(),
                                                                "Pyramid Of Counta", rankNameArr, label_HighScore.GetComponent<UILabel>().text,
                                                                sQuestions.data.coin_rewards);

    }

    private void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }

    #endregion

    #endregion


    /// <summary>
    /// Runs each round as a frame-driven state machine on shared fields. When every step is filled,
    /// it copies placed tiles onto the steps and plays a one-second walk that sets checkanswer. A
    /// set checkanswer grades the round with the list chosen by tutorial and Level. A non-zero
    /// wrongstep then plays the fall at that step or, for -1, the win sequence; each ends by
    /// calling resetquestion. The score label is refreshed from NumOfCorrect every frame.
    /// </summary>
    void Update()
    {
        timeBonus -= Time.deltaTime;
        // After resetquestion the blank steps' flags are still true, so this block waits until
        // those are cleared too.
        if (step1Empty == false && step2Empty == false && step3Empty == false && step4Empty == false && step5Empty == false)
        {
            // A tile whose step is 2 to 5 puts its text on that step, is parked at (500, 500, 0),
            // and shows the placed sprite on the step's substep. The checks are independent, so if
            // two tiles name the same step, the later one in the order 1 to 4 wins.
            if (answer1.step == 2) //if answer1 in step2
            {
                step2num.text = answer1.childlabel.text;
                answerchoice1.transform.position = new Vector3(500, 500, 0);
                substep2sprite.sprite2D = dragblock;
                substep2.SetActive(true);
            }
            if (answer1.step == 3)
            {
                step3num.text = answer1.childlabel.text;
                answerchoice1.transform.position = new Vector3(500, 500, 0);
                substep3sprite.sprite2D = dragblock;
                substep3.SetActive(true);
            }
            if (answer1.step == 4)
            {
                step4num.text = answer1.childlabel.text;
                answerchoice1.transform.position = new Vector3(500, 500, 0);
                substep4sprite.sprite2D = dragblock;
                substep4.SetActive(true);
            }
            if (answer1.step == 5)
            {
                step5num.text = answer1.childlabel.text;
                answerchoice1.transform.position = new Vector3(500, 500, 0);
                substep5sprite.sprite2D = dragblock;
                substep5.SetActive(true);
            }
            //ans2
            if (answer2.step == 2)
            {
                step2num.text = answer2.childlabel.text;
                answerchoice2.transform.position = new Vector3(500, 500, 0);
                substep2sprite.sprite2D = dragblock;
                substep2.SetActive(true);
            }
            if (answer2.step == 3)
            {
                step3num.text = answer2.childlabel.text;
                answerchoice2.transform.position = new Vector3(500, 500, 0);
                substep3sprite.sprite2D = dragblock;
                substep3.SetActive(true);
            }
            if (answer2.step == 4)
            {
                step4num.text = answer2.childlabel.text;
                answerchoice2.transform.position = new Vector3(500, 500, 0);
                substep4sprite.sprite2D = dragblock;
                substep4.SetActive(true);
            }
            if (answer2.step == 5)
            {
                step5num.text = answer2.childlabel.text;
                answerchoice2.transform.position = new Vector3(500, 500, 0);
                substep5sprite.sprite2D = dragblock;
                substep5.SetActive(true);
            }
            //ans3
            if (answer3.step == 2)
            {
                step2num.text = answer3.childlabel.text;
                answerchoice3.transform.position = new Vector3(500, 500, 0);
                substep2sprite.sprite2D = dragblock;
                substep2.SetActive(true);
            }
            if (answer3.step == 3)
            {
                step3num.text = answer3.childlabel.text;
                answerchoice3.transform.position = new Vector3(500, 500, 0);
                substep3sprite.sprite2D = dragblock;
                substep3.SetActive(true);
            }
            if (answer3.step == 4)
            {
                step4num.text = answer3.childlabel.text;
                answerchoice3.transform.position = new Vector3(500, 500, 0);
                substep4sprite.sprite2D = dragblock;
                substep4.SetActive(true);
            }
            if (answer3.step == 5)
            {
                step5num.text = answer3.childlabel.text;
                answerchoice3.transform.position = new Vector3(500, 500, 0);
                substep5sprite.sprite2D = dragblock;
                substep5.SetActive(true);
            }
            //ans4
            if (answer4.step == 2)
            {
                step2num.text = answer4.childlabel.text;
                answerchoice4.transform.position = new Vector3(500, 500, 0);
                substep2sprite.sprite2D = dragblock;
                substep2.SetActive(true);
            }
            if (answer4.step == 3)
            {
                step3num.text = answer4.childlabel.text;
                answerchoice4.transform.position = new Vector3(500, 500, 0);
                substep3sprite.sprite2D = dragblock;
                substep3.SetActive(true);
            }
            if (answer4.step == 4)
            {
                step4num.text = answer4.childlabel.text;
                answerchoice4.transform.position = new Vector3(500, 500, 0);
                substep4sprite.sprite2D = dragblock;
                substep4.SetActive(true);
            }
            if (answer4.step == 5)
            {
                step5num.text = answer4.childlabel.text;
                answerchoice4.transform.position = new Vector3(500, 500, 0);
                substep5sprite.sprite2D = dragblock;
                substep5.SetActive(true);
            }
            // Walk phase: time counts from 0 and one jump sound plays at 0.5 seconds through
            // setonce. At 1 second a second sound plays and grading is triggered.
            mathlingAnim.Play("MathlingWalkToMid");
            time += Time.deltaTime;
            walkToMidAnim();
            if (time >= 0.5f)
            {
                if (setonce)
                {
                    setonce = false;
                    SoundManagerScript.instance.PlaySFX(AudioClipID.SFX_JUMP);
                }
            }

            // step1Empty set to true ends this block from the next frame, and setonce and time are
            // reset for the result sequence that follows.
            if (time >= 1f)
            {
                setonce = true;
                SoundManagerScript.instance.PlaySFX(AudioClipID.SFX_JUMP);
                mathling.enabled = true;
                mathling.sprite2D = Walk1;//walk1
                checkanswer = true;
                step1Empty = true;
                time = 0;
            }
        }
        // The tutorial grades against TutorialDiffN by difficulty, and real rounds grade against
        // questionlistN by Level.
        if (checkanswer == true)
        {
            if (tutorial == true)
            {
                if (difficulty == 1)
                {
                    checkans(TutorialDiff1);
                }
                if (difficulty == 2)
                {
                    checkans(TutorialDiff2);
                }
                if (difficulty == 3)
                {
                    checkans(TutorialDiff3);
                }
                if (difficulty == 4)
                {
                    checkans(TutorialDiff4);
                }
                if (difficulty == 5)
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
                if (Level == 2)
                {
                    checkans(questionlist2);
                }
                if (Level == 3)
                {
                    checkans(questionlist3);
                }
                if (Level == 4)
                {
                    checkans(questionlist4);
                }
                if (Level == 5)
                {
                    checkans(questionlist5);
                }
            }
            checkanswer = false;
        }
        // Fall at step 2, timed from the walk's zero. The trap sound plays at 0.5 seconds; at 1
        // second the step 2 label clears and the falling sound plays; at 1.6 the crash plays and
        // the wrong card shows. From 1 second on, each frame sets the lower depth and the fall
        // animations. The tutorial resets with the retry text at 4 seconds; in real rounds the
        // inner test makes Level advance at 7.
        if (wrongstep == 2)
        {
            if (setonce)
            {
                mathlingAnim.SetBool("Win", true);
                mathlingAnim.Play("MathlingWin");
                setonce = false;
            }
            time += Time.deltaTime;
            walkUpanim();
            jump(wrongstep);
            if (time >= step2opentime - 0.5f)
            {
                if (playedtraptrigger == false)
                {
                    playedtraptrigger = true;
                    SoundManagerScript.instance.PlaySFX(AudioClipID.SFX_TRAPTRIGGER);
                }
            }
            if (time >= step2opentime)
            {
                if (playedfalling == false)
                {
                    // Clearing the label happens once, because playedfalling is set in the same
                    // block.
                    step2num.text = null;
                    playedfalling = true;
                    playedcrash = true;
                    SoundManagerScript.instance.PlaySFX(AudioClipID.SFX_FALLING);
                }
                if (playedcrash == true)
                {
                    if (time >= step2opentime + 0.6f)
                    {
                        WrongCard.SetActive(true);
                        SoundManagerScript.instance.PlaySFX(AudioClipID.SFX_CRASH);
                        playedcrash = false;
                    }

                }
                mathling.depth = 73;
                step2animator.SetBool("Fall", true);
                step2animator.Play("Step2Fall");
                mathlingAnim.Play("MathlingStep2Fail");
                mathlingAnim.SetBool("Fail2", true);
                mathlingAnim.SetBool("Win", false);
                if (time >= 4f)
                {
                    if (tutorial == false)
                    {
                        if (time >= 7)
                        {
                            Level = Level + 1;
                            resetquestion();
                            // Level has already been raised and resetquestion has run, so Level -
                            // 2 is the index of the finished question. Finishing question 1 sets
                            // Level to 2 and marks entry 0 as wrong; at Level 6, resetquestion has
                            // already called postResult.
                            object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(Level - 2, false);

                        }

                    }
                    else
                    {
                        this.TutorialText.text = GameSetting.GetLocalizedString(RetryTutorial);
                        resetquestion();
                    }
                }
            }
        }
        // Step 3 version: trap at 1.5, fall at 2 and crash at 2.6 seconds. The tutorial retries at
        // 5 seconds, and real rounds advance at 7.
        if (wrongstep == 3)
        {
            if (setonce)
            {
                mathlingAnim.SetBool("Win", true);
                mathlingAnim.Play("MathlingWin");
                setonce = false;
            }

            time += Time.deltaTime;
            walkUpanim();
            jump(wrongstep);

            if (time >= step3opentime - 0.5f)
            {
                if (playedtraptrigger == false)
                {
                    playedtraptrigger = true;
                    SoundManagerScript.instance.PlaySFX(AudioClipID.SFX_TRAPTRIGGER);
                }
            }
            if (time >= step3opentime)
            {
                if (playedfalling == false)
                {
                    step3num.text = null;
                    playedfalling = true;
                    playedcrash = true;
                    SoundManagerScript.instance.PlaySFX(AudioClipID.SFX_FALLING);
                }
                if (playedcrash == true)
                {
                    if (time >= step3opentime + 0.6f)
                    {
                        WrongCard.SetActive(true);
                        SoundManagerScript.instance.PlaySFX(AudioClipID.SFX_CRASH);
                        playedcrash = false;
                    }

                }
                mathling.depth = 63;
                step3animator.SetBool("Fall", true);
                step3animator.Play("Step3Fall");
                mathlingAnim.Play("MathlingStep3Fail");
                mathlingAnim.SetBool("Fail3", true);
                mathlingAnim.SetBool("Win", false);
                if (time >= 5f)
                {
                    if (tutorial == false)
                    {
                        if (time >= 7)
                        {
                            Level = Level + 1;
                            resetquestion();
                            object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(Level - 2, false);
                        }
                    }
                    else
                    {
                        this.TutorialText.text = GameSetting.GetLocalizedString(RetryTutorial);
                        resetquestion();
                    }
                }
            }
        }

        // Step 4 version: trap at 2.5, fall at 3 and crash at 3.6 seconds. Both the tutorial retry
        // and the real advance happen at 7 seconds.
        if (wrongstep == 4)
        {

            if (setonce)
            {
                mathlingAnim.SetBool("Win", true);
                mathlingAnim.Play("MathlingWin");
                setonce = false;
            }


            time += Time.deltaTime;
            jump(wrongstep);
            walkUpanim();

            if (time >= step4opentime - 0.5f)
            {
                if (playedtraptrigger == false)
                {
                    playedtraptrigger = true;
                    SoundManagerScript.instance.PlaySFX(AudioClipID.SFX_TRAPTRIGGER);
                }
            }
            if (time >= step4opentime)
            {
                if (playedfalling == false)
                {
                    step4num.text = null;
                    playedfalling = true;
                    playedcrash = true;
                    SoundManagerScript.instance.PlaySFX(AudioClipID.SFX_FALLING);
                }
                if (playedcrash == true)
                {
                    if (time >= step4opentime + 0.6f)
                    {
                        WrongCard.SetActive(true);
                        SoundManagerScript.instance.PlaySFX(AudioClipID.SFX_CRASH);
                        playedcrash = false;
                    }
                }
                mathling.depth = 53;
                step4animator.SetBool("Fall", true);
                step4animator.Play("Step4Fall");
                mathlingAnim.Play("MathlingStep4Fail");
                mathlingAnim.SetBool("Win", false);
                mathlingAnim.SetBool("Fail4", true);
                if (time >= 7f)
                {
                    if (tutorial == false)
                    {
                        if (time >= 7)
                        {
                            Level = Level + 1;
                            resetquestion();
                            object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(Level - 2, false);
                        }
                    }
                    else
                    {
                        this.TutorialText.text = GameSetting.GetLocalizedString(RetryTutorial);
                        resetquestion();
                    }
                }
            }
        }
        // Step 5 version: trap at 3.5, fall at 4 and crash at 4.6 seconds. The outer 8-second test
        // means both the tutorial retry and the real advance happen at 8 seconds.
        if (wrongstep == 5)
        {
            if (setonce)
            {
                mathlingAnim.SetBool("Win", true);
                mathlingAnim.Play("MathlingWin");
                setonce = false;
            }
            time += Time.deltaTime;
            walkUpanim();
            jump(wrongstep);
            if (time >= step5opentime - 0.5f)
            {
                if (playedtraptrigger == false)
                {
                    playedtraptrigger = true;
                    SoundManagerScript.instance.PlaySFX(AudioClipID.SFX_TRAPTRIGGER);
                }
            }
            if (time >= step5opentime)
            {
                if (playedfalling == false)
                {
                    step5num.text = null;
                    playedfalling = true;
                    playedcrash = true;
                    SoundManagerScript.instance.PlaySFX(AudioClipID.SFX_FALLING);
                }
                if (playedcrash == true)
                {
                    if (time >= step5opentime + 0.6f)
                    {
                        WrongCard.SetActive(true);
                        SoundManagerScript.instance.PlaySFX(AudioClipID.SFX_CRASH);
                        playedcrash = false;
                    }
                }
                mathling.depth = 43;
                step5animator.SetBool("Fall", true);
                step5animator.Play("Step5Fall");
                mathlingAnim.Play("MathlingStep5Fail");
                mathlingAnim.SetBool("Fail5", true);
                mathlingAnim.SetBool("Win", false);
                if (time >= 8f)
                {
                    if (tutorial == false)
                    {
                        if (time >= 7)
                        {
                            Level = Level + 1;
                            resetquestion();
                            object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(Level - 2, false);
                        }
                    }
                    else
                    {
                        this.TutorialText.text = GameSetting.GetLocalizedString(RetryTutorial);
                        resetquestion();
                    }
                }
            }
        }
        else if (wrongstep == -1)
        {
            // Win sequence: the win animation is set every frame while all five jump windows play
            // during the walk. At 5.3 seconds the mathling moves to the chest, the chest opens and
            // the diamond appears.
            mathlingAnim.SetBool("Win", true);
            mathlingAnim.Play("MathlingWin");
            time += Time.deltaTime;
            walkUpanim();
            jump(6);
            if (time >= 5.3f)
            {
                if (tutorial == false)
                {

                    mathling.transform.position = new Vector3(0.07964683f, 5.591385f, 0);
                    mathling.sprite2D = mathlingWinSprite;
                    TreasureChest.transform.position = new Vector3(-0.001050508f, 5.531963f, 0);
                    TreasureChest.transform.localScale = new Vector3(0.03f, 0.02f, 0);
                    TreasureChest.sprite2D = TreasureOpen;
                    Diamond.SetActive(true);
                    CorrectCard.SetActive(true);
                    // In real rounds, 7.3 seconds ends the round: Level and NumOfCorrect rise, the
                    // board resets, and the progress entry for the finished question is marked
                    // correct.
                    if (time >= 7.3)
                    {

                        Level = Level + 1;
                        NumOfCorrect += 1;
                        resetquestion();
                        object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(Level - 2, true);
                    }
                }
                else
                {
                    // In the tutorial the win screen stays up with the completion text until any
                    // key is pressed. Play then starts at Level 1 with tutorial off, and
                    // completetutorial is already true from the tutorial's grading, so every round
                    // from then on is recorded.
                    mathling.transform.position = new Vector3(0.07964683f, 5.591385f, 0);
                    mathling.sprite2D = mathlingWinSprite;
                    TreasureChest.transform.position = new Vector3(-0.001050508f, 5.568438f, 0);
                    TreasureChest.transform.localScale = new Vector3(0.03f, 0.02f, 0);
                    TreasureChest.sprite2D = TreasureOpen;
                    Diamond.SetActive(true);
                    panelTutorial.transform.position = new Vector3(0.06253619f, 4.000000f, 0);
                    FinishAndContinuetext.SetActive(true);
                    this.TutorialText.text = GameSetting.GetLocalizedString(CompleteTutorial);
                    if (Input.anyKeyDown)
                    {
                        Level = 1;
                        tutorial = false;
                        resetquestion();
                        panelTutorial.SetActive(false);

                    }
                }
            }
        }
        // The shown score is NumOfCorrect times 1000 for 1 to 5 correct; at 0 the label keeps its
        // current text.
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
