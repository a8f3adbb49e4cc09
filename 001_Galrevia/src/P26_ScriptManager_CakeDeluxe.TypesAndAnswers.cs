/*
 * Holds the data types and the answer and feedback flow of the cake decoration game. The JSON
 * classes mirror the server's question response and the result posted back, and Newtonsoft maps
 * them by property name. GETQuestion starts the fetch, and ConvertedReturnGETJSON stores the
 * questions and opens the story panel. For each question, CheckAnswer compares the placed shapes
 * with the active grids, then StartFeedbackAnimation records an AnswerP199, updates the score and
 * either moves to the next question or ends the game. StartCalculateResult posts the result and
 * shows the result panel. The interactive tutorial uses its own check and feedback path, which
 * records nothing and only rebuilds the tutorial question.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;

public partial class P26_ScriptManager_CakeDeluxe : MonoBehaviour
{

	public enum ShapeType
	{
		NONE,
		HALF_CIRCLE_UP,
		HALF_CIRCLE_DOWN,
		HALF_CIRCLE_LEFT,
		HALF_CIRCLE_RIGHT,
		QUAD_CIRCLE_NXPY,
		QUAD_CIRCLE_PXPY,
		QUAD_CIRCLE_NXNY,
		QUAD_CIRCLE_PXNY,
		SQUARE,
		HALF_GRID_RECTANGLE_HORIZONTAL,
		HALF_GRID_RECTANGLE_VERTICAL,
		RECTANGLE_HORIZONTAL,
		RECTANGLE_VERTICAL,
		TRAPEZOID_UP,
		TRAPEZOID_DOWN,
		TRAPEZOID_LEFT,
		TRAPEZOID_RIGHT,
		EQUAL_TRIANGLE_UP,
		EQUAL_TRIANGLE_DOWN,
		EQUAL_TRIANGLE_LEFT,
		EQUAL_TRIANGLE_RIGHT,
		RIGHT_TRIANGLE_NXPY,
		RIGHT_TRIANGLE_NXNY,
		RIGHT_TRIANGLE_PXPY,
		RIGHT_TRIANGLE_PXNY,
		QUAD_GRID_TRIANGLE_VERTICAL_NXPY,
		QUAD_GRID_TRIANGLE_VERTICAL_NXNY,
		QUAD_GRID_TRIANGLE_VERTICAL_PXPY,
		QUAD_GRID_TRIANGLE_VERTICAL_PXNY,
		QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY,
		QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY,
		QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY,
		QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY,
		ISOCELES_TRIANGLE_UP,
		ISOCELES_TRIANGLE_DOWN,
		ISOCELES_TRIANGLE_LEFT,
		ISOCELES_TRIANGLE_RIGHT
	}

	public enum GridAreaType
	{
		NO_AREA,
		WHOLE_GRID,
		HALF_GRID_TOP,
		HALF_GRID_BOTTOM,
		HALF_GRID_LEFT,
		HALF_GRID_RIGHT,
		RIGHT_TRIANGLE,
		EQUAL_TRIANGLE,
		TRAPEZOID
	}

	public enum ColliderType
	{
		WHOLE_GRID_COLLIDER,
		HALF_GRID_HORIZONTAL_COLLIDER,
		HALF_GRID_VERTICAL_COLLIDER
	}

	/// <summary>
	/// Filled by JsonConvert in ConvertedReturnGETJSON.
	/// </summary>
	public class JsonResponseP199
	{
		public string status { get; set; }
		public ResponseDataP199 data { get; set; }
	}

	public class ResponseDataP199
	{
		public ResponsePlanetP199 planet { get; set; }
		public ResponseStatusP199 status { get; set; }
		public ResponseCoinReward coin_rewards { get; set; }
		public List<PlanetTopScoreP199> planet_top_score { get; set; }
		public List<ResponseQuestionsP199> questions { get; set; }
	}

	public class PlanetTopScoreP199
	{
		public string nickname1 { get; set; }
		public string nickname2 { get; set; }
		public string avatar { get; set; }
		public int score { get; set; }
	}

	public class ResponseQuestionsP199
	{
		public int id { get; set; }
		public string question { get; set; }
		public int difficulty { get; set; }
	}

	public class ResponsePlanetP199
	{
		public int id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public int question_count { get; set; }
		public BadgeGetP199 badges { get; set; }
	}

	public class SubjectP199
	{
		public string subject_code { get; set; }
		public string name { get; set; }
		public string description { get; set; }
	}

	public class ResponseSubjectsP199
	{
		public string id { get; set; }
		public string code { get; set; }
	}

	public class ResponseStatusP199
	{
		public int star { get; set; }
		public int difficulty { get; set; }
		public int top_score { get; set; }
	}

	public class BadgeGetP199
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}

	/// <summary>
	/// Serialized in StartCalculateResult as the body of the result POST. The bool values are
	/// stored through ToString, so they arrive as "True" or "False".
	/// </summary>
	public class JsonResultP199
	{
		public int score { get; set; }
		public string status { get; set; }
		public string difficulty { get; set; }
		public BadgesP199 badges { get; set; }
		public List<AnswerP199> answers { get; set; }
	}

	public class AnswerP199
	{
		public int question_id { get; set; }
		public string answer { get; set; }
		/// <summary>
		/// Set to 1 or 0 in StartFeedbackAnimation.
		/// </summary>
		public int correct { get; set; }
	}

	public class BadgesP199
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
	}

	/// <summary>
	/// Clears all per-question state before a question is built. The first loop indexes
	/// questionShapeArray with the length of optionShapeArray, so questionShapeArray must be at
	/// least that long.
	/// </summary>
	private void ResetObjectsBeforeQuestion()
	{
		isPuttingIcing = false;
		icingFillAmount = 0f;
		icingSpriteObject.SetActive (false);
		icingSpriteObject.GetComponent<UI2DSprite> ().fillAmount = 0f;

		totalUserAnswer = 0;

		activeQuestionShapeList.Clear ();
		activeGridList.Clear ();

		for (int j = 0; 
			j < optionShapeArray.Length; 
			j++) {
			optionShapeArray [j].GetComponent<P26_CakeDecoShapeScript>().ResetShapeOutOfScreen();
			questionShapeArray[j].GetComponent<P26_CakeDecoShapeScript>().ResetShapeOutOfScreen();
			optionShapeArray [j].SetActive (false);
			questionShapeArray [j].SetActive (false);
		}

		for (int k = 0;
			k < gridObjectArray.Length;
			k++) {
			gridObjectArray [k].GetComponent<P26_CakeGridScript> ().ResetGrid ();
		}
	}

	private void ResetQuestion()
	{
		SetUpQuestion ();
	}

	/// <summary>
	/// An answer counts as correct only if the number of placed pieces equals totalShapeObject and
	/// every active grid reports correct. For example, 2 pieces placed for 3 shapes fails without
	/// checking any grid.
	/// </summary>
	private void CheckAnswer()
	{
		bool isCorrectFlag = true;

		if (totalUserAnswer == totalShapeObject) {
			foreach (GameObject gridObject in activeGridList) {
				// CheckIsCorrect has to run before isCorrect is read, because isCorrect holds the
				// result of the last check. The loop stops at the first wrong grid.
				gridObject.GetComponent<P26_CakeGridScript> ().CheckIsCorrect ();
				if (!(gridObject.GetComponent<P26_CakeGridScript> ().isCorrect)) 
				{
					Debug.Log ("detect that " + gridObject.name + " is wrong!!");
					isCorrectFlag = false;
					break;
				}
			}
		} else 
		{
			isCorrectFlag = false;
		}

		if(isCorrectFlag)
		{
			Debug.Log ("correct~~ yummy~~");
		}
		else
		{
			Debug.Log ("wrong!! eat your cake!!");
		}

		StartCoroutine (StartFeedbackAnimation(isCorrectFlag));
	}

	/// <summary>
	/// Uses the same rule as CheckAnswer but leads into the tutorial feedback, which records no
	/// answer and changes no score.
	/// </summary>
	private void CheckTutorialAnswer()
	{
		bool isCorrectFlag = true;

		if (totalUserAnswer == totalShapeObject) {
			foreach (GameObject gridObject in activeGridList) {
				gridObject.GetComponent<P26_CakeGridScript> ().CheckIsCorrect ();
				if (!(gridObject.GetComponent<P26_CakeGridScript> ().isCorrect)) 
				{
					Debug.Log ("detect that " + gridObject.name + " is wrong!!");
					isCorrectFlag = false;
					break;
				}
			}
		} else 
		{
			isCorrectFlag = false;
		}

		StartCoroutine (StartTutorialFeedbackAnimation(isCorrectFlag));
	}

	private void OnOffButtons(bool in_isOn)
	{
		// During the interactive tutorial the reset button is left as it is, and only submit is
		// toggled.
		if (!isInteractiveTutorial) {
			resetButtonObject.SetActive (in_isOn);
		}
		submitButtonObject.SetActive (in_isOn);
	}

	private void OffAllOptions()
	{
		for (int i = 0;
			i < optionShapeArray.Length;
			i++) {
			optionShapeArray [i].GetComponent<P26_CakeDecoShapeScript> ().ResetShapeOutOfScreen ();
		}
	}

	private void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
	{
		tutorialObjectsScript.submitButtonHighlightObject.SetActive (in_isOnOff);
		tutorialObjectsScript.questionHighlightObject.SetActive (in_isOnOff);
		tutorialObjectsScript.optionHighlightObject.SetActive (in_isOnOff);
	}

	private IEnumerator StartInteractiveTutorialAnimation()
	{
		OnOffAllInteractiveTutorialObjects (true);
		tutorialObjectsScript.SetupTutorialLabelPanel();
		tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);
		yield return new WaitForSeconds (0.1f);
		SetUpInteractiveTutorialQuestion ();
	}

	private IEnumerator StartTutorialFeedbackAnimation(bool in_isCorrect)
	{
		OnOffButtons (false);
		OffAllOptions ();

		if (in_isCorrect) {
			OnOffAllInteractiveTutorialObjects (false);
			// A correct tutorial answer ends the tutorial path here: the highlights are removed
			// and the continue panel is shown.
			tutorialObjectsScript.SetupContinueGameLabelPanel (tutorialCorrectFeedbackString);
			gameObject.GetComponent<AudioSource> ().PlayOneShot (pFeedbackAudio);
			yield return new WaitForSeconds (0.1f);
		} else {
			tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialWrongFeedbackString);
			gameObject.GetComponent<AudioSource> ().PlayOneShot (nFeedbackAudio);
			// On a wrong answer, the wrong message shows for 1 second, then the tutorial question
			// is rebuilt, and after another second the first tutorial text returns.
			yield return new WaitForSeconds (1f);
			SetUpInteractiveTutorialQuestion ();
			yield return new WaitForSeconds (1f);
			tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);
		}
	}

	IEnumerator StartFeedbackAnimation(bool in_isCorrect)
	{
		OnOffButtons (false);
		feedbackPanel.SetActive (true);
		userAnswer = new AnswerP199 ();
		// currentQuestionIndex is 1-based, hence the -1 when indexing the questions list and the
		// progress bar.
		userAnswer.question_id = sQuestions.data.questions[currentQuestionIndex - 1].id;

		if (in_isCorrect) {
			Debug.Log ("correct~~");
			// isPuttingIcing is set here and cleared in ResetObjectsBeforeQuestion, so the icing
			// fill only runs between a correct answer and the next question setup.
			icingSpriteObject.SetActive (true);
			isPuttingIcing = true;
			OffAllOptions ();
			foreach (GameObject QS in activeQuestionShapeList) {
				QS.GetComponent<P26_CakeDecoShapeScript> ().ResetShapeOutOfScreen ();
			}
			yield return new WaitForSeconds (1f);
			pFeedbackObject.SetActive (true);
			pFeedbackObject.GetComponent<Animator> ().enabled = true;
			gameObject.GetComponent<AudioSource> ().PlayOneShot (pFeedbackAudio);
			yield return new WaitForSeconds (2f);
			pFeedbackObject.GetComponent<Animator> ().enabled = false;
			pFeedbackObject.SetActive (false);
			userCorrectCount++;
			userAnswer.correct = 1;
		} else {
			Debug.Log ("wrong!!");
			nFeedbackObject.SetActive (true);
			nFeedbackObject.GetComponent<Animator> ().enabled = true;
			gameObject.GetComponent<AudioSource> ().PlayOneShot (nFeedbackAudio);
			yield return new WaitForSeconds (2f);
			nFeedbackObject.GetComponent<Animator> ().enabled = false;
			nFeedbackObject.SetActive (false);
			userAnswer.correct = 0;
		}
			
		progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar((currentQuestionIndex - 1),in_isCorrect);
		// The shown score is 1000 per correct answer, so 3 correct answers give "3000".
		userScoreLabelObject.GetComponent<UILabel> ().text = (userCorrectCount * 1000).ToString();
		// The answer is added only after the feedback delays, so an answer whose coroutine is
		// still running is not yet in userAnswerArray.
		userAnswerArray.Add (userAnswer);
		yield return new WaitForSeconds (0.5f);
		// In accuracy mode one wrong answer ends the game at once and resets the
		// correct count to 0 before the result is worked out; in other modes play moves to the
		// next question.
		if (!in_isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
		{
			userCorrectCount = 0;
			StartCoroutine (StartCalculateResult());
		} else
		{
			currentQuestionIndex++;
			SetUpQuestion();
		}
	}

	public void GETQuestion()
	{
		ServerRequest sRequest = new ServerRequest ();
		sRequest.Callback_GET += ConvertedReturnGETJSON; 
		// The saved difficulty choice is read from PlayerPrefs. If nothing is saved, the literal
		// "NULL" is sent, and ConvertedReturnGETJSON runs when the request calls back.
		StartCoroutine(sRequest.wwwGETQuestion(planetID,PlayerPrefs.GetString("playerSelectedDiff","NULL")));
	}

	private void ConvertedReturnGETJSON(string jsonStr)
	{
		print ("jsonStr : " + jsonStr);
		sQuestions = JsonConvert.DeserializeObject<JsonResponseP199>(jsonStr);
		// The difficulty reported by the server replaces the local one and is stored for this
		// planet.
		playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString ();
		GameSetting.SetPlanetDiff (planetID, playerCurrentDifficulty);

		if (GameSetting.isOnline ()) {
			//Get Game Score in database when online
			if ((sQuestions.data.planet_top_score.Count) != 0) {
				worldScoreLabelObject.GetComponent<UILabel> ().text = sQuestions.data.planet_top_score [0].score.ToString();
				resultPanel.GetComponent<ResultPageScript> ().setWorldScore (sQuestions.data.planet_top_score [0].score.ToString());
			}
		} else {
			worldScoreLabelObject.GetComponent<UILabel> ().text = "Offline";
		}
		
		// The story and tutorial confirmation panels open only after the questions have arrived.
		OnStoryPanelAfterGetQuestion ();
	}

	private IEnumerator StartCalculateResult()
	{
		// Clearing isGaming first marks the game as over before the 0.2-second wait.
		isGaming = false;
		//Reset Audio Play current position
		gameObject.GetComponent<AudioSource>().Stop ();

		diff = sQuestions.data.status.difficulty.ToString ();

		yield return new WaitForSeconds (0.2f);

		Debug.Log ("game end and calculating score");

		GameResult gResult = new GameResult ();
		// currentQuestionIndex - 1 is passed as the number of questions answered, next to the
		// correct count and timeBonus.
		gResult = GameUtilZap.calculateGameResult (sQuestions.data.planet.id.ToString (), diff, userCorrectCount, (currentQuestionIndex - 1), timeBonus, 60);

		print ("gr.userScore : " + gResult.userScore);

		//POST Action
		JsonResultP199 jr = new JsonResultP199 ();
		BadgesP199 badges = new BadgesP199 ();
		badges.accuracy = gResult.isAcquiredAccuracyBadge.ToString ();
		badges.speed = gResult.isAcquiredSpeedBadge.ToString ();
		jr.score = gResult.userScore;
		jr.status = gResult.isPassed.ToString ();
		jr.difficulty = sQuestions.data.status.difficulty.ToString ();
		jr.badges = badges;
		jr.answers = userAnswerArray;

		string serializedResult = JsonConvert.SerializeObject (jr);

		ServerRequest sRequest = new ServerRequest ();
		sRequest.Callback_POST += sr_PostCallBack;
		// The POST is fired and not awaited. The result panel below is shown at once, and
		// sr_PostCallBack only logs the reply.
		StartCoroutine (sRequest.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(),serializedResult));

		resultPanel.SetActive (true);

		gamePanel.SetActive (false);
		generalUIPanel.SetActive (false);
			
		// The world score argument is the label's current text, which is "Offline" when there was
		// no connection.
		resultPanel.GetComponent<ResultPageScript> ().setScore (sQuestions.data.planet.id.ToString (), gResult.userAccuracy, gResult.userScore, gResult.rank, 
			gResult.isAcquiredSpeedBadge, gResult.isAcquiredAccuracyBadge, gResult.isPassed, diff, gameTitle, rankNameArr, worldScoreLabelObject.GetComponent<UILabel>().text,
			sQuestions.data.coin_rewards);
	}

	private void sr_PostCallBack(string postResult)
	{
		print ("postResult : " + postResult);
	}

	public void OnStoryPanelAfterGetQuestion()
	{
		loadingPanel.SetActive (false);
		gamePanel.SetActive (true);
		// The story text is chosen by GameSetting.GetLocalizedString from storyTextArray.
		storyLabelObject.GetComponent<UILabel> ().text = GameSetting.GetLocalizedString (storyTextArray);
		tutorialConfirmationPanel.SetActive (true);
	}
}
