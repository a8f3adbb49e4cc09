using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Drives the whole round-to-the-nearest game: it loads five questions, runs an optional tutorial
/// question, checks each submitted dial value, plays the win or zap sequence and posts the result
/// after the fifth question.
/// </summary>
public class FrankenLabManager : MonoBehaviour {

	public List<AudioClip> FrankenAudio = new List<AudioClip>();
	public AudioSource SFXAudioSource;

	public GameObject LightningDarkAll;
	public GameObject ZapElectric;
	public GameObject ZapL;
	public GameObject ZapR;

	public GameObject WholeBody;
	public List<UI2DSprite> MathlingBodyParts = new List<UI2DSprite>();

	public GameObject EyeLid;
	public Sprite StraightArm;
	public Sprite BendArm;

	public GameObject SucessBall;
	public GameObject Submitbutton;
	public GameObject RulerArrow;

	public UI2DSprite NumbersBorder;

	public UILabel questionlabel;

	public UILabel Ones;
	public UILabel Tens;
	public UILabel Hundreds;
	public UILabel Thousands;
	public UILabel TenThousands;

	public UILabel RulerL;
	public UILabel RulerR;

	public UILabel TutorialLabel;
	public UILabel RoundLabel;
	public UILabel roundlabel1;
	public UILabel userscore;
	public GameObject ConfirmTutorial;
	public GameObject TutorialPanel;
	public UILabel FinishTutorial;

	public GameObject PanelFeedback;
	public GameObject wrongcard;
	public GameObject wincard;

	private int NumOfCorrect = 0;

	private Vector4 BorderOrgColor;
	private string CompleteTutorial = "Congratulations, you did it! Keep up the good work!";
	private string RetryTutorial = "Don’t give up, try again.";

	public bool Zap = false;
	private bool playElectricshock = true;
	private bool playElectricChannel = true;

	public int difficulty = 0;
	public int level = 0;
	/// <summary>
	/// Scratch value shared by the dial handlers and the submit check. It is only meaningful within
	/// the call that sets it.
	/// </summary>
	private int tempNum;

	/// <summary>
	/// These three lists are written by index in ConvertedReturnGETJSON, so each must already hold
	/// five entries (set in the Inspector). Otherwise the assignments throw.
	/// </summary>
	public List<int> questions = new List<int>();
	public List<int> answer = new List<int>();
	/// <summary>
	/// Holds the place value to round to for each question. Only 10, 100 and 1000 set the round
	/// label and ruler; any other value leaves the previous question's label and ruler on screen.
	/// </summary>
	public List<int> round = new List<int>();

	public Animator FrankenAnim;
	public Animator SucessBallAnim; 

	public Animator ShakeCamera;

	/// <summary>
	/// Arms resetquestion. That method does nothing unless this is true and clears it, so every
	/// caller sets it first.
	/// </summary>
	public bool reset = false;
	/// <summary>
	/// Stays true from the moment an answer is submitted until resetquestion clears it. While it is
	/// set, further submit presses are ignored.
	/// </summary>
	public bool submitRestrict = false;

	private bool submit = false;
	private bool answercorrect = false;
	private bool tutorial = false;
	private bool teleport = false;

	private string tempstr;
	private string[] split;

	public GameObject BGMPlayer;
	/// <summary>
	/// Seconds since the current win or zap sequence started. The teleport and Zap sequences share
	/// this one timer, and each sets it back to 0 when it ends.
	/// </summary>
	public float time = 0;

	void Start () {
		panel_Loading.SetActive (true);
		BorderOrgColor = NumbersBorder.color;
		// The request is asynchronous. The lists are filled later in ConvertedReturnGETJSON, and
		// nothing reads them until the player answers the tutorial prompt shown there.
		GETQuestion();
		reset = true;
		submit = false;
		answercorrect = false;
	}

	/// <summary>
	/// Each dial wraps around. Increasing 9 gives 0 and decreasing 0 gives 9, so a label always
	/// holds one digit. int.Parse throws if a label holds anything other than a number.
	/// </summary>
	public void IncreaseOnes()		{tempNum = int.Parse (Ones.text);		Ones.text 			= (tempNum+1).ToString ();		if (tempNum == 9) {Ones.text = "0";}		}
	public void DecreaseOnes()		{tempNum = int.Parse (Ones.text);		Ones.text 			= (tempNum-1).ToString ();		if (tempNum == 0) {Ones.text = "9";}		}	
	public void IncreaseTens()		{tempNum = int.Parse (Tens.text);		Tens.text 			= (tempNum+1).ToString ();		if (tempNum == 9) {Tens.text = "0";}		}
	public void DecreaseTens()		{tempNum = int.Parse (Tens.text);		Tens.text 			= (tempNum-1).ToString ();		if (tempNum == 0) {Tens.text = "9";}		}
	public void IncreaseHundreds()	{tempNum = int.Parse (Hundreds.text);	Hundreds.text		= (tempNum+1).ToString ();		if (tempNum == 9) {Hundreds.text = "0";}	}
	public void DecreaseHundreds()	{tempNum = int.Parse (Hundreds.text);	Hundreds.text 		= (tempNum-1).ToString ();		if (tempNum == 0) {Hundreds.text = "9";}	}
	public void IncreaseThousand()	{tempNum = int.Parse (Thousands.text);	Thousands.text		= (tempNum+1).ToString ();		if (tempNum == 9) {Thousands.text = "0";}	}
	public void DecreaseThousand()	{tempNum = int.Parse (Thousands.text);	Thousands.text 		= (tempNum-1).ToString ();		if (tempNum == 0) {Thousands.text = "9";}	}
	public void IncreaseTenThousand(){tempNum = int.Parse (TenThousands.text); 	TenThousands.text 	= (tempNum+1).ToString ();		if (tempNum == 9) {TenThousands.text = "0";}}
	public void DecreaseTenThousand(){tempNum = int.Parse (TenThousands.text); 	TenThousands.text 	= (tempNum-1).ToString ();		if (tempNum == 0) {TenThousands.text = "9";}}

	public void	AcceptTutorial()
	{
		tutorial = true;
		ConfirmTutorial.SetActive (false);
		TutorialPanel.SetActive (true);
		reset = true;
		resetquestion ();
	}


	public void DenyTutorial()
	{
		tutorial = false;
		ConfirmTutorial.SetActive (false);
		reset = true;
		resetquestion ();
	}


	public void	SubmitAnswer()
	{
		if (!submitRestrict) 
		{
			submit = true;
			Submitbutton.SetActive(false);
			submitRestrict = true;
		}
	}

