/*
 * Sets up the board for a multiplication round in which answer rows are filled digit by digit from
 * six offered choices. Start shows the loading panel, calls GETQuestion and sets level 1 and
 * health 3. AcceptTutorial and DenyTutorial then call resetlevel. resetlevel picks the question
 * list for the level, writes the multiplicand and multiplier into rows 1 and 2, and clears answer
 * rows 3 to 5 and their flags. It then passes row 3's digits to changeAnswer, which scatters them
 * among the six choice labels and pads them with distinct random digits. Once the level passes 5,
 * resetlevel calls postResult instead.
 */
using Facebook.MiniJSON;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using TMPro;
using System;
using UnityEngine.Assertions;

public partial class SushiplierManager : MonoBehaviour
{

	//Sprite variables
	public UI2DSprite customerface;
    public UI2DSprite customerbar;
    public Sprite customerhappy;
	public Sprite customernormal;
    public Sprite customerangry;
    public Animator plateanim;



    //Label rows
    public UILabel row1_1;
	public UILabel row1_10;
	public UILabel row1_100;
	public UILabel row1_1000;

    /// <summary>
    /// Row 2 has only tens and ones labels, so resetlevel shows at most two multiplier digits, and
    /// setDigits drops any higher ones.
    /// </summary>
    public UILabel row2_1;
	public UILabel row2_10;

    /// <summary>
    /// Row 3 is the first partial product, and its digits are the ones offered among the row 6
    /// choices.
    /// </summary>
    public UILabel row3_1;
	public UILabel row3_10;
	public UILabel row3_100;
	public UILabel row3_1000;
	public UILabel row3_10000;

    public UILabel row4_1;
	public UILabel row4_10;
	public UILabel row4_100;
	public UILabel row4_1000;
	public UILabel row4_10000;
	public UILabel row4_100000;

    public UILabel row5_1;
	public UILabel row5_10;
	public UILabel row5_100;
	public UILabel row5_1000;
	public UILabel row5_10000;
	public UILabel row5_100000;

    /// <summary>
    /// The six choice labels, filled by changeAnswer from a1 to a6 in that order.
    /// </summary>
    public UILabel row6_1;
	public UILabel row6_2;
	public UILabel row6_3;
	public UILabel row6_4;
	public UILabel row6_5;
	public UILabel row6_6;



    //Row answer container
    public GameObject Row1_1;
	public GameObject Row1_10;
	public GameObject Row1_100;
    public GameObject Row1_1000;

    public GameObject Row2_1;
	public GameObject Row2_10;

    public GameObject Row3_1;
	public GameObject Row3_10;
	public GameObject Row3_100;
	public GameObject Row3_1000;
	public GameObject Row3_10000;

    public GameObject Row4_1;
	public GameObject Row4_10;
	public GameObject Row4_100;
	public GameObject Row4_1000;
	public GameObject Row4_10000;
	public GameObject Row4_100000;

    public GameObject Row5_1;
	public GameObject Row5_10;
	public GameObject Row5_100;
	public GameObject Row5_1000;
	public GameObject Row5_10000;
	public GameObject Row5_100000;

    /// <summary>
    /// resetlevel shows or hides Row4 and Row5 together, depending on whether the question has a
    /// second partial product.
    /// </summary>
    public GameObject Row1;
    public GameObject Row2;
    public GameObject Row3;
    public GameObject Row4;
    public GameObject Row5;

    //Sushirow answer container
    public GameObject sushirow3_1;
    public GameObject sushirow3_10;
    public GameObject sushirow3_100;
    public GameObject sushirow3_1000;
    public GameObject sushirow3_10000;

    public GameObject sushirow4_1;
    public GameObject sushirow4_10;
    public GameObject sushirow4_100;
    public GameObject sushirow4_1000;
    public GameObject sushirow4_10000;
    public GameObject sushirow4_100000;

    public GameObject sushirow5_1;
    public GameObject sushirow5_10;
    public GameObject sushirow5_100;
    public GameObject sushirow5_1000;
    public GameObject sushirow5_10000;
    public GameObject sushirow5_100000;


    //misc.
    public GameObject particleSakuraFlower;
    public TweenPosition Money;
    public TweenPosition customershake;


    //Row reactivation flags
    public bool boolRow3_1;
	public bool boolRow3_10;
	public bool boolRow3_100;
	public bool boolRow3_1000;
	public bool boolRow3_10000;

