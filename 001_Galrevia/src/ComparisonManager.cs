/*
 * Runs a five-question comparison round in which the player steers a jetpack character up or down
 * into one of three height zones (">", "=" or "<") and submits that zone as the answer to a
 * left-versus-right comparison. Start requests the questions from the server, and the callback
 * copies them into q1 to q5. After the player accepts or declines the tutorial, resetlevel lays
 * out each question, while Update drives the fly-in, the win or lose sequence and the move to the
 * next level. Submit reads the character's height, checks it against theanswer and records it in
 * userAnswerArr, and once level passes 5 resetlevel calls postResult to score and post the round.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-question progress lives in flags (submit, Winlevel, loselevel, enablegravity, boost) that
/// Update polls every frame and that resetlevel and Submit set or clear, so the order resetlevel,
/// then fly-in, then Submit, then win or lose, then resetlevel must hold.
/// </summary>
public class ComparisonManager : MonoBehaviour
{
	/// <summary>
	/// One of these four sprite lists is picked at random for each question, and Update reads
	/// indexes 0 to 3 of it, so each list needs at least four sprites.
	/// </summary>
	public List<Sprite> JetpackFlame1 = new List<Sprite>();
	public List<Sprite> JetpackFlame2 = new List<Sprite>();
	public List<Sprite> JetpackFlame3 = new List<Sprite>();
	public List<Sprite> JetpackFlame4 = new List<Sprite>();
	public ComparisonFlyButton flybutton;
	/// <summary>
	/// Each question list must already hold seven entries before the server callback writes into it
	/// by index: 0 to 2 are the left side's parts, 3 is the answer symbol, 4 to 6 are the right
	/// side's parts. Writing by index into a shorter List throws.
	/// </summary>
	public List<string> q1 = new List<string>();
	public List<string> q2 = new List<string>();
	public List<string> q3 = new List<string>();
	public List<string> q4 = new List<string>();
	public List<string> q5 = new List<string>();
	/// <summary>
	/// Same seven-slot layout as q1 to q5, overwritten with a fixed example by resetlevel according
	/// to difficulty while the tutorial runs.
	/// </summary>
	public List<string> questiontutorial = new List<string>();
	/// <summary>
	/// Submit plays entry 0, so the list needs at least one clip.
	/// </summary>
	public List<AudioClip> sfxclips = new List<AudioClip>();
	public string[] rankNameArr = new string[5]
	{
		"Beginner",
		"Rookie",
		"Captain",
		"Ranger",
		"Champion"
	};
	public AudioSource BGM;
	public AudioSource SFXSource;
	public BoxCollider2D submitcollider;
	public BoxCollider2D flycollider;
	public Animator transition;
	public Animator characteranim;
	public UI2DSprite jetpackflame;
	public UI2DSprite johneye;
	public UI2DSprite monitorL;
	public UI2DSprite monitorR;
	public UI2DSprite darkmonitorL;
	public UI2DSprite darkmonitorR;
	public Sprite normaleye;
	public Sprite xeye;
	public UILabel questionL;
	public UILabel questionR;
	public UILabel tutorialtext;
	public UILabel userscore;
	public Rigidbody2D character;
	public GameObject flybutto;
	public GameObject BG1;
	public GameObject BG2;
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
	/// <summary>
	/// Shared clock for the 1.5 s fly-in wait and the 3, 6 and 6.5 s marks of the win and lose
	/// sequences; each phase sets it back to zero when it ends.
	/// </summary>
	public float timer;
	public float flametimer;
	public float fadetimer;
	public string SubmitString;
	/// <summary>
	/// Parsed from the first question in the server reply. Values 1 and 2 show single numbers, 3
	/// and above show three-part expressions, 4 also passes them through localization, and 4 and 5
	/// enlarge the monitors.
	/// </summary>
	public int difficulty;
	/// <summary>
	/// Current question, 1 to 5. The tutorial sets it to 0 just before it is incremented, and 6
	/// makes resetlevel post the result.
	/// </summary>
	public int level;
	/// <summary>
	/// Expected symbol for the current question, compared as a string with SubmitString in Submit.
	/// </summary>
	private string theanswer;
	/// <summary>
	/// Counts wins outside the tutorial; Update maps it to the score label and postResult uses it
	/// to compute the result.
	/// </summary>
	private int NumOfCorrect;
	/// <summary>
	/// Step in the one-second "?", "&gt;", "=", "&lt;" cycle shown on la3 while no answer is
	/// submitted.
	/// </summary>
	private int fadesymbol;
	/// <summary>
	/// Switches the flame to its larger, twice-as-fast animation; Submit sets it and resetlevel
	/// clears it.
	/// </summary>
	public bool boost;
	/// <summary>
	/// True from a reset until Update has waited 1.5 s for the fly-in and handed control to the
	/// player.
	/// </summary>
	private bool enablegravity;
	private bool Winlevel;
	private bool loselevel;
	private bool lose1;
	private bool lose2;
	private bool win1;
	private bool win2;
	private bool tutorial;
	private bool submit;
	public bool parallaxmove;
	/// <summary>
	/// Chosen by Random.Range(1, 5), whose integer upper bound is exclusive, so it is 1 to 4 and
	/// selects JetpackFlame1 to JetpackFlame4.
	/// </summary>
	private int randomflame;
	/// <summary>
	/// Tutorial step from 1 to 7; 0 means no tutorial, and values above 7 change nothing in
	/// tutorialchange.
	/// </summary>
	private int tutorialnum;
	public string planetID;
	public string gameTitle;
	private string GETQuestionUrl;
	private string POSTAnswerUrl;
	private JsonResponse_P201 sQuestions;
	public GameObject label_UserScore;
	public GameObject label_HighScore;
	public GameObject panel_Results;
	public GameObject panel_Loading;
	private int userCorrectCount;
	private string playerCurrentDifficulty;
	private float multiplier;
	private bool isAcquiredSpeedBadge;
	private bool isAcquiredAccuracyBadge;
	private bool isPassed;
	private int rank;
	private int userAccuracy;
	private int userScore;
	/// <summary>
	/// One entry per submission outside the tutorial, in the order answered, posted with the
	/// result.
	/// </summary>
	private List<Answer_StandardAlgorithm> userAnswerArr = new List<Answer_StandardAlgorithm>();
	/// <summary>
	/// Decremented in every Update from the first frame on, including while questions load, and
	/// never reset here; postResult passes whatever remains, which can be negative, to the score
	/// calculation.
	/// </summary>
	private float timeBonus = 240f;
	public ResumeButtonScript resumeButtonScriptRef;

	/// <summary>
	/// Shows tutorial step tutorialnum by swapping dark overlays so only the region being explained
	/// is uncovered, with the submit collider kept off until step 7.
	/// </summary>
	public void tutorialchange()
	{
		// Step 1 opens the tutorial panel and darkens every region except the monitor, which is
		// the region being explained.
		if (tutorialnum == 1)
		{
			submitcollider.enabled = false;
			paneltutorial.SetActive(true);
			darksubmit.SetActive(true);
			darkbg.SetActive(true);
			darkanswerzone.SetActive(true);
			darkflybutton.SetActive(true);
			darkmathling.SetActive(true);
			tutorialtext.text = GameSetting.GetLocalizedString("These are the numbers you are trying to compare");
			darkmonitor.SetActive(false);
		}
		// Steps 2 to 6 each uncover one region and darken the one from the step before. Step 5
		// keeps step 4's overlays and only changes the text.
		if (tutorialnum == 2)
		{
			submitcollider.enabled = false;
			tutorialtext.text = GameSetting.GetLocalizedString("This is the mathling that you are controlling");
			darkmonitor.SetActive(true);
			darkmathling.SetActive(false);
		}
		if (tutorialnum == 3)
		{
			submitcollider.enabled = false;
			tutorialtext.text = GameSetting.GetLocalizedString("This is the answer zone");
			darkmathling.SetActive(true);
			darkanswerzone.SetActive(false);
		}
		if (tutorialnum == 4)
		{
			submitcollider.enabled = false;
			tutorialtext.text = GameSetting.GetLocalizedString("This is the jetpack button");
			darkanswerzone.SetActive(true);
			darkflybutton.SetActive(false);
		}
		if (tutorialnum == 5)
		{
			submitcollider.enabled = false;
			tutorialtext.text = GameSetting.GetLocalizedString("Tap and hold the jetpack button to fly up and release the button to fall");
			darkanswerzone.SetActive(true);
			darkflybutton.SetActive(false);
		}
		if (tutorialnum == 6)
		{
			submitcollider.enabled = false;
			tutorialtext.text = GameSetting.GetLocalizedString("Tap the submit button while the mathling is in the correct zone to submit it as\nyour answer");
			darkflybutton.SetActive(true);
			darksubmit.SetActive(false);
		}
		// Step 7 ends the walkthrough: every overlay is hidden and submitting is allowed again.
		if (tutorialnum == 7)
		{
			submitcollider.enabled = true;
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
	/// tutorial must be true before resetlevel runs so that resetlevel loads the fixed tutorial
	/// question instead of q1.
	/// </summary>
	public void AcceptTutorial()
	{
		flybutto.SetActive(true);
		tutorial = true;
		paneltutorialconfirm.SetActive(false);
		paneltutorial.SetActive(true);
		tutorialnum = 1;
		tutorialchange();
		resetlevel();
		// resetlevel already turns the collider off; this repeats it after tutorialchange has run.
		submitcollider.enabled = false;
	}

	/// <summary>
	/// Hides every tutorial overlay and starts the real question at the current level, which the
	/// server callback has set to 1.
	/// </summary>
	public void DenyTutorial()
	{
		flybutto.SetActive(true);
		tutorial = false;
		paneltutorial.SetActive(false);
		darksubmit.SetActive(false);
		darkbg.SetActive(false);
		darkanswerzone.SetActive(false);
		darkflybutton.SetActive(false);
		darkmonitor.SetActive(false);
		darkmathling.SetActive(false);
		paneltutorialconfirm.SetActive(false);
		tutorialnum = 0;
		resetlevel();
	}

	/// <summary>
	/// Same upward push as holding the up arrow in Update; it only adds force, and gravity pulls
	/// the character back down.
	/// </summary>
	public void fly()
	{
		character.AddForce(new Vector2(0f, 0.8f));
	}

	/// <summary>
	/// Prepares the current level: clears the per-question state, replays the fly-in from
	/// off-screen, fills the monitors from q1 to q5 (or the tutorial example) and moves the
	/// obstacle to the answer's height. The Update timer then enables controls 1.5 s later.
	/// </summary>
	public void resetlevel()
	{
		fadetimer = 0f;
		fadesymbol = 0;
		submit = false;
		la1.color = new Vector4(0f, 0f, 0f, 1f);
		la2.color = new Vector4(0f, 0f, 0f, 1f);
		la3.color = new Vector4(1f, 1f, 1f, 1f);
		la3.text = "?";
		submitcollider.enabled = false;
		characteranim.Play("Mathling_JetPackMan_FlyIn");
		Debug.Log("reset");
		johneye.sprite2D = normaleye;
		parallaxmove = true;
		// Random.Range with int arguments excludes the upper bound, so the flame set is 1 to 4.
		randomflame = Random.Range(1, 5);
		jetpackflame.enabled = true;
		// Starts below and left of the screen, then tweens in over a third of a second.
		character.transform.localPosition = new Vector3(-916f, -644f, 0f);
		character.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -14.7f));
		obstacle.transform.localPosition = new Vector3(0f, 0f, 0f);
		floatingisland.transform.localPosition = new Vector3(3000f, -237f, 0f);
		TweenPosition.Begin(character.gameObject, 0.33333f, new Vector3(-332f, -633f, 0f));
		JohnEyelid.SetActive(false);
		wincard.SetActive(false);
		losecard.SetActive(false);
		enablegravity = true;
		boost = false;
		// Once level passes 5, all five questions are done and the result is computed and posted.
		// The rest of the method still runs for that call, but the controls stay off.
		if (level > 5)
		{
			postResult();
			enablegravity = false;
		}
		// Difficulties 1 and 2 show only the single numbers in slots 0 and 4.
		if (difficulty <= 2)
		{
			// Tutorial examples for the two single-number difficulties; the operator slots are
			// left empty so the concatenation below shows just the number.
			if (difficulty == 1 && tutorial)
			{
				questiontutorial[0] = "123";
				questiontutorial[1] = string.Empty;
				questiontutorial[2] = string.Empty;
				questiontutorial[3] = "<";
				questiontutorial[4] = "124";
				questiontutorial[5] = string.Empty;
				questiontutorial[6] = string.Empty;
			}
			if (difficulty == 2 && tutorial)
			{
				questiontutorial[0] = "121";
				questiontutorial[1] = string.Empty;
				questiontutorial[2] = string.Empty;
				questiontutorial[3] = ">";
				questiontutorial[4] = "112";
				questiontutorial[5] = string.Empty;
				questiontutorial[6] = string.Empty;
			}
			// If level is outside 1 to 5, none of these blocks matches and the labels keep the
			// previous question's text.
			if (level == 1)
			{
				questionL.text = q1[0];
				questionR.text = q1[4];
				theanswer = q1[3];
			}
			if (level == 2)
			{
				questionL.text = q2[0];
				questionR.text = q2[4];
				theanswer = q2[3];
			}
			if (level == 3)
			{
				questionL.text = q3[0];
				questionR.text = q3[4];
				theanswer = q3[3];
			}
			if (level == 4)
			{
				questionL.text = q4[0];
				questionR.text = q4[4];
				theanswer = q4[3];
			}
			if (level == 5)
			{
				questionL.text = q5[0];
				questionR.text = q5[4];
				theanswer = q5[3];
			}
		}
		// Difficulties 3 and above join the three parts of each side, for example "119" + "+" +
		// "100" gives "119+100".
		if (difficulty >= 3)
		{
			if (difficulty == 3 && tutorial)
			{
				questiontutorial[0] = "119";
				questiontutorial[1] = "+";
				questiontutorial[2] = "100";
				questiontutorial[3] = ">";
				questiontutorial[4] = "209";
				questiontutorial[5] = string.Empty;
				questiontutorial[6] = string.Empty;
			}
			if (difficulty == 4 && tutorial)
			{
				questiontutorial[0] = "250";
				questiontutorial[1] = "-";
				questiontutorial[2] = "127";
				questiontutorial[3] = ">";
				questiontutorial[4] = "122";
				questiontutorial[5] = string.Empty;
				questiontutorial[6] = string.Empty;
			}
			// Difficulty 5 is the only tutorial example with an expression on both sides.
			if (difficulty == 5 && tutorial)
			{
				questiontutorial[0] = "151";
				questiontutorial[1] = "+";
				questiontutorial[2] = "100";
				questiontutorial[3] = ">";
				questiontutorial[4] = "100";
				questiontutorial[5] = "+";
				questiontutorial[6] = "149";
			}
			if (level == 1)
			{
				questionL.text = q1[0] + q1[1] + q1[2];
				questionR.text = q1[4] + q1[5] + q1[6];
				theanswer = q1[3];
			}
			if (level == 2)
			{
				questionL.text = q2[0] + q2[1] + q2[2];
				questionR.text = q2[4] + q2[5] + q2[6];
				theanswer = q2[3];
			}
			if (level == 3)
			{
				questionL.text = q3[0] + q3[1] + q3[2];
				questionR.text = q3[4] + q3[5] + q3[6];
				theanswer = q3[3];
			}
			if (level == 4)
			{
				questionL.text = q4[0] + q4[1] + q4[2];
				questionR.text = q4[4] + q4[5] + q4[6];
				theanswer = q4[3];
			}
			if (level == 5)
			{
				questionL.text = q5[0] + q5[1] + q5[2];
				questionR.text = q5[4] + q5[5] + q5[6];
				theanswer = q5[3];
			}
		}
		// For difficulty 4, the labels set in the block above are overwritten with the same
		// concatenation passed through localization.
		if (difficulty == 4)
		{
			if (level == 1)
			{
				questionL.text = GameSetting.GetLocalizedString(q1[0] + q1[1] + q1[2]);
				questionR.text = GameSetting.GetLocalizedString(q1[4] + q1[5] + q1[6]);
				theanswer = q1[3];
			}
			if (level == 2)
			{
				questionL.text = GameSetting.GetLocalizedString(q2[0] + q2[1] + q2[2]);
				questionR.text = GameSetting.GetLocalizedString(q2[4] + q2[5] + q2[6]);
				theanswer = q2[3];
			}
			if (level == 3)
			{
				questionL.text = GameSetting.GetLocalizedString(q3[0] + q3[1] + q3[2]);
				questionR.text = GameSetting.GetLocalizedString(q3[4] + q3[5] + q3[6]);
				theanswer = q3[3];
			}
			if (level == 4)
			{
				questionL.text = GameSetting.GetLocalizedString(q4[0] + q4[1] + q4[2]);
				questionR.text = GameSetting.GetLocalizedString(q4[4] + q4[5] + q4[6]);
				theanswer = q4[3];
			}
			if (level == 5)
			{
				questionL.text = GameSetting.GetLocalizedString(q5[0] + q5[1] + q5[2]);
				questionR.text = GameSetting.GetLocalizedString(q5[4] + q5[5] + q5[6]);
				theanswer = q5[3];
			}
		}
		// The tutorial example overrides whatever the level blocks wrote, regardless of level.
		if (tutorial)
		{
			questionL.text = questiontutorial[0] + questiontutorial[1] + questiontutorial[2];
			questionR.text = questiontutorial[4] + questiontutorial[5] + questiontutorial[6];
			theanswer = questiontutorial[3];
		}
		// Places the obstacle far to the right at the height of the correct zone: 325 for ">", 0
		// for "=", -350 for "<". These match the thresholds Submit uses. Any other answer string
		// leaves it at the origin set above.
		if (theanswer == ">")
		{
			obstacle.transform.localPosition = new Vector3(7000f, 325f, 0f);
		}
		if (theanswer == "=")
		{
			obstacle.transform.localPosition = new Vector3(7000f, 0f, 0f);
		}
		if (theanswer == "<")
		{
			obstacle.transform.localPosition = new Vector3(7000f, -350f, 0f);
		}
	}

	/// <summary>
	/// Locks the character into the zone it is in, compares that zone with theanswer, starts the
	/// win or lose motion and, outside the tutorial, records the answer. Update then plays out the
	/// result from the Winlevel or loselevel flag.
	/// </summary>
	public void Submit()
	{
		characteranim.Play("Mathling_JetPackMan_PowerFly");
		flybutton.submit = false;
		flybutton.enabled = false;
		submit = true;
		darkfly2.SetActive(true);
		al1.enabled = false;
		al2.enabled = false;
		al3.enabled = false;
		la1.color = new Vector4(0f, 0f, 0f, 1f);
		la2.color = new Vector4(0f, 0f, 0f, 1f);
		la3.color = new Vector4(1f, 1f, 1f, 1f);
		transition.Play("New State");
		SFXSource.clip = sfxclips[0];
		SFXSource.Play();
		submitcollider.enabled = false;
		flycollider.enabled = false;
		// The three zone tests run in sequence and overlap at the borders, so the last match wins:
		// y = 0 ends as "=" and y = -350 ends as "<". For example, y = 120 gives ">" and y = -200
		// gives "=".
		if (character.transform.localPosition.y >= 0f)
		{
			SubmitString = ">";
			la3.text = ">";
			TweenPosition.Begin(character.gameObject, 0.5f, new Vector3(-332f, 181f, 0f));
			// Gravity off and kinematic so the tween alone moves the character to the zone's
			// centre.
			character.gravityScale = 0f;
			character.isKinematic = true;
		}
		if (character.transform.localPosition.y >= -350f && character.transform.localPosition.y <= 0f)
		{
			SubmitString = "=";
			la3.text = "=";
			TweenPosition.Begin(character.gameObject, 0.5f, new Vector3(-332f, -162f, 0f));
			character.gravityScale = 0f;
			character.isKinematic = true;
		}
		if (character.transform.localPosition.y <= -350f)
		{
			SubmitString = "<";
			la3.text = "<";
			TweenPosition.Begin(character.gameObject, 0.5f, new Vector3(-332f, -519f, 0f));
			character.gravityScale = 0f;
			character.isKinematic = true;
		}
		// Both outcomes set boost and close the eyelid. Only a correct answer brings in the
		// floating island and sends the obstacle fully past (-2755); a wrong one stops it at
		// -1825.
		if (theanswer == SubmitString)
		{
			boost = true;
			JohnEyelid.SetActive(true);
			TweenPosition.Begin(floatingisland, 3f, new Vector3(155f, floatingisland.transform.localPosition.y, 0f));
			TweenPosition.Begin(obstacle, 2f, new Vector3(-2755f, obstacle.transform.localPosition.y, 0f));
			Winlevel = true;
		}
		else
		{
			boost = true;
			JohnEyelid.SetActive(true);
			TweenPosition.Begin(obstacle, 2f, new Vector3(-1825f, obstacle.transform.localPosition.y, 0f));
			loselevel = true;
		}
		// Tutorial answers are never added to userAnswerArr, so only the five real questions are
		// posted.
		if (tutorial)
		{
			return;
		}
		// level 1 to 5 maps to question index 0 to 4; a level outside that range leaves
		// question_id unset.
		if (Winlevel)
		{
			Answer_StandardAlgorithm answer_StandardAlgorithm = new Answer_StandardAlgorithm();
			if (level == 1)
			{
				answer_StandardAlgorithm.question_id = sQuestions.data.questions[0].id;
			}
			if (level == 2)
			{
				answer_StandardAlgorithm.question_id = sQuestions.data.questions[1].id;
			}
			if (level == 3)
			{
				answer_StandardAlgorithm.question_id = sQuestions.data.questions[2].id;
			}
			if (level == 4)
			{
				answer_StandardAlgorithm.question_id = sQuestions.data.questions[3].id;
			}
			if (level == 5)
			{
				answer_StandardAlgorithm.question_id = sQuestions.data.questions[4].id;
			}
			answer_StandardAlgorithm.answer = SubmitString;
			// correct is sent as the string "1" or "0", not as a bool.
			answer_StandardAlgorithm.correct = "1";
			userAnswerArr.Add(answer_StandardAlgorithm);
		}
		else
		{
			Answer_StandardAlgorithm answer_StandardAlgorithm2 = new Answer_StandardAlgorithm();
			if (level == 1)
			{
				answer_StandardAlgorithm2.question_id = sQuestions.data.questions[0].id;
			}
			if (level == 2)
			{
				answer_StandardAlgorithm2.question_id = sQuestions.data.questions[1].id;
			}
			if (level == 3)
			{
				answer_StandardAlgorithm2.question_id = sQuestions.data.questions[2].id;
			}
			if (level == 4)
			{
				answer_StandardAlgorithm2.question_id = sQuestions.data.questions[3].id;
			}
			if (level == 5)
			{
				answer_StandardAlgorithm2.question_id = sQuestions.data.questions[4].id;
			}
			answer_StandardAlgorithm2.answer = SubmitString;
			answer_StandardAlgorithm2.correct = "0";
			userAnswerArr.Add(answer_StandardAlgorithm2);
		}
	}

	/// <summary>
	/// Shows the loading panel and keeps the music and fly button off until the question callback
	/// turns them back on. All overlays start dark, ready for the tutorial prompt.
	/// </summary>
	private void Start()
	{
		panel_Loading.SetActive(true);
		BGM.enabled = false;
		flybutto.SetActive(false);
		// The request is asynchronous; q1 to q5 are only filled when ConvertedReturnGETJSON runs.
		GETQuestion();
		tutorialnum = 0;
		darkmonitor.SetActive(true);
		darkmathling.SetActive(true);
		darkanswerzone.SetActive(true);
		darkflybutton.SetActive(true);
		darksubmit.SetActive(true);
		darkbg.SetActive(true);
        // Runs when the game is resumed from the pause menu.
        resumeButtonScriptRef.onResumeCallback = ResetCharacterRigidbody;
    }

    /// <summary>
    /// Writes isKinematic twice so its final value is the same as before. The method does nothing
    /// once an answer has been submitted, while the body is kinematic and driven by a tween.
    /// </summary>
    private void ResetCharacterRigidbody() 
	{
        if (submit)
        {
            return;
        }
        bool isKinematic = character.isKinematic;
        character.isKinematic = !character.isKinematic;
        character.isKinematic = isKinematic;
    }

	private void Update()
	{
		// Counts down every frame, independent of pause state checks here and of which phase is
		// running.
		timeBonus -= Time.deltaTime;
		// While waiting for an answer, la3 steps every second: fadesymbol 0 shows "?", 1 ">", 2
		// "=", 3 "<" and is set to -1 so the increment returns it to 0.
		if (!submit)
		{
			fadetimer += Time.deltaTime;
			if (fadetimer >= 1f)
			{
				if (fadesymbol == 0)
				{
					la3.text = "?";
				}
				if (fadesymbol == 1)
				{
					la3.text = ">";
				}
				if (fadesymbol == 2)
				{
					la3.text = "=";
				}
				if (fadesymbol == 3)
				{
					la3.text = "<";
					fadesymbol = -1;
				}
				fadetimer = 0f;
				fadesymbol++;
			}
		}
		// During the tutorial any key advances one step; steps past 7 change nothing.
		if (Input.anyKeyDown && tutorial)
		{
			tutorialnum++;
			tutorialchange();
		}
		// Held up arrow gives the same push as fly() on every frame it is held.
		if (Input.GetKey(KeyCode.UpArrow))
		{
			character.AddForce(new Vector2(0f, 0.8f));
		}
		// Space submits only when the submit collider is on, which keeps it in step with the
		// on-screen button's availability.
		if (Input.GetKeyDown(KeyCode.Space) && submitcollider.enabled)
		{
			Submit();
		}
		// Each flame set steps through sprites 0 to 3 as flametimer passes 0.1, 0.2, 0.3 and 0.4
		// s, then restarts. Until 0.1 s the previous cycle's last sprite stays shown.
		if (randomflame == 1)
		{
			flametimer += Time.deltaTime;
			if (!boost)
			{
				jetpackflame.transform.localScale = new Vector3(1f, 1f, 0f);
				jetpackflame.transform.localPosition = new Vector3(-77f, -209f, 0f);
				if (flametimer >= 0.1f)
				{
					jetpackflame.sprite2D = JetpackFlame1[0];
				}
				if (flametimer >= 0.2f)
				{
					jetpackflame.sprite2D = JetpackFlame1[1];
				}
				if (flametimer >= 0.3f)
				{
					jetpackflame.sprite2D = JetpackFlame1[2];
				}
				if (flametimer >= 0.4f)
				{
					jetpackflame.sprite2D = JetpackFlame1[3];
					flametimer = 0f;
				}
			}
			else
			{
				// With boost the flame is larger and lower, and the thresholds halve to 0.05 to
				// 0.2 s, so it cycles twice as fast.
				jetpackflame.transform.localScale = new Vector3(1.55f, 1.8f, 0f);
				jetpackflame.transform.localPosition = new Vector3(-91f, -271f, 0f);
				if (flametimer >= 0.05f)
				{
					jetpackflame.sprite2D = JetpackFlame1[0];
				}
				if (flametimer >= 0.1f)
				{
					jetpackflame.sprite2D = JetpackFlame1[1];
				}
				if (flametimer >= 0.15f)
				{
					jetpackflame.sprite2D = JetpackFlame1[2];
				}
				if (flametimer >= 0.2f)
				{
					jetpackflame.sprite2D = JetpackFlame1[3];
					flametimer = 0f;
				}
			}
		}
		if (randomflame == 2)
		{
			flametimer += Time.deltaTime;
			if (!boost)
			{
				jetpackflame.transform.localScale = new Vector3(1f, 1f, 0f);
				jetpackflame.transform.localPosition = new Vector3(-77f, -209f, 0f);
				if (flametimer >= 0.1f)
				{
					jetpackflame.sprite2D = JetpackFlame2[0];
				}
				if (flametimer >= 0.2f)
				{
					jetpackflame.sprite2D = JetpackFlame2[1];
				}
				if (flametimer >= 0.3f)
				{
					jetpackflame.sprite2D = JetpackFlame2[2];
				}
				if (flametimer >= 0.4f)
				{
					jetpackflame.sprite2D = JetpackFlame2[3];
					flametimer = 0f;
				}
			}
			else
			{
				jetpackflame.transform.localScale = new Vector3(1.55f, 1.8f, 0f);
				jetpackflame.transform.localPosition = new Vector3(-91f, -271f, 0f);
				if (flametimer >= 0.05f)
				{
					jetpackflame.sprite2D = JetpackFlame2[0];
				}
				if (flametimer >= 0.1f)
				{
					jetpackflame.sprite2D = JetpackFlame2[1];
				}
				if (flametimer >= 0.15f)
				{
					jetpackflame.sprite2D = JetpackFlame2[2];
				}
				if (flametimer >= 0.2f)
				{
					jetpackflame.sprite2D = JetpackFlame2[3];
					flametimer = 0f;
				}
			}
		}
		if (randomflame == 3)
		{
			flametimer += Time.deltaTime;
			if (!boost)
			{
				jetpackflame.transform.localScale = new Vector3(1f, 1f, 0f);
				jetpackflame.transform.localPosition = new Vector3(-77f, -209f, 0f);
				if (flametimer >= 0.1f)
				{
					jetpackflame.sprite2D = JetpackFlame3[0];
				}
				if (flametimer >= 0.2f)
				{
					jetpackflame.sprite2D = JetpackFlame3[1];
				}
				if (flametimer >= 0.3f)
				{
					jetpackflame.sprite2D = JetpackFlame3[2];
				}
				if (flametimer >= 0.4f)
				{
					jetpackflame.sprite2D = JetpackFlame3[3];
					flametimer = 0f;
				}
			}
			else
			{
				jetpackflame.transform.localScale = new Vector3(1.55f, 1.8f, 0f);
				jetpackflame.transform.localPosition = new Vector3(-91f, -271f, 0f);
				if (flametimer >= 0.05f)
				{
					jetpackflame.sprite2D = JetpackFlame3[0];
				}
				if (flametimer >= 0.1f)
				{
					jetpackflame.sprite2D = JetpackFlame3[1];
				}
				if (flametimer >= 0.15f)
				{
					jetpackflame.sprite2D = JetpackFlame3[2];
				}
				if (flametimer >= 0.2f)
				{
					jetpackflame.sprite2D = JetpackFlame3[3];
					flametimer = 0f;
				}
			}
		}
		if (randomflame == 4)
		{
			flametimer += Time.deltaTime;
			if (!boost)
			{
				jetpackflame.transform.localScale = new Vector3(1f, 1f, 0f);
				jetpackflame.transform.localPosition = new Vector3(-77f, -209f, 0f);
				if (flametimer >= 0.1f)
				{
					jetpackflame.sprite2D = JetpackFlame4[0];
				}
				if (flametimer >= 0.2f)
				{
					jetpackflame.sprite2D = JetpackFlame4[1];
				}
				if (flametimer >= 0.3f)
				{
					jetpackflame.sprite2D = JetpackFlame4[2];
				}
				if (flametimer >= 0.4f)
				{
					jetpackflame.sprite2D = JetpackFlame4[3];
					flametimer = 0f;
				}
			}
			else
			{
				jetpackflame.transform.localScale = new Vector3(1.55f, 1.8f, 0f);
				jetpackflame.transform.localPosition = new Vector3(-91f, -271f, 0f);
				if (flametimer >= 0.05f)
				{
					jetpackflame.sprite2D = JetpackFlame4[0];
				}
				if (flametimer >= 0.1f)
				{
					jetpackflame.sprite2D = JetpackFlame4[1];
				}
				if (flametimer >= 0.15f)
				{
					jetpackflame.sprite2D = JetpackFlame4[2];
				}
				if (flametimer >= 0.2f)
				{
					jetpackflame.sprite2D = JetpackFlame4[3];
					flametimer = 0f;
				}
			}
		}
		// For the first 1.5 s after a reset the fly-in tween plays. After that, gravity (scale
		// 0.2) and the fly and submit controls are switched on, submit only from tutorial step 7
		// while the tutorial runs.
		if (enablegravity)
		{
			timer += Time.deltaTime;
			if (timer >= 1.5f)
			{
				enablegravity = false;
				character.isKinematic = false;
				character.gravityScale = 0.2f;
				flybutton.submit = true;
				flybutton.enabled = true;
				darkfly2.SetActive(false);
				flycollider.enabled = true;
				submitcollider.enabled = !tutorial || tutorialnum >= 7;
				timer = 0f;
			}
		}
		// Win sequence on the shared timer: at 3 s the character flies out and, outside the
		// tutorial, the progress bar and NumOfCorrect advance once (win1 guards this); from 6 s
		// the transition plays; at 6.5 s the next level loads.
		if (Winlevel)
		{
			timer += Time.deltaTime;
			if (timer >= 3f && !win1)
			{
				SFXSource.Stop();
				TweenPosition.Begin(character.gameObject, 0.2f, new Vector3(-120f, -308f, 0f));
				characteranim.Play("Mathling_JetPackMan_FlyOut_Right");
				wincard.SetActive(true);
				if (!tutorial)
				{
					la3.color = new Vector4(0f, 1f, 0f, 1f);
					progressbar.GetComponent<ProgressBar>().UpdateProgressBar(level - 1, true);
					NumOfCorrect++;
				}
				win1 = true;
			}
			if (timer >= 6f)
			{
				transition.Play("Transition");
			}
			if (timer >= 6.5f)
			{
				// A tutorial win sets level to 0 and clears tutorial, so the increment below
				// starts the real game at level 1.
				if (tutorial)
				{
					level = 0;
				}
				SFXSource.Stop();
				tutorial = false;
				Winlevel = false;
				win1 = false;
				level++;
				resetlevel();
				timer = 0f;
			}
		}
		// Lose sequence on the same timings as a win, but the progress bar is marked wrong and
		// NumOfCorrect is not changed.
		if (loselevel)
		{
			timer += Time.deltaTime;
			if (timer >= 3f && !lose1)
			{
				characteranim.Play("Mathling_JetPackMan_FlyOut_Wrong");
				la3.color = new Vector4(1f, 0f, 0f, 1f);
				johneye.sprite2D = xeye;
				SFXSource.Stop();
				parallaxmove = false;
				if (!tutorial)
				{
					progressbar.GetComponent<ProgressBar>().UpdateProgressBar(level - 1, false);
				}
				jetpackflame.enabled = false;
				losecard.SetActive(true);
				lose1 = true;
			}
			if (timer >= 3f && !lose2)
			{
				lose2 = true;
			}
			if (timer >= 6f)
			{
				transition.Play("Transition");
			}
			if (timer >= 6.5f)
			{
				lose1 = false;
				lose2 = false;
				loselevel = false;
				// A tutorial loss restarts the walkthrough from step 1 with tutorial still true,
				// so the tutorial question is shown again at level 1.
				if (tutorial)
				{
					level = 0;
					tutorialnum = 1;
					tutorialchange();
				}
				level++;
				resetlevel();
				timer = 0f;
			}
		}
		// Shows 1000 points per correct answer; with 0 correct the label is left as it is.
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

	/// <summary>
	/// Requests this planet's questions for the difficulty stored in PlayerPrefs under
	/// "playerSelectedDiff", or the string "NULL" if none is stored. The reply arrives in
	/// ConvertedReturnGETJSON.
	/// </summary>
	public void GETQuestion()
	{
		ServerRequest serverRequest = new ServerRequest();
		serverRequest.Callback_GET += ConvertedReturnGETJSON;
		StartCoroutine(serverRequest.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
	}

	/// <summary>
	/// Parses the server reply, stores the difficulty, shows the top score, copies all five
	/// questions into q1 to q5 and sets level to 1. The reply must contain at least five questions,
	/// or the indexing below throws.
	/// </summary>
	private void ConvertedReturnGETJSON(string jsonStr)
	{
		print("jsonStr : " + jsonStr);
		sQuestions = JsonConvert.DeserializeObject<JsonResponse_P201>(jsonStr);
		playerCurrentDifficulty = sQuestions.data.status.difficulty;
		// Saves the returned difficulty for this planet; postResult sends the same value to the
		// score calculation.
		GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);
		if (GameSetting.isOnline())
		{
			// Only online replies with at least one top score update the high-score label and the
			// results page; otherwise the label keeps its text.
			if (sQuestions.data.planet_top_score.Count != 0)
			{
				label_HighScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score;
				panel_Results.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score);
			}
		}
		else
		{
			label_HighScore.GetComponent<UILabel>().text = "Offline";
		}
		// The game's difficulty comes from the first question, not from the status block used
		// above.
		difficulty = int.Parse(sQuestions.data.questions[0].difficulty);
		panel_Loading.SetActive(false);
		flybutto.SetActive(true);
		BGM.enabled = true;
		Debug.Log(sQuestions.data.questions[0].questions.left_question_1);
		Debug.Log(sQuestions.data.questions[0].questions.left_question_2);
		Debug.Log(sQuestions.data.questions[0].questions.left_question_3);
		Debug.Log(sQuestions.data.questions[0].answers.answer);
		Debug.Log(sQuestions.data.questions[0].questions.right_question_1);
		Debug.Log(sQuestions.data.questions[0].questions.right_question_2);
		Debug.Log(sQuestions.data.questions[0].questions.right_question_3);
		// Each question fills its list in the seven-slot layout: left parts, answer, right parts.
		q1[0] = sQuestions.data.questions[0].questions.left_question_1;
		q1[1] = sQuestions.data.questions[0].questions.left_question_2;
		q1[2] = sQuestions.data.questions[0].questions.left_question_3;
		q1[3] = sQuestions.data.questions[0].answers.answer;
		q1[4] = sQuestions.data.questions[0].questions.right_question_1;
		q1[5] = sQuestions.data.questions[0].questions.right_question_2;
		q1[6] = sQuestions.data.questions[0].questions.right_question_3;
		q2[0] = sQuestions.data.questions[1].questions.left_question_1;
		q2[1] = sQuestions.data.questions[1].questions.left_question_2;
		q2[2] = sQuestions.data.questions[1].questions.left_question_3;
		q2[3] = sQuestions.data.questions[1].answers.answer;
		q2[4] = sQuestions.data.questions[1].questions.right_question_1;
		q2[5] = sQuestions.data.questions[1].questions.right_question_2;
		q2[6] = sQuestions.data.questions[1].questions.right_question_3;
		q3[0] = sQuestions.data.questions[2].questions.left_question_1;
		q3[1] = sQuestions.data.questions[2].questions.left_question_2;
		q3[2] = sQuestions.data.questions[2].questions.left_question_3;
		q3[3] = sQuestions.data.questions[2].answers.answer;
		q3[4] = sQuestions.data.questions[2].questions.right_question_1;
		q3[5] = sQuestions.data.questions[2].questions.right_question_2;
		q3[6] = sQuestions.data.questions[2].questions.right_question_3;
		q4[0] = sQuestions.data.questions[3].questions.left_question_1;
		q4[1] = sQuestions.data.questions[3].questions.left_question_2;
		q4[2] = sQuestions.data.questions[3].questions.left_question_3;
		q4[3] = sQuestions.data.questions[3].answers.answer;
		q4[4] = sQuestions.data.questions[3].questions.right_question_1;
		q4[5] = sQuestions.data.questions[3].questions.right_question_2;
		q4[6] = sQuestions.data.questions[3].questions.right_question_3;
		q5[0] = sQuestions.data.questions[4].questions.left_question_1;
		q5[1] = sQuestions.data.questions[4].questions.left_question_2;
		q5[2] = sQuestions.data.questions[4].questions.left_question_3;
		q5[3] = sQuestions.data.questions[4].answers.answer;
		q5[4] = sQuestions.data.questions[4].questions.right_question_1;
		q5[5] = sQuestions.data.questions[4].questions.right_question_2;
		q5[6] = sQuestions.data.questions[4].questions.right_question_3;
		// Level starts at 1 here, but the first question is laid out only when AcceptTutorial or
		// DenyTutorial calls resetlevel.
		level = 1;
		// Difficulties 4 and 5 use taller monitors; 4 uses a smaller font than 5.
		if (difficulty == 4)
		{
			darkmonitorL.height = 346;
			darkmonitorR.height = 346;
			monitorL.height = 346;
			monitorR.height = 346;
			questionL.fontSize = 50;
			questionR.fontSize = 50;
		}
		if (difficulty == 5)
		{
			darkmonitorL.height = 346;
			darkmonitorR.height = 346;
			monitorL.height = 346;
			monitorR.height = 346;
			questionL.fontSize = 68;
			questionR.fontSize = 68;
		}
	}

	/// <summary>
	/// Loads stored question data for this planet and the current difficulty instead of the server
	/// reply, and marks the high score as offline. If the stored data's status is not "success", it
	/// only logs the problem.
	/// </summary>
	private void useLocalData()
	{
		Debug.Log("Use LocalData");
		string localData = GameSetting.GetLocalData(planetID, playerCurrentDifficulty);
		sQuestions = JsonConvert.DeserializeObject<JsonResponse_P201>(localData);
		if (sQuestions.status.ToString() != "success")
		{
			NGUIDebug.Log("Not able to get local Data " + planetID);
		}
		label_HighScore.GetComponent<UILabel>().text = "Offline";
		panel_Results.GetComponent<ResultPageScript>().setWorldScore("Offline");
	}

	/// <summary>
	/// Computes the final result from the correct count and the remaining timeBonus, posts it with
	/// every recorded answer, then opens the results page and stops all audio.
	/// </summary>
	private void postResult()
	{
		Debug.Log("game end and calculating score");
		GameResult result = new GameResult();
		// Passes NumOfCorrect out of five questions and the remaining timeBonus; the other
		// arguments are fixed values.
		result = GameUtilZap.calculateGameResult(229.ToString(), playerCurrentDifficulty, NumOfCorrect, 5, timeBonus, 60);
		print("gr.userScore : " + result.userScore);
		JsonResult_StandardAlgorithm jsonResult_StandardAlgorithm = new JsonResult_StandardAlgorithm();
		JSON_StandardAlgorithm_Badges jSON_StandardAlgorithm_Badges = new JSON_StandardAlgorithm_Badges();
		// bool.ToString gives "True" or "False", so the badges and status are posted in that form.
		jSON_StandardAlgorithm_Badges.accuracy = result.isAcquiredAccuracyBadge.ToString();
		jSON_StandardAlgorithm_Badges.speed = result.isAcquiredSpeedBadge.ToString();
		jsonResult_StandardAlgorithm.score = result.userScore.ToString();
		jsonResult_StandardAlgorithm.status = result.isPassed.ToString();
		jsonResult_StandardAlgorithm.difficulty = difficulty.ToString();
		jsonResult_StandardAlgorithm.badges = jSON_StandardAlgorithm_Badges;
		jsonResult_StandardAlgorithm.answers = userAnswerArr;
		// Serialized with Newtonsoft.Json; property names become the JSON keys, so renaming them
		// changes what the server receives.
		string message = JsonConvert.SerializeObject(jsonResult_StandardAlgorithm);
		ServerRequest serverRequest = new ServerRequest();
		serverRequest.Callback_POST += sr_PostCallBack;
		// The results panel is shown right away, without waiting for the post to finish.
		StartCoroutine(serverRequest.wwwPOSTGameResult(planetID.ToString(), message));
		panel_Results.SetActive(true);
		SFXSource.Stop();
		SFXSource.gameObject.SetActive(false);
		BGM.gameObject.SetActive(false);
		// The high score shown on the results page is read back from the label, which holds either
		// the server's top score or "Offline".
		panel_Results.GetComponent<ResultPageScript>().setScore("229", result.userAccuracy, result.userScore, result.rank, result.isAcquiredSpeedBadge, result.isAcquiredAccuracyBadge, result.isPassed, difficulty.ToString(), "Comparison Jones", rankNameArr, label_HighScore.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
	}

	/// <summary>
	/// Only logs the server's reply to the posted result.
	/// </summary>
	private void sr_PostCallBack(string postResult)
	{
		print("postResult : " + postResult);
	}

    /// <summary>
    /// Root of the question reply; Newtonsoft.Json maps JSON keys onto these property names, so
    /// they must match the server's keys.
    /// </summary>
    public class JsonResponse_P201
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

		/// <summary>
		/// Read by index 0 to 4, so five entries are needed.
		/// </summary>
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

	/// <summary>
	/// One question: its id is echoed back in Answer_StandardAlgorithm, and its difficulty string
	/// is parsed to an int for the first question.
	/// </summary>
	public class ResponseQuestions_StandardAlgorithm
	{
		public string id { get; set; }

		/// <summary>
		/// Qualified with ComparisonManager because the property has the same name as its nested
		/// type.
		/// </summary>
		public ComparisonManager.questions questions { get; set; }

		public answers answers { get; set; }

		public string difficulty { get; set; }
	}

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

	/// <summary>
	/// Body of the posted result, built in postResult from the calculated GameResult and
	/// userAnswerArr.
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
	/// One recorded answer: the question id from the reply, the submitted symbol and "1" or "0" for
	/// correct.
	/// </summary>
	public class Answer_StandardAlgorithm
	{
		public string question_id { get; set; }

		public string answer { get; set; }

		public string correct { get; set; }
	}
}
