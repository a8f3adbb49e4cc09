/*
 * Shows the end-of-round result panel for the normal game mode. A caller passes the round's
 * numbers to setScore, which picks a title and a five-step rank ladder from the pid, stores the
 * values in fields and starts the animScore coroutine. animScore then reveals accuracy, score,
 * world high score, rank, badges and coin rewards one after another, with tweens and sounds. Last,
 * it shows the OK button that Start hid. The other public methods are button handlers that leave
 * through SceneTransition, clearing practice mode where they reload or return to the main menu.
 * The fields written in setScore are how it hands the round's results to animScore, so they must
 * all be set before the coroutine starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;

/// <summary>
/// The inspector-wired labels and objects come first; the private fields further down hold one
/// round's results between setScore and animScore.
/// </summary>
public class ResultPageScript_Normal : MonoBehaviour {
	public GameObject lblScoreObj;
	public UILabel lblScore;
	public GameObject lblAccuracyObj;
	public UILabel lblAccuracy;
	public GameObject lblRankObj;
	public UILabel lblRank;
	public GameObject badgeSpeed;
	public GameObject badgeAccuracy;
	public UILabel lblGameTitle;

	/// <summary>
	/// Scene names are set in the inspector and passed as they are to SceneTransition by the
	/// handlers below.
	/// </summary>
	public string mainMenuName;
	public string transitionSceneName;
	public string area51MenuName;
	public string quizMenuName;

	public GameObject panelYouGotAStar;
	public GameObject lblWorldScore;
	public GameObject okButtonObject;
	public GameObject[] buttons;
	/// <summary>
	/// Set by SetUpRankName to exactly five names; animScore indexes it from 0 up to _rank, so
	/// _rank must stay within 0 to 4.
	/// </summary>
	private string[] _rankName;

	/// <summary>
	/// _score is forced to 0 in setScore whenever _accuracy is 0.
	/// </summary>
	private int _accuracy, _score, _rank;

	public AudioClip s_lock;
	public AudioClip s_rank;
	public AudioClip s_stat;
	public AudioClip s_star;
	public AudioClip s_badge;

	private int _currentDifficulty;
	public GameObject lblNewHighScoreTitle;

	//coin reward part
	public GameObject firstWin;
	public GameObject win;
	public GameObject lblWinReward;
	public GameObject lblWinOfTheDay;
	public UILabel lblTotalCoinEarned;
	private int _winReward;
	private int _firstWinOfTheDayReward;
	/// <summary>
	/// Running total that the coin counter counts up to: the pass reward is added first, then the
	/// first-win reward on top of it.
	/// </summary>
	private int _totalCoinEarned;
    private bool _isBadgeSpeed, _isBadgeAccuracy, _isPassed;

    private string _gameTitle;
    private string _nextPlanetSpriteName;
    private string _nextSceneName;
    /// <summary>
    /// Parsed from the string given to setScore. It keeps its previous value (0 on a new component)
    /// when that string is Offline or Practice, so then any positive score counts as a new high
    /// score.
    /// </summary>
    private int _worldHighScore;
	// Use this for initialization
	void Start () {
		//to adjust panel to be located at center & behind pause btn after changing pause btn to using 3D btn
		GameObject ngui_camera = GameObject.FindGameObjectWithTag ("NGUICamera");
		// FindGameObjectWithTag returns null when no object carries the tag, and the GetComponent
		// call would then throw, so the scene needs a tagged camera with a UICamera.
		UICamera.EventType eventType = ngui_camera.GetComponent<UICamera> ().eventType;
		if (eventType == UICamera.EventType.UI_3D || eventType == UICamera.EventType.World_3D) {
			Vector3 result_panel_pos = transform.position;
			// Only the depth changes; x and y stay as placed.
			result_panel_pos.z = GameSetup.Z_POSITION_OF_PANEL_RESULT_PAGE;
			transform.position = result_panel_pos;
		}

		_gameTitle = "The Game";
		// The OK button stays hidden until animScore turns it on as its last visible step.
		okButtonObject.SetActive (false);
	}

	void OnEnable(){
		// Each time the panel is enabled it pops in from zero scale to full size over 0.1 s.
		transform.localScale = Vector3.zero;
		TweenScale.Begin (gameObject, 0.1f, Vector3.one);
	}

	public void restart () {
		Debug.Log("Restart");
		// Practice mode is switched off before the current scene reloads, so the reloaded round
		// runs outside practice mode.
		if(DifficultySelectorScript.isPracticeMode) {
			DifficultySelectorScript.isPracticeMode = false;	
		}
		SceneTransition.Instance.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void backToMainMenu(){
		if(DifficultySelectorScript.isPracticeMode) {
			DifficultySelectorScript.isPracticeMode = false;	
		}

		SceneTransition.Instance.LoadScene(mainMenuName);
	}

	public void nextScene () {
		print ("loading nextSceneName : " + _nextSceneName);
		// In practice mode nothing loads and the flag stays set; a null or empty next-scene name
		// falls back to the main menu.
		if (DifficultySelectorScript.isPracticeMode) {
			Debug.Log ("practice mode, cannot link to any next scene");
		} else if (string.IsNullOrEmpty (_nextSceneName)) {
			Debug.Log ("back main menu");
			SceneTransition.Instance.LoadScene (mainMenuName);
		}
		else {
			Debug.Log ("jump to next planet: " + _nextSceneName);
			SceneTransition.Instance.LoadScene (_nextSceneName);
		}

	}

	// Event Listener Method
	public void OnClickBackMenu()
	{
		// The button is hidden before loading; in a mode other than NORMAL or QUIZ nothing loads
		// and the button stays hidden.
		okButtonObject.SetActive (false);
		if (DataManager.GetSelectedGameMode () == DataManager.GameMode.NORMAL) {
			SceneTransition.Instance.LoadScene(mainMenuName);
		} else if (DataManager.GetSelectedGameMode () == DataManager.GameMode.QUIZ) {
			SceneTransition.Instance.LoadScene(quizMenuName);
		}
	}
		
	// Event Listener Method
	public void OnClickGetStarButton()
	{
		// Only hides the star panel; the OK button and the running animation are not affected.
		panelYouGotAStar.SetActive (false);
	}

	// Event Listener Method
	public void OnClickButtonBackArea51()
	{
		SceneTransition.Instance.LoadScene(area51MenuName);
	} 

	public void setWorldScore(string highScore){
		// Changes only the label text; _worldHighScore, which animScore compares against, keeps
		// its value.
		lblWorldScore.GetComponent<UILabel>().text = highScore;
	}
	

	/// <summary>
	/// Entry point after a round. title must not be null, because the Length check would throw.
	/// currentDifficulty must parse as an int, and so must worldHighScore unless it is Offline or
	/// Practice; otherwise int.Parse throws FormatException. rank must be 0 to 4 because animScore
	/// indexes the five-name ladder with it. This overload activates the panel itself before
	/// starting animScore.
	/// </summary>
	public void setScore(
		string pid,
		int accuracy, int score, int rank,	
		bool isBadgeSpeed,
		bool isBadgeAccuracy,
		bool isPassed,
		string currentDifficulty,
		string title, string[] rankArr,
		string worldHighScore,
		ResponseCoinReward coinReward) {
		
		int tempWinReward = 0;
		int tempWinOfTheDay = 0;

		// A null reward leaves both amounts at 0: a passed round then still shows the win panel
		// with +0, and only the first-win panel is skipped.
		if (coinReward != null) {
			tempWinReward = coinReward.game_pass;
			tempWinOfTheDay = coinReward.game_daily_first;
		}


		Debug.Log("ResultPage set score with Coin Reward");

		RatingPageScript.AddRatingPageCounter();
		// An empty title, the default title or a one-character title such as "A" falls back to a
		// name looked up from pid; any other title is shown as given.
		if (title == string.Empty || title == "The Game" || title.Length < 2) {
			SetUpPlanetName(pid);
		}
		else {
			Debug.Log("Title found. Setting _gameTitle to title (" + title + ")");
			_gameTitle = title;
		}
		// The rank ladder always comes from pid, whatever title was chosen above.
		SetUpRankName (pid);
		lblGameTitle.text = _gameTitle;
		// For zh-CN the label shows the localized form, while _gameTitle keeps the untranslated
		// text.
		if (GameUtilZap.GetSelectedLanguageCode () == "zh-CN") {
			lblGameTitle.text = GameSetting.GetLocalizedString (_gameTitle);
		}
		// The rank label starts on the lowest rank, and animScore steps it up to _rank.
		lblRank.text = _rankName[0];

		lblWorldScore.GetComponent<UILabel>().text = worldHighScore;
		
		_accuracy = accuracy;
		_score = score;
		_rank = rank;

		_isBadgeSpeed = isBadgeSpeed;
		_isBadgeAccuracy = isBadgeAccuracy;
		_isPassed = isPassed;

		_currentDifficulty = int.Parse(currentDifficulty);

		_firstWinOfTheDayReward = tempWinOfTheDay;
		_winReward = tempWinReward;

		// The two sentinel strings are shown on the label above but not parsed.
		if (worldHighScore != "Offline" && worldHighScore != "Practice")
			_worldHighScore = int.Parse (worldHighScore);
		// Zero accuracy forces a zero score, which animScore then shows and compares with the high
		// score.
		if (_accuracy == 0)
			_score = 0;

		// The object has to be active for StartCoroutine to run the animation.
		gameObject.SetActive(true);

		StartCoroutine(animScore());
	}

	/// <summary>
	/// Same steps as the overload above, for the nested reward type, except that it does not
	/// activate the object. The caller must have the panel active already, because StartCoroutine
	/// does not start a coroutine on an inactive object.
	/// </summary>
	public void setScore(
		string pid,
		int accuracy, int score, int rank,	
		bool isBadgeSpeed,
		bool isBadgeAccuracy,
		bool isPassed,
		string currentDifficulty,
		string title, string[] rankArr,
		string worldHighScore, 
		GameManager_ZapZapMath.ResponseCoinReward coinReward) {
		
		int tempWinReward = 0;
		int tempWinOfTheDay = 0;

		if (coinReward != null) {
			tempWinReward = coinReward.game_pass;
			tempWinOfTheDay = coinReward.game_daily_first;
		}
	


		Debug.Log("ResultPage set score with Coin Reward");

		RatingPageScript.AddRatingPageCounter();
		if (title == string.Empty || title == "The Game" || title.Length < 2) {
			SetUpPlanetName(pid);
		}
		else {
			Debug.Log("Title found. Setting _gameTitle to title (" + title + ")");
			_gameTitle = title;
		}
		SetUpRankName (pid);
		lblGameTitle.text = _gameTitle;
		if (GameUtilZap.GetSelectedLanguageCode () == "zh-CN") {
			lblGameTitle.text = GameSetting.GetLocalizedString (_gameTitle);
		}
		lblRank.text = _rankName[0];

		lblWorldScore.GetComponent<UILabel>().text = worldHighScore;
		
		_accuracy = accuracy;
		_score = score;
		_rank = rank;

		_isBadgeSpeed = isBadgeSpeed;
		_isBadgeAccuracy = isBadgeAccuracy;
		_isPassed = isPassed;

		_currentDifficulty = int.Parse(currentDifficulty);

		_firstWinOfTheDayReward = tempWinOfTheDay;
		_winReward = tempWinReward;


		if (worldHighScore != "Offline" && worldHighScore != "Practice")
			_worldHighScore = int.Parse (worldHighScore);
		if (_accuracy == 0)
			_score = 0;

		StartCoroutine(animScore());
	}

	/// <summary>
	/// Reveals the stored results in a fixed order: accuracy, score with the high-score check,
	/// rank, badges, coins, star panel, then the OK button. Each counter starts low, adds a random
	/// step each tick and then snaps to the exact value, so the number left on screen is exact even
	/// when a step overshoots.
	/// </summary>
	IEnumerator animScore()
	{
		float scoreMultiplier = 0;

		int tempTotalCoin = 0;
        // The score counter starts at half the score. For example, 1000 starts at 500 and climbs
        // by 100 to 199 per tick, reaching the end in three to five ticks.
        int tempScore  = (int)((float)_score * 0.5);
		int tempAccuracy = 0;
		int tempRank = 0;

		yield return new WaitForSeconds(0.5f);
		while (tempAccuracy < _accuracy)
        {
			lblAccuracy.text = tempAccuracy.ToString()+"%";
			// Int Random.Range excludes its upper bound, so each step is 0 to 9 and can be 0; the
			// 0.001 s wait still lasts at least one frame.
			tempAccuracy += UnityEngine.Random.Range(0, 10);
			yield return new WaitForSeconds(0.001f);
			GetComponent<AudioSource>().PlayOneShot(s_stat);
		}
		lblAccuracy.text = _accuracy.ToString() + "%";
		TweenScale.Begin(lblAccuracyObj, 0.3f, new Vector3(1.5f, 1.5f, 1.5f));			
		yield return new WaitForSeconds(0.3f);
		TweenScale.Begin(lblAccuracyObj, 0.3f, Vector3.one);
		yield return new WaitForSeconds(0.3f);
		while (tempScore < _score)
        {
			lblScore.text = tempScore.ToString();
			tempScore += UnityEngine.Random.Range(100, 200);
			yield return new WaitForSeconds(0.001f);
			GetComponent<AudioSource>().PlayOneShot(s_stat);
		}
		lblScore.text = _score.ToString();
		TweenScale.Begin(lblScoreObj, 0.3f, new Vector3(1.5f, 1.5f, 1.5f));
		// Compared with the stored _worldHighScore, not with the label. A higher score replaces
		// the label text and shows the new-high-score title.
		if (_score > _worldHighScore)
        {			
			lblWorldScore.GetComponent<UILabel>().text = _score.ToString();
			lblNewHighScoreTitle.SetActive (true);
			TweenScale.Begin(lblWorldScore, 0.25f, new Vector3(1.1f, 1.1f, 1.1f));
			yield return new WaitForSeconds(0.25f);
			TweenScale.Begin(lblWorldScore, 0.25f,  Vector3.one);
		}

		yield return new WaitForSeconds(0.3f);
		TweenScale.Begin(lblScoreObj, 0.3f, Vector3.one);			
		yield return new WaitForSeconds(0.3f);
		// WaitForSeconds runs on scaled time, so the waits that follow depend on this value.
		Time.timeScale = 1;
		// With _rank 3 the loop shows names 0, 1 and 2, and the line after it shows name 3; with
		// _rank 0 the loop is skipped.
		while (tempRank < _rank)
        {
			lblRank.text = _rankName[tempRank];
			tempRank = tempRank + 1;
			TweenScale.Begin(lblRankObj, 0.3f, new Vector3(1.2f, 1.2f, 1.2f));
			yield return new WaitForSeconds(0.2f);
			TweenScale.Begin(lblScoreObj, 0.3f, Vector3.one);
			GetComponent<AudioSource>().PlayOneShot(s_rank);
		}
		lblRank.text = _rankName[_rank];
		TweenScale.Begin(lblRankObj, 0.3f, new Vector3(1.6f, 1.6f, 1.6f));
		yield return new WaitForSeconds(0.2f);
		TweenScale.Begin(lblRankObj, 0.2f, Vector3.one);

		// Each badge is shown only when its flag was passed to setScore; the half-second wait
		// between them runs either way.
		if (_isBadgeSpeed)
		{
			badgeSpeed.SetActive (true);
			TweenScale.Begin(badgeSpeed, 0.3f, new Vector3(1.5f, 1.5f, 1.5f));
			yield return new WaitForSeconds(0.3f);
			TweenScale.Begin(badgeSpeed, 0.3f, Vector3.one);
			GetComponent<AudioSource>().PlayOneShot(s_badge);
		}

		yield return new WaitForSeconds(0.5f);

		if (_isBadgeAccuracy)
		{
			badgeAccuracy.SetActive (true);
			TweenScale.Begin(badgeAccuracy, 0.3f, new Vector3(1.5f, 1.5f, 1.5f));
			yield return new WaitForSeconds(0.3f);
			TweenScale.Begin(badgeAccuracy, 0.3f, Vector3.one);

			GetComponent<AudioSource>().PlayOneShot(s_badge);
		}

        yield return new WaitForSeconds(0.85f);
		Debug.Log ("Earn coins animation");
		// Coin panels run only for a passed round; if it was not passed, the total label keeps
		// whatever it held.
		if (_isPassed) {
			_totalCoinEarned += _winReward;

			lblWinReward.GetComponent<UILabel> ().text = "+" + _winReward.ToString();
			lblWinOfTheDay.GetComponent<UILabel> ().text = "+" + _firstWinOfTheDayReward.ToString();

			// The win panel bounces in to the origin, the counter runs, then the panel bounces off
			// to x -2000 and fades out.
			UITweener tween = TweenPosition.Begin (win, 0.25f, Vector3.zero);
			tween.method = UITweener.Method.BounceIn;
			yield return new WaitForSeconds (0.85f);

			// Each tick writes the running value and then, after the wait, the final total, so the
			// label always ends on _totalCoinEarned; steps of 0 to 7 can be 0.
			while (tempTotalCoin < _totalCoinEarned) {
				lblTotalCoinEarned.text = tempTotalCoin.ToString ();
				tempTotalCoin += UnityEngine.Random.Range (0, 8);
				yield return new WaitForSeconds (0.001f);
				GetComponent<AudioSource> ().PlayOneShot (s_stat);
				lblTotalCoinEarned.text = _totalCoinEarned.ToString ();
			}

			UITweener tween2 = TweenPosition.Begin (win, 0.25f, new Vector3 (-2000f, 0, 0));
			tween2.method = UITweener.Method.BounceOut;

			TweenAlpha.Begin (win, 0.4f, 0, 0f);
		}
	
		// tempTotalCoin carries over from the first counter, so this one continues from there.
		// With rewards 10 and 5, it counts on from at least 10 to at least 15.
		if (_firstWinOfTheDayReward != 0 && _isPassed) {

			_totalCoinEarned += _firstWinOfTheDayReward;

			UITweener tween4 = TweenPosition.Begin (firstWin, 0.25f, Vector3.zero);
			tween4.method = UITweener.Method.BounceIn;

			yield return new WaitForSeconds (0.85f);

			while (tempTotalCoin < _totalCoinEarned) {
				lblTotalCoinEarned.text = tempTotalCoin.ToString ();
				tempTotalCoin += UnityEngine.Random.Range (0, 8);
				yield return new WaitForSeconds (0.001f);
				GetComponent<AudioSource> ().PlayOneShot (s_stat);
				lblTotalCoinEarned.text = _totalCoinEarned.ToString ();
			}
		
			UITweener tween3 = TweenPosition.Begin (firstWin, 0.25f, new Vector3 (-2000f, 0, 0));
			tween3.method = UITweener.Method.BounceOut;

			TweenAlpha.Begin(firstWin, 0.4f, 0, 0f);
	
		}
		yield return new WaitForSeconds (0.85f);
		TweenScale.Begin (lblTotalCoinEarned.gameObject, 0.25f, new Vector3(1.1f, 1.1f, 1.1f));
		yield return new WaitForSeconds (0.25f);
		TweenScale.Begin (lblTotalCoinEarned.gameObject, 0.5f, Vector3.one);
		// The star panel appears only when the getNewStar preference holds 1; it is read here and
		// not written.
		var isPassInt = PlayerPrefs.GetInt("getNewStar", 0);
		if (isPassInt == 1)
		{
			Debug.Log("star panel animation doing");
			
		panelYouGotAStar.SetActive(true);
		panelYouGotAStar.GetComponent<UIPanel>().alpha = 1.0f;						

			GetComponent<AudioSource>().PlayOneShot(s_star);
		}
		yield return new WaitForSeconds(0.5f);
			// The OK button hidden in Start is shown only after every step above has run.
			okButtonObject.SetActive (true);

		print ("Done");
		
		// Repeats the earlier high-score comparison only to log the outcome.
		if (_score > _worldHighScore)
        {
			print ("New HighScore!");
		}
		else
        {
			print ("Not able to beat highscore");
		}


	}

	/// <summary>
	/// Maps a pid string to a display title by exact match. Several ids share one title through
	/// stacked cases, and an unknown id logs and sets the same default title that setScore treats
	/// as missing.
	/// </summary>
	private void SetUpPlanetName(string pid) {
		Debug.Log ("running SetUpPlanetName function");
		switch (pid) {
			case "112":
				_gameTitle = "Sushi-San";
			break;
			case "150":
				_gameTitle = "Speedy Sushi-San";
			break;
			case "502":
				_gameTitle = "Sushi Shape";
			break;
			case "503":
				_gameTitle = "Sushi Star";
			break;

			case "115":
				_gameTitle = "Space Shuttle 3";
			break;
			case "106":
				_gameTitle = "Space Shuttle 2";
			break;
			case "157":
				_gameTitle = "Space Taxi";
			break;
			case "103":
				_gameTitle = "Speed Taxi";
			break;
			case "505":
				_gameTitle = "Speed Taxi: K";
			break;
			case "504":
				_gameTitle = "Space Taxi: K";
			break;

			case "107":
				_gameTitle = "Mega Builder";
			break;
			case "108":
				_gameTitle = "Mega Quick Builder";
			break;
			case "130":
				_gameTitle = "Super Quick Builder";
			break;
			case "156":
				_gameTitle = "Super Builder";
			break;

			case "166":
				_gameTitle = "Amber Collect X";
			break;
			case "167":
				_gameTitle = "Quick Collect X";
			break;
			case "141":
				_gameTitle = "Correct Collector 2";
			break;
			case "102":
				_gameTitle = "Correct Collector 1";
			break;
			case "189":
				_gameTitle = "X Corrector";
			break;
			case "111":
				_gameTitle = "Shape Collector";
			break;
			case "147":
				_gameTitle = "Time Corrector";
			break;
			case "148":
				_gameTitle = "Quick Time Corrector";
			break;

				case "104":
				case "155":
					_gameTitle = "Riddle Me This";
					break;

			case "152":
				_gameTitle = "Fast Gears! Fraction 2";
			break;
			case "168":
				_gameTitle = "Gears! Fraction 2";
			break;
			case "114":
				_gameTitle = "Gears! More Or Less";
			break;
			case "118":
				_gameTitle = "Gears! Rational";
			break;
			case "134":
				_gameTitle = "Gears! Fraction+";
			break;
			case "140":
				_gameTitle = "Gears! Fraction±";
			break;

			case "119":
				_gameTitle = "Hexcavation";
			break;
			case "172":
				_gameTitle = "Hexcavation X";
			break;
			case "109":
				_gameTitle = "Hexcavations Ω";
			break;
			case "133":
				case "191":
					_gameTitle = "Number Hive";
					break;

			case "113":
				_gameTitle = "Add Them Up";
			break;

			case "123":
				_gameTitle = "Tap Hundreds";
			break;
			case "131":
				_gameTitle = "Tap Thousands";
			break;
			case "105":
				_gameTitle = "Tap Tens";
			break;
			case "501":
				_gameTitle = "Tap Ones";
			break;
				case "117":
				case "192":
					_gameTitle = "Tap Trouble";
					break;

			case "153":
				_gameTitle = "Burger Basic";
			break;
			case "154":
				_gameTitle = "Burger Builder";
			break;
			case "173":
				_gameTitle = "Busy Burger Basic";
			break;
				case "174":
				case "175":
					_gameTitle = "Busy Burger Builder";
					break;
				case "176":
				case "183":
					_gameTitle = "Burger Tower";
					break;

			case "165":
				_gameTitle = "Space Farm";
			break;

				case "143":
					_gameTitle = "Gem Scanner ++";
					break;
			case "137":
				_gameTitle = "Gem Scanner +";
			break;
			case "128":
				_gameTitle = "Gem Scanner";
			break;

			case "135":
				_gameTitle = "Charge Up";
			break;
			case "136":
				_gameTitle = "Fast Charge";
			break;
			case "142":
				_gameTitle = "Fast Power Balance";
			break;
			case "171":
				_gameTitle = "Power Balance";
			break;
			case "169":
				_gameTitle = "Power Up";
			break;
			case "170":
				_gameTitle = "Power Down";
			break;

			case "149":
				_gameTitle = "Tick Tock";
				break;
				case "151":
                    _gameTitle = "Time Out";
                    break;
                case "145":
                    _gameTitle = "Telling Time";
                    break;
                case "146":
                    _gameTitle = "Digital Time";
                    break;

			case "120":
				_gameTitle = "Cell Cloning";
			break;
			case "121":
				_gameTitle = "Orb Oracle";
			break;
			case "110":
				_gameTitle = "Magic Mix";
			break;
				case "132":
				case "190":
					_gameTitle = "Magnificent Mix";
					break;
			case "116":
				_gameTitle = "Shape Sage";
				break;
			case "129":
				_gameTitle = "Rescue Line";
				break;
			case "138":
				_gameTitle = "Fraction Line";
				break;
			case "139":
				_gameTitle = "Fast Fraction Line";
				break;

			case "124":
				_gameTitle = "Smart Shopping";
				break;
			case "125":
				_gameTitle = "MONEY DONT KNOW ID";
				break;

				case "185":
				_gameTitle = "Angle Align";
				break;

			case "225":
				_gameTitle = "Comradinate";
				break;

			default:
				Debug.Log("NO GAME TITLE FOUND");
				_gameTitle = "The Game";
			break;
		}
	}

	/// <summary>
	/// Picks a five-name rank ladder for a pid. Every branch, default included, builds exactly five
	/// names, which keeps indexes 0 to 4 valid for animScore. Ids with no case here get the default
	/// ladder, even when SetUpPlanetName gives them a title.
	/// </summary>
	private void SetUpRankName(string pid) {	
		Debug.Log ("running SetUpRankName function");
		switch (pid) {
			case "112":
			case "150":
			case "502":
			case "503":
			_rankName = new string[] {"Sushi Starter", "Sushi Apprentice", "Sushi Junior", "Sushi Senior","Sushi Master"};
			break;

			case "115":
			case "106":
			case "157":
			case "103":
			case "505":
			case "504":
			_rankName = new string[] {"Baggage Handler", "Ground Patrol", "Space Steward", "Co-Pilot","Chief Pilot"};
			break;

			case "107":
			case "108":
			case "130":
			case "156":
			_rankName = new string[] {"Temp Worker", "Cement Mixer", "Brick Layer", "Junior Engineer","Senior Engineer"};
			break;

			case "166":
			case "167":
			case "141":
			case "102":
			case "189":
			case "111":
			case "147":
			case "148":
			_rankName = new string[] {"Minor Collector", " Hobbyist Major", " Collector ", "Enthusiast ","True Collector"};
			break;

			case "104":
			case "155":
			_rankName = new string[] {"Beginner", "Rookie", "Captain", "Ranger","Champion"};
			break;

			case "152":
			case "168":
			case "114":
			case "118":
			case "134":
			case "140":
			_rankName = new string[] {"Explorer", "Puzzle Solver", "Fortune Seeker", "Treasure Hunter","Treasure Raider"};
			break;

			case "119":
			case "172":
			case "109":
			case "133":
			case "191":
			_rankName = new string[] {"Fresh", "In Training", "Rookie", "Champion","Ultimate Achiever"};
			break;

			case "113":
			_rankName = new string[] {"Beginner", "Rookie", "Captain", "Ranger","Champion"};
			break;

			case "123":
			case "131":
			case "105":
			case "501":
			case "117":
			_rankName = new string[] {"TENderfoot", "TENtative", "TENant", "TENable","TenACEious"};
			break;

			case "153":
			case "154":
			case "173":
			case "174":
			case "175":
			case "176":
			case "183":
			_rankName = new string[] {"Janitor", "Meat Packer", "Burger Flipper", "Chief Sauce","Flip Master"};
			break;

			case "165":
			_rankName = new string[] {"Farm Runner", "Fruit Picker", "Farmhand", "Tractor Operator","Farm Manager"};
			break;

			case "143":
			case "137":
			case "128":
			_rankName = new string[] {"Amber Appraiser", "Opal Appraiser", "Quartz Appraiser", "Topaz Appraiser","Diamond Appraiser"};
			break;

			case "135":
			case "136":
			case "142":
			case "171":
			case "169":
			case "170":
			_rankName = new string[] {"Nickel Cadmium", "Nickel-Metal Hydride", "Lead Acid", "Lithium Ion","Lithium Polymer"};
			break;

			case "149":
			case "151":
			case "145":
			case "146":
			_rankName = new string[] {"Time Keeper", "Chronos", "Dark Chronos", "Space Bender","Time Master"};
			break;

			case "120":
			_rankName = new string[] {"Janitor", "Student", "Lab Worker", "Assistant Technician","Lab Technician"};
			break;

			case "121":
			case "110":
			case "132":
			case "116":
			_rankName = new string[] {"Initiate", "Disciple", "Enlightened", "Mastered","Ascended"};
			break;

			case "129":
			case "138":
			case "139":
			_rankName = new string[] {"Rescue Rancher", "Rookie Rescuer ", "Rescue Racer ", "Resident Rescuer","Rescue Ranger"};
			break;

			case "124":
			_rankName = new string[] {"Beginner", "Rookie", "Captain", "Ranger","Champion"};
			break;

			case "125":
			_rankName = new string[] {"Beginner", "Rookie", "Captain", "Ranger","Champion"};
			break;

			case "185":
			_rankName = new string[] {"In Training", "Rookie Aligner", "Junior Technician", "Senior Specialist","Master Mechanic"};
			break;

			case "225":
			_rankName = new string[] {"Star Gazer", "Star Finder", "Star Mapper", "Star Player","Interstellar Ace"};
			break;

			default:
			_rankName = new string[] {"Beginner", "Rookie", "Captain", "Ranger","Champion"};
			break;
		}
	}
}
