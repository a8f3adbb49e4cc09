/*
 * Runs a five-question balance game round: it fetches a question set from the server, offers an
 * optional tutorial, shows each question with four shuffled answer slides, scores the player's
 * picks and posts the result. Start requests the questions, and the server callback fills
 * sQuestions and opens the tutorial prompt, whose buttons lead to the tutorial or straight to
 * SetUpQuestion. Each submit goes to CheckAnswer or CheckTutorialAnswer by isInteractiveTutorial,
 * then a feedback coroutine records the answer, advances currentQuestionIndex and calls
 * SetUpQuestion again. Past index 5, SetUpQuestion hands over to StartCalculateResult; the nested
 * classes are the JSON shapes exchanged with the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
public class P34_ScriptManager_209 : MonoBehaviour
{
	/// <summary>
	/// Stays null until ConvertedReturnGETJSON runs, so every method that reads questions depends
	/// on the server reply having arrived first.
	/// </summary>
	public P34_ScriptManager_209.JsonResponseP209 sQuestions;
	/// <summary>
	/// Sent with the question request and with the difficulty stored through
	/// GameSetting.SetPlanetDiff.
	/// </summary>
	string planetID = "209";

	string gameTitle = "Weight Lifter";
	/// <summary>
	/// Passed unchanged to the result page together with the rank computed by GameUtilZap.
	/// </summary>
	string[] rankNameArr = new string[]{"Beginner","Rookie","Captain","Ranger","Champion"};
	
	/// <summary>
	/// Raised by one per correct real answer; the score label shows it times 1000, and accuracy
	/// mode resets it to 0 on the first wrong answer.
	/// </summary>
	public int userCorrectCount;
	/// <summary>
	/// Set from the first question's difficulty when a question is built, then overwritten from the
	/// status difficulty before the result is calculated.
	/// </summary>
	string diff = string.Empty;
	/// <summary>
	/// Passed as the time-bonus argument of GameUtilZap.calculateGameResult.
	/// </summary>
	float timeBonus = 240;
	
	public bool isGaming;
	public bool isOffGame=false;
	public bool isEndGame=false;
	public GameSetting.GameTypeID gameTypeID;
	private string playerCurrentDifficulty;
	//current rank of player
	private int rank;
	
	//index of current qeusiton in array
	public int currentQuestionIndex;

	public GameObject gamePanel, loadingPanel,resultPanel,generalUIPanel,pauseGamePanel,
	progressBarPanel,feedbackPanel,storyCardPanel,tutorialConfirmationPanel;
	public GameObject storyLabelObject;

	string storyTextArray = "Set the weights so that both sides are balanced.";

	public bool isInteractiveTutorial;
	string tutorialText1 = "See what's on one side and make the other side equal.";
	string tutorialWrongFeedbackString = "That's not right. Try again.";
	string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

	public GameObject userScoreLabelObject,worldScoreLabelObject;

	public GameObject questionObject;

	//fraction calculation only
	public int answerNumeratorOrWholeNumber;
	/// <summary>
	/// Left at -1 by SetUpRealQuestion when the correct answer is a whole number; the tutorial sets
	/// it to 4.
	/// </summary>
	public int answerDenominator;
	public int questionMultiplier;

	/// <summary>
	/// Holds a permutation of 0 to 3: entry i names the slot in optionPositionArray where option i
	/// is placed.
	/// </summary>
	public int[] arrangementArray;

	public GameObject pFeedbackObject,nFeedbackObject;
	public AudioClip pFeedbackAudio,nFeedbackAudio;

	public TutorialObjectsManagerScript tutorialObjectsScript;

	/// <summary>
	/// In a real question slot 0 always receives the correct answer and slots 1 to 3 the
	/// distractors, so only arrangementArray decides where the correct one appears.
	/// </summary>
	public GameObject[] optionObjectArray = new GameObject[4];
	public GameObject[] optionPositionArray = new GameObject[4];

	/// <summary>
	/// Replaced by a new instance in each StartFeedbackAnimation call, so the list below never
	/// holds the same object twice.
	/// </summary>
	public P34_ScriptManager_209.AnswerP209 userAnswer = new P34_ScriptManager_209.AnswerP209();
	/// <summary>
	/// Collects one entry per answered real question and is sent as the answers list in the posted
	/// result.
	/// </summary>
	public List<P34_ScriptManager_209.AnswerP209> userAnswerArray = new List<P34_ScriptManager_209.AnswerP209>();
	 
	void Start () 
	{
		
		
		// Starts at 1, not 0: real questions are read from indices 1 to 5, while index 0 is read
		// only for its difficulty.
		currentQuestionIndex=1;
		isInteractiveTutorial = false;

		// Option colliders are switched off until a question is placed on screen.
		OffAllOptionCollider();
		
		tutorialConfirmationPanel.SetActive(false);

		progressBarPanel.SetActive(true);
		gamePanel.SetActive(false);
		storyCardPanel.SetActive(false);
		resultPanel.SetActive(false);
		feedbackPanel.SetActive(false);
		loadingPanel.SetActive(true);

		//Get the question
		GETQuestion();

	}
	void Update () 
	{
	}
	
	/// <summary>
	/// Starts the tutorial path; isInteractiveTutorial makes later submits go to
	/// CheckTutorialAnswer.
	/// </summary>
	public void OnClickYesTutorialButton()
	{
		tutorialConfirmationPanel.SetActive(false);

		isInteractiveTutorial = true;

		StartCoroutine(StartInteractiveTutorialAnimation());
	}
	
	/// <summary>
	/// Skips the tutorial and builds the first real question at the current index.
	/// </summary>
	public void OnClickNoTutorialButton()
	{
		tutorialConfirmationPanel.SetActive(false);

		isInteractiveTutorial = false;

		SetUpQuestion();
	}

	/// <summary>
	/// Reached after a correct tutorial answer; clearing the flag sends later submits to
	/// CheckAnswer.
	/// </summary>
	public void OnClickContinueGameButton()
	{
		tutorialObjectsScript.OffInteractiveTutorialMainPanel();

		isInteractiveTutorial = false;

		SetUpQuestion();
	}

	/// <summary>
	/// Receives the option slide the player picked and routes it by the tutorial flag.
	/// </summary>
	public void OnClickSubmitButton(GameObject in_answerOption)
	{
		Debug.Log("pressing submit button");

		if(!isInteractiveTutorial)
		{
			CheckAnswer(in_answerOption);
		}	
		
		else
		{
			CheckTutorialAnswer(in_answerOption);
		}
	}

	/// <summary>
	/// Rebuilds the question at the unchanged index, which parses it again and draws a new
	/// arrangement of the four slides.
	/// </summary>
	public void OnClickResetButton()
	{
		Debug.Log("pressing reset button");

		SetUpQuestion();
	}
	
	/// <summary>
	/// Same three-step order as SetUpQuestion: pick an arrangement, fill the slides, then place
	/// them.
	/// </summary>
	void SetUpInteractiveTutorialQuestion()
	{
		Debug.Log("set up tutorial question");
		
		ResetObjectsBeforeQuestion();
		
		SetUpDummyQuestion();
		
		PutOptionOnScreen();
	}


	void SetUpQuestion()
	{
		
		// Questions 1 to 5 are played; after the fifth, StartFeedbackAnimation raises the index to
		// 6 and this branch ends the game.
		if(currentQuestionIndex > 5)//for real
		{
			
			Debug.Log("5th questions already!!");
			
			StartCoroutine(StartCalculateResult());
			
			return;
		}
		
		Debug.Log("set up question "+currentQuestionIndex);
		
		ResetObjectsBeforeQuestion();
		
		SetUpRealQuestion();
		
		PutOptionOnScreen();
		
		Debug.Log("game start with question slide: ");
	}

	
	/// <summary>
	/// Sets the expected answer to 2/4 for CheckTutorialAnswer. The option calls pass denominator
	/// first, giving 4/8, 3/6, 1/4 and 1/2; by the cross-multiplication test 4/8, 3/6 and 1/2 all
	/// count as correct, since 4*4 = 2*8, 3*4 = 2*6 and 1*4 = 2*2.
	/// </summary>
	void SetUpDummyQuestion()
	{
		answerNumeratorOrWholeNumber = 2;
		answerDenominator = 4;

		questionObject.GetComponent<P34_SlideObjectScript>().
		SetUpOptionSlide(4, 2,false,false,3,Color.yellow);
			
		optionObjectArray[0].GetComponent<P34_SlideObjectScript>().
		SetUpOptionSlide(8, 4,true,false,3,Color.yellow);

		optionObjectArray[1].GetComponent<P34_SlideObjectScript>().
		SetUpOptionSlide(6, 3,false,true,3,Color.yellow);

		optionObjectArray[2].GetComponent<P34_SlideObjectScript>().
		SetUpOptionSlide(4, 1,false,false,3,Color.yellow);

		optionObjectArray[3].GetComponent<P34_SlideObjectScript>().
		SetUpOptionSlide(2, 1,false,false,3,Color.yellow);

	}

	/// <summary>
	/// Parses the current question, its answer and three distractors from strings, then fills the
	/// question slide and the four option slides according to the difficulty.
	/// </summary>
	void SetUpRealQuestion()
	{	
		diff = sQuestions.data.questions[0].difficulty.ToString(); //all questions has same diffuculties

		// Whole-number values keep -1 as their denominator because only the fraction branches
		// assign one.
		int num=-1,denom=-1,
		answerValue1=-1,answerValue1Denominator=-1,
		answerValue2=-1,answerValue2Denominator=-1,
		answerValue3=-1,answerValue3Denominator=-1;
		answerNumeratorOrWholeNumber = -1;
		answerDenominator = -1;
		
		// Each mode becomes 1 when its string holds a slash and 2 when it is a whole number; only
		// difficulty "4" passes these parsed modes to the slides.
		int questionMode = -1,
		answerMode = -1,
		option1Mode = -1,
		option2Mode = -1,
		option3Mode = -1;
		
		// A fraction is split at the slash, so "3/4" gives num 3 and denom 4; int.Parse throws on
		// any part that is not a plain integer, such as an empty string.
		if(sQuestions.data.questions[currentQuestionIndex].question.Contains("/"))
		{
			string[] temp = sQuestions.data.questions[currentQuestionIndex].question.Split('/');

			num = int.Parse(temp[0]);
			denom = int.Parse(temp[1]);

			questionMode = 1;
		}
		else
		{
			num = int.Parse(sQuestions.data.questions[currentQuestionIndex].question);

			questionMode = 2;
		}

		//get correct answer
		if(sQuestions.data.questions[currentQuestionIndex].answer.Contains("/"))
		{
			string[] temp = sQuestions.data.questions[currentQuestionIndex].answer.Split('/');

			answerNumeratorOrWholeNumber = int.Parse(temp[0]);
			answerDenominator = int.Parse(temp[1]);
			
			answerMode = 1;
		}
		else
		{
			answerNumeratorOrWholeNumber = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer);

			answerMode = 2;
		}

		//get answer option 1
		if(sQuestions.data.questions[currentQuestionIndex].answer_option_1.Contains("/"))
		{
			string[] temp = sQuestions.data.questions[currentQuestionIndex].answer_option_1.Split('/');

			answerValue1 = int.Parse(temp[0]);
			answerValue1Denominator = int.Parse(temp[1]);
			
			option1Mode = 1;
		}
		else
		{
			answerValue1 = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_1);

			option1Mode = 2;
		}

		//get answer option 2
		if(sQuestions.data.questions[currentQuestionIndex].answer_option_2.Contains("/"))
		{
			string[] temp = sQuestions.data.questions[currentQuestionIndex].answer_option_2.Split('/');

			answerValue2 = int.Parse(temp[0]);
			answerValue2Denominator = int.Parse(temp[1]);
			
			option2Mode = 1;
		}
		else
		{
			answerValue2 = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_2);

			option2Mode = 2;
		}
		
		//get answer option 3
		if(sQuestions.data.questions[currentQuestionIndex].answer_option_3.Contains("/"))
		{
			string[] temp = sQuestions.data.questions[currentQuestionIndex].answer_option_3.Split('/');

			answerValue3 = int.Parse(temp[0]);
			answerValue3Denominator = int.Parse(temp[1]);
			
			option3Mode = 1;
		}
		else
		{
			answerValue3 = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_option_3);

			option3Mode = 2;
		}

		// The difficulty string picks the flags and the mode sent to SetUpOptionSlide; any value
		// outside "1" to "5" leaves the slides as they were and only logs an error.
		switch(diff)
		{
			//all answer integer/only
			case "1":

				// SetUpOptionSlide takes the denominator first, then the numerator or whole
				// number.
				questionObject.GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(denom, num,false,false,3,Color.yellow);
				
				optionObjectArray[0].GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(answerDenominator, answerNumeratorOrWholeNumber,false,false,3,Color.yellow);

				optionObjectArray[1].GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(answerValue1Denominator, answerValue1,false,false,3,Color.yellow);

				optionObjectArray[2].GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(answerValue2Denominator, answerValue2,false,false,3,Color.yellow);

				optionObjectArray[3].GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(answerValue3Denominator, answerValue3,false,false,3,Color.yellow);

			break;

			//all answer fraction/only
			case "2":
				questionObject.GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(denom, num,false,false,3,Color.yellow);
				
				optionObjectArray[0].GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(answerDenominator, answerNumeratorOrWholeNumber,true,true,3,Color.yellow);

				optionObjectArray[1].GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(answerValue1Denominator, answerValue1,true,true,3,Color.yellow);

				optionObjectArray[2].GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(answerValue2Denominator, answerValue2,true,true,3,Color.yellow);

				optionObjectArray[3].GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(answerValue3Denominator, answerValue3,true,true,3,Color.yellow);

			break;

			//mix questions/only
			case "3":

				questionObject.GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(denom, num,false,false,3,Color.yellow);
				
				// In this case the question slide gets mode 3 while the four options get mode 1.
				optionObjectArray[0].GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(answerDenominator, answerNumeratorOrWholeNumber,false,false,1,Color.yellow);

				optionObjectArray[1].GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(answerValue1Denominator, answerValue1,false,false,1,Color.yellow);

				optionObjectArray[2].GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(answerValue2Denominator, answerValue2,false,false,1,Color.yellow);

				optionObjectArray[3].GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(answerValue3Denominator, answerValue3,false,false,1,Color.yellow);


			break;

			//all answer integer, mix questions
			case "4":
				// Each slide gets the mode parsed from its own string, so fractions and whole
				// numbers can be mixed within one question.
				questionObject.GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(denom, num,false,false,questionMode,Color.yellow);
				
				optionObjectArray[0].GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(answerDenominator, answerNumeratorOrWholeNumber,false,false,answerMode,Color.yellow);

				optionObjectArray[1].GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(answerValue1Denominator, answerValue1,false,false,option1Mode,Color.yellow);

				optionObjectArray[2].GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(answerValue2Denominator, answerValue2,false,false,option2Mode,Color.yellow);

				optionObjectArray[3].GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(answerValue3Denominator, answerValue3,false,false,option3Mode,Color.yellow);
			break;

			//all answer thirds, mix questions
			case "5":
				questionObject.GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(denom, num,false,false,1,Color.yellow);
				
				optionObjectArray[0].GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(answerDenominator, answerNumeratorOrWholeNumber,false,false,1,Color.yellow);

				optionObjectArray[1].GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(answerValue1Denominator, answerValue1,false,false,1,Color.yellow);

				optionObjectArray[2].GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(answerValue2Denominator, answerValue2,false,false,1,Color.yellow);

				optionObjectArray[3].GetComponent<P34_SlideObjectScript>().
				SetUpOptionSlide(answerValue3Denominator, answerValue3,false,false,1,Color.yellow);
			break;

			default:
				Debug.Log("error in set up question");
			break;
		}
	}

	/// <summary>
	/// Sets the width and height of the UI2DSprite component on the given object.
	/// </summary>
	void SetUpSpriteSize(GameObject in_spriteObject,int in_width,int in_height)
	{
		in_spriteObject.GetComponent<UI2DSprite>().width = in_width;
		in_spriteObject.GetComponent<UI2DSprite>().height = in_height;
	}
	
	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so randomRange is 0 to 15 and
	/// picks one of sixteen fixed orders out of the twenty-four possible.
	/// </summary>
	void ResetObjectsBeforeQuestion()
	{
		int randomRange = UnityEngine.Random.Range(0,16);
		
		switch(randomRange)
		{
			case 0:
				arrangementArray = new int[]{0,1,2,3};
			break;
			
			case 1:
				arrangementArray = new int[]{0,1,3,2};
			break;
			
			case 2:
				arrangementArray = new int[]{0,2,1,3};
			break;
			
			case 3:
				arrangementArray = new int[]{0,3,2,1};
			break;
			
			case 4:
				// Example: with this order option 0, the correct answer, is placed at position 1
				// and option 3 at position 0.
				arrangementArray = new int[]{1,3,2,0};
			break;
			
			case 5:
				arrangementArray = new int[]{1,2,3,0};
			break;
			
			case 6:
				arrangementArray = new int[]{1,0,2,3};
			break;
			
			case 7:
				arrangementArray = new int[]{1,2,0,3};
			break;
			
			case 8:
				arrangementArray = new int[]{2,1,0,3};
			break;
			
			case 9:
				arrangementArray = new int[]{2,1,3,0};
			break;
			
			case 10:
				arrangementArray = new int[]{2,0,1,3};
			break;
			
			case 11:
				arrangementArray = new int[]{2,3,0,1};
			break;
			
			case 12:
				arrangementArray = new int[]{3,1,2,0};
			break;
			
			case 13:
				arrangementArray = new int[]{3,2,1,0};
			break;
			
			case 14:
				arrangementArray = new int[]{3,0,2,1};
			break;
			
			case 15:
				arrangementArray = new int[]{3,2,0,1};
			break;
		}
	}
	
	/// <summary>
	/// Option i is moved to optionPositionArray[arrangementArray[i]] before its slide is shown;
	/// arrangementArray must be set first, as ResetObjectsBeforeQuestion does.
	/// </summary>
	void PutOptionOnScreen()
	{
		for(int i=0;i<4;i++)
		{
			optionObjectArray[i].GetComponent<P34_SlideObjectScript>().
			SetPositionObject(optionPositionArray[arrangementArray[i]]);
			
			optionObjectArray[i].GetComponent<P34_SlideObjectScript>().
			PutOptionOnScreen();
		}	
	}

	//not used yet
	void ResetQuestion()
	{
	}
	
	/// <summary>
	/// Colliders go off first, so no other option can be submitted while the feedback plays.
	/// </summary>
	void CheckAnswer(GameObject in_answerOption)
	{
		//disable all choices
		OffAllOptionCollider();
		
		int temp_answerValue = in_answerOption.GetComponent<P34_SlideObjectScript>().numeratorOrWholeNumberValue;
		int temp_answerDenominater = in_answerOption.GetComponent<P34_SlideObjectScript>().denomenatorValue;
		
		// Recorded as numerator/denominator even for whole numbers, so a whole-number pick is sent
		// with the denominator the slide holds.
		string in_userAnswer = temp_answerValue+"/"+temp_answerDenominater;  
		
		//checking match
		if((temp_answerValue*answerDenominator == answerNumeratorOrWholeNumber*temp_answerDenominater) &&
			(temp_answerDenominater*answerDenominator == answerDenominator*temp_answerDenominater))
		{
			Debug.Log("correct");
			StartCoroutine(StartFeedbackAnimation(true,in_userAnswer));
		}
		else
		{
			Debug.Log("wrong");
			StartCoroutine(StartFeedbackAnimation(false,in_userAnswer));
		}	
	}

	/// <summary>
	/// Uses the same equality test as CheckAnswer against the tutorial's 2/4, but records nothing
	/// and leaves the score and the question index unchanged.
	/// </summary>
	void CheckTutorialAnswer(GameObject in_answerOption)
	{
		//disable all choices
		OffAllOptionCollider();
		
		int temp_answerValue = in_answerOption.GetComponent<P34_SlideObjectScript>().numeratorOrWholeNumberValue;
		int temp_answerDenominater = in_answerOption.GetComponent<P34_SlideObjectScript>().denomenatorValue;
		
		//checking match
		if((temp_answerValue*answerDenominator == answerNumeratorOrWholeNumber*temp_answerDenominater) &&
			(temp_answerDenominater*answerDenominator == answerDenominator*temp_answerDenominater))
		{
			Debug.Log("correct");
			StartCoroutine(StartTutorialFeedbackAnimation(true));
		}
		else
		{
			Debug.Log("wrong");
			StartCoroutine(StartTutorialFeedbackAnimation(false));
		}	
	}
	
	/// <summary>
	/// Calls OnOffCollider(false) on all four option slides; nothing in this file switches them
	/// back on.
	/// </summary>
	void OffAllOptionCollider()
	{
		for(int i=0;i<4;i++)
		{
			optionObjectArray[i].GetComponent<P34_SlideObjectScript>().OnOffCollider(false);
		}
	}

	/// <summary>
	/// Shows or hides the four highlight objects held by the tutorial script together.
	/// </summary>
	void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
	{
		tutorialObjectsScript.submitButtonHighlightObject.SetActive(in_isOnOff);
		tutorialObjectsScript.questionHighlightObject.SetActive(in_isOnOff);
		tutorialObjectsScript.optionHighlightObject.SetActive(in_isOnOff);
		tutorialObjectsScript.extraHighlightObject.SetActive(in_isOnOff);
	}

	/// <summary>
	/// Shows the highlights and the first tutorial text, then waits 0.1 seconds before building the
	/// dummy question.
	/// </summary>
	IEnumerator StartInteractiveTutorialAnimation()
	{		
		OnOffAllInteractiveTutorialObjects(true);
		
		tutorialObjectsScript.SetupTutorialLabelPanel();
		
		tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);
		
		yield return new WaitForSeconds(0.1f);

		SetUpInteractiveTutorialQuestion();
	}
	
	/// <summary>
	/// A correct pick hides the highlights and shows the continue panel, whose button leads to
	/// OnClickContinueGameButton. A wrong pick shows the retry text, rebuilds the dummy question
	/// with a new arrangement after one second, and restores the prompt one second later.
	/// </summary>
	IEnumerator StartTutorialFeedbackAnimation(bool in_isCorrect)
	{
		if(in_isCorrect)//correct
		{
			OnOffAllInteractiveTutorialObjects(false);
			
			tutorialObjectsScript.SetupContinueGameLabelPanel(tutorialCorrectFeedbackString);
			
			gameObject.GetComponent<AudioSource>().PlayOneShot(pFeedbackAudio);
			
			yield return new WaitForSeconds(0.1f);

		}
		else//false
		{
			tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialWrongFeedbackString);
			
			gameObject.GetComponent<AudioSource>().PlayOneShot(nFeedbackAudio);
						
			yield return new WaitForSeconds(1f);
			
			SetUpInteractiveTutorialQuestion();
			
			yield return new WaitForSeconds(1f);

			tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);
		}
	}
	
	/// <summary>
	/// Records the answer, plays two seconds of right or wrong feedback, updates the progress bar
	/// and score, then either ends the run or moves to the next question.
	/// </summary>
	IEnumerator StartFeedbackAnimation(bool in_isCorrect,string in_userAnswer)
	{
		OffAllOptionCollider();
		
		feedbackPanel.SetActive(true);

		userAnswer = new AnswerP209();
		userAnswer.answer = in_userAnswer;
		// Reads the id before currentQuestionIndex is advanced at the end of this coroutine, so it
		// belongs to the question just answered.
		userAnswer.question_id = sQuestions.data.questions[currentQuestionIndex].id;

		if(in_isCorrect)//correct
		{
			Debug.Log("correct~~");
			
			pFeedbackObject.SetActive(true);
			pFeedbackObject.GetComponent<Animator>().enabled = true;
			
			gameObject.GetComponent<AudioSource>().PlayOneShot(pFeedbackAudio);
			
			yield return new WaitForSeconds(2f);
			
			pFeedbackObject.GetComponent<Animator>().enabled = false;
			pFeedbackObject.SetActive(false);

			userCorrectCount ++;
			userAnswer.correct=1;
		}
		else//false
		{
			Debug.Log("wrong!!");

			nFeedbackObject.SetActive(true);				
			nFeedbackObject.GetComponent<Animator>().enabled = true;
			
			gameObject.GetComponent<AudioSource>().PlayOneShot(nFeedbackAudio);

			yield return new WaitForSeconds(2f);

			nFeedbackObject.GetComponent<Animator>().enabled = false;
			nFeedbackObject.SetActive(false);
			
			userAnswer.correct=0;
		}
		
		// The progress bar gets a zero-based slot, so question 1 fills slot 0.
		progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQuestionIndex-1,in_isCorrect);
		
		// Example: three correct answers show "3000".
		userScoreLabelObject.GetComponent<UILabel>().text = (userCorrectCount * 1000).ToString();

		userAnswerArray.Add(userAnswer);
		
		yield return new WaitForSeconds(0.5f);
		// In accuracy mode, one wrong answer ends the run and sets the correct count to 0. The
		// index is not advanced, so the answered count passed to the result still includes the
		// wrong question.
		if(in_isCorrect==false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
		{
			userCorrectCount = 0;
			
			StartCoroutine(StartCalculateResult());
		}
		else
		{
			currentQuestionIndex++;
			
			SetUpQuestion();
		}
	}

	/// <summary>
	/// The request carries the planet id and the stored difficulty choice, or "NULL" if none was
	/// saved; the reply is handled in ConvertedReturnGETJSON.
	/// </summary>
	public void GETQuestion()
	{	
		ServerRequest sr= new ServerRequest ();
		sr.Callback_GET += ConvertedReturnGETJSON;
		StartCoroutine(sr.wwwGETQuestion(planetID ,PlayerPrefs.GetString("playerSelectedDiff","NULL")));
	}
	/// <summary>
	/// Deserializes the reply into sQuestions; a null data section would throw on the next line,
	/// before any panel changes.
	/// </summary>
	void ConvertedReturnGETJSON(string jsonStr){
		print ("jsonStr : "+jsonStr);
		sQuestions = JsonConvert.DeserializeObject<P34_ScriptManager_209.JsonResponseP209> (jsonStr);
		playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString ();
		GameSetting.SetPlanetDiff (planetID,playerCurrentDifficulty);
		//world score
		if(GameSetting.isOnline())
		{
			// The world score is set only when online and the top-score list has at least one
			// entry; otherwise the label keeps its scene text.
			if(sQuestions.data.planet_top_score.Count!=0)
			{
				worldScoreLabelObject.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString ();
				resultPanel.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString ());
			}
		}
		else
		{
			worldScoreLabelObject.GetComponent<UILabel>().text = "Offline";
		}

		
		// Opening the story and tutorial prompt waits for the questions, so no question can be
		// built before sQuestions is set.
		OnStoryPanelAfterGetQuestion();
	}
	
	/// <summary>
	/// Computes the score, posts the result and opens the result page; the page is filled at once
	/// without waiting for the post reply.
	/// </summary>
	IEnumerator StartCalculateResult()
	{
		isGaming = false;
		
		gameObject.GetComponent<AudioSource>().Stop();
		diff = sQuestions.data.status.difficulty.ToString(); //all questions has same diffuculties
		
		yield return new WaitForSeconds(0.2f);
		
		Debug.Log ("game end and calculating score");
		
		GameResult gr = new GameResult ();
		// The answered count is currentQuestionIndex-1, so a full run that ends at index 6 passes
		// 5; the last two arguments are the time bonus 240 and 60.
		gr = GameUtilZap.calculateGameResult (sQuestions.data.planet.id.ToString(), diff, userCorrectCount, currentQuestionIndex-1, timeBonus, 60);
		print ("gr.userScore : "+gr.userScore);

		JsonResultP209 jr = new JsonResultP209 ();
		BadgesP209 badges = new BadgesP209 ();
		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
		badges.speed = gr.isAcquiredSpeedBadge.ToString();
		jr.score = gr.userScore;
		jr.status = gr.isPassed.ToString();
		jr.difficulty = sQuestions.data.status.difficulty.ToString();
		jr.badges = badges;
		jr.answers = userAnswerArray;
		// The serialized object carries score, pass status, difficulty, the two badge strings and
		// every recorded answer.
		string serializedResult = JsonConvert.SerializeObject (jr);
		ServerRequest sr = new ServerRequest ();
		sr.Callback_POST += sr_PostCallBack;
		StartCoroutine (sr.wwwPOSTGameResult (sQuestions.data.planet.id.ToString (), serializedResult));

		resultPanel.SetActive(true);
		gamePanel.SetActive(false);
		generalUIPanel.SetActive(false);
		
		resultPanel.GetComponent<ResultPageScript>().setScore(
		sQuestions.data.planet.id.ToString(),				
		gr.userAccuracy,
		gr.userScore,
		gr.rank,
		gr.isAcquiredSpeedBadge,
		gr.isAcquiredAccuracyBadge,
		gr.isPassed,
		diff,
		gameTitle,	
		rankNameArr,
		worldScoreLabelObject.GetComponent<UILabel>().text,
		sQuestions.data.coin_rewards
		);
	}

	/// <summary>
	/// Only logs the server reply to the posted result.
	/// </summary>
	private void sr_PostCallBack(string postResult){
		print ("postResult : " + postResult);
	}

	/// <summary>
	/// Swaps the loading panel for the game panel, shows the localized story text and asks whether
	/// to play the tutorial.
	/// </summary>
	public void OnStoryPanelAfterGetQuestion()
	{
		loadingPanel.SetActive(false);
		gamePanel.SetActive(true);
		
		storyLabelObject.GetComponent<UILabel>().text =
			GameSetting.GetLocalizedString(storyTextArray);
		
		tutorialConfirmationPanel.SetActive(true);

	}

	/// <summary>
	/// Top level of the question reply; the lower-case property names such as answer_option_1 match
	/// the JSON keys directly.
	/// </summary>
	public class JsonResponseP209{
		public string status{ get; set;}
		public ResponseDataP209 data{ get; set; }
	}

	public class ResponseDataP209{
		public ResponsePlanetP209 planet{get;set;}
		public ResponseStatusP209 status{get;set;}
		public ResponseCoinReward coin_rewards{ get; set; }
		public List<PlanetTopScoreP209> planet_top_score{get; set;}
		/// <summary>
		/// Needs at least six entries, as SetUpRealQuestion reads index 0 and indices 1 to 5.
		/// </summary>
		public List<ResponseQuestionsP209> questions{ get; set; }
	}

	public class PlanetTopScoreP209{
		public string nickname1{ get; set; }
		public string nickname2{ get; set; }
		public string avatar{ get; set; }
		public int score{ get;set;}
	}
	/// <summary>
	/// Question, answer and options are strings holding either a whole number or a
	/// numerator/denominator pair.
	/// </summary>
	public class ResponseQuestionsP209{
		public int id{ get; set; }
		public string question{ get; set; }
		public string answer{ get; set; }
		public string answer_option_1{ get; set; }
		public string answer_option_2{ get; set; }
		public string answer_option_3{ get; set; }
		public int difficulty{ get; set; }
	}

	public class ResponsePlanetP209{
		public int id{ get; set; }
		public string name{ get; set; }
		public string description{ get; set; }
		public int question_count{ get; set; }
		public BadgeGetP209 badges{ get; set; }
	}
	/// <summary>
	/// Plain data holder for a subject entry with code, name and description.
	/// </summary>
	public class SubjectP209{
		public string subject_code{ get; set; }
		public string name{ get; set; }
		public string description{ get; set; }	
	}
	public class ResponseSubjectsP209{
		public string id{ get; set; }
		public string code{ get; set; }
	}
	public class ResponseStatusP209{
		public int star{ get; set; }
		public int difficulty{ get; set; }
		public int top_score{ get; set; }
	}
	public class BadgeGetP209{
		public string speed{ get; set; }
		public string accuracy{ get; set; }
		public string score_mul_base{ get; set; }
		public string score_mul_accuracy{ get; set; }
		public string score_mul_speed{ get; set; }
	}
	/// <summary>
	/// Body of the posted result, built in StartCalculateResult.
	/// </summary>
	public class JsonResultP209{
		public int score{ get; set; }
		public string status{ get; set; }
		public string difficulty{ get; set; }
		public BadgesP209 badges{ get; set; }
		public List<AnswerP209> answers{ get; set; }
	}

	/// <summary>
	/// correct holds 1 for a right answer and 0 for a wrong one.
	/// </summary>
	public class AnswerP209{
		public int question_id{ get; set; }
		public string answer{ get; set; }
		public int correct{ get; set; }
	}
	/// <summary>
	/// Both values are set from the GameResult badge flags through ToString.
	/// </summary>
	public class BadgesP209{
		public string speed{ get; set; }
		public string accuracy{ get; set; }
	}
}