    /// <summary>
    /// resetlevel clears every flag here, then sets boolRow4_1 when rows 4 and 5 are in use, to
    /// match the fixed 0 in row4_1.
    /// </summary>
    public bool boolRow4_1;
	public bool boolRow4_10;
	public bool boolRow4_100;
	public bool boolRow4_1000;
	public bool boolRow4_10000;
	public bool boolRow4_100000;

    public bool boolRow5_1;
	public bool boolRow5_10;
	public bool boolRow5_100;
	public bool boolRow5_1000;
	public bool boolRow5_10000;
	public bool boolRow5_100000;

    /// <summary>
    /// resetlevel sets stage to 1, with stage1 true and stage2 and stage3 false.
    /// </summary>
    public bool stage1;
    public bool stage2;
    public bool stage3;
    public bool reset;
	public int difficulty;
	public int level;

	private string[] split;
	private bool submit;
	private bool tutorial;
	private bool startgame;
	private string tempstring;
	private string tempstring1;
	private string tempstring2;
	private bool bool1;
	private bool bool2;
	private bool bool3;
	private bool bool4;
	private bool bool5;
	private int a1;
	private int a2;
	private int a3;
	private int a4;
	private int a5;
	private int a6;
	public int stage;

    public int health;

	/// <summary>
	/// changeAnswer makes these a random permutation of 1 to 6, and randK names the choice slot
	/// that receives tempnumK.
	/// </summary>
	private int rand1;
	private int rand2;
	private int rand3;
	private int rand4;
	private int rand5;
	private int rand6;

	/// <summary>
	/// Row 3's digits, ones place first, as set by resetlevel. A -1 marks a place the row lacks or,
	/// after changeAnswer's first step, a repeated digit.
	/// </summary>
	private int tempnum1;
	private int tempnum2;
	private int tempnum3;
	private int tempnum4;
	private int tempnum5;
	private int tempnum6;

	private bool sucess;
    private bool fail;
	private float timer;
	private bool sucess1;

    public string planetID;
    public string gameTitle;
    string GETQuestionUrl;
    string POSTAnswerUrl;
    private JsonResponse_P201 sQuestions;

    /// <summary>
    /// resetlevel reads entry 0 as "multiplicand x multiplier", entry 3 as row 3's digits and entry
    /// 4 as the second partial product, which is empty when there is none.
    /// </summary>
    public List<string> q1 = new List<string>();
    public List<string> q2 = new List<string>();
    public List<string> q3 = new List<string>();
    public List<string> q4 = new List<string>();
    public List<string> q5 = new List<string>();
	/// <summary>
	/// Used in place of the level's list only while tutorial is on and it holds at least six
	/// entries.
	/// </summary>
	public List<string> questiontutorial = new List<string>();

	public UILabel userscore;
	public GameObject label_UserScore;
    public GameObject label_HighScore;
	public GameObject panel_Results;
    public GameObject panel_Loading;
	public GameObject paneltutorialconfirm;
	public GameObject paneltutorial;
	public GameObject progressbar;
	public GameObject correctcard;
	public GameObject wrongcard;
    
    //Result calculation variables
    private List<Answer_StandardAlgorithm> userAnswerArr = new List<Answer_StandardAlgorithm>();
    private int userCorrectCount;
	private float timeBonus = 240;
    private string playerCurrentDifficulty;
    private float multiplier;
    private bool isAcquiredSpeedBadge;
    private bool isAcquiredAccuracyBadge;
    private bool isPassed;
    private int rank;
    private int userAccuracy;
    private int userScore;
    private int NumOfCorrect;
    public string[] rankNameArr = { "Beginner", "Rookie", "Captain", "Ranger", "Champion"};

    void Start()
	{
		particleSakuraFlower.SetActive(false);
        panel_Loading.SetActive(true);
        GETQuestion();
        // With level at 1, the first resetlevel reads q1.
        level = 1;
		boolRow3_1 = false;
		submit = false;
		health = 3;
		startgame = false;
		split = q1[0].Split(new char[] { ' ' });
	}