	/// <summary>
	/// Moves the ruler arrow to the tick for digit 1 to 9. The ticks are about 29 units apart. For
	/// 0 or any other value the arrow stays where it was.
	/// </summary>
	public void SetRulerArrow(int num)
	{
		if (num ==1) 
		{
			RulerArrow.transform.localPosition = new Vector3 (-111.2f, -207.7f,0);
			Debug.Log("1");
		}
		else if (num ==2) 
		{
			RulerArrow.transform.localPosition = new Vector3 (-82.6f, -207.7f,0);
			Debug.Log("2");
		}
		else if (num ==3) 
		{
			RulerArrow.transform.localPosition = new Vector3 (-53.5f, -207.7f,0);
			Debug.Log("3");
		}
		else if (num ==4) 
		{
			RulerArrow.transform.localPosition = new Vector3 (-24.5f, -207.7f,0);
			Debug.Log("4");
		}
		else if (num ==5) 
		{
			RulerArrow.transform.localPosition = new Vector3 (5, -207.7f,0);
			Debug.Log("5");
		}
		else if (num ==6) 
		{
			RulerArrow.transform.localPosition = new Vector3 (33.5f, -207.7f,0);
			Debug.Log("6");
		}
		else if (num ==7) 
		{
			RulerArrow.transform.localPosition = new Vector3 (62.7f, -207.7f,0);
			Debug.Log("7");
		}
		else if (num ==8) 
		{
			RulerArrow.transform.localPosition = new Vector3 (91.3f, -207.7f,0);
			Debug.Log("8");
		}
		else if (num ==9) 
		{
			RulerArrow.transform.localPosition = new Vector3 (120.8f, -207.7f,0);
			Debug.Log("9");
		}
	}

