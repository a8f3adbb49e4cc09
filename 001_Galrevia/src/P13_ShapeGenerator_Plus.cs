/*
 * Runs one play session: it fetches a question set, builds each question's shapes and labels,
 * records answers and posts the final result. Start requests questions through ServerRequest. The
 * callback deserializes them into sQuestions, loads question 0 with DataAssignning and shows the
 * tutorial prompt; shapes appear only once Panel_ToTutorial, Panel_ToGame or StopTutAnim runs. For
 * each later question, P13_KnobRotationScript_Plus sets correct and calls submitAnswerData,
 * DestroyAllShapes, DataAssignning, StartGenerateShape and ShowQuestion, or calls CallEndGame at
 * the end. endAnim scores the session, posts the answers as JSON and fills the result page.
 * Nothing that reads sQuestions can run before the callback has arrived.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using System;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Linq;
using UnityEngine.Networking;
using System.Linq;

public class P13_ShapeGenerator_Plus : MonoBehaviour {
	//for Tutorial
	private int 							int_TutorialInt = 0;
	/// <summary>
	/// True while the tutorial runs; tutorial answers are not recorded, do not add to the correct
	/// count and do not advance currentQID.
	/// </summary>
	public bool 							bool_TutorialBool = false;
	public List<GameObject> 		list_TutorialSteps137 = new List<GameObject>();
	public GameObject 				panel_TutorialConfirm;

	// for instance manage
	public GameObject 				panelResultPage;
	public GameObject 				panelTutorial;
	public GameObject				panelGUI;
	public GameObject 				panelStory;
	public GameObject 				panelGame;
	public GameObject 				progressBarPanel;
	public GameObject 				panelLoading;

	public GameObject 				PlayerScore;
	public GameObject 				WorldScore;
	public GameObject 				BGM;

	public string 					planetID;
	public GameSetting.GameTypeID 	gameTypeID;
	public string[] 				rankNameArr;	
	public int numOfQuestions = 5; //temporary value for testing	
	public string gameTitle = "Diamond Scanner"; //temporary value for testing
	
	private string playerCurrentDifficulty;
	/// <summary>
	/// Index into sQuestions.data.questions; the knob script ends the game after index 4.
	/// </summary>
	public int currentQID = 0;
	public P13_KnobRotationScript_Plus knobRotationScript;
	/// <summary>
	/// Rises by one for each correct non-tutorial answer; it feeds both the score label and the
	/// final result.
	/// </summary>
	public int userCorrectCount = 0;
	/// <summary>
	/// Seconds of bonus time, counted down in Update and passed to the result calculation.
	/// </summary>
	private float timeBonus = 240;


    /// <summary>
    /// Rebuilt for each non-tutorial answer and added to userAnswerArr, which endAnim posts.
    /// </summary>
    private AnswerP137 userAnswerP137 = new AnswerP137 ();
	private List<AnswerP137> userAnswerArr = new List<AnswerP137> ();
	/// <summary>
	/// Null until ConvertedReturnGETJSON runs.
	/// </summary>
	private JsonResponseP137 sQuestions;

	/// <summary>
	/// Set per question from the data; a value of 5 switches SpawnShapes to its other branch.
	/// </summary>
	public int Difficulty = 1;
	
	/// <summary>
	/// ShapeCode indexes both ShapePrefab and TotalSidesForEachShape. The upper and lower numbers
	/// and label strings hold one entry per shape slot, and DataAssignning fills four.
	/// </summary>
	public GameObject[] ShapePrefab;
	public float[] TotalSidesForEachShape;
	public int[] Data_UpperValue_activeSidesForEachShape;
	public int[] Data_LowerValue_activeSidesForEachShape;
	public string[] Q_UpperVal;
	public string[] Q_LowerVal;

	public GameObject[] UpperLabels;
	public GameObject[] LowerLabels;

	/// <summary>
	/// Compared by the knob script with the dialled total.
	/// </summary>
	public int Answer;
	public int[] ShapeCode;
	
	public GameObject[] SpawnPoints;

	public GameObject SpawnPointManager;

	public GameObject ShapeScaleManager;

	public GameObject FeedBackAnimation;
	public Sprite CorrectSprite;
	public Sprite WrongSprite;
	public Sprite[] storyCardSpriteArray;

	[HideInInspector]
	public bool correct;

	/// <summary>
	/// Hides the tutorial panel and spawns the shapes 0.3 s later through GenerateShapeDelay.
	/// </summary>
	public void StopTutAnim()
	{
		panelTutorial.SetActive(false);
		StartCoroutine(GenerateShapeDelay());
	}

	IEnumerator GenerateShapeDelay()
	{
		yield return new WaitForSeconds(0.3f);
		StartGenerateShape ();
	}

	public void EnableTutAnim()
	{
		panelTutorial.SetActive(true);
	}
		
	public void DisableStoryCard()
	{
		panelStory.SetActive(false);
	}

	
	/// <summary>
	/// Instantiates the prefab for the shape code at the given spawn point, parents it under
	/// ShapeScaleManager and switches on some of its children starting at index 1; child 0 is never
	/// touched.
	/// </summary>
	private void SpawnShapes(int mSpawnPts, int shapetype, int NumberOfActiveSides)
	{
		GameObject newShape = Instantiate(ShapePrefab[shapetype], SpawnPoints[mSpawnPts].transform.position , Quaternion.identity);
		newShape.transform.parent = ShapeScaleManager.transform;
		
		
		if(Difficulty == 5)
		{
			// Example with 9 children and 3 active sides: i runs from 1 to 5, so five children are
			// switched on, which is childCount - 1 - NumberOfActiveSides in all.
			for(int i = 1; i < ((newShape.transform.childCount)-(NumberOfActiveSides)); i++)
			{
				newShape.transform.GetChild(i).gameObject.SetActive(true);
				
			}
		}
		else if (Difficulty != 5)
		{
			// Switches on children 1 to NumberOfActiveSides; for example, 3 turns on children 1, 2
			// and 3.
			for(int i = 1; i < (NumberOfActiveSides + 1); i++)
			{
				newShape.transform.GetChild(i).gameObject.SetActive(true);
			}
			
		}
		
	}

	public void DestroyAllShapes()
	{
		// Removes every active object tagged "One" in the scene, wherever it came from.
		GameObject[] getFeedbackObjsByTag = GameObject.FindGameObjectsWithTag("One");
		for (int i = 0; i < getFeedbackObjsByTag.Length; i++) 
		{
			Destroy (getFeedbackObjsByTag [i]);
		}
	}

	/// <summary>
	/// Copies the label strings loaded by DataAssignning into the upper and lower label objects,
	/// slot by slot.
	/// </summary>
	public void ShowQuestion()
	{
		for (int i = 0; i < UpperLabels.Length; i++)
		{
			UpperLabels[i].GetComponent<UILabel>().text = Q_UpperVal[i];
		}
		
		for (int i = 0; i < UpperLabels.Length; i++)
		{
			LowerLabels[i].GetComponent<UILabel>().text = Q_LowerVal[i];
		}
	}

	public void StartGenerateShape()
	{
		// SpawnPoints.Length sets the count, so every per-slot array must have at least that many
		// entries.
		for(int i = 0; i < SpawnPoints.Length; i++)
		{

		// Scales the lower/upper ratio to the shape's side count. Lower 3 and upper 4 on an
		// 8-sided shape give 3 / (4 / 8) = 6 sides; lower 1 and upper 3 on 4 sides give 1.33,
		// which the cast truncates to 1.
		float calculateSpawn = ((float)Data_LowerValue_activeSidesForEachShape[i] / ((float)Data_UpperValue_activeSidesForEachShape[i]/ TotalSidesForEachShape[ShapeCode[i]]));
		SpawnShapes(i, ShapeCode[i], (int)calculateSpawn); // spawn point, shape, number of sides
		if(i == SpawnPoints.Length - 1)
			{
				break;
			}
		}
		
		
	}

	public void DataAssignning()
	{
		Debug.Log ("IN DATA FUNC");
		// All numeric fields arrive as strings, and Int32.Parse throws on anything non-numeric;
		// currentQID must be a valid index into the question list.
		Difficulty = Int32.Parse(sQuestions.data.questions [currentQID].difficulty);
		
		Answer = Int32.Parse(sQuestions.data.questions [currentQID].answer);
		Data_UpperValue_activeSidesForEachShape [0] = Int32.Parse(sQuestions.data.questions [currentQID].c1au);
		Data_UpperValue_activeSidesForEachShape [1] = Int32.Parse(sQuestions.data.questions [currentQID].c2au);
		Data_UpperValue_activeSidesForEachShape [2] = Int32.Parse(sQuestions.data.questions [currentQID].c3au);
		Data_UpperValue_activeSidesForEachShape [3] = Int32.Parse(sQuestions.data.questions [currentQID].c4au);
		
		Data_LowerValue_activeSidesForEachShape [0] = Int32.Parse(sQuestions.data.questions [currentQID].c1ad);
		Data_LowerValue_activeSidesForEachShape [1] = Int32.Parse(sQuestions.data.questions [currentQID].c2ad);
		Data_LowerValue_activeSidesForEachShape [2] = Int32.Parse(sQuestions.data.questions [currentQID].c3ad);
		Data_LowerValue_activeSidesForEachShape [3] = Int32.Parse(sQuestions.data.questions [currentQID].c4ad);
		
		Q_UpperVal[0] = sQuestions.data.questions [currentQID].c1u;
		Q_UpperVal[1] = sQuestions.data.questions [currentQID].c2u;
		Q_UpperVal[2] = sQuestions.data.questions [currentQID].c3u;
		Q_UpperVal[3] = sQuestions.data.questions [currentQID].c4u;
		
		Q_LowerVal[0] = sQuestions.data.questions [currentQID].c1d;
		Q_LowerVal[1] = sQuestions.data.questions [currentQID].c2d;
		Q_LowerVal[2] = sQuestions.data.questions [currentQID].c3d;
		Q_LowerVal[3] = sQuestions.data.questions [currentQID].c4d;

		// The shape codes select the prefab and the side total that StartGenerateShape uses.
		ShapeCode[0] = Int32.Parse(sQuestions.data.questions [currentQID].c1);
		ShapeCode[1] = Int32.Parse(sQuestions.data.questions [currentQID].c2);
		ShapeCode[2] = Int32.Parse(sQuestions.data.questions [currentQID].c3);
		ShapeCode[3] = Int32.Parse(sQuestions.data.questions [currentQID].c4);
		
	}

	public void CallEndGame()
	{
		StartCoroutine (endAnim ());
	}
	
	// Use this for initialization
	void Start () 
	{
		panel_TutorialConfirm.SetActive (false);

		// When the questions arrive, ConvertedReturnGETJSON overwrites the difficulty read on the
		// next line.
		GETQuestion();
		
		playerCurrentDifficulty = GameSetting.GetPlanetDiff(planetID);

		FeedBackAnimation.SetActive (false);
		panelStory.SetActive (false);
		currentQID = 0;
		panelResultPage.SetActive (false);
		BGM.SetActive(true);
	}

	void Update()
	{
        // The time bonus counts down only during play. It pauses during loading, the tutorial
        // prompt, the story and the tutorial, while feedback or results are shown, and can go
        // below zero.
        if (!panelResultPage.activeSelf && !FeedBackAnimation.activeSelf && !panelLoading.activeSelf && !panel_TutorialConfirm.activeSelf
            && !panelStory.activeSelf && !bool_TutorialBool) {
			timeBonus -= Time.deltaTime;
		}
	}

	public void submitAnswerData()
	{
		// Tutorial answers build no AnswerP137 and are never added to userAnswerArr.
		if(!bool_TutorialBool)
		{
			userAnswerP137 = new AnswerP137 ();
			userAnswerP137.answer = knobRotationScript.TotalValue.ToString ();
			userAnswerP137.question_id = sQuestions.data.questions [currentQID].id.ToString ();
		}
		if (correct) 
		{
			if(!bool_TutorialBool)
			{
				userCorrectCount = userCorrectCount + 1;
				userAnswerP137.correct = "1";
				progressBarPanel.GetComponent<ProgressBar> ().UpdateProgressBar (currentQID, true);
			}
			else
			{
				// Traced from counter 1, after step 0 is shown. A correct answer makes it 2, so
				// step 1 is skipped and step 2 is shown. A wrong answer shows step 1, and the
				// decrement leaves the counter at 1, so the next wrong answer shows step 1 again.
				int_TutorialInt = int_TutorialInt + 1;
				Tutorial_NextStep();
			}
		} 
		else 
		{
			if(!bool_TutorialBool)
			{
				userAnswerP137.correct = "0";
				progressBarPanel.GetComponent<ProgressBar> ().UpdateProgressBar (currentQID, false);
			}
			else
			{
				Tutorial_NextStep();
				int_TutorialInt = int_TutorialInt - 1;
			}
		}
		if (!bool_TutorialBool) 
		{
			userAnswerArr.Add (userAnswerP137);
		}
		// The label shows 1000 points per correct answer, so 3 correct give 3000; this is separate
		// from the score endAnim calculates.
		PlayerScore.GetComponent<UILabel> ().text = (1000 * userCorrectCount).ToString ();
	}

	
	public void GETQuestion()
	{
		ServerRequest sr = new ServerRequest ();
		// The callback is attached before the request coroutine starts; the difficulty comes from
		// PlayerPrefs and defaults to the string "NULL".
		sr.Callback_GET+=new ServerRequest.CallbackEventHandler(ConvertedReturnGETJSON);
		StartCoroutine (sr.wwwGETQuestion(planetID,PlayerPrefs.GetString("playerSelectedDiff","NULL")));
	}

	void ConvertedReturnGETJSON(string jsonStr)
	{
		print ("jsonStr : " + jsonStr);
		// Newtonsoft maps the JSON keys onto the P137 classes by property name.
		sQuestions = JsonConvert.DeserializeObject<JsonResponseP137>(jsonStr);
		playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
		GameSetting.SetPlanetDiff (planetID, playerCurrentDifficulty);
		if (GameSetting.isOnline()) {
			// The world top score is shown only when online and the list has at least one entry.
			if (sQuestions.data.planet_top_score.Count != 0) {
				WorldScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
				panelResultPage.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
			}
		} else {
			WorldScore.GetComponent<UILabel>().text = "Offline";
		}
		panelLoading.SetActive (false);
		// currentQID is 0 here, so the first question is loaded, and its own difficulty then
		// replaces the status difficulty just stored for the planet.
		DataAssignning ();
		GameSetting.SetPlanetDiff (planetID, Difficulty.ToString ());
		
		panel_TutorialConfirm.SetActive (true);
		ShowQuestion();
		PlayerScore.GetComponent<UILabel> ().text = "0";
	}

	IEnumerator endAnim()
	{
		BGM.GetComponent<AudioSource>().Stop();
		string currentDiff = sQuestions.data.status.difficulty.ToString();

		yield return new WaitForSeconds(0.3f);
		Debug.Log("game end and calculating score");
		GameResult gr = new GameResult();
		// Passes the correct count, numOfQuestions and the remaining timeBonus, which may be
		// negative by now.
		gr = GameUtilZap.calculateGameResult (sQuestions.data.planet.id.ToString(), currentDiff , userCorrectCount, numOfQuestions, timeBonus, 60);
		print ("gr.userScore : " + gr.userScore);

		JsonResultP137 jr = new JsonResultP137 ();
		JSONP137Badges badges = new JSONP137Badges ();
		// bool.ToString gives "True" or "False", so the posted badges and status carry those
		// strings.
		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString ();
		badges.speed = gr.isAcquiredSpeedBadge.ToString ();
		jr.score = gr.userScore.ToString ();
		jr.status = gr.isPassed.ToString ();
		jr.difficulty = sQuestions.data.status.difficulty.ToString ();
		jr.badges = badges;
		jr.answers = userAnswerArr;
		
		var serializedResult = JsonConvert.SerializeObject (jr);
		ServerRequest sr = new ServerRequest ();
		sr.Callback_POST+=new ServerRequest.CallbackEventHandler(sr_PostCallBack);
		// sr_PostCallBack only prints the POST result; the result page is shown without waiting
		// for it.
		StartCoroutine (sr.wwwPOSTGameResult (sQuestions.data.planet.id.ToString (), serializedResult));

		panelResultPage.SetActive (true);
		yield return new WaitForSeconds (0.3f);
        panelGame.SetActive(false);
        panelGUI.SetActive (false);
		panelResultPage.GetComponent<ResultPageScript> ().setScore (sQuestions.data.planet.id.ToString(), gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, currentDiff, gameTitle, rankNameArr, WorldScore.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
	}

	void sr_PostCallBack(string postResult)
	{
		print ("postResult : " + postResult);
	}

	/// <summary>
	/// Enters the tutorial: spawns and labels the loaded question, then shows the first step.
	/// </summary>
	public void Panel_ToTutorial()
	{
		panel_TutorialConfirm.SetActive (false);
		bool_TutorialBool = true;
		StartGenerateShape();
		ShowQuestion();
		Tutorial_NextStep ();
	}
	/// <summary>
	/// Starts normal play on the question already loaded.
	/// </summary>
	public void Panel_ToGame()
	{
		panel_TutorialConfirm.SetActive (false);
		bool_TutorialBool = false;
		StartGenerateShape();
		ShowQuestion();
	}
	/// <summary>
	/// Hides every step, then shows the one at int_TutorialInt and advances the counter. Once the
	/// counter passes the last step, it clears the tutorial flag and resets the counter to 0, so
	/// play continues in normal mode.
	/// </summary>
	public void Tutorial_NextStep()
	{
		Debug.Log ("Tutorial Step " + int_TutorialInt);
		foreach (GameObject temp_GameObject in 		list_TutorialSteps137) 
		{
			temp_GameObject.SetActive(false);
		}
		if (int_TutorialInt < list_TutorialSteps137.Count) {
			list_TutorialSteps137 [int_TutorialInt].SetActive (true);
		} else {
			// When this happens during submitAnswerData, NextQuestion finds the flag already
			// cleared and advances currentQID in the same round.
			bool_TutorialBool = false;
		}
		if (bool_TutorialBool) {
			int_TutorialInt++;
		} else {
			int_TutorialInt = 0;
		}
		
	}

}
#region Json Code
/// <summary>
/// Shape of the GET response that ConvertedReturnGETJSON deserializes.
/// </summary>
public class JsonResponseP137
{
	public string status {get;set;}
	public ResponseDataP137 data {get;set;}
	
}
public class ResponseDataP137
{
	public ResponsePlanetP137 planet {get;set;}
	public ResponseStatusP137 status {get;set;}
	public ResponseCoinReward coin_rewards {get;set;}
	public List<ResponsePlanetTopScoreP137> planet_top_score {get;set;}
	public List<ResponseQuestionsP137> questions {get;set;}
}

public class ResponsePlanetP137
{
	public string id {get;set;}
	public string name {get;set;}
	public string description {get;set;}
	public string question_count {get;set;}
	public ResponseBadgesP137 badges {get;set;}
}
public class ResponseBadgesP137
{
	public string speed {get;set;}
	public string accuracy {get;set;}
	public string score_mul_base {get;set;}
	public string score_mul_accuracy {get;set;}
	public string score_mul_speed {get;set;}
}
public class ResponseStatusP137
{
	public int star {get;set;}
	public int difficulty {get;set;}
	public int top_score {get;set;}
}
public class ResponsePlanetTopScoreP137
{
	public string nickname1 {get;set;}
	public string nickname2 {get;set;}
	public string avatar {get;set;}
	public int score {get;set;}
}
/// <summary>
/// One question: answer and difficulty as numeric strings, and for each of four slots cN (shape
/// code), cNu and cNd (label text), and cNau and cNad (upper and lower numbers for the side count).
/// </summary>
public class ResponseQuestionsP137
{
	public string id {get;set;}
	public string answer {get;set;}
	public string c1 {get;set;}
	public string c1u {get;set;}
	public string c1d {get;set;}
	public string c1au {get;set;}
	public string c1ad {get;set;}
	public string c2 {get;set;}
	public string c2u {get;set;}
	public string c2d {get;set;}
	public string c2au {get;set;}
	public string c2ad {get;set;}
	public string c3 {get;set;}
	public string c3u {get;set;}
	public string c3d {get;set;}
	public string c3au {get;set;}
	public string c3ad {get;set;}
	public string c4 {get;set;}
	public string c4u {get;set;}
	public string c4d {get;set;}
	public string c4au {get;set;}
	public string c4ad {get;set;}
	public string difficulty {get;set;}
	public List<QuestionSubjectP137 > subject {get;set;}
}
public class QuestionSubjectP137
{
	public string subject_code {get;set;}
	public string name {get;set;}
	public string description {get;set;}
}

/// <summary>
/// Body posted by endAnim; answers is the list built in submitAnswerData.
/// </summary>
public class JsonResultP137
{
	public string score {get;set;}
	public string status {get;set;}
	public string difficulty {get;set;}
	public JSONP137Badges badges {get;set;}
	public List<AnswerP137> answers {get;set;}
}

public class JSONP137Badges
{
	public string speed {get;set;}
	public string accuracy {get;set;}
}

/// <summary>
/// One recorded answer; correct is "1" or "0".
/// </summary>
public class AnswerP137
{
	public string question_id {get;set;}
	public string answer {get;set;}
	public string correct {get;set;}
}
#endregion