    /// <summary>
    /// Sets tutorial before resetlevel so the tutorial question can be chosen, and leaves startgame
    /// unchanged; afterwards NumOfCorrect is lowered by one.
    /// </summary>
    public void AcceptTutorial()
    {
        tutorial = true;
        paneltutorialconfirm.SetActive(false);
        paneltutorial.SetActive(true);
		resetlevel ();
		NumOfCorrect--;
	}
	/// <summary>
	/// Unlike AcceptTutorial, sets startgame and leaves the tutorial panel and NumOfCorrect
	/// untouched before loading the current level's question.
	/// </summary>
	public void DenyTutorial()
	{
		tutorial = false;
		startgame = true;
		paneltutorialconfirm.SetActive (false);
		resetlevel ();

	}

    //This should be called at start of each level/row
    public void changeAnswer()
    {
        //Assign -1 if random value generated == Temp#
        if(tempnum2 == tempnum1 || tempnum2 == tempnum3 || tempnum2 == tempnum4 || tempnum2 == tempnum5 || tempnum2 == tempnum6){
            // The checks run in order, so of a set of equal values only one keeps its value:
            // tempnum1 if it is in the set, since it is never cleared, else the last of them.
            // Example: 5, 3, 3, -1, -1, -1 becomes 5, -1, 3, -1, -1, -1. Every non-negative value
            // left is then unique.
            tempnum2 = -1;
        }
        if(tempnum3 == tempnum1 || tempnum3 == tempnum2 || tempnum3 == tempnum4 || tempnum3 == tempnum5 || tempnum3 == tempnum6){
            tempnum3 = -1;
        }
        if(tempnum4 == tempnum1 || tempnum4 == tempnum2 || tempnum4 == tempnum3 || tempnum4 == tempnum5 || tempnum4 == tempnum6){
            tempnum4 = -1;
        }
        if(tempnum5 == tempnum1 || tempnum5 == tempnum2 || tempnum5 == tempnum3 || tempnum5 == tempnum4 || tempnum5 == tempnum6){
            tempnum5 = -1;
        }
        if(tempnum6 == tempnum1 || tempnum6 == tempnum2 || tempnum6 == tempnum3 || tempnum6 == tempnum4 || tempnum6 == tempnum5){
            tempnum6 = -1;
        }

        //Randomize value for different rows
        rand1 = UnityEngine.Random.Range(1, 7);
        do
        {
            rand2 = UnityEngine.Random.Range(1, 7);
        } while (rand1 == rand2);

        do
        {
            rand3 = UnityEngine.Random.Range(1, 7);
        } while (rand1 == rand3 || rand2 == rand3);

        do
        {
            rand4 = UnityEngine.Random.Range(1, 7);
        } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);

        do
        {
            rand5 = UnityEngine.Random.Range(1, 7);
        } while (rand5 == rand1 || rand5 == rand2 || rand5 == rand3 || rand5 == rand4);

        do
        {
            rand6 = UnityEngine.Random.Range(1, 7);
        } while (rand6 == rand1 || rand6 == rand2 || rand6 == rand3 || rand6 == rand4 || rand6 == rand5);

		// Each tempnumK goes to slot a{randK}. Because the rands form a permutation, all six slots
		// are written on every call and none keeps a value from the previous level.
		if (rand1 == 1) { a1 = tempnum1; }
		if (rand1 == 2) { a2 = tempnum1; }
		if (rand1 == 3) { a3 = tempnum1; }
		if (rand1 == 4) { a4 = tempnum1; }
		if (rand1 == 5) { a5 = tempnum1; }
		if (rand1 == 6) { a6 = tempnum1; }

		if (rand2 == 1) { a1 = tempnum2; }
		if (rand2 == 2) { a2 = tempnum2; }
		if (rand2 == 3) { a3 = tempnum2; }
		if (rand2 == 4) { a4 = tempnum2; }
		if (rand2 == 5) { a5 = tempnum2; }
		if (rand2 == 6) { a6 = tempnum2; }

		if (rand3 == 1) { a1 = tempnum3; }
		if (rand3 == 2) { a2 = tempnum3; }
		if (rand3 == 3) { a3 = tempnum3; }
		if (rand3 == 4) { a4 = tempnum3; }
		if (rand3 == 5) { a5 = tempnum3; }
		if (rand3 == 6) { a6 = tempnum3; }

		if (rand4 == 1) { a1 = tempnum4; }
		if (rand4 == 2) { a2 = tempnum4; }
		if (rand4 == 3) { a3 = tempnum4; }
		if (rand4 == 4) { a4 = tempnum4; }
		if (rand4 == 5) { a5 = tempnum4; }
		if (rand4 == 6) { a6 = tempnum4; }

