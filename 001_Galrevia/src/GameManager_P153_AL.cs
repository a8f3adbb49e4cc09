/*
 * Runs a burger-building ratio minigame: each question sets a target ratio of two or three parts,
 * the player stacks ingredients from three slots, and submitting compares the stacked counts with
 * that ratio. Questions come from parsed JSON (one flat list in normal mode, lists per difficulty
 * in adaptive mode), from five generated dummies, or from a built-in sample during the tutorial.
 * InitializeQuestion gives each slot a distinct colour group and a random ingredient, lays out a
 * two- or three-part UI, wires the slot buttons and calls reset, which clears the stack and
 * replays any preset ingredients through the same select handlers the buttons use. The counts
 * ratio1 to ratio3 and the IngredientsOnBurger list are the shared state: the add coroutines grow
 * them and the submit coroutines read them. Update drives a hint hand and, in timed games, a
 * 45-second countdown that submits on its own.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameManager_P153_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Parsed payload read by GetQuestions, GetCurrentQuestion and GetQuestionResponseData.
    /// DeserializeObjectFromJson must have set it before any question is fetched in normal or
    /// adaptive mode.
    /// </summary>
    private JsonResponse_P153 questionData;
    /// <summary>
    /// GenerateDummyQuestions fills this with five entries, and it is indexed by
    /// GetCurrentQuestionIndex when useDummyData is set, so that index has to stay below 5.
    /// </summary>
    private List<ResponseQuestion_P153> dummyQuestionList;
	public AudioClip clicksound;
	/// <summary>
	/// Index of the next tutorial step object to show. GoToNextTutorialStep shows the object at
	/// this index and then increments it.
	/// </summary>
	private int tutorialIndex = 0;
	/// <summary>
	/// When true, Update runs the 45-second countdown and each added ingredient flashes the food
	/// bonus label.
	/// </summary>
	public bool timegame;

    /// <summary>
    /// Sprites stacked on the burger. OnStart sorts these into three colour groups whose positions
    /// line up with the matching icon and question-sprite groups.
    /// </summary>
    public Sprite eggingredient;
	public Sprite majeriningredient;
	public Sprite baconingredient;
	public Sprite grillingredient;
	public Sprite ketchupingredient;
	public Sprite meatingredient;
	public Sprite onioningredient;
	public Sprite tomatoingredient;
	public Sprite vegeingredient;

	public Sprite eggquestion;
	public Sprite majerinquestion;
	public Sprite baconquestion;
	public Sprite grillquestion;
	public Sprite ketchupquestion;
	public Sprite meatquestion;
	public Sprite onionquestion;
	public Sprite tomatoquestion;
	public Sprite vegequestion;

	/// <summary>
	/// Each colour list is read at index 0 for the indicator circle and inner arrow and at index 1
	/// for the outline and outer arrow, so each list needs at least two entries.
	/// </summary>
	public List<Color> redcolor;
	public List<Color> yellowcolor;
	public List<Color> greencolor;
	public List<Color> bluecolor = new List<Color>();


	public GameObject baconicon;
	public GameObject eggicon;
	public GameObject grillicon;
	public GameObject ketchupicon;
	public GameObject majerinicon;
	public GameObject meaticon;
	public GameObject onionicon;
	public GameObject tomatoicon;
	public GameObject vegeicon;

	/// <summary>
	/// Indexed by slot 0 to 2 in InitializeQuestion, so each list needs at least three entries in
	/// slot order.
	/// </summary>
	public List<UI2DSprite> indicatorcircle = new List<UI2DSprite>();
	public List<UI2DSprite> indicatoroutline = new List<UI2DSprite>();
	public List<UI2DSprite> indicatorarrowin = new List<UI2DSprite>();
	public List<UI2DSprite> indicatorarrowout = new List<UI2DSprite>();

	public GameObject ingredientprefab;
	public GameObject ingredientparent;
	public GameObject wholeburger;
	public TweenPosition topburger;

	private List<Sprite> questioningredient = new List<Sprite>();
	private List<Sprite> ingredientsprites = new List<Sprite>();
	/// <summary>
	/// Colour groups built in OnStart. InitializeQuestion draws one group per slot, and no group is
	/// used by two slots of the same question.
	/// </summary>
	private List<Sprite> RedIngredientSprites = new List<Sprite>();
	private List<Sprite> YellowIngredientSprites = new List<Sprite>();
	private List<Sprite> AlternateIngredientSprites = new List<Sprite>();
	private List<GameObject> RedIcons = new List<GameObject>();
	private List<GameObject> YellowIcons = new List<GameObject>();
	private List<GameObject> AlternateIcons = new List<GameObject>();
	private List<Sprite> RedQuestionIngredient = new List<Sprite>();
	private List<Sprite> YellowQuestionIngredient = new List<Sprite>();
	private List<Sprite> AlternateQuestionIngredient = new List<Sprite>();

	/// <summary>
	/// Icon object for each of the three slots. It starts as three references to eggicon, and
	/// InitializeQuestion replaces each entry per question.
	/// </summary>
	private List<GameObject> displayicons = new List<GameObject>();
	/// <summary>
	/// InitializeQuestion assigns these by index 0 to 2, so the serialized list must already hold
	/// three entries. The add coroutine for slot N reads its sprite from index N-1.
	/// </summary>
	public List<Sprite> displayingredientsprites = new List<Sprite>();
	private List<UI2DSprite> displayquestioningredient = new List<UI2DSprite>();

	private List<GameObject> icons = new List<GameObject>();
	public UI2DSprite q1ingredient;
	public UI2DSprite q2ingredient;
	public UI2DSprite q3ingredient;
	public UI2DSprite timefill;

	/// <summary>
	/// Every ingredient instance on the stack, in the order added. Its count sets each new item's
	/// drop height, the bonus text and the top bun's landing height, and reset destroys and clears
	/// it.
	/// </summary>
	public List<GameObject> IngredientsOnBurger = new List<GameObject>();
	/// <summary>
	/// Copies of the three slot icons shown on the correct-answer panel. They are destroyed and the
	/// list cleared at the start of the next InitializeQuestion.
	/// </summary>
	private List<GameObject> clonechild = new List<GameObject>();

	public BurgerBuilderIndicator indicator1;
	public BurgerBuilderIndicator indicator2;
	public BurgerBuilderIndicator indicator3;
	public UILabel ratiolabel;
	public UILabel foodbonus;

	/// <summary>
	/// Colliders of the three slot buttons. InitializeQuestion caches them for each question, and
	/// submitting disables them so no more ingredients can be added.
	/// </summary>
	private BoxCollider2D ing1coll;
	private BoxCollider2D ing2coll;
	private BoxCollider2D ing3coll;
	/// <summary>
	/// Most recently instantiated ingredient, a single field shared by all three add coroutines.
	/// </summary>
	private GameObject ing;

	private TweenScale foodbonusscale;
	private TweenAlpha foodbonusalpha;

	private int totalingredient;
	public BoxCollider2D submitcoll;
	public BoxCollider2D resetcoll;
	public float jj;
	/// <summary>
	/// Ingredient counts for slots 1 to 3. Each add coroutine raises its own count before its first
	/// yield, and reset and InitializeQuestion set them back to zero. Submitting compares them with
	/// patty, greens and cheese.
	/// </summary>
	public float ratio1;
	public float ratio2;
	public float ratio3;

	private GameObject icon1;
	private GameObject icon2;
	private GameObject icon3;

	/// <summary>
	/// True while no answer is being built. It is set in OnStart and on submitting, and cleared at
	/// the end of InitializeQuestion. Update only runs the countdown while it is false.
	/// </summary>
	public bool submit = false;
	public CorrectAnswerDisplay correctAnsDisplay;
	public UI2DSprite ratio1sprite;
	public UI2DSprite ratio2sprite;
	public UI2DSprite ratio3sprite;
	public UILabel showcorrectratiolabel;
	public UILabel showcorrectratio1;
	public UILabel showcorrectratio2;
	public UILabel showcorrectratio3;
	public GameObject showcorrectbutton1;
	public GameObject showcorrectbutton2;
	public GameObject showcorrectbutton3;
	public GameObject hand;
	/// <summary>
	/// Seconds since the hint hand was last shown or an ingredient was last added. It is only
	/// counted while handbool is true.
	/// </summary>
	public float handtimer;
	public bool handbool;
	/// <summary>
	/// Seconds elapsed in the current question's countdown, set back to zero in InitializeQuestion.
	/// </summary>
	public float timer;
	public float timelimit;
	private string[] split;
	public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    /// <summary>
    /// Parses the payload into questionData. In adaptive mode it also tells the manager how many
    /// questions each difficulty has. Difficulty strings must parse as integers, and because
    /// Dictionary.Add throws on a repeated key, each difficulty may appear only once in
    /// all_questions.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P153>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Online setup receives the whole payload and the game's total time. The
            // per-difficulty counts below are sent whether the manager is online or not.
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            Dictionary<int, int> totalQuestionsForDifficulties = new Dictionary<int, int>();

            int numberOfQuestionsForDifficulties = questionData.data.all_questions.Count;
            for (int i = 0; i < numberOfQuestionsForDifficulties; ++i)
            {
                totalQuestionsForDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulties);
        }
    }

    /// <summary>
    /// Linear scan that returns the first group whose difficulty string equals the argument
    /// exactly, or null if none does. The match is on text, so GetCurrentQuestion's int.ToString()
    /// of level 3 finds "3" but not "03".
    /// </summary>
    private List<ResponseQuestion_P153> GetQuestions(string difficulty)
    {
        int numberOfDifferentQuestions = questionData.data.all_questions.Count;
        for (int i = 0; i < numberOfDifferentQuestions; ++i)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }
        return null;
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// The tutorial, and any case not matched above, uses a fixed built-in question rather than
    /// loaded data: a 1 : 2 burger with nothing preset.
    /// </summary>
    protected ResponseQuestion_P153 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    // Normal mode reads the flat questions list at the base class's current index.
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    // Adaptive mode takes the list for the manager's current difficulty and then
                    // the manager's own index within that list.
                    int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P153> questions = GetQuestions(currentDifficultyLevel.ToString());
                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[questionIndex];
                }
            }
            else
            {
                // Dummy questions are used whenever useDummyData is set, whatever the game mode.
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // A new instance is built on every call, so tutorial callers never share one question
        // object.
        return WithSampleBurger(new ResponseQuestion_P153
        {
            question = "3,1+2",
            answer = "=",
            difficulty = "5"
        });
    }

    /// <summary>Gives a built-in question a 1 : 2 burger with nothing preset.</summary>
    static ResponseQuestion_P153 WithSampleBurger(ResponseQuestion_P153 question)
    {
        // Mutates and returns the same instance, so it can wrap an object initializer or a new
        // dummy.
        question.patty = "1";
        question.greens = "2";
        question.cheese = "0";
        question.preset_patty = "0";
        question.preset_greens = "0";
        question.preset_cheese = "0";
        return question;
    }

    /// <summary>
    /// Builds the lookup lists once. submit starts true so that Update's countdown stays idle until
    /// InitializeQuestion clears it, and the food bonus tweens are cached here for the add
    /// coroutines.
    /// </summary>
    protected override void OnStart()
	{
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        handbool = false;
		hand.SetActive(false);
		submit = true;
		foodbonusalpha = foodbonus.GetComponent<TweenAlpha>();
		foodbonusscale = foodbonus.GetComponent<TweenScale>();

		// All three slots start on the same egg icon. InitializeQuestion overwrites each
		// displayicons entry before laying the slots out.
		icon1 = eggicon;
		icon2 = eggicon;
		icon3 = eggicon;
		//icons
		icons.Add(eggicon);
		icons.Add(majerinicon);
		icons.Add(baconicon);
		icons.Add(grillicon);
		icons.Add(ketchupicon);
		icons.Add(meaticon);
		icons.Add(onionicon);
		icons.Add(tomatoicon);
		icons.Add(vegeicon);

		ingredientsprites.Add(eggingredient);
		ingredientsprites.Add(majeriningredient);
		ingredientsprites.Add(baconingredient);
		ingredientsprites.Add(grillingredient);
		ingredientsprites.Add(ketchupingredient);
		ingredientsprites.Add(meatingredient);
		ingredientsprites.Add(onioningredient);
		ingredientsprites.Add(tomatoingredient);
		ingredientsprites.Add(vegeingredient);

		//question icons
		questioningredient.Add(eggquestion);
		questioningredient.Add(majerinquestion);
		questioningredient.Add(baconquestion);
		questioningredient.Add(grillquestion);
		questioningredient.Add(ketchupquestion);
		questioningredient.Add(meatquestion);
		questioningredient.Add(onionquestion);
		questioningredient.Add(tomatoquestion);
		questioningredient.Add(vegequestion);

		//Yellow
		YellowIngredientSprites.Add(eggingredient);
		YellowIngredientSprites.Add(majeriningredient);
		YellowIngredientSprites.Add(grillingredient);

		RedIngredientSprites.Add(baconingredient);
		RedIngredientSprites.Add(ketchupingredient);
		RedIngredientSprites.Add(meatingredient);
		RedIngredientSprites.Add(tomatoingredient);

		// In the alternate group, index 0 is vege and index 1 is onion. InitializeQuestion maps
		// these to the green and blue colour lists.
		AlternateIngredientSprites.Add(vegeingredient);
		AlternateIngredientSprites.Add(onioningredient);

		YellowIcons.Add(eggicon);
		YellowIcons.Add(majerinicon);
		YellowIcons.Add(grillicon);

		RedIcons.Add(baconicon);
		RedIcons.Add(ketchupicon);
		RedIcons.Add(meaticon);
		RedIcons.Add(tomatoicon);

		AlternateIcons.Add(vegeicon);
		AlternateIcons.Add(onionicon);

		YellowQuestionIngredient.Add(eggquestion);
		YellowQuestionIngredient.Add(majerinquestion);
		YellowQuestionIngredient.Add(grillquestion);

		RedQuestionIngredient.Add(baconquestion);
		RedQuestionIngredient.Add(ketchupquestion);
		RedQuestionIngredient.Add(meatquestion);
		RedQuestionIngredient.Add(tomatoquestion);

		AlternateQuestionIngredient.Add(vegequestion);
		AlternateQuestionIngredient.Add(onionquestion);

		// InitializeQuestion replaces these slot entries on every question.
		displayicons.Add(icon1);
		displayicons.Add(icon2);
		displayicons.Add(icon3);

		displayquestioningredient.Add(q1ingredient);
		displayquestioningredient.Add(q2ingredient);
		displayquestioningredient.Add(q3ingredient);

        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
    }

    /// <summary>
    /// In adaptive mode the manager calls InitializeQuestion directly, both for a new question and
    /// for a replay. That method therefore tears down the previous question's objects itself before
    /// building the next one.
    /// </summary>
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized()
    {
        
    }

    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
        
    }

    /// <summary>
    /// Rebuilds the board for the current question. It tears down the previous icons and clones,
    /// assigns each slot a colour group and an ingredient, lays out the two- or three-part UI,
    /// rewires the slot buttons, then calls reset to clear the stack and add presets. It runs at
    /// game start, from the next-question animation, during tutorial steps and, in adaptive mode,
    /// from the manager's callbacks.
    /// </summary>
    protected override void InitializeQuestion()
    {
        ResponseQuestion_P153 _currentQuestion = GetCurrentQuestion();

        StartCoroutine(RunAnimationOfInitializingQuestion());
        ratio1 = 0;
        ratio2 = 0;
        ratio3 = 0;
        // displayicons still holds the previous question's icons at this point. Moving them to a
        // fixed far position and reactivating slot 2's icon, which a two-part layout hides, undoes
        // the last layout before the slots are reassigned.
        displayicons[0].transform.localPosition = new Vector3(1500, 700, 0);
		displayicons[1].transform.localPosition = new Vector3(1500, 700, 0);
		displayicons[2].transform.localPosition = new Vector3(1500, 700, 0);
		displayicons[1].gameObject.SetActive(true);
        timer = 0;

        // Destroys the previous question's correct-answer copies.
        foreach (GameObject child in clonechild)
        {
            Destroy(child);
        }
        clonechild.Clear();

        submitcoll.enabled = true;
        resetcoll.enabled = true;

        // With int bounds, Range excludes the maximum, so each draw is 1, 2 or 3. Rerolling until
        // the values differ gives a random order of the three groups, one per slot. Example: rand
        // is 2, rand2 rerolls past 2 and lands on 3, and rand3 can then only be 1, so the slots
        // are yellow, alternate and red.
        int rand = UnityEngine.Random.Range(1, 4);
        int rand2 = 0;
        do
        {
            rand2 = UnityEngine.Random.Range(1, 4);
        } while(rand2 == rand);

        int rand3 = 0;
        do
        {
            rand3 = UnityEngine.Random.Range(1, 4);
        } while (rand3 == rand|| rand3 == rand2);

        
        List<int> l = new List<int>();
        l.Add(rand);
        l.Add(rand2);
        l.Add(rand3);

        for(int i = 0;i<3;i++)
        {
            if(l[i] == 1)//red
            {
                // One index into the four red lists keeps the sprite, icon and question sprite on
                // the same ingredient.
                int rand0 = UnityEngine.Random.Range(0, 4);

                displayingredientsprites[i] = RedIngredientSprites[rand0];
                displayicons[i] = RedIcons[rand0];
                displayquestioningredient[i].sprite2D = RedQuestionIngredient[rand0];
                indicatorcircle[i].color = redcolor[0];
                indicatoroutline[i].color = redcolor[1];
                indicatorarrowin[i].color = redcolor[0];
                indicatorarrowout[i].color = redcolor[1];
            }

            if(l[i] == 2)//yellow
            {
                // Same for the three yellow lists: the index is 0, 1 or 2.
                int rand0 = UnityEngine.Random.Range(0, 3);

                displayingredientsprites[i] = YellowIngredientSprites[rand0];
                displayicons[i] = YellowIcons[rand0];
                displayquestioningredient[i].sprite2D = YellowQuestionIngredient[rand0];
                indicatorcircle[i].color = yellowcolor[0];
                indicatoroutline[i].color = yellowcolor[1];
                indicatorarrowin[i].color = yellowcolor[0];
                indicatorarrowout[i].color = yellowcolor[1];
            }

            if(l[i] == 3)//Alernate
            {
                // Range(0, 2) gives 0 (vege, green colours) or 1 (onion, blue colours).
                int rand0 = UnityEngine.Random.Range(0, 2);

                displayingredientsprites[i] = AlternateIngredientSprites[rand0];
                displayicons[i] = AlternateIcons[rand0];
                displayquestioningredient[i].sprite2D = AlternateQuestionIngredient[rand0];

                if(rand0 == 0)//vege
                {
                   indicatorcircle[i].color = greencolor[0];
                   indicatoroutline[i].color = greencolor[1];
                   indicatorarrowin[i].color = greencolor[0];
                   indicatorarrowout[i].color = greencolor[1];
                }
                else if(rand0 == 1)//onion
                {
                    indicatorcircle[i].color = bluecolor[0];
                    indicatoroutline[i].color = bluecolor[1];
                    indicatorarrowin[i].color = bluecolor[0];
                    indicatorarrowout[i].color = bluecolor[1];
                }
            }
        }

        // Default three-across row, which the two-part branch below overrides. Resetting each
        // TweenScale puts the icon's scale tween back at its start.
        displayicons[0].transform.localPosition = new Vector3(-220, -595, 0);
        displayicons[1].transform.localPosition = new Vector3(0, -595, 0);
        displayicons[2].transform.localPosition = new Vector3(220, -595, 0);
        displayicons[0].GetComponent<TweenScale>().ResetToBeginning();
        displayicons[1].GetComponent<TweenScale>().ResetToBeginning();
        displayicons[2].GetComponent<TweenScale>().ResetToBeginning();

        // The target ratio is shown as patty : greens, with : cheese appended only for a
        // three-part question. Only the exact string "0" selects the two-part layout. That layout
        // hides slot 2 in the question sprites, icons, ratio sprites and correct-answer buttons
        // and labels, leaving slots 1 and 3 to hold patty and greens.
        ratiolabel.text = _currentQuestion.patty + " : " + _currentQuestion.greens;
        if (_currentQuestion.cheese == "0")
        {
            displayquestioningredient[0].transform.localPosition = new Vector3(-57, 180, 0);
            displayquestioningredient[2].transform.localPosition = new Vector3(60, 180, 0);
            displayquestioningredient[1].gameObject.SetActive(false);

            displayicons[0].transform.localPosition = new Vector3(-140, -595, 0);
            displayicons[2].transform.localPosition = new Vector3(140, -595, 0);
            displayicons[1].gameObject.SetActive(false);

            ratio2sprite.gameObject.SetActive(false);
            ratio1sprite.transform.localPosition = new Vector3(-80, 172, 0);
            ratio3sprite.transform.localPosition = new Vector3(47, 172, 0);

            showcorrectbutton2.SetActive(false);
            showcorrectbutton1.transform.localPosition = new Vector3(-210, -100, 0);
            showcorrectbutton3.transform.localPosition = new Vector3(120, -100, 0);

            showcorrectratio2.gameObject.SetActive(false);
            showcorrectratio1.transform.localPosition = new Vector3(-101, -113, 0);
            showcorrectratio3.transform.localPosition = new Vector3(230, -113, 0);
        }
        else
        {
            // The three-part layout reactivates everything the two-part branch hides, so a
            // three-part question that follows a two-part one shows all slots again.
            ratiolabel.text += " : " + _currentQuestion.cheese;
            displayquestioningredient[0].transform.localPosition = new Vector3(-122, 180, 0);
            displayquestioningredient[2].transform.localPosition = new Vector3(123, 180, 0);
            displayquestioningredient[1].gameObject.SetActive(true);
            
            displayicons[0].transform.localPosition = new Vector3(-220, -595, 0);
            displayicons[2].transform.localPosition = new Vector3(220, -595, 0);
            displayicons[1].gameObject.SetActive(true);

            ratio2sprite.gameObject.SetActive(true);
            ratio1sprite.transform.localPosition = new Vector3(-130, 172, 0);
            ratio2sprite.transform.localPosition = new Vector3(-3, 172, 0);
            ratio3sprite.transform.localPosition = new Vector3(122, 172, 0);

            showcorrectbutton2.SetActive(true);
            showcorrectbutton1.transform.localPosition = new Vector3(-324, -100, 0);
            showcorrectbutton2.transform.localPosition = new Vector3(-45,  -100, 0);
            showcorrectbutton3.transform.localPosition = new Vector3(236,  -100, 0);

            showcorrectratio2.gameObject.SetActive(true);
            showcorrectratio1.transform.localPosition = new Vector3(-215, -113, 0);
            showcorrectratio2.transform.localPosition = new Vector3(64,   -113, 0);
            showcorrectratio3.transform.localPosition = new Vector3(346,  -113, 0);
        }

        // EventDelegate binds by method name string, so renaming ingredient1select or its siblings
        // would break these bindings without a compile error. Clearing onClick first leaves each
        // button with one handler.
        UIButton button = displayicons[0].GetComponentInChildren<UIButton>();
        button.onClick.Clear();
		EventDelegate ed = new EventDelegate(this, "ingredient1select");
		EventDelegate.Set(button.onClick, ed);
		ing1coll = button.GetComponent<BoxCollider2D>();

		// The true argument finds the button even when slot 2's icon was just deactivated by the
		// two-part layout.
		button = displayicons[1].GetComponentInChildren<UIButton>(true);
		button.onClick.Clear();
		ed = new EventDelegate(this, "ingredient2select");
		EventDelegate.Set(button.onClick, ed);
		ing2coll = button.GetComponent<BoxCollider2D>();

		button = displayicons[2].GetComponentInChildren<UIButton>();
		button.onClick.Clear();
		ed = new EventDelegate(this, "ingredient3select");
		EventDelegate.Set(button.onClick, ed);
		ing3coll = button.GetComponent<BoxCollider2D>();

		ing1coll.enabled = true;
		ing2coll.enabled = true;
		ing3coll.enabled = true;

		// This call must come after the slot setup. reset's preset loops call the select handlers,
		// which read displayingredientsprites and the indicators configured above.
		reset();

		// The correct-answer panel mirrors the question's ratio label and question sprites.
		showcorrectratiolabel.text = ratiolabel.text;
		ratio1sprite.sprite2D = displayquestioningredient[0].sprite2D;
		ratio2sprite.sprite2D = displayquestioningredient[1].sprite2D;
		ratio3sprite.sprite2D = displayquestioningredient[2].sprite2D;

		// The copies are made after layout, so in a two-part question the slot 2 copy is inactive
		// like its source. They are parented under the panel buttons at local origin, and their
		// UIButton components are disabled.
		GameObject ing = Instantiate(displayicons[0]);
		clonechild.Add(ing);
		ing = Instantiate(displayicons[1]);
		clonechild.Add(ing);
		ing = Instantiate(displayicons[2]);
		clonechild.Add(ing); 

		clonechild[0].transform.SetParent(showcorrectbutton1.transform);
		clonechild[1].transform.SetParent(showcorrectbutton2.transform);
		clonechild[2].transform.SetParent(showcorrectbutton3.transform);

		clonechild[0].transform.localPosition =  new Vector3(0f,0f,0f);
		clonechild[1].transform.localPosition =  new Vector3(0f,0f,0f);
		clonechild[2].transform.localPosition =  new Vector3(0f,0f,0f);
		clonechild[0].GetComponentInChildren<UIButton>(true).enabled = false;
		clonechild[1].GetComponentInChildren<UIButton>(true).enabled = false;
		clonechild[2].GetComponentInChildren<UIButton>(true).enabled = false;

		// Clearing submit starts the timed countdown, and handbool starts the hint timer from
		// zero.
		submit = false;

		handtimer = 0;
		handbool = true;

		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}
	}

	/// <summary>
	/// Builds the question before showing tutorial step 0. GoToNextTutorialStep then leaves
	/// tutorialIndex at 1.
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
    /// Moving to the next question only rebuilds the board through InitializeQuestion.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }

    /// <summary>
    /// Five dummy questions with ids 1 to 5 and difficulties 1 to 5. All share the 1 : 2 two-part
    /// burger with no presets from WithSampleBurger, so only id, question and difficulty differ.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P153>();

        {
            ResponseQuestion_P153 dummyQuestion = WithSampleBurger(new ResponseQuestion_P153());
            dummyQuestion.id = "1";
            dummyQuestion.question = "3";
            dummyQuestion.difficulty = "1";

            dummyQuestionList.Add(dummyQuestion);
        }

        {
            ResponseQuestion_P153 dummyQuestion = WithSampleBurger(new ResponseQuestion_P153());
            dummyQuestion.id = "2";
            dummyQuestion.question = "6";
            dummyQuestion.difficulty = "2";

            dummyQuestionList.Add(dummyQuestion);
        }

        {
            ResponseQuestion_P153 dummyQuestion = WithSampleBurger(new ResponseQuestion_P153());
            dummyQuestion.id = "3";
            dummyQuestion.question = "2";
            dummyQuestion.difficulty = "3";

            dummyQuestionList.Add(dummyQuestion);
        }

        {
            ResponseQuestion_P153 dummyQuestion = WithSampleBurger(new ResponseQuestion_P153());
            dummyQuestion.id = "4";
            dummyQuestion.question = "7";
            dummyQuestion.difficulty = "4";

            dummyQuestionList.Add(dummyQuestion);
        }

        {
            ResponseQuestion_P153 dummyQuestion = WithSampleBurger(new ResponseQuestion_P153());
            dummyQuestion.id = "5";
            dummyQuestion.question = "5";
            dummyQuestion.difficulty = "5";

            dummyQuestionList.Add(dummyQuestion);
        }
    }

	void Update()
	{
		// Hint hand: at difficulty level 1 it appears after 5 seconds without an added ingredient,
		// otherwise after 10. Showing it restarts the count, so at level 1 the 10-second branch is
		// never reached.
		if (handbool) {
			handtimer += Time.deltaTime;
			if (handtimer >= 5 && GetPlayingDifficultyLevel() == 1) 
			{
				handtimer = 0;
				hand.SetActive (true);					
			} 
			else if(handtimer >= 10)
			{
				handtimer = 0;
				hand.SetActive (true);			
			}
		}

		// Counts down 45 seconds while submit is false. The fill shrinks from 1 to 0; for example,
		// 9 seconds gives (45 - 9) / 45 = 0.8. At 45 seconds SubmitAnswer is called.
		if (timegame) {
			if (!submit) {
				timer += Time.deltaTime;
				timefill.fillAmount = (45 - timer) / 45;
				if (timer >= 45 && !submit) {
					SubmitAnswer ();
				}
			}
		}
	}

	/// <summary>
	/// Click handler for slot 1. reset also calls it once for each preset patty, so presets play
	/// the click sound too.
	/// </summary>
	void ingredient1select()
	{
		GetSoundManager().PlaySoundEffect(clicksound);
		StartCoroutine (ingredient1instatiate());
	}

	void ingredient2select()
	{
		GetSoundManager().PlaySoundEffect(clicksound);
		StartCoroutine (ingredient2instatiate());
	}

	void ingredient3select()
	{
		GetSoundManager().PlaySoundEffect(clicksound);
		StartCoroutine (ingredient3instatiate());
	}


	/// <summary>
	/// Adds one slot 1 ingredient. Everything before the yield runs inside StartCoroutine, so
	/// ratio1 and IngredientsOnBurger change at once, while the indicator update waits 0.2 seconds.
	/// </summary>
	public IEnumerator ingredient1instatiate()
	{
		ratio1 += 1;
		totalingredient += 1;
		ing = Instantiate (ingredientprefab);
		ing.name = "ing1";
		ing.transform.SetParent (ingredientparent.transform);
		ing.GetComponent<UI2DSprite>().sprite2D = displayingredientsprites[0];
		// The item spawns at 1500 + 50 per item and drops to 60 + 50 per item, counted before this
		// item is added. With 3 items on the burger it falls from 1650 to 210. The empty case
		// gives 60, the same as the formula.
		ing.transform.localPosition = new Vector3 (0, (1500+50*IngredientsOnBurger.Count), 0);
		// Copies the prefab's scale, because SetParent keeps world scale by default.
		ing.transform.localScale = ingredientprefab.transform.localScale;

		//animation
		TweenPosition tw = ing.GetComponent<TweenPosition> ();
		tw.from = tw.transform.localPosition;
		if (IngredientsOnBurger.Count == 0) {
			tw.to = new Vector3 (0, 60, 0);
		}
		else
		{
			tw.to = new Vector3 (0, 60 + IngredientsOnBurger.Count * 50, 0);
		}
		tw.PlayForward ();

		IngredientsOnBurger.Add (ing);

		if (timegame) 
		{
			// The bonus text uses the new total, so the fourth item shows 400.
			foodbonus.text = GameSetting.GetLocalizedString("Food Bonus") + (IngredientsOnBurger.Count*100); 
			foodbonusalpha.ResetToBeginning ();
			foodbonusalpha.PlayForward ();
			foodbonusscale.ResetToBeginning ();
			foodbonusscale.PlayForward ();
		}

		// Past eight items, the whole burger moves down 50 for each item beyond seven (the ninth
		// gives -100), and the top bun and the prefab's own position each rise 50. Past seventeen,
		// the item seventeen below the top is hidden, so at most seventeen sprites stay visible;
		// the eighteenth add hides index 0.
		if (IngredientsOnBurger.Count > 8) 
		{
			wholeburger.transform.localPosition = new Vector3 (0, -(IngredientsOnBurger.Count-7)*50,0);
			topburger.transform.localPosition = new Vector3 (0, topburger.transform.localPosition.y+50,0);
			ingredientprefab.transform.localPosition = new Vector3 (0, ingredientprefab.transform.localPosition.y + 50, 0);
			if (IngredientsOnBurger.Count > 17) 
			{
				IngredientsOnBurger[IngredientsOnBurger.Count-18].GetComponent<UI2DSprite>().enabled = false;
			}
		}

		yield return new WaitForSeconds (0.2f);

		// After the wait, the slot's indicator replays its tween, follows the new item, counts one
		// more and shows ratio1. Adding an item also hides the hint and restarts its timer.
		indicator1.twpos.ResetToBeginning ();
		indicator1.twpos.PlayForward ();
		indicator1.objectsToFollow.Add (ing);
		indicator1.PlusOne ();
		indicator1.ratiolabel.text = ratio1.ToString ();
		handtimer = 0;
		hand.SetActive (false);
	}

	/// <summary>
	/// Same steps as ingredient1instatiate, but for slot 2: ratio2, sprite index 1 and indicator2.
	/// </summary>
	public IEnumerator ingredient2instatiate()
	{
		ratio2 += 1;
		totalingredient += 1;
		ing = Instantiate (ingredientprefab);
		ing.name = "ing2";
		ing.transform.SetParent (ingredientparent.transform);
		ing.GetComponent<UI2DSprite>().sprite2D = displayingredientsprites[1];
		ing.transform.localPosition = new Vector3 (0, (1500+50*IngredientsOnBurger.Count), 0);
		ing.transform.localScale = ingredientprefab.transform.localScale;

		//animation
		TweenPosition tw = ing.GetComponent<TweenPosition> ();
		tw.from = tw.transform.localPosition;
		if (IngredientsOnBurger.Count == 0) {
			tw.to = new Vector3 (0, 60, 0);
		}
		else
		{
			tw.to = new Vector3 (0, 60 + IngredientsOnBurger.Count * 50, 0);
		}
		tw.PlayForward ();

		IngredientsOnBurger.Add (ing);

		if (timegame) 
		{
			foodbonus.text = GameSetting.GetLocalizedString("Food Bonus") + (IngredientsOnBurger.Count*100); 
			foodbonusalpha.ResetToBeginning ();
			foodbonusalpha.PlayForward ();
			foodbonusscale.ResetToBeginning ();
			foodbonusscale.PlayForward ();
		}

		if (IngredientsOnBurger.Count > 8) 
		{
			wholeburger.transform.localPosition = new Vector3 (0, -(IngredientsOnBurger.Count-7)*50,0);
			topburger.transform.localPosition = new Vector3 (0, topburger.transform.localPosition.y+50,0);
			ingredientprefab.transform.localPosition = new Vector3 (0, ingredientprefab.transform.localPosition.y + 50, 0);
			if (IngredientsOnBurger.Count > 17) 
			{
				IngredientsOnBurger[IngredientsOnBurger.Count-18].GetComponent<UI2DSprite>().enabled = false;
			}
		}
		yield return new WaitForSeconds (0.2f);
		indicator2.twpos.ResetToBeginning ();
		indicator2.twpos.PlayForward ();
		indicator2.objectsToFollow.Add (ing);
		indicator2.PlusOne ();
		indicator2.ratiolabel.text = ratio2.ToString ();
		handtimer = 0;
		hand.SetActive (false);
	}

	/// <summary>
	/// Same steps for slot 3: ratio3, sprite index 2 and indicator3. In a two-part question this
	/// slot holds greens.
	/// </summary>
	public IEnumerator ingredient3instatiate()
	{
		ratio3 += 1;
		totalingredient += 1;
		ing = Instantiate (ingredientprefab);
		ing.name = "ing3";
		ing.transform.SetParent (ingredientparent.transform);
		ing.GetComponent<UI2DSprite>().sprite2D = displayingredientsprites[2];
		ing.transform.localPosition = new Vector3 (0, (1500+50*IngredientsOnBurger.Count), 0);
		ing.transform.localScale = ingredientprefab.transform.localScale;

		//animation
		TweenPosition tw = ing.GetComponent<TweenPosition> ();
		tw.from = tw.transform.localPosition;
		if (IngredientsOnBurger.Count == 0) {
			tw.to = new Vector3 (0, 60, 0);
		}
		else
		{
			tw.to = new Vector3 (0, 60 + IngredientsOnBurger.Count * 50, 0);
		}
		tw.PlayForward ();

		IngredientsOnBurger.Add (ing);

		if (timegame)
		{
			foodbonus.text = GameSetting.GetLocalizedString("Food Bonus") + (IngredientsOnBurger.Count*100); 
			foodbonusalpha.ResetToBeginning ();
			foodbonusalpha.PlayForward ();
			foodbonusscale.ResetToBeginning ();
			foodbonusscale.PlayForward ();
		}

		if (IngredientsOnBurger.Count > 8) 
		{
			wholeburger.transform.localPosition = new Vector3 (0, -(IngredientsOnBurger.Count-7)*50,0);
			topburger.transform.localPosition = new Vector3 (0, topburger.transform.localPosition.y+50,0);
			ingredientprefab.transform.localPosition = new Vector3 (0, ingredientprefab.transform.localPosition.y + 50, 0);
			if (IngredientsOnBurger.Count > 17) 
			{
				IngredientsOnBurger[IngredientsOnBurger.Count-18].GetComponent<UI2DSprite>().enabled = false;
			}
		}
		yield return new WaitForSeconds (0.2f);
		indicator3.twpos.ResetToBeginning ();
		indicator3.twpos.PlayForward ();
		indicator3.objectsToFollow.Add (ing);
		indicator3.PlusOne ();
		indicator3.ratiolabel.text = ratio3.ToString ();
		handtimer = 0;
		hand.SetActive (false);
	}

	/// <summary>
	/// Clears the stack and indicators, returns the top bun and burger to their start positions,
	/// then rebuilds the preset ingredients. The counts equal the presets as soon as this returns,
	/// because each started coroutine raises its count before its first yield. For example,
	/// preset_patty "2" and preset_greens "1" at level 2 give ratio1 2 and ratio3 1.
	/// </summary>
	public void reset()
	{
		GetSoundManager().PlaySoundEffect(clicksound);
		indicator1.ClearList ();
		indicator2.ClearList ();
		indicator3.ClearList ();
		foreach (GameObject ing in IngredientsOnBurger) 
		{
			Destroy (ing);
		}
		ratio1 = 0;
		ratio2 = 0;
		ratio3 = 0;
		IngredientsOnBurger.Clear ();
		topburger.transform.localPosition = new Vector3 (0, 400, 0);
		wholeburger.transform.localPosition = new Vector3 (0, 0, 0);

		// Preset counts go through int.Parse, so they must be numeric strings; "0" adds nothing.
		ResponseQuestion_P153 _currentQuestion = GetCurrentQuestion();
        if (int.Parse(_currentQuestion.preset_patty) > 0)
		{
			Debug.Log("preset 1 " + _currentQuestion.preset_patty);
			for (int i = 0;i<int.Parse(_currentQuestion.preset_patty);i++)
				ingredient1select();
		}

        // At difficulty level 2, greens presets go to slot 3 (the slot two-part questions use for
        // greens) and preset_cheese is not read. At other levels, greens go to slot 2 and cheese
        // to slot 3.
        if (GetPlayingDifficultyLevel() == 2)
        {
            if (int.Parse(_currentQuestion.preset_greens) > 0)
            {
                Debug.Log("preset 2 " + _currentQuestion.preset_greens);
                for (int i = 0; i < int.Parse(_currentQuestion.preset_greens); i++)
                    ingredient3select();
            }
        }
        else
        {
            if (int.Parse(_currentQuestion.preset_greens) > 0)
            {
                Debug.Log("preset 2 " + _currentQuestion.preset_greens);
                for (int i = 0; i < int.Parse(_currentQuestion.preset_greens); i++)
                    ingredient2select();
            }

            if (int.Parse(_currentQuestion.preset_cheese) > 0)
            {
                Debug.Log("preset 3 " + _currentQuestion.preset_cheese);
                for (int i = 0; i < int.Parse(_currentQuestion.preset_cheese); i++)
                    ingredient3select();
            }
        }
	}

    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Locks input, judges the counts and drops the top bun. It then plays right or wrong feedback
    /// and records the answer, and in normal mode moves on or ends the game.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;
        GameManager_ZapZapMath.JsonAnswer userAnswer = new GameManager_ZapZapMath.JsonAnswer();
        

		submitcoll.enabled = false;
		resetcoll.enabled = false;

		ResponseQuestion_P153 _currentQuestion = GetCurrentQuestion();
		// Setting submit stops Update's countdown, and the hint hand stays off for the rest of the
		// question.
		submit = true;
		handbool = false;
		hand.SetActive (false);
		// Two-part: the answer is correct when patty / greens equals ratio1 / ratio3 exactly as
		// floats. For example, 1 : 2 with counts 2 and 4 gives 0.5 on both sides. Any zero count
		// fails.
		if (_currentQuestion.cheese == "0")
		{
			float idealRatio = float.Parse(_currentQuestion.patty) / float.Parse(_currentQuestion.greens);
			float actualRatio = ratio1 / ratio3;
			Debug.Log(idealRatio);
			Debug.Log(actualRatio);
			if (idealRatio == actualRatio)
			{
				isAnswerCorrect = true;
			}

			if (ratio1==0||ratio3==0)
			{
				isAnswerCorrect = false;
			}
		}
		else
		{
			//A to B
			float idealRatio = float.Parse(_currentQuestion.patty) / float.Parse(_currentQuestion.greens);
			// Three-part: all three pairwise ratios must match. Target 1 : 2 : 3 with counts 2, 4
			// and 6 gives 0.5, 1/3 and 2/3 on both sides. Again, any zero count fails.
			float actualRatio = ratio1 / ratio2;
			Debug.Log("A to B  " + idealRatio.ToString() + " , " + actualRatio.ToString());
			//A To C
			float idealRatio2 = float.Parse(_currentQuestion.patty) / float.Parse(_currentQuestion.cheese);
			float actualRatio2 = ratio1 / ratio3;
			Debug.Log("A to C  " + idealRatio2.ToString() + " , " + actualRatio2.ToString());
			//B to C
			float idealRatio3 = float.Parse(_currentQuestion.greens) / float.Parse(_currentQuestion.cheese);
			float actualRatio3 = ratio2 / ratio3;
			Debug.Log("B to C  " + idealRatio3.ToString() + " , " + actualRatio3.ToString());
			if (idealRatio == actualRatio && idealRatio2 == actualRatio2 && idealRatio3 == actualRatio3)
			{
				isAnswerCorrect = true;
			}
			if (ratio1==0||ratio2==0||ratio3==0)
			{
				isAnswerCorrect = false;
			}
		}
		// Slot buttons are disabled so nothing can be added after judging.
		ing1coll.enabled = false;
		ing2coll.enabled = false;
		ing3coll.enabled = false;

        // The top bun lands at -250 + 50 per item, so 4 items give -50; an empty stack uses -220
        // instead. The next wait covers its fall plus half a second.
        topburger.from = topburger.transform.localPosition;
		topburger.to = new Vector3 (0, -250 + IngredientsOnBurger.Count * 50, 0);
		if (IngredientsOnBurger.Count==0) 
		{
			topburger.to = new Vector3 (0, -220, 0);
		}
		topburger.ResetToBeginning ();
		topburger.PlayForward ();

        yield return new WaitForSeconds(topburger.duration + 0.5f);

        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip);

            IncreaseUserCorrectCount();
            // Score is the correct count times 1000, so the third correct answer sets "3000".
            SetUserScore((GetUserCorrectCount() * 1000).ToString());
            ShowCorrect();

            userAnswer.correct = "1";
            userAnswer.question_id = _currentQuestion.id;
            // The recorded answer lists all three counts, or only slots 1 and 3 in a two-part
            // question.
            userAnswer.answer = ratio1 + " : " + ratio2 + " : " + ratio3;
			if(_currentQuestion.cheese == "0")
			{
				userAnswer.answer = ratio1 + "  : " + ratio3;
			}
            AddUserAnswerIntoList(userAnswer);
        }
        else
        {
            // Wrong answers wait 1.5 seconds after the wrong feedback before recording, then show
            // the correct-answer panel.
            GetSoundManager().PlaySoundEffect(losingSoundClip);

            ShowWrong();

            yield return new WaitForSeconds(1.5f);

            userAnswer.correct = "0";
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = ratio1 + " : " + ratio2 + " : " + ratio3;
			if(_currentQuestion.cheese == "0")
			{
				userAnswer.answer = ratio1 + "  : " + ratio3;
			}
			AddUserAnswerIntoList(userAnswer);

			// The correct-answer labels show the target parts in the same slots the player filled.
			if(_currentQuestion.cheese == "0")
			{
				showcorrectratio1.text = _currentQuestion.patty;
				showcorrectratio3.text = _currentQuestion.greens;
			}
			else
			{
				showcorrectratio1.text = _currentQuestion.patty;
				showcorrectratio2.text = _currentQuestion.greens;
				showcorrectratio3.text = _currentQuestion.cheese;
			}

			yield return new WaitForSeconds(1.45f);

			// Hide wrong display activate correct display
			correctAnsDisplay.panel.gameObject.SetActive(true);
			// The panel slides in from x 2000 to 0, holds for its tween time plus 2.25 seconds,
			// then slides out to -2000 and is hidden.
			correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
			correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

			yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration+0.25f);

			yield return new WaitForSeconds(2f);

			correctAnsDisplay.corrAnsUi_TweenPos().from =  Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

			yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);

			correctAnsDisplay.panel.gameObject.SetActive(false);
		}

        yield return new WaitForSeconds(0.5f);

        // Normal mode pauses a fixed 1.5 seconds. Adaptive mode polls each frame until the
        // manager's feedback animation finishes.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // In adaptive mode the coroutine ends after this call, without calling NextQuestion or
        // EndGame.
        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
        if (GameSetting.IsNormalGameMode())
        {
            yield return StartCoroutine(UpdateUserScore());
            // In accuracy mode a wrong answer resets the correct count and ends the game;
            // otherwise play moves to the next question.
            if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                ResetUserCorrectCount();
                EndGame();
            }
            else
            {
                NextQuestion();
            }
        }
	}
    /// <summary>
    /// The tutorial's two-part burger is judged from slots 1 and 3 as in
    /// RunAnimationOfSubmittingAnswer: a right answer ends the tutorial, a wrong one returns to
    /// tutorial step 1 and reloads the question.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        // The result comes from the counts at submit time, before any yield. && skips the division
        // when a count is zero.
        ResponseQuestion_P153 _currentQuestion = GetCurrentQuestion();
        bool isAnswerCorrect = ratio1 != 0 && ratio3 != 0 && float.Parse(_currentQuestion.patty) / float.Parse(_currentQuestion.greens) == ratio1 / ratio3;

        yield return null;
        yield return new WaitForSeconds(0.1f);
        submit = true;

        if (isAnswerCorrect)
        {
			GetSoundManager().PlaySoundEffect(winningSoundClip);
            yield return new WaitForSeconds(3f);

            ShowCorrect();

            yield return new WaitForSeconds(2.5f);

            Debug.Log("tutorialcomplete");
            yield return new WaitForSeconds(0.5f);
            NextQuestion();
            // tutorialIndex 8 makes GoToNextTutorialStep show step 8. If the list holds eight or
            // fewer steps, it starts the game and initializes a question instead.
            tutorialIndex = 8;
            GoToNextTutorialStep();
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip);

            ShowWrong();

            yield return new WaitForSeconds(2.5f);

            yield return new WaitForSeconds(0.5f);
            // Showing step 1 leaves tutorialIndex at 2 before the question is rebuilt.
            tutorialIndex = 1;
            GoToNextTutorialStep();
            RunNextQuestionAnimation();
        }
    }

    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Does nothing outside tutorial status. It hides every step object, shows the one at
    /// tutorialIndex and advances the index. Once the index reaches the list's end, it calls
    /// StartGame and then InitializeQuestion instead; with five steps, index 5 starts the game.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            foreach (GameObject tutorialStepObject in tutorialStepObjectList)
            {
                tutorialStepObject.SetActive(false);
            }

            if (tutorialIndex < tutorialStepObjectList.Count)
            {
                tutorialStepObjectList[tutorialIndex].SetActive(true);
            }
            else
            {
                Debug.Log(tutorialIndex.ToString() +"gg");
                StartGame();
                InitializeQuestion();
            }

            tutorialIndex++;
        }
    }
    /// <summary>
    /// Top-level JSON shape wrapping the payload's data object.
    /// </summary>
    public class JsonResponse_P153 : JsonResponse
    {
        public ResponseData_P153 data { get; set; }
    }

    /// <summary>
    /// questions is the flat list that normal mode indexes directly; all_questions groups questions
    /// by difficulty for adaptive mode.
    /// </summary>
    public class ResponseData_P153 : ResponseData
    {
        public List<ResponseQuestion_P153> questions { get; set; }
        public List<ResponseQuestion_P153_Question> all_questions { get; set; }
    }

    /// <summary>
    /// One difficulty group. Its difficulty string is parsed as an integer in
    /// DeserializeObjectFromJson and matched as text in GetQuestions.
    /// </summary>
    public class ResponseQuestion_P153_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P153> questions { get; set; }
    }

    /// <summary>
    /// Ratio parts and preset counts arrive as strings and go through int.Parse or float.Parse
    /// where used. A cheese value of "0" marks a two-part question judged on patty : greens. The
    /// preset fields count the ingredients reset places before the player starts.
    /// </summary>
    public class ResponseQuestion_P153 : ResponseQuestion
    {
        public string patty;
        public string greens;
        public string cheese;
        public string preset_patty;
        public string preset_greens;
        public string preset_cheese;
    }
}
