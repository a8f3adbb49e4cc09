/*
 * Runs a comparison minigame round by round: a jetpack character is flown up and down, and its
 * height when the player submits picks >, = or < for the two expressions shown. That pick is
 * checked against the answer. Start requests five questions; ConvertedReturnGETJSON copies them
 * into q1 to q5 and sets level to 1, and the tutorial prompt buttons call resetlevel, which lays
 * out the round for the current level. Submit fixes the pick, records it and sets Winlevel or
 * loselevel, which Update plays out over a few seconds on the shared timer before raising level
 * and calling resetlevel again. Once level passes 5, resetlevel calls postResult, which scores the
 * run, posts it and opens the results panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


public class ComparisonManager3 : MonoBehaviour
{
	public AudioSource BGM;
	public AudioSource SFXSource;


	/// <summary>
	/// Update reads each flame list at indices 0 to 3, so each list needs at least four sprites.
	/// resetlevel picks one of the four lists per round through randomflame.
	/// </summary>
	public List<Sprite> JetpackFlame1 = new List<Sprite>();
	public List<Sprite> JetpackFlame2 = new List<Sprite>();
	public List<Sprite> JetpackFlame3 = new List<Sprite>();
	public List<Sprite> JetpackFlame4 = new List<Sprite>();
	/// <summary>
	/// Update reads indices 0 to 4, so this list needs at least five sprites.
	/// </summary>
	public List<Sprite> meteorsprite = new List<Sprite>();

	/// <summary>
	/// q1 to q5 each hold one round in seven slots: 0 to 2 are the left tokens, 3 is the answer
	/// symbol and 4 to 6 are the right tokens. Slots are assigned by index, so each list must
	/// already have seven entries, or the assignments throw ArgumentOutOfRangeException.
	/// </summary>
	public List<string> q1 = new List<string>();
	public List<string> q2 = new List<string>();
	public List<string> q3 = new List<string>();
	public List<string> q4 = new List<string>();
	public List<string> q5 = new List<string>();
	/// <summary>
	/// Uses the same seven-slot layout as q1. When the tutorial is on, resetlevel fills it with a
	/// fixed example for the current difficulty.
	/// </summary>
	public List<string> questiontutorial = new List<string>();

	public BoxCollider2D submitcollider;
	public BoxCollider2D flycollider;
	public Animator transition;
	public Animator characteranim;
	public UI2DSprite jetpackflame;
	public UI2DSprite johneye;
	public UI2DSprite meteor;
	public Sprite normaleye;
	public Sprite xeye;
	public UILabel questionL;
	public UILabel questionR;
	public UILabel tutorialtext;
	public Rigidbody2D character;
	public GameObject flybutton;
	public GameObject meteor1;
	public GameObject meteor2;
	public GameObject obstacle;
	public GameObject floatingisland;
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

	public TweenAlpha al1;
	public TweenAlpha al2;
	public TweenAlpha al3;

	public UILabel la1;
	public UILabel la2;
	public UILabel la3;
	public UILabel userscore;


	/// <summary>
	/// Set by resetlevel. Update then clears it and hands the character back to physics with a
	/// gravity scale of 0.2.
	/// </summary>
	private bool enablegravity;
	/// <summary>
	/// Shared by two stages in Update: the gravity release after a reset and the win or lose
	/// sequence after a submit. Both set it back to 0 when they finish, so a sequence counts from
	/// zero at the submit.
	/// </summary>
	public float timer;
	private bool Winlevel;
	private bool loselevel;
	private bool lose1;
	private bool lose2;
	private bool win1;
	private bool win2;
	private bool tutorial;
	/// <summary>
	/// True from a submit until the next resetlevel. While it is set, Update stops the symbol
	/// cycling and ignores the Space key.
	/// </summary>
	private bool submit;
	public string SubmitString;
	/// <summary>
	/// Holds 1 to 4 and chooses which JetpackFlame list Update animates; the int overload of
	/// UnityEngine.Random.Range excludes the upper bound 5.
	/// </summary>
	private int randomflame;
	public int difficulty;
	public int level;
	private int tutorialnum;

	private float flametimer;
	private float fadetimer;
	private float meteortimer;

	private string theanswer;
	/// <summary>
	/// Counts correct non-tutorial rounds. It drives the score label in Update and is passed to the
	/// score calculation in postResult.
	/// </summary>
	private int NumOfCorrect;
	/// <summary>
	/// Index into the cycle ?, &gt;, =, &lt; that Update shows on la3 once a second before a
	/// submit.
	/// </summary>
	private int fadesymbol;

	/// <summary>
	/// Passed unchanged to the results page by postResult.
	/// </summary>
	public string[] rankNameArr = {
		"Beginner",
		"Rookie",
		"Captain",
		"Ranger",
		"Champion"
	};

	/// <summary>
	/// Set by Submit on either outcome and cleared by resetlevel. It switches Update to the larger,
	/// faster flame animation.
	/// </summary>
	public bool boost;
	public bool parallaxmove;

	/// <summary>
	/// Holds one entry per submitted non-tutorial round, in play order. postResult sends it as the
	/// answers array.
	/// </summary>
	private List <Answer_StandardAlgorithm> userAnswerArr = new List<Answer_StandardAlgorithm>();

	public List<AudioClip> sfxclips = new List<AudioClip>();

	private float timeBonus = 240f; // The time bonus. Subtract every time
	public string planetID;
	public string gameTitle;

	private string GETQuestionUrl;
	private string POSTAnswerUrl;

	/// <summary>
	/// Holds the parsed question response. Submit reads question ids from it by level and
	/// postResult reads coin_rewards, so it must be set before either runs.
	/// </summary>
	private JsonResponse_P201 sQuestions;
	public GameObject label_UserScore ;
	public GameObject label_HighScore ;
	public GameObject panel_Results ;
	public GameObject panel_Loading ;

	private int userCorrectCount ;

	private string playerCurrentDifficulty;
	private float multiplier;
	private bool isAcquiredSpeedBadge;
	private bool isAcquiredAccuracyBadge;
	private bool isPassed;
	private int rank;
	private int userScore;
	private int userAccuracy;

	/// <summary>
	/// Shows the tutorial step given by tutorialnum by changing which dark overlay is hidden, so
	/// one part of the screen stands out. submitcollider stays off until step 7 closes the panel
	/// and every overlay. Steps 4 and 5 leave the same overlays and change only the text, and
	/// values outside 1 to 7 change nothing. Update advances tutorialnum on any key press while the
	/// tutorial is on.
	/// </summary>
	public void tutorialchange()
	{
		if(tutorialnum==1)
		{
			submitcollider.enabled = false;
			paneltutorial.SetActive(true);
			darksubmit.SetActive (true);
			darkbg.SetActive (true);
			darkanswerzone.SetActive (true);
			darkflybutton.SetActive (true);
			darkmathling.SetActive (true);
			tutorialtext.text = GameSetting.GetLocalizedString("These are the numbers you are trying to compare");
			darkmonitor.SetActive (false);
		}
		if(tutorialnum==2)
		{
			submitcollider.enabled = false;
			tutorialtext.text = GameSetting.GetLocalizedString("This is the mathling that you are controlling");
			darkmonitor.SetActive (true);
			darkmathling.SetActive (false);
		}
		if(tutorialnum==3)
		{
			submitcollider.enabled = false;
			tutorialtext.text = GameSetting.GetLocalizedString("This is the answer zone");
			darkmathling.SetActive (true);
			darkanswerzone.SetActive (false);
		}
		if(tutorialnum==4)
		{
			submitcollider.enabled = false;
			tutorialtext.text = GameSetting.GetLocalizedString("This is the jetpack button");
			darkanswerzone.SetActive (true);
			darkflybutton.SetActive (false);
		}
		if(tutorialnum==5)
		{
			submitcollider.enabled = false;
			tutorialtext.text = GameSetting.GetLocalizedString("Tap and hold the jetpack button to fly up and release the button to fall");
			darkanswerzone.SetActive (true);
			darkflybutton.SetActive (false);
		}
		if(tutorialnum==6)
		{
			submitcollider.enabled = false;
			tutorialtext.text = GameSetting.GetLocalizedString("Tap the submit button while the mathling is in the correct zone to submit it as\nyour answer");
			darkflybutton.SetActive (true);
			darksubmit.SetActive (false);


		}
		if(tutorialnum==7)
		{
			submitcollider.enabled = true;
			paneltutorial.SetActive(false);
			darksubmit.SetActive (false);
			darkbg.SetActive (false);
			darkanswerzone.SetActive (false);
			darkflybutton.SetActive (false);
			darkmonitor.SetActive (false);
			darkmathling.SetActive (false);
		}
	}

	/// <summary>
	/// Starts the guided round. tutorial must be true before resetlevel so that the round uses the
	/// questiontutorial example instead of the server question. submitcollider is turned off again
	/// afterwards because resetlevel turns it on.
	/// </summary>
	public void AcceptTutorial()
	{
		flybutton.SetActive (true);
		tutorial = true;
		paneltutorialconfirm.SetActive(false);
		paneltutorial.SetActive(true);
		tutorialnum = 1;
		tutorialchange ();
		resetlevel ();
		submitcollider.enabled = false;
	}

	/// <summary>
	/// Skips the tutorial by hiding the panel and every dark overlay. resetlevel then lays out the
	/// round for the current level with the server questions.
	/// </summary>
	public void DenyTutorial()
	{
		flybutton.SetActive (true);
		tutorial = false;
		paneltutorial.SetActive(false);
		darksubmit.SetActive (false);
		darkbg.SetActive (false);
		darkanswerzone.SetActive (false);
		darkflybutton.SetActive (false);
		darkmonitor.SetActive (false);
		darkmathling.SetActive (false);
		paneltutorialconfirm.SetActive(false);
		tutorialnum = 0;
		resetlevel ();
	}



	/// <summary>
	/// Adds a small upward force once per call, the same push the Up Arrow applies on each frame it
	/// is held in Update. Gravity pulls the character back down between pushes.
	/// </summary>
	public void fly()
	{
		character.AddForce (new Vector2 (0, 0.8f));
	}

	/// <summary>
	/// Lays out a fresh round for level. It resets the symbol label and its cycle, enables both
	/// colliders, returns the character, obstacle and island to their start positions, picks a
	/// flame, and fills questionL, questionR and theanswer from the matching q list. It is called
	/// from the tutorial buttons and from Update at the end of each win or lose sequence.
	/// </summary>
	public void resetlevel()
	{
		characteranim.Play ("Mathling_JetPackMan_FlyIn");


		fadetimer = 0;
		fadesymbol = 0;


		submit = false;
		darkfly2.SetActive (false);




		la1.color = new Vector4 (0, 0, 0, 1);
		la2.color = new Vector4 (0, 0, 0, 1);
		la3.color = new Vector4 (1, 1, 1, 1);
		la3.text = "?";
		submitcollider.enabled = true;
		flycollider.enabled = true;
		Debug.Log ("reset");
		johneye.sprite2D = normaleye;
		parallaxmove = true;
		randomflame = UnityEngine.Random.Range(1, 5);
		jetpackflame.enabled = true;
		// The character is placed off to the left and then tweened to its flying spot over a third
		// of a second.
		character.transform.localPosition = new Vector3(-916, -644, 0);
		character.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, -14.7f));
		obstacle.transform.localPosition = new Vector3(7000, 0, 0);
		floatingisland.transform.localPosition = new Vector3(3000, -237, 0);

		TweenPosition.Begin(character.gameObject, 0.33333f, new Vector3(-332, -633, 0));
		JohnEyelid.SetActive(false);
		wincard.SetActive(false);
		losecard.SetActive(false);
		// Gravity comes back on the next Update rather than here, because the last submit left the
		// body kinematic with gravityScale 0.
		enablegravity = true;
		boost = false;

		// Level 6 follows the fifth round, so the run ends here: postResult sends the score and
		// both inputs are locked. The rest of the method still runs, but no level branch below
		// matches level 6.
		if(level>5)
		{
			postResult ();
			BGM.enabled = false;
			submit = true;
			submitcollider.enabled = false;
			flycollider.enabled = false;
		}

		// Difficulties up to 2 show a single token on each side, from slots 0 and 4; slots 1, 2, 5
		// and 6 are not displayed.
		if (difficulty <= 2) {

			if (difficulty == 1 && tutorial) {
				this.questiontutorial [0] = "123";
				this.questiontutorial [1] = String.Empty;
				this.questiontutorial [2] = String.Empty;
				this.questiontutorial [3] = "<";
				this.questiontutorial [4] = "124";
				this.questiontutorial [5] = String.Empty;
				this.questiontutorial [6] = String.Empty;
			}

			if (difficulty == 2 && tutorial) {
				this.questiontutorial [0] = "121";
				this.questiontutorial [1] = String.Empty;
				this.questiontutorial [2] = String.Empty;
				this.questiontutorial [3] = ">";
				this.questiontutorial [4] = "112";
				this.questiontutorial [5] = String.Empty;
				this.questiontutorial [6] = String.Empty;
			}

			if (level == 1) {
				this.questionL.text = q1 [0];
				this.questionR.text = q1 [4];
				this.theanswer = q1 [3];
			}
			if (level == 2) {
				this.questionL.text = q2 [0];
				this.questionR.text = q2 [4];
				this.theanswer = q2 [3];
			}
			if (level == 3) {
				this.questionL.text = q3 [0];
				this.questionR.text = q3 [4];
				this.theanswer = q3 [3];
			}
			if (level == 4) {
				this.questionL.text = q4 [0];
				this.questionR.text = q4 [4];
				this.theanswer = q4 [3];
			}
			if (level == 5) {
				this.questionL.text = q5 [0];
				this.questionR.text = q5 [4];
				this.theanswer = q5 [3];
			}
		}

		// From difficulty 3, each side shows its three tokens joined with no spaces. For example,
		// left slots 119, + and 100 display as 119+100.
		if (difficulty >= 3) {
			if (difficulty == 3 && tutorial) {
				this.questiontutorial [0] = "119";
				this.questiontutorial [1] = "+";
				this.questiontutorial [2] = "100";
				this.questiontutorial [3] = ">";
				this.questiontutorial [4] = "209";
				this.questiontutorial [5] = String.Empty;
				this.questiontutorial [6] = String.Empty;
			}

			if (difficulty == 4 && tutorial) {
				this.questiontutorial [0] = "250";
				this.questiontutorial [1] = "-";
				this.questiontutorial [2] = "127";
				this.questiontutorial [3] = ">";
				this.questiontutorial [4] = "122";
				this.questiontutorial [5] = String.Empty;
				this.questiontutorial [6] = String.Empty;
			}

			if (difficulty == 5 && tutorial) {
				this.questiontutorial [0] = "151";
				this.questiontutorial [1] = "+";
				this.questiontutorial [2] = "100";
				this.questiontutorial [3] = ">";
				this.questiontutorial [4] = "100";
				this.questiontutorial [5] = "+";
				this.questiontutorial [6] = "149";
			}

			if (level == 1) {
				this.questionL.text = q1 [0] + q1 [1] + q1 [2];
				this.questionR.text = q1 [4] + q1 [5] + q1 [6];
				this.theanswer = q1 [3];
			}
			if (level == 2) {
				this.questionL.text = q2 [0] + q2 [1] + q2 [2];
				this.questionR.text = q2 [4] + q2 [5] + q2 [6];
				this.theanswer = q2 [3];
			}
			if (level == 3) {
				this.questionL.text = q3 [0] + q3 [1] + q3 [2];
				this.questionR.text = q3 [4] + q3 [5] + q3 [6];
				this.theanswer = q3 [3];
			}
			if (level == 4) {
				this.questionL.text = q4 [0] + q4 [1] + q4 [2];
				this.questionR.text = q4 [4] + q4 [5] + q4 [6];
				this.theanswer = q4 [3];
			}
			if (level == 5) {
				this.questionL.text = q5 [0] + q5 [1] + q5 [2];
				this.questionR.text = q5 [4] + q5 [5] + q5 [6];
				this.theanswer = q5 [3];

			}
		}

		// The tutorial example overrides whatever the level branch set. A difficulty without an
		// example above keeps the questiontutorial entries as they were.
		if (tutorial) {
			this.questionL.text = questiontutorial [0] + questiontutorial [1] + questiontutorial [2];
			this.questionR.text = questiontutorial [4] + questiontutorial [5] + questiontutorial [6];
			this.theanswer = questiontutorial [3];
		}
	}



	/// <summary>
	/// Locks in the player's pick from the character's height and moves the character to the centre
	/// of that zone. It also places the meteors and flags the round as won or lost for Update to
	/// play out. In non-tutorial rounds it appends the pick to userAnswerArr.
	/// </summary>
	public void Submit()
	{
		characteranim.Play("Mathling_JetPackMan_PowerFly");
		// While either tutorial panel is showing, only the animation above plays and nothing is
		// submitted.
		if (!paneltutorial.activeInHierarchy && !paneltutorialconfirm.activeInHierarchy) {
			submit = true;
			darkfly2.SetActive (true);
			al1.enabled = false;
			al2.enabled = false;
			al3.enabled = false;
			la1.color = new Vector4 (0, 0, 0, 1);
			la2.color = new Vector4 (0, 0, 0, 1);
			la3.color = new Vector4 (1, 1, 1, 1);
			transition.Play ("New State");
			SFXSource.clip = sfxclips [0];
			SFXSource.Play ();
			submitcollider.enabled = false;
			flycollider.enabled = false;
			// Heights are local y values: 0 and above picks >, -350 to 0 picks =, and -350 and
			// below picks <. The tests overlap at the boundaries and run in order, so y = 0 ends
			// as = and y = -350 ends as <. For example, y = -120 gives = and a tween to -162. Each
			// branch makes the body kinematic with no gravity so it holds in its zone.
			if (character.transform.localPosition.y >= 0) {

				SubmitString = ">";
				la3.text = ">";
				TweenPosition.Begin (character.gameObject, 0.5f, new Vector3 (-332, 181, 0));
				character.gravityScale = 0;
				character.isKinematic = true;
			}
			if (character.transform.localPosition.y >= -350) {
				if (character.transform.localPosition.y <= 0) {
					SubmitString = "=";
					la3.text = "=";
					TweenPosition.Begin (character.gameObject, 0.5f, new Vector3 (-332, -162, 0));
					character.gravityScale = 0;
					character.isKinematic = true;
				}
			}
			if (character.transform.localPosition.y <= -350) {
				SubmitString = "<";
				la3.text = "<";
				TweenPosition.Begin (character.gameObject, 0.5f, new Vector3 (-332, -519, 0));
				character.gravityScale = 0;
				character.isKinematic = true;
			}


			// The two meteors take two of the three heights 0.227, -0.181 and -0.594. The height
			// left out is the top one for >, the middle one for = and the bottom one for <, which
			// is the same top-to-bottom order as the character's zones.
			if (theanswer == ">") {
				meteor1.transform.localPosition = new Vector3 (meteor1.transform.localPosition.x, -0.181f, 0);
				meteor2.transform.localPosition = new Vector3 (meteor2.transform.localPosition.x, -0.594f, 0);
			}
			if (theanswer == "=") {
				meteor1.transform.localPosition = new Vector3 (meteor1.transform.localPosition.x, 0.227f, 0);
				meteor2.transform.localPosition = new Vector3 (meteor2.transform.localPosition.x, -0.594f, 0);
			}
			if (theanswer == "<") {
				meteor1.transform.localPosition = new Vector3 (meteor1.transform.localPosition.x, 0.227f, 0);
				meteor2.transform.localPosition = new Vector3 (meteor2.transform.localPosition.x, -0.181f, 0);
			}


			// Both outcomes start the boost flame and the eyelid. Only a correct pick brings the
			// floating island in, and the obstacle moves faster on a correct pick, taking 2 s
			// instead of 3 s.
			if (theanswer == this.SubmitString) {

				boost = true;
				JohnEyelid.SetActive (true);
				TweenPosition.Begin (floatingisland, 3f, new Vector3 (155, floatingisland.transform.localPosition.y, 0));
				TweenPosition.Begin (obstacle, 2f, new Vector3 (-3000, obstacle.transform.localPosition.y, 0));
				this.Winlevel = true;
			} else {
				boost = true;
				JohnEyelid.SetActive (true);
				TweenPosition.Begin (obstacle, 3f, new Vector3 (-3000, obstacle.transform.localPosition.y, 0));
				this.loselevel = true;
			}


			// Tutorial rounds are never recorded. The question id comes from the question at index
			// level - 1, so level must be 1 to 5 here; on any other level question_id stays null.
			if (!tutorial) {

				if (this.Winlevel == true) {
					Answer_StandardAlgorithm newAnswer = new Answer_StandardAlgorithm ();
					if (level == 1) {

						newAnswer.question_id = sQuestions.data.questions [0].id;
					}
					if (level == 2) {
						newAnswer.question_id = sQuestions.data.questions [1].id;
					}
					if (level == 3) {
						newAnswer.question_id = sQuestions.data.questions [2].id;
					}
					if (level == 4) {
						newAnswer.question_id = sQuestions.data.questions [3].id;
					}
					if (level == 5) {
						newAnswer.question_id = sQuestions.data.questions [4].id;
					}
					newAnswer.answer = SubmitString;
					// correct is sent as the string 1 or 0.
					newAnswer.correct = "1";

					userAnswerArr.Add (newAnswer);
				} else {
					Answer_StandardAlgorithm newAnswer1 = new Answer_StandardAlgorithm ();
					if (level == 1) {

						newAnswer1.question_id = sQuestions.data.questions [0].id;
					}
					if (level == 2) {
						newAnswer1.question_id = sQuestions.data.questions [1].id;
					}
					if (level == 3) {
						newAnswer1.question_id = sQuestions.data.questions [2].id;
					}
					if (level == 4) {
						newAnswer1.question_id = sQuestions.data.questions [3].id;
					}
					if (level == 5) {
						newAnswer1.question_id = sQuestions.data.questions [4].id;
					}
					newAnswer1.answer = SubmitString;
					newAnswer1.correct = "0";

					userAnswerArr.Add (newAnswer1);
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the loading panel and the tutorial prompt, then starts the question request. The fly
	/// button stays off until the player answers the prompt, and the music stays off until the
	/// response arrives. Every dark overlay starts out shown behind the prompt.
	/// </summary>
	void Start() 
	{

		flybutton.SetActive (false);
		panel_Loading.SetActive (true);
		paneltutorialconfirm.SetActive(true);
		BGM.enabled = false;
		GETQuestion();

		tutorialnum = 0;
		darkmonitor.SetActive (true);
		darkmathling.SetActive (true);
		darkanswerzone.SetActive (true);
		darkflybutton.SetActive (true);
		darksubmit.SetActive (true);
		darkbg.SetActive (true);
	}
	
	/// <summary>
	/// Runs each per-frame task in order: the time bonus, the symbol cycle, input, the flame and
	/// meteor frames, the gravity release, the win or lose sequence and the score label.
	/// </summary>
	void Update() 
	{
		// Counts down from 240 for the whole scene, the tutorial included, and can drop below
		// zero. postResult passes whatever is left to the score calculation.
		timeBonus -= Time.deltaTime;

		if(!submit)
		{
			// Each second the label steps through ?, >, =, <. At < the code sets fadesymbol to -1,
			// so the increment below brings it back to 0.
			fadetimer+=Time.deltaTime;
			if(fadetimer>=1f)
			{
				if(fadesymbol==0)
				{
					la3.text = "?";
				}
				if(fadesymbol==1)
				{
					la3.text = ">";
				}
				if(fadesymbol==2)
				{
					la3.text = "=";
				}
				if(fadesymbol==3)
				{
					la3.text = "<";
					fadesymbol = -1;
				}
			fadetimer = 0;
			fadesymbol++;
			}
		}

		// While the tutorial is on, any key press advances one step, including Space and Up Arrow.
		if (Input.anyKeyDown && tutorial) 
		{
			tutorialnum = tutorialnum + 1;
			tutorialchange ();
		}

		if (Input.GetKey (KeyCode.UpArrow)) 
		{
			character.AddForce (new Vector2 (0, 0.8f));
		}
		// GetKey fires on every frame the key is held, but Submit disables its own colliders and
		// sets submit, so a held key only submits once per round.
		if (Input.GetKey (KeyCode.Space) && !submit) 
		{
			Submit ();
		}

		//flame anim
		if (randomflame==1) {
			// Four frames cycle on 0.1 s steps and the timer resets at 0.4 s; with boost the steps
			// halve to 0.05 s and the flame is drawn larger and lower. All the checks run each
			// frame, so the last one passed wins: at 0.25 s frames 0 and 1 are both set and frame
			// 1 shows. The three blocks below repeat this with their own sprite lists.
			flametimer += Time.deltaTime;
			if (!boost) {
				jetpackflame.transform.localScale = new Vector3 (1, 1, 0);
				jetpackflame.transform.localPosition = new Vector3 (-77, -209, 0);
				if (flametimer >= 0.1f) {
					jetpackflame.sprite2D = JetpackFlame1 [0];
				}
				if (flametimer >= 0.2f) {
					jetpackflame.sprite2D = JetpackFlame1 [1];
				}
				if (flametimer >= 0.3f) {
					jetpackflame.sprite2D = JetpackFlame1 [2];
				}
				if (flametimer >= 0.4f) {
					jetpackflame.sprite2D = JetpackFlame1 [3];
					flametimer = 0;
				}
			} else {
				jetpackflame.transform.localScale = new Vector3 (1.55f, 1.8f, 0);
				jetpackflame.transform.localPosition = new Vector3 (-91, -271, 0);
				if (flametimer >= 0.05f) {
					jetpackflame.sprite2D = JetpackFlame1 [0];
				}
				if (flametimer >= 0.1f) {
					jetpackflame.sprite2D = JetpackFlame1 [1];
				}
				if (flametimer >= 0.15f) {
					jetpackflame.sprite2D = JetpackFlame1 [2];
				}
				if (flametimer >= 0.2f) {
					jetpackflame.sprite2D = JetpackFlame1 [3];
					flametimer = 0;
				}
			}


		}

		if (randomflame==2) {
			flametimer += Time.deltaTime;
			if (!boost) {
				jetpackflame.transform.localScale = new Vector3 (1, 1, 0);
				jetpackflame.transform.localPosition = new Vector3 (-77, -209, 0);
				if (flametimer >= 0.1f) {
					jetpackflame.sprite2D = JetpackFlame2 [0];
				}
				if (flametimer >= 0.2f) {
					jetpackflame.sprite2D = JetpackFlame2 [1];
				}
				if (flametimer >= 0.3f) {
					jetpackflame.sprite2D = JetpackFlame2 [2];
				}
				if (flametimer >= 0.4f) {
					jetpackflame.sprite2D = JetpackFlame2 [3];
					flametimer = 0;
				}
			} else {
				jetpackflame.transform.localScale = new Vector3 (1.55f, 1.8f, 0);
				jetpackflame.transform.localPosition = new Vector3 (-91, -271, 0);
				if (flametimer >= 0.05f) {
					jetpackflame.sprite2D = JetpackFlame2 [0];
				}
				if (flametimer >= 0.1f) {
					jetpackflame.sprite2D = JetpackFlame2 [1];
				}
				if (flametimer >= 0.15f) {
					jetpackflame.sprite2D = JetpackFlame2 [2];
				}
				if (flametimer >= 0.2f) {
					jetpackflame.sprite2D = JetpackFlame2 [3];
					flametimer = 0;
				}
			}
		}

		if (randomflame==3) {
			flametimer += Time.deltaTime;
			if (!boost) {
				jetpackflame.transform.localScale = new Vector3 (1, 1, 0);
				jetpackflame.transform.localPosition = new Vector3 (-77, -209, 0);
				if (flametimer >= 0.1f) {
					jetpackflame.sprite2D = JetpackFlame3 [0];
				}
				if (flametimer >= 0.2f) {
					jetpackflame.sprite2D = JetpackFlame3 [1];
				}
				if (flametimer >= 0.3f) {
					jetpackflame.sprite2D = JetpackFlame3 [2];
				}
				if (flametimer >= 0.4f) {
					jetpackflame.sprite2D = JetpackFlame3 [3];
					flametimer = 0;
				}
			} else {
				jetpackflame.transform.localScale = new Vector3 (1.55f, 1.8f, 0);
				jetpackflame.transform.localPosition = new Vector3 (-91, -271, 0);
				if (flametimer >= 0.05f) {
					jetpackflame.sprite2D = JetpackFlame3 [0];
				}
				if (flametimer >= 0.1f) {
					jetpackflame.sprite2D = JetpackFlame3 [1];
				}
				if (flametimer >= 0.15f) {
					jetpackflame.sprite2D = JetpackFlame3 [2];
				}
				if (flametimer >= 0.2f) {
					jetpackflame.sprite2D = JetpackFlame3 [3];
					flametimer = 0;
				}
			}
		}

		if (randomflame==4) {
			flametimer += Time.deltaTime;
			if (!boost) {
				jetpackflame.transform.localScale = new Vector3 (1, 1, 0);
				jetpackflame.transform.localPosition = new Vector3 (-77, -209, 0);
				if (flametimer >= 0.1f) {
					jetpackflame.sprite2D = JetpackFlame4 [0];
				}
				if (flametimer >= 0.2f) {
					jetpackflame.sprite2D = JetpackFlame4 [1];
				}
				if (flametimer >= 0.3f) {
					jetpackflame.sprite2D = JetpackFlame4 [2];
				}
				if (flametimer >= 0.4f) {
					jetpackflame.sprite2D = JetpackFlame4 [3];
					flametimer = 0;
				}
			} else {
				jetpackflame.transform.localScale = new Vector3 (1.55f, 1.8f, 0);
				jetpackflame.transform.localPosition = new Vector3 (-91, -271, 0);
				if (flametimer >= 0.05f) {
					jetpackflame.sprite2D = JetpackFlame4 [0];
				}
				if (flametimer >= 0.1f) {
					jetpackflame.sprite2D = JetpackFlame4 [1];
				}
				if (flametimer >= 0.15f) {
					jetpackflame.sprite2D = JetpackFlame4 [2];
				}
				if (flametimer >= 0.2f) {
					jetpackflame.sprite2D = JetpackFlame4 [3];
					flametimer = 0;
				}
			}
		}


		//meteor anim
		meteortimer += Time.deltaTime;
		// Five frames run on 0.05 s steps. The timer resets when the last frame is set at 0.25 s.
		if (meteortimer >= 0.05f) {
			meteor.sprite2D = meteorsprite [0];
		}
		if (meteortimer >= 0.1f) {
			meteor.sprite2D = meteorsprite [1];
		}
		if (meteortimer >= 0.15f) {
			meteor.sprite2D = meteorsprite [2];
		}
		if (meteortimer >= 0.2f) {
			meteor.sprite2D = meteorsprite [3];
		}
		if (meteortimer >= 0.25f) {
			meteor.sprite2D = meteorsprite [4];
			meteortimer = 0;
		}







		// When timer is 0 or more, as it is after either sequence resets it, this test passes on
		// the first frame. Physics and gravity therefore return one frame after resetlevel.
		if(enablegravity)
		{
			timer+=Time.deltaTime;
			if(timer>=0f)
			{
				enablegravity = false;
				character.isKinematic = false;
				character.gravityScale = 0.2f;
				timer = 0f;
			}
		}

		if(Winlevel == true)
		{
			timer+=Time.deltaTime;

			// win1 makes this block run once per round, even though the time test stays true for
			// the rest of the sequence. Only non-tutorial wins colour the symbol, fill the
			// progress bar slot for level - 1 and count toward NumOfCorrect.
			if(timer>=3f && win1==false)
			{
				SFXSource.Stop();
				TweenPosition.Begin(character.gameObject, 0.2f, new Vector3(39, -305, 0));
				characteranim.Play("Mathling_JetPackMan_FlyOut_Right");
				wincard.SetActive(true);
				if(!tutorial){
				la3.color = new Vector4(0, 1, 0, 1);
				progressbar.GetComponent<ProgressBar> ().UpdateProgressBar(level-1, true);
				NumOfCorrect++;
				}
				win1 = true;
			}
			// From 6 s, the transition animation is played on each frame until the round resets at
			// 6.5 s.
			if(timer>=6f)
			{
				transition.Play("Transition");
			}
			// After a tutorial win, level is set to 0 and then raised to 1, so the real run starts
			// at the first question. tutorial is also cleared so the walkthrough does not return.
			// Otherwise level moves on to the next question, and level 6 ends the run in
			// resetlevel.
			if(timer>=6.5f)
			{
				if(tutorial)
				{
					level = 0;
				}
				SFXSource.Stop();
				tutorial = false;
				this.Winlevel = false;
				win1 = false;
				level+= 1;
				resetlevel();
				timer = 0f;
			}
		}

		if(loselevel == true)
		{
			timer+=Time.deltaTime;
			// At 2.7 s the lose state appears once per round, guarded by lose1: a red symbol, a
			// crossed eye, no parallax and no flame. Tutorial losses leave the progress bar alone.
			if(timer>=2.7f && lose1==false)
			{
				characteranim.Play("Mathling_JetPackMan_FlyOut_Wrong");
				la3.color = new Vector4(1, 0, 0, 1);
				johneye.sprite2D = xeye;
				SFXSource.Stop();
				parallaxmove = false;
				character.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
				if(!tutorial){
				progressbar.GetComponent<ProgressBar> ().UpdateProgressBar(level-1, false);
				}
				jetpackflame.enabled = false;
				losecard.SetActive(true);
				lose1 = true;
			}
			if(timer>=2.7f && lose2==false)
			{
				lose2 = true;
			}
			if(timer>=6f)
			{
				transition.Play("Transition");
			}
			if(timer>=6.5f)
			{
				lose1 = false;
				lose2 = false;
				this.loselevel = false;
				// A lost tutorial round keeps tutorial on and returns to level 1. It also restarts
				// the walkthrough from step 1, so the player repeats the example.
				if(tutorial)
				{
					level = 0;
					tutorialnum = 1;
					tutorialchange ();
				}
				level+= 1;
				resetlevel();
				timer = 0f;
			}
		}


		// The label shows 1000 per correct answer, up to 5000. With no correct answers it keeps
		// whatever text it already had.
		if (NumOfCorrect == 1) {
			userscore.text = "1000";
		} else if (NumOfCorrect == 2) {
			userscore.text = "2000";
		} else if (NumOfCorrect == 3) {
			userscore.text = "3000";
		} else if (NumOfCorrect == 4) {
			userscore.text = "4000";
		} else if (NumOfCorrect == 5) {
			userscore.text = "5000";
		}

	}

	#region GETQuestion
	/// <summary>
	/// Subscribes ConvertedReturnGETJSON to Callback_GET, then starts the request coroutine. The
	/// request uses this planet and the difficulty stored in PlayerPrefs under playerSelectedDiff,
	/// or NULL if nothing is stored.
	/// </summary>
	public void GETQuestion()
	{
		ServerRequest sr = new ServerRequest();
		//declare event
		sr.Callback_GET += new ServerRequest.CallbackEventHandler(ConvertedReturnGETJSON);

		StartCoroutine(sr.wwwGETQuestion(this.planetID, PlayerPrefs.GetString ("playerSelectedDiff", "NULL")));
	}

	/// <summary>
	/// Parses the question response and copies it into q1 to q5. The response must hold at least
	/// five questions, since index 4 is read directly, and the first question's difficulty must be
	/// a whole number or Int32.Parse throws. The top score is shown only when online and the list
	/// is not empty. Offline, the label reads Offline, and postResult later passes that text on.
	/// </summary>
	void ConvertedReturnGETJSON(string jsonStr)
	{
		print("jsonStr : " + jsonStr);

		sQuestions = JsonConvert.DeserializeObject<JsonResponse_P201> (jsonStr);
		// The status difficulty is stored per planet through GameSetting and later passed to the
		// score calculation. The round layout uses the parsed difficulty of the first question
		// instead.
		this.playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString ();
		GameSetting.SetPlanetDiff (this.planetID, this.playerCurrentDifficulty);

		if(GameSetting.isOnline())
		{
			if ( sQuestions.data.planet_top_score.Count != 0)
			{
				label_HighScore.GetComponent<UILabel> ().text = sQuestions.data.planet_top_score[0].score.ToString ();
				panel_Results.GetComponent<ResultPageScript> ().setWorldScore( sQuestions.data.planet_top_score[0].score.ToString ());
			}

		}
		else
		{
			label_HighScore.GetComponent<UILabel> ().text = "Offline";
		}

		this.difficulty = Int32.Parse(sQuestions.data.questions[0].difficulty);


		// The loading panel hides and the music starts before q1 to q5 are filled. The round
		// itself is laid out only when resetlevel runs.
		panel_Loading.SetActive (false);
		BGM.enabled = true;

		//line 1
		Debug.Log(sQuestions.data.questions[0].questions.left_question_1);
		Debug.Log(sQuestions.data.questions[0].questions.left_question_2);
		Debug.Log(sQuestions.data.questions[0].questions.left_question_3);
		Debug.Log(sQuestions.data.questions[0].answers.answer);
		Debug.Log(sQuestions.data.questions[0].questions.right_question_1);
		Debug.Log(sQuestions.data.questions[0].questions.right_question_2);
		Debug.Log(sQuestions.data.questions[0].questions.right_question_3);

		// The slot order matches resetlevel: three left tokens, then the answer, then three right
		// tokens.
		q1[0] = sQuestions.data.questions[0].questions.left_question_1;
		q1[1] = sQuestions.data.questions[0].questions.left_question_2;
		q1[2] = sQuestions.data.questions[0].questions.left_question_3;
		q1[3] = sQuestions.data.questions[0].answers.answer;
		q1[4] = sQuestions.data.questions[0].questions.right_question_1;
		q1[5] = sQuestions.data.questions[0].questions.right_question_2;
		q1[6] = sQuestions.data.questions[0].questions.right_question_3;

		//line 2
		q2[0] = sQuestions.data.questions[1].questions.left_question_1;
		q2[1] = sQuestions.data.questions[1].questions.left_question_2;
		q2[2] = sQuestions.data.questions[1].questions.left_question_3;
		q2[3] = sQuestions.data.questions[1].answers.answer;
		q2[4] = sQuestions.data.questions[1].questions.right_question_1;
		q2[5] = sQuestions.data.questions[1].questions.right_question_2;
		q2[6] = sQuestions.data.questions[1].questions.right_question_3;


		//line 3
		q3[0] = sQuestions.data.questions[2].questions.left_question_1;
		q3[1] = sQuestions.data.questions[2].questions.left_question_2;
		q3[2] = sQuestions.data.questions[2].questions.left_question_3;
		q3[3] = sQuestions.data.questions[2].answers.answer;
		q3[4] = sQuestions.data.questions[2].questions.right_question_1;
		q3[5] = sQuestions.data.questions[2].questions.right_question_2;
		q3[6] = sQuestions.data.questions[2].questions.right_question_3;


		//line 4
		q4[0] = sQuestions.data.questions[3].questions.left_question_1;
		q4[1] = sQuestions.data.questions[3].questions.left_question_2;
		q4[2] = sQuestions.data.questions[3].questions.left_question_3;
		q4[3] = sQuestions.data.questions[3].answers.answer;
		q4[4] = sQuestions.data.questions[3].questions.right_question_1;
		q4[5] = sQuestions.data.questions[3].questions.right_question_2;
		q4[6] = sQuestions.data.questions[3].questions.right_question_3;



		//line 5
		q5[0] = sQuestions.data.questions[4].questions.left_question_1;
		q5[1] = sQuestions.data.questions[4].questions.left_question_2;
		q5[2] = sQuestions.data.questions[4].questions.left_question_3;
		q5[3] = sQuestions.data.questions[4].answers.answer;
		q5[4] = sQuestions.data.questions[4].questions.right_question_1;
		q5[5] = sQuestions.data.questions[4].questions.right_question_2;
		q5[6] = sQuestions.data.questions[4].questions.right_question_3;


		// level becomes 1 only once the questions are in. While level is 0, resetlevel picks no
		// question.
		this.level = 1;
	}
	#endregion GETQuestion

	#region useLocalData
	/// <summary>
	/// Loads the stored response for this planet and the current difficulty through GameSetting,
	/// and logs through NGUIDebug when its status is not success. It marks both score displays
	/// Offline but does not copy questions into q1 to q5.
	/// </summary>
	void useLocalData()
	{
		Debug.Log ("Use LocalData");

		string jsonStr =GameSetting.GetLocalData (this.planetID, this.playerCurrentDifficulty);
		sQuestions = JsonConvert.DeserializeObject<JsonResponse_P201> (jsonStr);
		
		if ( sQuestions.status.ToString() != "success")
		{
			NGUIDebug.Log ("Not able to get local Data "+ this.planetID);
		}

		label_HighScore.GetComponent<UILabel> ().text = "Offline";
		panel_Results.GetComponent<ResultPageScript> ().setWorldScore( "Offline");
	}
	#endregion useLocalData

	#region postResult
	/// <summary>
	/// Scores the run, posts it with every recorded answer and opens the results page. NumOfCorrect
	/// is scored out of 5 questions, and the remaining timeBonus is passed in as it stands.
	/// </summary>
	void postResult()
	{
		Debug.Log ("game end and calculating score");

		GameResult gr = new GameResult();
		gr = GameUtilZap.calculateGameResult(236.ToString (), this.playerCurrentDifficulty, NumOfCorrect, 5, this.timeBonus, 60);

		print ("gr.userScore : " + gr.userScore);

		JsonResult_StandardAlgorithm jr = new JsonResult_StandardAlgorithm ();
		JSON_StandardAlgorithm_Badges jsonBadges = new JSON_StandardAlgorithm_Badges ();

		// The badge flags, score, pass state and difficulty are all sent as strings made with
		// ToString.
		jsonBadges.accuracy = gr.isAcquiredAccuracyBadge.ToString ();
		jsonBadges.speed = gr.isAcquiredSpeedBadge.ToString ();

		jr.score = gr.userScore.ToString ();
		jr.status = gr.isPassed.ToString ();
		jr.difficulty = this.difficulty.ToString();
		jr.badges = jsonBadges;
		jr.answers = this.userAnswerArr;
		string content = JsonConvert.SerializeObject (jr);

		ServerRequest sr = new ServerRequest ();
		// The POST callback only prints the reply, and the results panel opens straight away
		// without waiting for it.
		sr.Callback_POST += new ServerRequest.CallbackEventHandler(sr_PostCallBack);
		
		StartCoroutine(sr.wwwPOSTGameResult(this.planetID.ToString(), content));
		
		
		
		// Sound is stopped and both audio objects are deactivated, so nothing plays over the
		// results page.
		this.panel_Results.SetActive (true);
		SFXSource.Stop();
		SFXSource.gameObject.SetActive(false);
		BGM.gameObject.SetActive(false);
		// The high score on the page is read back from label_HighScore. It is therefore the server
		// top score, Offline, or the label's earlier text if the top score list was empty.
		this.panel_Results.GetComponent<ResultPageScript> ().setScore("236", 
		                                                              gr.userAccuracy,
		                                                              gr.userScore,
		                                                              gr.rank,
		                                                              gr.isAcquiredSpeedBadge,
		                                                              gr.isAcquiredAccuracyBadge,
		                                                              gr.isPassed,
		                                                              this.difficulty.ToString (),
		                                                              "Galactic Jones",
		                                                              this.rankNameArr,
		                                                              label_HighScore.GetComponent<UILabel> ().text,
		                                                              this.sQuestions.data.coin_rewards);
	}

	/// <summary>
	/// Only prints the POST reply.
	/// </summary>
	void sr_PostCallBack(string postResult)
	{
		MonoBehaviour.print("postResult : " + postResult); 	
	}
	#endregion postResult

	#region JSON_STANDARD

	/// <summary>
	/// These shapes are for Newtonsoft.Json: JsonResponse_P201 and the classes it nests describe
	/// the question response, and their property names must match the JSON keys.
	/// </summary>
	public class JsonResponse_P201
	{
		//json status
		public string status { get; set; }  

		//json data
		public ResponseData_StandardAlgorithm data { get; set; } 
	}
	
	public class ResponseData_StandardAlgorithm
	{
		public ResponsePlanet_StandardAlgorithm planet{get;set;}
		public ResponseStatus_StandardAlgorithm status{get;set;}
		public ResponseCoinReward coin_rewards{get;set;}
		public List<ResponsePlanetTopScore_StandardAlgorithm> planet_top_score{get;set;}
		public List<ResponseQuestions_StandardAlgorithm> questions{get;set;}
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
		public String star { get; set; }
		public String difficulty { get; set; }
		public String top_score { get; set; }
	}
	
	public class ResponsePlanetTopScore_StandardAlgorithm
	{
		public string nickname1 { get; set; }
		public string nickname2 { get; set; }
		public string avatar { get; set; }
		public string score { get; set; }
	}
	
	/// <summary>
	/// Holds one question. id is sent back with each recorded answer, difficulty is parsed as an
	/// integer for the first question, and answers.answer is compared with the submitted symbol.
	/// </summary>
	public class ResponseQuestions_StandardAlgorithm
	{		
		public string id { get; set; }
		public questions questions { get; set; }
		public answers answers { get; set; }
		public string difficulty { get; set; }
		
	}
	
	/// <summary>
	/// Holds up to three tokens per side. At difficulty 2 and below, only the first token of each
	/// side is displayed.
	/// </summary>
	public class questions
	{
		public string left_question_1 { get; set; }
		public string left_question_2 { get; set; }
		public string left_question_3 { get; set; }		
		public string right_question_1 { get; set; }
		public string right_question_2 { get; set; }
		public string right_question_3 { get; set; }
	}
	
	public class answers
	{
		public string answer { get; set; }
	}

	//*****POST Result

	public class JsonResult_StandardAlgorithm
	{
		
		/// <summary>
		/// Payload built by postResult and serialized as the request body.
		/// </summary>
		public string score { get; set; }
		public string status { get; set; }
		public string difficulty { get; set; }
		public JSON_StandardAlgorithm_Badges badges {get; set;}
		public List <Answer_StandardAlgorithm> answers{ get; set; }
		
	}
	
	public class JSON_StandardAlgorithm_Badges
	{
		public string speed{get;set;}
		public string accuracy{get;set;}
	}
	
	/// <summary>
	/// Holds one recorded round: question_id from the response, the submitted symbol, and 1 or 0
	/// for correct.
	/// </summary>
	public class Answer_StandardAlgorithm
	{
		public string question_id{get;set;}
		public string answer{get;set;}
		public string correct{get;set;}
		
	}


	#endregion JSON_STANDARD
}
