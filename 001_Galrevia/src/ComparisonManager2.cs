/*
 * Runs one comparison minigame, from loading the questions to the results screen. Start asks the
 * server for the questions, and ConvertedReturnGETJSON copies five of them into q1 to q5 and sets
 * level to 1. Accepting or declining the tutorial calls resetlevel, which shows the current
 * question. The player then flies the character into one of three height bands, and Submit turns
 * that height into "<", "=" or ">". Update runs timed win and lose sequences on the shared timer.
 * Each sequence ends by raising level and calling resetlevel again, until a sixth call posts the
 * result.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Newtonsoft.Json;

/// <summary>
/// Holds references to scene objects set in the inspector, plus flags that Update polls every
/// frame. Only one of Winlevel or loselevel is set per answer. The submit flag blocks input from
/// the moment an answer is given until resetlevel starts the next round.
/// </summary>
public class ComparisonManager2 : MonoBehaviour
{
	/// <summary>
	/// Root of the question response, parsed by Json.NET. Its status is compared with "success"
	/// only in useLocalData.
	/// </summary>
	public class JsonResponse_P201
	{
		public string status { get; set; }
		public ResponseData_StandardAlgorithm data { get; set; }
	}
	
	/// <summary>
	/// The questions list must hold at least five entries, because the GET callback reads indexes 0
	/// through 4 without checking the count. Only the first planet_top_score entry is read, and
	/// coin_rewards is handed unchanged to the results page.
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
        public string score_mul_speed{ get; set; }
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
		public questions questions { get; set; }
		public answers answers { get; set; }
		public string difficulty { get; set; }
	}
	
	/// <summary>
	/// Each side of a comparison has up to three text parts. For difficulty 1 or 2, only the first
	/// part of each side is displayed.
	/// </summary>
	public class questions
	{
		public string left_question_1{ get; set; }
		public string left_question_2 { get; set; }
		public string left_question_3 { get; set; }
		public string right_question_1 { get; set; }
		public string right_question_2 { get; set; }
		public string right_question_3 { get; set; }
	}
	
	/// <summary>
	/// The answer is compared character for character with SubmitString, so a round can be won only
	/// if it is exactly "&lt;", "=" or "&gt;".
	/// </summary>
	public class answers
	{
		public string answer { get; set; }
	}
	
	public AudioSource BGM;
	public AudioSource SFXSource;
	public List<Sprite> JetpackFlame1 = new List<Sprite>();
	public List<Sprite> JetpackFlame2 = new List<Sprite>();
	public List<Sprite> JetpackFlame3 = new List<Sprite>();
	public List<Sprite> JetpackFlame4 = new List<Sprite>();
	/// <summary>
	/// Each list uses one layout: indexes 0 to 2 hold the left parts, 3 holds the answer symbol and
	/// 4 to 6 hold the right parts. Each list needs at least seven entries from the inspector,
	/// because the callback writes by index and the List indexer throws instead of growing.
	/// </summary>
	public List<string> q1 = new List<string>();
	public List<string> q2 = new List<string>();
	public List<string> q3 = new List<string>();
	public List<string> q4 = new List<string>();
	public List<string> q5 = new List<string>();
	/// <summary>
	/// Uses the same seven-slot layout as q1, and resetlevel overwrites it with a fixed sample for
	/// the current difficulty.
	/// </summary>
	public List<string> questiontutorial = new List<string>();
	public List<AudioClip> sfxclips = new List<AudioClip>();
	public BoxCollider2D submitcollider;
	public BoxCollider2D flycollider;
	public Animator transition;
	public Animator characteranim;
	public UI2DSprite jetpackflame;
	public UI2DSprite johneye;
	public UI2DSprite obstacletop;
	public UI2DSprite obstaclebot;
	public Sprite normaleye;
	public Sprite xeye;
	public Sprite seamine;
	public Sprite explosion;
	public UILabel questionL;
	public UILabel questionR;
	public UILabel tutorialtext;
	public Rigidbody2D character;
	public GameObject flybutton;
	public GameObject obstacle;
	public GameObject floatingisland;
	public GameObject seamine1;
	public GameObject seamine2;
	public GameObject JohnEyelid;
	public GameObject wincard;
	public GameObject losecard;
	public GameObject paneltutorialconfirm;
	public GameObject paneltutorial;
	public GameObject progressbar;
	public GameObject darkmonitor;
	public GameObject darkmathling;
	public GameObject darkanswerzone;
	public GameObject darkflybutton;
	public GameObject darksubmit;
	public GameObject darkbg;
	public GameObject darkfly2;
	public GameObject explode1;
	public GameObject explode2;
	public TweenAlpha al1;
	public TweenAlpha al2;
	public TweenAlpha al3;
	public UILabel la1;
	public UILabel la2;
	public UILabel la3;
	public UILabel userscore;
	public TweenScale ts1;
	public TweenScale ts2;
	/// <summary>
	/// Shared by the gravity release, the win sequence and the lose sequence. Each of them resets
	/// it to 0 when it finishes, so only one should run at a time.
	/// </summary>
	public float timer;
	public string SubmitString;
	public int difficulty;
	public int level;
	UITweener tr;
	public bool boost;
	bool enablegravity;
	bool Winlevel;
	bool loselevel;
	bool lose1;
	bool lose2;
	bool win1;
	bool win2;
	public bool parallaxmove;
	bool tutorial;
	bool submit;
	int randomflame;
	int tutorialnum;
	/// <summary>
	/// Drives the four-frame flame animation, and is set back to 0 after the last frame.
	/// </summary>
	public float flametimer;
	/// <summary>
	/// Together with fadesymbol, steps the "?" "&gt;" "=" "&lt;" hint cycle on la3 while no answer
	/// is submitted.
	/// </summary>
	public float fadetimer;
	string theanswer;
	/// <summary>
	/// Five rank names, passed as they are to the results page.
	/// </summary>
	public string[] rankNameArr = new string[] {"Beginner","Rookie","Captain","Ranger","Champion"};
	/// <summary>
	/// Counts correct answers outside the tutorial. It drives the score label and is the
	/// correct-answer count given to calculateGameResult.
	/// </summary>
	int NumOfCorrect;
	int fadesymbol;
	public string planetID;
	public string gameTitle;
	private string GETQuestionUrl;
	private string POSTAnswerUrl;
	/// <summary>
	/// The parsed question response. Submit reads question ids from it, so it must be filled before
	/// the first non-tutorial submit.
	/// </summary>
	private ComparisonManager2.JsonResponse_P201 sQuestions;
	public GameObject label_UserScore;
	public GameObject label_HighScore;
	public GameObject panel_Results;
	public GameObject panel_Loading;
	private int userCorrectCount;
	private string playerCurrentDifficulty;
	private float multiplier;
    /// <summary>
    /// Starts at 240 and loses Time.deltaTime every frame from the first Update, so loading and
    /// tutorial time also reduce it. The remaining value is passed to calculateGameResult.
    /// </summary>
    private float timeBonus = 240f;	
    private bool isAcquiredSpeedBadge;
    private bool isAcquiredAccuracyBadge;
    private bool isPassed;
    private int rank;
    private int userAccuracy;
    private int userScore;
	public ResumeButtonScript resumeButtonScriptRef;
	/// <summary>
	/// One entry is added per non-tutorial Submit, and the whole list is sent as the answers in
	/// postResult.
	/// </summary>
	private List<Answer_StandardAlgorithm> userAnswerArr = new List<Answer_StandardAlgorithm>();
    /// <summary>
    /// The body posted after the game. Each badge flag and the status come from bool.ToString, so
    /// they are sent as "True" or "False".
    /// </summary>
    public class JsonResult_StandardAlgorithm
    {
	    public string score{ get; set; }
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
    /// One recorded answer. The correct field is "1" for a win and "0" for a loss, and answer holds
    /// the symbol that was chosen.
    /// </summary>
    public class Answer_StandardAlgorithm
    {
	    public string question_id { get; set; }
		public string answer { get; set; }
		public string correct { get; set; }
	}
	
	/// <summary>
	/// Each tutorial step uncovers one screen region by turning off its dark overlay and covers the
	/// one before it. Update raises tutorialnum on any key while the tutorial runs. Steps 1 to 6
	/// keep the submit collider disabled, and step 7 clears every overlay and enables it again.
	/// Values above 7 match no branch, so further key presses change nothing.
	/// </summary>
	public void tutorialchange()
	{
		if(tutorialnum==1)
		{
			submitcollider.enabled=false;
			paneltutorial.SetActive(true);
			darksubmit.SetActive(true);
			darkbg.SetActive(true);
			darkanswerzone.SetActive(true);
			darkflybutton.SetActive(true);
			darkmathling.SetActive(true);
			tutorialtext.text=GameSetting.GetLocalizedString("These are the numbers you are trying to compare");
			darkmonitor.SetActive(false);
		}
		if(tutorialnum==2)
		{
			submitcollider.enabled=false;
			tutorialtext.text=GameSetting.GetLocalizedString("This is the mathling that you are controlling");
			darkmonitor.SetActive(true);
			darkmathling.SetActive(false);
		}
		if(tutorialnum==3)
		{
			submitcollider.enabled=false;
			tutorialtext.text=GameSetting.GetLocalizedString("This is the answer zone");
			darkmathling.SetActive(true);
			darkanswerzone.SetActive(false);
		}
		if(tutorialnum==4)
		{
			submitcollider.enabled=false;
			tutorialtext.text=GameSetting.GetLocalizedString("This is the jetpack button");
			darkanswerzone.SetActive(true);
			darkflybutton.SetActive(false);
		}
		if(tutorialnum==5)
		{
			submitcollider.enabled=false;
			tutorialtext.text=GameSetting.GetLocalizedString("Tap and hold the jetpack button to fly up and release the button to fall");
			darkanswerzone.SetActive(true);
			darkflybutton.SetActive(false);
		}
		if(tutorialnum==6)
		{
			submitcollider.enabled=false;
			tutorialtext.text=GameSetting.GetLocalizedString("Tap the submit button while the mathling is in the correct zone to submit it as\nyour answer");
			darkflybutton.SetActive(true);
			darksubmit.SetActive(false);
		}
		if(tutorialnum==7)
		{
			submitcollider.enabled=true;
			paneltutorial.SetActive(false);
			darksubmit.SetActive(false);
			darkbg.SetActive(false);
			darkanswerzone.SetActive(false);
			darkflybutton.SetActive(false);
			darkmonitor.SetActive(false);
			darkmathling.SetActive(false);
		}
	}

	/// <summary>
	/// Order matters here. resetlevel enables submitcollider, so the last line disables it again to
	/// keep the player from submitting during the tutorial text.
	/// </summary>
	public void AcceptTutorial()
	{
		flybutton.SetActive(true);
		tutorial=true;
		paneltutorialconfirm.SetActive(false);
		paneltutorial.SetActive(true);
		tutorialnum=1;
		tutorialchange();
		resetlevel();
		submitcollider.enabled=false;
	}

	/// <summary>
	/// Clears every tutorial overlay and starts the first real round. level was already set to 1 by
	/// the GET callback.
	/// </summary>
	public void DenyTutorial()
	{
		flybutton.SetActive(true);
		tutorial=false;
		paneltutorial.SetActive(false);
		darksubmit.SetActive(false);
		darkbg.SetActive(false);
		darkanswerzone.SetActive(false);
		darkflybutton.SetActive(false);
		darkmonitor.SetActive(false);
		darkmathling.SetActive(false);
		paneltutorialconfirm.SetActive(false);
		tutorialnum=0;
		resetlevel();
	}
	
	/// <summary>
	/// Adds the same small upward force as holding the Up arrow in Update. It is applied once for
	/// each call.
	/// </summary>
	public void fly()
	{
		character.AddForce(new Vector2(0,0.8f));
	}
	
	/// <summary>
	/// Prepares a round. It restores the visuals and physics that the last win or lose sequence
	/// changed, then loads the question for the current level into the two labels and theanswer.
	/// </summary>
	public void resetlevel()
	{
		characteranim.Play("Mathling_JetPackMan_FlyIn");
		fadetimer=0;
		fadesymbol=0;
		submit=false;
		darkfly2.SetActive(false);
		explode1.SetActive(false);
		explode2.SetActive(false);
		la1.color=new Vector4(0,0,0,1);
		la2.color=new Vector4(0,0,0,1);
		la3.color=new Vector4(1,1,1,1);
		la3.text="?";
		obstaclebot.sprite2D=seamine;
		obstacletop.sprite2D=seamine;
		obstacle.transform.localPosition=new Vector3(7000,0,0);
		submitcollider.enabled=true;
		flycollider.enabled=true;
		Debug.Log("reset");
		johneye.sprite2D=normaleye;
		parallaxmove=true;
		// The integer overload of Random.Range excludes its upper bound, so this picks flame set
		// 1, 2, 3 or 4.
		randomflame=UnityEngine.Random.Range(1,5);
		jetpackflame.enabled=true;
		// The character is placed at the left, and the tween below moves it in over about a third
		// of a second.
		character.transform.localPosition=new Vector3(-916,-644,0);
		seamine1.SetActive(true);
		seamine2.SetActive(true);
		seamine1.transform.localPosition=new Vector3(500,-208,0);
		seamine2.transform.localPosition=new Vector3(500,-208,0);
		tr=TweenRotation.Begin(character.gameObject,.1f,Quaternion.Euler(  new Vector3(0,0,-14.7f)  ));
		tr.style=UITweener.Style.Once;
		floatingisland.transform.localPosition=new Vector3(3000,-663,0);
		TweenPosition.Begin(character.gameObject,.33333f,new Vector3(-332,-633,0));
		JohnEyelid.SetActive(false);
		wincard.SetActive(false);
		losecard.SetActive(false);
		// The physics body is released on the next Update, through the enablegravity branch.
		enablegravity=true;
		boost=false;
		// After the fifth round, level becomes 6. The result is posted and submitting is blocked.
		// No level branch below matches 6, so the labels keep their last text.
		if(level>5)
		{
			postResult();
			submit=true;
			submitcollider.enabled=false;
		}
		// At difficulty 1 or 2, only slot 0 is compared with slot 4. For example, the difficulty 1
		// tutorial shows "123" against "124" with the answer "<".
		if(difficulty<=2)
		{
			if(difficulty==1&&tutorial)
			{
				questiontutorial[0]="123";
				questiontutorial[1]=string.Empty;
				questiontutorial[2]=string.Empty;
				questiontutorial[3]="<";
				questiontutorial[4]="124";
				questiontutorial[5]=string.Empty;
				questiontutorial[6]=string.Empty;
			}
			if(difficulty==2&&tutorial)
			{
				questiontutorial[0]="121";
				questiontutorial[1]=string.Empty;
				questiontutorial[2]=string.Empty;
				questiontutorial[3]=">";
				questiontutorial[4]="112";
				questiontutorial[5]=string.Empty;
				questiontutorial[6]=string.Empty;
			}

			if(level==1)
			{
				questionL.text=q1[0];
				questionR.text=q1[4];
				theanswer=q1[3];
			}
			if(level==2)
			{
				questionL.text=q2[0];
				questionR.text=q2[4];
				theanswer=q2[3];
			}
			if(level==3)
			{
				questionL.text=q3[0];
				questionR.text=q3[4];
				theanswer=q3[3];
			}
			if(level==4)
			{
				questionL.text=q4[0];
				questionR.text=q4[4];
				theanswer=q4[3];
			}
			if(level==5)
			{
				questionL.text=q5[0];
				questionR.text=q5[4];
				theanswer=q5[3];
			}
		}
		// From difficulty 3, the three parts of each side are joined. For example, the difficulty
		// 3 tutorial shows "119+100" against "209" with the answer ">".
		if(difficulty>=3)
		{
			if(difficulty==3&&tutorial)
			{
				questiontutorial[0]="119";
				questiontutorial[1]="+";
				questiontutorial[2]="100";
				questiontutorial[3]=">";
				questiontutorial[4]="209";
				questiontutorial[5]=string.Empty;
				questiontutorial[6]=string.Empty;
			}
			if(difficulty==4&&tutorial)
			{
				questiontutorial[0]="250";
				questiontutorial[1]="-";
				questiontutorial[2]="127";
				questiontutorial[3]=">";
				questiontutorial[4]="122";
				questiontutorial[5]=string.Empty;
				questiontutorial[6]=string.Empty;
			}
			if(difficulty==5&&tutorial)
			{
				questiontutorial[0]="151";
				questiontutorial[1]="+";
				questiontutorial[2]="100";
				questiontutorial[3]=">";
				questiontutorial[4]="100";
				questiontutorial[5]="+";
				questiontutorial[6]="149";
			}

			if(level==1)
			{
				questionL.text=q1[0]+q1[1]+q1[2];
				questionR.text=q1[4]+q1[5]+q1[6];
				theanswer=q1[3];
			}
			if(level==2)
			{
				questionL.text=q2[0]+q2[1]+q2[2];
				questionR.text=q2[4]+q2[5]+q2[6];
				theanswer=q2[3];
			}
			if(level==3)
			{
				questionL.text=q3[0]+q3[1]+q3[2];
				questionR.text=q3[4]+q3[5]+q3[6];
				theanswer=q3[3];
			}
			if(level==4)
			{
				questionL.text=q4[0]+q4[1]+q4[2];
				questionR.text=q4[4]+q4[5]+q4[6];
				theanswer=q4[3];
			}
			if(level==5)
			{
				questionL.text=q5[0]+q5[1]+q5[2];
				questionR.text=q5[4]+q5[5]+q5[6];
				theanswer=q5[3];
			}
		}
		// This comes last so that, during the tutorial, the sample question replaces whatever the
		// level branches set.
		if(tutorial)
		{
			questionL.text=questiontutorial[0]+questiontutorial[1]+questiontutorial[2];
			questionR.text=questiontutorial[4]+questiontutorial[5]+questiontutorial[6];
			theanswer=questiontutorial[3];
		}
	}
	
	/// <summary>
	/// Turns the character's current height into an answer symbol. It locks the character into that
	/// lane, places the mines, starts the win or lose motion and, outside the tutorial, records the
	/// answer.
	/// </summary>
	public void Submit()
	{
		
		characteranim.Play("Mathling_JetPackMan_PowerFly");
		submit=true;
		darkfly2.SetActive(true);
		al1.enabled=false;
		al2.enabled=false;
		al3.enabled=false;
		la1.color=new Vector4(0,0,0,1);
		la2.color=new Vector4(0,0,0,1);
		la3.color=new Vector4(1,1,1,1);
		transition.Play("New State");
		SFXSource.clip=sfxclips[0];
		SFXSource.Play();
		submitcollider.enabled=false;
		flycollider.enabled=false;
		// The bands are y at 0 or above for ">", y from -350 to 0 for "=", and y at -350 or below
		// for "<". The checks overlap at the edges, so the later one wins: y = 0 gives "=" and y =
		// -350 gives "<".
		if(character.transform.localPosition.y>=0)
		{
			SubmitString=">";
			la3.text=">";
			TweenPosition.Begin(character.gameObject,.5f,new Vector3(-332,181,0));
			// Gravity is set to zero and the body made kinematic so that the tween alone moves the
			// character into the lane. The enablegravity step in the next resetlevel cycle turns
			// physics back on.
			character.gravityScale=0;	
			character.isKinematic=true;
		}
		if(character.transform.localPosition.y>=-350&&character.transform.localPosition.y<=0)
		{
			SubmitString="=";
			la3.text="=";
			TweenPosition.Begin(character.gameObject,.5f,new Vector3(-332,-162,0));
			character.gravityScale=0;	
			character.isKinematic=true;
		}
		if(character.transform.localPosition.y<=-350)
		{
			SubmitString="<";
			la3.text="<";
			TweenPosition.Begin(character.gameObject,.5f,new Vector3(-332,-519,0));
			character.gravityScale=0;	
			character.isKinematic=true;
		}
		// The two mines are placed in the two lanes that are wrong for theanswer. For example, for
		// "<" they sit at y 198 (the ">" lane) and -208 (the "=" lane).
		if(theanswer=="<")
		{
			seamine1.transform.localPosition=new Vector3(seamine1.transform.localPosition.x,-208,0);	
			seamine2.transform.localPosition=new Vector3(seamine1.transform.localPosition.x,198,0);	
		}
		if(theanswer=="=")
		{
			seamine1.transform.localPosition=new Vector3(seamine1.transform.localPosition.x,-542,0);	
			seamine2.transform.localPosition=new Vector3(seamine1.transform.localPosition.x,198,0);	
		}
		if(theanswer==">")
		{
			seamine1.transform.localPosition=new Vector3(seamine1.transform.localPosition.x,-208,0);	
			seamine2.transform.localPosition=new Vector3(seamine1.transform.localPosition.x,-542,0);	
		}

		// A correct answer brings the island in and sends the obstacle off screen. A wrong answer
		// slides the obstacle to x -650 over 3 seconds, which lines up with the lose sequence that
		// starts at timer 3.
		if(theanswer==SubmitString)
		{
			boost=true;
			TweenPosition.Begin(floatingisland,3,new Vector3(455,floatingisland.transform.localPosition.y,0));
			TweenPosition.Begin(obstacle,2,new Vector3(-2755,obstacle.transform.localPosition.y,0));
			Winlevel=true;
		}
		else
		{
			boost=true;
			TweenPosition.Begin(obstacle,3,new Vector3(-650,obstacle.transform.localPosition.y,0));
			loselevel=true;
		}
		// Level n maps to questions[n - 1]. Tutorial rounds are not recorded, so the list ends
		// with one entry per real round.
		if (tutorial==false)
		{
			Answer_StandardAlgorithm userAnswer = new Answer_StandardAlgorithm();
			if(level==1)
			{
				userAnswer.question_id=sQuestions.data.questions[0].id;
			}
			if(level==2)
			{
				userAnswer.question_id=sQuestions.data.questions[1].id;
			}
			if(level==3)
			{
				userAnswer.question_id=sQuestions.data.questions[2].id;
			}
			if(level==4)
			{
				userAnswer.question_id=sQuestions.data.questions[3].id;
			}
			if(level==5)
			{
				userAnswer.question_id=sQuestions.data.questions[4].id;
			}
			if(Winlevel==true)
			{
				userAnswer.correct="1";
			}
			else
			{
				userAnswer.correct="0";
			}
			userAnswer.answer=SubmitString;
			userAnswerArr.Add(userAnswer);
			Debug.Log( userAnswer.question_id );
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		// submit starts true, so Update's hint cycle and the Space submit stay idle until a
		// tutorial choice calls resetlevel. The dark overlays stay on while the confirm panel is
		// shown.
		submitcollider.enabled=false;
		flybutton.SetActive(false);
		submit=true;
		al3.enabled=false;
		panel_Loading.SetActive(true);
		paneltutorialconfirm.SetActive(true);
		BGM.enabled=false;
		// The request runs as a coroutine. Its callback fills the question data later, so nothing
		// here may read sQuestions.
		GETQuestion();
		tutorialnum=0;
		darkmonitor.SetActive(true);
		darkmathling.SetActive(true);
		darkanswerzone.SetActive(true);
		darkflybutton.SetActive(true);
		darksubmit.SetActive(true);
		darkbg.SetActive(true);

		// When the game resumes, the pause script calls this object back so the character's
		// Rigidbody2D can be refreshed.
		resumeButtonScriptRef.onResumeCallback = ResetCharacterRigidbody;
	}

	/// <summary>
	/// Does nothing while submit is set, which covers the time before the first round and the time
	/// between an answer and the next resetlevel. Otherwise it flips isKinematic and sets it back,
	/// so the flag ends as it began after going through the setter twice.
	/// </summary>
	private void ResetCharacterRigidbody()
	{
		if(submit)
			return;

		bool originalKinematicState = character.isKinematic;
		character.isKinematic = !character.isKinematic;
		character.isKinematic = originalKinematicState;
	}
	
	// Update is called once per frame
	void Update ()
	{
		timeBonus -= Time.deltaTime;

		// The hint cycle runs 0 → "?" after 0.25 s, 1 → ">" after 1 s, 2 → "=" after 0.25 s, 3 →
		// "<" after 0.25 s, then back to 0. "?" therefore stays up for 1 s, and one full cycle
		// takes 1.75 s.
		if (submit==false)
		{
			fadetimer+=Time.deltaTime;
			if(fadetimer>=1&&fadesymbol==1)
			{
				la3.text=">";
				fadetimer=0;
				fadesymbol++;
			}
			else if(fadetimer>=0.25f&&fadesymbol!=1)
			{
				if(fadesymbol==0)
				{
					la3.text="?";
				}
				if(fadesymbol==1)
				{
					la3.text=">";
				}
				if(fadesymbol==2)
				{
					la3.text="=";
				}
				if(fadesymbol==3)
				{
					la3.text="<";
					// The -1 becomes 0 after the increment below, which restarts the cycle.
					fadesymbol=-1;
				}
				fadetimer=0;
				fadesymbol++;
			}
		}
		
		// Any key press moves the tutorial forward one step.
		if(Input.anyKeyDown&&tutorial)
		{
			tutorialnum++;
			tutorialchange();
		}
		
		if(Input.GetKey (KeyCode.UpArrow))
		{
			character.AddForce(new Vector2(0,0.8f));
		}
		// Submit sets submit to true, so holding Space submits only once per round.
		if(Input.GetKey(KeyCode.Space)&&!submit)
		{
			Submit();
		}
		// While idle, each flame set moves one frame every 0.1 s at normal size. After Submit sets
		// boost, it moves every 0.05 s at a larger scale and lower position. The fourth frame
		// resets flametimer, so it stays up until the first frame's threshold is reached again.
		if(randomflame==1)
		{
			flametimer+=Time.deltaTime;
			if(boost==false)
			{
				jetpackflame.transform.localScale=new Vector3(1,1,0);
				jetpackflame.transform.localPosition=new Vector3(-77,-209,0);
				if(flametimer>=.1f)
				{
					jetpackflame.sprite2D=JetpackFlame1[0];
				}
				if(flametimer>=.2f)
				{
					jetpackflame.sprite2D=JetpackFlame1[1];
				}
				if(flametimer>=.3f)
				{
					jetpackflame.sprite2D=JetpackFlame1[2];
				}
				if(flametimer>=.4f)
				{
					jetpackflame.sprite2D=JetpackFlame1[3];
					flametimer=0;
				}
			}
			else
			{
				jetpackflame.transform.localScale=new Vector3(1.55f,1.8f,0);	
				jetpackflame.transform.localPosition=new Vector3(-91,-271,0);	
				if(flametimer>=.05f)
				{
					jetpackflame.sprite2D=JetpackFlame1[0];
				}
				if(flametimer>=.10f)
				{
					jetpackflame.sprite2D=JetpackFlame1[1];
				}
				if(flametimer>=.15f)
				{
					jetpackflame.sprite2D=JetpackFlame1[2];
				}
				if(flametimer>=.20f)
				{
					jetpackflame.sprite2D=JetpackFlame1[3];
					flametimer=0;
				}
			}
		}
		if(randomflame==2)
		{
			flametimer+=Time.deltaTime;
			if(boost==false)
			{
				jetpackflame.transform.localScale=new Vector3(1,1,0);
				jetpackflame.transform.localPosition=new Vector3(-77,-209,0);
				if(flametimer>=.1f)
				{
					jetpackflame.sprite2D=JetpackFlame2[0];
				}
				if(flametimer>=.2f)
				{
					jetpackflame.sprite2D=JetpackFlame2[1];
				}
				if(flametimer>=.3f)
				{
					jetpackflame.sprite2D=JetpackFlame2[2];
				}
				if(flametimer>=.4f)
				{
					jetpackflame.sprite2D=JetpackFlame2[3];
					flametimer=0;
				}
			}
			else
			{
				jetpackflame.transform.localScale=new Vector3(1.55f,1.8f,0);	
				jetpackflame.transform.localPosition=new Vector3(-91,-271,0);	
				if(flametimer>=.05f)
				{
					jetpackflame.sprite2D=JetpackFlame2[0];
				}
				if(flametimer>=.10f)
				{
					jetpackflame.sprite2D=JetpackFlame2[1];
				}
				if(flametimer>=.15f)
				{
					jetpackflame.sprite2D=JetpackFlame2[2];
				}
				if(flametimer>=.20f)
				{
					jetpackflame.sprite2D=JetpackFlame2[3];
					flametimer=0;
				}
			}
		}
		if(randomflame==3)
		{
			flametimer+=Time.deltaTime;
			if(boost==false)
			{
				jetpackflame.transform.localScale=new Vector3(1,1,0);
				jetpackflame.transform.localPosition=new Vector3(-77,-209,0);
				if(flametimer>=.1f)
				{
					jetpackflame.sprite2D=JetpackFlame3[0];
				}
				if(flametimer>=.2f)
				{
					jetpackflame.sprite2D=JetpackFlame3[1];
				}
				if(flametimer>=.3f)
				{
					jetpackflame.sprite2D=JetpackFlame3[2];
				}
				if(flametimer>=.4f)
				{
					jetpackflame.sprite2D=JetpackFlame3[3];
					flametimer=0;
				}
			}
			else
			{
				jetpackflame.transform.localScale=new Vector3(1.55f,1.8f,0);	
				jetpackflame.transform.localPosition=new Vector3(-91,-271,0);	
				if(flametimer>=.05f)
				{
					jetpackflame.sprite2D=JetpackFlame3[0];
				}
				if(flametimer>=.10f)
				{
					jetpackflame.sprite2D=JetpackFlame3[1];
				}
				if(flametimer>=.15f)
				{
					jetpackflame.sprite2D=JetpackFlame3[2];
				}
				if(flametimer>=.20f)
				{
					jetpackflame.sprite2D=JetpackFlame3[3];
					flametimer=0;
				}
			}
		}
		if(randomflame==4)
		{
			flametimer+=Time.deltaTime;
			if(boost==false)
			{
				jetpackflame.transform.localScale=new Vector3(1,1,0);
				jetpackflame.transform.localPosition=new Vector3(-77,-209,0);
				if(flametimer>=.1f)
				{
					jetpackflame.sprite2D=JetpackFlame4[0];
				}
				if(flametimer>=.2f)
				{
					jetpackflame.sprite2D=JetpackFlame4[1];
				}
				if(flametimer>=.3f)
				{
					jetpackflame.sprite2D=JetpackFlame4[2];
				}
				if(flametimer>=.4f)
				{
					jetpackflame.sprite2D=JetpackFlame4[3];
					flametimer=0;
				}
			}
			else
			{
				jetpackflame.transform.localScale=new Vector3(1.55f,1.8f,0);	
				jetpackflame.transform.localPosition=new Vector3(-91,-271,0);	
				if(flametimer>=.05f)
				{
					jetpackflame.sprite2D=JetpackFlame4[0];
				}
				if(flametimer>=.10f)
				{
					jetpackflame.sprite2D=JetpackFlame4[1];
				}
				if(flametimer>=.15f)
				{
					jetpackflame.sprite2D=JetpackFlame4[2];
				}
				if(flametimer>=.20f)
				{
					jetpackflame.sprite2D=JetpackFlame4[3];
					flametimer=0;
				}
			}
		}
		// timer only grows, so the check passes on the first frame after resetlevel and gives the
		// body gravity at 0.2.
		if(enablegravity)
		{
			timer+=Time.deltaTime;
			if(timer>=0)
			{
				enablegravity=false;
				character.isKinematic=false;	
				character.gravityScale=.2f;
				timer=0;
			}
		}
		// Win timeline on the shared timer. At 3 s the win card shows and, outside the tutorial,
		// the progress bar and NumOfCorrect update. At 6 s the transition plays. At 6.5 s the next
		// round starts.
		if(Winlevel)
		{
			timer+=Time.deltaTime;
			if(timer>=3&&win1==false)
			{
				SFXSource.Stop();
				characteranim.Play("Mathling_JetPackMan_FlyOut_Right");
				TweenPosition.Begin(character.gameObject,1,new Vector3(167,-734,0));
				wincard.SetActive(true);
				if(!tutorial)
				{
					la3.color=new Vector4(0,1,0,1);
					// level is 1-based, so the progress bar receives a 0-based index.
					progressbar.GetComponent<ProgressBar>().UpdateProgressBar(level-1, true);
					NumOfCorrect++;
				}
				win1=true;
			}
			if(timer>=6)
			{
				transition.Play("Transition");
			}
			if(timer>=6.5f)
			{
				// After a tutorial win, level is set to 0 so that the increment below starts real
				// play at level 1 with the tutorial turned off.
				if(tutorial)
				{
					level=0;
				}
				SFXSource.Stop();
				tutorial=false;
				Winlevel=false;
				win1=false;
				level++;
				resetlevel();
				timer=0;
			}
		}
		// Lose timeline. At 3 s the correct symbol is shown in red, the character starts spinning
		// and drifts left, and the explosions play. At 3.45 s the mines are hidden. At 6 s the
		// transition plays, and at 6.5 s the next round starts.
		if(loselevel)
		{
			timer+=Time.deltaTime;
			if(timer>=3&&lose1==false)
			{
				characteranim.Play("Mathling_JetPackMan_FlyOut_Wrong");
				la3.text=theanswer;
				la3.color=new Vector4(1,0,0,1);
				johneye.sprite2D=xeye;
				SFXSource.Stop();
				parallaxmove=false;
				character.gameObject.transform.localRotation= Quaternion.Euler(new Vector3(0,0,0));
				if(!tutorial)
				{
					progressbar.GetComponent<ProgressBar>().UpdateProgressBar(level-1, false);
				}
				jetpackflame.enabled=false;
				losecard.SetActive(true);
				tr=TweenRotation.Begin(character.gameObject,.5f,Quaternion.Euler(  new Vector3(0,0,179.999f)  ));
				tr.style=UITweener.Style.Loop;
				lose1=true;
			}
			// This passes on the same frame as the check above. lose2 makes sure the explosion and
			// drift start only once.
			if(timer>=3&&lose2==false)
			{
				explode1.SetActive(true);
				explode2.SetActive(true);
				ts1.ResetToBeginning();
				ts1.PlayForward();
				ts2.ResetToBeginning();
				ts2.PlayForward();
				UITweener ooh=TweenPosition.Begin(character.gameObject,1,new Vector3(-900,character.transform.localPosition.y,0));
				ooh.method=UITweener.Method.Linear;
				lose2=true;
			}
			if(timer>=3.45f)
			{
				seamine1.SetActive(false);
				seamine2.SetActive(false);
			}
			if(timer>=6)
			{
				transition.Play("Transition");
			}
			if(timer>=6.5f)
			{
				lose1=false;
				lose2=false;
				loselevel=false;
				// A tutorial loss keeps the tutorial on and restarts its steps. level goes from 0
				// to 1, so the tutorial question is replayed.
				if(tutorial)
				{
					level=0;
					tutorialnum=1;
					tutorialchange();
				}

				level++;
				resetlevel();
				timer=0;
			}
		}
		// The label shows 1000 per correct answer for one to five answers. With zero, the label is
		// left as it is.
		if(NumOfCorrect==1)
		{
			userscore.text="1000";
		}
		else if(NumOfCorrect==2)
		{
			userscore.text="2000";
		}
		else if(NumOfCorrect==3)
		{
			userscore.text="3000";
		}
		else if(NumOfCorrect==4)
		{
			userscore.text="4000";
		}
		else if(NumOfCorrect==5)
		{
			userscore.text="5000";
		}
	}

	/// <summary>
	/// Asks for this planet's questions at the difficulty stored in PlayerPrefs. If no difficulty
	/// is stored, "NULL" is sent.
	/// </summary>
	public void GETQuestion()
	{
		ServerRequest sr = new ServerRequest();
		sr.Callback_GET += ConvertedReturnGETJSON;
		StartCoroutine( sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")) );
	}

	/// <summary>
	/// Parses the questions and stores the difficulty for the planet. It shows the world high score
	/// when online, or "Offline" otherwise, then copies the first five questions into q1 to q5.
	/// Parsing errors or fewer than five questions throw here, and the loading panel then stays up.
	/// </summary>
	private void ConvertedReturnGETJSON(string jsonStr)
	{
		print ("jsonStr : " + jsonStr);
		this.sQuestions = JsonConvert.DeserializeObject<ComparisonManager2.JsonResponse_P201>(jsonStr);
		playerCurrentDifficulty = this.sQuestions.data.status.difficulty.ToString();
		GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);
		if ( GameSetting.isOnline() )
		{
			if (this.sQuestions.data.planet_top_score.Count !=0 )
			{
				label_HighScore.GetComponent<UILabel>().text = this.sQuestions.data.planet_top_score[0].score.ToString();
				panel_Results.GetComponent<ResultPageScript>().setWorldScore( this.sQuestions.data.planet_top_score[0].score.ToString() );
			}
		}
		else
		{
			label_HighScore.GetComponent<UILabel>().text = "Offline";
		}
		// The whole game's difficulty is taken from the first question. int.Parse throws if that
		// text is not a whole number.
		difficulty = int.Parse(this.sQuestions.data.questions[0].difficulty) ;
		panel_Loading.SetActive(false);
		BGM.enabled=true;
		Debug.Log( this.sQuestions.data.questions[0].questions.left_question_1 );
		Debug.Log( this.sQuestions.data.questions[0].questions.left_question_2 );
		Debug.Log( this.sQuestions.data.questions[0].questions.left_question_3 );
		Debug.Log( this.sQuestions.data.questions[0].answers.answer );
		Debug.Log( this.sQuestions.data.questions[0].questions.right_question_1 );
		Debug.Log( this.sQuestions.data.questions[0].questions.right_question_2 );
		Debug.Log( this.sQuestions.data.questions[0].questions.right_question_3 );
		q1[0] =this.sQuestions.data.questions[0].questions.left_question_1 ;
		q1[1] = this.sQuestions.data.questions[0].questions.left_question_2;
		q1[2] = this.sQuestions.data.questions[0].questions.left_question_3;
		q1[3] = this.sQuestions.data.questions[0].answers.answer ;
		q1[4] = this.sQuestions.data.questions[0].questions.right_question_1 ;
		q1[5] = this.sQuestions.data.questions[0].questions.right_question_2 ;
		q1[6] =this.sQuestions.data.questions[0].questions.right_question_3 ;

		q2[0] =this.sQuestions.data.questions[1].questions.left_question_1 ;
		q2[1] = this.sQuestions.data.questions[1].questions.left_question_2;
		q2[2] = this.sQuestions.data.questions[1].questions.left_question_3;
		q2[3] = this.sQuestions.data.questions[1].answers.answer ;
		q2[4] = this.sQuestions.data.questions[1].questions.right_question_1 ;
		q2[5] = this.sQuestions.data.questions[1].questions.right_question_2 ;
		q2[6] =this.sQuestions.data.questions[1].questions.right_question_3 ;

		q3[0] =this.sQuestions.data.questions[2].questions.left_question_1 ;
		q3[1] = this.sQuestions.data.questions[2].questions.left_question_2;
		q3[2] = this.sQuestions.data.questions[2].questions.left_question_3;
		q3[3] = this.sQuestions.data.questions[2].answers.answer ;
		q3[4] = this.sQuestions.data.questions[2].questions.right_question_1 ;
		q3[5] = this.sQuestions.data.questions[2].questions.right_question_2 ;
		q3[6] = this.sQuestions.data.questions[2].questions.right_question_3;

		q4[0] = this.sQuestions.data.questions[3].questions.left_question_1;
		q4[1] = this.sQuestions.data.questions[3].questions.left_question_2;
		q4[2] = this.sQuestions.data.questions[3].questions.left_question_3;
		q4[3] = this.sQuestions.data.questions[3].answers.answer;
		q4[4] = this.sQuestions.data.questions[3].questions.right_question_1;
		q4[5] = this.sQuestions.data.questions[3].questions.right_question_2;
		q4[6] = this.sQuestions.data.questions[3].questions.right_question_3;
		
		q5[0] = this.sQuestions.data.questions[4].questions.left_question_1;
		q5[1] = this.sQuestions.data.questions[4].questions.left_question_2;
		q5[2] = this.sQuestions.data.questions[4].questions.left_question_3;
		q5[3] = this.sQuestions.data.questions[4].answers.answer;
		q5[4] = this.sQuestions.data.questions[4].questions.right_question_1;
		q5[5] = this.sQuestions.data.questions[4].questions.right_question_2;
		q5[6] = this.sQuestions.data.questions[4].questions.right_question_3;
		// Setting level here makes the first resetlevel, started by a tutorial choice, load q1.
		level=1;
	}
	/// <summary>
	/// Loads cached questions for this planet and difficulty. If the cached status is not
	/// "success", it logs that.
	/// </summary>
	private void useLocalData()
	{
		Debug.Log ("Use LocalData");
		string jsonStr = GameSetting.GetLocalData(planetID, playerCurrentDifficulty);
		this.sQuestions = JsonConvert.DeserializeObject<ComparisonManager2.JsonResponse_P201>(jsonStr);
		if (this.sQuestions.status.ToString() != "success")
		{
			NGUIDebug.Log("Not able to get local Data " + planetID );
		}
		label_HighScore.GetComponent<UILabel>().text = "Offline";
		panel_Results.GetComponent<ResultPageScript>().setWorldScore("Offline");	
	}

	/// <summary>
	/// Scores the five rounds, posts the score, status, badges and recorded answers, and then fills
	/// the results panel without waiting for the server reply.
	/// </summary>
	private void postResult()
	{
		Debug.Log("game end and calculating score");
		GameResult gr = new GameResult();
		// The inputs are the difficulty string from the server, the correct count out of 5, and
		// the remaining timeBonus.
		gr = GameUtilZap.calculateGameResult("214",playerCurrentDifficulty, NumOfCorrect, 5, timeBonus, 60);

		print ("gr.userScore : " + gr.userScore);

		JsonResult_StandardAlgorithm json_Result = new JsonResult_StandardAlgorithm();
		JSON_StandardAlgorithm_Badges json_Badges = new JSON_StandardAlgorithm_Badges();

		// bool.ToString turns these into "True" or "False" in the posted JSON.
		json_Badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
		json_Badges.speed = gr.isAcquiredSpeedBadge.ToString();
		json_Result.score = gr.userScore.ToString();
		json_Result.status = gr.isPassed.ToString();
		json_Result.difficulty = difficulty.ToString();
		json_Result.badges = json_Badges;
		
		json_Result.answers = userAnswerArr;

		string json =  JsonConvert.SerializeObject(json_Result);
		
		ServerRequest sr = new ServerRequest();
		sr.Callback_POST += sr_PostCallBack;
		StartCoroutine( sr.wwwPOSTGameResult(planetID.ToString(), json) );


		
		// Populate the Results panel
		panel_Results.SetActive(true);
		SFXSource.Stop();
		SFXSource.gameObject.SetActive ( false );
		BGM.gameObject.SetActive ( false );
		// The high score passed on is the label's text, which is the world score, "Offline", or
		// whatever the label held before.
		panel_Results.GetComponent<ResultPageScript>().setScore("214",
			gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge,
			gr.isPassed,difficulty.ToString(),"Aquatic Jones",rankNameArr,
			label_HighScore.GetComponent<UILabel>().text , sQuestions.data.coin_rewards );
	}
	
	/// <summary>
	/// The server reply is only logged, and nothing here depends on it.
	/// </summary>
	private void sr_PostCallBack(string postResult)
	{
		print ("postResult : " + postResult );
	}
}
