/*
 * Runs a five-question multiplication game as a Unity MonoBehaviour. It fetches questions from the
 * server and builds an 11 by 8 grid of ore sprites for each question. The player marks ore with a
 * selector, the marked ore flies into a train, its count is checked against the expected answer,
 * and the results are posted at the end. Control runs Awake, GETQuestion, the JSON callback,
 * Panel_ToGame or Panel_ToTutorial, Game_QuestionSetup and Anim_Start, then the selection
 * handlers, Anim_Step2, Anim_Submit and a scoring or tutorial coroutine that loops back to setup.
 * The shared bool_Submitting flag blocks input while animations run, and the server's difficulty
 * string picks the question shape.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.XPath;
using Newtonsoft.Json;

/// <summary>
/// Awake dereferences selector, touchArea, train, ore, question_Object, ore_Carriage, button_Reset,
/// button_Submit, object_TutorialObjects and panel_Loading straight away, so these inspector fields
/// must be assigned before the scene starts.
/// </summary>
public class MultiSelector_GameManager : MonoBehaviour {

    public string planetID, gameTitle;
    public GameSetting.GameTypeID gameTypeID;
    /// <summary>
    /// Passed unchanged to ResultPageScript.setScore in postResult.
    /// </summary>
    public string[] rankNameArr = { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };
    /// <summary>
    /// Server response; it stays null until ConvertedReturnGETJSON runs. Nearly every game method
    /// reads sQuestions.data.status.difficulty, so play must not start before the callback has
    /// fired.
    /// </summary>
    private JsonResponse_MultiSelector sQuestions;
    /// <summary>
    /// question is the prompt for the current step and answer is its expected value, compared as a
    /// string with counts. For difficulty 3 or 4, Anim_Step2 swaps answer to list_Answers[1] once
    /// the first step is solved.
    /// </summary>
    private string question, answer;
    /// <summary>
    /// int_Difficulty is used for the request only when it lies in 1..5. int_QuestionInt indexes
    /// sQuestions.data.questions, and setup posts results once it passes 4, so a full game is five
    /// questions. int_TutorialInt is the index of the next tutorial step to show.
    /// </summary>
    public int int_Difficulty, int_QuestionInt, int_TutorialInt;
    /// <summary>
    /// bool_Submitting is the input lock: selector_Start, selector_End, Game_QuestionSubmit and
    /// Game_QuestionReset do nothing while it is true. bool_QuestionCorrect is set true on submit
    /// and cleared by Anim_Submit on a mismatch.
    /// </summary>
    private bool bool_Submitting, bool_QuestionCorrect;

    public GameObject panel_Loading, panel_GUI, panel_Game, panel_Pause, panel_Results, object_CardCorrect, object_CardWrong, label_UserScore, label_HighScore; //Panels
    public GameObject object_ProgressBar, panel_TutorialConfirm, object_TutorialObjects;
    public AudioClip audio_Correct, audio_Wrong;

    /// <summary>
    /// Spacing factor applied to the ore widget size when laying out the grid, so 1.1 leaves a gap
    /// of a tenth of a cell.
    /// </summary>
    private float offsetX, offsetY;
    private GameObject targetCarriage;
    /// <summary>
    /// Hold 0 until Game_QuestionSetup sets them to 11 columns by 8 rows.
    /// </summary>
    private int grid_Width, grid_Height;

    //General Elements & Data
    readonly List<Answer_MultiSelector> userAnswerArr = new List<Answer_MultiSelector>(); 	//推送到后端的数据
    //Tutorial Elements
    public bool bool_TutorialBool;
    /// <summary>
    /// One sprite is picked at random per cell; the list needs at least one entry or the indexing
    /// in setup throws.
    /// </summary>
    public List<Sprite> list_OreSprites = new List<Sprite>();															//Sprite列表（矿石）
    /// <summary>
    /// Cleared and refilled for every question; index 0 is the first step and index 1, when
    /// present, the second.
    /// </summary>
    public List<string> list_Questions = new List<string>(), list_Answers = new List<string>();						//题目列表、答案列表
    public Sprite happy, sad;
    /// <summary>
    /// ore is the template cloned into every grid cell; its child 0 is the highlight marker that
    /// shows a cell is selected or fixed.
    /// </summary>
    public GameObject button_Submit, button_Reset, question_Object, selector, ore_Parent, ore, train, ore_Carriage, guy;
    public GameObject touchArea;
    public AudioClip audio_Bus, audio_Train, audio_Ore, audio_Yay, audio_Nay;

    private TweenPosition trainTweenPos;
    /// <summary>
    /// Indexed [column, row], matching the layout loop in Game_QuestionSetup.
    /// </summary>
    private GameObject[,] grid_OreArray;
    /// <summary>
    /// Counts correct non-tutorial answers. It drives the score label and feeds
    /// calculateGameResult, and it is reset to 0 on an accuracy-mode miss.
    /// </summary>
    private int userCorrectCount; //UserScore

    /// <summary>
    /// Copied from the server response in ConvertedReturnGETJSON and passed to scoring and the
    /// results page.
    /// </summary>
    private string playerCurrentDifficulty;
    private float multiplier = 0;
    private bool isAcquiredSpeedBadge, isAcquiredAccuracyBadge, isPassed;
    private int rank, userAccuracy = 0, userScore = 0;
    //Timer
    private float timeBonus = 4 * 60;//玩家剩余时间，用作计算Speed Badge。

    //Tutorial
    public List<GameObject> list_TutorialSteps = new List<GameObject>();

    /// <summary>
    /// Starts normal play from the tutorial prompt: it swaps panels, then builds question 0. The
    /// timer in Update starts once the loading and confirm panels are hidden.
    /// </summary>
    public void Panel_ToGame()
    {
        Debug.Log("To Game");
        panel_Loading.SetActive(false);
        panel_TutorialConfirm.SetActive(false);
        panel_Game.SetActive(true);
        Game_QuestionSetup();
    }

    /// <summary>
    /// bool_TutorialBool is set before Game_QuestionSetup so the fixed tutorial question is built
    /// instead of a server question, and it also keeps Update from counting time down.
    /// </summary>
    public void Panel_ToTutorial()
    {
        Debug.Log("To Tutorial");
        panel_TutorialConfirm.SetActive(false);
        bool_TutorialBool = true;
        panel_Game.SetActive(true);
        Game_QuestionSetup();
        Tutorial_NextStep();
    }

    /// <summary>
    /// The tutorial counterpart of Game_QuestionSubmitIenum: it shows the result card for two
    /// seconds but records no answer and changes no score.
    /// </summary>
    IEnumerator Tutorial_SubmitAnswer()
    {
        Debug.Log("Tutorial Question Submit");
        foreach (GameObject tutorialStep in list_TutorialSteps)
        {
            tutorialStep.SetActive(false);
        } //Reset Tutorial

        if (bool_QuestionCorrect)
        {
            object_CardCorrect.GetComponent<Animator>().enabled = true;
            object_CardCorrect.SetActive(true);
            GetComponent<AudioSource>().PlayOneShot(audio_Correct);
        }
        else
        {
            object_CardWrong.GetComponent<Animator>().enabled = true;
            object_CardWrong.SetActive(true);
            GetComponent<AudioSource>().PlayOneShot(audio_Wrong);
        }
        // Gives the card animation two seconds before both cards are hidden again.
        yield return new WaitForSeconds(2f);

        object_CardCorrect.SetActive(false);
        object_CardWrong.SetActive(false);
        // One chained assignment switches off both card animators so the next result starts its
        // animation fresh.
        object_CardCorrect.GetComponent<Animator>().enabled = object_CardWrong.GetComponent<Animator>().enabled = false;

        // On a correct answer the step index moves on, the next step is shown, and the tutorial
        // ends. Game_QuestionSetup below then builds server question int_QuestionInt, which the
        // tutorial never advanced.
        if (bool_QuestionCorrect)
        {
            int_TutorialInt++;
            Tutorial_NextStep();
            bool_TutorialBool = false;
        } //End Tutorial
        else
        {
            // Tutorial_NextStep shows the step at the current index and advances it, so the
            // decrement returns the index to the step just shown, ready to repeat.
            Tutorial_NextStep();
            int_TutorialInt--;
        } //Repeat Last Question
        // Rebuilds the grid either way: the same tutorial question after a miss, or the first real
        // question after a pass.
        Game_QuestionSetup();
    }

    /// <summary>
    /// Hides every step, shows the one at int_TutorialInt, then advances the index. Running past
    /// the end turns the tutorial off and resets the index to 0. With three steps and index 2, step
    /// 2 is shown and the index becomes 3; the next call finds 3 ≥ 3, ends the tutorial and resets
    /// to 0.
    /// </summary>
    public void Tutorial_NextStep()
    {
        Debug.Log("Tutorial Step " + int_TutorialInt);
        foreach (GameObject tutorialStep in list_TutorialSteps)
        {
            tutorialStep.SetActive(false);
        } //Reset Tutorial
        if (int_TutorialInt < list_TutorialSteps.Count)
        {
            list_TutorialSteps[int_TutorialInt].SetActive(true);
        } //Step Available
        else
        {
            bool_TutorialBool = false;
        } //End Reached, End Tutorial
        if (bool_TutorialBool)
        {
            int_TutorialInt++;
        } //During Tutorial, Next Step & Keep Status
        else
        {
            int_TutorialInt = 0;
        } //No Longer In Tutorial, Reset Tutorial To Step 0
    }


    /// <summary>
    /// bool_Submitting starts true so no input is accepted until Anim_Start of the first question
    /// clears it.
    /// </summary>
    void Awake () {
        int_QuestionInt = 0;
        bool_Submitting = true;
        selector.SetActive(false);
        touchArea.SetActive(true);
        // Depth 16 is the idle value; selector_Start lowers it to 9 while a selection is in
        // progress and selector_End restores 16.
        touchArea.GetComponent<UIWidget>().depth = 16;

        trainTweenPos = train.GetComponent<TweenPosition>();
        ore.transform.GetChild(0).gameObject.SetActive(false);
        // grid_Width and grid_Height are still 0 here; the real grid is allocated and filled in
        // Game_QuestionSetup.
        grid_OreArray = new GameObject[grid_Width, grid_Height];
        // Child 1 of question_Object is the question label used throughout this class; its length
        // and contents are later compared to tell which step is active.
        question_Object.transform.GetChild(1).GetComponent<UILabel>().text = null;
        // Parks the train off to the right until Anim_Start tweens it in.
        train.transform.localPosition = new Vector2(1000, train.transform.localPosition.y);
        foreach (Transform oreCarriage in ore_Carriage.transform)
        {
            oreCarriage.gameObject.SetActive(false);
        }

         // Both buttons start at their tween's from angle. selector_EndIEnum compares the submit
         // button against the to angle to decide whether it still has to rotate them into view.
         button_Reset.transform.localEulerAngles = button_Reset.GetComponent<TweenRotation>().from;
         button_Submit.transform.localEulerAngles = button_Submit.GetComponent<TweenRotation>().from;

        // Cleared first so the list mirrors the children of object_TutorialObjects in hierarchy
        // order, which is the order Tutorial_NextStep walks.
        list_TutorialSteps.Clear();
        foreach (Transform tutorialStep in object_TutorialObjects.transform)
        {
            list_TutorialSteps.Add(tutorialStep.gameObject);
        }
        foreach (GameObject tutorialStep in list_TutorialSteps)
        {
            tutorialStep.SetActive(false);
        } //Reset Tutorial
         panel_Loading.SetActive(true);
         // The request is asynchronous; ConvertedReturnGETJSON hides the loading panel when the
         // response arrives.
         GETQuestion();
    }

    /// <summary>
    /// timeBonus starts at 240 seconds and falls only while the game is actually being played: not
    /// loading, not in the tutorial prompt or tutorial, and no result card or results page showing.
    /// It is not clamped here and goes to calculateGameResult as the time left.
    /// </summary>
    void Update()
    {
        if (!panel_Loading.activeSelf && !panel_TutorialConfirm.activeSelf && !bool_TutorialBool && !panel_Results.activeSelf && !object_CardCorrect.activeSelf && !object_CardWrong.activeSelf)
        {
            timeBonus -= Time.deltaTime;
        } //游戏开始，结果未出，计时开始
    }

    /// <summary>
    /// The selection is cleared even when the game is about to end, so no stale ore carries into
    /// the next grid.
    /// </summary>
    void Game_QuestionSetup ()
    {
        Debug.Log("Setting Up Question");
        selector.GetComponent<Selector_P234_AL>().list_Selected.Clear();
        // int_QuestionInt runs 0..4, so the sixth call (index 5) ends the game.
        if (int_QuestionInt > 4)
        {
            postResult();
        }
        else
        {
            offsetX = offsetY = 1.1f;
            grid_Width = 11;
            grid_Height = 8;

            list_Questions.Clear();
            list_Answers.Clear();
            train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "0";
            // Server questions are used outside the tutorial. The tutorial branch below still
            // reads the difficulty from sQuestions to pick a matching fixed question.
            if (sQuestions != null && !bool_TutorialBool)
            {
                //Difficulty 1 - Count
                if (sQuestions.data.status.difficulty == "1" || sQuestions.data.status.difficulty == "2")
                {
                    // For difficulty 1 or 2, each comma-separated piece becomes one step and both
                    // steps share the single server answer; the tutorial pair "2x1=?" and "1x2=?"
                    // both have answer 2.
                    string[] questionSplit = sQuestions.data.questions[int_QuestionInt].question.Split(',');
                    foreach (string questionStep in questionSplit)
                    {
                        list_Questions.Add(questionStep);
                    }
                    list_Answers.Add(sQuestions.data.questions[int_QuestionInt].answer);
                } //Difficulty 1/2 - Cart 1&2, Speed 1
                else if (sQuestions.data.status.difficulty == "3" || sQuestions.data.status.difficulty == "4")
                {
                    // The question must split on 'x' into at least three parts. Tracing the
                    // tutorial shape "2x2x2": step one is "2x2=?" with Evaluate giving 4, step two
                    // is the factor "2", and the server answer (8) is the expected total.
                    string[] questionSplit = sQuestions.data.questions[int_QuestionInt].question.Split('x');
                    list_Questions.Add(questionSplit[0] + "x" + questionSplit[1] + "=?");
                    list_Questions.Add(questionSplit[2]);
                    // Evaluate returns a double; a whole result such as 4.0 prints as "4", so it
                    // compares equal to a count string.
                    list_Answers.Add(Evaluate(questionSplit[0] + "x" + questionSplit[1]).ToString());
                    list_Answers.Add(sQuestions.data.questions[int_QuestionInt].answer);
                } //Difficulty 3/4 - Deduct, Grid 1 & Grid 2
                else
                {
                    // Any other difficulty takes the question whole, in the form used by the
                    // tutorial, "(2x2)+?=2x3", with the missing amount as the answer.
                    list_Questions.Add(sQuestions.data.questions[int_QuestionInt].question);
                    list_Answers.Add(sQuestions.data.questions[int_QuestionInt].answer);
                } //Difficulty 5 - Grid3
            }

            //Tut
            else {
                if (sQuestions.data.status.difficulty == "1" || sQuestions.data.status.difficulty == "2")
                {
                    list_Questions.Add("2x1=?");
                    list_Questions.Add("1x2=?");
                    list_Answers.Add("2");
                } //Difficulty 1/2 - Cart 1&2, Speed 1
                else if (sQuestions.data.status.difficulty == "3" || sQuestions.data.status.difficulty == "4")
                {
                    list_Questions.Add("2x2=?");
                    list_Questions.Add("2");
                    list_Answers.Add("4");
                    list_Answers.Add("8");
                } //Difficulty 3/4 - Deduct, Grid 1 & Grid 2
                else
                {
                    list_Questions.Add("(2x2)+?=2x3");
                    list_Answers.Add("2");
                } //Difficulty 5 - Grid3
            }

            // Only the first step is shown now; Anim_Step2 reveals the second step after the first
            // is solved.
            question = list_Questions[0];
            answer = list_Answers[0];

            Debug.Log("Question: " + question);
            Debug.Log("Answer: " + answer);

            grid_OreArray = new GameObject[grid_Width, grid_Height];

            // Destroy takes effect at the end of the frame. Anim_Start waits 0.25 s before
            // touching ore_Parent's children, so by then the old cells are gone.
            foreach (Transform gridElement in ore_Parent.transform)
            {
                Destroy(gridElement.gameObject);
            }

            for(int rows = 0; rows < grid_Height; rows ++)
            {
                for(int columns = 0; columns < grid_Width; columns ++)
                {
                    grid_OreArray[columns, rows] = NGUITools.AddChild(ore_Parent, ore);
                    // Centres the grid on ore_Parent. With cell width w, x = 1.1w × (column − 5),
                    // so column 0 sits at −5.5w and column 10 at +5.5w. With cell height h, y =
                    // 1.1h × (3.5 − row), so row 0 is the top row at +3.85h and row 7 is at
                    // −3.85h.
                    grid_OreArray[columns, rows].transform.localPosition = new Vector2(-(grid_Width - 1) * (ore.GetComponent<UIWidget>().width * offsetX) / 2 + ore.GetComponent<UIWidget>().width * offsetX * columns, (grid_Height - 1) * (ore.GetComponent<UIWidget>().height * offsetY) / 2 - ore.GetComponent<UIWidget>().height * offsetY * rows);
                    // Random.Range with integers excludes the upper bound, so every list index can
                    // be picked.
                    grid_OreArray[columns, rows].GetComponent<UI2DSprite>().sprite2D = list_OreSprites[Random.Range(0, list_OreSprites.Count)];
                    // Cells start invisible so Anim_Start can fade them in with their TweenAlpha.
                    grid_OreArray[columns, rows].GetComponent<UI2DSprite>().alpha = 0;
                }
            }

            //Setup Animations
            ore_Parent.transform.localPosition = new Vector2(0, -315);
            // The train will enter from x = 3000 and stop at x = −540 plus half the train widget's
            // width. Anim_Step2 reuses the same pair of points when the train comes back.
            trainTweenPos.from = new Vector2(3000, train.transform.localPosition.y);
            trainTweenPos.to = new Vector2((-540) + train.GetComponent<UIWidget>().width / 2, train.transform.localPosition.y);
            trainTweenPos.ResetToBeginning();
            selector.transform.localPosition = new Vector2(0, -1100);

            StartCoroutine(Anim_Start());
        }
    }

    /// <summary>
    /// Correctness is assumed here and Anim_Submit clears the flag if the count does not match. The
    /// lock stays set until the next question's Anim_Start finishes.
    /// </summary>
    public void Game_QuestionSubmit ()
    {
        if (bool_Submitting == false)
        {
            bool_Submitting = bool_QuestionCorrect = true;
            selector.SetActive(false);
            StartCoroutine(Anim_Submit());
        }
    }

    /// <summary>
    /// Records the finished question for the server, updates the score display, and either ends an
    /// accuracy round or moves on to the next question.
    /// </summary>
    IEnumerator Game_QuestionSubmitIenum()
    {
        Debug.Log("Question Submit");

        Answer_MultiSelector userAnswerMultiSelector = new Answer_MultiSelector();

        if (bool_QuestionCorrect)
        {
            object_CardCorrect.GetComponent<Animator>().enabled = true;
            object_CardCorrect.SetActive(true);
            userAnswerMultiSelector.correct = "1";
            userCorrectCount++;
            GetComponent<AudioSource>().PlayOneShot(audio_Correct);
        }
        else
        {
            object_CardWrong.GetComponent<Animator>().enabled = true;
            object_CardWrong.SetActive(true);
            userAnswerMultiSelector.correct = "0";
            GetComponent<AudioSource>().PlayOneShot(audio_Wrong);
        }
        yield return new WaitForSeconds(2f);

        object_CardCorrect.SetActive(false);
        object_CardWrong.SetActive(false);
        object_CardCorrect.GetComponent<Animator>().enabled = object_CardWrong.GetComponent<Animator>().enabled = false;

        // Read before int_QuestionInt is incremented, so the id belongs to the question just
        // played. answer holds the expected value at this point, not the player's count.
        userAnswerMultiSelector.question_id = sQuestions.data.questions[int_QuestionInt].id;
        userAnswerMultiSelector.answer = answer;
        userAnswerArr.Add(userAnswerMultiSelector);

        object_ProgressBar.GetComponent<ProgressBar>().UpdateProgressBar (int_QuestionInt, bool_QuestionCorrect);
        //Update Score
        if(userCorrectCount > 0)
        {
            // Shows the correct count followed by three zeros, so 3 correct displays as "3000".
            // The label is left as it was while the count is zero.
            label_UserScore.GetComponent<UILabel>().text = userCorrectCount.ToString() + "000";
        }
        // Pulses the score label up to 1.3× over 0.4 s and back over another 0.4 s.
        TweenScale.Begin(label_UserScore, 0.4f, new Vector3(1.3f, 1.3f, 1.3f));
        yield return new WaitForSeconds(0.4f);
        TweenScale.Begin(label_UserScore, 0.4f, Vector3.one);

        // In accuracy mode the first wrong answer ends the round and the score is zeroed before
        // posting.
        if (!bool_QuestionCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
            userCorrectCount = 0; // 清零，在 postResult() 中会使用；
            postResult();
            yield break;
        }

        // Game_QuestionSetup posts the results itself once this passes 4.
        int_QuestionInt++;
        Game_QuestionSetup();
    }
	
	/// <summary>
	/// Selectors the start.选中时选中区域颜色变深
	/// </summary>
	public void selector_Start(){
		// Shows the selector only while input is unlocked, and drops touchArea from depth 16 to 9
		// for the duration of the selection.
		if (bool_Submitting == false)
		{
			selector.SetActive(true);
			touchArea.GetComponent<UIWidget>().depth = 9;
		}
	}
	/// <summary>
	/// Selectors the end.选中时选中区域颜色变浅
	/// </summary>
	public void selector_End(){
		// Finishing a selection hides the selector, restores the touch area depth and hands the
		// selection to selector_EndIEnum.
		if (bool_Submitting == false)
		{
			selector.SetActive(false);
			touchArea.GetComponent<UIWidget>().depth = 16;
			StartCoroutine(selector_EndIEnum());
		}
	}
	
	/// <summary>
	/// An empty selection changes nothing and leaves the lock open. Otherwise input is locked while
	/// the selection is processed. Difficulty 1 or 2 flies the ore to the train now, while 3, 4 and
	/// 5 keep it highlighted in place until submit.
	/// </summary>
	public IEnumerator selector_EndIEnum(){
		if (selector.GetComponent<Selector_P234_AL>().list_Selected.Count > 0)
		{
			bool_Submitting = true;
			
			if (sQuestions.data.status.difficulty != "3" && sQuestions.data.status.difficulty != "4" && sQuestions.data.status.difficulty != "5")
			{
				foreach (GameObject selected in selector.GetComponent<Selector_P234_AL>().list_Selected)
				{
					if (selected.activeSelf)
					{
						TweenPosition tweenPos = selected.GetComponent<TweenPosition>();
						selected.transform.GetChild(0).gameObject.SetActive(false);
						tweenPos.from = selected.transform.localPosition;
						// Targets the train's carriage slot (train child 1) and subtracts
						// ore_Parent's offset, because the tween moves each ore inside ore_Parent.
						tweenPos.to = train.transform.localPosition + train.transform.GetChild(1).transform.localPosition - ore_Parent.transform.localPosition;
						tweenPos.PlayForward();
					}
				}
				// Every cell is cloned from the same template, so the first cell's tween duration
				// stands for all of them.
				yield return new WaitForSeconds(ore_Parent.transform.GetChild(0).GetComponent<TweenPosition>().duration);
				foreach (GameObject selected in selector.GetComponent<Selector_P234_AL>().list_Selected)
				{
					selected.SetActive(false);
				}
				// Turns on one carriage sprite per selected ore; ore_Carriage needs at least as
				// many children as the largest selection.
				for(int i = 0; i < selector.GetComponent<Selector_P234_AL>().list_Selected.Count; i ++){
					ore_Carriage.transform.GetChild(i).gameObject.SetActive(true);
				}
				train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = selector.GetComponent<Selector_P234_AL>().list_Selected.Count.ToString(); 
				yield return new WaitForSeconds(ore_Parent.transform.GetChild(0).GetComponent<TweenPosition>().duration);
			}
			// The label equals the first step's text only during step one, because Anim_Step2
			// rewrites it. The same length therefore means step one is still open and the step
			// check runs. Difficulty 5 has a single step and never goes there.
			if (question_Object.transform.GetChild(1).GetComponent<UILabel>().text.Length == list_Questions[0].Length && sQuestions.data.status.difficulty != "5")
			{
				Debug.Log("To Step 2");
				StartCoroutine(Anim_Step2());
			}
			else{
				if (selector.GetComponent<Selector_P234_AL>().list_Selected.Count > 0)
				{
					// In the tutorial, step index 1 is bumped to 2 so the following call shows
					// step 2 and advances past it.
					if (bool_TutorialBool && int_TutorialInt == 1){
						int_TutorialInt = 2;
					} //Skip Step 3 on Tutorial
					if (bool_TutorialBool && int_TutorialInt == 2){
						Tutorial_NextStep();
					} //Hide Step 3 on Tutorial

					// Rotates the submit and reset buttons into view the first time a selection is
					// ready; afterwards they are already at the to angle and the wait is skipped.
					if (button_Submit.transform.localEulerAngles != button_Submit.GetComponent<TweenRotation>().to){
						Debug.Log("Ready To Submit");
						button_Submit.GetComponent<TweenRotation>().PlayForward();
						button_Reset.GetComponent<TweenRotation>().PlayForward();
						yield return new WaitForSeconds(button_Submit.GetComponent<TweenRotation>().duration);
					}
				}
				// Unlocks input so the player can select more, reset or submit.
				bool_Submitting = false;
			}
		}
	}
	
	public void Game_QuestionReset ()
	{
		Debug.Log("Reseting");
		// Ignored while an animation holds the lock, so a reset cannot cut into a tween.
		if (bool_Submitting == false)
		{
			bool_Submitting = true;
			foreach(Transform gridElement in ore_Parent.transform){
				// Only cells still named with "Ore" are restored. Cells renamed "Rock" by
				// Anim_Start or Anim_Step2 are fixed parts of the question and keep their state
				// and highlight.
				if(gridElement.name.Contains("Ore")){
					if(gridElement.gameObject.activeSelf == false){
						gridElement.gameObject.SetActive(true);
						// Reactivates ore that was flown to the train and plays its position tween
						// backwards to bring it home.
						gridElement.GetComponent<TweenPosition>().PlayReverse();
					}
					gridElement.transform.GetChild(0).gameObject.SetActive(false);
				}
			}
			selector.GetComponent<Selector_P234_AL>().list_Selected.Clear();
			// With the selection cleared, the train count and carriage sprites go back to empty to
			// match.
			train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "0"; // 清空火车上的数字
			foreach (Transform oreCarriage in ore_Carriage.transform)
			{ // 矿石载具
				oreCarriage.gameObject.SetActive(false);
			}
            bool_Submitting = false;
		}
	}
	/// <summary>
	/// Anims the step2.提交之后的就是第二个题目
	/// </summary>
	/// <returns>The step2.</returns>
	public IEnumerator Anim_Step2(){
		// Bridges the two steps of a question. It fills in the first step's answer, checks the
		// player's count, and corrects or clears the selection when it is wrong. It then cycles
		// the train or rewrites the label for the second step, and brings the grid back before
		// unlocking input.
		Debug.Log("Step 2 Start");
		foreach (GameObject tutorialStep in list_TutorialSteps) {
            tutorialStep.SetActive(false);
        } //Reset Tutorial

		if (sQuestions.data.status.difficulty != "3" && sQuestions.data.status.difficulty != "4"){
			// For difficulty 1 or 2 the "?" becomes the answer, so "2x1=?" reads "2x1=2" before
			// the second step is appended.
			question_Object.transform.GetChild(1).GetComponent<UILabel>().text = question_Object.transform.GetChild(1).GetComponent<UILabel>().text.Replace("?", answer);
		}
		question_Object.transform.GetChild(1).GetComponent<TweenColor>().from = new Color(70.0f / 255.0f, 39.0f / 255.0f, 17.0f / 255.0f);
		question_Object.transform.GetChild(1).GetComponent<TweenColor>().to = new Color(255.0f / 255.0f, 132.0f / 255.0f, 0.0f / 255.0f);
		question_Object.transform.GetChild(1).GetComponent<TweenColor>().PlayForward();
		yield return new WaitForSeconds(question_Object.transform.GetChild(1).GetComponent<TweenColor>().duration + 0.5f);
		
		// The selection count is the number of ore that went into the train for difficulty 1 or 2,
		// or the number of highlighted cells for 3 or 4.
		if (selector.GetComponent<Selector_P234_AL>().list_Selected.Count.ToString() != answer)//step2 用户选择数量不等于
		{
			Debug.Log("Step 1 Submission Wrong!");
			question_Object.transform.GetChild(1).GetComponent<TweenColor>().from = new Color(255.0f / 255.0f, 132.0f / 255.0f, 0.0f / 255.0f);
			question_Object.transform.GetChild(1).GetComponent<TweenColor>().to = Color.red;
			question_Object.transform.GetChild(1).GetComponent<TweenColor>().ResetToBeginning();
			question_Object.transform.GetChild(1).GetComponent<TweenColor>().PlayForward();
			train.transform.GetChild(1).GetChild(0).GetComponent<TweenColor>().PlayForward();
			yield return new WaitForSeconds(train.transform.GetChild(1).GetChild(0).GetComponent<TweenColor>().duration + 0.5f);
			
			if (sQuestions.data.status.difficulty == "1" || sQuestions.data.status.difficulty == "2"){
				Debug.Log("Diff 1/2");
				// The train label minus the answer gives the surplus. With 7 in the train and
				// answer 6 the loop runs once, sending the last selected ore back and removing it
				// from the selection. The label does not change inside the loop, so the bound
				// stays fixed.
				if (int.Parse(train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text) - int.Parse(answer) > 0){
					Debug.Log("Too Much! - " + (int.Parse(train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text) - int.Parse(answer)).ToString());
					for (int i = 0; i < int.Parse(train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text) - int.Parse(answer); i ++){
						GameObject selectedObject = selector.GetComponent<Selector_P234_AL>().list_Selected[selector.GetComponent<Selector_P234_AL>().list_Selected.Count - 1];
						selectedObject.SetActive(true);
						selectedObject.transform.GetChild(0).gameObject.SetActive(true);
						selectedObject.GetComponent<TweenPosition>().PlayReverse();
						selector.GetComponent<Selector_P234_AL>().list_Selected.Remove(selectedObject);
					}
					train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = selector.GetComponent<Selector_P234_AL>().list_Selected.Count.ToString();
					foreach (Transform oreCarriage in ore_Carriage.transform)
					{
						oreCarriage.gameObject.SetActive(false);
					}
					for(int i = 0; i < int.Parse(train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text); i ++){
						ore_Carriage.transform.GetChild(i).gameObject.SetActive(true);
					}
					// Waits on the first remaining selected ore's tween, so at least one ore must
					// still be selected at this point.
					yield return new WaitForSeconds(selector.GetComponent<Selector_P234_AL>().list_Selected[0].GetComponent<TweenPosition>().duration);
					foreach (Transform gridElement in ore_Parent.transform)
					{
						gridElement.transform.GetChild(0).gameObject.SetActive(false);
					}
				}
				else if (int.Parse(train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text) - int.Parse(answer) < 0){
					// Rebuilds the selection from scratch, scanning columns and then rows and
					// taking active cells until the deficit is covered. With 4 in the train and
					// answer 6, cells (0,0) and (0,1) are taken when both are active.
					Debug.Log("Too Little!");
					selector.GetComponent<Selector_P234_AL>().list_Selected.Clear();
					for (int i = 0; i < grid_Width; i ++){
						for (int j = 0; j < grid_Height; j ++){
							if (Mathf.Abs(int.Parse(train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text) - int.Parse(answer)) > selector.GetComponent<Selector_P234_AL>().list_Selected.Count && grid_OreArray[i,j].activeSelf){
								selector.GetComponent<Selector_P234_AL>().list_Selected.Add(grid_OreArray[i,j]);
								grid_OreArray[i,j].transform.GetChild(0).gameObject.SetActive(true);
								TweenPosition tweenPos = grid_OreArray[i,j].GetComponent<TweenPosition>();
								tweenPos.from = grid_OreArray[i,j].transform.localPosition;
								tweenPos.to = train.transform.localPosition + train.transform.GetChild(1).transform.localPosition - ore_Parent.transform.localPosition;
								tweenPos.ResetToBeginning();
								tweenPos.PlayForward();
							}
						}
					}
					yield return new WaitForSeconds(ore_Parent.transform.GetChild(0).GetComponent<TweenPosition>().duration);
					foreach (GameObject selected in selector.GetComponent<Selector_P234_AL>().list_Selected)
					{
						selected.SetActive(false);
						// Each ore added here raises the train label by one, so 4 plus 2 arrivals
						// ends at 6, equal to the answer.
						train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = (int.Parse(train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text) + 1).ToString();
					}
					foreach (Transform oreCarriage in ore_Carriage.transform)
					{
						oreCarriage.gameObject.SetActive(false);
					}
					for (int i = 0; i < int.Parse(train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text); i ++){
						ore_Carriage.transform.GetChild(i).gameObject.SetActive(true);
					}
					yield return new WaitForSeconds(ore_Parent.transform.GetChild(0).GetComponent<TweenPosition>().duration);
				}
				yield return new WaitForSeconds(ore_Parent.transform.GetChild(0).GetComponent<TweenPosition>().duration);
			}
			else if (sQuestions.data.status.difficulty == "3" || sQuestions.data.status.difficulty == "4"){
				Debug.Log("Diff 3/4");
				// A wrong first step for difficulty 3 or 4 drops every highlight. The label is
				// left unchanged, so the same first step is asked again.
				foreach (GameObject selected in selector.GetComponent<Selector_P234_AL>().list_Selected){
					selected.transform.GetChild(0).gameObject.SetActive(false);
				}
				selector.GetComponent<Selector_P234_AL>().list_Selected.Clear();
			}
		}
		else {
			if (sQuestions.data.status.difficulty == "3" || sQuestions.data.status.difficulty == "4"){
				foreach (GameObject selected in selector.GetComponent<Selector_P234_AL>().list_Selected){
					// A correct first step for difficulty 3 or 4 is kept on the grid in orange;
					// those cells are renamed "Rock" below, so reset will not clear them and
					// Anim_Submit still collects them.
					selected.transform.GetChild(0).gameObject.GetComponent<UI2DSprite>().color = new Color(255.0f / 255.0f, 174.0f / 255.0f, 0.0f / 255.0f);
				}
				question_Object.transform.GetChild(1).GetComponent<UILabel>().text = question_Object.transform.GetChild(1).GetComponent<UILabel>().text.Replace("?", answer);

			}
		}
		// For difficulty 1 or 2 the remaining grid fades out while the train cycles.
		if (sQuestions.data.status.difficulty == "1" || sQuestions.data.status.difficulty == "2"){
			foreach (Transform gridElement in ore_Parent.transform){
				if (gridElement.gameObject.activeSelf){
					gridElement.GetComponent<TweenAlpha>().PlayReverse();
				}
				gridElement.transform.GetChild(0).gameObject.SetActive(false);
			}
		}
		
		yield return new WaitForSeconds(ore_Parent.transform.GetChild(0).GetComponent<TweenAlpha>().duration + 0.5f);
		question_Object.transform.GetChild(1).GetComponent<TweenColor>().from = new Color(70.0f / 255.0f, 39.0f / 255.0f, 17.0f / 255.0f);
		question_Object.transform.GetChild(1).GetComponent<TweenColor>().PlayReverse();
		train.transform.GetChild(1).GetChild(0).GetComponent<TweenColor>().PlayReverse();
		yield return new WaitForSeconds(train.transform.GetChild(1).GetChild(0).GetComponent<TweenColor>().duration + 0.5f);

		// Only difficulty 1 or 2 reaches this branch in practice, since difficulty 5 never enters
		// Anim_Step2. The train leaves to the left, empties, and re-enters from the right with a
		// zero count.
		if (sQuestions.data.status.difficulty != "3" && sQuestions.data.status.difficulty != "4"){
			train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "0";
			trainTweenPos.from = train.transform.localPosition;
			trainTweenPos.to = new Vector2(-3000, train.transform.localPosition.y);
			trainTweenPos.ResetToBeginning();
			trainTweenPos.PlayForward();
			GetComponent<AudioSource>().PlayOneShot(audio_Train);
			yield return new WaitForSeconds(trainTweenPos.duration);
			foreach (Transform oreCarriage in ore_Carriage.transform)
			{
				oreCarriage.gameObject.SetActive(false);
			}
			trainTweenPos.from = new Vector2(3000, train.transform.localPosition.y);
			trainTweenPos.to = new Vector2((-540) + train.GetComponent<UIWidget>().width / 2, train.transform.localPosition.y);
			trainTweenPos.ResetToBeginning();
			trainTweenPos.PlayForward();
			GetComponent<AudioSource>().PlayOneShot(audio_Train);
			yield return new WaitForSeconds(trainTweenPos.duration);

			selector.GetComponent<Selector_P234_AL>().list_Selected.Clear();
			if (sQuestions.data.status.difficulty == "1" || sQuestions.data.status.difficulty == "2"){
				Debug.Log("Diff 1/2 Step 2 Question: " + list_Questions[1]);
				// Appends the second step to the solved first, for example "2x1=2, 1x2=?". The
				// longer label makes the next selector_EndIEnum skip the step check and ready the
				// submit button.
				question_Object.transform.GetChild(1).GetComponent<UILabel>().text = question_Object.transform.GetChild(1).GetComponent<UILabel>().text + ", " + list_Questions[1];
			}
		}
		else{
			// The label differs from the first step only when the answer was filled in, meaning
			// the step was right. "2x2=4" then becomes "2x2x2=?" by replacing "=4", and answer
			// becomes the total for the whole product.
			if (question_Object.transform.GetChild(1).GetComponent<UILabel>().text != list_Questions[0]){
				question_Object.transform.GetChild(1).GetComponent<UILabel>().text = question_Object.transform.GetChild(1).GetComponent<UILabel>().text.Replace("=" + list_Answers[0], "x" + list_Questions[1] + "=?");
				answer = list_Answers[1];
			}
			foreach (GameObject selection in selector.GetComponent<Selector_P234_AL>().list_Selected){
				// Renaming takes these cells out of Game_QuestionReset and out of the difficulty 5
				// count in Anim_Submit.
				selection.name = "Rock";
			}
		}

        question_Object.transform.GetChild(1).GetComponent<TweenScale>().PlayForward();
		yield return new WaitForSeconds(question_Object.transform.GetChild(1).GetComponent<TweenScale>().duration);
		question_Object.transform.GetChild(1).GetComponent<TweenScale>().PlayReverse();
		yield return new WaitForSeconds(question_Object.transform.GetChild(1).GetComponent<TweenScale>().duration);

		// Ore that went to the train is reactivated at its tween's start point with its fade
		// reset, and then every cell fades back in.
		foreach (Transform gridElement in ore_Parent.transform){
			if (gridElement.gameObject.activeSelf == false){
				gridElement.localPosition = gridElement.gameObject.GetComponent<TweenPosition>().from;
				gridElement.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
				gridElement.gameObject.SetActive(true);
				gridElement.GetComponent<TweenAlpha>().ResetToBeginning();
			}
			gridElement.GetComponent<TweenAlpha>().PlayForward();
		}

		// In the tutorial, index 1 means the step explaining the second part is due next.
		if (bool_TutorialBool && int_TutorialInt == 1){
			Tutorial_NextStep();
		} //Tuts - Show Step 2
		// Unlocks input for the second step.
		bool_Submitting = false;
		Debug.Log("Step 2 End");
	}
	/// <summary>
	/// Anims the start.刚开始的动画，矿石从小变大，火车进站，题目TweenScale变小再变大
	/// </summary>
	/// <returns>The start.</returns>
	IEnumerator Anim_Start(){
		// Introduces a freshly built question. The cells fade in, then the train drives in with
		// its sound at the halfway point, then the label shows the first step with a pulse.
		// Difficulty 5 also marks the given part of the grid, and the method unlocks input at the
		// end.
		Debug.Log("Transport Enter");
		// Gives the deferred destruction of the previous grid time to finish before the children
		// of ore_Parent are walked.
		yield return new WaitForSeconds(0.25f);

		foreach (Transform gridElement in ore_Parent.transform){
			gridElement.gameObject.GetComponent<TweenAlpha>().PlayForward();
		}
		
		yield return new WaitForSeconds(ore_Parent.transform.GetChild(0).GetComponent<TweenAlpha>().duration);

		trainTweenPos.PlayForward();
		yield return new WaitForSeconds(trainTweenPos.duration / 2);
		GetComponent<AudioSource>().PlayOneShot(audio_Train);
		yield return new WaitForSeconds(trainTweenPos.duration / 2);
		
		question_Object.transform.GetChild(1).GetComponent<UILabel>().text = question;
		question_Object.transform.GetChild(1).GetComponent<TweenScale>().PlayForward();
		yield return new WaitForSeconds(question_Object.transform.GetChild(1).GetComponent<TweenScale>().duration);
		question_Object.transform.GetChild(1).GetComponent<TweenScale>().PlayReverse();
		yield return new WaitForSeconds(question_Object.transform.GetChild(1).GetComponent<TweenScale>().duration);
		
		// For the form "(2x2)+?=2x3" the part before '=' splits on '+' into "(2x2)" and "?". The
		// side without "?" has its brackets trimmed and split on 'x' into columns and rows; that
		// block must fit inside the 11 by 8 grid.
		if (sQuestions.data.status.difficulty == "5"){ //Grid 3
			Debug.Log("Diff 5 Grid Marking");

			//Grid Setup
			string[] questionFractions = question.Split('=');
			string[] questionEquations = questionFractions[0].Split('+');
			
			string[] gridSize = new string[2];
			// With "?" first, the known block is marked against the right edge, taking gridSize[0]
			// columns counting down from column 10, for gridSize[1] rows.
			if (questionEquations[0].Contains("?")){
				Debug.Log("Left");
				questionEquations[1] = questionEquations[1].Trim('(', ')');
				gridSize = questionEquations[1].Split('x');
				for (int i = 0; i < int.Parse(gridSize[1]); i ++){
					for (int j = grid_Width - 1; j > grid_Width - 1 - int.Parse(gridSize[0]); j --){
						grid_OreArray[j,i].name = "Rock [" + j + ", " + i + "]";
						grid_OreArray[j,i].transform.GetChild(0).gameObject.SetActive(true);
						grid_OreArray[j,i].transform.GetChild(0).gameObject.GetComponent<UI2DSprite>().color = new Color(255.0f / 255.0f, 174.0f / 255.0f, 0.0f / 255.0f);
					}
				}
			} //Answer L
			else if (questionEquations[1].Contains("?")){
				Debug.Log("Right");
				// With "?" second, the known block is marked from the top-left corner. For
				// "(2x2)+?" that is columns 0..1 and rows 0..1, renamed "Rock" and highlighted
				// orange so the player selects only the missing cells.
				questionEquations[0] = questionEquations[0].Trim('(', ')');
				gridSize = questionEquations[0].Split('x');
				for (int i = 0; i < int.Parse(gridSize[1]); i ++){
					for (int j = 0; j < int.Parse(gridSize[0]); j ++){
						grid_OreArray[j,i].name = "Rock [" + j + ", " + i + "]";
						grid_OreArray[j,i].transform.GetChild(0).gameObject.SetActive(true);
						grid_OreArray[j,i].transform.GetChild(0).gameObject.GetComponent<UI2DSprite>().color = new Color(255.0f / 255.0f, 174.0f / 255.0f, 0.0f / 255.0f);
					}
				}
			} //Answer R
			Debug.Log("Grid Size: " + gridSize[0] + ", " + gridSize[1]);
		}
		// In the tutorial, index 0 means the first explanation step has not yet been shown.
		if (bool_TutorialBool && int_TutorialInt == 0){
			Tutorial_NextStep();
		} //Tuts - Show Step 1
		// Input opens only after the whole entrance has played.
		bool_Submitting = false;
	}

	public IEnumerator Anim_Submit(){
		// Hides the tutorial and tucks the buttons away. For difficulty 3, 4 or 5 it flies every
		// highlighted cell into the train. It then decides correctness, fades the grid, plays a
		// cheer or groan, starts the scoring or tutorial coroutine, and sends the train off.
		Debug.Log("Transport Exit");
		foreach (GameObject tutorialStep in list_TutorialSteps) {
            tutorialStep.SetActive(false);
        } //Reset Tutorial
		
		button_Reset.GetComponent<TweenRotation>().PlayReverse();
		button_Submit.GetComponent<TweenRotation>().PlayReverse();
		yield return new WaitForSeconds(button_Submit.GetComponent<TweenRotation>().duration);
		selector.GetComponent<Selector_P234_AL>().list_Selected.Clear();
		// For these difficulties the selection is rebuilt from every cell whose highlight is on,
		// including fixed "Rock" cells. For the 3 or 4 tutorial, 4 fixed cells plus 4 chosen ones
		// give a train count of 8.
		if (sQuestions.data.status.difficulty == "3" || sQuestions.data.status.difficulty == "4" || sQuestions.data.status.difficulty == "5"){
			foreach (Transform gridElement in ore_Parent.transform){
				if (gridElement.transform.GetChild(0).gameObject.activeSelf){
					selector.GetComponent<Selector_P234_AL>().list_Selected.Add(gridElement.gameObject);
				}
			}
			foreach (GameObject selected in selector.GetComponent<Selector_P234_AL>().list_Selected){
				TweenPosition tweenPos = selected.GetComponent<TweenPosition>();
				selected.transform.GetChild(0).gameObject.SetActive(false);
				tweenPos.from = selected.transform.localPosition;
				tweenPos.to = train.transform.localPosition + train.transform.GetChild(1).transform.localPosition - ore_Parent.transform.localPosition;
				tweenPos.PlayForward();
			} //岩石摧毁后自动入火车，入火车
			yield return new WaitForSeconds(ore_Parent.transform.GetChild(0).GetComponent<TweenPosition>().duration);
			foreach (GameObject selected in selector.GetComponent<Selector_P234_AL>().list_Selected){
				selected.SetActive(false);
			}
			for(int i = 0; i < selector.GetComponent<Selector_P234_AL>().list_Selected.Count; i ++){
				ore_Carriage.transform.GetChild(i).gameObject.SetActive(true);
			}
			train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = selector.GetComponent<Selector_P234_AL>().list_Selected.Count.ToString();
			yield return new WaitForSeconds(ore_Parent.transform.GetChild(0).GetComponent<TweenPosition>().duration);
		}
		Debug.Log("Submission: " + int.Parse(train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text));
		Debug.Log("Answer: " + int.Parse(answer));
		
		// Difficulty 5 counts only hidden cells still named with "Ore", which leaves out the
		// pre-marked rocks. With "(2x2)+?=2x3", selecting 2 extra cells gives 2, matching the
		// answer.
		if (sQuestions.data.status.difficulty == "5"){ //Find Missing part
			selector.GetComponent<Selector_P234_AL>().list_Selected.Clear();
			foreach (Transform gridElement in ore_Parent.transform){
				if (gridElement.name.Contains("Ore") && !gridElement.gameObject.activeSelf){
					selector.GetComponent<Selector_P234_AL>().list_Selected.Add(gridElement.gameObject);
				}
			}
			Debug.Log("Diff 5 Submission: " + selector.GetComponent<Selector_P234_AL>().list_Selected.Count.ToString());
			if (selector.GetComponent<Selector_P234_AL>().list_Selected.Count.ToString() != answer){
				bool_QuestionCorrect = false;
			}
		} //Picture
		else if (train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text != answer){
			bool_QuestionCorrect = false;
		}
		
		selector.GetComponent<Selector_P234_AL>().list_Selected.Clear();
		foreach (Transform gridElement in ore_Parent.transform){
			gridElement.GetComponent<TweenAlpha>().PlayReverse();
		}
		yield return new WaitForSeconds(ore_Parent.transform.GetChild(0).GetComponent<TweenAlpha>().duration);
		if (bool_QuestionCorrect){
			GetComponent<AudioSource>().PlayOneShot(audio_Yay);
		}
		else {
			GetComponent<AudioSource>().PlayOneShot(audio_Nay);
		}
		yield return new WaitForSeconds(1.2f);
		// StartCoroutine does not wait, so the result card and scoring run while the train
		// departure below is still playing.
		if (!bool_TutorialBool) {
			StartCoroutine(Game_QuestionSubmitIenum());
		} //Check Question
		else {
			StartCoroutine(Tutorial_SubmitAnswer());
		} //Check Tutorial
		
		if (bool_QuestionCorrect)
		{
			guy.GetComponent<TweenPosition>().PlayForward();
			yield return new WaitForSeconds(guy.GetComponent<TweenPosition>().duration + 0.25f);
		}
		trainTweenPos.from = train.transform.localPosition;
		trainTweenPos.to = new Vector2(-3000, train.transform.localPosition.y);
		trainTweenPos.ResetToBeginning();
		trainTweenPos.PlayForward();
		GetComponent<AudioSource>().PlayOneShot(audio_Train);
		yield return new WaitForSeconds(2f);
		if (bool_QuestionCorrect)
		{
			guy.GetComponent<TweenPosition>().PlayReverse();
		}
		// Clears the label so the next Anim_Start can show the new question.
		question_Object.transform.GetChild(1).GetComponent<UILabel>().text = null;
		foreach (Transform oreCarriage in ore_Carriage.transform)
		{
			oreCarriage.gameObject.SetActive(false);
		}
	}
    //用XPath计算字符串算式
    public double Evaluate(string expression)
    {
        // Turns a product string into an XPath expression and evaluates it. "2x2" becomes "2*2",
        // then "2 * 2", and number(2 * 2) gives 4.
        if (expression.Contains("x"))
        {
            expression = expression.Replace("x", "*");
        }
        if (expression.Contains("X"))
        {
            expression = expression.Replace("X", "*");
        }
        if (expression.Contains("÷"))
        {
            expression = expression.Replace("÷", "/");
        }

        // XPath evaluation needs a navigator over some document, so a single empty element serves
        // as the context.
        XPathDocument xpd = new XPathDocument(new StringReader("<r/>"));
        XPathNavigator nav = xpd.CreateNavigator();
        string toEval = expression;
        // Spaces around +, - and * keep XPath from reading "*" or "-" as part of a name.
        toEval = new System.Text.RegularExpressions.Regex("([\\+\\-\\*])").Replace(toEval, " ${1} ");
        // XPath has no "/" or "%" arithmetic operators; it uses div and mod instead.
        toEval = toEval.Replace("/", " div ").Replace("%", " mod ");
        return (double)nav.Evaluate("number(" + toEval + ")");
    }
	/// <summary>
	/// Gets the JSON.
	/// </summary>
	public void GETQuestion(){
		// The callback is attached before the request coroutine starts, so a quick response still
		// reaches ConvertedReturnGETJSON.
		ServerRequest sr = new ServerRequest();
		sr.Callback_GET += new ServerRequest.CallbackEventHandler(ConvertedReturnGETJSON);
		if (int_Difficulty > 0 && int_Difficulty < 6)
		{
			StartCoroutine(sr.wwwGETQuestion(planetID, int_Difficulty.ToString()));
		}
		else
		{
			// With int_Difficulty outside 1..5, the stored player choice is sent, or the text
			// "NULL" when none is stored.
			StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
		}
	}
	/// <summary>
	/// Connectivity the callback.
	/// </summary>
	/// <param name="jsonStr">Json string.</param>
	private void ConvertedReturnGETJSON(string jsonStr){
		// Stores the response and its difficulty, saves that difficulty for the planet, and fills
		// the high score. It then hides the loading panel and shows the tutorial prompt, whose
		// buttons lead to Panel_ToGame or Panel_ToTutorial.
		print("jsonStr : " + jsonStr);
		sQuestions = JsonConvert.DeserializeObject<JsonResponse_MultiSelector>(jsonStr);
		playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();

		// save current difficulty status
		GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

		// When online but the planet has no top scores, the high score label keeps its existing
		// text.
		if(GameSetting.isOnline()){
			if(sQuestions.data.planet_top_score.Count != 0){
			label_HighScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
				panel_Results.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
			}
		} else {
			label_HighScore.GetComponent<UILabel>().text = "Offline";
		}

        panel_Loading.SetActive(false);
        panel_TutorialConfirm.SetActive(true);
    }

    private void useLocalData() {
        // Loads cached question JSON for the planet and current difficulty through GameSetting. A
        // status other than "success" is only logged; the offline labels are set either way and no
        // panels change.
        Debug.Log("Use LocalData");
        string localData = GameSetting.GetLocalData(planetID, playerCurrentDifficulty);
        sQuestions = JsonConvert.DeserializeObject<JsonResponse_MultiSelector>(localData);
        if (sQuestions.status.ToString() != "success") {
            NGUIDebug.Log("Not able to get local Data " + planetID);
        } 
			label_HighScore.GetComponent<UILabel>().text = "Offline";
			panel_Results.GetComponent<ResultPageScript>().setWorldScore("Offline");
    }

    private void postResult() {
		// The audio source is switched off so the game's sounds stop behind the results page.
		Debug.Log ("game end and calculating score");
		object_ProgressBar.SetActive (false);
		gameObject.GetComponent<AudioSource>().enabled = false;

		// result calculation
		GameResult gr = new GameResult();
		// int_QuestionInt is 5 after a full game. After an accuracy-mode miss it is the index of
		// the missed question, with userCorrectCount already zeroed.
		gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(),
			playerCurrentDifficulty,
			userCorrectCount,
			int_QuestionInt,
			timeBonus,
			60
			);
		print("gr.userScore : " + gr.userScore);
		// gen post data json
        JsonResult_MultiSelector result = new JsonResult_MultiSelector ();
        JSON_MultiSelector_Badges badges = new JSON_MultiSelector_Badges ();
        // bool.ToString yields "True" or "False", so the badge and pass fields are posted in that
        // form.
        badges.accuracy =  gr.isAcquiredAccuracyBadge.ToString();
        badges.speed =  gr.isAcquiredSpeedBadge.ToString();
        result.score = gr.userScore.ToString();
        result.status =  gr.isPassed.ToString();
        result.difficulty =  sQuestions.data.status.difficulty.ToString();
        result.badges = badges;
        // The same list instance that Game_QuestionSubmitIenum filled, one entry per non-tutorial
        // question answered.
        result.answers = userAnswerArr;


        string jsonStr = JsonConvert.SerializeObject (result);

        ServerRequest sr = new ServerRequest();
		sr.Callback_POST += new ServerRequest.CallbackEventHandler(sr_PostCallBack);
		// The post runs in the background and the results page opens without waiting for it; the
		// reply is only logged.
		StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(),jsonStr));

		panel_Results.SetActive(true);
		panel_GUI.gameObject.SetActive(false);
		panel_Game.gameObject.SetActive (false);

		// The results page also receives the high score text and the coin rewards from the
		// original question response.
		panel_Results.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(),
				gr.userAccuracy,
					gr.userScore,
				gr.rank,
					gr.isAcquiredSpeedBadge,
					gr.isAcquiredAccuracyBadge,
					gr.isPassed,
					playerCurrentDifficulty,
					gameTitle ,
				rankNameArr,
				label_HighScore.GetComponent<UILabel>().text ,
				sQuestions.data.coin_rewards);
    }

    private void sr_PostCallBack(string postResult) {
        print("postResult : " + postResult);
    }

    #region Json_Class_Module

    /// <summary>
    /// Top-level shape of the question response deserialized by Newtonsoft.Json; property names
    /// follow the JSON keys.
    /// </summary>
    public class JsonResponse_MultiSelector
    {
        public string status { get; set; }
        public ResponseData_MultiSelector  data { get; set; }
    }

    public class ResponseData_MultiSelector
    {
        public ResponsePlanet_MultiSelector planet { get; set; }
        public ResponseStatus_MultiSelector status { get; set; }
        public ResponseCoinReward coin_rewards { get; set; }
        public List<ResponsePlanetTopScore_MultiSelector> planet_top_score { get; set; }
        public List<ResponseQuestions_MultiSelector> questions { get; set; }
    }

    public class ResponsePlanet_MultiSelector
    {
        public string id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string parameters { get; set; }
        public string question_count { get; set; }
        public ResponseBadges_MultiSelector badges { get; set; }
    }

    public class ResponseBadges_MultiSelector
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
        public string score_mul_base { get; set; }
        public string score_mul_accuracy { get; set; }
        public string score_mul_speed { get; set; }
    }

    public class ResponseStatus_MultiSelector
    {
        public string star { get; set; }
        /// <summary>
        /// Compared everywhere against the strings "1" to "5", which select the question shape and
        /// its animations.
        /// </summary>
        public string difficulty { get; set; }
        public string top_score { get; set; }
    }

    public class ResponsePlanetTopScore_MultiSelector
    {
        public string nickname1 { get; set; }
        public string nickname2 { get; set; }
        public string avatar { get; set; }
        public string score { get; set; }//top score
    }

    public class ResponseQuestions_MultiSelector
    {
        public string id { get; set; }
        /// <summary>
        /// Parsed differently by difficulty: comma-separated steps for 1 and 2, an 'x'-separated
        /// product of three parts for 3 and 4, and a "(AxB)+?=CxD" style equation otherwise.
        /// </summary>
        public string question { get; set; }
        public string answer { get; set; }
        public string difficulty { get; set; }
        public List<QuestionSubject_MultiSelector> subject { get; set; }
    }

    public class QuestionSubject_MultiSelector
    {
        public string subject_code { get; set; }
        public string name { get; set; }
        public string description { get; set; }
    }

    /// <summary>
    /// Body posted by postResult, serialized with JsonConvert.
    /// </summary>
    public class JsonResult_MultiSelector{
        public string score { get; set; }
        public string status { get; set; }
        public string difficulty { get; set; }
        public JSON_MultiSelector_Badges badges { get; set; }
        public List<Answer_MultiSelector> answers { get; set; }
    }

    public class JSON_MultiSelector_Badges{
        public string speed { get; set; }
        public string accuracy { get; set; }
    }

    /// <summary>
    /// One entry per answered question; correct is "1" or "0", and answer holds the expected value
    /// rather than the player's count.
    /// </summary>
    public class Answer_MultiSelector
    {
        public string question_id { get; set; }
        public string answer { get; set; }
        public string correct { get; set; }
    }


    #endregion
}
