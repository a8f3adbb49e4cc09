/*
 * Runs a round-based puzzle in which each question gives six number/color pairs shown as main
 * orbs. Two of these orbs are hidden and offered among six draggable choice orbs, and the rest of
 * the choice orbs get random numbers and colors. Submitting copies the placed choice orbs back
 * into the main slots and checks the slot lists against the question. It then plays win or fail
 * feedback, records the answer and moves on. InitializeQuestion fills the shared slot, color and
 * orb lists that Update and the submit coroutines read. In tutorial mode a fixed question is used,
 * and GoToNextTutorialStep walks an indexed list of step objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Fills the base game's hooks for this puzzle; most hooks are empty, and question setup,
/// submission and tutorial flow run through InitializeQuestion and the coroutines below.
/// </summary>
public class GameManager_P110 : GameManager_ZapZapMath
{
    /// <summary>
    /// Shape Newtonsoft.Json deserializes the server payload into; its data property replaces the
    /// base response data so questions carry the six number/color pairs.
    /// </summary>
    public class JsonResponse_P110 : JsonResponse
    {
        public ResponseData_P110 data { get; set; }
    }

    public class ResponseData_P110 : ResponseData
    {
        public List<ResponseQuestion_P110> questions { get; set; }
    }

    public class ResponseQuestion_P110 : ResponseQuestion
    {
        /// <summary>
        /// Pair n describes main orb n-1: color_n is a one-letter code (B, Y, G, P, O or R) and
        /// number_n is the text on the orb; both are compared as strings on submission.
        /// </summary>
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

        public string color_6;
		public string number_6;
    }

    /// <summary>
    /// Set only by DeserializeObjectFromJson; GetCurrentQuestion reads it when not in tutorial and
    /// useDummyData is false.
    /// </summary>
    private JsonResponse_P110 questionData;
    /// <summary>
    /// Built by GenerateDummyQuestions; its entries set only id, question and difficulty, so every
    /// color_n and number_n is null.
    /// </summary>
    private List<ResponseQuestion_P110> dummyQuestionList;

    /// <summary>
    /// Indexed by tutorialIndex; GoToNextTutorialStep shows at most one entry at a time.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    /// <summary>
    /// Index of the next tutorial step to show; GoToNextTutorialStep shows the step at this index
    /// and then increments it.
    /// </summary>
    private  int tutorialIndex;


    /// <summary>
    /// These three lists are indexed in the same color order, B=0, Y=1, G=2, P=3, O=4, R=5, for the
    /// orb body, glow and touch glow.
    /// </summary>
    public List<Color> maincolor = new List<Color>();
    public List<Color> glowcolor = new List<Color>();
    public List<Color> touchglowcolor = new List<Color>();
    /// <summary>
    /// Per-slot expected number and color: InitializeQuestion copies the question into them and
    /// blanks the two hidden slots. The submit button only enables once all six are non-empty
    /// again.
    /// </summary>
    public List<string> answerstring = new List<string>();
    public List<string> answercolor = new List<string>();
    /// <summary>
    /// Per-slot color code read by the coloring loop in InitializeQuestion; it must hold six
    /// entries because slots 0 to 5 are written by index.
    /// </summary>
    public List<string> orbcolorcode = new List<string>();
    public List<UI2DSprite> mainorb = new List<UI2DSprite>();
    public List<UI2DSprite> mainorbglow = new List<UI2DSprite>();
    public List<UI2DSprite> mainorbtouchglow = new List<UI2DSprite>();
    public List<GameObject> mainorbshadow = new List<GameObject>();
    public List<UI2DSprite> choiceorb = new List<UI2DSprite>();
    public List<UI2DSprite> choiceorbglow = new List<UI2DSprite>();
    public List<UI2DSprite> choiceorbtouchglow = new List<UI2DSprite>();
    public List<GameObject> choiceorbshadow = new List<GameObject>();
    public List<UILabel> mainorblabel = new List<UILabel>();
    public List<UILabel> choiceorblabel = new List<UILabel>();
    /// <summary>
    /// The six draggable choice orbs, matched by index with choiceorb, choiceorbglow,
    /// choiceorbtouchglow and choiceorblabel.
    /// </summary>
    public List<OrbDrag_110> orblist = new List<OrbDrag_110>();
    /// <summary>
    /// Orbs placed into main slots; the submit coroutines read entries 0 and 1 by index, so at
    /// least two must be present when submitting.
    /// </summary>
    public List<OrbDrag_110> chosenorb = new List<OrbDrag_110>();

    public AudioClip goodresultclip;
	public AudioClip badresultclip;

    public Animator feedbackballanim;

    public UI2DSprite submitbutton;

    public GameObject pedestal1;
	public GameObject pedestal5;

    /// <summary>
    /// rand1 and rand2 are the two distinct choice-orb indices that carry the hidden answers; r1
    /// and r2 are the main slots that were hidden.
    /// </summary>
    private int rand1, rand2, r1, r2;

    /// <summary>
    /// Remembers that the submit sprite has already been set to normal, so Update swaps it only
    /// once each time the button becomes available.
    /// </summary>
    private bool buttonup;

    public BoxCollider2D submitcollider, resetcollider;

    public GameObject transition;

    public GameObject tutorialsuccess;

    /// <summary>
    /// Set true when a submission starts and false in InitializeQuestion; while true Update keeps
    /// the submit button from re-enabling during the feedback sequence.
    /// </summary>
    public bool submit;

    public bool input, playedtutorial;

    private Vector3 submittextup, resettextup;

    public float timer, timelimit;



    private string[] split;


    /// <summary>
    /// Called by the base game with the raw payload; the result is read later by
    /// GetQuestionResponseData and GetCurrentQuestion.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P110>(jsonString);
    }


    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }


    /// <summary>
    /// Outside the tutorial, returns the entry at the base class's current question index from
    /// server data or from the dummy list, depending on useDummyData. In tutorial, builds a new
    /// fixed question on every call, so the values InitializeQuestion and the tutorial submit read
    /// are the same.
    /// </summary>
    protected ResponseQuestion_P110 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
		{
			if (useDummyData == false)
			{
				return questionData.data.questions[GetCurrentQuestionIndex()];
			}
			else
			{
				return dummyQuestionList[GetCurrentQuestionIndex()];
			}
		}
		else
		{
			ResponseQuestion_P110 tutorialQuestion = new ResponseQuestion_P110
			{
				question = "3,1+2",
                answer = "=",
                color_1 = "Y", 
				number_1 = "7",
				color_2 = "Y",
				number_2 = "3",
				color_3 = "R",
				number_3 = "2",
				color_4 = "R",
				number_4 = "75",
				color_5 = "O",
				number_5 = "3",
                color_6 = "O",
				number_6 = "48",

				difficulty = "5",
			};

			return tutorialQuestion;
		}
    }


    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }


    protected override void SetUpGame()
    {
         
    }


    protected override void OnJsonDataDeserialized()
    {
          
    }


    /// <summary>
    /// The first question is laid out as soon as the base game reports the game has started.
    /// </summary>
    protected override void OnGameStarted()
    {
      InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
          
    }


    /// <summary>
    /// Resets every orb and the shared slot lists, colors the main orbs from the question and hides
    /// two of them. It also fills the choice orbs so that two of them carry the hidden pairs. It is
    /// called for each new question, at tutorial start and after a failed tutorial attempt.
    /// </summary>
    protected override void InitializeQuestion()
    {
        ResponseQuestion_P110 currentQuestion = GetCurrentQuestion();

        // The started coroutine only waits a frame, so the setup below runs without waiting for
        // it.
        StartCoroutine(RunAnimationOfInitializingQuestion());

        // Labels, color codes and the expected answer lists all start as copies of the question;
        // the two hidden slots are blanked further down.
        mainorblabel[0].text = currentQuestion.number_1;
        mainorblabel[1].text = currentQuestion.number_2;
        mainorblabel[2].text = currentQuestion.number_3;
        mainorblabel[3].text = currentQuestion.number_4;
        mainorblabel[4].text = currentQuestion.number_5;
        mainorblabel[5].text = currentQuestion.number_6;

        orbcolorcode[0] = currentQuestion.color_1;
        orbcolorcode[1] = currentQuestion.color_2;
        orbcolorcode[2] = currentQuestion.color_3;
        orbcolorcode[3] = currentQuestion.color_4;
        orbcolorcode[4] = currentQuestion.color_5;
        orbcolorcode[5] = currentQuestion.color_6;

        answerstring[0] = currentQuestion.number_1;
        answerstring[1] = currentQuestion.number_2;
        answerstring[2] = currentQuestion.number_3;
        answerstring[3] = currentQuestion.number_4;
        answerstring[4] = currentQuestion.number_5;
        answerstring[5] = currentQuestion.number_6;

        answercolor[0] = currentQuestion.color_1;
        answercolor[1] = currentQuestion.color_2;
        answercolor[2] = currentQuestion.color_3;
        answercolor[3] = currentQuestion.color_4;
        answercolor[4] = currentQuestion.color_5;
        answercolor[5] = currentQuestion.color_6;

        mainorb[0].gameObject.SetActive(true);
        mainorb[1].gameObject.SetActive(true);
        mainorb[2].gameObject.SetActive(true);
        mainorb[3].gameObject.SetActive(true);
        mainorb[4].gameObject.SetActive(true);
        mainorb[5].gameObject.SetActive(true);

        // Returns each choice orb to its own parent and resting position and marks it unplaced
        // with answerpos -1, undoing any drag from the previous question.
        orblist[0].transform.SetParent(orblist[0].defaultparent.transform);
        orblist[1].transform.SetParent(orblist[1].defaultparent.transform);
        orblist[2].transform.SetParent(orblist[2].defaultparent.transform);
        orblist[3].transform.SetParent(orblist[3].defaultparent.transform);
        orblist[4].transform.SetParent(orblist[4].defaultparent.transform);
        orblist[5].transform.SetParent(orblist[5].defaultparent.transform);

        orblist[0].transform.localPosition = orblist[0].defaultpos;
        orblist[1].transform.localPosition = orblist[1].defaultpos;
        orblist[2].transform.localPosition = orblist[2].defaultpos;
        orblist[3].transform.localPosition = orblist[3].defaultpos;
        orblist[4].transform.localPosition = orblist[4].defaultpos;
        orblist[5].transform.localPosition = orblist[5].defaultpos;

        orblist[0].answerpos = -1;
        orblist[1].answerpos = -1;
        orblist[2].answerpos = -1;
        orblist[3].answerpos = -1;
        orblist[4].answerpos = -1;
        orblist[5].answerpos = -1;

        // Orbs placed last time were deactivated by the submit coroutine, so they are reactivated
        // before the list is emptied; after Clear they could no longer be reached here.
        foreach(OrbDrag_110 chosenone_ in chosenorb)
        {
            chosenone_.gameObject.SetActive(true);
        }

        foreach(OrbDrag_110 resetanswer_ in orblist)
        {
            resetanswer_.answerpos = -1;
        }

        // Main orb shadows start hidden for every slot.
        foreach (GameObject onoff in mainorbshadow)
        {
            onoff.gameObject.SetActive(false);
        }

        // The feedback animator stays off until a submission enables it.
        feedbackballanim.enabled = false;

        chosenorb.Clear();

        // Maps each slot's color code to index 0 to 5 in the color lists; a code that matches none
        // of the six letters leaves that orb's previous colors in place.
        for(int i = 0; i<=5; i++)
        {
            if(orbcolorcode[i] == "B")
            {
                mainorb[i].color = maincolor[0];
                mainorbglow[i].color = glowcolor[0];
                mainorbtouchglow[i].color = touchglowcolor[0];
            }
            else if(orbcolorcode[i] == "Y")
            {
                mainorb[i].color = maincolor[1];
                mainorbglow[i].color = glowcolor[1];
                mainorbtouchglow[i].color = touchglowcolor[1];
            }
            else if(orbcolorcode[i] == "G")
            {
                mainorb[i].color = maincolor[2];
                mainorbglow[i].color = glowcolor[2];
                mainorbtouchglow[i].color = touchglowcolor[2];
            }
            else if(orbcolorcode[i] == "P")
            {
                mainorb[i].color = maincolor[3];
                mainorbglow[i].color = glowcolor[3];
                mainorbtouchglow[i].color = touchglowcolor[3];
            }
            else if(orbcolorcode[i] == "O")
            {
                mainorb[i].color = maincolor[4];
                mainorbglow[i].color = glowcolor[4];
                mainorbtouchglow[i].color = touchglowcolor[4];
            }
            else if(orbcolorcode[i] == "R")
            {
                mainorb[i].color = maincolor[5];
                mainorbglow[i].color = glowcolor[5];
                mainorbtouchglow[i].color = touchglowcolor[5];
            }
        }

        // Gives each choice orb a random distractor: a color index from Range(0,5), which is 0 to
        // 4 for integers, and a number from Range(1,21), which is 1 to 20. Two of these orbs are
        // overwritten with the real answers below.
        for(int i = 0; i<=5; i++)
        {
            int randcolor = UnityEngine.Random.Range(0,5);
            choiceorblabel[i].text = UnityEngine.Random.Range(1,21).ToString();

            choiceorbglow[i].color = glowcolor[randcolor];
            choiceorb[i].color = maincolor[randcolor];
            // ballnumber and ballcolor on the orb are the values its placement writes back, so
            // they must match what the orb shows.
            orblist[i].ballnumber = choiceorblabel[i].text;

            if(randcolor == 0)
            {
                orblist[i].ballcolor = "B";

                choiceorbtouchglow[i].color = touchglowcolor[0];
                choiceorbtouchglow[i].alpha = 0;

            }
            if(randcolor == 1)
            {
                orblist[i].ballcolor = "Y";
                choiceorbtouchglow[i].color = touchglowcolor[1];
                choiceorbtouchglow[i].alpha = 0;
            }
            if(randcolor == 2)
            {
                orblist[i].ballcolor = "G";
                choiceorbtouchglow[i].color = touchglowcolor[2];
                choiceorbtouchglow[i].alpha = 0;
            }
            if(randcolor == 3)
            {
                orblist[i].ballcolor = "P";
                choiceorbtouchglow[i].color = touchglowcolor[3];
                choiceorbtouchglow[i].alpha = 0;
            }
            if(randcolor == 4)
            {
                orblist[i].ballcolor = "O";
                choiceorbtouchglow[i].color = touchglowcolor[4];
                choiceorbtouchglow[i].alpha = 0;
            }
            if(randcolor == 5)
            {
                orblist[i].ballcolor = "R";
                choiceorbtouchglow[i].color = touchglowcolor[5];
                choiceorbtouchglow[i].alpha = 0;
            }
        }

        // Picks two different choice orbs to carry the answers; the loop repeats until rand2
        // differs from rand1.
        rand1 = UnityEngine.Random.Range(0,5);

        do
        {
            rand2 = UnityEngine.Random.Range(0,5);
        }
        while(rand1 == rand2);

        // Picks the two main slots to hide. r1 is 0 to 2; if r1 is 2 then r2 is 3 or 4, otherwise
        // r2 is 2 to 4. So r1 < r2 always, e.g. r1 = 1 and r2 = 4, and slot 5 is never hidden.
        r1 = UnityEngine.Random.Range(0,3);
        if(r1 == 2)
        {
            r2 = UnityEngine.Random.Range(3,5);
        }else
        r2 = UnityEngine.Random.Range(2,5);


        

        // Copies the hidden orbs' current color, glow and label onto the chosen choice orbs; the
        // main orbs were colored above, so the colors are already final.
        choiceorb[rand1].color = mainorb[r1].color;
        choiceorbglow[rand1].color = mainorbglow[r1].color;
        choiceorblabel[rand1].text = mainorblabel[r1].text;

        choiceorb[rand2].color = mainorb[r2].color;
        choiceorbglow[rand2].color = mainorbglow[r2].color;
        choiceorblabel[rand2].text = mainorblabel[r2].text;

        // Blanking these two slots keeps the submit button off until both are filled again.
        answerstring[r1] = string.Empty;
        answerstring[r2] = string.Empty;
        orblist[rand1].ballnumber = mainorblabel[r1].text;
        orblist[rand2].ballnumber = mainorblabel[r2].text;
        // answercolor must be read into the choice orbs before it is blanked on the next lines, or
        // they would get empty color codes.
        orblist[rand1].ballcolor = answercolor[r1];
        orblist[rand2].ballcolor = answercolor[r2];
        answercolor[r1] = string.Empty;
        answercolor[r2] = string.Empty;

        // Touch glows take the hidden orbs' touch color but start transparent.
        choiceorbtouchglow[rand1].color = mainorbtouchglow[r1].color;
        choiceorbtouchglow[rand2].color = mainorbtouchglow[r2].color;
        choiceorbtouchglow[rand1].alpha = 0;
        choiceorbtouchglow[rand2].alpha = 0;

        // Hiding these main orbs and their shadows leaves the two empty slots the player must
        // fill.
        mainorb[r1].gameObject.SetActive(false);
        mainorb[r2].gameObject.SetActive(false);

        mainorbshadow[r1].gameObject.SetActive(false);
        mainorbshadow[r2].gameObject.SetActive(false);

        feedbackballanim.Play("New State");


        // Re-arms submission for the new question.
        submit = false;
    }


    /// <summary>
    /// The question is laid out first, then step 0 is shown and tutorialIndex ends at 1.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        InitializeQuestion();
        tutorialIndex = 0;

        GoToNextTutorialStep();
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
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }


    protected override void RunSubmittingAnswerForTutorial()
    {
          StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }


    /// <summary>
    /// No separate animation: the next question is simply laid out again.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }


    /// <summary>
    /// Adds five placeholder questions with ids 1 to 5 and matching difficulties; they carry no
    /// number/color pairs.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P110>();

        ResponseQuestion_P110 question_0 = new ResponseQuestion_P110
        {
            id = "1",
			question = "3",
            difficulty = "1",
        };

        dummyQuestionList.Add(question_0);


        ResponseQuestion_P110 question_1 = new ResponseQuestion_P110
        {
            id = "2",
			question = "6",
            difficulty = "2",

        };

        dummyQuestionList.Add(question_1);


        ResponseQuestion_P110 question_2 = new ResponseQuestion_P110
        {
            id = "3",
			question = "2",
            difficulty = "3",
        };

        dummyQuestionList.Add(question_2);


        ResponseQuestion_P110 question_3 = new ResponseQuestion_P110
        {
            id = "4",
			question = "7",
            difficulty = "4",

        };

        dummyQuestionList.Add(question_3);


        ResponseQuestion_P110 question_4 = new ResponseQuestion_P110
        {
            id = "5",
			question = "5",
            difficulty = "5",
        };

        dummyQuestionList.Add(question_4);
    }

    /// <summary>
    /// Runs every frame: the submit button is live only while all six slots hold a value and no
    /// submission is running; otherwise it is greyed, shows the pressed sprite and its collider is
    /// off. A null entry also passes the string.Empty test.
    /// </summary>
    void Update()
    {
        if (answerstring[0] != string.Empty && answerstring[1] != string.Empty && answerstring[2] != string.Empty && answerstring[3] != string.Empty && answerstring[4] != string.Empty && answerstring[5] != string.Empty)
        {
            if (!submit)
            {
                submitcollider.enabled = true;
                submitbutton.color = new Vector4(1,1,1,1);

                // buttonup stops the normal sprite from being reassigned on every frame while the
                // button stays available.
                if(buttonup == false)
                {
                    submitbutton.sprite2D = submitbutton.GetComponent<UIButton>().normalSprite2D;
                    buttonup = true;
                }
            }
        }
        else
        {
            // This branch runs every frame while a slot is blank and resets buttonup, so the
            // normal sprite is set again the next time every slot is filled.
            submitcollider.enabled = false;
            submitbutton.color = new Vector4(0.682f,0.682f,0.682f,1f);
            submitbutton.sprite2D = submitbutton.GetComponent<UIButton>().pressedSprite2D;
            buttonup = false;
        }

        // Any click or tap while the tutorial success panel is visible closes it.
        if(Input.GetMouseButtonDown(0) && tutorialsuccess.activeInHierarchy)
        {
            tutorialsuccess.SetActive(false);
        }
    }

    IEnumerator RunAnimationOfInitializingQuestion()
    {
        yield return null;
    }


    /// <summary>
    /// Scores a normal-mode submission: draws the two placed orbs into their main slots, compares
    /// all slots with the question, then plays win or fail feedback. It then records the answer and
    /// advances, taking about 6.5 seconds in total (0.5 + 3 + 2.5 + 0.5).
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;
		JsonAnswer userAnswer = new JsonAnswer();

		ResponseQuestion_P110 _currentQuestion = GetCurrentQuestion();

        // Setting submit and turning off the collider before any wait keeps Update from
        // re-enabling the button and blocks a second submission.
        submit = true;

        submitcollider.enabled = false;
        feedbackballanim.enabled = true;

        // answerpos is the main slot the orb was dropped on (-1 means unplaced, so no branch
        // matches) and ball indexes the choice-orb lists for its look. If both orbs share a slot,
        // the second one's copy wins.
        if(chosenorb[0].answerpos == 0)
        {
            mainorb[0].color = choiceorb[chosenorb[0].ball].color;
            mainorbglow[0].color = choiceorbglow[chosenorb[0].ball].color;
            mainorbtouchglow[0].color = choiceorbtouchglow[chosenorb[0].ball].color;
            mainorblabel[0].text = chosenorb[0].ballnumber;
            mainorb[0].gameObject.SetActive(true);
        }

        if(chosenorb[0].answerpos == 1)
        {
            mainorb[1].color = choiceorb[chosenorb[0].ball].color;
            mainorbglow[1].color = choiceorbglow[chosenorb[0].ball].color;
            mainorbtouchglow[1].color = choiceorbtouchglow[chosenorb[0].ball].color;
            mainorblabel[1].text = chosenorb[0].ballnumber;
            mainorb[1].gameObject.SetActive(true);
        }

        if(chosenorb[0].answerpos == 2)
        {
            mainorb[2].color = choiceorb[chosenorb[0].ball].color;
            mainorbglow[2].color = choiceorbglow[chosenorb[0].ball].color;
            mainorbtouchglow[2].color = choiceorbtouchglow[chosenorb[0].ball].color;
            mainorblabel[2].text = chosenorb[0].ballnumber;
            mainorb[2].gameObject.SetActive(true);
        }

        if(chosenorb[0].answerpos == 3)
        {
            mainorb[3].color = choiceorb[chosenorb[0].ball].color;
            mainorbglow[3].color = choiceorbglow[chosenorb[0].ball].color;
            mainorbtouchglow[3].color = choiceorbtouchglow[chosenorb[0].ball].color;
            mainorblabel[3].text = chosenorb[0].ballnumber;
            mainorb[3].gameObject.SetActive(true);
        }

        if(chosenorb[0].answerpos == 4)
        {
            mainorb[4].color = choiceorb[chosenorb[0].ball].color;
            mainorbglow[4].color = choiceorbglow[chosenorb[0].ball].color;
            mainorbtouchglow[4].color = choiceorbtouchglow[chosenorb[0].ball].color;
            mainorblabel[4].text = chosenorb[0].ballnumber;
            mainorb[4].gameObject.SetActive(true);
        }

        if(chosenorb[0].answerpos == 5)
        {
            mainorb[5].color = choiceorb[chosenorb[0].ball].color;
            mainorbglow[5].color = choiceorbglow[chosenorb[0].ball].color;
            mainorbtouchglow[5].color = choiceorbtouchglow[chosenorb[0].ball].color;
            mainorblabel[5].text = chosenorb[0].ballnumber;
            mainorb[5].gameObject.SetActive(true);
        }

        // Same copy as above for the second placed orb.
        if(chosenorb[1].answerpos == 0)
        {
            mainorb[0].color = choiceorb[chosenorb[1].ball].color;
            mainorbglow[0].color = choiceorbglow[chosenorb[1].ball].color;
            mainorbtouchglow[0].color = choiceorbtouchglow[chosenorb[1].ball].color;
            mainorblabel[0].text = chosenorb[1].ballnumber;
            mainorb[0].gameObject.SetActive(true);
        }

        if(chosenorb[1].answerpos == 1)
        {
            mainorb[1].color = choiceorb[chosenorb[1].ball].color;
            mainorbglow[1].color = choiceorbglow[chosenorb[1].ball].color;
            mainorbtouchglow[1].color = choiceorbtouchglow[chosenorb[1].ball].color;
            mainorblabel[1].text = chosenorb[1].ballnumber;
            mainorb[1].gameObject.SetActive(true);
        }

        if(chosenorb[1].answerpos == 2)
        {
            mainorb[2].color = choiceorb[chosenorb[1].ball].color;
            mainorbglow[2].color = choiceorbglow[chosenorb[1].ball].color;
            mainorbtouchglow[2].color = choiceorbtouchglow[chosenorb[1].ball].color;
            mainorblabel[2].text = chosenorb[1].ballnumber;
            mainorb[2].gameObject.SetActive(true);
        }

        if(chosenorb[1].answerpos == 3)
        {
            mainorb[3].color = choiceorb[chosenorb[1].ball].color;
            mainorbglow[3].color = choiceorbglow[chosenorb[1].ball].color;
            mainorbtouchglow[3].color = choiceorbtouchglow[chosenorb[1].ball].color;
            mainorblabel[3].text = chosenorb[1].ballnumber;
            mainorb[3].gameObject.SetActive(true);
        }

        if(chosenorb[1].answerpos == 4)
        {
            mainorb[4].color = choiceorb[chosenorb[1].ball].color;
            mainorbglow[4].color = choiceorbglow[chosenorb[1].ball].color;
            mainorbtouchglow[4].color = choiceorbtouchglow[chosenorb[1].ball].color;
            mainorblabel[4].text = chosenorb[1].ballnumber;
            mainorb[4].gameObject.SetActive(true);
        }

        if(chosenorb[1].answerpos == 5)
        {
            mainorb[5].color = choiceorb[chosenorb[1].ball].color;
            mainorbglow[5].color = choiceorbglow[chosenorb[1].ball].color;
            mainorbtouchglow[5].color = choiceorbtouchglow[chosenorb[1].ball].color;
            mainorblabel[5].text = chosenorb[1].ballnumber;
            mainorb[5].gameObject.SetActive(true);
        }

        // The four visible slots still hold the question's own values, so this effectively tests
        // the two filled slots. For example, with r1 = 0 and r2 = 3, answerstring[0] and [3] must
        // equal number_1 and number_4, and answercolor[0] and [3] must equal color_1 and color_4.
        if(answerstring[0] == _currentQuestion.number_1 && answerstring[1] == _currentQuestion.number_2 && answerstring[2] == _currentQuestion.number_3
        && answerstring[3] == _currentQuestion.number_4 && answerstring[4] == _currentQuestion.number_5 && answerstring[5] == _currentQuestion.number_6
        && answercolor[0] == _currentQuestion.color_1 && answercolor[1] == _currentQuestion.color_2 && answercolor[2] == _currentQuestion.color_3
        && answercolor[3] == _currentQuestion.color_4 && answercolor[4] == _currentQuestion.color_5 && answercolor[5] == _currentQuestion.color_6)
        {
            isAnswerCorrect = true;
        }

        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            IncreaseUserCorrectCount();
            // The score is recomputed from the correct count, so three correct answers give
            // "3000".
            SetUserScore((GetUserCorrectCount()*1000).ToString());
            // play effect
            feedbackballanim.Play("6ballwin",0,0);
            // Placed orbs are hidden while the win animation plays; InitializeQuestion reactivates
            // them for the next question.
            foreach(OrbDrag_110 chosens_ in chosenorb)
            {
                chosens_.gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(0.5f);
            mainorb[0].gameObject.SetActive(false);
            mainorb[1].gameObject.SetActive(false);
            mainorb[2].gameObject.SetActive(false);
            mainorb[3].gameObject.SetActive(false);
            mainorb[4].gameObject.SetActive(false);
            mainorb[5].gameObject.SetActive(false);
            yield return new WaitForSeconds(3f);
            ShowCorrect();
            GetSoundManager().PlaySoundEffect(goodresultclip);

            yield return new WaitForSeconds(2.5f);
            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);

            userAnswer.correct = "1";
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = string.Empty;
            AddUserAnswerIntoList(userAnswer);

            // Turning the transition object off and then on restarts it even if it was already
            // active.
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            // NextQuestion runs only after the full feedback sequence.
            NextQuestion();
        }
        else
        {
            // Failure follows the same timing and records correct = "0".
            GetSoundManager().PlaySoundEffect(losingSoundClip);
            feedbackballanim.Play("6ballfail",0,0);
            foreach(OrbDrag_110 chosens_ in chosenorb)
            {
                chosens_.gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(0.5f);
            mainorb[0].gameObject.SetActive(false);
            mainorb[1].gameObject.SetActive(false);
            mainorb[2].gameObject.SetActive(false);
            mainorb[3].gameObject.SetActive(false);
            mainorb[4].gameObject.SetActive(false);
            yield return new WaitForSeconds(3f);
            ShowWrong();
            GetSoundManager().PlaySoundEffect(badresultclip);
            yield return new WaitForSeconds(2.5f);
            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);

            userAnswer.correct = "0";
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = string.Empty;
            AddUserAnswerIntoList(userAnswer);

            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            NextQuestion();
        }
    }


    /// <summary>
    /// Tutorial version of the submit coroutine: it scores against the fixed tutorial question,
    /// records no answer and no score, and moves the tutorial along instead.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        bool isAnswerCorrect = false;

        // Waits one frame and then 0.1 seconds before reading the question and locking submission.
        yield return null;

		ResponseQuestion_P110 _currentQuestion = GetCurrentQuestion();

		yield return new WaitForSeconds(0.1f);

        submit = true;

        submitcollider.enabled = false;
        feedbackballanim.enabled = true;

        if(chosenorb[0].answerpos == 0)
        {
            mainorb[0].color = choiceorb[chosenorb[0].ball].color;
            mainorbglow[0].color = choiceorbglow[chosenorb[0].ball].color;
            mainorbtouchglow[0].color = choiceorbtouchglow[chosenorb[0].ball].color;
            mainorblabel[0].text = chosenorb[0].ballnumber;
            mainorb[0].gameObject.SetActive(true);
        }

        if(chosenorb[0].answerpos == 1)
        {
            mainorb[1].color = choiceorb[chosenorb[0].ball].color;
            mainorbglow[1].color = choiceorbglow[chosenorb[0].ball].color;
            mainorbtouchglow[1].color = choiceorbtouchglow[chosenorb[0].ball].color;
            mainorblabel[1].text = chosenorb[0].ballnumber;
            mainorb[1].gameObject.SetActive(true);
        }

        if(chosenorb[0].answerpos == 2)
        {
            mainorb[2].color = choiceorb[chosenorb[0].ball].color;
            mainorbglow[2].color = choiceorbglow[chosenorb[0].ball].color;
            mainorbtouchglow[2].color = choiceorbtouchglow[chosenorb[0].ball].color;
            mainorblabel[2].text = chosenorb[0].ballnumber;
            mainorb[2].gameObject.SetActive(true);
        }

        if(chosenorb[0].answerpos == 3)
        {
            mainorb[3].color = choiceorb[chosenorb[0].ball].color;
            mainorbglow[3].color = choiceorbglow[chosenorb[0].ball].color;
            mainorbtouchglow[3].color = choiceorbtouchglow[chosenorb[0].ball].color;
            mainorblabel[3].text = chosenorb[0].ballnumber;
            mainorb[3].gameObject.SetActive(true);
        }

        if(chosenorb[0].answerpos == 4)
        {
            mainorb[4].color = choiceorb[chosenorb[0].ball].color;
            mainorbglow[4].color = choiceorbglow[chosenorb[0].ball].color;
            mainorbtouchglow[4].color = choiceorbtouchglow[chosenorb[0].ball].color;
            mainorblabel[4].text = chosenorb[0].ballnumber;
            mainorb[4].gameObject.SetActive(true);
        }

        if(chosenorb[0].answerpos == 5)
        {
            mainorb[5].color = choiceorb[chosenorb[0].ball].color;
            mainorbglow[5].color = choiceorbglow[chosenorb[0].ball].color;
            mainorbtouchglow[5].color = choiceorbtouchglow[chosenorb[0].ball].color;
            mainorblabel[5].text = chosenorb[0].ballnumber;
            mainorb[5].gameObject.SetActive(true);
        }

        if(chosenorb[1].answerpos == 0)
        {
            mainorb[0].color = choiceorb[chosenorb[1].ball].color;
            mainorbglow[0].color = choiceorbglow[chosenorb[1].ball].color;
            mainorbtouchglow[0].color = choiceorbtouchglow[chosenorb[1].ball].color;
            mainorblabel[0].text = chosenorb[1].ballnumber;
            mainorb[0].gameObject.SetActive(true);
        }

        if(chosenorb[1].answerpos == 1)
        {
            mainorb[1].color = choiceorb[chosenorb[1].ball].color;
            mainorbglow[1].color = choiceorbglow[chosenorb[1].ball].color;
            mainorbtouchglow[1].color = choiceorbtouchglow[chosenorb[1].ball].color;
            mainorblabel[1].text = chosenorb[1].ballnumber;
            mainorb[1].gameObject.SetActive(true);
        }

        if(chosenorb[1].answerpos == 2)
        {
            mainorb[2].color = choiceorb[chosenorb[1].ball].color;
            mainorbglow[2].color = choiceorbglow[chosenorb[1].ball].color;
            mainorbtouchglow[2].color = choiceorbtouchglow[chosenorb[1].ball].color;
            mainorblabel[2].text = chosenorb[1].ballnumber;
            mainorb[2].gameObject.SetActive(true);
        }

        if(chosenorb[1].answerpos == 3)
        {
            mainorb[3].color = choiceorb[chosenorb[1].ball].color;
            mainorbglow[3].color = choiceorbglow[chosenorb[1].ball].color;
            mainorbtouchglow[3].color = choiceorbtouchglow[chosenorb[1].ball].color;
            mainorblabel[3].text = chosenorb[1].ballnumber;
            mainorb[3].gameObject.SetActive(true);
        }

        if(chosenorb[1].answerpos == 4)
        {
            mainorb[4].color = choiceorb[chosenorb[1].ball].color;
            mainorbglow[4].color = choiceorbglow[chosenorb[1].ball].color;
            mainorbtouchglow[4].color = choiceorbtouchglow[chosenorb[1].ball].color;
            mainorblabel[4].text = chosenorb[1].ballnumber;
            mainorb[4].gameObject.SetActive(true);
        }

        if(chosenorb[1].answerpos == 5)
        {
            mainorb[5].color = choiceorb[chosenorb[1].ball].color;
            mainorbglow[5].color = choiceorbglow[chosenorb[1].ball].color;
            mainorbtouchglow[5].color = choiceorbtouchglow[chosenorb[1].ball].color;
            mainorblabel[5].text = chosenorb[1].ballnumber;
            mainorb[5].gameObject.SetActive(true);
        }

        // Only slots 0 to 4 are compared here; InitializeQuestion never hides slot 5 (r2 is at
        // most 4), so that pair is never filled by the player.
        if(answerstring[0] == _currentQuestion.number_1 && answerstring[1] == _currentQuestion.number_2 && answerstring[2] == _currentQuestion.number_3
        && answerstring[3] == _currentQuestion.number_4 && answerstring[4] == _currentQuestion.number_5
        && answercolor[0] == _currentQuestion.color_1 && answercolor[1] == _currentQuestion.color_2 && answercolor[2] == _currentQuestion.color_3
        && answercolor[3] == _currentQuestion.color_4 && answercolor[4] == _currentQuestion.color_5)
        {
            isAnswerCorrect = true;
        }

        if (isAnswerCorrect)
		{
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            // play effect
            feedbackballanim.Play("6ballwin",0,0);

            foreach(OrbDrag_110 chosens_ in chosenorb)
            {
                chosens_.gameObject.SetActive(false);
            }

			yield return new WaitForSeconds(0.5f);

            mainorb[0].gameObject.SetActive(false);
            mainorb[1].gameObject.SetActive(false);
            mainorb[2].gameObject.SetActive(false);
            mainorb[3].gameObject.SetActive(false);
            mainorb[4].gameObject.SetActive(false);
            mainorb[5].gameObject.SetActive(false);

            yield return new WaitForSeconds(3f);

            ShowCorrect();

            yield return new WaitForSeconds(2.5f);

            Debug.Log("tutorialcomplete"); 

			transition.SetActive(false);
			transition.SetActive(true);
			yield return new WaitForSeconds(0.5f);
			// NextQuestion is called before the step counter is set, and GoToNextTutorialStep does
			// nothing once the game status has left TUTORIAL.
			NextQuestion();

            // Moves the counter to 8: if the step list has more than 8 entries step 8 is shown,
            // otherwise GoToNextTutorialStep starts the real game.
            tutorialIndex = 8;

            tutorialsuccess.SetActive(true);

            GoToNextTutorialStep();
		}
		else
		{
            GetSoundManager().PlaySoundEffect(losingSoundClip);

            feedbackballanim.Play("6ballfail");

            foreach(OrbDrag_110 chosens_ in chosenorb)
            {
                chosens_.gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(0.5f);
            mainorb[0].gameObject.SetActive(false);
            mainorb[1].gameObject.SetActive(false);
            mainorb[2].gameObject.SetActive(false);
            mainorb[3].gameObject.SetActive(false);
            mainorb[4].gameObject.SetActive(false);
            yield return new WaitForSeconds(3f);
            ShowWrong();
            yield return new WaitForSeconds(2.5f);

            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            // A failed attempt shows step 1 again (the counter then becomes 2) and lays out a
            // fresh question so the player can retry.
            tutorialIndex = 1;
            GoToNextTutorialStep();

            playedtutorial = true;
            RunNextQuestionAnimation();
		}

    }


    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Does nothing outside the tutorial. Otherwise it hides every step object and shows the one at
    /// tutorialIndex. Once the index passes the end of the list, it shows the success panel and
    /// starts the game with a new question. The index is incremented in both cases.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            return;
        }
		foreach (GameObject tutorialStepObject in tutorialStepObjectList)
		{
			tutorialStepObject.SetActive(false);
		}

        // With three step objects, indices 0 to 2 show a step and index 3 ends the tutorial.
        if (tutorialIndex < tutorialStepObjectList.Count)
        {
            tutorialStepObjectList[tutorialIndex].SetActive(true);
        }
        else
        {
            Debug.Log(tutorialIndex + "gg");

            tutorialsuccess.SetActive(true);

            // StartGame comes before InitializeQuestion so the new question is read in the started
            // game's status rather than the tutorial's fixed question.
            StartGame();
            InitializeQuestion();
        }
        tutorialIndex ++;

    }
}
