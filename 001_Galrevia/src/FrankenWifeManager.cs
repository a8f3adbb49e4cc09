/*
 * Runs a rounding quiz in which the player dials a seven-digit number (three integer places, four
 * decimal places) to the rounded value of a question, with a lightning animation for feedback.
 * Start asks the server for questions, and ConvertedReturnGETJSON copies five question/answer
 * pairs into the lists and opens the tutorial prompt. AcceptTutorial or DenyTutorial then calls
 * resetquestion, which lays out the question for the current level. Update drives everything after
 * that through shared flags: submit grades the dialled digits, teleport plays the success sequence
 * and Zap the failure one, and both end by calling resetquestion for the next level. Once level
 * passes 5, resetquestion calls postResult, which scores the run, posts the answers and opens the
 * results panel.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.Globalization;


using UnityEngine.UI;


/// <summary>
/// Update polls submit, teleport and Zap every frame, and they share one timer, time, so only one
/// animation should run at a time. resetquestion does work only while reset is true and clears it,
/// so each path that moves on sets reset just before calling it.
/// </summary>
public class FrankenWifeManager : MonoBehaviour {

	public AudioSource SFXAudioSource;
	public GameObject LightningDarkAll;
	public GameObject ZapElectric;
	public GameObject ZapL;
	public GameObject ZapR;
	public GameObject WholeBody;
	public GameObject EyeLid;
	public List<AudioClip> FrankenAudio = new List<AudioClip>();

	public Sprite StraightArm;
	public Sprite BendArm;

	public GameObject SucessBall;
	public GameObject Submitbutton;
	public GameObject RulerArrow;

    /// <summary>
    /// Coloured red by ShowCorrectAnswer and put back to BorderOrgColor by resetquestion.
    /// </summary>
    public UI2DSprite NumbersBorder;
    /// <summary>
    /// Counts correct non-tutorial answers; it feeds the score calculation in postResult and the
    /// score label in Update.
    /// </summary>
    private int NumOfCorrect;
    /// <summary>
    /// Captured in Start before any question is shown, so resetquestion can restore the border
    /// after a wrong answer tints it.
    /// </summary>
    private Vector4 BorderOrgColor;


    /// <summary>
    /// Shape of the question payload, used for the server reply and for local data; every value
    /// arrives as a string and is parsed where it is needed.
    /// </summary>
    public class JsonResponse_P198
    {
        public string status { get; set; }
        public ResponseData_StandardAlgorithm data { get; set; }
    }

    /// <summary>
    /// Only status.difficulty, planet_top_score, coin_rewards and questions are read in this class.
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
    /// question and answer must be decimal strings with exactly three integer digits; answer also
    /// needs four decimals (for example "130.0000") because it is compared character for character
    /// with the dialled digits and split into them.
    /// </summary>
    public class ResponseQuestions_StandardAlgorithm
    {
        public string id { get; set; }
        public string question { get; set; }
        public string answer { get; set; }
        public string difficulty { get; set; }
    }

    //for POST
    public class JsonResult_StandardAlgorithm
    {
        public string score { get; set; }
        /// <summary>
        /// Filled from a bool, so it holds "True" or "False"; the badge fields below follow the
        /// same rule.
        /// </summary>
        public string status { get; set; }
        public string difficulty { get; set; }
        public JSON_StandardAlgorithm_Badges badges { get; set; }
        /// <summary>
        /// Holds one entry per graded question in the order answered.
        /// </summary>
        public List<Answer_StandardAlgorithm> answers { get; set; }
    }

    public class JSON_StandardAlgorithm_Badges
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
    }
    
    /// <summary>
    /// correct is "1" for a right answer and "0" for a wrong one; answer is the dialled string such
    /// as "130.0000".
    /// </summary>
    public class Answer_StandardAlgorithm 
    {
        public string question_id { get; set; }
        public string answer { get; set; }
        public string correct { get; set; }
    }


    public UILabel  questionlabel;
	public UILabel Ones;
	public UILabel Tens;
	public UILabel Hundreds;
	public UILabel Tenth;
	public UILabel Hundredth;
	public UILabel Thousandth;
	public UILabel TenThousandth;

	public UILabel RulerL;
	public UILabel RulerR;

	public UILabel TutorialLabel;
	public UILabel RoundLabel;

	/// <summary>
	/// Passed unchanged to the results page along with the rank from the score calculation.
	/// </summary>
	public string[] rankNameArr = { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };

	public UILabel userscore;
	/// <summary>
	/// Scratch value shared by all the digit wheel methods.
	/// </summary>
	private int tempNum;

	public bool reset;
	/// <summary>
	/// Once set by SubmitAnswer, further submits are ignored until resetquestion clears it, so each
	/// question is graded at most once.
	/// </summary>
	public bool submitRestrict;
	/// <summary>
	/// Set by SubmitAnswer and consumed on the next Update, which grades the answer and clears it.
	/// </summary>
	private bool submit;
	private bool answercorrect;
    /// <summary>
    /// Counts down by the frame time in every Update and is never reset here, so the value passed
    /// to the score calculation is 240 minus the seconds since the first frame, including loading
    /// and tutorial time.
    /// </summary>
    private float timeBonus = 240f;

    /// <summary>
    /// While true, grading uses the fixed tutorial question, no answer is recorded, and level does
    /// not advance.
    /// </summary>
    private bool tutorial;

	public GameObject ConfirmTutorial;
	public GameObject TutorialPanel;
	public UILabel FinishTutorial;
	public GameObject PanelFeedback;
	public GameObject wrongcard;
	public GameObject wincard;

	public Animator FrankenAnim;
	public Animator SucessBallAnim;
	public Animator ShakeCamera;

    /// <summary>
    /// Set on a correct submit; Update then plays the timed success sequence and clears it at 5.2
    /// seconds.
    /// </summary>
    private bool teleport;
	/// <summary>
	/// Indexed 0 to 4 without being added to, so each list must already hold at least five entries
	/// (set up outside this class) or the assignments in ConvertedReturnGETJSON throw.
	/// </summary>
	public List<string> questions = new List<string>();
	public List<string> answer = new List<string>();
	public List<int> round = new List<int>();
	/// <summary>
	/// Every entry is tinted black or grey during the lightning flashes and put back to white
	/// afterwards; entry 0 is also shown when the tutorial panel closes.
	/// </summary>
	public List<UI2DSprite> MathlingBodyParts = new List<UI2DSprite> ();
	/// <summary>
	/// Starts the failure sequence in Update; it is also set by pressing A in a debug build.
	/// </summary>
	public bool Zap;


	private string tempstr;
	private string[] split;
	private string CompleteTutorial = "Congratulations, you did it! Keep up the good work!";
	private string RetryTutorial = "Don’t give up, try again.";
	/// <summary>
	/// Grows by one per graded non-tutorial question and is sent whole in postResult.
	/// </summary>
	private List<Answer_StandardAlgorithm> userAnswerArr = new List<Answer_StandardAlgorithm> ();

	//for SERVER
	public GameObject BGMPlayer;
	/// <summary>
	/// Taken from the first question's difficulty; values 1 to 5 choose the rounding label and the
	/// tutorial question, and any other value leaves both unchanged.
	/// </summary>
	public int difficulty;
	/// <summary>
	/// Seconds since the current success or failure sequence began; each sequence sets it back to 0
	/// when it finishes.
	/// </summary>
	public float time;
	/// <summary>
	/// One-based number of the current question: question n uses index n-1. It is raised at submit
	/// time, before the feedback runs, so 6 means all five are done.
	/// </summary>
	public int level;

	public string planetID;
	public string gameTitle;

	//for GET
	private string GETQuestionUrl;

	//for POST
	private string POSTAnswerUrl;

	// networking part
	private JsonResponse_P198 sQuestions;
	public int int_QuestionInt;
	private bool bool_QuestionCorrect;

	/// <summary>
	/// Both sound flags are set by resetquestion, so each sequence plays its first clip at once and
	/// its second clip at 0.5 seconds, once per question.
	/// </summary>
	private bool playElectricshock;
	private bool playElectricChannel;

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

	private string playerCurrentDifficulty;
	private int userCorrectCount;

	private float multiplier;
    private bool isAcquiredSpeedBadge;
	private bool isAcquiredAccuracyBadge;
	private bool isPassed;
	private int rank;
	private int userAccuracy;
	private int userScore;

	public GameObject panel_TutorialConfirm;

	/// <summary>
	/// Steps the digit with wraparound: "4" becomes "5", while "9" is first written as "10" and
	/// then overwritten with "0". The label text must parse as an integer or int.Parse throws.
	/// </summary>
	public void IncreaseOnes()
	{
		tempNum = int.Parse (Ones.text);
		Ones.text = (tempNum + 1).ToString ();
		if (tempNum == 9) {
			Ones.text = "0";
		}
	}
	/// <summary>
	/// Steps down with wraparound: "0" is first written as "-1" and then replaced with "9".
	/// </summary>
	public void DecreaseOnes()
	{
		tempNum = int.Parse (Ones.text);
		Ones.text = (tempNum - 1).ToString ();
		if (tempNum == 0) {
			Ones.text = "9";
		}
	}
	/// <summary>
	/// Every other wheel below repeats the ones pattern on its own label, so each label stays a
	/// single character from 0 to 9.
	/// </summary>
	public void IncreaseTens()
	{
		tempNum = int.Parse (Tens.text);
		Tens.text = (tempNum + 1).ToString ();
		if (tempNum == 9) {
			Tens.text = "0";
		}
	}
	public void DecreaseTens()
	{
		tempNum = int.Parse (Tens.text);
		Tens.text = (tempNum - 1).ToString ();
		if (tempNum == 0) {
			Tens.text = "9";
		}
	}
	public void IncreaseHundreds()
	{
		tempNum = int.Parse (Hundreds.text);
		Hundreds.text = (tempNum + 1).ToString ();
		if (tempNum == 9) {
			Hundreds.text = "0";
		}
	}
	public void DecreaseHundreds()
	{
		tempNum = int.Parse (Hundreds.text);
		Hundreds.text = (tempNum - 1).ToString ();
		if (tempNum == 0) {
			Hundreds.text = "9";
		}
	}
	public void IncreaseTenth()
	{
		tempNum = int.Parse (Tenth.text);
		Tenth.text = (tempNum + 1).ToString ();
		if (tempNum == 9) {
			Tenth.text = "0";
		}
	}
	public void DecreaseTenth()
	{
		tempNum = int.Parse (Tenth.text);
		Tenth.text = (tempNum - 1).ToString ();
		if (tempNum == 0) {
			Tenth.text = "9";
		}
	}
	public void IncreaseHundredth()
	{
		tempNum = int.Parse (Hundredth.text);
		Hundredth.text = (tempNum + 1).ToString ();
		if (tempNum == 9) {
			Hundredth.text = "0";
		}
	}
	public void DecreaseHundredth()
	{
		tempNum = int.Parse (Hundredth.text);
		Hundredth.text = (tempNum - 1).ToString ();
		if (tempNum == 0) {
			Hundredth.text = "9";
		}
	}
	public void IncreaseThousandth()
	{
		tempNum = int.Parse (Thousandth.text);
		Thousandth.text = (tempNum + 1).ToString ();
		if (tempNum == 9) {
			Thousandth.text = "0";
		}
	}
	public void DecreaseThousandth()
	{
		tempNum = int.Parse (Thousandth.text);
		Thousandth.text = (tempNum - 1).ToString ();
		if (tempNum == 0) {
			Thousandth.text = "9";
		}
	}

	public void IncreaseTenThousandth()
	{
		tempNum = int.Parse (TenThousandth.text);
		TenThousandth.text = (tempNum + 1).ToString ();
		if (tempNum == 9) {
			TenThousandth.text = "0";
		}
	}
	public void DecreaseTenThousandth()
	{
		tempNum = int.Parse (TenThousandth.text);
		TenThousandth.text = (tempNum - 1).ToString ();
		if (tempNum == 0) {
			TenThousandth.text = "9";
		}
	}
	/// <summary>
	/// Turns tutorial mode on before calling resetquestion, so the tutorial question replaces the
	/// level 1 layout.
	/// </summary>
	public void AcceptTutorial()
	{
		tutorial = true;
		ConfirmTutorial.SetActive (false);
		TutorialPanel.SetActive (true);
		reset = true;
		resetquestion ();
	}
	/// <summary>
	/// Skips the tutorial and lays out level 1 directly.
	/// </summary>
	public void DenyTutorial()
	{
		tutorial = false;
		ConfirmTutorial.SetActive (false);
		reset = true;
		resetquestion ();
	}
	/// <summary>
	/// Raises submit for Update to grade and locks further submits until resetquestion runs.
	/// </summary>
	public void SubmitAnswer()
	{
		if (submitRestrict == false) {
			submit = true;
			Submitbutton.SetActive (true);
			submitRestrict = true;
			// Moves and flips the submit button out of its ready pose; resetquestion puts it back
			// at y -880 with no rotation.
			Submitbutton.gameObject.transform.localPosition = new Vector3 (0.0f,-975.2f,0.0f);
			Submitbutton.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0.0f,0.0f,-180.0f));			}
	}
	/// <summary>
	/// Places the ruler arrow for a ones digit from 1 to 9, about 29 units apart on the x axis; 0
	/// or any other value leaves the arrow where it is.
	/// </summary>
	public void SetRulerArrow(int num)
	{
		if (num == 1) {
			RulerArrow.transform.localPosition = new Vector3 (-111.2f, -207.7f, 0.0f);
			Debug.Log ("1");
		}
		if (num == 2) {
			RulerArrow.transform.localPosition = new Vector3 (-82.6f, -207.7f, 0.0f);
			Debug.Log ("2");
		}
		if (num == 3) {
			RulerArrow.transform.localPosition = new Vector3 (-53.5f, -207.7f, 0.0f);
			Debug.Log ("3");
		}
		if (num == 4) {
			RulerArrow.transform.localPosition = new Vector3 (-24.5f, -207.7f, 0.0f);
			Debug.Log ("4");
		}
		if (num == 5) {
			RulerArrow.transform.localPosition = new Vector3 (5.0f, -207.7f, 0.0f);
			Debug.Log ("5");
		}
		if (num == 6) {
			RulerArrow.transform.localPosition = new Vector3 (33.5f, -207.7f, 0.0f);
			Debug.Log ("6");
		}
		if (num == 7) {
			RulerArrow.transform.localPosition = new Vector3 (62.7f, -207.7f, 0.0f);
			Debug.Log ("7");
		}
		if (num == 8) {
			RulerArrow.transform.localPosition = new Vector3 (91.3f, -207.7f, 0.0f);
			Debug.Log ("8");
		}
		if (num == 9) {
			RulerArrow.transform.localPosition = new Vector3 (120.8f, -207.7f, 0.0f);
			Debug.Log ("9");
		}
	}
	/// <summary>
	/// Lays out the question for the current level: it restores the submit button, digit colours
	/// and sound flags, hides the feedback cards, sets the rounding label, fills the ruler and the
	/// digits from the question, and then lets tutorial mode override all of it. It does nothing
	/// unless reset is true and clears reset itself, and at level 6 it goes on to post the result.
	/// </summary>
	public void resetquestion()
	{
		if (reset) 
		{
            // Reads the fifth question's id, so this needs the server reply to be loaded with at
            // least five questions before the first call.
            Debug.Log(sQuestions.data.questions[4].id);
			reset = false;
			submitRestrict = false;
			Submitbutton.SetActive (true);
			Submitbutton.gameObject.transform.localPosition = new Vector3 (0.0f,-880.0f,0.0f);
			Submitbutton.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0.0f,0.0f,0.0f));			Ones.text = "0";
            Tens.text = "0";
            Hundreds.text = "0";
            Tenth.text = "0";
            Hundredth.text = "0";
            Thousandth.text = "0";
            TenThousandth.text = "0";
			Ones.color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
			Tens.color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
			Hundreds.color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
			Tenth.color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
			Hundredth.color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
			Thousandth.color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
			TenThousandth.color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
			NumbersBorder.color = BorderOrgColor;
			playElectricChannel = true;
			playElectricshock = true;
            
			PanelFeedback.SetActive (false);
			wrongcard.SetActive (false);
			wincard.SetActive (false);
			// The label names the place to round to and comes from GameSetting localisation.
			switch (difficulty) {
			case 1:
				RoundLabel.text = GameSetting.GetLocalizedString("Round to nearest Tens");
				break;
			case 2:
				RoundLabel.text = GameSetting.GetLocalizedString("Round to nearest Hundreds");
				break;
			case 3:
				RoundLabel.text = GameSetting.GetLocalizedString("Round to nearest Tenths");
				break;
			case 4:
				RoundLabel.text = GameSetting.GetLocalizedString("Round to nearest Hundredths");
				break;
			case 5:
				RoundLabel.text = GameSetting.GetLocalizedString("Round to nearest Thousandths");
				break;
			}
			// Levels 1 to 5 use question index level-1; level 6 matches no case, so the digits
			// stay at "0" before postResult runs.
			switch (level) {
			case 1:
				questionlabel.text = questions[0].ToString ();
				// The ruler spans ten units on the side the question lies. For question "123.456"
				// with answer "130.0000" the difference is positive, so RulerR shows 130 and
				// RulerL 120. For "127.2" with answer "120.0000" it is negative, so RulerL shows
				// 120 and RulerR 130.
				if (float.Parse (answer[0], CultureInfo.InvariantCulture) - float.Parse (questions[0], CultureInfo.InvariantCulture) > 0) {
					RulerR.text = float.Parse (answer[0], CultureInfo.InvariantCulture).ToString ();
					RulerL.text = (float.Parse (answer[0], CultureInfo.InvariantCulture)-10).ToString ();
				} else {
					RulerR.text = (float.Parse (answer[0], CultureInfo.InvariantCulture)+10).ToString ();
					RulerL.text = float.Parse (answer[0], CultureInfo.InvariantCulture).ToString ();
				}
				// Appending "0" lets a question with only three decimals fill all four decimal
				// wheels: "123.456" becomes "123.4560", which splits into "123" and "4560" and
				// gives 1,2,3 and 4,5,6,0. The string stored in the list is changed in place, and
				// only its first four decimals are ever read.
				questions[0] = questions[0] + "0";
				split = questions [0].Split (new char[] {'.'});
				Hundreds.text = split[0][0].ToString();
				Tens.text = split[0][1].ToString();
				Ones.text = split[0][2].ToString();
				Tenth.text = split[1][0].ToString();
				Hundredth.text = split[1][1].ToString();
				Thousandth.text = split[1][2].ToString();
				TenThousandth.text = split[1][3].ToString();
				Debug.Log (split [1] [0]);
				Debug.Log (split [1] [1]);
				Debug.Log (split [1] [2]);
				Debug.Log (split [1] [3]);
				// The arrow follows the ones digit of the question, so 123.456 points it at 3.
				SetRulerArrow (int.Parse (Ones.text));

				break;
			// Levels 2 to 5 repeat the level 1 steps on their own index.
			case 2:
				questionlabel.text = questions[1].ToString ();
				if (float.Parse (answer[1], CultureInfo.InvariantCulture) - float.Parse (questions[1], CultureInfo.InvariantCulture) > 0) {
					RulerR.text = float.Parse (answer[1], CultureInfo.InvariantCulture).ToString ();
					RulerL.text = (float.Parse (answer[1], CultureInfo.InvariantCulture)-10).ToString ();
				} else {
					RulerR.text = (float.Parse (answer[1], CultureInfo.InvariantCulture)+10).ToString ();
					RulerL.text = float.Parse (answer[1], CultureInfo.InvariantCulture).ToString ();
				}
				questions[1] = questions[1] + "0";
				split = questions [1].Split (new char[] {'.'});
				Hundreds.text = split[0][0].ToString();
				Tens.text = split[0][1].ToString();
				Ones.text = split[0][2].ToString();
				Tenth.text = split[1][0].ToString();
				Hundredth.text = split[1][1].ToString();
				Thousandth.text = split[1][2].ToString();
				TenThousandth.text = split[1][3].ToString();
				SetRulerArrow (int.Parse (Ones.text));
				break;
			case 3:
				questionlabel.text = questions[2].ToString ();
				if (float.Parse (answer[2], CultureInfo.InvariantCulture) - float.Parse (questions[2], CultureInfo.InvariantCulture) > 0) {
					RulerR.text = float.Parse (answer[2], CultureInfo.InvariantCulture).ToString ();
					RulerL.text = (float.Parse (answer[2], CultureInfo.InvariantCulture)-10).ToString ();
				} else {
					RulerR.text = (float.Parse (answer[2], CultureInfo.InvariantCulture)+10).ToString ();
					RulerL.text = float.Parse (answer[2], CultureInfo.InvariantCulture).ToString ();
				}
				questions[2] = questions[2] + "0";
				split = questions [2].Split (new char[] {'.'});
				Hundreds.text = split[0][0].ToString();
				Tens.text = split[0][1].ToString();
				Ones.text = split[0][2].ToString();
				Tenth.text = split[1][0].ToString();
				Hundredth.text = split[1][1].ToString();
				Thousandth.text = split[1][2].ToString();
				TenThousandth.text = split[1][3].ToString();
				SetRulerArrow (int.Parse (Ones.text));
				break;
			case 4:
				questionlabel.text = questions[3].ToString ();
				if (float.Parse (answer[3], CultureInfo.InvariantCulture) - float.Parse (questions[3], CultureInfo.InvariantCulture) > 0) {
					RulerR.text = float.Parse (answer[3], CultureInfo.InvariantCulture).ToString ();
					RulerL.text = (float.Parse (answer[3], CultureInfo.InvariantCulture)-10).ToString ();
				} else {
					RulerR.text = (float.Parse (answer[3], CultureInfo.InvariantCulture)+10).ToString ();
					RulerL.text = float.Parse (answer[3], CultureInfo.InvariantCulture).ToString ();
				}
				questions[3] = questions[3] + "0";
				split = questions [3].Split (new char[] {'.'});
				Hundreds.text = split[0][0].ToString();
				Tens.text = split[0][1].ToString();
				Ones.text = split[0][2].ToString();
				Tenth.text = split[1][0].ToString();
				Hundredth.text = split[1][1].ToString();
				Thousandth.text = split[1][2].ToString();
				TenThousandth.text = split[1][3].ToString();
				SetRulerArrow (int.Parse (Ones.text));
				break;
			case 5:
				questionlabel.text = questions[4].ToString ();
				if (float.Parse (answer[4], CultureInfo.InvariantCulture) - float.Parse (questions[4], CultureInfo.InvariantCulture) > 0) {
					RulerR.text = float.Parse (answer[4], CultureInfo.InvariantCulture).ToString ();
					RulerL.text = (float.Parse (answer[4], CultureInfo.InvariantCulture)-10).ToString ();
				} else {
					RulerR.text = (float.Parse (answer[4], CultureInfo.InvariantCulture)+10).ToString ();
					RulerL.text = float.Parse (answer[4], CultureInfo.InvariantCulture).ToString ();
				}
				questions[4] = questions[4] + "0";
				split = questions [4].Split (new char[] {'.'});
				Hundreds.text = split[0][0].ToString();
				Tens.text = split[0][1].ToString();
				Ones.text = split[0][2].ToString();
				Tenth.text = split[1][0].ToString();
				Hundredth.text = split[1][1].ToString();
				Thousandth.text = split[1][2].ToString();
				TenThousandth.text = split[1][3].ToString();
				SetRulerArrow (int.Parse (Ones.text));
				break;
			}
			// Replaces the real level 1 layout with a fixed question whose rounded value is 200
			// for every difficulty, matching the "200.0000" check in Update. For example, 199.99
			// rounded to the nearest ten is 200, and 199.9999 rounded to thousandths is 200.000.
			if (tutorial) {
				switch (difficulty) {
				case 1:
					questionlabel.text = "199.9900";
					RulerR.text = 200.ToString();
					RulerL.text = 190.ToString();
					TenThousandth.text = "0";
					Thousandth.text = "0";
					Hundredth.text = "9";
					Tenth.text = "9";
					Hundreds.text = "1";
					Tens.text = "9";
					Ones.text = "9";
					SetRulerArrow (int.Parse (Ones.text));
				break;
				case 2:
					questionlabel.text = "199.9900";
					RulerR.text = 200.ToString();
					RulerL.text = 100.ToString();
					TenThousandth.text = "0";
					Thousandth.text = "0";
					Hundredth.text = "9";
					Tenth.text = "9";
					Hundreds.text = "1";
					Tens.text = "9";
					Ones.text = "9";
					SetRulerArrow (int.Parse (Ones.text));
					break;
				case 3:
					questionlabel.text = "199.9999";
					RulerR.text = 200.ToString();
					RulerL.text = 199.9.ToString();
					TenThousandth.text = "9";
					Thousandth.text = "9";
					Hundredth.text = "9";
					Tenth.text = "9";
					Hundreds.text = "1";
					Tens.text = "9";
					Ones.text = "9";
					SetRulerArrow (int.Parse (Ones.text));
					break;
				case 4:
					questionlabel.text = "199.9999";
					RulerR.text = 200.ToString();
					RulerL.text = 199.99.ToString();
					TenThousandth.text = "9";
					Thousandth.text = "9";
					Hundredth.text = "9";
					Tenth.text = "9";
					Hundreds.text = "1";
					Tens.text = "9";
					Ones.text = "9";
					SetRulerArrow (int.Parse (Ones.text));
					break;
				case 5:
					questionlabel.text = "199.9999";
					RulerR.text = 200.ToString();
					RulerL.text = 199.999.ToString();
					TenThousandth.text = "9";
					Thousandth.text = "9";
					Hundredth.text = "9";
					Tenth.text = "9";
					Hundreds.text = "1";
					Tens.text = "9";
					Ones.text = "9";
					SetRulerArrow (int.Parse (Ones.text));
					break;
				}
			}

			// Reached once the fifth question has been graded and level has been raised to 6;
			// reset is already false, so later calls do not post again.
			if (level > 5) {
				postResult ();
			}
		}
    }
	/// <summary>
	/// Tints the digits yellow and the border red and dials in the expected answer. level has
	/// already been raised at submit, so it reads answer[level-2]. In the tutorial level stays 1,
	/// no branch matches, and only the colours change.
	/// </summary>
	public void ShowCorrectAnswer()
	{
		NumbersBorder.color = new Vector4(1.0f, 0.0f, 0.0f, 1.0f);

		Ones.color = new Vector4(1.0f, 1.0f, 0.0f, 1.0f);
		Tens.color = new Vector4(1.0f, 1.0f, 0.0f, 1.0f);
		Hundreds.color = new Vector4(1.0f, 1.0f, 0.0f, 1.0f);
		Tenth.color = new Vector4(1.0f, 1.0f, 0.0f, 1.0f);
		Hundredth.color = new Vector4(1.0f, 1.0f, 0.0f, 1.0f);
		Thousandth.color = new Vector4(1.0f, 1.0f, 0.0f, 1.0f);
		TenThousandth.color = new Vector4(1.0f, 1.0f, 0.0f, 1.0f);

		if (level == 2) 
		{
			split = answer [0].ToString ().Split (new char[] {'.'});
			Hundreds.text = split [0] [0].ToString ();
			Tens.text = split [0] [1].ToString ();
			Ones.text = split [0] [2].ToString ();
			Tenth.text = split [1] [0].ToString ();
			Hundredth.text = split [1] [1].ToString ();
			Thousandth.text = split [1] [2].ToString ();
			TenThousandth.text = split [1] [3].ToString ();
		} 
		else if (level == 3) 
		{
			split = answer [1].ToString ().Split (new char[] {'.'});
			Hundreds.text = split [0] [0].ToString ();
			Tens.text = split [0] [1].ToString ();
			Ones.text = split [0] [2].ToString ();
			Tenth.text = split [1] [0].ToString ();
			Hundredth.text = split [1] [1].ToString ();
			Thousandth.text = split [1] [2].ToString ();
			TenThousandth.text = split [1] [3].ToString ();
		} 
		else if (level == 4) 
		{
			split = answer [2].ToString ().Split (new char[] {'.'});
			Hundreds.text = split [0] [0].ToString ();
			Tens.text = split [0] [1].ToString ();
			Ones.text = split [0] [2].ToString ();
			Tenth.text = split [1] [0].ToString ();
			Hundredth.text = split [1] [1].ToString ();
			Thousandth.text = split [1] [2].ToString ();
			TenThousandth.text = split [1] [3].ToString ();
		} 
		else if (level == 5) 
		{
			split = answer [3].ToString ().Split (new char[] {'.'});
			Hundreds.text = split [0] [0].ToString ();
			Tens.text = split [0] [1].ToString ();
			Ones.text = split [0] [2].ToString ();
			Tenth.text = split [1] [0].ToString ();
			Hundredth.text = split [1] [1].ToString ();
			Thousandth.text = split [1] [2].ToString ();
			TenThousandth.text = split [1] [3].ToString ();
		} 
		else if (level == 6) 
		{
			split = answer [4].ToString ().Split (new char[] {'.'});
			Hundreds.text = split [0] [0].ToString ();
			Tens.text = split [0] [1].ToString ();
			Ones.text = split [0] [2].ToString ();
			Tenth.text = split [1] [0].ToString ();
			Hundredth.text = split [1] [1].ToString ();
			Thousandth.text = split [1] [2].ToString ();
			TenThousandth.text = split [1] [3].ToString ();
		}
    }

    /// <summary>
    /// Shows the loading panel while the question request is in flight. The reply arrives later
    /// through ConvertedReturnGETJSON.
    /// </summary>
    void Start() {
        panel_Loading.SetActive(true);
		// Must run before any resetquestion call, which copies this colour back to the border.
		BorderOrgColor = NumbersBorder.color;
        GETQuestion();

		reset = true;
		submit = false;
		answercorrect = false;
	}

    /// <summary>
    /// Subscribes the callback before starting the coroutine so the reply is not missed. The
    /// difficulty sent comes from the saved player choice, or "NULL" if none is stored.
    /// </summary>
    public void GETQuestion()
    {
        ServerRequest sr = new ServerRequest();
        sr.Callback_GET += ConvertedReturnGETJSON;
        StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    /// <summary>
    /// Handles the question reply: it stores the difficulty, shows the top score when online,
    /// copies five questions and answers into the lists, starts level 1 and opens the tutorial
    /// prompt. A reply with fewer than five questions throws partway through.
    /// </summary>
    private void ConvertedReturnGETJSON(string jsonStr)
    {
        print("jsonStr : " + jsonStr);
        sQuestions = JsonConvert.DeserializeObject<JsonResponse_P198>(jsonStr);

        // Concatenating with "" turns a missing difficulty into an empty string instead of null
        // before it is saved per planet.
        playerCurrentDifficulty = "" + sQuestions.data.status.difficulty;

        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

        if (GameSetting.isOnline())
        {
            // Only the first top-score entry is shown; an empty list leaves the high score label
            // as it was.
            if(sQuestions.data.planet_top_score.Count != 0)
            {
                label_HighScore.GetComponent<UILabel>().text = "" + sQuestions.data.planet_top_score[0].score;

                panel_Results.GetComponent<ResultPageScript>().setWorldScore("" + sQuestions.data.planet_top_score[0].score);
            }
        }
        else
        {
            //no internet

            label_HighScore.GetComponent<UILabel>().text = "Offline";
        }

		// Every rounding label and tutorial case is chosen from the first question's difficulty,
		// even if later questions carry others.
		difficulty = int.Parse (sQuestions.data.questions [0].difficulty);

		panel_Loading.SetActive(false);
		BGMPlayer.SetActive(true);
		level = 1;


		questions[0] = sQuestions.data.questions[0].question;
		questions[1] = sQuestions.data.questions[1].question;
		questions[2] = sQuestions.data.questions[2].question;
		questions[3] = sQuestions.data.questions[3].question;
		questions[4] = sQuestions.data.questions[4].question;
		answer[0] = sQuestions.data.questions[0].answer;
		answer[1] = sQuestions.data.questions[1].answer;
		answer[2] = sQuestions.data.questions[2].answer;
		answer[3] = sQuestions.data.questions[3].answer;
		answer[4] = sQuestions.data.questions[4].answer;

		// Play waits here until the player answers the tutorial prompt, which leads to
		// AcceptTutorial or DenyTutorial.
		panel_TutorialConfirm.SetActive (true);
    }

    /// <summary>
    /// Loads the same question payload shape from GameSetting's local store, keyed by planet and
    /// the difficulty saved from the last reply. It marks both score labels "Offline"; a failed
    /// load is only logged.
    /// </summary>
    private void useLocalData()
    {
        Debug.Log("Use LocalData");

        string jsonStr = GameSetting.GetLocalData(planetID, playerCurrentDifficulty);

        sQuestions = JsonConvert.DeserializeObject<JsonResponse_P198>(jsonStr);
        if (("" + sQuestions.status) != "success")
        {
            NGUIDebug.Log("Not able to get local Data " + planetID);
        }

        label_HighScore.GetComponent<UILabel>().text = "Offline";
        panel_Results.GetComponent<ResultPageScript>().setWorldScore("Offline");
    }

	/// <summary>
	/// Scores the run, posts the recorded answers, and opens the results panel at once without
	/// waiting for the server reply.
	/// </summary>
	private void postResult()
	{
		BGMPlayer.SetActive (false);
        Debug.Log("game end and calculating score");
        object_ProgressBar.SetActive(false);
 
		GameResult gr = new GameResult();
		// The correct count, five questions, the remaining timeBonus and 60 go to the shared
		// calculation, which returns score, rank, accuracy, badges and pass state.
		gr = GameUtilZap.calculateGameResult(222.ToString(),
			playerCurrentDifficulty, 
			NumOfCorrect, 
			5,
			timeBonus,
			60);

		print("gr.userScore : " + gr.userScore);

		////////////////////////
		// prepare JSON
		JsonResult_StandardAlgorithm jsonForPost = new JsonResult_StandardAlgorithm();

		// JSON Badges
		JSON_StandardAlgorithm_Badges jsonBadges = new JSON_StandardAlgorithm_Badges();
		jsonBadges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
		jsonBadges.speed = gr.isAcquiredSpeedBadge.ToString();

		// JSON Result
		jsonForPost.score = gr.userScore.ToString();
		jsonForPost.status = gr.isPassed.ToString();
		// The integer difficulty from the questions is posted, while the score calculation above
		// uses the difficulty string from the server status.
		jsonForPost.difficulty = difficulty.ToString();
		jsonForPost.badges = jsonBadges;

		jsonForPost.answers = userAnswerArr;
		string sJSON = JsonConvert.SerializeObject(jsonForPost);

		////////////////////////
		// wrap up as record 
		ServerRequest sr = new ServerRequest();
		sr.Callback_POST += sr_PostCallBack;
		// The reply only reaches sr_PostCallBack, which logs it; nothing here depends on it.
		StartCoroutine(sr.wwwPOSTGameResult(("" + planetID), sJSON));

		panel_Results.SetActive(true);
		// The high score passed is whatever the label shows, a number or "Offline".
		panel_Results.GetComponent<ResultPageScript>().setScore(
			"222",
			gr.userAccuracy,
			gr.userScore,
			gr.rank,
			gr.isAcquiredSpeedBadge,
			gr.isAcquiredAccuracyBadge,
			gr.isPassed,
            difficulty.ToString(),
			"Franken Wife",
			rankNameArr,
			label_HighScore.GetComponent<UILabel>().text,
            sQuestions.data.coin_rewards
			);
	}

	//for POST
	private void sr_PostCallBack(string postResult)
	{
		print("postResult : " + postResult);
	}

	/// <summary>
	/// Each frame counts down the bonus time, advances whichever feedback sequence is running,
	/// grades a pending submit, closes the tutorial panel on a key press once the tutorial is over,
	/// and updates the score label.
	/// </summary>
	void Update () 
	{
        timeBonus -= Time.deltaTime;
        if (Debug.isDebugBuild && Input.GetKeyDown (KeyCode.A)) 
		{
			Zap = true;
		}
		// The success sequence: lightning flashes in 0.1 second windows from 0 to 1.1 seconds,
		// tilting the body and blacking out its parts, then it wakes the figure at 1.2, shows the
		// win card at 3.2 and moves on at 5.2.
		if (teleport) {
			time+=Time.deltaTime;
			if (playElectricshock == true) {
				SFXAudioSource.clip = FrankenAudio [0];
				SFXAudioSource.Play ();
				playElectricshock = false;			
			}
				
			if (playElectricChannel == true) {
				if (time >= 0.5f) {
					SFXAudioSource.clip = FrankenAudio [1];
					SFXAudioSource.Play ();
					playElectricChannel = false;
				}
			}

			// The first window restarts the figure's animation state and switches all lightning
			// objects on.
			if (time >= 0.0f && time <= 0.1f) {
				FrankenAnim.Play("New State", -1);
				ZapElectric.SetActive (true);
				LightningDarkAll.SetActive (true);
				ZapL.SetActive (true);
				ZapR.SetActive (true);
				ZapElectric.transform.eulerAngles = new Vector3 (0.0f, 0.0f, -14.0f);
				WholeBody.transform.eulerAngles = new Vector3 (0.0f, 0.0f, -14.0f);
				foreach (UI2DSprite part in MathlingBodyParts) {
					part.color = new Vector4 (0.0f, 0.0f, 0.0f, 1.0f);
				}	
			}
			if (time >= 0.2f && time <= 0.3f) {
				LightningDarkAll.SetActive (false);
				ZapElectric.transform.eulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
				WholeBody.transform.eulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
				foreach (UI2DSprite part in MathlingBodyParts) {
					part.color = new Vector4 (1.0f, 1.0f, 1.0f, 1.0f);
				}	
			}
			if (time >= 0.4f && time <= 0.5f) {
				LightningDarkAll.SetActive (true);
				ZapElectric.transform.eulerAngles = new Vector3 (0.0f, 0.0f, -14.0f);
				WholeBody.transform.eulerAngles = new Vector3 (0.0f, 0.0f, -14.0f);
				foreach (UI2DSprite part in MathlingBodyParts) {
					part.color = new Vector4 (0.0f, 0.0f, 0.0f, 1.0f);
				}	
			}
			if (time >= 0.6f && time <= 0.7f) {
				LightningDarkAll.SetActive (false);
				ZapElectric.transform.eulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
				WholeBody.transform.eulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
				foreach (UI2DSprite part in MathlingBodyParts) {
					part.color = new Vector4 (1.0f, 1.0f, 1.0f, 1.0f);
				}	
			}
			if (time >= 0.8f && time <= 0.9f) {
				LightningDarkAll.SetActive (true);
				ZapElectric.transform.eulerAngles = new Vector3 (0.0f, 0.0f, -14.0f);
				WholeBody.transform.eulerAngles = new Vector3 (0.0f, 0.0f, -14.0f);
				foreach (UI2DSprite part in MathlingBodyParts) {
					part.color = new Vector4 (0.0f, 0.0f, 0.0f, 1.0f);
				}	
			}
			if (time >= 1.0f && time <= 1.1f) {
				LightningDarkAll.SetActive (false);
				ZapElectric.transform.eulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
				WholeBody.transform.eulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
				foreach (UI2DSprite part in MathlingBodyParts) {
					part.color = new Vector4 (1.0f, 1.0f, 1.0f, 1.0f);
				}	
			}
			// From 1.2 seconds on, this branch runs every frame until the sequence ends.
			if (time >= 1.2f) {
				LightningDarkAll.SetActive (false);
				ZapElectric.SetActive (false);
				ZapL.SetActive (false);
				ZapR.SetActive (false);
				foreach (UI2DSprite part in MathlingBodyParts) {
					part.color = new Vector4 (1.0f, 1.0f, 1.0f, 1.0f);
				}	
				FrankenAnim.Play ("FrankenAwake4");
			}
			if (time >= 3.2f) {
				PanelFeedback.SetActive (true);
				wincard.SetActive (true);
			}
			// In the tutorial, the sequence finishes by showing the completion message and setting
			// reset without calling resetquestion; the next layout waits for the key press handled
			// near the end of Update.
			if (time >= 5.2f) {
				if (tutorial) {
					PanelFeedback.SetActive (false);
					wincard.SetActive (false);
					time = 0.0f;
					teleport = false;
					reset = true;
					tutorial = false;
					FinishTutorial.gameObject.SetActive (true);
					TutorialLabel.text = GameSetting.GetLocalizedString (CompleteTutorial);
					FrankenAnim.Play ("New State", -1);
				} else {
					time = 0.0f;
					teleport = false;
					// level was already raised at submit, so level-2 is the zero-based index of
					// the question just answered: question 1 finished gives 0.
					object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(level - 2, true);
					reset = true;
					resetquestion ();
					FrankenAnim.Play ("New State", -1);
				}
			}
		}
		// The failure sequence uses the same flash timing as the success one. At 1.2 seconds it
		// shows the correct answer and the wrong card, and at 3.2 seconds it moves on.
		if (Zap) 
		{

			Debug.Log("ZAP!!!");
			time+=Time.deltaTime;
			if (playElectricshock == true) {
				SFXAudioSource.clip = FrankenAudio [0];
				SFXAudioSource.Play ();
				playElectricshock = false;			
			}
			if (playElectricChannel == true) {
				if (time >= 0.5f) {
					SFXAudioSource.clip = FrankenAudio [1];
					SFXAudioSource.Play ();
					playElectricChannel = false;
				}
			}
			if (time >= 0.0f && time <= 0.1f) {
				
				FrankenAnim.Play ("New State", -1);
				ZapElectric.SetActive (true);
				LightningDarkAll.SetActive (true);
				ZapL.SetActive (true);
				ZapR.SetActive (true);
				ZapElectric.transform.eulerAngles = new Vector3 (0.0f, 0.0f, -14.0f);
				WholeBody.transform.eulerAngles = new Vector3 (0.0f, 0.0f, -14.0f);
				foreach (UI2DSprite part in MathlingBodyParts) {
					part.color = new Vector4 (0.0f, 0.0f, 0.0f, 1.0f);
				}	
			}
			if (time >= 0.2f && time <= 0.3f) {
				LightningDarkAll.SetActive (false);
				ZapElectric.transform.eulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
				WholeBody.transform.eulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
				foreach (UI2DSprite part in MathlingBodyParts) {
					part.color = new Vector4 (1.0f, 1.0f, 1.0f, 1.0f);
				}	
			}
			if (time >= 0.4f && time <= 0.5f) {
				LightningDarkAll.SetActive (true);
				ZapElectric.transform.eulerAngles = new Vector3 (0.0f, 0.0f, -14.0f);
				WholeBody.transform.eulerAngles = new Vector3 (0.0f, 0.0f, -14.0f);
				foreach (UI2DSprite part in MathlingBodyParts) {
					part.color = new Vector4 (0.0f, 0.0f, 0.0f, 1.0f);
				}	
			}
			if (time >= 0.6f && time <= 0.7f) {
				LightningDarkAll.SetActive (false);
				ZapElectric.transform.eulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
				WholeBody.transform.eulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
				foreach (UI2DSprite part in MathlingBodyParts) {
					part.color = new Vector4 (1.0f, 1.0f, 1.0f, 1.0f);
				}	
			}
			if (time >= 0.8f && time <= 0.9f) {
				LightningDarkAll.SetActive (true);
				ZapElectric.transform.eulerAngles = new Vector3 (0.0f, 0.0f, -14.0f);
				WholeBody.transform.eulerAngles = new Vector3 (0.0f, 0.0f, -14.0f);
				foreach (UI2DSprite part in MathlingBodyParts) {
					part.color = new Vector4 (0.0f, 0.0f, 0.0f, 1.0f);
				}	
			}
			if (time >= 1.0f && time <= 1.1f) {
				LightningDarkAll.SetActive (false);
				ZapElectric.transform.eulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
				WholeBody.transform.eulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
				foreach (UI2DSprite part in MathlingBodyParts) {
					part.color = new Vector4 (1.0f, 1.0f, 1.0f, 1.0f);
				}	
			}
			if (time >= 1.2f) {
				LightningDarkAll.SetActive (false);
				ZapElectric.SetActive (false);
				ZapL.SetActive (false);
				ZapR.SetActive (false);
				ShowCorrectAnswer ();
				PanelFeedback.SetActive (true);
				wrongcard.SetActive (true);
				// The parts stay dark grey while the wrong card is up and turn back to white at
				// 3.2 seconds.
				foreach (UI2DSprite part in MathlingBodyParts) {
					part.color = new Vector4 (0.11f, 0.11f, 0.11f, 1.0f);
				}	
			}
			if (time >= 3.2f) {
				foreach (UI2DSprite part in MathlingBodyParts) {
					part.color = new Vector4 (1.0f, 1.0f, 1.0f, 1.0f);
				}
				Zap = false;
				PanelFeedback.SetActive (false);
				// The wrong card is not hidden here; resetquestion hides it as the next question
				// is laid out.
				wincard.SetActive (false);
				if (tutorial != true) {

					time = 0.0f;
					// Marks the question at index level-2 as failed on the progress bar.
					object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(level - 2, false);
					reset = true;
					resetquestion ();
					FrankenAnim.Play ("New State", -1);
				} else
				{
					// In the tutorial, level has not advanced, so resetquestion lays out the
					// tutorial question again for another try.
					time = 0.0f;
					reset = true;
					resetquestion ();
					FrankenAnim.Play ("New State", -1);
				}
			}
		}

		if (submit) 
		{
			submit = false;
			// Joins the wheels into the answer format, for example 1,3,0 and 0,0,0,0 give
			// "130.0000", so a stored answer only matches if it uses exactly that layout.
			tempstr = Hundreds.text + Tens.text + Ones.text + "." + Tenth.text + Hundredth.text + Thousandth.text + TenThousandth.text;
			if (tutorial != true) 
			{
				if (level == 1) {
					Debug.Log (tempstr);
					Debug.Log (answer [0]);
					if (tempstr == answer [0]) {
						answercorrect = true;
					}
				} else if (level == 2) {
					Debug.Log (tempstr);
					Debug.Log (answer [0]);
					if (tempstr == answer [1]) {
						answercorrect = true;
					}
				} else if (level == 3) {
					Debug.Log (tempstr);
					Debug.Log (answer [0]);
					if (tempstr == answer [2]) {
						answercorrect = true;
					}
				} else if (level == 4) {
					Debug.Log (tempstr);
					Debug.Log (answer [0]);
					if (tempstr == answer [3]) {
						answercorrect = true;
					}
				} else if (level == 5) {
					Debug.Log (tempstr);
					Debug.Log (answer [0]);
					if (tempstr == answer [4]) {
						answercorrect = true;
					}
				}
			} else
			{
				// Every difficulty accepts "200.0000", the rounded value of the fixed tutorial
				// question.
				if (difficulty == 1) {
					if (tempstr == "200.0000") {
						answercorrect = true;
					}
				}
				else if (difficulty == 2) {
					if (tempstr == "200.0000") {
						answercorrect = true;
					}
				}
				else if (difficulty == 3) {
					if (tempstr == "200.0000") {
						answercorrect = true;
					}
				}
				else if (difficulty == 4) {
					if (tempstr == "200.0000") {
						answercorrect = true;
					}
				}
				else if (difficulty == 5) {
					if (tempstr == "200.0000") {
						answercorrect = true;
					}
				}
			}
			// answercorrect is cleared on the correct branches; on a wrong answer it was never
			// set.
			if (answercorrect) 
			{
				if (tutorial != true) {
					answercorrect = false;

					Debug.Log ("Correct!");
					NumOfCorrect += 1;
					// level is raised before the question id is chosen, so the new level n picks
					// question index n-2. For example, answering question 1 gives level 2 and
					// index 0.
					level += 1;
					teleport = true;
					Answer_StandardAlgorithm answerJson = new Answer_StandardAlgorithm();
					if (level == 1) {
                        answerJson.question_id = sQuestions.data.questions[0].id;
					}
					if (level == 2) {
                        answerJson.question_id = sQuestions.data.questions[0].id;
					}
					if (level == 3) {
                        answerJson.question_id = sQuestions.data.questions[1].id;
					}
					if (level == 4) {
                        answerJson.question_id = sQuestions.data.questions[2].id;
					}
					if (level == 5) {
                        answerJson.question_id = sQuestions.data.questions[3].id;
					}
					if (level == 6) {
                        answerJson.question_id = sQuestions.data.questions[4].id;
					}
					answerJson.answer = tempstr;
					answerJson.correct = "1";
					userAnswerArr.Add(answerJson);
				} else
				{
					// A correct tutorial answer plays the success sequence but records nothing and
					// leaves level unchanged.
					answercorrect = false;
					teleport = true;
					Ones.text = "0";
					Tens.text = "0";
					Hundreds.text = "0";
					Tenth.text = "0";
					Hundredth.text = "0";
					Thousandth.text = "0";
					TenThousandth.text = "0";
				}
			} 
			else if (tutorial != true)
			{
				// A wrong answer still moves on to the next question and is recorded with correct
				// set to "0".
				Debug.Log ("Wrong!");
				level += 1;
				Zap = true;
				Answer_StandardAlgorithm answerJson = new Answer_StandardAlgorithm();
				if (level == 1) {
                    answerJson.question_id = sQuestions.data.questions[0].id;
				}
				if (level == 2) {
                    answerJson.question_id = sQuestions.data.questions[0].id;
				}
				if (level == 3) {
                    answerJson.question_id = sQuestions.data.questions[1].id;
				}
				if (level == 4) {
                    answerJson.question_id = sQuestions.data.questions[2].id;
				}
				if (level == 5) {
                    answerJson.question_id = sQuestions.data.questions[3].id;
				}
				if (level == 6) {
                    answerJson.question_id = sQuestions.data.questions[4].id;
				}
				answerJson.answer = tempstr;
				answerJson.correct = "0";
				userAnswerArr.Add(answerJson);
			} else
			{
				// A wrong tutorial answer clears the wheels and plays the failure sequence, which
				// then lays out the tutorial question again.
				TutorialLabel.text = GameSetting.GetLocalizedString (RetryTutorial);
				Zap = true;
				Ones.text = "0";
				Tens.text = "0";
				Hundreds.text = "0";
				Tenth.text = "0";
				Hundredth.text = "0";
				Thousandth.text = "0";
				TenThousandth.text = "0";
			}
		}

        if (tutorial != true)
        {
            // After the tutorial sequence clears the tutorial flag, the panel is still open; the
            // first key press closes it and lays out level 1, using the reset flag that sequence
            // left set.
            if (Input.anyKeyDown && TutorialPanel.activeSelf)
            {
                MathlingBodyParts[0].gameObject.SetActive(true);
                TutorialPanel.SetActive(false);
                reset = true;
                resetquestion();
            }
        }
 

		// Shows 1000 points per correct answer; with no correct answers the label keeps its scene
		// text.
		if (NumOfCorrect == 1) {
			userscore.text = "1000";
		}
		if (NumOfCorrect == 2) {
			userscore.text = "2000";
		}
		if (NumOfCorrect == 3) {
			userscore.text = "3000";
		}
		if (NumOfCorrect == 4) {
			userscore.text = "4000";
		}
		if (NumOfCorrect == 5) {
			userscore.text = "5000";
		}


    }


}
