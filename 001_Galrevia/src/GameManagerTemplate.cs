/*
 * Runs one quiz round for a planet: Start reads the stored difficulty, GETQuestion loads questions
 * from the server or from local data, submitAnswer grades each answer, and animEnd turns the tally
 * into accuracy, score, badges, rank and pass before showing the result page and posting the
 * result. The round's state (sQuestions, currentQID, userCorrectCount, userAnswerArr) is shared
 * across these steps, and sQuestions must be loaded before any submit or the end screen reads it.
 * Posted results are signed with a SHA-1 of the JSON, today's date string and a fixed suffix. An
 * on-screen debug panel and a game-code check manage local player profiles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using UnityEngine.UI;

using System.Text;

using Newtonsoft.Json;

using System;

public class GameManagerTemplate : MonoBehaviour
{
	public string gameTitle = "The Game";
	/// <summary>
	/// Indexed by the rank computed in animEnd, from 0 for Beginner to 4 for Champion.
	/// </summary>
	public string[] rankNameArr = new string[]{"Beginner", "Rookie", "Captain", "Ranger", "Champion"};
	
	public string planetID;
	/// <summary>
	/// Path appended to GameSetting.DOMAIN_NAME to build the question request URL.
	/// </summary>
	public string GETQuestionUrl;	// planet001/01
	public string POSTAnswerUrl;	// planet001/01
	
	/// <summary>
	/// Denominator of the accuracy percentage; with 5, each correct answer is worth 20 points.
	/// </summary>
	public int numOfQuestions = 5;
	
	public GameObject panelResultPage;
	public GameObject panelTutorial;
	public GameObject panelGUI;
	public GameObject panelStoryCard;
	public GameObject panelGame;
	public GameObject panelProgressBar;
	public GameObject panelFeedbackCard;
	public GameObject panelLoading;
	
	public GameObject lblQuestion;
	
	public GameObject btnSubmit;
	
	public GameObject lblUserScore;
	public GameObject lblHighScore;
	
	public UILabel txtGameCode;
	
	/// <summary>
	/// Index of the question being answered; it indexes both dummyAnswer and
	/// sQuestions.data.questions and advances once per submit.
	/// </summary>
	private int currentQID;
	
	private int userCorrectCount;
	
	/// <summary>
	/// Expected answers by question index, compared against userAnswer at currentQID.
	/// </summary>
	private int[] dummyAnswer = new int[]{3, 2, 4, 5, 6, 8};
	
	bool isAcquiredSpeedBadge;
	bool isAcquiredAccuracyBadge;
	bool isPassed;
	int rank;

	private string playerCurrentDifficulty;
	
	/// <summary>
	/// Enters the score as timeBonus * 50 * multiplier, so 240 at multiplier 1.5 adds 18000; any
	/// value above zero earns the speed badge.
	/// </summary>
	float timeBonus = 240f;
	
	int userAccuracy;
	int userScore;
	
	int userAnswer;
	/// <summary>
	/// Set from the round's difficulty in animEnd; an unknown difficulty leaves it unchanged, which
	/// at first is 0, so no time bonus is added.
	/// </summary>
	private float multiplier;
	
	private JsonResponseP0000 sQuestions;
	
	private List<AnswerP0000> userAnswerArr = new List<AnswerP0000>();
	
	/// <summary>
	/// Together with isGETSuccess, limits GETQuestion to two requests and stops further tries once
	/// one reply arrives.
	/// </summary>
	int getCallCount = 0;
	bool isGETSuccess = false;
	JsonResponseMultipleProfileCheckGameCode jResponseProfile;
	/// <summary>
	/// The stored difficulty is read once here; animEnd parses it as an integer to raise it after a
	/// pass.
	/// </summary>
	void Start()
	{
		playerCurrentDifficulty = GameSetting.GetPlanetDiff(planetID);

		print("JSONStuff.iOSVersion : " + GameUtilZap.iOSVersion);

		
	}
	
	void getQuestionReturned(string jsonStr)
	{
		print("jsonStr : " + jsonStr);
	}
	
	/// <summary>
	/// Waits on a CoroutineWithData built from this component and the argument shown, then logs
	/// whatever it stored in result.
	/// </summary>
	IEnumerator getq()
	{
		// using custom function; CoroutineWithData
		CoroutineWithData cd = new CoroutineWithData(this, "105");
		yield return cd.coroutine;
		Debug.Log("result is " + cd.result);
	}

	
	/// <summary>
	/// Immediate-mode buttons drawn on every GUI event; each click calls one GameUtilZap profile
	/// helper.
	/// </summary>
	void OnGUI ()
	{
		GUI.Label(new Rect(30, 20, 400, 30), "Multiple Profile");

		if (GUI.Button(new Rect(30, 40, 100, 30), "AddOne"))
		{
			GameUtilZap.addOneDummyPlayerProfile();
		}

		if (GUI.Button(new Rect(130, 40, 100, 30), "Read"))
		{
			GameUtilZap.readTopProfile();
		}

		if (GUI.Button(new Rect(230, 40, 100, 30), "Clear"))
		{
			GameUtilZap.deleteAllProfile();
		}
		
	}
	void Update()
	{
	}
	

	public void submitAnswer()
	{
		StartCoroutine(animSubmit());
	}
	
	/// <summary>
	/// Grades first and waits 1.5 s before moving the progress bar; the answer record uses
	/// currentQID before the increment, so question_id matches the question just graded.
	/// </summary>
	IEnumerator animSubmit()
	{
		AnswerP0000 userAnswerP0000 = new AnswerP0000();
		if (userAnswer == dummyAnswer[currentQID])
		{
			print("Correct !");
			userCorrectCount++;
			userAnswerP0000.correct = "1";
			
			yield return new WaitForSeconds(1.5f);
			panelProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, true);
		}else
		{
			print("Wrong!");
			userAnswerP0000.correct = "0";
			
			yield return new WaitForSeconds(1.5f);
			panelProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, false);
		}		
		
		userAnswerP0000.question_id = sQuestions.data.questions[currentQID].id;
		userAnswerP0000.answer = userAnswer.ToString();
		userAnswerArr.Add(userAnswerP0000);
		
		currentQID++;
		// Shows the count followed by three zeros, so 3 correct reads 3000; with none correct the
		// label keeps its text.
		if (userCorrectCount > 0)
		{
			lblUserScore.GetComponent<UILabel>().text = userCorrectCount.ToString() + "000";
		}
		
		// Pops the score label to 1.3 times size over 0.4 s, then scales it back.
		TweenScale.Begin(lblUserScore, 0.4f, new Vector3(1.3f, 1.3f, 1.3f));
		yield return new WaitForSeconds(0.4f);
		TweenScale.Begin(lblUserScore, 0.4f, Vector3.one);
		
	}
	
	IEnumerator animEnd()
	{
		panelGame.SetActive(false);
		panelGUI.SetActive(false);

		// Difficulty "1" to "5" maps to multiplier 1, 1.5, 2, 2.5 and 3.
		switch (sQuestions.data.status.difficulty) {
		case "1":
			multiplier = 1f;
			break;
		case "2":
			multiplier = 1.5f;
			break;
		case "3":
			multiplier = 2f;
			break;
		case "4":
			multiplier = 2.5f;
			break;
		case "5":
			multiplier = 3f;
			break;
		default:
			break;
		}

		// Float division then truncation: 4 of 5 gives 80, and 2 of 3 gives 66.
		float temp = (float)userCorrectCount / (float)numOfQuestions * 100;
		userAccuracy = (int)temp;
		// Example: 4 correct at difficulty "2" with timeBonus 240 gives 4000 + 18000 = 22000, then
		// the accuracy badge below adds 3000 for 25000.
		userScore = (1000 * userCorrectCount) + (int)(timeBonus * 50f * multiplier);
		
		if (timeBonus > 0)
		{
			isAcquiredSpeedBadge = true;
		}
		
		if (userAccuracy >= 80)
		{
			isAcquiredAccuracyBadge = true;
			userScore += 3000;
		}
		
		if (userAccuracy >= 60)
		{
			isPassed = true;
		}
		
		// Accuracy under 20 matches no branch, so rank keeps its earlier value, 0 at first.
		if (userAccuracy >= 20 && userAccuracy < 40)
		{
			rank = 0;	// Beginner
		}else if (userAccuracy >= 40 && userAccuracy < 60)
		{
			rank = 1;	// Rookie
		}else if (userAccuracy >= 60 && userAccuracy < 80)
		{
			rank = 2;	// Captain
		}else if (userAccuracy >= 80 && userAccuracy < 100)
		{
			rank = 3;	// Ranger
		}else if (userAccuracy == 100)
		{
			rank = 4;	// Champion
		}
		
		print ("userAccuracy : " + userAccuracy);
		print ("userScore : " + userScore);
		print ("isAcquiredAccuracyBadge : " + isAcquiredAccuracyBadge);
		print ("isAcquiredSpeedBadge : " + isAcquiredSpeedBadge);
		print ("rank : " + rank);
		print ("isPassed : " + isPassed);
		
		// A pass raises the stored difficulty by one, "2" becoming "3"; int.Parse throws if the
		// stored value is not numeric.
		if (isPassed)
		{
			int ct = int.Parse(playerCurrentDifficulty);
			ct++;
			GameSetting.SetPlanetDiff(planetID, ct.ToString());
		}
		
		panelResultPage.SetActive(true);
		panelResultPage.GetComponent<ResultPageScript>().setScore(planetID, userAccuracy, userScore, rank, isAcquiredSpeedBadge, isAcquiredAccuracyBadge, isPassed, sQuestions.data.status.difficulty, gameTitle, rankNameArr, lblHighScore.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
		
		// Gives the result page a moment to open before the post is sent.
		yield return new WaitForSeconds(0.4f);
		
		postResult ();		
	}
	
	/// <summary>
	/// Serializes the score, pass flag, badges and every recorded answer; booleans become "True" or
	/// "False". Today's date string goes out as random so the receiver can rebuild the same hash
	/// input, and the hash goes with the X-game-code header.
	/// </summary>
	void postResult()
	{
		Debug.Log("Posting Result");
		JsonResultP0000 jsonResult = new JsonResultP0000();
		JSONP0000Badges badges = new JSONP0000Badges();
		badges.accuracy = isAcquiredAccuracyBadge.ToString();
		badges.speed = isAcquiredSpeedBadge.ToString();
		
		jsonResult.score = userScore.ToString();
		jsonResult.status = isPassed.ToString();
		jsonResult.badges = badges;
		jsonResult.answers = userAnswerArr;
		
		var jsonString = JsonConvert.SerializeObject(jsonResult);
		Debug.Log("Post Answer : " + jsonString);
		
		sha1.toSha1 newSHA = new sha1.toSha1 ();
		string today;
		today = DateTime.Today.ToString ();
		Debug.Log(today);

		string hashValue = newSHA.Sha1Sum(jsonString + today + "RESULT_HASH_SALT_PLACEHOLDER");
		Debug.Log(hashValue);
		
		string URL = GameSetting.DOMAIN_NAME + POSTAnswerUrl;	// planet002/01
		print("POST url : " + URL);
		
		WWWForm form = new WWWForm();

		form.AddField( "game_result", jsonString);
		form.AddField( "random", today);
		form.AddField( "hash", hashValue);

		var headers = new Dictionary<string,string> ();
		headers.Add ("X-game-code", PlayerPrefs.GetString("X-game-code"));
		
		WWW postStuff = new WWW(URL, form.data, headers);

		JsonOfflineResult lastResult = new JsonOfflineResult ();
		lastResult.planet_id = "124";
		lastResult.hash = hashValue;
		lastResult.random = today;

		StartCoroutine(postResult(postStuff));
	}
	
	/// <summary>
	/// Only logs the outcome; a failed post is not retried.
	/// </summary>
	IEnumerator postResult(WWW www){
		yield return www;
		if (www.error == null) {
			// success
			Debug.Log("post Ok!: " + www.text);			
		} else {
			// error
			Debug.Log("post Error: " + www.error);
		}                        
	}

	/// <summary>
	/// When online, counts attempts and cancels its own Invoke once a reply has arrived or on the
	/// third call, so calls one and two send requests and call three stops; offline it loads local
	/// questions straight away.
	/// </summary>
	void GETQuestion()
	{
		if (GameSetting.isOnline ()) 
		{
			getCallCount ++;
			print ("Getting Question attempt : " + getCallCount);
			
			if (getCallCount > 2 || isGETSuccess)
			{
				CancelInvoke("GETQuestion");
				Debug.Log("Canceled Invoke");
				return;
			}			
			
			// An empty code is stored as a fixed development code, so later reads, including the
			// result post, use it as well.
			if (PlayerPrefs.GetString("X-game-code") == string.Empty)
			{
				PlayerPrefs.SetString("X-game-code", "devtest01"); // DEV : student
			}
			
			string strURL = GameSetting.DOMAIN_NAME + GETQuestionUrl;
			
			Dictionary<string,string> headers = new Dictionary<string,string>();
			headers.Add("X-game-code", PlayerPrefs.GetString("X-game-code"));
			
			WWW www = new WWW(strURL, null, headers);
			
			StartCoroutine(wwwGETQuestion(www));
		}else
		{
			useLocalData();
		}
	}

	/// <summary>
	/// Deserializes the local question JSON for this planet and difficulty; a status other than
	/// "success" is logged on screen, and both score displays show "Offline".
	/// </summary>
	void useLocalData()
	{
		Debug.Log("Use LocalData");
		string localData = GameSetting.GetLocalData (planetID, playerCurrentDifficulty);
		sQuestions = JsonConvert.DeserializeObject<JsonResponseP0000>(localData);

		if (sQuestions.status.ToString() != "success") 
		{
			NGUIDebug.Log("Not able to get local Data "+ planetID);
		}
		lblHighScore.GetComponent<UILabel>().text = "Offline";
		panelResultPage.GetComponent<ResultPageScript>().setWorldScore("Offline");
	}

	/// <summary>
	/// With two requests possibly in flight, the first to finish wins and a later one exits here;
	/// isGETSuccess is set even on error, so an error reply also ends the attempts and falls back
	/// to local data.
	/// </summary>
	IEnumerator wwwGETQuestion(WWW www)
	{
		Debug.Log("Getting Question...");
		yield return www;
		
		if(isGETSuccess)
			yield break;

		isGETSuccess = true;
		print ("isGETSuccess : " + isGETSuccess);

		if (www.error == null) {
			// success
			Debug.Log( www.text );	
			
			sQuestions = JsonConvert.DeserializeObject<JsonResponseP0000>(www.text);

			Debug.Log("question count = " + sQuestions.data.questions.Count);
			// An empty top-score list shows "0" as the high score.
			if(sQuestions.data.planet_top_score.Count != 0)
			{
				lblHighScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
			}else
			{
				lblHighScore.GetComponent<UILabel>().text = "0";
			}

			// The loading panel is hidden only on this success path.
			panelLoading.SetActive(false);
			
		} else {
			// error
			Debug.Log("WWW Error: " + www.error);
			Debug.Log ("Using Local Data");

			useLocalData();
		}
	}

	/// <summary>
	/// Posts the code typed into txtGameCode as a form field; passing a form makes this a POST.
	/// </summary>
	public void checkGameCodeForMultipleProfile()
	{
		string strURL = GameSetting.DOMAIN_NAME + "game/game-code" + GameUtilZap.ApiVersion;
		
		WWWForm form = new WWWForm();
		form.AddField( "game_code", txtGameCode.text);
		
		WWW www = new WWW(strURL, form);
		
		StartCoroutine(wwwCheckGameCodeForMultipleProfile(www));
	}

	IEnumerator wwwCheckGameCodeForMultipleProfile(WWW www)
	{
		yield return www;
		if (www.error == null) {
			// success
			Debug.Log("post Ok!: " + www.text);
			
			jResponseProfile = JsonConvert.DeserializeObject<JsonResponseMultipleProfileCheckGameCode>(www.text);
			// Both "failed" and "fail" count as rejection, and no profile is added.
			if (jResponseProfile.status == "failed" || jResponseProfile.status == "fail") 
			{
				Debug.Log("jResponseProfile.status Failed");
				yield break;
			}

			GameUtilZap.addOnePlayerProfile(jResponseProfile.data.student_id, jResponseProfile.data.first_name, jResponseProfile.data.last_name, jResponseProfile.data.grade, jResponseProfile.data.total_star, jResponseProfile.data.nick_name1, jResponseProfile.data.nick_name2, jResponseProfile.data.avatar_id);
			
		} else {
			// error
			Debug.Log("post Error: " + www.error);
		}                        
	}
}


/// <summary>
/// Shape of a question response; data.status.difficulty drives the multiplier and questions is
/// indexed by currentQID.
/// </summary>
public class JsonResponseP0000
{
	public string status { get; set; }
	public ResponseDataP0000 data { get; set; }
}

public class ResponseDataP0000
{
	public ResponsePlanetP0000 planet { get; set; }
	public ResponseStatusP0000 status { get; set; }
	public ResponseCoinReward coin_rewards { get; set; }
	public List<ResponsePlanetTopScoreP0000> planet_top_score { get; set; }
	public List<ResponseQuestionsP0000> questions { get; set; }
}

public class ResponsePlanetP0000
{
	public string id { get; set; }
	public string name { get; set; }
	public string description { get; set; }
	public string parameters { get; set; }
	public string question_count { get; set; }
	public ResponseBadgesP0000 badges { get; set; }
}

public class ResponseBadgesP0000
{
	public string speed { get; set; }
	public string accuracy { get; set; }
	public string score_mul_base { get; set; }
	public string score_mul_accuracy { get; set; }
	public string score_mul_speed { get; set; }
}

public class ResponseStatusP0000
{
	public string star { get; set; }
	public string difficulty { get; set; }
	public string top_score { get; set; }
}

public class ResponsePlanetTopScoreP0000
{
	public string nickname1 { get; set; }
	public string nickname2 { get; set; }
	public string avatar { get; set; }
	public string score { get; set; }
}

public class ResponseQuestionsP0000
{
	public string id { get; set; }
	public string patty { get; set; }
	public string greens { get; set; }
	public string cheese { get; set; }
	public string preset_cheese { get; set; }
	public string preset_greens { get; set; }
	public string difficulty { get; set; }
}

/// <summary>
/// Result body serialized and sent as the game_result form field.
/// </summary>
public class JsonResultP0000
{
	public string score { get; set; }
	public string status { get; set; }
	public JSONP0000Badges badges{ get; set; }
	public List<AnswerP0000> answers { get; set; }
}
public class JSONP0000Badges
{
	public string speed { get; set; }
	public string accuracy { get; set; }
}

/// <summary>
/// One per submitted answer; correct is "1" or "0", and answer is userAnswer as text.
/// </summary>
public class AnswerP0000
{
	public string question_id { get; set; }
	public string answer { get; set; }
	public string correct { get; set; }
}