		if (rand5 == 1) { a1 = tempnum5; }
		if (rand5 == 2) { a2 = tempnum5; }
		if (rand5 == 3) { a3 = tempnum5; }
		if (rand5 == 4) { a4 = tempnum5; }
		if (rand5 == 5) { a5 = tempnum5; }
		if (rand5 == 6) { a6 = tempnum5; }

		if (rand6 == 1) { a1 = tempnum6; }
		if (rand6 == 2) { a2 = tempnum6; }
		if (rand6 == 3) { a3 = tempnum6; }
		if (rand6 == 4) { a4 = tempnum6; }
		if (rand6 == 5) { a5 = tempnum6; }
		if (rand6 == 6) { a6 = tempnum6; }

		//Pick a1 if = -1
		if (a1 <= -1 || a1 == a2 || a1 == a3 || a1 == a4 || a1 == a5 || a1 == a6) 
		{ 
			// Redraws from 1 to 9, since Range's upper bound is exclusive, until a1 differs from
			// the other five slots. A filler digit is never 0, though a row digit of 0 is kept
			// when it is unique.
			do
			{
				a1 = UnityEngine.Random.Range (1, 10);
			} while (a1 == a2 || a1 == a3 || a1 == a4 || a1 == a5 || a1 == a6);
		} 

		//Pick a2 if = -1
		if (a2 <= -1 || a2 == a1 || a2 == a3 || a2 == a4 || a2 == a5 || a2 == a6) 
		{ 
			// Slots are settled in order a1 to a6, so a redraw may compare against slots still
			// holding -1. Those can never match a 1 to 9 draw, and they get their own redraw in
			// turn.
			do
			{
				a2 = UnityEngine.Random.Range (1, 10);
			} while (a1 == a2 || a2 == a3 || a2 == a4 || a2 == a5 || a2 == a6);
		} 

		//Pick a3 if = -1
		if (a3 <= -1 || a3 == a1 || a3 == a2 || a3 == a4 || a3 == a5 || a3 == a6) 
		{ 
			do
			{
				a3 = UnityEngine.Random.Range (1, 10);
			} while (a3 == a2 || a1 == a3 || a3 == a4 || a3 == a5 || a3 == a6);
		} 

		//Pick a4 if = -1
		if (a4 <= -1 || a4 == a1 || a4 == a2 || a4 == a3 || a4 == a5 || a4 == a6) 
		{ 
			do
			{
				a4 = UnityEngine.Random.Range (1, 10);
			} while (a1 == a4 || a2 == a4 || a3 == a4 || a4 == a5 || a4 == a6);
		} 

		//Pick a5 if = -1
		if (a5 <= -1 || a5 == a1 || a5 == a2 || a5 == a3 || a5 == a4 || a5 == a6) 
		{ 
			do
			{
				a5 = UnityEngine.Random.Range (1, 10);
			} while (a1 == a5 || a2 == a5 || a3 == a5 || a4 == a5 || a5 == a6);
		} 

		//Pick a6 if = -1
		if (a6 <= -1 || a6 == a1 || a6 == a2 || a6 == a3 || a6 == a4 || a6 == a5) 
		{ 
			do
			{
				a6 = UnityEngine.Random.Range (1, 10);
			} while (a6 == a1 || a6 == a2 || a6 == a3 || a6 == a4 || a6 == a5);
		} 

