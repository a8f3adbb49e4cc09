/*
 * Runs a fraction pizza-topping round. Each question gives a slice count and up to three topping
 * numerators, and the player must place exactly that many of each topping on the matching pizza
 * before a baking sequence shows success or failure. JSON is deserialized into the nested response
 * types. InitializeQuestion then picks the question for the current mode (tutorial, dummy list,
 * normal flat list or adaptive difficulty bucket), lays out the board by difficulty and stores the
 * three required counts. On submit, a coroutine counts topping sprites by name on the active
 * pizza, compares them with those counts, plays the bake, records the answer and then advances or
 * ends an accuracy round. The pepperoni, pickle and mushroom fields and the three Require fields
 * carry state from InitializeQuestion to the submit coroutines, while a separate tutorial path
 * walks tutorialStepObjectList using tutorialIndex.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Game manager for the pizza fraction game, built on the base class's lifecycle overrides. Its
/// public fields are Unity-serialized scene references that this class reads, positions, tweens and
/// toggles.
/// </summary>
public class GameManager_P263_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Top-level JSON shape. Newtonsoft fills data from the response, and GetQuestionResponseData
    /// hands it back to the base class typed as ResponseData.
    /// </summary>
    [System.Serializable]
    public class JsonResponse_P263 : JsonResponse
    {
        public ResponseData_P263 data { get; set; }
    }

    /// <summary>
    /// Holds the questions in two forms. all_questions groups them by difficulty for adaptive
    /// learning, while questions is the flat list that normal mode indexes by the current question
    /// index.
    /// </summary>
    [System.Serializable]
    public class ResponseData_P263 : ResponseData
    {
        public List<ResponseQuestion_P263_Question> all_questions { get; set; }
        public List<ResponseQuestion_P263> questions { get; set; }
    }

    /// <summary>
    /// One difficulty bucket. difficulty is a numeric string: DeserializeObjectFromJson parses it
    /// with int.Parse, and GetQuestions matches it by plain string equality against the adaptive
    /// level's ToString(), so level 3 finds "3" but not "03".
    /// </summary>
    [System.Serializable]
    public class ResponseQuestion_P263_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P263> questions { get; set; }
    }

    /// <summary>
    /// One question. The question field holds the slice count as a string, and InitializeQuestion
    /// handles only "2", "3", "4", "6" and "8". The answer options are numerators that become the
    /// required topping counts, with the mapping depending on difficulty.
    /// </summary>
    [System.Serializable]
    public class ResponseQuestion_P263 : ResponseQuestion
    {
        /// <summary>
        /// First numerator. In the tutorial and at level 1 it becomes PickleRequire; at levels 2 to
        /// 5 it becomes PepperoniRequire.
        /// </summary>
        public string answer_option_1;
        /// <summary>
        /// Second numerator. It becomes PickleRequire at levels 2 to 5 and is not read at level 1.
        /// </summary>
        public string answer_option_2;
        /// <summary>
        /// Third numerator. It becomes MushroomRequire and is read only at levels 4 and 5.
        /// </summary>
        public string answer_option_3;
    }

    // Reference to Json Response
    JsonResponse_P263 questionData = null;
    /// <summary>
    /// Filled only by GenerateDummyQuestions. GetCurrentQuestion reads it when useDummyData is set,
    /// indexing it by the current question index.
    /// </summary>
    List<ResponseQuestion_P263> dummyQuestionList = null;
    /// <summary>
    /// Tutorial overlays, shown one at a time by GoToNextTutorialStep. The tutorial submit
    /// coroutine hides entry 1 directly, so the list needs at least two entries.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    /// <summary>
    /// Next tutorial overlay to show. GoToNextTutorialStep shows this entry and then advances the
    /// index while still in tutorial status, so after each call it already points one past the
    /// visible step.
    /// </summary>
    private int tutorialIndex = 0;

    /// <summary>
    /// Scratch list reused for whichever slices are being reset, counted or tinted. Each use first
    /// empties it with RemoveAll(mine) and then adds the slices it needs.
    /// </summary>
    private List<UI2DSprite> pizza = new List<UI2DSprite>();
    /// <summary>
    /// Order-display pizzas, one list per slice count. InitializeQuestion reads indices 0 to 7 of
    /// every list, so each list must hold at least eight entries, and it paints the required
    /// topping pattern into their leading entries.
    /// </summary>
    public List<UI2DSprite> managerpizza2 = new List<UI2DSprite>();
    public List<UI2DSprite> managerpizza3 = new List<UI2DSprite>();
    public List<UI2DSprite> managerpizza4 = new List<UI2DSprite>();
    public List<UI2DSprite> managerpizza6 = new List<UI2DSprite>();
    public List<UI2DSprite> managerpizza8 = new List<UI2DSprite>();
    public AudioClip bakepizza;
    public UILabel myscore;
    public AudioClip clicksound;
    /// <summary>
    /// The player's pizza slices, one field per slice of each size. The submit coroutines read
    /// their sprite names to count toppings, and pizzareset sets them back to the blank sprites
    /// below.
    /// </summary>
    public UI2DSprite pizza2_1;
    public UI2DSprite pizza2_2;
    public UI2DSprite pizza3_1;
    public UI2DSprite pizza3_2;
    public UI2DSprite pizza3_3;
    public UI2DSprite pizza4_1;
    public UI2DSprite pizza4_2;
    public UI2DSprite pizza4_3;
    public UI2DSprite pizza4_4;
    public UI2DSprite pizza6_1;
    public UI2DSprite pizza6_2;
    public UI2DSprite pizza6_3;
    public UI2DSprite pizza6_4;
    public UI2DSprite pizza6_5;
    public UI2DSprite pizza6_6;
    public UI2DSprite pizza8_1;
    public UI2DSprite pizza8_2;
    public UI2DSprite pizza8_3;
    public UI2DSprite pizza8_4;
    public UI2DSprite pizza8_5;
    public UI2DSprite pizza8_6;
    public UI2DSprite pizza8_7;
    public UI2DSprite pizza8_8;
    /// <summary>
    /// Blank slice sprite for each pizza size. pizzareset uses these on the player's slices, and
    /// level 1 uses them to clear the order-display slices.
    /// </summary>
    public Sprite pizza2reset;
    public Sprite pizza3reset;
    public Sprite pizza4reset;
    public Sprite pizza6reset;
    public Sprite pizza8reset;
    /// <summary>
    /// Root object of each pizza size. InitializeQuestion activates only the one matching the
    /// question's slice count, and pizzareset replays the scale tween of whichever root is active
    /// in the hierarchy.
    /// </summary>
    public GameObject pizza2;
    public GameObject pizza3;
    public GameObject pizza4;
    public GameObject pizza6;
    public GameObject pizza8;
    public TweenScale pizza2twscale;
    public TweenScale pizza3twscale;
    public TweenScale pizza4twscale;
    public TweenScale pizza6twscale;
    public TweenScale pizza8twscale;
    public GameObject chooseIng1;
    public GameObject chooseIng2;
    public GameObject chooseIng3;
    public GameObject questionboard;
    public Animator manageranim;
    public Animator pizzaplateanim;
    /// <summary>
    /// Tutorial highlight tweens. GoToNextTutorialStep returns their scale to 1 and enables only
    /// the ones belonging to the step it shows.
    /// </summary>
    public TweenScale t1_1scale;
    public TweenScale t1_2scale;
    public TweenScale t1_3scale;
    public TweenScale t1_4scale;
    public TweenScale t2_1scale;
    public TweenPosition t1_1pos;
    public TweenPosition spoontween;
    /// <summary>
    /// Per-topping icons and fraction widgets on the question board. InitializeQuestion shows one,
    /// two or three of each by difficulty and moves them into matching columns.
    /// </summary>
    public UI2DSprite QuestionIngrediant1;
    public UI2DSprite QuestionIngrediant2;
    public UI2DSprite QuestionIngrediant3;
    public GameObject QuestionFraction1;
    public GameObject QuestionFraction2;
    public GameObject QuestionFraction3;
    public GameObject seperateline1;
    public GameObject seperateline2;
    /// <summary>
    /// Fraction labels on the board. Every Bot label gets the slice count, and the submit
    /// coroutines later compare fraction1Bot.text to decide which pizza to count and tint.
    /// </summary>
    public UILabel fraction1Top;
    public UILabel fraction1Bot;
    public UILabel fraction2Top;
    public UILabel fraction2Bot;
    public UILabel fraction3Top;
    public UILabel fraction3Bot;
    /// <summary>
    /// Bake-effect tweens. The submit coroutines reset and play them together once the pizza has
    /// moved into the furnace, and they run the same way whether the answer was right or wrong.
    /// </summary>
    public TweenScale smoke1scale;
    public TweenScale smoke2scale;
    public TweenPosition smoke1pos;
    public TweenPosition smoke2pos;
    public TweenPosition furnacerumble;
    public TweenPosition piizainout;
    public TweenPosition newfurnacetweenpos;
    public TweenPosition temptweenpos;
    public TweenPosition slingshottwpos;
    public TweenPosition ingredientselecttwpos;
    public Camera cam;
    public BoxCollider2D resetcollider;
    public BoxCollider2D submitcollider;
    public CircleCollider2D projectilecollider;
    public TweenPosition PizzaCook;
    public GameObject cookinglight;
    public GameObject pizzaspoon;
    public projectile_AL ingredient;
    public GameObject slingshot;
    public GameObject smokeparticles;
    public GameObject tutorialsucess;
    public GameObject failsmoke;
    public GameObject ballhandler;
    /// <summary>
    /// While true, Update turns the slingshot toward the pointer each frame. InitializeQuestion
    /// sets it to true.
    /// </summary>
    public bool gameok;
    public Animator hand;
    public UIPanel handpanel;
    /// <summary>
    /// Idle timer for the hint hand. It runs only while handbool is true, Update enables handpanel
    /// once the threshold passes, and the submit coroutine stops it and hides the panel.
    /// </summary>
    public float handtimer;
    public bool handbool;
    public CorrectAnswerDisplay correctAnsDisplay;
    /// <summary>
    /// Correct-answer fraction displays, filled with the slice count and numerators of the current
    /// question. InitializeQuestion puts them back at their default x positions on every question
    /// before the level branch moves or hides them.
    /// </summary>
    public GameObject showcorrect1;
    public GameObject showcorrect2;
    public GameObject showcorrect3;
    public UILabel correcttop1;
    public UILabel correcttop2;
    public UILabel correcttop3;
    public UILabel correctbot1;
    public UILabel correctbot2;
    public UILabel correctbot3;
    /// <summary>
    /// Topping counts found on the player's pizza at submit time. Only InitializeQuestion zeroes
    /// them, and the submit coroutines only add to them, so the counts are exact only for the first
    /// submission after a board is set up.
    /// </summary>
    private int pepperoni;
    private int pickle;
    private int mushroom;
    /// <summary>
    /// Required counts for the current question, parsed from the answer options in
    /// InitializeQuestion. Toppings a level does not use are set to 0, so any of that topping on
    /// the pizza makes the answer wrong.
    /// </summary>
    private int PepperoniRequire;
    private int PickleRequire;
    private int MushroomRequire;
    public GameObject transition;
    /// <summary>
    /// Set once the tutorial finishes through its wrong-answer path. While it is true,
    /// GoToNextTutorialStep hides the overlay it has just shown. OnStart clears it.
    /// </summary>
    private bool playedtutorial = false;


    #region Abstract Implementations

    /// <summary>
    /// Parses the response into questionData. In adaptive mode it also reports how many questions
    /// each difficulty holds: buckets "1" with 10 questions and "2" with 8 give {1: 10, 2: 8}. A
    /// non-numeric difficulty makes int.Parse throw, and a repeated difficulty makes Dictionary.Add
    /// throw.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        this.questionData = JsonConvert.DeserializeObject<JsonResponse_P263>(jsonString);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                // Only the online setup depends on the connection. The per-difficulty totals below
                // are sent in both online and offline adaptive play.
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }
            
            var difficultyDictionary = new Dictionary<int, int>();
            int amountOfDifficultiesList = questionData.data.all_questions.Count;
            for (int i = 0; i < amountOfDifficultiesList; i++)
            {
                // The key is the parsed difficulty and the value is the number of questions in
                // that bucket.
                difficultyDictionary.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(difficultyDictionary);
        }
    }

    /// <summary>
    /// Returns the question list of the first bucket whose difficulty string equals the argument,
    /// or null when none matches. GetCurrentQuestion indexes the result straight away, so every
    /// adaptive level that can occur needs a bucket.
    /// </summary>
    List<ResponseQuestion_P263> GetQuestions(string difficulty)
    {
        int audioTypeCount = questionData.data.all_questions.Count;

        for (int i = 0; i < audioTypeCount; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }

        return null;
    }


    /// <summary>
    /// Base-class access to the parsed data. DeserializeObjectFromJson must have run first, or
    /// questionData is still null.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return this.questionData.data;
    }

    /// <summary>
    /// Chooses the question by priority: tutorial, then dummy data, then normal mode's flat list,
    /// then the adaptive bucket for the current level. The tutorial case builds a fixed question of
    /// 3 slices with numerator 2, which InitializeQuestion turns into 2/3 pickle. The submit
    /// coroutine calls this again, so the question index must not change between setup and
    /// submission.
    /// </summary>
    protected ResponseQuestion_P263 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            ResponseQuestion_P263 _response = new ResponseQuestion_P263();
            _response.question = "3";
            _response.answer_option_1 = "2";
            _response.difficulty = "1";
            return _response;

        }

        if (useDummyData)
        {
            return this.dummyQuestionList[GetCurrentQuestionIndex()];
        }

        if (GameSetting.IsNormalGameMode())
        {
            // Normal mode indexes the flat list directly, so the current index must stay below its
            // Count.
            return this.questionData.data.questions[GetCurrentQuestionIndex()];
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // For example, level 2 looks up bucket "2", and the manager's question index must be
            // within that bucket's list.
            int difficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
            List<ResponseQuestion_P263> questionList = GetQuestions(difficultyLevel.ToString());
            int questionListIdx = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
            ResponseQuestion_P263 _question = questionList[questionListIdx];

            return _question;
        }

        // Reached only when no mode check matched. It returns the same fixed 3-slice question as
        // the tutorial.
        return new ResponseQuestion_P263() { question = "3", answer_option_1 = "2", difficulty = "1" };
    }

    /// <summary>
    /// Predicate for List.RemoveAll. The implicit bool of a UnityEngine.Object is true for a live
    /// object, so RemoveAll(mine) drops every live sprite and leaves only destroyed entries, if
    /// any.
    /// </summary>
    static bool mine(UI2DSprite s)
    {
        return s;
    }

    /// <summary>
    /// Clears the tutorial-finished flag, starts the background music and initializes the scene's
    /// voice-over bundle manager.
    /// </summary>
    protected override void OnStart()
    {
        playedtutorial = false;
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
    }

    /// <summary>
    /// In adaptive mode, registers InitializeQuestion as the manager's callback for both a new
    /// question and a replayed one, so the board is rebuilt by the same path either way.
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
        this.InitializeQuestion();
    }

    protected override void OnGameEnded()
    {

    }

    /// <summary>
    /// Resets the whole board and lays it out for the current question. All pizza roots are
    /// switched off before resetpizza runs. The slice count then turns on one pizza and its order
    /// display, and the level branch chooses which fraction widgets show and sets the three Require
    /// counts. It ends by restarting the hint-hand timer and, in adaptive mode, telling the manager
    /// the question is ready.
    /// </summary>
    protected override void InitializeQuestion()
    {
        gameok = true;
        newfurnacetweenpos.gameObject.SetActive(false);
        smokeparticles.SetActive(false);
        failsmoke.SetActive(false);
        ballhandler.SetActive(true);
        // Puts the correct-answer displays, the spoon and the board back in their default spots.
        // Levels 2 and 3 then move the first two displays again.
        showcorrect1.transform.localPosition = new Vector3(-143,0,0);
        showcorrect2.transform.localPosition = new Vector3(51, 0, 0);
        showcorrect3.transform.localPosition = new Vector3(252, 0, 0);
        pizzaspoon.transform.localPosition = new Vector3(0, -1332, 0);
        questionboard.transform.localPosition = new Vector3(0, 412, 0);
        // The pizza slides in from x -1600 to 0. Setting from and to before ResetToBeginning makes
        // the tween restart from off-screen every time.
        piizainout.from.Set(-1600, 0, 0);
        piizainout.to.Set(0, 0, 0);
        piizainout.ResetToBeginning();
        piizainout.PlayForward();
        // Read once here, and every later step in this method uses this same question.
        ResponseQuestion_P263 _currentQuestion = this.GetCurrentQuestion();
        resetcollider.enabled = true;
        submitcollider.enabled = true;
        projectilecollider.enabled = true;
        pizza2.SetActive(false);
        pizza3.SetActive(false);
        pizza4.SetActive(false);
        pizza6.SetActive(false);
        pizza8.SetActive(false);
        // StartCoroutine runs pizzareset up to its first yield immediately. At that point all five
        // roots were just deactivated, so none of its scale tweens restart. The click still plays
        // now, and the slices are reset 0.5 s later, after the chosen pizza has been reactivated
        // below.
        resetpizza();
        pepperoni = 0;
        pickle = 0;
        mushroom = 0;

        manageranim.Play("New State");

        // Hides every order-display slice before the chosen size's list is shown again.
        for (int i = 0; i < 8; i++)
        {
            managerpizza2[i].gameObject.SetActive(false);
            managerpizza3[i].gameObject.SetActive(false);
            managerpizza4[i].gameObject.SetActive(false);
            managerpizza6[i].gameObject.SetActive(false);
            managerpizza8[i].gameObject.SetActive(false);
        }

        // Snaps the slingshot and ingredient picker back to their tween start points. The submit
        // coroutines replay those tweens from there.
        slingshottwpos.transform.localPosition = slingshottwpos.from;
        ingredientselecttwpos.transform.localPosition = ingredientselecttwpos.from;
        ballhandler.transform.SetParent(ingredient.panelgame.transform);
        
        // All three denominators show the slice count. Any value other than "2", "3", "4", "6" or
        // "8" leaves every pizza hidden, and the submit coroutine then scores the answer as wrong.
        fraction1Bot.text = _currentQuestion.question;
        fraction2Bot.text = _currentQuestion.question;
        fraction3Bot.text = _currentQuestion.question;
        if(_currentQuestion.question == "2")
        {
            pizza2.SetActive(true);
            foreach(UI2DSprite managerpizza in managerpizza2)
            {
                managerpizza.gameObject.SetActive(true);
            }
        }
        if (_currentQuestion.question == "3")
        {
            pizza3.SetActive(true);
            foreach (UI2DSprite managerpizza in managerpizza3)
            {
                managerpizza.gameObject.SetActive(true);
            }
        }
        if (_currentQuestion.question == "4")
        {
            pizza4.SetActive(true);
            foreach (UI2DSprite managerpizza in managerpizza4)
            {
                managerpizza.gameObject.SetActive(true);
            }
        }
        if (_currentQuestion.question == "6")
        {
            pizza6.SetActive(true);
            foreach (UI2DSprite managerpizza in managerpizza6)
            {
                managerpizza.gameObject.SetActive(true);
            }
        }
        if (_currentQuestion.question == "8")
        {
            pizza8.SetActive(true);
            foreach (UI2DSprite managerpizza in managerpizza8)
            {
                managerpizza.gameObject.SetActive(true);
            }
        }
        // Clears the loaded ingredient and hides it until the player picks one.
        ingredient.GetComponent<UI2DSprite>().sprite2D = null;
        ingredient.gameObject.SetActive(false);
        // The layout branch is chosen by tutorial status first and then by the adaptive manager's
        // current level, which is read in every game mode. For a level outside 1 to 5 no branch
        // runs, so the Require counts and the layout keep the previous question's values.
        if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            chooseIng1.SetActive(false);
            chooseIng3.SetActive(false);
            chooseIng2.SetActive(true);
            QuestionIngrediant1.gameObject.SetActive(false);
            QuestionIngrediant2.gameObject.SetActive(true);
            QuestionIngrediant3.gameObject.SetActive(false);
            seperateline1.SetActive(false);
            seperateline2.SetActive(false);
            QuestionFraction1.SetActive(false);
            QuestionFraction2.SetActive(true);
            QuestionFraction3.SetActive(false);

            // The tutorial uses one topping, which goes into fraction 2 and becomes PickleRequire.
            // With the fixed question this is 2 of 3, so slices 0 and 1 of every order-display
            // list get the filled sprite.
            fraction2Top.text = _currentQuestion.answer_option_1;
            QuestionFraction1.transform.localPosition = new Vector3(-170, QuestionFraction1.transform.localPosition.y, 0);
            // Fraction 2 takes fraction 1's y so both widgets stay on one line.
            QuestionFraction2.transform.localPosition = new Vector3(44.4f, QuestionFraction1.transform.localPosition.y, 0);
            seperateline1.transform.localPosition = new Vector3(-100, seperateline1.transform.localPosition.y, 0);

            // Parsed back from the label just written, so answer_option_1 must be an integer
            // string or int.Parse throws.
            PickleRequire = int.Parse(fraction2Top.text);
            PepperoniRequire = 0;
            MushroomRequire = 0;

            for (int i = 0; i < PickleRequire; i++)
            {
                managerpizza2[i].sprite2D = ingredient.filled2pizzafrac2;
                managerpizza3[i].sprite2D = ingredient.filled2pizzafrac3;
                managerpizza4[i].sprite2D = ingredient.filled2pizzafrac4;
                managerpizza6[i].sprite2D = ingredient.filled2pizzafrac6;
                managerpizza8[i].sprite2D = ingredient.filled2pizzafrac8;
            }
        }
        else if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
        {
            // Level 1 uses the single-topping tutorial layout but also fills the second
            // correct-answer display. It blanks every order-display slice before painting the
            // required ones.
            chooseIng1.SetActive(false);
            chooseIng3.SetActive(false);
            chooseIng2.SetActive(true);
            QuestionIngrediant1.gameObject.SetActive(false);
            QuestionIngrediant2.gameObject.SetActive(true);
            QuestionIngrediant3.gameObject.SetActive(false);
            showcorrect1.SetActive(false);
            showcorrect2.SetActive(true);
            showcorrect3.SetActive(false);
            correctbot2.text = _currentQuestion.question;
            correcttop2.text = _currentQuestion.answer_option_1;
            seperateline1.SetActive(false);
            seperateline2.SetActive(false);
            QuestionFraction1.SetActive(false);
            QuestionFraction2.SetActive(true);
            QuestionFraction3.SetActive(false);
            
            fraction2Top.text = _currentQuestion.answer_option_1;
            QuestionFraction1.transform.localPosition = new Vector3(-170, QuestionFraction1.transform.localPosition.y, 0);
            QuestionFraction2.transform.localPosition = new Vector3(44.4f, QuestionFraction1.transform.localPosition.y, 0);
            seperateline1.transform.localPosition = new Vector3(-100, seperateline1.transform.localPosition.y, 0);

            PickleRequire = int.Parse(fraction2Top.text);
            PepperoniRequire = 0;
            MushroomRequire = 0;

            // Blanking every order slice first means slices painted for an earlier, larger
            // requirement do not stay filled.
            foreach (UI2DSprite managerpizza in managerpizza2)
            {
                managerpizza.sprite2D = pizza2reset;
            }

            foreach (UI2DSprite managerpizza in managerpizza3)
            {
                managerpizza.sprite2D = pizza3reset;
            }

            foreach (UI2DSprite managerpizza in managerpizza4)
            {
                managerpizza.sprite2D = pizza4reset;
            }

            foreach (UI2DSprite managerpizza in managerpizza6)
            {
                managerpizza.sprite2D = pizza6reset;
            }

            foreach (UI2DSprite managerpizza in managerpizza8)
            {
                managerpizza.sprite2D = pizza8reset;
            }

            // Example: question "4" with option 1 "3" gives PickleRequire 3, so indices 0 to 2 of
            // each list get the filled sprite and index 3 stays blank.
            for (int i = 0; i < PickleRequire; i++)
            {                
                managerpizza2[i].sprite2D = ingredient.filled2pizzafrac2;
                managerpizza3[i].sprite2D = ingredient.filled2pizzafrac3;
                managerpizza4[i].sprite2D = ingredient.filled2pizzafrac4;
                managerpizza6[i].sprite2D = ingredient.filled2pizzafrac6;
                managerpizza8[i].sprite2D = ingredient.filled2pizzafrac8;
            }
        }
        else if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3)
        {
            // Levels 2 and 3 use two toppings, with option 1 as pepperoni and option 2 as pickle.
            // The first two ingredient buttons, fraction widgets and correct-answer displays move
            // into a two-column layout.
            chooseIng1.transform.localPosition = new Vector3(-65, 5, 0);
            chooseIng2.transform.localPosition = new Vector3(62, 5, 0);
            chooseIng1.SetActive(true);
            chooseIng3.SetActive(false);
            chooseIng2.SetActive(true);
            QuestionIngrediant1.gameObject.SetActive(true);
            QuestionIngrediant2.gameObject.SetActive(true);
            QuestionIngrediant3.gameObject.SetActive(false);
            showcorrect1.transform.localPosition = new Vector3(-81, 0, 0);
            showcorrect2.transform.localPosition = new Vector3(190, 0, 0);
            showcorrect1.SetActive(true);
            showcorrect2.SetActive(true);
            showcorrect3.SetActive(false);
            correctbot1.text = _currentQuestion.question;
            correcttop1.text = _currentQuestion.answer_option_1;
            correctbot2.text = _currentQuestion.question;
            correcttop2.text = _currentQuestion.answer_option_2;
            seperateline1.SetActive(true);
            seperateline2.SetActive(false);
            QuestionFraction1.SetActive(true);
            QuestionFraction2.SetActive(true);
            QuestionFraction3.SetActive(false);

            fraction1Top.text = _currentQuestion.answer_option_1;
            fraction2Top.text = _currentQuestion.answer_option_2;
            QuestionFraction1.transform.localPosition = new Vector3(-66, QuestionFraction1.transform.localPosition.y, 0);
            QuestionFraction2.transform.localPosition = new Vector3(148, QuestionFraction1.transform.localPosition.y, 0);
            seperateline1.transform.localPosition = new Vector3(3, seperateline1.transform.localPosition.y, 0);

            PepperoniRequire = int.Parse(fraction1Top.text);
            PickleRequire = int.Parse(fraction2Top.text);
            MushroomRequire = 0;

            // Order slices are painted in a fixed order: pickle from index 0, then pepperoni
            // directly after it. Example: question "6" with options "1" and "2" puts pickle at 0
            // and 1 and pepperoni at 2. The sum must not exceed the list length.
            for (int i = 0; i < PickleRequire; i++)
            {
                managerpizza2[i].sprite2D = ingredient.filled2pizzafrac2;
                managerpizza3[i].sprite2D = ingredient.filled2pizzafrac3;
                managerpizza4[i].sprite2D = ingredient.filled2pizzafrac4;
                managerpizza6[i].sprite2D = ingredient.filled2pizzafrac6;
                managerpizza8[i].sprite2D = ingredient.filled2pizzafrac8;

            }
            for (int i = PickleRequire; i < PepperoniRequire + PickleRequire; i++)
            {
                managerpizza2[i].sprite2D = ingredient.filled1pizzafrac2;
                managerpizza3[i].sprite2D = ingredient.filled1pizzafrac3;
                managerpizza4[i].sprite2D = ingredient.filled1pizzafrac4;
                managerpizza6[i].sprite2D = ingredient.filled1pizzafrac6;
                managerpizza8[i].sprite2D = ingredient.filled1pizzafrac8;
            }
        }
        else if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
        {
            // Levels 4 and 5 show all three toppings in three columns. Here the widgets get fixed
            // y values, whereas the other branches keep their current y.
            chooseIng1.SetActive(true);
            chooseIng3.SetActive(true);
            chooseIng2.SetActive(true);
            QuestionIngrediant1.gameObject.SetActive(true);
            QuestionIngrediant2.gameObject.SetActive(true);
            QuestionIngrediant3.gameObject.SetActive(true);
            seperateline1.SetActive(true);
            seperateline2.SetActive(true);
            QuestionFraction1.SetActive(true);
            QuestionFraction2.SetActive(true);
            QuestionFraction3.SetActive(true);
            showcorrect1.SetActive(true);
            showcorrect2.SetActive(true);
            showcorrect3.SetActive(true);
            correctbot1.text = _currentQuestion.question;
            correcttop1.text = _currentQuestion.answer_option_1;
            correctbot2.text = _currentQuestion.question;
            correcttop2.text = _currentQuestion.answer_option_2;
            correctbot3.text = _currentQuestion.question;
            correcttop3.text = _currentQuestion.answer_option_3;
            QuestionFraction1.transform.localPosition = new Vector3(-200, 118, 0);
            QuestionFraction2.transform.localPosition = new Vector3(44, 118, 0);
            QuestionFraction3.transform.localPosition = new Vector3(257, 118, 0);
            seperateline1.transform.localPosition = new Vector3(-100, 115, 0);
            seperateline2.transform.localPosition = new Vector3(105, 115, 0);
            chooseIng1.transform.localPosition = new Vector3(-126, -9.5f, 0);
            chooseIng2.transform.localPosition = new Vector3(0, -9.5f, 0);
            chooseIng3.transform.localPosition = new Vector3(126, -9.5f, 0);

            fraction1Top.text = _currentQuestion.answer_option_1;
            fraction2Top.text = _currentQuestion.answer_option_2;
            fraction3Top.text = _currentQuestion.answer_option_3;
            // Each numerator must parse as an integer, and together they must fit in the
            // order-display lists.
            PepperoniRequire = int.Parse(fraction1Top.text);
            PickleRequire = int.Parse(fraction2Top.text);
            MushroomRequire = int.Parse(fraction3Top.text);

            for (int i = 0; i < PickleRequire; i++)
            {
                managerpizza2[i].sprite2D = ingredient.filled2pizzafrac2;
                managerpizza3[i].sprite2D = ingredient.filled2pizzafrac3;
                managerpizza4[i].sprite2D = ingredient.filled2pizzafrac4;
                managerpizza6[i].sprite2D = ingredient.filled2pizzafrac6;
                managerpizza8[i].sprite2D = ingredient.filled2pizzafrac8;

            }
            for (int i = PickleRequire; i < PepperoniRequire + PickleRequire; i++)
            {
                managerpizza2[i].sprite2D = ingredient.filled1pizzafrac2;
                managerpizza3[i].sprite2D = ingredient.filled1pizzafrac3;
                managerpizza4[i].sprite2D = ingredient.filled1pizzafrac4;
                managerpizza6[i].sprite2D = ingredient.filled1pizzafrac6;
                managerpizza8[i].sprite2D = ingredient.filled1pizzafrac8;
            }
            // Mushroom follows pepperoni. Example: options "1", "2", "1" on an 8-slice pizza put
            // pickle at 0 and 1, pepperoni at 2 and mushroom at 3, and slices 4 to 7 keep whatever
            // sprite they had.
            for (int i = PepperoniRequire + PickleRequire; i < MushroomRequire+PepperoniRequire + PickleRequire; i++)
            {
                managerpizza2[i].sprite2D = ingredient.filled3pizzafrac2;
                managerpizza3[i].sprite2D = ingredient.filled3pizzafrac3;
                managerpizza4[i].sprite2D = ingredient.filled3pizzafrac4;
                managerpizza6[i].sprite2D = ingredient.filled3pizzafrac6;
                managerpizza8[i].sprite2D = ingredient.filled3pizzafrac8;
            }
        }       
        
        // Restarts the hint hand so that Update counts idle time from zero again.
        handtimer = 0;
        handbool = true;
        hand.SetBool("step1", true);
        hand.SetBool("step2", false);
        hand.Play("Step1");

        // Only adaptive mode is told the board is ready. This happens before the short intro
        // coroutine starts.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
        StartCoroutine(RunAnimationOfInitializingQuestion());
    }

    /// <summary>
    /// Builds the fixed tutorial question and then shows a tutorial step. With tutorialIndex at 0,
    /// this shows overlay 0 and leaves the index at 1.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        this.InitializeQuestion();
        this.GoToNextTutorialStep();
    }

    /// <summary>
    /// Builds the board before StartGame runs.
    /// </summary>
    protected override void ProceedToPlayingGame()
    {
        this.InitializeQuestion();
        this.StartGame();
    }

    /// <summary>
    /// Turns off the reset, submit and projectile colliders. InitializeQuestion turns them back on
    /// for the next board.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        resetcollider.enabled = false;
        submitcollider.enabled = false;
        projectilecollider.enabled = false;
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
    /// No separate transition runs here: the next board is simply rebuilt.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        this.InitializeQuestion();
    }

    /// <summary>
    /// Builds the five-entry list that GetCurrentQuestion reads when useDummyData is set. Because
    /// it is indexed by the current question index, that index must stay below five.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P263>();

        ResponseQuestion_P263 q = new ResponseQuestion_P263();
        q.id = "1";
        q.question = "1/3x2/6";
        q.answer = "2/18";
        q.difficulty = "1";
        dummyQuestionList.Add(q);

        ResponseQuestion_P263 q2 = new ResponseQuestion_P263();
        q2.id = "2";
        q2.question = "1/3x2/6";
        q2.answer = "2/18";
        q2.difficulty = "1";
        dummyQuestionList.Add(q2);

        ResponseQuestion_P263 q3 = new ResponseQuestion_P263();
        q3.id = "1";
        q3.question = "1/3x2/6";
        q3.answer = "2/18";
        q3.difficulty = "1";
        dummyQuestionList.Add(q3);

        ResponseQuestion_P263 q4 = new ResponseQuestion_P263();
        q4.id = "1";
        q4.question = "1/3x2/6";
        q4.answer = "2/18";
        q4.difficulty = "1";
        dummyQuestionList.Add(q4);

        ResponseQuestion_P263 q5 = new ResponseQuestion_P263();
        q5.id = "1";
        q5.question = "1/3x2/6";
        q5.answer = "2/18";
        q5.difficulty = "1";
        dummyQuestionList.Add(q5);
    }

    #endregion

    /// <summary>
    /// Each frame, aims the slingshot at the pointer and advances the hint hand's idle timer.
    /// </summary>
    private void Update()
    {
        if (gameok == true)
        {
            // Mathf.Atan2 gives radians, which are converted to degrees. With the pointer straight
            // above the slingshot the angle is 90, so the z rotation is 90 - 270 = -180; with the
            // pointer to the right it is 0 - 270 = -270.
            Vector2 mouse = cam.ScreenToWorldPoint(Input.mousePosition);
            float angle = Mathf.Atan2(mouse.y - slingshot.transform.position.y, mouse.x - slingshot.transform.position.x);
            float deg = Mathf.Rad2Deg * angle;
            slingshot.transform.rotation = Quaternion.Euler(0, 0, deg - 270);
        }
        if (handbool == true)
        {
            handtimer += Time.deltaTime;

            // Level 1 shows the hint after 5 s idle and any other level after 10 s. The timer then
            // restarts, so the panel is re-enabled every interval while handbool stays true. The
            // level comes from the adaptive manager in every mode.
            if (handtimer >= 5f && AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
            {
                handtimer = 0;
                handpanel.enabled = true;
            }
            else if (handtimer >= 10)
            {
                handtimer = 0;
                handpanel.enabled = true;
            }

        }
    }
    /// <summary>
    /// Starts the timed reset of the player's pizza. Each call runs its own coroutine, so calls
    /// made close together overlap.
    /// </summary>
    public void resetpizza()
    {
        StartCoroutine(pizzareset());
    }
    /// <summary>
    /// Advances the tutorial only while it is in tutorial status with tutorialIndex at 1, which is
    /// the value ProceedToGameTutorial leaves. At any other time the call does nothing.
    /// </summary>
    public void tutorial1done()
    {
        if(GetCurrentGameStatus() == GameStatus.TUTORIAL && tutorialIndex == 1)
        {
            GoToNextTutorialStep();
        }
    }
    /// <summary>
    /// Clears the player's pizza over about one second. It plays a click, pauses the plate
    /// animator, replays the scale tween on the active pizza, and after 0.5 s restores all 23
    /// slices to blank sprites and white colour. After another 0.5 s it resumes the animator.
    /// </summary>
    IEnumerator pizzareset()
    {
        GetSoundManager().PlaySoundEffect(clicksound, 1);
        pizzaplateanim.enabled = false;
        if (pizza2.activeInHierarchy == true)
        {
            pizza2twscale.ResetToBeginning();
            pizza2twscale.enabled = true;
        }
        if (pizza3.activeInHierarchy == true)
        {
            pizza3twscale.ResetToBeginning();
            pizza3twscale.enabled = true;
        }
        if (pizza4.activeInHierarchy == true)
        {
            pizza4twscale.ResetToBeginning();
            pizza4twscale.enabled = true;
        }
        if (pizza6.activeInHierarchy == true)
        {
            pizza6twscale.ResetToBeginning();
            pizza6twscale.enabled = true;
        }
        if (pizza8.activeInHierarchy == true)
        {
            pizza8twscale.ResetToBeginning();
            pizza8twscale.enabled = true;
        }
        yield return new WaitForSeconds(0.5f);
        pizza2_1.sprite2D = pizza2reset;
        pizza2_2.sprite2D = pizza2reset;
        pizza3_1.sprite2D = pizza3reset;
        pizza3_2.sprite2D = pizza3reset;
        pizza3_3.sprite2D = pizza3reset;
        pizza4_1.sprite2D = pizza4reset;
        pizza4_2.sprite2D = pizza4reset;
        pizza4_3.sprite2D = pizza4reset;
        pizza4_4.sprite2D = pizza4reset;
        pizza6_1.sprite2D = pizza6reset;
        pizza6_2.sprite2D = pizza6reset;
        pizza6_3.sprite2D = pizza6reset;
        pizza6_4.sprite2D = pizza6reset;
        pizza6_5.sprite2D = pizza6reset;
        pizza6_6.sprite2D = pizza6reset;
        pizza8_1.sprite2D = pizza8reset;
        pizza8_2.sprite2D = pizza8reset;
        pizza8_3.sprite2D = pizza8reset;
        pizza8_4.sprite2D = pizza8reset;
        pizza8_5.sprite2D = pizza8reset;
        pizza8_6.sprite2D = pizza8reset;
        pizza8_7.sprite2D = pizza8reset;
        pizza8_8.sprite2D = pizza8reset;
        // Rebuilds the scratch list with every slice of every size, so one loop clears the baked
        // or burnt tint left by the submit coroutines.
        pizza.RemoveAll(mine);
        pizza.Add(pizza2_1);
        pizza.Add(pizza2_2);
        pizza.Add(pizza3_1);
        pizza.Add(pizza3_2);
        pizza.Add(pizza3_3);
        pizza.Add(pizza4_1);
        pizza.Add(pizza4_2);
        pizza.Add(pizza4_3);
        pizza.Add(pizza4_4);
        pizza.Add(pizza6_1);
        pizza.Add(pizza6_2);
        pizza.Add(pizza6_3);
        pizza.Add(pizza6_4);
        pizza.Add(pizza6_5);
        pizza.Add(pizza6_6);
        pizza.Add(pizza8_1);
        pizza.Add(pizza8_2);
        pizza.Add(pizza8_3);
        pizza.Add(pizza8_4);
        pizza.Add(pizza8_5);
        pizza.Add(pizza8_6);
        pizza.Add(pizza8_7);
        pizza.Add(pizza8_8);
        foreach(UI2DSprite _pizza in pizza){
            _pizza.color = new Vector4(1, 1, 1, 1);
        }
        yield return new WaitForSeconds(0.5f);
        pizzaplateanim.enabled = true;
    }
    /// <summary>
    /// Started at the end of InitializeQuestion, it only yields one frame.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Scores the player's pizza, plays the outcome, records the answer and moves on. It counts
    /// topping sprites by name on the pizza whose size equals fraction1Bot.text, and the answer is
    /// correct only if all three counts equal the Require values exactly. Example: on a 4-slice
    /// pizza needing 1 pepperoni and 2 pickle, placing 1 and 2 is correct, while a third pickle or
    /// any mushroom makes it wrong.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();
        // The first yield delays the rest of the coroutine by one frame.
        yield return null;
        handbool = false;
        handtimer = 0;
        handpanel.enabled = false;
        // Read again here for its id. The required counts were stored when the board was built, so
        // both must come from the same question index.
        ResponseQuestion_P263 _currentQuestion = this.GetCurrentQuestion();
        GetSoundManager().PlaySoundEffect(clicksound, 1);
        // Replays the slingshot and ingredient-picker tweens from the start points
        // InitializeQuestion snapped them to.
        slingshottwpos.ResetToBeginning();
        slingshottwpos.enabled = true;
        ingredientselecttwpos.ResetToBeginning();
        ingredientselecttwpos.enabled = true;
        // Each size uses its own three sprite names for pepperoni, pickle and mushroom, and a
        // slice matching none of them adds nothing. The sprite's name is read on every slice, so
        // each slice needs a sprite assigned.
        if (fraction1Bot.text == "2")
        {
            pizza.RemoveAll(mine);
            pizza.Add(pizza2_1);
            pizza.Add(pizza2_2);
            foreach (UI2DSprite _pizza in pizza)
            {
                if (_pizza.sprite2D.name == "PizzaMaker-20")
                {
                    pepperoni += 1;
                }
                if (_pizza.sprite2D.name == "PizzaMaker-08")
                {
                    pickle += 1;
                }
                if (_pizza.sprite2D.name == "PizzaMaker-07")
                {
                    mushroom += 1;
                }
            }

            if (pepperoni == PepperoniRequire && pickle == PickleRequire && mushroom == MushroomRequire)
            {
                isAnswerCorrect = true;
            }
        }
        else if (fraction1Bot.text == "3")
        {
            pizza.RemoveAll(mine);
            pizza.Add(pizza3_1);
            pizza.Add(pizza3_2);
            pizza.Add(pizza3_3);
            foreach (UI2DSprite _pizza in pizza)
            {
                if (_pizza.sprite2D.name == "PizzaMaker-09")
                {
                    pepperoni += 1;
                }
                if (_pizza.sprite2D.name == "PizzaMaker-11")
                {
                    pickle += 1;
                }
                if (_pizza.sprite2D.name == "PizzaMaker-12")
                {
                    mushroom += 1;
                }
            }
            if (pepperoni == PepperoniRequire && pickle == PickleRequire && mushroom == MushroomRequire)
            {
                isAnswerCorrect = true;
            }
        }
        else if (fraction1Bot.text == "4")
        {
            pizza.RemoveAll(mine);
            pizza.Add(pizza4_1);
            pizza.Add(pizza4_2);
            pizza.Add(pizza4_3);
            pizza.Add(pizza4_4);
            foreach (UI2DSprite _pizza in pizza)
            {
                if (_pizza.sprite2D.name == "PizzaMaker-14")
                {
                    pepperoni += 1;
                }
                if (_pizza.sprite2D.name == "PizzaMaker-22")
                {
                    pickle += 1;
                }
                if (_pizza.sprite2D.name == "PizzaMaker-13")
                {
                    mushroom += 1;
                }
            }
            if (pepperoni == PepperoniRequire && pickle == PickleRequire && mushroom == MushroomRequire)
            {
                isAnswerCorrect = true;
            }
        }
        else if (fraction1Bot.text == "6")
        {
            pizza.RemoveAll(mine);
            pizza.Add(pizza6_1);
            pizza.Add(pizza6_2);
            pizza.Add(pizza6_3);
            pizza.Add(pizza6_4);
            pizza.Add(pizza6_5);
            pizza.Add(pizza6_6);
            foreach (UI2DSprite _pizza in pizza)
            {
                if (_pizza.sprite2D.name == "PizzaMaker-05")
                {
                    pepperoni += 1;
                }
                if (_pizza.sprite2D.name == "PizzaMaker-04")
                {
                    pickle += 1;
                }
                if (_pizza.sprite2D.name == "PizzaMaker-03")
                {
                    mushroom += 1;
                }
            }
            if (pepperoni == PepperoniRequire && pickle == PickleRequire && mushroom == MushroomRequire)
            {
                isAnswerCorrect = true;
            }
        }
        else if (fraction1Bot.text == "8")
        {
            pizza.RemoveAll(mine);
            pizza.Add(pizza8_1);
            pizza.Add(pizza8_2);
            pizza.Add(pizza8_3);
            pizza.Add(pizza8_4);
            pizza.Add(pizza8_5);
            pizza.Add(pizza8_6);
            pizza.Add(pizza8_7);
            pizza.Add(pizza8_8);
            foreach (UI2DSprite _pizza in pizza)
            {
                if (_pizza.sprite2D.name == "PizzaMaker-17")
                {
                    pepperoni += 1;
                }
                if (_pizza.sprite2D.name == "PizzaMaker-18")
                {
                    pickle += 1;
                }
                if (_pizza.sprite2D.name == "PizzaMaker-16")
                {
                    mushroom += 1;
                }
            }
            if (pepperoni == PepperoniRequire && pickle == PickleRequire && mushroom == MushroomRequire)
            {
                isAnswerCorrect = true;
            }
        }
        else
        {
            // A slice count other than the five handled ones always scores as wrong.
            isAnswerCorrect = false;
        }

        // On the correct path, ShowCorrect runs about 5.95 s after this point (0.5 + 0.7 + 1 + 2 +
        // 1.75). The board lifts away, the pizza moves into the furnace and bakes, the slices turn
        // warm yellow, and the correct count is raised after the first 0.5 s.
        if (isAnswerCorrect)
        {
            // Here the board leaves before the spoon moves; the wrong path moves the spoon first.
            TweenPosition.Begin(questionboard, 0.5f, new Vector3(0, 1200, 0));
            spoontween.ResetToBeginning();
            spoontween.enabled = true;
            yield return new WaitForSeconds(0.5f);
            IncreaseUserCorrectCount();
            newfurnacetweenpos.ResetToBeginning();
            newfurnacetweenpos.enabled = true;
            newfurnacetweenpos.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.7f);
            userAnswer.correct = "1";
            PizzaCook.ResetToBeginning();
            PizzaCook.PlayForward();
            yield return new WaitForSeconds(1f);
            cookinglight.SetActive(true);
            smoke1pos.ResetToBeginning();
            smoke1pos.enabled = true;
            smoke1pos.PlayForward();
            smoke2pos.ResetToBeginning();
            smoke2pos.enabled = true;
            smoke2pos.PlayForward();
            smoke1scale.ResetToBeginning();
            smoke1scale.PlayForward();
            smoke2scale.ResetToBeginning();
            smoke2scale.PlayForward();
            furnacerumble.ResetToBeginning();
            furnacerumble.PlayForward();
            GetSoundManager().PlaySoundEffect(bakepizza, 1);
            // The tint is applied by collecting the active size's slices again. pizzareset
            // restores white on the next board.
            if (fraction1Bot.text == "2")
            {
                pizza.RemoveAll(mine);
                pizza.Add(pizza2_1);
                pizza.Add(pizza2_2);
                foreach (UI2DSprite _pizza in pizza)
                {
                    _pizza.color = new Vector4(1, 0.925f, 0.506f, 1);
                }
            }
            else if (fraction1Bot.text == "3")
            {
                pizza.RemoveAll(mine);
                pizza.Add(pizza3_1);
                pizza.Add(pizza3_2);
                pizza.Add(pizza3_3);
                foreach (UI2DSprite _pizza in pizza)
                {
                    _pizza.color = new Vector4(1, 0.925f, 0.506f, 1);
                }
            }
            else if (fraction1Bot.text == "4")
            {
                pizza.RemoveAll(mine);
                pizza.Add(pizza4_1);
                pizza.Add(pizza4_2);
                pizza.Add(pizza4_3);
                pizza.Add(pizza4_4);
                foreach (UI2DSprite _pizza in pizza)
                {
                    _pizza.color = new Vector4(1, 0.925f, 0.506f, 1);
                }
            }
            else if (fraction1Bot.text == "6")
            {
                pizza.RemoveAll(mine);
                pizza.Add(pizza6_1);
                pizza.Add(pizza6_2);
                pizza.Add(pizza6_3);
                pizza.Add(pizza6_4);
                pizza.Add(pizza6_5);
                pizza.Add(pizza6_6);
                foreach (UI2DSprite _pizza in pizza)
                {
                    _pizza.color = new Vector4(1, 0.925f, 0.506f, 1);
                }
            }
            else if (fraction1Bot.text == "8")
            {
                pizza.RemoveAll(mine);
                pizza.Add(pizza8_1);
                pizza.Add(pizza8_2);
                pizza.Add(pizza8_3);
                pizza.Add(pizza8_4);
                pizza.Add(pizza8_5);
                pizza.Add(pizza8_6);
                pizza.Add(pizza8_7);
                pizza.Add(pizza8_8);
                foreach (UI2DSprite _pizza in pizza)
                {
                    _pizza.color = new Vector4(1, 0.925f, 0.506f, 1);
                }
            }
            yield return new WaitForSeconds(2f);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            cookinglight.SetActive(false);
            smokeparticles.SetActive(true);
            yield return new WaitForSeconds(1.75f);
            ShowCorrect();
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.correct = "1";
            // The recorded text combines the counts and the slice count, for example "pepperoni on
            // pizza 1/4, pickle on pizza 2/4, mushroom on pizza 0/4".
            userAnswer.answer = "pepperoni on pizza " + pepperoni + "/" + fraction1Bot.text + ", pickle on pizza " + pickle + "/" + fraction1Bot.text + ", mushroom on pizza " + mushroom + "/" + fraction1Bot.text;
            this.AddUserAnswerIntoList(userAnswer);

        }
        else
        {
            // The wrong path plays the same bake but turns the slices dark brown, lowers the board
            // to y 546 and calls ShowWrong about 5.75 s in. After 1.45 s more, the correct-answer
            // panel slides in from x 2000, holds for 2.25 s and slides out to x -2000 before it is
            // hidden.
            spoontween.ResetToBeginning();
            spoontween.enabled = true;
            yield return new WaitForSeconds(0.5f);
            TweenPosition.Begin(questionboard, 0.5f, new Vector3(0, 1200, 0));
            newfurnacetweenpos.ResetToBeginning();
            newfurnacetweenpos.enabled = true;
            newfurnacetweenpos.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            userAnswer.correct = "1";
            PizzaCook.ResetToBeginning();
            PizzaCook.PlayForward();
            yield return new WaitForSeconds(1f);
            cookinglight.SetActive(true);
            smoke1pos.ResetToBeginning();
            smoke1pos.enabled = true;
            smoke1pos.PlayForward();
            smoke2pos.ResetToBeginning();
            smoke2pos.enabled = true;
            smoke2pos.PlayForward();
            smoke1scale.ResetToBeginning();
            smoke1scale.PlayForward();
            smoke2scale.ResetToBeginning();
            smoke2scale.PlayForward();
            furnacerumble.ResetToBeginning();
            furnacerumble.PlayForward();
            GetSoundManager().PlaySoundEffect(bakepizza, 1);
            if (fraction1Bot.text == "2")
            {
                pizza.RemoveAll(mine);
                pizza.Add(pizza2_1);
                pizza.Add(pizza2_2);
                foreach (UI2DSprite _pizza in pizza)
                {
                    _pizza.color = new Vector4(0.270f, 0.227f, 0.075f, 1);
                }
            }
            else if (fraction1Bot.text == "3")
            {
                pizza.RemoveAll(mine);
                pizza.Add(pizza3_1);
                pizza.Add(pizza3_2);
                pizza.Add(pizza3_3);
                foreach (UI2DSprite _pizza in pizza)
                {
                    _pizza.color = new Vector4(0.270f, 0.227f, 0.075f, 1);
                }
            }
            else if (fraction1Bot.text == "4")
            {
                pizza.RemoveAll(mine);
                pizza.Add(pizza4_1);
                pizza.Add(pizza4_2);
                pizza.Add(pizza4_3);
                pizza.Add(pizza4_4);
                foreach (UI2DSprite _pizza in pizza)
                {
                    _pizza.color = new Vector4(0.270f, 0.227f, 0.075f, 1);
                }
            }
            else if (fraction1Bot.text == "6")
            {
                pizza.RemoveAll(mine);
                pizza.Add(pizza6_1);
                pizza.Add(pizza6_2);
                pizza.Add(pizza6_3);
                pizza.Add(pizza6_4);
                pizza.Add(pizza6_5);
                pizza.Add(pizza6_6);
                foreach (UI2DSprite _pizza in pizza)
                {
                    _pizza.color = new Vector4(0.270f, 0.227f, 0.075f, 1);
                }
            }
            else if (fraction1Bot.text == "8")
            {
                pizza.RemoveAll(mine);
                pizza.Add(pizza8_1);
                pizza.Add(pizza8_2);
                pizza.Add(pizza8_3);
                pizza.Add(pizza8_4);
                pizza.Add(pizza8_5);
                pizza.Add(pizza8_6);
                pizza.Add(pizza8_7);
                pizza.Add(pizza8_8);
                foreach (UI2DSprite _pizza in pizza)
                {
                    _pizza.color = new Vector4(0.270f, 0.227f, 0.075f, 1);
                }
            }
            yield return new WaitForSeconds(2f);
            TweenPosition.Begin(questionboard, 0.5f, new Vector3(0, 546, 0));
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            cookinglight.SetActive(false);
            failsmoke.SetActive(true);
            yield return new WaitForSeconds(1.75f);
            ShowWrong();
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.correct = "0";
            userAnswer.answer = "pepperoni on pizza " + pepperoni + "/" + fraction1Bot.text + ", pickle on pizza " + pickle + "/" + fraction1Bot.text + ", mushroom on pizza " + mushroom + "/" + fraction1Bot.text;
            this.AddUserAnswerIntoList(userAnswer);

            yield return new WaitForSeconds(1.45f);
            correctAnsDisplay.panel.gameObject.SetActive(true);
            failsmoke.SetActive(false);
            // The slide-in and slide-out reuse one tween by rewriting from and to before each
            // ResetToBeginning.
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            // The wait uses the tween's own duration, so the timing follows any change to that
            // duration.
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);
            yield return new WaitForSeconds(2f);
            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
            correctAnsDisplay.panel.gameObject.SetActive(false);
        }

        // After either outcome, normal mode waits a further 1.5 s. Adaptive mode yields each frame
        // until the feedback controller stops animating, and the do-while always yields at least
        // once.
        yield return new WaitForSeconds(0.5f);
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

        // The progress bar is updated in every mode with the recorded id and answer text.
        this.UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode calls NextQuestion here. In adaptive mode the coroutine ends at this
        // point, and SetUpGame has registered InitializeQuestion as the manager's question
        // callbacks.
        if (GameSetting.IsNormalGameMode())
        {
            // Waits for the score update to finish before ending the round or advancing.
            yield return StartCoroutine(UpdateUserScore());

            // In accuracy mode one wrong answer ends the round. The correct count is reset before
            // EndGame runs.
            if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                ResetUserCorrectCount();
                EndGame();
                yield break;
            }

            this.NextQuestion();
        }
    }
    
    /// <summary>
    /// Tutorial form of the submit flow, with no answer recording or scoring. It always counts the
    /// 3-slice pizza, matching the fixed tutorial question, and uses the same exact-match rule, so
    /// 2 pickle and nothing else is correct.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        bool isAnswerCorrect = false;
        yield return null;
        GetSoundManager().PlaySoundEffect(clicksound, 1);
        // Hides the second tutorial overlay as soon as the answer is submitted.
        tutorialStepObjectList[1].SetActive(false);
        slingshottwpos.ResetToBeginning();
        slingshottwpos.enabled = true;
        ingredientselecttwpos.ResetToBeginning();
        ingredientselecttwpos.enabled = true;
        pizza.RemoveAll(mine);
        pizza.Add(pizza3_1);
        pizza.Add(pizza3_2);
        pizza.Add(pizza3_3);
        // Uses the same three sprite names that RunAnimationOfSubmittingAnswer counts for the
        // 3-slice pizza.
        foreach (UI2DSprite _pizza in pizza)
        {
            if (_pizza.sprite2D.name == "PizzaMaker-09")
            {
                pepperoni = pepperoni + 1;
            }
            if (_pizza.sprite2D.name == "PizzaMaker-11")
            {
                pickle = pickle + 1;
            }
            if (_pizza.sprite2D.name == "PizzaMaker-12")
            {
                mushroom = mushroom + 1;
            }
        }
        if(pepperoni == PepperoniRequire && pickle == PickleRequire && mushroom == MushroomRequire)
        {
            isAnswerCorrect = true;
        }
        // Correct: the pizza bakes and is tinted yellow, ShowCorrect runs, the transition replays,
        // and the tutorial moves on one step.
        if (isAnswerCorrect)
        {
            TweenPosition.Begin(questionboard, 0.5f, new Vector3(0, 1200, 0));
            spoontween.ResetToBeginning();
            spoontween.enabled = true;            
            yield return new WaitForSeconds(0.5f);
            newfurnacetweenpos.ResetToBeginning();
            newfurnacetweenpos.enabled = true;
            newfurnacetweenpos.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.7f);
            PizzaCook.ResetToBeginning();
            PizzaCook.PlayForward();
            yield return new WaitForSeconds(1f);
            cookinglight.SetActive(true);
            smoke1pos.ResetToBeginning();
            smoke1pos.enabled = true;
            smoke1pos.PlayForward();
            smoke2pos.ResetToBeginning();
            smoke2pos.enabled = true;
            smoke2pos.PlayForward();
            smoke1scale.ResetToBeginning();
            smoke1scale.PlayForward();
            smoke2scale.ResetToBeginning();
            smoke2scale.PlayForward();
            furnacerumble.ResetToBeginning();
            furnacerumble.PlayForward();
            GetSoundManager().PlaySoundEffect(bakepizza, 1);
            yield return new WaitForSeconds(2f);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            cookinglight.SetActive(false);
            smokeparticles.SetActive(true);
            if (fraction1Bot.text == "2")
            {
                pizza.RemoveAll(mine);
                pizza.Add(pizza2_1);
                pizza.Add(pizza2_2);
                foreach (UI2DSprite _pizza in pizza)
                {
                    _pizza.color = new Vector4(1, 0.925f, 0.506f, 1);
                }
            }
            else if (fraction1Bot.text == "3")
            {
                pizza.RemoveAll(mine);
                pizza.Add(pizza3_1);
                pizza.Add(pizza3_2);
                pizza.Add(pizza3_3);
                foreach (UI2DSprite _pizza in pizza)
                {
                    _pizza.color = new Vector4(1, 0.925f, 0.506f, 1);
                }
            }
            else if (fraction1Bot.text == "4")
            {
                pizza.RemoveAll(mine);
                pizza.Add(pizza4_1);
                pizza.Add(pizza4_2);
                pizza.Add(pizza4_3);
                pizza.Add(pizza4_4);
                foreach (UI2DSprite _pizza in pizza)
                {
                    _pizza.color = new Vector4(1, 0.925f, 0.506f, 1);
                }
            }
            else if (fraction1Bot.text == "6")
            {
                pizza.RemoveAll(mine);
                pizza.Add(pizza6_1);
                pizza.Add(pizza6_2);
                pizza.Add(pizza6_3);
                pizza.Add(pizza6_4);
                pizza.Add(pizza6_5);
                pizza.Add(pizza6_6);
                foreach (UI2DSprite _pizza in pizza)
                {
                    _pizza.color = new Vector4(1, 0.925f, 0.506f, 1);
                }
            }
            else if (fraction1Bot.text == "8")
            {
                pizza.RemoveAll(mine);
                pizza.Add(pizza8_1);
                pizza.Add(pizza8_2);
                pizza.Add(pizza8_3);
                pizza.Add(pizza8_4);
                pizza.Add(pizza8_5);
                pizza.Add(pizza8_6);
                pizza.Add(pizza8_7);
                pizza.Add(pizza8_8);
                foreach (UI2DSprite _pizza in pizza)
                {
                    _pizza.color = new Vector4(1, 0.925f, 0.506f, 1);
                }
            }
            yield return new WaitForSeconds(1.75f);
            ShowCorrect();
            yield return new WaitForSeconds(2.5f);
            // Switching the object off and on makes Unity call OnDisable and then OnEnable on its
            // components, so the transition replays even if it was already active.
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            // The index is advanced before GoToNextTutorialStep, which shows that overlay or, once
            // past the last one, starts the game and builds its first board.
            tutorialIndex++;
            GoToNextTutorialStep();

        }
        else
        {
            // Wrong: the same bake with a dark tint, then the manager animation plays from its
            // start, ShowWrong runs, and the tutorial jumps to step 2 before a new board is built.
            spoontween.ResetToBeginning();
            spoontween.enabled = true;
            yield return new WaitForSeconds(0.5f);
            TweenPosition.Begin(questionboard, 0.5f, new Vector3(0, 1200, 0));
            newfurnacetweenpos.ResetToBeginning();
            newfurnacetweenpos.enabled = true;
            newfurnacetweenpos.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            PizzaCook.ResetToBeginning();
            PizzaCook.PlayForward();
            yield return new WaitForSeconds(1f);
            cookinglight.SetActive(true);
            smoke1pos.ResetToBeginning();
            smoke1pos.enabled = true;
            smoke1pos.PlayForward();
            smoke2pos.ResetToBeginning();
            smoke2pos.enabled = true;
            smoke2pos.PlayForward();
            smoke1scale.ResetToBeginning();
            smoke1scale.PlayForward();
            smoke2scale.ResetToBeginning();
            smoke2scale.PlayForward();
            furnacerumble.ResetToBeginning();
            furnacerumble.PlayForward();
            GetSoundManager().PlaySoundEffect(bakepizza, 1);
            if (fraction1Bot.text == "2")
            {
                pizza.RemoveAll(mine);
                pizza.Add(pizza2_1);
                pizza.Add(pizza2_2);
                foreach (UI2DSprite _pizza in pizza)
                {
                    _pizza.color = new Vector4(0.270f, 0.227f, 0.075f, 1);
                }
            }
            else if (fraction1Bot.text == "3")
            {
                pizza.RemoveAll(mine);
                pizza.Add(pizza3_1);
                pizza.Add(pizza3_2);
                pizza.Add(pizza3_3);
                foreach (UI2DSprite _pizza in pizza)
                {
                    _pizza.color = new Vector4(0.270f, 0.227f, 0.075f, 1);
                }
            }
            else if (fraction1Bot.text == "4")
            {
                pizza.RemoveAll(mine);
                pizza.Add(pizza4_1);
                pizza.Add(pizza4_2);
                pizza.Add(pizza4_3);
                pizza.Add(pizza4_4);
                foreach (UI2DSprite _pizza in pizza)
                {
                    _pizza.color = new Vector4(0.270f, 0.227f, 0.075f, 1);
                }
            }
            else if (fraction1Bot.text == "6")
            {
                pizza.RemoveAll(mine);
                pizza.Add(pizza6_1);
                pizza.Add(pizza6_2);
                pizza.Add(pizza6_3);
                pizza.Add(pizza6_4);
                pizza.Add(pizza6_5);
                pizza.Add(pizza6_6);
                foreach (UI2DSprite _pizza in pizza)
                {
                    _pizza.color = new Vector4(0.270f, 0.227f, 0.075f, 1);
                }
            }
            else if (fraction1Bot.text == "8")
            {
                pizza.RemoveAll(mine);
                pizza.Add(pizza8_1);
                pizza.Add(pizza8_2);
                pizza.Add(pizza8_3);
                pizza.Add(pizza8_4);
                pizza.Add(pizza8_5);
                pizza.Add(pizza8_6);
                pizza.Add(pizza8_7);
                pizza.Add(pizza8_8);
                foreach (UI2DSprite _pizza in pizza)
                {
                    _pizza.color = new Vector4(0.270f, 0.227f, 0.075f, 1);
                }
            }
            yield return new WaitForSeconds(2f);
            // Passing layer 0 and normalized time 0 restarts the manager's appearance from its
            // first frame.
            manageranim.Play("ManagerAppear", 0, 0);
            TweenPosition.Begin(questionboard, 0.5f, new Vector3(0, 546, 0));
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            cookinglight.SetActive(false);
            failsmoke.SetActive(true);
            yield return new WaitForSeconds(1.75f);
            ShowWrong();
            yield return new WaitForSeconds(2.5f);
            yield return new WaitForSeconds(.05f);
            transition.SetActive(false);
            transition.SetActive(true);
            
            yield return new WaitForSeconds(.5f);
            // Jumps to step 2 whatever the current index is. playedtutorial is set only after this
            // call, so this call still leaves overlay 2 visible, and RunNextQuestionAnimation then
            // rebuilds the board.
            tutorialIndex = 2;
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
    /// Hides every tutorial overlay and resets the highlight tweens, then shows the overlay at
    /// tutorialIndex. Once the index reaches the list's Count, it starts the game and builds a
    /// board instead. Steps 0 and 1 enable their own highlight tweens. Afterwards the index moves
    /// on by one while still in tutorial status, or returns to 0 otherwise.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        foreach (GameObject _obj in tutorialStepObjectList)
        {
            _obj.SetActive(false);
            // These resets are inside the loop, so they repeat once per overlay, and they do not
            // run at all if the list is empty.
            t1_1scale.gameObject.SetActive(false);
            t1_1pos.gameObject.SetActive(false);
            t1_2scale.enabled = false;
            t1_3scale.enabled = false;
            t1_4scale.enabled = false;
            t2_1scale.enabled = false;
            t1_2scale.transform.localScale = new Vector3(1, 1, 1);
            t1_3scale.transform.localScale = new Vector3(1, 1, 1);
            t1_4scale.transform.localScale = new Vector3(1, 1, 1);
            t2_1scale.transform.localScale = new Vector3(1, 1, 1);
        }
        
        
        if (tutorialIndex < tutorialStepObjectList.Count)
        {
            
            tutorialStepObjectList[tutorialIndex].SetActive(true);
        }
        else
        {
            // Past the last overlay, StartGame runs before InitializeQuestion.
            StartGame();
            InitializeQuestion();
        }

        if (tutorialIndex == 0)
        {
            t1_1scale.gameObject.SetActive(true);
            t1_2scale.enabled = true;
            t1_3scale.enabled = true;
            t1_4scale.enabled = true;
        }
        if (tutorialIndex == 1)
        {
            t2_1scale.enabled = true;
        }
        // This reads tutorialStepObjectList[tutorialIndex] only while the index is still below
        // Count.
        if (playedtutorial && tutorialIndex < tutorialStepObjectList.Count)
        {
            tutorialStepObjectList[tutorialIndex].SetActive(false);
        }
        // Example: called in tutorial status with index 1, this shows overlay 1 and leaves the
        // index at 2. Called outside tutorial status, it resets the index to 0.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            tutorialIndex++;
        }
        else
        {
            tutorialIndex = 0;
        }
    }

}