	/// <summary>
	/// Sets up the dials, question label, round label and ruler for the question at index level-1.
	/// It does nothing unless reset is true. Once level passes 5 it posts the result instead.
	/// </summary>
	public void resetquestion()
	{
		if (reset)
		{
			reset = false;
			submitRestrict = false;
			Submitbutton.SetActive(true);
			// The higher dials must be zeroed first. Shorter numbers only write their own digits,
			// so 347 sets Hundreds, Tens and Ones and leaves Thousands and TenThousands at 0.
			Ones.text 			= "0";
			Tens.text 			= "0";
			Hundreds.text 		= "0";
			Thousands.text 		= "0";
			TenThousands.text 	= "0";
			Ones.color			= new Vector4(1,1,1,1);
			Tens.color 			= new Vector4(1,1,1,1);
			Hundreds.color 		= new Vector4(1,1,1,1);
			Thousands.color 	= new Vector4(1,1,1,1);
			TenThousands.color	= new Vector4(1,1,1,1);
			NumbersBorder.color = BorderOrgColor;
			playElectricChannel = true;
			playElectricshock = true;
			PanelFeedback.SetActive(false);
			wrongcard.SetActive(false);
			wincard.SetActive(false);
			// Only levels 1 to 5 match a branch here. At level 6 the dials stay at zero and the
			// code falls through to postResult.
			if (level == 1) 
			{
				questionlabel.text = questions[0].ToString();
				if (questions[0] < 100) 
				{
					// An int converted to a string has no spaces, so split[0] is the whole number.
					// Its characters are the digits from the highest place down. For example, 347
					// gives "3", "4" and "7".
					split 				= questions[0].ToString().Split(' ');
					Tens.text 			= split[0][0].ToString();
					Ones.text 			= split[0][1].ToString();
				}
				else if (questions[0] < 1000) 
				{
					split 				= questions[0].ToString().Split(' ');
					Hundreds.text 		= split[0][0].ToString();
					Tens.text 			= split[0][1].ToString();
					Ones.text 			= split[0][2].ToString();
				}
				else if (questions[0] < 10000) 
				{
					split 				= questions[0].ToString().Split(' ');
					Thousands.text 		= split[0][0].ToString();
					Hundreds.text 		= split[0][1].ToString();
					Tens.text 			= split[0][2].ToString();
					Ones.text 			= split[0][3].ToString();
				}
				else if (questions[0] < 100000) 
				{	
					split 				= questions[0].ToString().Split(' ');
					TenThousands.text 	= split[0][0].ToString();
					Thousands.text 		= split[0][1].ToString();
					Hundreds.text 		= split[0][2].ToString();
					Tens.text 			= split[0][3].ToString();
					Ones.text 			= split[0][4].ToString();
				}	
				if (round[0] == 10)
				{
					RoundLabel.text = GameSetting.GetLocalizedString("Round to nearest Tens");
					// The arrow sits at the digit just below the rounding place. For 347 rounded
					// to tens, the Ones digit 7 puts the arrow at tick 7.
					SetRulerArrow(int.Parse(Ones.text)); 
					// If the answer is above the question, the answer is the right end of the
					// ruler. For example, 347 rounds to 350, so the ruler reads 340 to 350.
					// Otherwise the answer is the left end: 342 rounds to 340, so the ruler reads
					// 340 to 350. A question that is already round, with answer equal to question,
					// also takes the left-end branch.
					if(answer[0]-questions[0] > 0)
					{
						RulerR.text 		= answer[0].ToString();
						RulerL.text 		= (answer[0]-10).ToString();
					}
					else
					{
						RulerR.text 		= (answer[0]+10).ToString();
						RulerL.text 		= answer[0].ToString();
					}
				}
				else if (round[0] == 100)
				{
					RoundLabel.text 		= GameSetting.GetLocalizedString("Round to nearest Hundreds");
					SetRulerArrow(int.Parse(Tens.text));
					if(answer[0]-questions[0] > 0)
					{
						RulerR.text 		= answer[0].ToString();
						RulerL.text 		= (answer[0]-100).ToString();
					}
					else
					{
						RulerR.text 		= (answer[0]+100).ToString();
						RulerL.text 		= answer[0].ToString();
					}
				}
				else if (round[0] == 1000)
				{
					RoundLabel.text 		= GameSetting.GetLocalizedString("Round to nearest Thousands");
					SetRulerArrow(int.Parse(Hundreds.text));
					if(answer[0]-questions[0] > 0)
					{
						RulerR.text 		= answer[0].ToString();
						RulerL.text 		= (answer[0]-1000).ToString();
					}
					else
					{
						RulerR.text 		= (answer[0]+1000).ToString();
						RulerL.text 		= answer[0].ToString();
					}
				}	
				
			}
			else if (level == 2) 
			{
				questionlabel.text = questions[1].ToString();
				if (questions[1] < 100) 
				{
					split 				= questions[1].ToString().Split(' ');
					Tens.text 			= split[0][0].ToString();
					Ones.text 			= split[0][1].ToString();
				}
				else if (questions[1] < 1000) 
				{
					split 				= questions[1].ToString().Split(' ');
					Hundreds.text 		= split[0][0].ToString();
					Tens.text 			= split[0][1].ToString();
					Ones.text 			= split[0][2].ToString();
				}
				else if (questions[1] < 10000) 
				{
					split 				= questions[1].ToString().Split(' ');
					Thousands.text 		= split[0][0].ToString();
					Hundreds.text 		= split[0][1].ToString();
					Tens.text 			= split[0][2].ToString();
					Ones.text 			= split[0][3].ToString();
				}
				else if (questions[1] < 100000) 
				{	
					split 				= questions[1].ToString().Split(' ');
					TenThousands.text 	= split[0][0].ToString();
					Thousands.text 		= split[0][1].ToString();
					Hundreds.text 		= split[0][2].ToString();
					Tens.text 			= split[0][3].ToString();
					Ones.text 			= split[0][4].ToString();
				}

				if (round[1] == 10)
				{
					RoundLabel.text = GameSetting.GetLocalizedString("Round to nearest Tens");
					SetRulerArrow(int.Parse(Ones.text)); 
					if(answer[1]-questions[1] > 0)
					{
						RulerR.text 		= answer[1].ToString();
						RulerL.text 		= (answer[1]-10).ToString();
					}
					else
					{
						RulerR.text 		= (answer[1]+10).ToString();
						RulerL.text 		= answer[1].ToString();
					}
				}
				else if (round[1] == 100)
				{
					RoundLabel.text 		= GameSetting.GetLocalizedString("Round to nearest Hundreds");
					SetRulerArrow(int.Parse(Tens.text));
					if(answer[1]-questions[1] > 0)
					{
						RulerR.text 		= answer[1].ToString();
						RulerL.text 		= (answer[1]-100).ToString();
					}
					else
					{
						RulerR.text 		= (answer[1]+100).ToString();
						RulerL.text 		= answer[1].ToString();
					}
				}
				else if (round[1] == 1000)
				{
					RoundLabel.text 		= GameSetting.GetLocalizedString("Round to nearest Thousands");
					SetRulerArrow(int.Parse(Hundreds.text));
					if(answer[1]-questions[1] > 0)
					{
						RulerR.text 		= answer[1].ToString();
						RulerL.text 		= (answer[1]-1000).ToString();
					}
					else
					{
						RulerR.text 		= (answer[1]+1000).ToString();
						RulerL.text 		= answer[1].ToString();
					}
				}	
			}
			else if (level == 3) 
			{
				questionlabel.text = questions[2].ToString();
				if (questions[2] < 100) 
				{
					split 				= questions[2].ToString().Split(' ');
					Tens.text 			= split[0][0].ToString();
					Ones.text 			= split[0][1].ToString();
				}
				else if (questions[2] < 1000) 
				{
					split 				= questions[2].ToString().Split(' ');
					Hundreds.text 		= split[0][0].ToString();
					Tens.text 			= split[0][1].ToString();
					Ones.text 			= split[0][2].ToString();
				}
				else if (questions[2] < 10000) 
				{
					split 				= questions[2].ToString().Split(' ');
					Thousands.text 		= split[0][0].ToString();
					Hundreds.text 		= split[0][1].ToString();
					Tens.text 			= split[0][2].ToString();
					Ones.text 			= split[0][3].ToString();
				}
				else if (questions[2] < 100000) 
				{	
					split 				= questions[2].ToString().Split(' ');
					TenThousands.text 	= split[0][0].ToString();
					Thousands.text 		= split[0][1].ToString();
					Hundreds.text 		= split[0][2].ToString();
					Tens.text 			= split[0][3].ToString();
					Ones.text 			= split[0][4].ToString();
				}
				if (round[2] == 10)
				{
					RoundLabel.text 		= GameSetting.GetLocalizedString("Round to nearest Tens");
					SetRulerArrow(int.Parse(Ones.text)); 
					if(answer[2]-questions[2] > 0)
					{
						RulerR.text 		= answer[2].ToString();
						RulerL.text 		= (answer[2]-10).ToString();
					}
					else
					{
						RulerR.text 		= (answer[2]+10).ToString();
						RulerL.text 		= answer[2].ToString();
					}
				}
				else if (round[2] == 100)
				{
					RoundLabel.text 		= GameSetting.GetLocalizedString("Round to nearest Hundreds");
					SetRulerArrow(int.Parse(Tens.text));
					if(answer[2]-questions[2] > 0)
					{
						RulerR.text 		= answer[2].ToString();
						RulerL.text 		= (answer[2]-100).ToString();
					}
					else
					{
						RulerR.text 		= (answer[2]+100).ToString();
						RulerL.text 		= answer[2].ToString();
					}
				}
				else if (round[2] == 1000)
				{
					RoundLabel.text 		= GameSetting.GetLocalizedString("Round to nearest Thousands");
					SetRulerArrow(int.Parse(Hundreds.text));
					if(answer[2]-questions[2] > 0)
					{
						RulerR.text 		= answer[2].ToString();
						RulerL.text 		= (answer[2]-1000).ToString();
					}
					else
					{
						RulerR.text 		= (answer[2]+1000).ToString();
						RulerL.text 		= answer[2].ToString();
					}
				}	
			}
			
			else if (level == 4) 
			{
				
				questionlabel.text = questions[3].ToString();
				if (questions[3] < 100) 
				{
					split 				= questions[3].ToString().Split(' ');
					Tens.text 			= split[0][0].ToString();
					Ones.text 			= split[0][1].ToString();
				}
				else if (questions[3] < 1000) 
				{
					split 				= questions[3].ToString().Split(' ');
					Hundreds.text 		= split[0][0].ToString();
					Tens.text 			= split[0][1].ToString();
					Ones.text 			= split[0][2].ToString();
				}
				else if (questions[3] < 10000) 
				{
					split 				= questions[3].ToString().Split(' ');
					Thousands.text 		= split[0][0].ToString();
					Hundreds.text 		= split[0][1].ToString();
					Tens.text 			= split[0][2].ToString();
					Ones.text 			= split[0][3].ToString();
				}
				else if (questions[3] < 100000) 
				{	
					split 				= questions[3].ToString().Split(' ');
					TenThousands.text 	= split[0][0].ToString();
					Thousands.text 		= split[0][1].ToString();
					Hundreds.text 		= split[0][2].ToString();
					Tens.text 			= split[0][3].ToString();
					Ones.text 			= split[0][4].ToString();
				}

				if (round[3] == 10)
				{
					RoundLabel.text		= GameSetting.GetLocalizedString("Round to nearest Tens");
					SetRulerArrow(int.Parse(Ones.text));
					if(answer[3]-questions[3] > 0)
					{
						RulerR.text 		= answer[3].ToString();
						RulerL.text 		= (answer[3]-10).ToString();
					}
					else
					{
						RulerR.text 		= (answer[3]+10).ToString();
						RulerL.text 		= answer[3].ToString();
					}
				}
				else if (round[3] == 100)
				{
					RoundLabel.text 		= GameSetting.GetLocalizedString("Round to nearest Hundreds");
					SetRulerArrow(int.Parse(Tens.text));
					if(answer[3]-questions[3] > 0)
					{
						RulerR.text 		= answer[3].ToString();
						RulerL.text 		= (answer[3]-100).ToString();
					}
					else
					{
						RulerR.text 		= (answer[3]+100).ToString();
						RulerL.text 		= answer[3].ToString();
					}
				}
				else if (round[3] == 1000)
				{
					RoundLabel.text 		= GameSetting.GetLocalizedString("Round to nearest Thousands");
					SetRulerArrow(int.Parse(Hundreds.text));
					if(answer[3]-questions[3] > 0)
					{
						RulerR.text 		= answer[3].ToString();
						RulerL.text 		= (answer[3]-1000).ToString();
					}
					else
					{
						RulerR.text 		= (answer[3]+1000).ToString();
						RulerL.text 		= answer[3].ToString();
					}
				}		

			}
			else if (level == 5) 
			{
				
				questionlabel.text = questions[4].ToString();
				if (questions[4] < 100) 
				{
					split 				= questions[4].ToString().Split(' ');
					Tens.text 			= split[0][0].ToString();
					Ones.text 			= split[0][1].ToString();
				}
				else if (questions[4] < 1000) 
				{
					split 				= questions[4].ToString().Split(' ');
					Hundreds.text 		= split[0][0].ToString();
					Tens.text 			= split[0][1].ToString();
					Ones.text 			= split[0][2].ToString();
				}
				else if (questions[4] < 10000) 
				{
					split 				= questions[4].ToString().Split(' ');
					Thousands.text 		= split[0][0].ToString();
					Hundreds.text 		= split[0][1].ToString();
					Tens.text 			= split[0][2].ToString();
					Ones.text 			= split[0][3].ToString();
				}
				else if (questions[4] < 100000) 
				{	
					split 				= questions[4].ToString().Split(' ');
					TenThousands.text 	= split[0][0].ToString();
					Thousands.text 		= split[0][1].ToString();
					Hundreds.text 		= split[0][2].ToString();
					Tens.text 			= split[0][3].ToString();
					Ones.text 			= split[0][4].ToString();
				}

				if (round[4] == 10)
				{
					RoundLabel.text 		= GameSetting.GetLocalizedString("Round to nearest Tens");
					SetRulerArrow(int.Parse(Ones.text)); 
					if(answer[4]-questions[4] > 0)
					{
						RulerR.text 		= answer[4].ToString();
						RulerL.text 		= (answer[4]-10).ToString();
					}
					else
					{
						RulerR.text 		= (answer[4]+10).ToString();
						RulerL.text 		= answer[4].ToString();
					}
				}
				else if (round[4] == 100)
				{
					RoundLabel.text 		= GameSetting.GetLocalizedString("Round to nearest Hundreds");
					SetRulerArrow(int.Parse(Tens.text));
					if(answer[4]-questions[4] > 0)
					{
						RulerR.text 		= answer[4].ToString();
						RulerL.text 		= (answer[4]-100).ToString();
					}
					else
					{
						RulerR.text 		= (answer[4]+100).ToString();
						RulerL.text 		= answer[4].ToString();
					}
				}
				else if (round[4] == 1000)
				{
					RoundLabel.text 		= GameSetting.GetLocalizedString("Round to nearest Thousands");
					SetRulerArrow(int.Parse(Hundreds.text));
					if(answer[4]-questions[4] > 0)
					{
						RulerR.text 		= answer[4].ToString();
						RulerL.text 		= (answer[4]-1000).ToString();
					}
					else
					{
						RulerR.text 		= (answer[4]+1000).ToString();
						RulerL.text 		= answer[4].ToString();
					}
				}

			}
			// The tutorial runs after the level branch and overwrites everything it set with a
			// fixed example chosen by difficulty. The same values are checked in the tutorial
			// branch of Update. A difficulty outside 1 to 5 leaves the real question showing.
			if (tutorial) 
			{
				if (difficulty == 1) 
				{
					questionlabel.text 	= "1117";
					RulerR.text 		= "1120";
					RulerL.text 		= "1110";
					TenThousands.text 	= "0";
					Thousands.text 		= "1";
					Hundreds.text 		= "1";
					Tens.text 			= "1";
					Ones.text 			= "7";
					SetRulerArrow(int.Parse(Ones.text));
				 	RoundLabel.text 	= GameSetting.GetLocalizedString("Round to nearest Tens");
				}
				if (difficulty == 2) 
				{
					questionlabel.text = "1575";
					RulerR.text 		= "1600";
					RulerL.text 		= "1500";
					TenThousands.text 	= "0";
					Thousands.text 		= "1";
					Hundreds.text 		= "5";
					Tens.text 			= "7";
					Ones.text 			= "5";
					RoundLabel.text 	= GameSetting.GetLocalizedString("Round to nearest Hundreds");
					SetRulerArrow(int.Parse(Ones.text));
				}
				if (difficulty == 3) 
				{
					questionlabel.text = "11598";
					RulerR.text 		= "12000";
					RulerL.text 		= "11000";
					TenThousands.text 	= "1";
					Thousands.text 		= "1";
					Hundreds.text 		= "5";
					Tens.text 			= "9";
					Ones.text 			= "8";
					RoundLabel.text 	= GameSetting.GetLocalizedString("Round to nearest Thousands");
					SetRulerArrow(int.Parse(Ones.text));
				}				
				if (difficulty == 4) 
				{
					questionlabel.text 	= "59769";
					RulerR.text 		= "59800";
					RulerL.text 		= "59700";
					TenThousands.text 	= "5";
					Thousands.text 		= "9";
					Hundreds.text 		= "7";
					Tens.text 			= "6";
					Ones.text 			= "9";
					// This case writes roundlabel1, not RoundLabel.
					roundlabel1.text 	= GameSetting.GetLocalizedString("Round to nearest Hundreds");
					SetRulerArrow(int.Parse(Ones.text));
				}	
				if (difficulty == 5) 
				{
					questionlabel.text 	= "78699";
					RulerR.text 		= "79000";
					RulerL.text 		= "78000";
					TenThousands.text 	= "7";
					Thousands.text 		= "8";
					Hundreds.text 		= "6";
					Tens.text 			= "9";
					Ones.text 			= "9";
					SetRulerArrow(int.Parse(Ones.text));
					RoundLabel.text 	= GameSetting.GetLocalizedString("Round to nearest Thousands");

				}
			}
			// Level reaches 6 only after the fifth answer has been submitted and its win or zap
			// sequence has finished.
			if (level > 5) 
			{
				postResult ();
			}
		}
	}
	
	
	/// <summary>
	/// Shows the answer to the question just submitted. By the time this runs, level has already
	/// been incremented, so level N shows answer[N-2].
	/// </summary>
	public void ShowCorrectAnswer()
	{
		// This red border and the yellow digits stay on screen until resetquestion restores the
		// stored border colour and white digits.
		NumbersBorder.color = new Vector4(1, 0 ,0 , 1);
		Ones.color 			= new Vector4(1,1,0,1);
		Tens.color 			= new Vector4(1,1,0,1);
		Hundreds.color 		= new Vector4(1,1,0,1);
		Thousands.color 	= new Vector4(1,1,0,1);
		TenThousands.color	= new Vector4(1,1,0,1);

		if (level == 2) 
		{
			if (answer[0] < 100) 
			{
				split 				= answer[0].ToString().Split(' ');
				// The answer can have fewer digits than the question that was on the dials, so the
				// unused higher dials are cleared explicitly.
				TenThousands.text 	= "0";
				Thousands.text 		= "0";
				Hundreds.text 		= "0";
				Tens.text 			= split [0][0].ToString();
				Ones.text 			= split [0][1].ToString();
			}
			else if (answer[0] < 1000) 
			{
				split 				= answer[0].ToString().Split(' ');
				TenThousands.text 	= "0";
				Thousands.text 		= "0";
				Hundreds.text 		= split [0][0].ToString();
				Tens.text 			= split [0][1].ToString();
				Ones.text 			= split [0][2].ToString();
			}
			else if (answer[0] < 10000) 
			{
				split 				= answer[0].ToString().Split(' ');
				TenThousands.text 	= "0";
				Thousands.text 		= split [0][0].ToString();
				Hundreds.text 		= split [0][1].ToString();
				Tens.text 			= split [0][2].ToString();
				Ones.text 			= split [0][3].ToString();
			}
			else if (answer[0] < 100000) 
			{
				split 				= answer[0].ToString().Split(' ');
				TenThousands.text 	= split [0][0].ToString();
				Thousands.text 		= split [0][1].ToString();
				Hundreds.text 		= split [0][2].ToString();
				Tens.text 			= split [0][3].ToString();
				Ones.text 			= split [0][4].ToString();
			}
		}

		else if (level == 3) 
		{
			if (answer[1] < 100) 
			{
				split 				= answer[1].ToString().Split(' ');
				TenThousands.text 	= "0";
				Thousands.text 		= "0";
				Hundreds.text 		= "0";
				Tens.text 			= split [0][0].ToString();
				Ones.text 			= split [0][1].ToString();
			}
			else if (answer[1] < 1000) 
			{
				split 				= answer[1].ToString().Split(' ');
				TenThousands.text 	= "0";
				Thousands.text 		= "0";
				Hundreds.text 		= split [0][0].ToString();
				Tens.text 			= split [0][1].ToString();
				Ones.text 			= split [0][2].ToString();
			}
			else if (answer[1] < 10000) 
			{
				split 				= answer[1].ToString().Split(' ');
				TenThousands.text 	= "0";
				Thousands.text 		= split [0][0].ToString();
				Hundreds.text 		= split [0][1].ToString();
				Tens.text 			= split [0][2].ToString();
				Ones.text 			= split [0][3].ToString();
			}
			else if (answer[1] < 100000) 
			{
				split 				= answer[1].ToString().Split(' ');
				TenThousands.text 	= split [0][0].ToString();
				Thousands.text 		= split [0][1].ToString();
				Hundreds.text 		= split [0][2].ToString();
				Tens.text 			= split [0][3].ToString();
				Ones.text 			= split [0][4].ToString();
			}
		}
		else if (level == 4) 
		{
			if (answer[2] < 100) 
			{
				split 				= answer[2].ToString().Split(' ');
				TenThousands.text 	= "0";
				Thousands.text 		= "0";
				Hundreds.text 		= "0";
				Tens.text 			= split [0][0].ToString();
				Ones.text 			= split [0][1].ToString();
			}
			else if (answer[2] < 1000) 
			{
				split 				= answer[2].ToString().Split(' ');
				TenThousands.text 	= "0";
				Thousands.text 		= "0";
				Hundreds.text 		= split [0][0].ToString();
				Tens.text 			= split [0][1].ToString();
				Ones.text 			= split [0][2].ToString();
			}
			else if (answer[2] < 10000) 
			{
				split 				= answer[2].ToString().Split(' ');
				TenThousands.text 	= "0";
				Thousands.text 		= split [0][0].ToString();
				Hundreds.text 		= split [0][1].ToString();
				Tens.text 			= split [0][2].ToString();
				Ones.text 			= split [0][3].ToString();
			}
			else if (answer[2] < 100000) 
			{
				split 				= answer[2].ToString().Split(' ');
				TenThousands.text 	= split [0][0].ToString();
				Thousands.text 		= split [0][1].ToString();
				Hundreds.text 		= split [0][2].ToString();
				Tens.text 			= split [0][3].ToString();
				Ones.text 			= split [0][4].ToString();
			}
		}
		else if (level == 5) 
		{
			if (answer[3] < 100) 
			{
				split 				= answer[3].ToString().Split(' ');
				TenThousands.text 	= "0";
				Thousands.text 		= "0";
				Hundreds.text 		= "0";
				Tens.text 			= split [0][0].ToString();
				Ones.text 			= split [0][1].ToString();
			}
			else if (answer[3] < 1000) 
			{
				split 				= answer[3].ToString().Split(' ');
				TenThousands.text 	= "0";
				Thousands.text 		= "0";
				Hundreds.text 		= split [0][0].ToString();
				Tens.text 			= split [0][1].ToString();
				Ones.text 			= split [0][2].ToString();
			}
			else if (answer[3] < 10000) 
			{
				split 				= answer[3].ToString().Split(' ');
				TenThousands.text 	= "0";
				Thousands.text 		= split [0][0].ToString();
				Hundreds.text 		= split [0][1].ToString();
				Tens.text 			= split [0][2].ToString();
				Ones.text 			= split [0][3].ToString();
			}
			else if (answer[3] < 100000) 
			{
				split 				= answer[3].ToString().Split(' ');
				TenThousands.text 	= split [0][0].ToString();
				Thousands.text 		= split [0][1].ToString();
				Hundreds.text 		= split [0][2].ToString();
				Tens.text 			= split [0][3].ToString();
				Ones.text 			= split [0][4].ToString();
			}
		}
		else if (level == 6) 
		{
			if (answer[4] < 100) 
			{
				split 				= answer[4].ToString().Split(' ');
				TenThousands.text 	= "0";
				Thousands.text 		= "0";
				Hundreds.text 		= "0";
				Tens.text 			= split [0][0].ToString();
				Ones.text 			= split [0][1].ToString();
			}
			else if (answer[4] < 1000) 
			{
				split 				= answer[4].ToString().Split(' ');

				TenThousands.text 	= "0";
				Thousands.text 		= "0";
				Hundreds.text 		= split [0][0].ToString();
				Tens.text 			= split [0][1].ToString();
				Ones.text 			= split [0][2].ToString();
			}
			else if (answer[4] < 10000) 
			{
				split 				= answer[4].ToString().Split(' ');

				TenThousands.text 	= "0";
				Thousands.text 		= split [0][0].ToString();
				Hundreds.text 		= split [0][1].ToString();
				Tens.text 			= split [0][2].ToString();
				Ones.text 			= split [0][3].ToString();
			}
			else if (answer[4] < 100000) 
			{
				split 				= answer[4].ToString().Split(' ');

				TenThousands.text 	= split [0][0].ToString();
				Thousands.text 		= split [0][1].ToString();
				Hundreds.text 		= split [0][2].ToString();
				Tens.text 			= split [0][3].ToString();
				Ones.text 			= split [0][4].ToString();
			}
		}
	}


