/*
 * Runs a drag-and-drop orb puzzle in which each question supplies five numbered, colour-coded orbs
 * for a row. Some orbs are removed from the row and hidden among six choice orbs that otherwise
 * hold random decoys. InitializeQuestion builds the board along with the answerstring and
 * answercolor lists that mirror it, using an empty string to mark an open slot. Update watches
 * those lists and enables the submit button once every slot is filled. Submitting runs a coroutine
 * that copies the placed orbs into the row, compares both lists with the question's number_ and
 * color_ fields, plays feedback, records the result and advances. Difficulties "1" to "3" and the
 * tutorial use a three-slot row with one gap, while higher difficulties use all five slots with
 * two gaps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Overrides the shared ZapZapMath manager's hooks for loading questions, starting play, submitting
/// answers and moving to the next question.
/// </summary>
public class GameManager_P121 : GameManager_ZapZapMath 
{
	// DATA
	private JsonResponse_P121 questionData;
	/// <summary>
	/// Filled by GenerateDummyQuestions and indexed by GetCurrentQuestionIndex when useDummyData is
	/// true.
	/// </summary>
	private List<ResponseQuestion_P121> dummyQuestionList;

	/// <summary>
	/// Index of the next tutorial step object to show; GoToNextTutorialStep shows this entry and
	/// then increments it, so after each call it points one past the visible step.
	/// </summary>
	int tutorialIndex;
	/// <summary>
	/// Step overlays shown one at a time by GoToNextTutorialStep; a successful tutorial submission
	/// jumps straight to index 8.
	/// </summary>
	public List <GameObject> tutorialStepObjectList = new List<GameObject>();
    public AudioClip goodresultclip;
	public AudioClip badresultclip;

	/// <summary>
	/// Shape-mode sprites chosen by label text: "1" maps to side0 and "2" to "6" map to side2 to
	/// side6, while any other label keeps the sprite it already has.
	/// </summary>
	public Sprite side0;
	public Sprite side2;
	public Sprite side3;
	public Sprite side4;
	public Sprite side5;
	public Sprite side6;

	/// <summary>
	/// Indexed by colour code as in the lookups in InitializeQuestion: 0 B, 1 Y, 2 G, 3 P, 4 O, 5
	/// R, so each of the three lists needs six entries.
	/// </summary>
	public List <Color> maincolor = new List<Color>();
	public List <Color> glowcolor = new List<Color>();
	public List <Color> touchglowcolor = new List<Color>();

	/// <summary>
	/// Expected number for each row slot 0 to 4. InitializeQuestion blanks the removed slots with
	/// string.Empty, and Update enables submit only when none of the five entries is empty. In the
	/// three-slot layout, slots 0 and 4 hold the placeholder "0".
	/// </summary>
	public List <string> answerstring = new List<string>();
	/// <summary>
	/// Colour code for each slot, kept in step with answerstring and blanked at the same indices.
	/// </summary>
	public List <string> answercolor = new List<string>();
	/// <summary>
	/// Colour code for each row slot, used only to tint mainorb; unlike answercolor, it is never
	/// blanked.
	/// </summary>
	public List <string> orbcolorcode = new List<string>();

	/// <summary>
	/// Row orbs with five entries each; index i in every main list refers to the same slot.
	/// </summary>
	public List <UI2DSprite> mainorb = new List<UI2DSprite>();
	public List <UI2DSprite> mainorbglow = new List<UI2DSprite>();
	public List <UI2DSprite> mainorbtouchglow = new List<UI2DSprite>();
	public List <GameObject> mainorbshadow = new List<GameObject>();

	/// <summary>
	/// Choice orbs with six entries each, index-aligned with orblist.
	/// </summary>
	public List <UI2DSprite> choiceorb = new List<UI2DSprite>();
	public List <UI2DSprite> choiceorbglow = new List<UI2DSprite>();
	public List <UI2DSprite> choiceorbtouchglow = new List<UI2DSprite>();
	public List <GameObject> choiceorbshadow = new List<GameObject>();

	public List <UILabel> mainorblabel = new List<UILabel>();
	public List <UILabel> choiceorblabel = new List<UILabel>();

	/// <summary>
	/// The six draggable orbs. An answerpos of -1 means the orb sits in no slot, and ballnumber and
	/// ballcolor carry the value and code the orb stands for.
	/// </summary>
	public List <OrbDrag_121> orblist = new List<OrbDrag_121>();
	/// <summary>
	/// Orbs the player has placed, read on submit through ball (used as an index into the choice
	/// lists) and answerpos (the row slot); this class only reads and clears the list.
	/// </summary>
	public List <OrbDrag_121> chosenorb = new List<OrbDrag_121>();

	/// <summary>
	/// Reset to "New State" and disabled by InitializeQuestion, then re-enabled and played with a
	/// named win or fail state on submit.
	/// </summary>
	public Animator feedbackballanim;

	public UI2DSprite submitbutton;
	/// <summary>
	/// Outer pedestals, hidden in the three-slot layout and shown for higher difficulties.
	/// </summary>
	public GameObject pedestal1;
	public GameObject pedestal5;

	/// <summary>
	/// When true, numbers are shown as sprites: labels and glows are hidden and decoy numbers are
	/// limited to 1 to 6.
	/// </summary>
	public bool shape;

	/// <summary>
	/// rand1 and rand2 pick the choice orbs that receive the removed values; r1 and r2 pick which
	/// row slots are removed.
	/// </summary>
	int rand1, rand2, r1, r2;
	/// <summary>
	/// Lets Update assign the normal sprite only once each time the button becomes enabled, rather
	/// than on every frame.
	/// </summary>
	bool buttonup;

	public BoxCollider2D submitcollider;
	public BoxCollider2D resetcollider;

	public GameObject transition;
	public GameObject tutorialsuccess;

	/// <summary>
	/// Set on submission so Update stops re-enabling the submit collider during the feedback
	/// coroutine; InitializeQuestion clears it.
	/// </summary>
	public bool submit;
	public bool input;
	/// <summary>
	/// Set after a failed tutorial attempt sends the player back to step 1.
	/// </summary>
	public bool playedtutorial;
	Vector3 submittextup;
	Vector3 resettextup;

	public float timer;
	public float timelimit;

	string[] split;
    
	#region Override Functions
	/// <summary>
	/// Newtonsoft maps the JSON onto the nested classes at the end of this file by member name.
	/// </summary>
	protected override void DeserializeObjectFromJson (string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P121> (jsonString);
	}

	protected override ResponseData GetQuestionResponseData()
	{
		return questionData.data;
	}

	/*ADDITIONAL*/
	protected ResponseQuestion_P121 GetCurrentQuestion()
	{
		// The tutorial ignores the question list and builds a new copy of the same fixed puzzle on
		// each call; its first three pairs, 2 B, 1 R and 3 P, fill the three-slot row.
		if (GetCurrentGameStatus () == GameStatus.TUTORIAL)
		{
			return new ResponseQuestion_P121()
			{
				question = "3,1+2",
				answer = "=",
				color_1 = "B",
                number_1 = "2",
                color_2 = "R",
                number_2 = "1",
                color_3 = "P",
                number_3 = "3",
                color_4 = "B",
                number_4 = "2",
                color_5 = "R",
                number_5 = "1",
                difficulty = "5",
			};
		}
		else
		{
			// Indexed by the base class's current question index, which must stay within the list.
			if (!useDummyData) {					
				return questionData.data.questions [GetCurrentQuestionIndex ()];
			} 
			else {
				return dummyQuestionList [GetCurrentQuestionIndex ()];
			}
		}
	} 
	#endregion

	#region Common Functions

	//Function will be called after Start()
	protected override void OnStart()
	{
		//Start BGM
		GetSoundManager ().PlayBackgroundMusic(backgroundMusicClip);
	}

	protected override void SetUpGame ()
	{
	}

	protected override void OnJsonDataDeserialized ()
	{

	}

	protected override void OnGameStarted ()
	{
		// The first question is built here; later ones come through RunNextQuestionAnimation.
		InitializeQuestion ();
	}

	protected override void OnGameEnded ()
	{
	}
	#endregion

	#region Event Functions
	/// <summary>
	/// Rebuilds the whole board for the current question. It fills the row from the question,
	/// resets every draggable orb and gives the six choices random decoys. It then removes one or
	/// two row values and hides each one on a random choice orb. It is called at game start, after
	/// each submission through RunNextQuestionAnimation, and by the tutorial.
	/// </summary>
	protected override void InitializeQuestion() 
	{		

		ResponseQuestion_P121 currentQuestion = GetCurrentQuestion();

		// The coroutine only yields one frame, so all the setup below runs synchronously within
		// this call.
		StartCoroutine (RunAnimationOfInitializingQuestion ());

		//Set Questions
		mainorblabel[0].text = currentQuestion.number_1;
		mainorblabel[1].text = currentQuestion.number_2;
		mainorblabel[2].text = currentQuestion.number_3;
		mainorblabel[3].text = currentQuestion.number_4;
		mainorblabel[4].text = currentQuestion.number_5;


		// orbcolorcode drives the tinting loop below, while answerstring and answercolor start as
		// a full copy of the question and are blanked later where values are removed.
		orbcolorcode[0] = currentQuestion.color_1;
		orbcolorcode[1] = currentQuestion.color_2;
		orbcolorcode[2] = currentQuestion.color_3;
		orbcolorcode[3] = currentQuestion.color_4;
		orbcolorcode[4] = currentQuestion.color_5;

		answerstring[0] = currentQuestion.number_1;
		answerstring[1] = currentQuestion.number_2;
		answerstring[2] = currentQuestion.number_3;
		answerstring[3] = currentQuestion.number_4;
		answerstring[4] = currentQuestion.number_5;

		answercolor[0] = currentQuestion.color_1;
		answercolor[1] = currentQuestion.color_2;
		answercolor[2] = currentQuestion.color_3;
		answercolor[3] = currentQuestion.color_4;
		answercolor[4] = currentQuestion.color_5;

		// Shows again the slots hidden by the previous removal or by the submit coroutine.
		mainorb[0].gameObject.SetActive(true);
		mainorb[1].gameObject.SetActive(true);
		mainorb[2].gameObject.SetActive(true);
		mainorb[3].gameObject.SetActive(true);
		mainorb[4].gameObject.SetActive(true);

		//Reset
		orblist[0].transform.SetParent (orblist[0].defaultparent.transform);
		// Moves every draggable orb back under its default parent and to its default position,
		// undoing the drags from the last question.
		orblist[1].transform.SetParent (orblist[1].defaultparent.transform);
		orblist[2].transform.SetParent (orblist[2].defaultparent.transform);
		orblist[3].transform.SetParent (orblist[3].defaultparent.transform);
		orblist[4].transform.SetParent (orblist[4].defaultparent.transform);
		orblist[5].transform.SetParent (orblist[5].defaultparent.transform);
		orblist[0].transform.localPosition = orblist [0].defaultpos;
		orblist[1].transform.localPosition = orblist [1].defaultpos;
		orblist[2].transform.localPosition = orblist [2].defaultpos;
		orblist[3].transform.localPosition = orblist [3].defaultpos;
		orblist[4].transform.localPosition = orblist [4].defaultpos;
		orblist[5].transform.localPosition = orblist [5].defaultpos;
		orblist[0].answerpos = -1;
		orblist[1].answerpos = -1;
		orblist[2].answerpos = -1;
		orblist[3].answerpos = -1;
		orblist[4].answerpos = -1;

		// Placed orbs were hidden on submit, so they are shown again here; the list is cleared
		// only after this loop.
		foreach (OrbDrag_121 item in chosenorb) 
		{
			item.gameObject.SetActive (true);
		}
		foreach (OrbDrag_121 item in orblist) 
		{
			item.answerpos = -1;
		}
		foreach (GameObject item in mainorbshadow) 
		{
			item.SetActive (false);
		}
		chosenorb.Clear ();

		// Returns the feedback animator to its idle state and freezes it until a submission
		// enables it.
		feedbackballanim.Play ("New State");
		feedbackballanim.enabled = false;

		// Tints each row slot from its colour code; a code other than B, Y, G, P, O or R leaves
		// that slot's previous colours in place.
		for (int i = 0; i <= 4; i++)
		{
			if (orbcolorcode [i] == "B") {
				mainorb [i].color = maincolor [0];
				mainorbglow [i].color = glowcolor [0];
				mainorbtouchglow [i].color = touchglowcolor [0];
			} 
			else if(orbcolorcode [i] == "Y"){
				mainorb [i].color = maincolor [1];
				mainorbglow [i].color = glowcolor [1];
				mainorbtouchglow [i].color = touchglowcolor [1];
			}
			else if(orbcolorcode [i] == "G"){
				mainorb [i].color = maincolor [2];
				mainorbglow [i].color = glowcolor [2];
				mainorbtouchglow [i].color = touchglowcolor [2];
			}
			else if(orbcolorcode [i] == "P"){
				mainorb [i].color = maincolor [3];
				mainorbglow [i].color = glowcolor [3];
				mainorbtouchglow [i].color = touchglowcolor [3];
			}
			else if(orbcolorcode [i] == "O"){
				mainorb [i].color = maincolor [4];
				mainorbglow [i].color = glowcolor [4];
				mainorbtouchglow [i].color = touchglowcolor [4];
			}
			else if(orbcolorcode [i] == "R"){
				mainorb [i].color = maincolor [5];
				mainorbglow [i].color = glowcolor [5];
				mainorbtouchglow [i].color = touchglowcolor [5];
			}
		}

		// Fills all six choices with random decoys first, and the removed row values overwrite one
		// or two of them below. Integer Random.Range excludes its upper bound, so labels run from
		// 1 to 20 (1 to 6 in shape mode) and setcolor runs from 0 to 4.
		for (int i = 0; i <= 5; i++)
		{
			int setcolor = UnityEngine.Random.Range (0, 5);
			choiceorblabel [i].text = UnityEngine.Random.Range (1, 21).ToString();
			if (shape == true) {
				choiceorblabel [i].text = UnityEngine.Random.Range (1, 7).ToString();
			}
			choiceorbglow [i].color = glowcolor [setcolor];
			choiceorb [i].color = maincolor [setcolor];
			// ballnumber and ballcolor must match the label and colour shown, since they are what
			// the orb carries into a slot.
			orblist [i].ballnumber = choiceorblabel [i].text;
			if (setcolor == 0) 
			{
				orblist [i].ballcolor = "B";
				choiceorbtouchglow[i].color = touchglowcolor [0];
				// The touch glow takes its colour now but starts invisible.
				choiceorbtouchglow [i].alpha = 0;
			}
			if (setcolor == 1) 
			{
				orblist [i].ballcolor = "Y";
				choiceorbtouchglow[i].color = touchglowcolor [1];
				choiceorbtouchglow [i].alpha = 0;
			}
			if (setcolor == 2) 
			{
				orblist [i].ballcolor = "G";
				choiceorbtouchglow[i].color = touchglowcolor [2];
				choiceorbtouchglow [i].alpha = 0;
			}
			if (setcolor == 3) 
			{
				orblist [i].ballcolor = "P";
				choiceorbtouchglow[i].color = touchglowcolor [3];
				choiceorbtouchglow [i].alpha = 0;
			}
			if (setcolor == 4) 
			{
				orblist [i].ballcolor = "O";
				choiceorbtouchglow[i].color = touchglowcolor [4];
				choiceorbtouchglow [i].alpha = 0;
			}
			if (setcolor == 5) 
			{
				orblist [i].ballcolor = "R";
				choiceorbtouchglow[i].color = touchglowcolor [5];
				choiceorbtouchglow [i].alpha = 0;
			}
		}

		// Difficulties "1" to "3" and the tutorial use only slots 1 to 3, so the outer pedestals
		// are hidden and the first three question values shift one slot to the right.
		if (GetPlayerCurrentDifficulty () == "1" || GetPlayerCurrentDifficulty () == "2" || GetPlayerCurrentDifficulty () == "3" || GetCurrentGameStatus () == GameStatus.TUTORIAL)
		{
			pedestal1.SetActive (false);
			pedestal5.SetActive (false);

			mainorblabel [1].text = currentQuestion.number_1;
			mainorblabel [2].text = currentQuestion.number_2;
			mainorblabel [3].text = currentQuestion.number_3;


			orbcolorcode[1] = currentQuestion.color_1;
			orbcolorcode[2] = currentQuestion.color_2;
			orbcolorcode[3] = currentQuestion.color_3;

			// Rebuilt as ["0", n1, n2, n3, "0"]. The "0" placeholders keep slots 0 and 4 non-empty
			// so Update can enable submit with only the middle slots filled, and the submit
			// coroutines drop the first entry to realign the list with number_1 onward.
			answerstring.Clear ();
			answerstring.Add ("0");
			answerstring.Add (currentQuestion.number_1);
			answerstring.Add (currentQuestion.number_2);
			answerstring.Add (currentQuestion.number_3);
			answerstring.Add ("0");

			answercolor.Clear ();
			answercolor.Add ("0");
			answercolor.Add (currentQuestion.color_1);
			answercolor.Add (currentQuestion.color_2);
			answercolor.Add (currentQuestion.color_3);
			answercolor.Add ("0");

				// Tints again because slots 1 to 3 of orbcolorcode changed in the shift.
				for (int i = 0; i <= 4; i++) {

				if (orbcolorcode [i] == "B") {
					mainorb [i].color = maincolor [0];
					mainorbglow [i].color = glowcolor [0];
					mainorbtouchglow [i].color = touchglowcolor [0];
				} else if (orbcolorcode [i] == "Y") {
					mainorb [i].color = maincolor [1];
					mainorbglow [i].color = glowcolor [1];
					mainorbtouchglow [i].color = touchglowcolor [1];
				} else if (orbcolorcode [i] == "G") {
					mainorb [i].color = maincolor [2];
					mainorbglow [i].color = glowcolor [2];
					mainorbtouchglow [i].color = touchglowcolor [2];
				} else if (orbcolorcode [i] == "P") {
					mainorb [i].color = maincolor [3];
					mainorbglow [i].color = glowcolor [3];
					mainorbtouchglow [i].color = touchglowcolor [3];
				} else if (orbcolorcode [i] == "O") {
					mainorb [i].color = maincolor [4];
					mainorbglow [i].color = glowcolor [4];
					mainorbtouchglow [i].color = touchglowcolor [4];
				} else if (orbcolorcode [i] == "R") {
					mainorb [i].color = maincolor [5];
					mainorbglow [i].color = glowcolor [5];
					mainorbtouchglow [i].color = touchglowcolor [5];
				}
				}
			// rand1 is any of the six choices, and r1 is 1 or 2, so only the first or second shown
			// value is removed. For example, in the tutorial r1 = 2 removes the "1" (R) and
			// answerstring becomes ["0","2","","3","0"].
			rand1 = UnityEngine.Random.Range (0, 6);
				r1 = UnityEngine.Random.Range (1, 3);
			//only always randomly the second or the 3rd figure
			choiceorb [rand1].color = mainorb [r1].color;
			choiceorbglow [rand1].color = mainorbglow [r1].color;
			choiceorblabel [rand1].text = mainorblabel [r1].text;
				// Blanking these entries opens the slot, and the choice orb at rand1 takes over
				// the removed number, colour and colour code.
				answerstring [r1] = string.Empty;
				orblist [rand1].ballnumber = mainorblabel [r1].text;
				orblist [rand1].ballcolor = answercolor [r1];
				answercolor [r1] = string.Empty;
			choiceorbtouchglow [rand1].color = mainorbtouchglow [r1].color;
			choiceorbtouchglow [rand1].alpha = 0;
			// Hides the row orb and its shadow so the slot appears empty.
			mainorb [r1].gameObject.SetActive(false);
			mainorbshadow [r1].SetActive (false);


			Debug.Log (r1);
		}
		else 
		{
			pedestal1.SetActive (true);
			pedestal5.SetActive (true);
			rand1 = UnityEngine.Random.Range (0, 6);//randomized the orb that matches the first digit
			do
			{
				// Redraws until rand2 differs from rand1, so the two removed values land on
				// different choice orbs.
				rand2 = UnityEngine.Random.Range (0, 6);
			} while (rand1 == rand2); //randomized the orb that matches the second digit

			// r2 is always greater than r1, so two different slots open: r1 = 0 or 1 gives r2 in 2
			// to 4, and r1 = 2 gives r2 = 3 or 4.
			r1 = UnityEngine.Random.Range (0, 3);
			if (r1 == 2)
			{
				r2 = UnityEngine.Random.Range (3, 5);
			}
			else
			{
				r2 = UnityEngine.Random.Range (2, 5);
			}

			//show the randomized in / as choices
			choiceorb [rand1].color = mainorb [r1].color;
			choiceorbglow[rand1].color = mainorbglow [r1].color;
			choiceorblabel [rand1].text = mainorblabel [r1].text;
			choiceorb [rand2].color = mainorb [r2].color;
			choiceorbglow[rand2].color = mainorbglow [r2].color;
			choiceorblabel [rand2].text = mainorblabel [r2].text;
			//destroy the original question
			answerstring[r1] = string.Empty;
			answerstring [r2] = string.Empty;
			orblist [rand1].ballnumber = mainorblabel [r1].text;
			orblist [rand2].ballnumber = mainorblabel [r2].text;

			// ballcolor must be read from answercolor before the next two lines blank those
			// entries.
			orblist [rand1].ballcolor = answercolor [r1];
			orblist [rand2].ballcolor = answercolor [r2];
			answercolor [r1] = string.Empty;
			answercolor [r2] = string.Empty;

			choiceorbtouchglow [rand1].color = mainorbtouchglow [r1].color;
			choiceorbtouchglow [rand2].color = mainorbtouchglow [r2].color;
			choiceorbtouchglow [rand1].alpha = 0;
			choiceorbtouchglow [rand2].alpha = 0;
			// Hides both removed row orbs and their shadows.
			mainorb [r1].gameObject.SetActive(false);
			mainorb [r2].gameObject.SetActive(false);
			mainorbshadow [r1].SetActive (false);
			mainorbshadow [r2].SetActive (false);
			Debug.Log (r1);
			Debug.Log (r2);
		}

	// Shape mode runs after every label is final, including the values copied into choices,
	// because the sprite is chosen from the label text.
	if (shape == true) 
	{
		foreach(UILabel item in mainorblabel)
		{
			item.enabled = false;
		}
		foreach(UILabel item in choiceorblabel)
		{
			item.enabled = false;
		}
		foreach(UI2DSprite item in mainorbglow)
		{
			item.gameObject.SetActive (false);
		}
		foreach(UI2DSprite item in choiceorbglow)
		{
			item.gameObject.SetActive (false);
		}

		for(int i = 0; i <= 4; i++)
		{
			if (mainorblabel [i].text == "1")
			{
				mainorb [i].sprite2D = side0;
				mainorbglow [i].sprite2D = side0;
			}
			else if (mainorblabel [i].text == "2")
			{
				mainorb [i].sprite2D = side2;
				mainorbglow [i].sprite2D = side2;
			}
			else if (mainorblabel [i].text == "3")
			{
				mainorb [i].sprite2D = side3;
				mainorbglow [i].sprite2D = side3;
			}
			else if (mainorblabel [i].text == "4")
			{
				mainorb [i].sprite2D = side4;
				mainorbglow [i].sprite2D = side4;
			}
			else if (mainorblabel [i].text == "5")
			{
				mainorb [i].sprite2D = side5;
				mainorbglow [i].sprite2D = side5;
			}
			else if (mainorblabel [i].text == "6")
			{
				mainorb [i].sprite2D = side6;
				mainorbglow [i].sprite2D = side6;
			}
		}

		for(int i = 0; i <= 5; i++)
		{
			if (choiceorblabel [i].text == "1")
			{
				choiceorb [i].sprite2D = side0;
				choiceorbglow [i].sprite2D = side0;
			}
			else if (choiceorblabel [i].text == "2")
			{
				choiceorb [i].sprite2D = side2;
				choiceorbglow [i].sprite2D = side2;
			}
			else if (choiceorblabel [i].text == "3")
			{
				choiceorb [i].sprite2D = side3;
				choiceorbglow [i].sprite2D = side3;
			}
			else if (choiceorblabel [i].text == "4")
			{
				choiceorb [i].sprite2D = side4;
				choiceorbglow [i].sprite2D = side4;
			}
			else if (choiceorblabel [i].text == "5")
			{
				choiceorb [i].sprite2D = side5;
				choiceorbglow [i].sprite2D = side5;
			}
			else if (choiceorblabel [i].text == "6")
			{
				choiceorb [i].sprite2D = side6;
				choiceorbglow [i].sprite2D = side6;
			}
		}
	}
	// Clears the submitted state so Update can enable submit again once every slot is filled.
	submit = false;
	}

	protected override void ProceedToGameTutorial()
	{
		// Builds the fixed tutorial puzzle, then shows step 0, which leaves tutorialIndex at 1.
		InitializeQuestion();

		tutorialIndex = 0;
		GoToNextTutorialStep ();
	}

	protected override void ProceedToPlayingGame()
	{
		StartGame();
	}

	protected override void OnAnswerSubmitted()
	{
	}

	protected override void RunSubmittingAnswer()
	{
		// In normal play the coroutine itself sets submit and disables the collider.
		StartCoroutine (RunAnimationOfSubmittingAnswer ());
	}

	protected override void RunSubmittingAnswerForTutorial()
	{
		// Sets the flag and disables the collider before the coroutine's one-frame wait, so Update
		// cannot re-enable the button in between.
		submit = true;
		submitcollider.enabled = false;
		StartCoroutine (RunAnimationOfSubmittingAnswerDuringTutorial ());
	}

	protected override void RunNextQuestionAnimation()
	{
		// The next question is simply a full rebuild of the board.
		InitializeQuestion ();
	}

	protected override void GenerateDummyQuestions()
	{		
		// The dummy questions set only id, question and difficulty, so their number_ and color_
		// fields stay null.
		dummyQuestionList = new List<ResponseQuestion_P121> ();

		#region Tutorial Questions
		ResponseQuestion_P121 dummyTutorialQuestionData1 = new ResponseQuestion_P121 ();
		dummyTutorialQuestionData1.id = "1";
		dummyTutorialQuestionData1.question = "3";
		dummyTutorialQuestionData1.difficulty = "1";
		dummyQuestionList.Add (dummyTutorialQuestionData1);

		ResponseQuestion_P121 dummyTutorialQuestionData2 = new ResponseQuestion_P121 ();
		dummyTutorialQuestionData2.id = "2";
		dummyTutorialQuestionData2.question = "6";
		dummyTutorialQuestionData2.difficulty = "2";
		dummyQuestionList.Add (dummyTutorialQuestionData2);

		ResponseQuestion_P121 dummyTutorialQuestionData3 = new ResponseQuestion_P121 ();
		dummyTutorialQuestionData3.id = "3";
		dummyTutorialQuestionData3.question = "2";
		dummyTutorialQuestionData3.difficulty = "3";
		dummyQuestionList.Add (dummyTutorialQuestionData3);

		ResponseQuestion_P121 dummyTutorialQuestionData4 = new ResponseQuestion_P121 ();
		dummyTutorialQuestionData4.id = "4";
		dummyTutorialQuestionData4.question = "7";
		dummyTutorialQuestionData4.difficulty = "4";
		dummyQuestionList.Add (dummyTutorialQuestionData4);

		ResponseQuestion_P121 dummyTutorialQuestionData5 = new ResponseQuestion_P121 ();
		dummyTutorialQuestionData5.id = "5";
		dummyTutorialQuestionData5.question = "5";
		dummyTutorialQuestionData5.difficulty = "5";
		dummyQuestionList.Add (dummyTutorialQuestionData5);
		#endregion        
	}
	#endregion

	/// <summary>
	/// Runs every frame: it makes the submit button usable only when every answerstring entry is
	/// non-empty and no submission is running, and lets any mouse press dismiss the tutorial
	/// success panel.
	/// </summary>
	void Update ()
	{
		// An empty string marks an open slot; the three-slot layout passes this check through its
		// "0" placeholders in slots 0 and 4.
		if (answerstring [0] != string.Empty && answerstring [1] != string.Empty && answerstring [2] != string.Empty && answerstring[3] !=string.Empty && answerstring[4] != string.Empty) {
			if (submit == false) {
				submitcollider.enabled = true;
				submitbutton.color = new Vector4 (1, 1, 1, 1);
				if (buttonup == false) {
					submitbutton.sprite2D = submitbutton.GetComponent<UIButton> ().normalSprite2D;
					buttonup = true;
				}
			}
		}
		else
		{
			submitcollider.enabled = false;
			// The grey tint and pressed sprite mark the button as unusable while a slot is open,
			// and clearing buttonup lets the normal sprite be restored once on re-enable.
			submitbutton.color = new Vector4 (0.682f, 0.682f, 0.682f, 1f);
			submitbutton.sprite2D = submitbutton.GetComponent<UIButton> ().pressedSprite2D;
			buttonup = false;
		}

		// Any left-button press hides the tutorial success panel if it is showing.
		if (Input.GetMouseButtonDown (0)) {
			if (tutorialsuccess.activeInHierarchy == true) {
				tutorialsuccess.SetActive (false);
			}
		}
	}

	IEnumerator RunAnimationOfInitializingQuestion()
	{

		yield return null;
	}

	/// <summary>
	/// Scores a normal-play submission. It copies the placed orbs into the row and checks the whole
	/// board against the question. After 6.5 seconds of feedback in total (0.5 + 3 + 2.5 + 0.5), it
	/// records the answer and moves on.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswer()
	{
		bool isAnswerCorrect = false;
		JsonAnswer userAnswer = new JsonAnswer ();        
		ResponseQuestion_P121 _currentQuestion = GetCurrentQuestion();

		// Stops Update from re-enabling the button while the feedback plays.
		submit = true;
		submitcollider.enabled = false;
		feedbackballanim.enabled = true;
		// The three-slot layout reads only chosenorb[0] and copies it back only for answerpos 1 to
		// 3.
		if (GetPlayerCurrentDifficulty () == "1" || GetPlayerCurrentDifficulty () == "2" || GetPlayerCurrentDifficulty () == "3")
		{
			// Drops the leading "0" and appends another, so indices 0 to 2 line up with number_1
			// to number_3; for example, ["0","2","1","3","0"] becomes ["2","1","3","0","0"]. The
			// check below still compares all five entries with number_1 to number_5.
			answerstring.RemoveAt (0);
			answerstring.Add ("0");

			answercolor.RemoveAt (0);
			answercolor.Add ("0");
			// The chosen orb's colours and number are copied into its row slot, which is shown
			// again, and the dragged orb is hidden.
			if (chosenorb [0].answerpos == 1) {
				mainorb [1].color = choiceorb [chosenorb [0].ball].color;
				mainorbglow [1].color = choiceorbglow [chosenorb [0].ball].color;
				mainorbtouchglow [1].color = choiceorbtouchglow [chosenorb [0].ball].color;
				mainorblabel [1].text = chosenorb [0].ballnumber;
				mainorb [1].gameObject.SetActive (true);
			}
			if (chosenorb [0].answerpos == 2) {
				mainorb [2].color = choiceorb [chosenorb [0].ball].color;
				mainorbglow [2].color = choiceorbglow [chosenorb [0].ball].color;
				mainorbtouchglow [2].color = choiceorbtouchglow [chosenorb [0].ball].color;
				mainorblabel [2].text = chosenorb [0].ballnumber;
				mainorb [2].gameObject.SetActive (true);
			}
			if (chosenorb [0].answerpos == 3) {
				mainorb [3].color = choiceorb [chosenorb [0].ball].color;
				mainorbglow [3].color = choiceorbglow [chosenorb [0].ball].color;
				mainorbtouchglow [3].color = choiceorbtouchglow [chosenorb [0].ball].color;
				mainorblabel [3].text = chosenorb [0].ballnumber;
				mainorb [3].gameObject.SetActive (true);
			}
			chosenorb [0].gameObject.SetActive (false);
		}
		else
		{
			// The five-slot layout reads two placed orbs, so chosenorb must hold at least two
			// entries here.
			if (chosenorb [0].answerpos == 0) {
				mainorb [0].color = choiceorb [chosenorb [0].ball].color;
				mainorbglow [0].color = choiceorbglow [chosenorb [0].ball].color;
				mainorbtouchglow [0].color = choiceorbtouchglow [chosenorb [0].ball].color;
				mainorblabel [0].text = chosenorb [0].ballnumber;
				mainorb [0].gameObject.SetActive (true);
			}
			if (chosenorb [0].answerpos == 1) {
				mainorb [1].color = choiceorb [chosenorb [0].ball].color;
				mainorbglow [1].color = choiceorbglow [chosenorb [0].ball].color;
				mainorbtouchglow [1].color = choiceorbtouchglow [chosenorb [0].ball].color;
				mainorblabel [1].text = chosenorb [0].ballnumber;
				mainorb [1].gameObject.SetActive (true);
			}
			if (chosenorb [0].answerpos == 2) {
				mainorb [2].color = choiceorb [chosenorb [0].ball].color;
				mainorbglow [2].color = choiceorbglow [chosenorb [0].ball].color;
				mainorbtouchglow [2].color = choiceorbtouchglow [chosenorb [0].ball].color;
				mainorblabel [2].text = chosenorb [0].ballnumber;
				mainorb [2].gameObject.SetActive (true);
			}
			if (chosenorb [0].answerpos == 3) {
				mainorb [3].color = choiceorb [chosenorb [0].ball].color;
				mainorbglow [3].color = choiceorbglow [chosenorb [0].ball].color;
				mainorbtouchglow [3].color = choiceorbtouchglow [chosenorb [0].ball].color;
				mainorblabel [3].text = chosenorb [0].ballnumber;
				mainorb [3].gameObject.SetActive (true);
			}
			if (chosenorb [0].answerpos == 4) {
				mainorb [4].color = choiceorb [chosenorb [0].ball].color;
				mainorbglow [4].color = choiceorbglow [chosenorb [0].ball].color;
				mainorbtouchglow [4].color = choiceorbtouchglow [chosenorb [0].ball].color;
				mainorblabel [4].text = chosenorb [0].ballnumber;
				mainorb [4].gameObject.SetActive (true);
			}

			if (chosenorb [1].answerpos == 0) {
				mainorb [0].color = choiceorb [chosenorb [1].ball].color;
				mainorbglow [0].color = choiceorbglow [chosenorb [1].ball].color;
				mainorbtouchglow [0].color = choiceorbtouchglow [chosenorb [1].ball].color;
				mainorblabel [0].text = chosenorb [1].ballnumber;
				mainorb [0].gameObject.SetActive (true);
			}
			if (chosenorb [1].answerpos == 1) {
				mainorb [1].color = choiceorb [chosenorb [1].ball].color;
				mainorbglow [1].color = choiceorbglow [chosenorb [1].ball].color;
				mainorbtouchglow [1].color = choiceorbtouchglow [chosenorb [1].ball].color;
				mainorblabel [1].text = chosenorb [1].ballnumber;
				mainorb [1].gameObject.SetActive (true);
			}
			if (chosenorb [1].answerpos == 2) {
				mainorb [2].color = choiceorb [chosenorb [1].ball].color;
				mainorbglow [2].color = choiceorbglow [chosenorb [1].ball].color;
				mainorbtouchglow [2].color = choiceorbtouchglow [chosenorb [1].ball].color;
				mainorblabel [2].text = chosenorb [1].ballnumber;
				mainorb [2].gameObject.SetActive (true);
			}
			if (chosenorb [1].answerpos == 3) {
				mainorb [3].color = choiceorb [chosenorb [1].ball].color;
				mainorbglow [3].color = choiceorbglow [chosenorb [1].ball].color;
				mainorbtouchglow [3].color = choiceorbtouchglow [chosenorb [1].ball].color;
				mainorblabel [3].text = chosenorb [1].ballnumber;
				mainorb [3].gameObject.SetActive (true);
			}
			if (chosenorb [1].answerpos == 4) {
				mainorb [4].color = choiceorb [chosenorb [1].ball].color;
				mainorbglow [4].color = choiceorbglow [chosenorb [1].ball].color;
				mainorbtouchglow [4].color = choiceorbtouchglow [chosenorb [1].ball].color;
				mainorblabel [4].text = chosenorb [1].ballnumber;
				mainorb [4].gameObject.SetActive (true);
			}
		}

		// Correct only when all five numbers and all five colour codes match; the copying above
		// changes only the display, not these lists.
		if (answerstring [0] == _currentQuestion.number_1 && answerstring [1] == _currentQuestion.number_2 && answerstring [2] == _currentQuestion.number_3 && answerstring[3] == _currentQuestion.number_4 && answerstring[4] == _currentQuestion.number_5
		    && answercolor [0] == _currentQuestion.color_1 && answercolor [1] == _currentQuestion.color_2 && answercolor [2] == _currentQuestion.color_3 && answercolor[3] == _currentQuestion.color_4 && answercolor[4] == _currentQuestion.color_5 ) {
			isAnswerCorrect = true;
		}

        if (isAnswerCorrect)
        {
			GetSoundManager ().PlaySoundEffect (winningSoundClip, 1f);

			// The score is the correct count times 1000; for example, a third correct answer sets
			// "3000".
			IncreaseUserCorrectCount ();
			SetUserScore ((GetUserCorrectCount() * 1000).ToString());
			if (GetPlayerCurrentDifficulty () == "1" || GetPlayerCurrentDifficulty () == "2" || GetPlayerCurrentDifficulty () == "3")
			{
				// Playing on layer 0 at normalized time 0 restarts the clip from its beginning.
				feedbackballanim.Play ("3ballwin", 0, 0);
			}
			else
			{
				feedbackballanim.Play ("5ballwin", 0, 0);
			}
			foreach (OrbDrag_121 item in chosenorb)
			{
				item.gameObject.SetActive (false);
			}

			// Hides the row half a second into the feedback animation.
			yield return new WaitForSeconds (0.5f);
			mainorb [0].gameObject.SetActive (false);
			mainorb [1].gameObject.SetActive (false);
			mainorb [2].gameObject.SetActive (false);
			mainorb [3].gameObject.SetActive (false);
			mainorb [4].gameObject.SetActive (false);

            yield return new WaitForSeconds(3f);
		    ShowCorrect ();
			GetSoundManager ().PlaySoundEffect (goodresultclip, 1f);

			yield return new WaitForSeconds(2.5f);

			// The progress bar and recorded answer are updated only after the feedback delays have
			// run.
			UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);

			userAnswer.correct = "1";
			userAnswer.question_id = _currentQuestion.id;
			userAnswer.answer = string.Empty;            
			AddUserAnswerIntoList(userAnswer);

			// Turning the transition off and then on re-activates it even if it was still active
			// from the previous question.
			transition.SetActive (false);
			transition.SetActive (true);

			yield return new WaitForSeconds (0.5f);
			NextQuestion ();
        }
        else
        {
			// Mirrors the correct path but leaves the correct count unchanged and reports correct
			// as "0".
			GetSoundManager ().PlaySoundEffect (losingSoundClip, 1f);
			if (GetPlayerCurrentDifficulty () == "1" || GetPlayerCurrentDifficulty () == "2" || GetPlayerCurrentDifficulty () == "3")
			{
				feedbackballanim.Play ("3ballfail", 0, 0);
			}
			else
			{
				feedbackballanim.Play ("5ballfail", 0, 0);
			}

			foreach (OrbDrag_121 item in chosenorb)
			{
				item.gameObject.SetActive (false);
			}

			yield return new WaitForSeconds (0.5f);
			mainorb [0].gameObject.SetActive (false);
			mainorb [1].gameObject.SetActive (false);
			mainorb [2].gameObject.SetActive (false);
			mainorb [3].gameObject.SetActive (false);
			mainorb [4].gameObject.SetActive (false);

            yield return new WaitForSeconds(3f);
		    ShowWrong ();
			GetSoundManager ().PlaySoundEffect (badresultclip, 1f);

			yield return new WaitForSeconds(2.5f);

			UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);

			userAnswer.correct = "0";
			userAnswer.question_id = _currentQuestion.id;
			userAnswer.answer = string.Empty;
			AddUserAnswerIntoList(userAnswer);

			transition.SetActive (false);
			transition.SetActive (true);

			yield return new WaitForSeconds (0.5f);
			NextQuestion ();
        }    
	}

	/// <summary>
	/// Handles a tutorial submission: it waits a frame, realigns the lists as the three-slot path
	/// does and checks only the first three numbers and colours. A match jumps to the success step,
	/// and a miss sends the player back to step 1 with a fresh board.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
	{
		bool isAnswerCorrect = false;
		yield return null;
		ResponseQuestion_P121 _currentQuestion = GetCurrentQuestion();

		// With the fixed puzzle, a full board ["0","2","1","3","0"] becomes ["2","1","3","0","0"],
		// which matches number_1 to number_3, "2","1","3".
		answerstring.RemoveAt (0);
		answerstring.Add ("0");
		answercolor.RemoveAt (0);
		answercolor.Add ("0");
		feedbackballanim.enabled = true;

		if (answerstring [0] == _currentQuestion.number_1 && answerstring [1] == _currentQuestion.number_2 && answerstring [2] == _currentQuestion.number_3 &&
			answercolor [0] == _currentQuestion.color_1 && answercolor [1] == _currentQuestion.color_2 && answercolor [2] == _currentQuestion.color_3) {
			isAnswerCorrect = true;
		}

		if (isAnswerCorrect)
		{
			GetSoundManager ().PlaySoundEffect (winningSoundClip, 1f);

			// Sets the score from the current correct count without increasing it.
			SetUserScore ((GetUserCorrectCount() * 1000).ToString());

				// Unlike normal play, no placed orb is copied into the row here.
				feedbackballanim.Play ("3ballwin");

			foreach (OrbDrag_121 item in chosenorb)
			{
				item.gameObject.SetActive (false);
			}

			yield return new WaitForSeconds (0.5f);
			mainorb [0].gameObject.SetActive (false);
			mainorb [1].gameObject.SetActive (false);
			mainorb [2].gameObject.SetActive (false);
			mainorb [3].gameObject.SetActive (false);
			mainorb [4].gameObject.SetActive (false);

			yield return new WaitForSeconds(3f);
			ShowCorrect ();

			yield return new WaitForSeconds(2.5f);

			transition.SetActive (false);
			transition.SetActive (true);

			yield return new WaitForSeconds (0.5f);
			NextQuestion ();
			// Jumps to step 8: GoToNextTutorialStep shows that step if the list has more than
			// eight entries, otherwise it starts the game, and in both cases it leaves the index
			// at 9.
			tutorialIndex = 8;
			tutorialsuccess.SetActive (true);
			GoToNextTutorialStep ();
		}
		else
		{
			GetSoundManager ().PlaySoundEffect (losingSoundClip, 1f);
				feedbackballanim.Play ("3ballfail", 0, 0);

			foreach (OrbDrag_121 item in chosenorb)
			{
				item.gameObject.SetActive (false);
			}

			yield return new WaitForSeconds (0.5f);
			mainorb [0].gameObject.SetActive (false);
			mainorb [1].gameObject.SetActive (false);
			mainorb [2].gameObject.SetActive (false);
			mainorb [3].gameObject.SetActive (false);
			mainorb [4].gameObject.SetActive (false);

			yield return new WaitForSeconds(3f);
			ShowWrong ();
			yield return new WaitForSeconds(2.5f);

			transition.SetActive (false);
			transition.SetActive (true);

			yield return new WaitForSeconds (0.5f);
			// Shows step 1 again, marks the tutorial as played and rebuilds the fixed puzzle for
			// another attempt.
			tutorialIndex = 1;
			GoToNextTutorialStep ();
			playedtutorial = true;
			RunNextQuestionAnimation ();
		}
	}

	IEnumerator RunAnimationOfShowingNextQuestion()
	{
		yield return null;
	}

	//For tutorial
	public void GoToNextTutorialStep()
	{
		// Does nothing outside the tutorial. It hides every step object and shows the one at
		// tutorialIndex, then increments the index. Once the index reaches the list's length, it
		// shows the success panel, starts the game and builds a question instead.
		if (GetCurrentGameStatus () == GameStatus.TUTORIAL) {
			foreach (GameObject item in tutorialStepObjectList) {
				item.SetActive (false);
			}
			if (tutorialIndex < tutorialStepObjectList.Count) {
				tutorialStepObjectList [tutorialIndex].SetActive (true);
			} else {
				Debug.Log (tutorialIndex.ToString () + "gg");
				tutorialsuccess.SetActive (true);
				StartGame ();
				InitializeQuestion ();
			}
			tutorialIndex = tutorialIndex + 1;
		}
	}

	#region JsonClasses

	/// <summary>
	/// The response wraps the question list inside data.
	/// </summary>
	public class JsonResponse_P121 : JsonResponse
	{
		public ResponseData_P121 data { get; set; }
	}

	public class ResponseData_P121 : ResponseData
    {
		public List<ResponseQuestion_P121> questions { get; set; }
		}

	/// <summary>
	/// Each question carries five number and colour pairs, one per row slot. The colour codes B, Y,
	/// G, P, O and R select an entry in the colour lists, and Newtonsoft fills these public fields
	/// by name.
	/// </summary>
	public class ResponseQuestion_P121 : ResponseQuestion 
	{
		public string color_1;
		public string number_1;
		public string color_2;
		public string number_2;
		public string color_3;
		public string number_3;
		public string color_4;
		public string number_4;
		public string color_5;
		public string number_5;

		}
	#endregion
}
