/*
 * Runs a burger-ratio round: it fetches questions from the server, lets the player stack three
 * shuffled food types onto a burger, and reduces both the player's counts and the target counts by
 * their common factor. The two reduced ratios are compared as text. The flow is Start →
 * GETQuestion → ConvertedReturnGETJSON (tutorial confirm) → Panel_ToGame or Panel_ToTutorial →
 * SetQuestion → SetPresetAnswers → Add* buttons → SubmitAnswer → animSubmit and NextQuestion,
 * which loops back to SetQuestion. Once currentQID reaches numOfQuestions, or a wrong answer comes
 * in accuracy mode, endAnim posts the result. The per-food counts, gcf/flagAlt, the pool lists and
 * questionStart (which gates Update) are shared by all of these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class P11_GameManagerScript : MonoBehaviour {

	public string gameTitle = "Burger Builder";
	/// <summary>
	/// Passed with gr.rank to the result page in endAnim.
	/// </summary>
	public string[] rankNameArr = new string[5]{"Janitor", "Meat Packer", "Burger Flipper", "Chief Sauce", "Flip Master"};

	/// <summary>
	/// Compared as text: "153" and "154" turn the timer off, and "183" (below difficulty 3), "153",
	/// "173" and "174" use a two-part ratio.
	/// </summary>
	public string planetID;
	public GameSetting.GameTypeID gameTypeID;
	private string playerCurrentDifficulty;

	/// <summary>
	/// SetQuestion ends the game once currentQID reaches this count.
	/// </summary>
	public int numOfQuestions = 5;

	public GameObject panelResultPage;
	public GameObject panelTutorial;
	public GameObject panelGUI;
	public GameObject panelStory;
	public GameObject panelFeedback;
	public GameObject panelGame;
	public GameObject panelPauseMenu;
	public GameObject progressBarPanel;
	public GameObject panelLoading;
	public GameObject pauseButton;

	public GameObject lblWorldScore;
	public GameObject lblPlayerScore;

	public AudioClip s_Hit;
	public AudioClip s_Hit2;
	public AudioClip s_Submit;
	public AudioClip s_Reset;
	public AudioClip s_Key;
	public AudioClip s_BGM;
	public AudioClip s_Win;
	public AudioClip s_Lose;

	private int currentQID = 0;
	private int userCorrectCount = 0;

	private JsonResponseP183 sQuestions;

	/// <summary>
	/// Counts down in Update while gameStart is set, and is passed to the result calculation; it
	/// stops decrementing at or just below zero.
	/// </summary>
	private float timeBonus = 240f;

	private int userScore = 0;
	private int userAccuracy = 0;

	private GameObject clone;

	public GameObject timerFiller;
	public GameObject minion;
	public GameObject bgmObj;
	public GameObject lblFoodScore;
	public GameObject lblFoodBonus;
	private float multiplier = 0f;

	private bool isAcquiredSpeedBadge = false;
	private bool isAcquiredAccuracyBadge = false;
	private bool isPassed = false;
	private int rank = 0;

	public Animator tutAnim;

	public Sprite[] storyCardSpriteArray;

	public int difficulty;

	public GameObject cheese;
	public GameObject ratio;
	public GameObject mainBurger;
	public GameObject spawnPoint;
	public GameObject questionObj;
	public GameObject submitObj;
	public GameObject[] tutorialObjs;

	/// <summary>
	/// Largest common factor of the player's current counts; DisplayRatio divides by it only when
	/// flagAlt is 1.
	/// </summary>
	private int gcf;
	private int flagAlt = 0;
	/// <summary>
	/// Pieces on the burger; used for tween height, the MoveDown threshold and sound alternation.
	/// Update overwrites it every frame with the sum of the three counts.
	/// </summary>
	private int totalStacks = 0;

	/// <summary>
	/// Points for the current question, +100 per piece while timed; added to actualFoodScore only
	/// when the answer is correct.
	/// </summary>
	private int foodScore = 0;
	private int actualFoodScore = 0;
	private int cheeseNum = 0;
	private int pattyNum = 0;
	private int greensNum = 0;
	/// <summary>
	/// Reduced counts shown in the ratio label.
	/// </summary>
	private int simCheese = 0;
	private int simPatty = 0;
	private int simGreen = 0;

	/// <summary>
	/// Permuted in place by ShuffleNumbers; the first three entries pick the FoodType values, so it
	/// needs at least three entries.
	/// </summary>
	public int[] shuffleNumbers;

	/// <summary>
	/// Target counts of the current question; SubmitAnswer compares their sum with totalStacks to
	/// choose the feedback.
	/// </summary>
	private int questCheese = 0;
	private int questPatty = 0;
	private int questGreens = 0;

	private UILabel gIndiText;
	private UILabel pIndiText;
	private UILabel cIndiText;

	/// <summary>
	/// Resource names of the chosen foods, also matched by substring against pooled object names in
	/// BackToPool.
	/// </summary>
	private string foodName01 = "";
	private string foodName02 = "";
	private string foodName03 = "";
	private int foodNum01 = 0;
	private int foodNum02 = 0;
	private int foodNum03 = 0;

	/// <summary>
	/// SetPresetAnswers does nothing until this is true.
	/// </summary>
	private bool tutEnd = false;
	private bool gameStart = false;

	/// <summary>
	/// Built in SetQuestion, then replaced by FindQuestHCF with the reduced form before CheckAnswer
	/// compares it with the ratio label.
	/// </summary>
	private string question;
	private string answerString;
	private string postAnswerString;

	private string diffLow;
	private string diffHigh;

	private GameObject backToPool;
	private P11_ObjectPooling foodPool;
	private UILabel ratioLabel;

	/// <summary>
	/// Counts down from timerAmount; the fill maps 31→full and 1→empty, and a submit is forced
	/// below 0.5.
	/// </summary>
	private float timer;
	private Vector3 initialPos;
	/// <summary>
	/// Seconds since the last food was added; after 2 the score labels' tweens are reset.
	/// </summary>
	private float fadeOutTimer;

	/// <summary>
	/// Gates all per-frame work in Update and turns off while an answer is being processed.
	/// </summary>
	public bool questionStart;
	public bool skipTut;

	public P11_ArrowIndicatorScript gIndicator;
	public P11_ArrowIndicatorScript pIndicator;
	public P11_ArrowIndicatorScript cIndicator;

	public Sprite topBunSprite;

	//input Audio_Source from Canvas. Used to toggle between active/inactive.
	public GameObject timerAudioSourceObject;

	private AnswerP183 userAnswerP183 = new AnswerP183 ();
	private NumbersP183 numbersP183 = new NumbersP183 ();
	/// <summary>
	/// One entry per non-tutorial submission, serialized into the result in endAnim.
	/// </summary>
	private List<AnswerP183> userAnswerArr = new List<AnswerP183> ();

	//Story text to display on Panel
	private string[] storyTextArray = {"Hey, kid! You gotta lend us a hand here! Please help us adjust to the ratio!",
		"One of our kitchen crew made a mess of the orders; help us fix them!",
		"We're introducing triple-filler burgers now, and we need your help to make them!",
		"Aargh, one of our crew is messing up the burgers again! Please, help us!",
		"Our crew just can't focus. Help us with the proportions, please."
	};

	//tutorial story text
	private string storyTutorialText = "Put the accurate amount!";

	private string analyticCategory = "Ratio Story";
	private string analyticLabel = "Play Now - Burger Ratio";

	private bool isTimer = true;
	private float timerAmount = 31f;

	//New Int And Bool for Tutorial--Start
	private int int_TutorialInt;
	/// <summary>
	/// While true, SubmitAnswer takes the tutorial path, the timer is frozen and currentQID does
	/// not advance.
	/// </summary>
	private bool bool_TutorialBool;
	public GameObject panel_TutorialConfirm;
	//New Int And Bool for Tutorial-End

	//Tutorial Steps in a List, Input GameObjects in the panel
	public List<GameObject> list_TutorialStepsP11 = new List<GameObject> ();

	/// <summary>
	/// Set by CheckAnswer and read later, after delays, by the submit coroutines and NextQuestion.
	/// </summary>
	private bool correct;
	/// <summary>
	/// Blocks repeated Reset calls until SetPresetAnswers clears it.
	/// </summary>
	private bool isResetting;

	/// <summary>
	/// Pool prefabs must be assigned before InstantiateMaterials; GETQuestion comes last and only
	/// starts the request, so the game continues in ConvertedReturnGETJSON.
	/// </summary>
	private void Start () {

		// With no timer, Add* also stops awarding food score.
		if (planetID == "153" || planetID == "154") {
			isTimer = false;
			timerFiller.gameObject.SetActive (false);
		}

		playerCurrentDifficulty = GameSetting.GetPlanetDiff (planetID);
		
		print ("playerDiff : " + playerCurrentDifficulty);
		timerAudioSourceObject.SetActive(false);
		panelLoading.SetActive(true);

		tutEnd = false;
		initialPos = spawnPoint.transform.position;
		ratioLabel = ratio.GetComponent<UILabel>();
		foodPool = GetComponent<P11_ObjectPooling>();
		currentQID = 0;

		// The fill sprite is only shown again when timing applies.
		if (isTimer) {
			timerFiller.gameObject.SetActive (true);
			timer = timerAmount;
		}

		gIndiText = gIndicator.transform.GetComponentInChildren<UILabel>();
		pIndiText = pIndicator.transform.GetComponentInChildren<UILabel>();
		cIndiText = cIndicator.transform.GetComponentInChildren<UILabel>();

		ShuffleNumbers();

		foodNum01 = shuffleNumbers[0];
		foodNum02 = shuffleNumbers[1];
		foodNum03 = shuffleNumbers[2];

		// FoodType names double as Resources paths for the prefabs.
		foodName01 = ((FoodType)foodNum01).ToString();
		foodName02 = ((FoodType)foodNum02).ToString();
		foodName03 = ((FoodType)foodNum03).ToString();

		// The mapping is greens pool ← first food, patty pool ← second, cheese pool ← third;
		// StackBurgers and BackToPool rely on this order.
		foodPool.greensPrefab = (GameObject)Resources.Load(foodName01);
		foodPool.pattyPrefab = (GameObject)Resources.Load(foodName02);
		foodPool.cheesePrefab = (GameObject)Resources.Load(foodName03);

		foodPool.InstantiateMaterials();

		GETQuestion();
	}

	/// <summary>
	/// Draws without replacement from 0..n-1, so the result is a permutation. With n = 3, picking
	/// index 1 from [0,1,2] gives 1 and leaves [0,2], and so on.
	/// </summary>
	private void ShuffleNumbers () {
		List<int> defaultNumbers = new List<int>(shuffleNumbers.Length);

		for (int i = 0; i < shuffleNumbers.Length; i++) {
			defaultNumbers.Add(i);
		}

		int[] shuffledNumbers = new int[shuffleNumbers.Length];

		for (int i = 0; i < shuffledNumbers.Length; i++) {
			int index = Random.Range(0, defaultNumbers.Count);
			shuffleNumbers[i] = defaultNumbers[index];
			defaultNumbers.RemoveAt(index);
		}
	}

	/// <summary>
	/// Ends the game when the questions are used up; otherwise it loads the current question,
	/// starts preset stacking and sets up the buttons and question text.
	/// </summary>
	private void SetQuestion () {
	
		if (currentQID >= numOfQuestions) {
			Debug.Log("GAMEOVER");
			questionObj.GetComponent<UILabel>().text = "Game Over";
			StartCoroutine(endAnim());
			return;
		}

		print("Patty"+ sQuestions.data.questions[currentQID].preset_patty);
		print("Greens"+ sQuestions.data.questions[currentQID].preset_greens);
		print("Cheese"+ sQuestions.data.questions[currentQID].preset_cheese);
		print(sQuestions.data.questions[currentQID].id);
		
		difficulty = sQuestions.data.questions[currentQID].difficulty;

		StartCoroutine(SetPresetAnswers());
		panelGame.GetComponent<P11_PanelGameScript>().SetFoodForButtons(foodNum01, foodNum02, foodNum03);
		panelGame.GetComponent<P11_PanelGameScript>().SetupQuestionIcons(difficulty);
		panelGame.GetComponent<P11_PanelGameScript>().SetupButtons(difficulty);

		print ("difficulty : " + difficulty);
		print (planetID == "183" && difficulty < 3);

		// && binds tighter than ||, so this reads (planet "183" and difficulty < 3) or "153",
		// "173" or "174". DisplayRatio and FindQuestHCF use the same test so the formats match in
		// the text comparison.
		if (planetID == "183" && difficulty < 3 || planetID == "153" || planetID == "173" || planetID == "174") {
			question = sQuestions.data.questions[currentQID].greens.ToString()+":"+sQuestions.data.questions[currentQID].patty.ToString();
			cIndicator.transform.gameObject.SetActive(false);
		} else {
			question = sQuestions.data.questions[currentQID].greens.ToString()+":"+sQuestions.data.questions[currentQID].patty.ToString() +":"+sQuestions.data.questions[currentQID].cheese.ToString();
		}

		questionObj.GetComponent<UILabel>().text = question;
		questGreens = sQuestions.data.questions[currentQID].greens;
		questCheese = sQuestions.data.questions[currentQID].cheese;
		questPatty = sQuestions.data.questions[currentQID].patty;
		

		// Timer audio is off between questions and is switched back on here.
		if (timerAudioSourceObject.activeSelf != true) {
			timerAudioSourceObject.SetActive (true);
		}
	}

	/// <summary>
	/// Waits 1s, then 1.5s of feedback and 1.5s more; the whole run takes about 4s.
	/// </summary>
	private IEnumerator animSubmit () {

		yield return new WaitForSeconds (1f);

		if (correct) {
			// Food points only count when the answer is correct.
			actualFoodScore += foodScore;

			transform.GetComponent<AudioSource>().PlayOneShot(s_Win);
			panelFeedback.GetComponent<P11_PanelFeedbackScript>().setCorrect();

			yield return new WaitForSeconds(1.5f);
			progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, true);

		} else {
			foodScore = 0;
			transform.GetComponent<AudioSource>().PlayOneShot(s_Lose);
			panelFeedback.GetComponent<P11_PanelFeedbackScript>().setWrong();

			yield return new WaitForSeconds(1.5f);

			progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, false);
		}

		foodScore = 0;
		// Shown score = correct answers × 1000 + banked food points; 3 correct and 1200 food
		// points show 4200.
		lblPlayerScore.GetComponent<UILabel>().text = (userCorrectCount * 1000 + actualFoodScore).ToString();
		yield return new WaitForSeconds(1.5f);

		panelFeedback.GetComponent<P11_PanelFeedbackScript>().setDisable();
	}

	/// <summary>
	/// Waits 0.2s, lays down the question's preset pieces, then enables input.
	/// </summary>
	private IEnumerator SetPresetAnswers () {

		//stops player from adding before preset answers get submitted
		if (tutEnd == true) {
			questionStart = false;
			yield return new WaitForSeconds(0.2f);
			totalStacks = 0;
			pauseButton.SetActive (true);

			greensNum = sQuestions.data.questions [currentQID].preset_greens;
			pattyNum = sQuestions.data.questions [currentQID].preset_patty;
			cheeseNum = sQuestions.data.questions [currentQID].preset_cheese;

			gcf = 1;
			// Trial division from 2 up to the largest count, keeping the largest j that divides
			// all three. Since 0 % j is 0, a zero count never limits it: presets 4, 6, 0 give gcf
			// 2, and all zeros give 1.
			for (int j = 2; j <= greensNum || j <= pattyNum || j <= cheeseNum; j++) {
				if (greensNum % j == 0 && pattyNum % j == 0 && cheeseNum % j == 0) {
					gcf = j;
				}
			}
			// Lets DisplayRatio apply gcf to the presets.
			flagAlt = 1;

			if (sQuestions.data.questions [currentQID].preset_greens > 0 || sQuestions.data.questions [currentQID].preset_patty > 0 || sQuestions.data.questions [currentQID].preset_cheese > 0) {

				for (int i = 0; i < greensNum; i++) {
					StackBurgers (foodName01);
					totalStacks += 1;
				}
				// Short pauses separate the three layers of tweens.
				yield return new WaitForSeconds (0.1f);
				for (int i = 0; i < pattyNum; i++) {
					StackBurgers (foodName02);
					totalStacks += 1;
				}
				yield return new WaitForSeconds (0.1f);
				for (int i = 0; i < cheeseNum; i++) {
					StackBurgers (foodName03);
					totalStacks += 1;
				}
				
			}
			yield return new WaitForSeconds (0.1f);
			// Input and per-frame updates resume only after every preset piece is spawned.
			questionStart = true;
			panelGame.GetComponent<P11_PanelGameScript>().ActivateButtons(true);

			yield return new WaitForSeconds (0.2f);
			pIndicator.goIn = false;
			cIndicator.goIn = false;
			gIndicator.goIn = false;
			// Releases the guard taken in Reset.
			isResetting = false;
		}
	}

	/// <summary>
	/// Waits 2.6s after a submit, then either ends the game or clears the burger and shows the next
	/// question.
	/// </summary>
	private IEnumerator NextQuestion () {
		
		Debug.Log("next question function");
		questionStart = false;
		yield return new WaitForSeconds(2.6f);

		// In accuracy mode a single wrong answer ends the game and zeroes the correct count that is
		// sent to the result calculation.
		if ((!correct) && (gameTypeID == GameSetting.GameTypeID.ACCURACY)) {
			userCorrectCount = 0;
			StartCoroutine(endAnim());
		} else {
			ResetIndicator();
			timer = timerAmount;
			// Advances only while currentQID is below 5 and outside the tutorial, so a tutorial
			// question repeats.
			if (currentQID < 5 && !bool_TutorialBool) {
				currentQID++;
			}
			// Pieces go back to the pool before SetQuestion stacks new presets from it.
			BurgerReset();
			spawnPoint.transform.position = initialPos;
			SetQuestion();

			timerFiller.GetComponent<UI2DSprite>().fillAmount = timer / timerAmount;
		}
	}

	private void OnStoryPanel() {

		panelLoading.SetActive (false);
		panelStory.SetActive (true);

		// Passes the first question's difficulty and the fixed id "183" to the story card.
		panelStory.GetComponent<StoryCardManager>().SetStoryCardVariables(sQuestions.data.questions[0].difficulty, "183", storyCardSpriteArray, storyTextArray, storyTutorialText, 1,analyticCategory, analyticLabel);


	}

	private void Update () {

		// Time spent playing shrinks the bonus passed to the result calculation.
		if (gameStart && (timeBonus > 0)) {
			timeBonus -= Time.deltaTime;
		}

		// Runs once, since tutEnd becomes true here.
		if (tutEnd == false && skipTut) {
			tutAnim.transform.gameObject.SetActive(false);
			panelTutorial.SetActive(false);
			panelGame.GetComponent<UIPanel>().depth = 2;
			tutEnd = true;
			StartCoroutine(SetPresetAnswers());
		}

		if (questionStart) {
			lblFoodScore.GetComponent<UILabel>().text = foodScore.ToString();
			lblPlayerScore.GetComponent<UILabel>().text = (userCorrectCount * 1000 + actualFoodScore).ToString();

			if (isTimer && !bool_TutorialBool) {
				timer -= Time.deltaTime;

				// In the last second the food buttons lock; below 0.5s the submit button is
				// clicked through SendMessage. The submit clears questionStart, which stops this
				// block.
				if (timer < 1f && currentQID < 5) {
					panelGame.transform.GetComponent<P11_PanelGameScript>().ActivateFoodButtons(false);
					if (timer < 0.5) {
						submitObj.GetComponent<UIButton>().SendMessage("OnClick");
					}
				}
			}


			fadeOutTimer += Time.deltaTime;

			// The sum of the player-facing counts overrides the increments made while stacking.
			totalStacks = greensNum+cheeseNum+pattyNum;

			DisplayRatio();

			// Example: timer 16 with timerAmount 31 gives 15/30 = 0.5.
			timerFiller.GetComponent<UI2DSprite>().fillAmount = (timer-1) / (timerAmount-1);

			gIndiText.text = gIndicator.count.ToString();
			pIndiText.text = pIndicator.count.ToString();
			cIndiText.text = cIndicator.count.ToString();

			FadeOut();

			if (fadeOutTimer > 2) {
				ResetFoodScore();
			}
		}
	}

	/// <summary>
	/// Called every frame while a question runs, so the labels fade unless FoodScoreFlyIn restarts
	/// them.
	/// </summary>
	public void FadeOut () {
		lblFoodScore.GetComponent<TweenAlpha>().to = 0;
		lblFoodScore.GetComponent<TweenAlpha>().PlayForward();
		lblFoodBonus.GetComponent<TweenAlpha>().to = 0;
		lblFoodBonus.GetComponent<TweenAlpha>().PlayForward();
	}

	/// <summary>
	/// Restarts the fly-in and alpha tweens and resets fadeOutTimer, so the labels stay up for 2s.
	/// </summary>
	public void FoodScoreFlyIn () {
		lblFoodBonus.GetComponent<TweenPosition>().enabled = true;
		lblFoodBonus.GetComponent<TweenPosition>().PlayForward();
		lblFoodScore.GetComponent<TweenPosition>().enabled = true;
		lblFoodScore.GetComponent<TweenPosition>().PlayForward();
		fadeOutTimer = 0;

		lblFoodScore.GetComponent<TweenAlpha>().ResetToBeginning();
		lblFoodScore.GetComponent<TweenAlpha>().PlayForward();
		lblFoodBonus.GetComponent<TweenAlpha>().ResetToBeginning();
		lblFoodBonus.GetComponent<TweenAlpha>().PlayForward();
	}

	public void ResetFoodScore () {
		lblFoodBonus.GetComponent<TweenPosition>().ResetToBeginning();
		lblFoodScore.GetComponent<TweenPosition>().ResetToBeginning();
		lblFoodScore.GetComponent<TweenAlpha>().ResetToBeginning();
		lblFoodBonus.GetComponent<TweenPosition>().enabled = false;
		lblFoodScore.GetComponent<TweenPosition>().enabled = false;
	}

	/// <summary>
	/// Divides by gcf when greens and patty are both nonzero and flagAlt is set. Counts 4, 6, 2
	/// with gcf 2 show "2:3:1"; counts 0, 3, 0 show "0:3" unreduced.
	/// </summary>
	private void DisplayRatio () {

		simGreen = greensNum;
		simPatty = pattyNum;
		simCheese = cheeseNum;

		if (greensNum != 0 && pattyNum != 0 && cheeseNum != 0 || (greensNum != 0 && pattyNum != 0)) {
			if (flagAlt == 1) {
				simGreen = greensNum/gcf;
				simPatty = pattyNum/gcf;
				simCheese = cheeseNum/gcf;
			}
		}

		if (planetID == "183" && difficulty < 3 || planetID == "153" || planetID == "173" || planetID == "174") {
			ratioLabel.text = simGreen.ToString()+":"+simPatty.ToString();
		} else {
			ratioLabel.text = simGreen.ToString()+":"+simPatty.ToString()+":"+simCheese.ToString();
		}
	}

	/// <summary>
	/// Takes the front object of the matching pool, or a new top bun from Resources, parents it to
	/// mainBurger and tweens it to (totalStacks + 1) × 45 above mainBurger's y. With totalStacks 3
	/// that is y + 180.
	/// </summary>
	private void StackBurgers (string spawnObject) {

		if (spawnObject == "Bun_Top") {
			clone = Instantiate(Resources.Load(spawnObject), spawnPoint.transform.position, Quaternion.identity) as GameObject;
			clone.GetComponent<UI2DSprite>().sprite2D = topBunSprite;
		}

		// These are separate ifs, not else-ifs; the shuffled food names are distinct, so only one
		// matches. The matching pool list must not be empty.
		if (spawnObject == foodName01) {

			clone = foodPool.greens[0];

			clone.transform.localPosition = spawnPoint.transform.position;
			clone.transform.rotation = Quaternion.identity;
			foodPool.greens.RemoveAt(0);
			gIndicator.objectsToFollow.Add(clone);

			// When the drop tween finishes, the indicator count is incremented.
			EventDelegate.Add(clone.GetComponent<TweenPosition>().onFinished, gIndicator.PlusOne);
		}
		if (spawnObject == foodName02) {

			clone = foodPool.patty[0];

			clone.transform.localPosition = spawnPoint.transform.position;
			clone.transform.rotation = Quaternion.identity;
			foodPool.patty.RemoveAt(0);
			pIndicator.objectsToFollow.Add(clone);

			EventDelegate.Add(clone.GetComponent<TweenPosition>().onFinished, pIndicator.PlusOne);
		}
		if (spawnObject == foodName03) {

			clone = foodPool.cheese[0];

			clone.transform.localPosition = spawnPoint.transform.position;
			clone.transform.rotation = Quaternion.identity;
			foodPool.cheese.RemoveAt(0);
			cIndicator.objectsToFollow.Add(clone);

			EventDelegate.Add(clone.GetComponent<TweenPosition>().onFinished, cIndicator.PlusOne);
		}

		if (spawnObject != "Bun_Top") {
			lblFoodScore.GetComponent<TweenScale>().ResetToBeginning();
			lblFoodScore.GetComponent<TweenScale>().PlayForward();
			EventDelegate.Add(clone.GetComponent<TweenPosition>().onFinished, new EventDelegate.Callback(FoodSound));

			// Past five pieces, each landing raises the spawn point so new pieces start above the
			// taller stack.
			if (totalStacks > 5 ) {
				EventDelegate.Add(clone.GetComponent<TweenPosition>().onFinished, new EventDelegate.Callback(MoveDown));
			}
		}

		
		clone.GetComponent<UI2DSprite>().depth = 20;
		clone.transform.parent = mainBurger.transform;
		clone.transform.localScale = new Vector3(1f,1f,1f);
		clone.GetComponent<TweenPosition>().from = spawnPoint.transform.localPosition;
		clone.GetComponent<TweenPosition>().to = new Vector3(0, mainBurger.transform.position.y + (totalStacks + 1) * 45, 0);
		clone.GetComponent<UIPlayTween>().enabled = true;
		clone.SetActive(true);
		clone.GetComponent<TweenPosition>().enabled = true;
		clone.GetComponent<TweenPosition>().ResetToBeginning();

		// Keeps at most 15 children by returning the oldest child to the pool.
		if (mainBurger.transform.childCount > 15) {
			backToPool = mainBurger.transform.GetChild(0).transform.gameObject;
			backToPool.transform.parent = null;
			BackToPool();
		}
	}

	/// <summary>
	/// Reduces the target ratio the same way FindHCF reduces the player's. The loop runs j from 1
	/// until j exceeds all three counts, so flag is always 1 afterwards. Greens 6, patty 4, cheese
	/// 2 give factor 2 and "3:2:1"; all zeros stop at j = 1 with factor 1.
	/// </summary>
	private void FindQuestHCF()	{

		int newA = sQuestions.data.questions[currentQID].greens;
		int newB = sQuestions.data.questions[currentQID].cheese;
		int newC = sQuestions.data.questions[currentQID].patty;

		print("questA : " + newA);
		print("questB : " + newB);
		print("questC : " + newC);

		int flag = 0;
		int j;
		int commonFactor = 1;
		for (j=1; flag == 0; ++j) {
			if (newA % j == 0 && newC % j == 0 && newB % j == 0) {
				commonFactor = j;
			}
			if (j > newA && j > newC && j > newB) {
				flag = 1;
			}
		}

		if (flag == 1) {
			newA = newA/commonFactor;
			newC = newC/commonFactor;
			newB = newB/commonFactor;
		}

		// newA is greens and newC is patty, giving the greens:patty(:cheese) order that
		// DisplayRatio uses.
		if (planetID == "183" && difficulty < 3 || planetID == "153" || planetID == "173" || planetID == "174") {
			question = newA.ToString()+":"+newC.ToString();
		} else {
			question = newA.ToString()+":"+newC.ToString()+":"+newB.ToString();
		}
	}

	/// <summary>
	/// Called after each Add* increments a count. It recomputes the common factor of the three
	/// counts and publishes it through gcf and flagAlt for DisplayRatio.
	/// </summary>
	private void FindHCF ()	{
		
		GetComponent<AudioSource>().PlayOneShot(s_Key);

		int flag = 0;
		int i;
		int commonFactor = 1;
		for (i=1; flag == 0; ++i) {
			if (greensNum % i == 0 && pattyNum % i == 0 && cheeseNum % i == 0) {
				commonFactor = i;
			}
			if (i > greensNum && i > pattyNum && i > cheeseNum) {
				flag = 1;
				flagAlt = flag;
				gcf = commonFactor;
			}
		}
	}

	private void ResetIndicator () {
		gIndicator.ClearList();
		pIndicator.ClearList();
		cIndicator.ClearList();
	}

	/// <summary>
	/// Every child is pooled first and then detached in one call, so the loop never changes the
	/// child list while it iterates.
	/// </summary>
	private void BurgerReset () {

		foreach (Transform child in mainBurger.transform) {
			backToPool = child.gameObject;
			BackToPool();
		}

		mainBurger.transform.DetachChildren ();
	}

	/// <summary>
	/// Undoes StackBurgers' setup: removes callbacks, stops tweens, resets landing state and depth,
	/// then files the object by name into the pool for its food.
	/// </summary>
	private void BackToPool () {

		EventDelegate.Remove(backToPool.GetComponent<TweenPosition>().onFinished, new EventDelegate.Callback(FoodSound));
		EventDelegate.Remove(backToPool.GetComponent<TweenPosition>().onFinished, new EventDelegate.Callback(MoveDown));

		backToPool.GetComponent<UIPlayTween>().enabled = false;
		backToPool.GetComponent<TweenPosition>().enabled = false;
		backToPool.GetComponent<UI2DSprite>().depth = 16;
		backToPool.GetComponent<P11_ChangeSprite>().landed = false;
		backToPool.GetComponent<P11_ChangeSprite>().CheckLand();
		backToPool.SetActive(false);

		if (backToPool.transform.name.Contains (foodName01)) {
			EventDelegate.Remove(backToPool.GetComponent<TweenPosition>().onFinished, gIndicator.PlusOne);
			foodPool.greens.Add(backToPool);
		}
		if (backToPool.transform.name.Contains (foodName02)) {
			EventDelegate.Remove(backToPool.GetComponent<TweenPosition>().onFinished, cIndicator.PlusOne);
			foodPool.patty.Add(backToPool);
		}
		if (backToPool.transform.name.Contains (foodName03)) {
			EventDelegate.Remove(backToPool.GetComponent<TweenPosition>().onFinished, pIndicator.PlusOne);
			foodPool.cheese.Add(backToPool);
		}
	}

	/// <summary>
	/// A plain text comparison, which only works because both sides are reduced and formatted with
	/// the same planet/difficulty test. Target 6:4:2 gives "3:2:1", and so do player counts 6, 4, 2
	/// or 3, 2, 1.
	/// </summary>
	private void CheckAnswer () {

		answerString = ratioLabel.text;

		if (answerString == question) {
			correct = true;
		} else {
			correct = false;
        }
	}

	/// <summary>
	/// The piece is stacked using totalStacks from the last frame, then the count rises and FindHCF
	/// updates the reduction for the next DisplayRatio.
	/// </summary>
	public void AddGreens () {

		if (fadeOutTimer > 1) {
			lblFoodBonus.GetComponent<TweenPosition>().ResetToBeginning();
			lblFoodScore.GetComponent<TweenPosition>().ResetToBeginning();
		}

		if (isTimer) {
			FoodScoreFlyIn ();
			foodScore += 100;
		}

		// Shows the selected food's landing sprite on the minion's second child, and the offsets
		// rearrange the three indicators for this food.
		minion.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = panelGame.GetComponent<P11_PanelGameScript>().foodLandSprites[foodNum01];
		gIndicator.offset = -200;
		pIndicator.offset = 320;
		cIndicator.offset = 450;
		StackBurgers (foodName01);
		greensNum++;
		FindHCF();
	}

	public void AddPatty () {

		if (fadeOutTimer > 1) {
			lblFoodBonus.GetComponent<TweenPosition>().ResetToBeginning();
			lblFoodScore.GetComponent<TweenPosition>().ResetToBeginning();
		}

		if (isTimer) {
			FoodScoreFlyIn ();
			foodScore += 100;
		}

		minion.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = panelGame.GetComponent<P11_PanelGameScript>().foodLandSprites[foodNum02];
		gIndicator.offset = -380;
		pIndicator.offset = 200;
		cIndicator.offset = 450;
		StackBurgers (foodName02);
		pattyNum++;
		FindHCF();
	}

	public void AddCheese () {

		if (fadeOutTimer > 1) {
			lblFoodBonus.GetComponent<TweenPosition>().ResetToBeginning();
			lblFoodScore.GetComponent<TweenPosition>().ResetToBeginning();
		}

		if (isTimer) {
			FoodScoreFlyIn ();
			foodScore += 100;
		}

		minion.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = panelGame.GetComponent<P11_PanelGameScript>().foodLandSprites[foodNum03];
		gIndicator.offset = -380;
		pIndicator.offset = 450;
		cIndicator.offset = 200;
		StackBurgers (foodName03);
		cheeseNum++;
		FindHCF();
	}

	/// <summary>
	/// Alternates the two hit sounds by the parity of the stack count.
	/// </summary>
	public void FoodSound () {
		if (totalStacks % 2 == 0) {
			GetComponent<AudioSource>().PlayOneShot(s_Hit);
		} else {
			GetComponent<AudioSource>().PlayOneShot(s_Hit2);
		}
	}

	/// <summary>
	/// Raises the spawn point by 45, the same step as the stack spacing.
	/// </summary>
	public void MoveDown () {
		spawnPoint.transform.localPosition = spawnPoint.transform.localPosition + new Vector3 (0, 45, 0);
	}

	/// <summary>
	/// Locks input, shows the final counts, reduces the target, places the top bun, grades the
	/// answer, records it and schedules the next question.
	/// </summary>
	public void SubmitAnswer () {
		
		if (bool_TutorialBool) {
			Tutorial_SubmitAnswer ();
		}
		else{
			timerAudioSourceObject.SetActive(false);

			questionStart = false;
			panelGame.GetComponent<P11_PanelGameScript>().ActivateButtons(false);
	
			gIndiText.text = greensNum.ToString();
			pIndiText.text = pattyNum.ToString();
			cIndiText.text = cheeseNum.ToString();
			GetComponent<AudioSource>().PlayOneShot(s_Submit);
			FindQuestHCF();

			// Feedback 1 when more pieces are stacked than the target total, otherwise 2.
			if (totalStacks > (questCheese+questPatty+questGreens)) {
				panelFeedback.GetComponent<P11_PanelFeedbackScript>().feedBackNum = 1;
			} else {
				panelFeedback.GetComponent<P11_PanelFeedbackScript>().feedBackNum = 2;
			}
	
			// Raised first so the bun lands one step above the last piece.
			totalStacks++;
			StackBurgers ("Bun_Top");
	
			// Must run after FindQuestHCF, which rewrites question into reduced form.
			CheckAnswer();
			print("Answer submitted!");
	
			StartCoroutine (animSubmit());
	
			//create userAnswer json
			userAnswerP183 = new AnswerP183 ();
			// Raw, unreduced counts are recorded as strings, with "1" or "0" for correct.
			userAnswerP183.question_id = sQuestions.data.questions[currentQID].id.ToString();
	
			numbersP183 = new NumbersP183 ();
			numbersP183.patty = pattyNum.ToString();
			numbersP183.green = greensNum.ToString();
			numbersP183.cheese = cheeseNum.ToString();

			userAnswerP183.answer = numbersP183;
	
			//when you get answer, add true or false to answer
			if (correct == true) {
				userCorrectCount++;
				userAnswerP183.correct = "1";
				userAnswerArr.Add (userAnswerP183);
				print("correct");
			} else {
				userAnswerP183.correct = "0";
				userAnswerArr.Add (userAnswerP183);
	
				print("fail");
			}
	
			StartCoroutine(NextQuestion());
		}
	}

	/// <summary>
	/// Clears the burger and re-lays the presets; isResetting drops further calls until
	/// SetPresetAnswers ends.
	/// </summary>
	public void Reset () {

		if (isResetting == false) {
			isResetting = true;
			foodScore = 0;
			spawnPoint.transform.position = initialPos;
			BurgerReset();
			ResetIndicator ();
			ResetFoodScore();
			StartCoroutine(SetPresetAnswers());
			GetComponent<AudioSource>().PlayOneShot(s_Reset);
		}
	}
	
	/// <summary>
	/// Update reacts on its next frame.
	/// </summary>
	public void SkipTut () {
		skipTut = true;
	}

	public void OnClickStoryPlayButton () {

		panelStory.SetActive (false);
		panelTutorial.SetActive (true);
		panelTutorial.GetComponent<Animator>().enabled = true;
		// Restores normal time in case it had been paused.
		Time.timeScale = 1;

	}

	public void ToggleTutorial () {
		for (int i = 0; i < tutorialObjs.Length; i++) {
			tutorialObjs[i].GetComponent<SpriteRenderer>().enabled = !tutorialObjs[i].GetComponent<SpriteRenderer>().enabled;
		}
	}

	public void ShowTutorial () {
		for (int i = 0; i < tutorialObjs.Length; i++) {
			tutorialObjs[i].GetComponent<SpriteRenderer>().enabled = true;
		}
	}

	/// <summary>
	/// The callback is subscribed before the request starts. The difficulty comes from PlayerPrefs,
	/// with "NULL" when unset.
	/// </summary>
	public void GETQuestion () {

		ServerRequest serReq = new ServerRequest ();
		serReq.Callback_GET += ConvertedReturnGETJSON;
		StartCoroutine (serReq.wwwGETQuestion (planetID, PlayerPrefs.GetString ("playerSelectedDiff", "NULL")));

	}

	/// <summary>
	/// Stores the server difficulty for this planet, shows the world top score when online and the
	/// list is not empty, then opens the tutorial confirm panel.
	/// </summary>
	private void ConvertedReturnGETJSON (string jsonStr) {


		print("jsonStr : " + jsonStr);

		sQuestions = JsonConvert.DeserializeObject<JsonResponseP183> (jsonStr);

		//set difficulty	
		playerCurrentDifficulty =  sQuestions.data.status.difficulty.ToString();
		GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

		if (GameSetting.isOnline ()) {

			if (sQuestions.data.planet_top_score.Count != 0) {
				lblWorldScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
				panelResultPage.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
			}

		} else {
			lblWorldScore.GetComponent<UILabel>().text = "Offline";
		}

		panelLoading.SetActive (false);
		panel_TutorialConfirm.SetActive (true);
	}

	/// <summary>
	/// Builds the result from the correct count, currentQID and remaining timeBonus, adds food
	/// points and posts it as JSON. Badge and pass flags are sent as bool text ("True"/"False").
	/// The result page then replaces the game panels.
	/// </summary>
	private IEnumerator endAnim () {

		gameStart = false;
		this.gameObject.GetComponent<AudioSource>().Stop();
		timerAudioSourceObject.SetActive(false);
		string diff = sQuestions.data.status.difficulty.ToString();

		yield return new WaitForSeconds(0.3f);

		// send game result
		Debug.Log("game end and calculating score");
		GameResult gr = new GameResult();

		gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), diff, userCorrectCount, currentQID, timeBonus, 60);
		gr.userScore += actualFoodScore;
		print ("gr.userScore : " + gr.userScore);

		JsonResultP183 jr = new JsonResultP183 ();

		//set json data
		JSONP183Badges badges = new JSONP183Badges ();
		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
		badges.speed = gr.isAcquiredSpeedBadge.ToString();

		jr.score = gr.userScore.ToString();
		jr.status = gr.isPassed.ToString();
		jr.difficulty = sQuestions.data.status.difficulty.ToString();
		jr.badges = badges;
		jr.answers = userAnswerArr;

		//string to json
		string serializedResult = JsonConvert.SerializeObject (jr);

		ServerRequest sr = new ServerRequest ();
		sr.Callback_POST += sr_PostCallBack;

		StartCoroutine (sr.wwwPOSTGameResult (sQuestions.data.planet.id.ToString(), serializedResult));

		panelResultPage.SetActive(true);

		panelGame.SetActive(false);
		panelGUI.SetActive(false);

		panelResultPage.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(), gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, rankNameArr, lblWorldScore.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);

	}

	private void sr_PostCallBack (string postResult) {
		print ("postResult : " + postResult);
	}


	/// <summary>
	/// Hides the confirm panel and shows it again only for difficulty "1".
	/// </summary>
	public void Panel_ToTutorialConfirm () {

		panelLoading.SetActive (false);
		panel_TutorialConfirm.SetActive (false);

		if (playerCurrentDifficulty == "1") {
			panel_TutorialConfirm.SetActive (true);
		}

	}

	/// <summary>
	/// Starts scored play directly: gameStart lets timeBonus drain, and tutEnd lets
	/// SetPresetAnswers run.
	/// </summary>
	public void Panel_ToGame () {
		gameStart = true;
		panelLoading.SetActive (false);
		panel_TutorialConfirm.SetActive (false);

		panelGame.SetActive (true);
		panelGame.GetComponent<UIPanel> ().depth = 2;
		tutEnd = true;
		SetQuestion ();
	}

	/// <summary>
	/// Sets the tutorial flag before SetQuestion, so the timer and question index stay frozen;
	/// Tutorial_NextStep then shows step 0.
	/// </summary>
	public void Panel_ToTutorial () {
		panel_TutorialConfirm.SetActive (false);

		bool_TutorialBool = true;
		panelGame.SetActive (true);
		panelGame.GetComponent<UIPanel> ().depth = 2;
		tutEnd = true;
		SetQuestion ();
		Tutorial_NextStep ();
	}

	/// <summary>
	/// Same steps as SubmitAnswer, but nothing is recorded, no score is banked and the timer audio
	/// is left alone.
	/// </summary>
	public void Tutorial_SubmitAnswer () {

		questionStart = false;
		panelGame.GetComponent<P11_PanelGameScript> ().ActivateButtons (false);

		gIndiText.text = greensNum.ToString ();
		pIndiText.text = pattyNum.ToString ();
		cIndiText.text = cheeseNum.ToString ();
		GetComponent<AudioSource> ().PlayOneShot (s_Submit);
		FindQuestHCF ();

		if (totalStacks > (questCheese + questPatty + questGreens)) {
			panelFeedback.GetComponent<P11_PanelFeedbackScript> ().feedBackNum = 1;
		} else {
			panelFeedback.GetComponent<P11_PanelFeedbackScript> ().feedBackNum = 2;
		}

		totalStacks++;
		StackBurgers ("Bun_Top");

		CheckAnswer ();
		print ("Answer submitted!");

		StartCoroutine (Tutorial_AnimSubmit ());

		if (correct == true) {
			print ("correct");
		} else {
			print ("fail");
		}

		StartCoroutine (NextQuestion ());
	}

	/// <summary>
	/// Moves the tutorial on. When step k is shown, the index is k+1. A correct answer shows step
	/// k+2; a wrong one shows step k+1 and then steps the index back to k+1.
	/// </summary>
	private IEnumerator Tutorial_AnimSubmit () {

		Debug.Log("Tutorial Submit");
		yield return new WaitForSeconds (1f);

		if (correct) {

			transform.GetComponent<AudioSource> ().PlayOneShot (s_Win);
			panelFeedback.GetComponent<P11_PanelFeedbackScript> ().setCorrect ();

			yield return new WaitForSeconds (1.5f);

			int_TutorialInt++;
			Tutorial_NextStep ();

		} else {

			transform.GetComponent<AudioSource> ().PlayOneShot (s_Lose);
			panelFeedback.GetComponent<P11_PanelFeedbackScript> ().setWrong ();

			yield return new WaitForSeconds (1.5f);
			Tutorial_NextStep ();

			int_TutorialInt--;

		}

		foodScore = 0;
		yield return new WaitForSeconds (1.5f);

		panelFeedback.GetComponent<P11_PanelFeedbackScript> ().setDisable ();
	}

	/// <summary>
	/// Hides every step, then shows the one at the index and advances it. Once the index reaches
	/// the list count, the tutorial ends, gameStart turns on and the index returns to 0.
	/// </summary>
	public void Tutorial_NextStep ()
	{
		Debug.Log ("Tutorial Step " + int_TutorialInt);
		//deactivate all tutorial steps
		foreach (GameObject StepsP11 in list_TutorialStepsP11) {
			StepsP11.SetActive (false);
		}
		//if tutorial step is within the list
		if (int_TutorialInt < list_TutorialStepsP11.Count) {
			//activate corresponding tutorial step obj
			list_TutorialStepsP11[int_TutorialInt].SetActive (true);
		} else {
			//otherwise set tutorial boolean into false
			bool_TutorialBool = false;
			gameStart = true;
		}
		//if tutorial boolean is true then set tutorial int forward
		if (bool_TutorialBool) {
			int_TutorialInt++;
		} else {
			//after finishing the tutorial then set tutorial int back into 0
			int_TutorialInt = 0;
		}

	}

	/// <summary>
	/// Shape of the GET question response for Newtonsoft; property names match the JSON keys.
	/// </summary>
	public class JsonResponseP183 {
		public string status { get; set; }
		public ResponseDataP183 data { get; set; }
	}

	public class ResponseDataP183 {
		public ResponsePlanetP183 planet { get; set; }
		public ResponseStatusP183 status { get; set; }
		public ResponseCoinReward coin_rewards { get; set; }
		public List<ResponsePlanetTopScoreP183> planet_top_score { get; set; }
		public List<ResponseQuestionsP183> questions { get; set; }
	}

	public class ResponsePlanetP183 {
		public int id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public string parameters { get; set; }
		public int question_count { get; set; }
		public ResponseBadgesP183 badges { get; set; }
	}

	public class ResponseBadgesP183 {
		public string speed { get; set; }
		public string accuracy { get; set; }
		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}

	public class ResponseStatusP183 {
		public int star { get; set; }
		public int difficulty { get; set; }
		public int top_score { get; set; }
	}

	public class ResponsePlanetTopScoreP183 {
		public string nickname1 { get; set; }
		public string nickname2 { get; set; }
		public string avatar { get; set; }
		public string score { get; set; }
	}

	/// <summary>
	/// Target counts, preset counts laid down at start, and the per-question difficulty.
	/// </summary>
	public class ResponseQuestionsP183 {
		public int id { get; set; }
		public int patty { get; set; }
		public int greens { get; set; }
		public int cheese { get; set; }
		public int preset_patty { get; set; }
		public int preset_greens { get; set; }
		public int preset_cheese { get; set; }
		public int difficulty { get; set; }
		public List<QuestionSubjectP183> subject { get; set; }
	}

	public class QuestionSubjectP183 {
		public string subject_code { get; set; }
		public string name { get; set; }
		public string description { get; set; }
	}


	/// <summary>
	/// Body posted to the server by endAnim; every value is sent as text.
	/// </summary>
	public class JsonResultP183 {
		public string score { get; set; }
		public string status { get; set; }
		public string difficulty { get; set; }
		public JSONP183Badges badges { get; set; }
		public List<AnswerP183> answers { get; set; }
	}

	public class JSONP183Badges {
		public string speed { get; set; }
		public string accuracy { get; set; }
	}

	/// <summary>
	/// One submitted answer: question id, the raw counts and a "1"/"0" correctness flag.
	/// </summary>
	public class AnswerP183 {
		public string question_id { get; set; }
		public NumbersP183 answer { get; set; }
		public string correct { get; set; }
	}

	public class NumbersP183 {
		public string patty { get; set; }
		public string green { get; set; }
		public string cheese { get; set; }
	}


}