	/// <summary>
	/// The difficulty the player picked is read from PlayerPrefs. If nothing was stored, the
	/// literal "NULL" is sent.
	/// </summary>
	public void GETQuestion()
	{
		ServerRequest sr = new ServerRequest();
		sr.Callback_GET+=new ServerRequest.CallbackEventHandler(ConvertedReturnGETJSON);
		StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff","NULL")));
	}

	/// <summary>
	/// Requires at least five questions in the response. Each question_param_1, question_param_2
	/// and answer must parse as an int, or this throws before the loading panel is hidden.
	/// </summary>
	void ConvertedReturnGETJSON(string jsonStr){
        print("jsonStr : " + jsonStr);
        sQuestions = JsonConvert.DeserializeObject<JsonResponse_P198>(jsonStr);

        // The stored planet difficulty comes from the status block. The difficulty used for the
        // tutorial and the posted result comes from the first question only.
        playerCurrentDifficulty = sQuestions.data.status.difficulty + "";
        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

        if (GameSetting.isOnline())
        {
            // With an empty top-score list, the high-score label keeps whatever text it already
            // had.
            if(sQuestions.data.planet_top_score.Count != 0)
            {
                label_HighScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score + "";
                panel_Results.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score + "");
            }
        }
        else
        {
            label_HighScore.GetComponent<UILabel>().text = "Offline";
        }