		// The six labels now hold distinct digits, with each distinct digit of row 3 at a random
		// position.
		row6_1.text = a1.ToString ();
		row6_2.text = a2.ToString ();
		row6_3.text = a3.ToString ();
		row6_4.text = a4.ToString ();
		row6_5.text = a5.ToString ();
		row6_6.text = a6.ToString ();

    }

    /// <summary>
    /// Sets up the current level's question: the tutorial's question while in the tutorial (when
    /// questiontutorial is filled), else qN for level N. The question reads "multiplicand x
    /// multiplier"; their digits go on rows 1 and 2 from the ones place. Answer rows 3 to 5 are
    /// emptied for the player; rows 4 and 5 show only when there is a second partial product, and
    /// then row 4's ones place holds the placeholder 0, which stays fixed. Play starts at stage 1
    /// (row 3) with that row's digits among the six choices. After the fifth level the result is
    /// posted instead.
    /// </summary>
    public void resetlevel()
    {
        // Checked before any list is read, so after level 5 no question is set up.
        if (level > 5)
        {
            postResult();
            return;
        }

        List<string> question = q1;
        // If tutorial is on but questiontutorial has fewer than six entries, the level's own list
        // is used instead.
        if (tutorial && questiontutorial.Count >= 6) { question = questiontutorial; }
        else if (level == 2) { question = q2; }
        else if (level == 3) { question = q3; }
        else if (level == 4) { question = q4; }
        else if (level == 5) { question = q5; }

        // The first piece becomes the multiplicand and the last the multiplier, so "124 x 37" puts
        // 4 in row1_1, 1 in row1_100, 7 in row2_1 and 3 in row2_10.
        split = question[0].Split(new char[] { ' ' });
        setDigits(split[0], row1_1, row1_10, row1_100, row1_1000);
        setDigits(split[split.Length - 1], row2_1, row2_10);

        // An empty string blanks every label passed, because setDigits empties all places past the
        // number's length.
        setDigits(string.Empty, row3_1, row3_10, row3_100, row3_1000, row3_10000);
        setDigits(string.Empty, row4_1, row4_10, row4_100, row4_1000, row4_10000, row4_100000);
        setDigits(string.Empty, row5_1, row5_10, row5_100, row5_1000, row5_10000, row5_100000);

        // Every answer place starts unflagged for the new question.
        boolRow3_1 = false; boolRow3_10 = false; boolRow3_100 = false; boolRow3_1000 = false; boolRow3_10000 = false;
        boolRow4_1 = false; boolRow4_10 = false; boolRow4_100 = false; boolRow4_1000 = false; boolRow4_10000 = false; boolRow4_100000 = false;
        boolRow5_1 = false; boolRow5_10 = false; boolRow5_100 = false; boolRow5_1000 = false; boolRow5_10000 = false; boolRow5_100000 = false;

        // An empty second row (sent as "0") means a one-digit multiplier: row 3 is then the answer.
        bool hasSecondRow = question[4] != string.Empty;
        Row4.SetActive(hasSecondRow);
        Row5.SetActive(hasSecondRow);
        if (hasSecondRow)
        {
            // The 0 and its flag are set after the clearing above, which would otherwise blank
            // them.
            row4_1.text = "0";
            boolRow4_1 = true;
        }

        // Play always begins on stage 1, whatever stage the previous level ended on.
        stage = 1;
        stage1 = true;
        stage2 = false;
        stage3 = false;

        submit = false;
        sucess = false;
        sucess1 = false;
        fail = false;
        // The timer and the success and fail flags go back to their starting values, and the
        // customer face returns to normal for the new level.
        timer = 0;
        customerface.sprite2D = customernormal;

        // SushiplierEraseNum re-reads which slots are erasable while reset is on.
        reset = true;

        // The choices hold row 3's digits, ones first; places the row lacks are -1 and get a
        // random digit in changeAnswer.
        string rowDigits = question[3];
        int[] digits = new int[] { -1, -1, -1, -1, -1, -1 };
        for (int i = 0; i < digits.Length && i < rowDigits.Length; i++)
        {
            // Reading from the end puts the ones digit first, so "368" gives 8, 6, 3, -1, -1, -1.
            // Places beyond the sixth are not read.
            digits[i] = rowDigits[rowDigits.Length - 1 - i] - '0';
        }
        tempnum1 = digits[0];
        tempnum2 = digits[1];
        tempnum3 = digits[2];
        tempnum4 = digits[3];
        tempnum5 = digits[4];
        tempnum6 = digits[5];
        // changeAnswer reads all six tempnum fields, so it must run only after they are set.
        changeAnswer();
    }

    /// <summary>
    /// Writes the number's digits into the labels, ones first; labels past the number's length
    /// are emptied.
    /// </summary>
    private void setDigits(string number, params UILabel[] labelsFromOnes)
    {
        // Example: "47" into row2_1 and row2_10 gives 7, then 4. A number longer than the label
        // list loses its highest digits.
        for (int i = 0; i < labelsFromOnes.Length; i++)
        {
            labelsFromOnes[i].text = i < number.Length ? number[number.Length - 1 - i].ToString() : string.Empty;
        }
    }

}