        difficulty = int.Parse(sQuestions.data.questions[0].difficulty);

        panel_Loading.SetActive(false);
        BGMPlayer.SetActive(true);

        // Level counts from 1 to match the question index plus one. It must be set before
        // resetquestion runs from the tutorial choice.
        level = 1;
        questions[0] = int.Parse(sQuestions.data.questions[0].question_param_1);
        questions[1] = int.Parse(sQuestions.data.questions[1].question_param_1);
        questions[2] = int.Parse(sQuestions.data.questions[2].question_param_1);
        questions[3] = int.Parse(sQuestions.data.questions[3].question_param_1);
        questions[4] = int.Parse(sQuestions.data.questions[4].question_param_1);

        answer[0] = int.Parse(sQuestions.data.questions[0].answer);
        answer[1] = int.Parse(sQuestions.data.questions[1].answer);
        answer[2] = int.Parse(sQuestions.data.questions[2].answer);
        answer[3] = int.Parse(sQuestions.data.questions[3].answer);
        answer[4] = int.Parse(sQuestions.data.questions[4].answer);

        round[0] = int.Parse(sQuestions.data.questions[0].question_param_2);
        round[1] = int.Parse(sQuestions.data.questions[1].question_param_2);
        round[2] = int.Parse(sQuestions.data.questions[2].question_param_2);
        round[3] = int.Parse(sQuestions.data.questions[3].question_param_2);
        round[4] = int.Parse(sQuestions.data.questions[4].question_param_2);

        // Opening this prompt is what lets the game continue. AcceptTutorial or DenyTutorial then
        // runs the first resetquestion.
        panel_TutorialConfirm.SetActive(true);

    }

	void useLocalData()
	{
		Debug.Log ("Use LocalData");
		string localJson = GameSetting.GetLocalData (planetID, playerCurrentDifficulty);
		sQuestions = JsonConvert.DeserializeObject<JsonResponse_P198>(localJson);
		if(sQuestions.status + "" != "success")
		{
			NGUIDebug.Log("Not able to get local Data " + planetID);
		}
		label_HighScore.GetComponent<UILabel>().text = "Offline";
		panel_Results.GetComponent<ResultPageScript>().setWorldScore("Offline");
		
	}
    /// <summary>
    /// This counts down every frame from scene start, including loading and the tutorial.
    /// postResult passes whatever remains, which can be negative, to the score calculation.
    /// </summary>
    private float timeBonus = 240;

	
	void postResult()
	{
		BGMPlayer.SetActive (false);
        Debug.Log ("game end and calculating score");

        GameResult gr = new GameResult ();
		// Scoring uses NumOfCorrect out of 5 questions. Answers given during the tutorial never
		// change NumOfCorrect.
		gr = GameUtilZap.calculateGameResult ("205", playerCurrentDifficulty, NumOfCorrect, 5, timeBonus, 60);
		
		print ("gr.userScore : " + gr.userScore);
		JsonResult_StandardAlgorithm jr = new JsonResult_StandardAlgorithm ();


		JSON_StandardAlgorithm_Badges jab = new JSON_StandardAlgorithm_Badges ();

		jab.accuracy = gr.isAcquiredAccuracyBadge + "";
		jab.speed = gr.isAcquiredSpeedBadge + "";
		
		jr.score = gr.userScore + "";
		jr.status = gr.isPassed + "";
		jr.difficulty = difficulty + "";
		jr.badges = jab;
		// One entry is added per real question, in the order the answers were given.
		jr.answers = userAnswerArr;

		string json = JsonConvert.SerializeObject (jr);

		ServerRequest sr = new ServerRequest ();
		sr.Callback_POST += new ServerRequest.CallbackEventHandler (sr_PostCallBack);
		// The post does not wait for a reply. The results panel opens straight away, and the reply
		// is only printed in the callback.
		StartCoroutine (sr.wwwPOSTGameResult ((planetID + ""), json));


		panel_Results.SetActive (true);
		panel_Results.GetComponent<ResultPageScript> ().setScore ("205", gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, difficulty + "", "Franken Lab",rankNameArr,label_HighScore.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
	}


	
	void sr_PostCallBack(string postResult){
		print ("postResult : " + postResult);
	}
	


	// Update is called once per frame
	void Update () 
	{
        // The timer keeps running while the game is paused or showing results.
        timeBonus -= Time.deltaTime;

        // In the editor only, the A key starts the wrong-answer sequence directly, without a submission.
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.A))
		{
			Zap = true;
		}
#endif

		if (teleport)
		{
			// Win sequence timeline: three dark flashes between 0 and 1.1 s, the creature wakes at
			// 1.2 s, the win card appears at 3.2 s, and the next question loads at 5.2 s. The
			// windows are 0.1 s wide, so a frame longer than the gaps can skip a flash step.
			time += Time.deltaTime;
			if (playElectricshock) 
			{
				// The playElectric flags make each clip start only once per sequence.
				// resetquestion sets them back to true.
				SFXAudioSource.clip = FrankenAudio[0];
				SFXAudioSource.Play();
				playElectricshock = false;
			}
			
			if (playElectricChannel && (time >= 0.5)) 
			{
				SFXAudioSource.clip = FrankenAudio[1];
				SFXAudioSource.Play();
				playElectricChannel = false;
			}
			if (time >= 0 && time <= 0.1) 
			{
				FrankenAnim.Play ("New State", -1);
				
				ZapElectric.SetActive(true);
				LightningDarkAll.SetActive(true);
				ZapL.SetActive(true);
				ZapR.SetActive(true);
				
				ZapElectric.transform.eulerAngles 			= new Vector3(0,0,-14);
				WholeBody.transform.eulerAngles 			= new Vector3(0,0,-14);
				
				foreach (UI2DSprite eachpart in MathlingBodyParts)
				{
					eachpart.color 			= new Vector4(0,0,0,1);
				}
				
			}
			
			if (time >= 0.2 && time <= 0.3) 
			{
				LightningDarkAll.SetActive(false);
				
				ZapElectric.transform.eulerAngles 			= new Vector3(0,0,0);
				WholeBody.transform.eulerAngles 			= new Vector3(0,0,0);
				
				foreach (UI2DSprite eachpart in MathlingBodyParts)
				{
					eachpart.color 			= new Vector4(1,1,1,1);
				}
			}
			
			if (time >= 0.4 && time <= 0.5) 
			{
				
				LightningDarkAll.SetActive(true);
				
				ZapElectric.transform.eulerAngles 			= new Vector3(0,0,-14);
				WholeBody.transform.eulerAngles 			= new Vector3(0,0,-14);
				
				foreach (UI2DSprite eachpart in MathlingBodyParts)
				{
					eachpart.color 			= new Vector4(0,0,0,1);
				}
				
			}
			
			if (time >= 0.6 && time <= 0.7) 
			{
				LightningDarkAll.SetActive(false);
				
				ZapElectric.transform.eulerAngles 			= new Vector3(0,0,0);
				WholeBody.transform.eulerAngles 			= new Vector3(0,0,0);
				
				foreach (UI2DSprite eachpart in MathlingBodyParts)
				{
					eachpart.color 			= new Vector4(1,1,1,1);
				}
			}
			
			
			if (time >= 0.8 && time <= 0.9) 
			{
				
				LightningDarkAll.SetActive(true);
				
				ZapElectric.transform.eulerAngles 			= new Vector3(0,0,-14);
				WholeBody.transform.eulerAngles 			= new Vector3(0,0,-14);
				
				foreach (UI2DSprite eachpart in MathlingBodyParts)
				{
					eachpart.color 			= new Vector4(0,0,0,1);
				}
				
			}
			
			if (time >= 1.0 && time <= 1.1) 
			{
				LightningDarkAll.SetActive(false);
				
				ZapElectric.transform.eulerAngles 			= new Vector3(0,0,0);
				WholeBody.transform.eulerAngles 			= new Vector3(0,0,0);
				
				foreach (UI2DSprite eachpart in MathlingBodyParts)
				{
					eachpart.color 			= new Vector4(1,1,1,1);
				}
			}
			
			if (time >= 1.2) 
			{
				LightningDarkAll.SetActive(false);
				ZapElectric.SetActive(false);
				ZapL.SetActive(false);
				ZapR.SetActive(false);
				foreach (UI2DSprite eachpart in MathlingBodyParts)
				{
					eachpart.color 			= new Vector4(1,1,1,1);
				}
				
				// This is called on every frame from 1.2 s until the sequence ends, not just once.
				FrankenAnim.Play ("FrankenAwake3", -1);
				
				
			}
			if (time >= 3.2)
			{
				PanelFeedback.SetActive(true);
				wincard.SetActive(true);
			}
			if (time >= 5.2) 
			{
				// After a correct tutorial answer, the tutorial flag is cleared and FinishTutorial
				// is shown. The next real question is set up by the any-key check further down,
				// not here.
				if (tutorial)
				{
					PanelFeedback.SetActive(false);
					wincard.SetActive(false);
					time = 0;
					teleport = false;
					reset = true;
					tutorial = false;
					TutorialLabel.text = GameSetting.GetLocalizedString(CompleteTutorial);
					FinishTutorial.gameObject.SetActive(true);
					FrankenAnim.Play("New State", -1);
				}
				else
				{
					time = 0;
					teleport = false;
					// Level was already incremented on submit, so level-2 is the index of the
					// question just answered.
					object_ProgressBar.GetComponent<ProgressBar> ().UpdateProgressBar (level-2, true);
					reset = true;
					resetquestion ();
					FrankenAnim.Play("New State", -1);
				}
			}
		}

		// Wrong-answer sequence: it uses the same flash timeline as the win sequence, then shows
		// the correct answer and the wrong card at 1.2 s. It ends at 3.2 s.
		if (Zap) 
		{
			Debug.Log ("ZAP!!!");
			time += Time.deltaTime;
			if (playElectricshock) 
			{
				SFXAudioSource.clip = FrankenAudio[0];
				SFXAudioSource.Play();
				playElectricshock = false;
			}
			
			if (playElectricChannel && (time >= 0.5)) 
			{
				SFXAudioSource.clip = FrankenAudio[1];
				SFXAudioSource.Play();
				playElectricChannel = false;
			}
			if (time >= 0 && time <= 0.1) 
			{
				FrankenAnim.Play ("New State", -1);
								
				ZapElectric.SetActive(true);
				LightningDarkAll.SetActive(true);
				ZapL.SetActive(true);
				ZapR.SetActive(true);
				
				ZapElectric.transform.eulerAngles 			= new Vector3(0,0,-14);
				WholeBody.transform.eulerAngles 			= new Vector3(0,0,-14);
				
				foreach (UI2DSprite eachpart in MathlingBodyParts)
				{
					eachpart.color 			= new Vector4(0,0,0,1);
				}
				
			}

			if (time >= 0.2 && time <= 0.3) 
			{
				LightningDarkAll.SetActive(false);
				
				ZapElectric.transform.eulerAngles 			= new Vector3(0,0,0);
				WholeBody.transform.eulerAngles 			= new Vector3(0,0,0);
				
				foreach (UI2DSprite eachpart in MathlingBodyParts)
				{
					eachpart.color 			= new Vector4(1,1,1,1);
				}
			}
			
			if (time >= 0.4 && time <= 0.5) 
			{
				
				LightningDarkAll.SetActive(true);
				
				ZapElectric.transform.eulerAngles 			= new Vector3(0,0,-14);
				WholeBody.transform.eulerAngles 			= new Vector3(0,0,-14);
				
				foreach (UI2DSprite eachpart in MathlingBodyParts)
				{
					eachpart.color 			= new Vector4(0,0,0,1);
				}
				
			}
			
			if (time >= 0.6 && time <= 0.7) 
			{
				LightningDarkAll.SetActive(false);
				
				ZapElectric.transform.eulerAngles 			= new Vector3(0,0,0);
				WholeBody.transform.eulerAngles 			= new Vector3(0,0,0);
				
				foreach (UI2DSprite eachpart in MathlingBodyParts)
				{
					eachpart.color 			= new Vector4(1,1,1,1);
				}
			}


			if (time >= 0.8 && time <= 0.9) 
			{
				
				LightningDarkAll.SetActive(true);
				
				ZapElectric.transform.eulerAngles 			= new Vector3(0,0,-14);
				WholeBody.transform.eulerAngles 			= new Vector3(0,0,-14);
				
				foreach (UI2DSprite eachpart in MathlingBodyParts)
				{
					eachpart.color 			= new Vector4(0,0,0,1);
				}
				
			}
			
			if (time >= 1.0 && time <= 1.1) 
			{
				LightningDarkAll.SetActive(false);
				
				ZapElectric.transform.eulerAngles 			= new Vector3(0,0,0);
				WholeBody.transform.eulerAngles 			= new Vector3(0,0,0);
				
				foreach (UI2DSprite eachpart in MathlingBodyParts)
				{
					eachpart.color 			= new Vector4(1,1,1,1);
				}
			}

			if (time >= 1.2) 
			{
				LightningDarkAll.SetActive(false);
				ZapElectric.SetActive(false);
				ZapL.SetActive(false);
				ZapR.SetActive(false);
				ShowCorrectAnswer();
				PanelFeedback.SetActive(true);
				wrongcard.SetActive(true);
				foreach (UI2DSprite eachpart in MathlingBodyParts)
				{
					// While the answer is shown, the creature is left dim grey. It returns to
					// white when the sequence ends.
					eachpart.color 			= new Vector4(0.11f,0.11f,0.11f,1);
				}

			}

			if (time >= 3.2) 
			{
				foreach (UI2DSprite eachpart in MathlingBodyParts)
				{
					eachpart.color 			= new Vector4(1,1,1,1);
				}
				Zap = false;
				PanelFeedback.SetActive(false);
				// The card opened at 1.2 s is wrongcard, but wincard is the one deactivated here.
				// resetquestion clears both.
				wincard.SetActive(false);
				// A wrong tutorial answer keeps tutorial true, so resetquestion puts up the same
				// example again for another try.
				if (tutorial)
				{
					time = 0;
					reset = true;
					resetquestion();
					FrankenAnim.Play("New State", -1);
				}
				else
				{
					time = 0;
					object_ProgressBar.GetComponent<ProgressBar> ().UpdateProgressBar (level-2, false);
					reset = true;
					resetquestion ();
					FrankenAnim.Play("New State", -1);
				}
			}
		}
		
		if (submit) 
		{
			submit = false;
			// The five dials are read as one number, and leading zeros disappear when it is
			// parsed. For example, "00347" becomes 347, which is compared with the stored answer.
			tempstr = (TenThousands.text + Thousands.text + Hundreds.text + Tens.text + Ones.text);
			tempNum = int.Parse (tempstr);
			// level is still the 1-based number of the question being answered here. It is only
			// incremented further down.
			if (!tutorial) {
				if (level == 1) {
					Debug.Log (tempNum);
					Debug.Log (answer [0]);
					if (tempNum == answer [0]) {
						answercorrect = true;
					}
				} else if (level == 2) {
					Debug.Log (tempNum);
					Debug.Log (answer [0]);
					if (tempNum == answer [1]) {
						answercorrect = true;
					}
				} else if (level == 3) {
					Debug.Log (tempNum);
					Debug.Log (answer [0]);
					if (tempNum == answer [2]) {
						answercorrect = true;
					}
				} else if (level == 4) {
					Debug.Log (tempNum);
					Debug.Log (answer [0]);
					if (tempNum == answer [3]) {
						answercorrect = true;
					}
				} else if (level == 5) {
					Debug.Log (tempNum);
					Debug.Log (answer [0]);
					if (tempNum == answer [4]) {
						answercorrect = true;
					}
				}
			} else {
				// The tutorial answers are fixed numbers matching the examples set in
				// resetquestion.
				if (difficulty == 1) {
					if (tempNum == int.Parse ("1120")) {
						answercorrect = true;
					}
				}
				if (difficulty == 2) {
					if (tempNum == int.Parse ("1600")) {
						answercorrect = true;
					}
				}
				if (difficulty == 3) {
					if (tempNum == int.Parse ("12000")) {
						answercorrect = true;
					}
				}
				if (difficulty == 4) {
					if (tempNum == int.Parse ("59800")) {
						answercorrect = true;
					}
				}
				if (difficulty == 5) {
					if (tempNum == int.Parse ("79000")) {
						answercorrect = true;
					}
				}
			}
				
			if (answercorrect)
			{
				if (!tutorial)
				{
					answercorrect = false;
					Debug.Log ("Correct!");
					NumOfCorrect++;
					// Level is incremented before the answer record is built. That is why level N
					// takes the id of question N-2, and why the level-1 branch is never reached.
					level++;
					teleport = true;

					Answer_StandardAlgorithm sa = new Answer_StandardAlgorithm ();
					if (level == 1) {
						
						sa.question_id = sQuestions.data.questions [0].id;
					}
					
					if (level == 2) {
						
						sa.question_id = sQuestions.data.questions [0].id;
					}
					if (level == 3) {
						
						sa.question_id = sQuestions.data.questions [1].id;
					}
					
					if (level == 4) {
						
						sa.question_id = sQuestions.data.questions [2].id;
					}
					if (level == 5) {
						
						sa.question_id = sQuestions.data.questions [3].id;
					}
					
					if (level == 6) {
						
						sa.question_id = sQuestions.data.questions [4].id;
					}
					
					
					sa.answer = tempNum + "";
					sa.correct = "1";
					
					userAnswerArr.Add (sa);
				}
				else
				{
					answercorrect = false;
					// A correct tutorial answer plays the win sequence but adds nothing to the
					// score or to userAnswerArr.
					teleport = true;
					Ones.text 			= "0";
					Tens.text 			= "0";
					Hundreds.text 		= "0";
					Thousands.text 		= "0";
					TenThousands.text 	= "0";
				}
					
			}
			else if (!tutorial)
			{
				Debug.Log("Wrong!");
				// A wrong answer still moves on to the next question. There is no retry outside
				// the tutorial.
				level++;
				Zap = true;

				Answer_StandardAlgorithm sa = new Answer_StandardAlgorithm ();
				if (level == 1) {
					
					sa.question_id = sQuestions.data.questions [0].id;
				}
				
				if (level == 2) {
					
					sa.question_id = sQuestions.data.questions [0].id;
				}
				if (level == 3) {
					
					sa.question_id = sQuestions.data.questions [1].id;
				}
				
				if (level == 4) {
					
					sa.question_id = sQuestions.data.questions [2].id;
				}
				if (level == 5) {
					
					sa.question_id = sQuestions.data.questions [3].id;
				}
				
				if (level == 6) {
					
					sa.question_id = sQuestions.data.questions [4].id;
				}
				
				
				sa.answer = tempNum + "";
				sa.correct = "0";
				
				userAnswerArr.Add (sa);
			}
			else
			{
				TutorialLabel.text = GameSetting.GetLocalizedString(RetryTutorial);
				Zap = true;
				Ones.text 			= "0";
				Tens.text 			= "0";
				Hundreds.text 		= "0";
				Thousands.text 		= "0";
				TenThousands.text 	= "0";
			}
				
		}
		
		// Once the tutorial has finished, or was accepted and then cleared, any key closes the
		// tutorial panel and sets up the first real question. It also makes the first body part
		// active again.
		if (!tutorial) 
		{
			if (Input.anyKeyDown && TutorialPanel.activeSelf) 
			{
				MathlingBodyParts[0].gameObject.SetActive(true);
				TutorialPanel.SetActive(false);
				reset = true;
				resetquestion ();
			}
		}
		
		
		// The displayed score is 1000 per correct answer. With 0 correct, the label keeps its
		// Inspector text.
		if (NumOfCorrect == 1) {userscore.text = "1000";}
		else if (NumOfCorrect == 2) {userscore.text = "2000";}
		else if (NumOfCorrect == 3) {userscore.text = "3000";}
		else if (NumOfCorrect == 4) {userscore.text = "4000";}
		else if (NumOfCorrect == 5) {userscore.text = "5000";}

	}

	/// <summary>
	/// Passed to the results page together with the rank from GameResult.
	/// </summary>
	public string[] rankNameArr =  new string[]{
                "Beginner",
                "Rookie",
                "Captain",
                "Ranger",
                "Champion"
            };



	public string planetID;
    public string gameTitle;
    private string GETQuestionUrl;
    private string POSTAnswerUrl;

    /// <summary>
    /// These types mirror the server's question response. Numbers arrive as strings and are parsed
    /// where they are used.
    /// </summary>
    public class JsonResponse_P198
    {
        public string status { get; set; }
        public ResponseData_StandardAlgorithm data { get; set; }
    }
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
    public class ResponseQuestions_StandardAlgorithm
    {
        public string id { get; set; }
        public string question_param_1 { get; set; }
        public string question_param_2 { get; set; }
        public string answer { get; set; }
        public string difficulty { get; set; }
    }

    /// <summary>
    /// This is the body posted to the server when the game ends. Values are sent as strings,
    /// including the booleans, which become "True" or "False".
    /// </summary>
    public class JsonResult_StandardAlgorithm
    {
       public string score{ get; set; }
       public string status{ get; set; }
       public string difficulty{ get; set; }
       public JSON_StandardAlgorithm_Badges badges{ get; set; }
       public List<Answer_StandardAlgorithm> answers{ get; set; }
    }
    public class JSON_StandardAlgorithm_Badges 
    {
       public string speed{ get; set; }
       public string accuracy{ get; set; }
    }
    public class Answer_StandardAlgorithm 
    {
       public string question_id{ get; set; }
       public string answer{ get; set; }
       public string correct{ get; set; }
    }

    public int int_QuestionInt;
        private bool bool_QuestionCorrect;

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
    public GameObject panel_TutorialConfirm;



    //user Result variable
    int userCorrectCount = 0;        // Number of correct answer during is session
    JsonResponse_P198 sQuestions;     // User Json File

    string playerCurrentDifficulty;

    float multiplier = 0;
    bool isAcquiredSpeedBadge = false;
    bool isAcquiredAccuracyBadge = false;
    bool isPassed = false;
    int rank = 0;
    int userAccuracy = 0;
    int userScore = 0;


    List<Answer_StandardAlgorithm> userAnswerArr =  new List<Answer_StandardAlgorithm>();

}
