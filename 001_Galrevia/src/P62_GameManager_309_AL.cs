/*
 * Runs a counting game in which characters sit at tables of food and the player dials a two-digit
 * total on number scrollers. Each question comes from server JSON, from the adaptive manager's
 * per-level lists, or from five built-in dummy questions. Before each question is laid out,
 * ResetObjectsBeforeQuestion clears the previous one and reshuffles the character and food IDs
 * that the setup reads, so it must run first. Difficulties 1 and 2 lay out plain counts on three
 * tables, and 3 to 5 lay out amount-times-ratio counts on four, storing the expected total in
 * totalAnswer. OnAnswerSubmitted compares the scroller digits with that total and starts a
 * coroutine that plays feedback, records a JsonAnswer and, in normal mode, updates the score and
 * then either moves on or ends the game.
 */
using System;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game flow enters through the base-class overrides below. Update and FixedUpdate are empty, so
/// every timed step in this class runs through a coroutine started with StartCoroutine.
/// </summary>
public class P62_GameManager_309_AL : GameManager_ZapZapMath 
{
  #region CLASS
  /// <summary>
  /// JSON envelope that JsonConvert fills from the server response. Its data property carries both
  /// the flat question list and the per-difficulty groups.
  /// </summary>
  public class JsonResponse_P309 : JsonResponse
  {
    public ResponseData_P309 data { get; set; }
  }
  /// <summary>
  /// questions is indexed by the base class's current question index in normal mode. all_questions
  /// groups questions by difficulty for adaptive mode and for the per-difficulty counts.
  /// </summary>
  public class ResponseData_P309 : ResponseData
  {
    public List<ResponseQuestion_P309> questions { get; set; }
    public List<ResponseQuestion_P309_Question> all_questions { get; set; }
  }
  /// <summary>
  /// difficulty must parse as an int, because DeserializeObjectFromJson calls int.Parse on it.
  /// GetQuestions also matches it by exact string against the level number's ToString, so "3"
  /// matches level 3 but "03" does not.
  /// </summary>
  public class ResponseQuestion_P309_Question
  {
    public string difficulty { get; set; }
    public List<ResponseQuestion_P309> questions { get; set; }
  }
  /// <summary>
  /// The format of used_object_1 and used_object_2 depends on the difficulty that reads them.
  /// Difficulties 1 and 2 expect a single whole number. Difficulties 3 to 5 expect "amount, ratio".
  /// question_type is matched against "Null", "Add" and "Subtract".
  /// </summary>
  public class ResponseQuestion_P309 : ResponseQuestion
  {
    public string used_object_1;
    public string used_object_2;
    public string question_type;
  }
  #endregion

  /// <summary>
  /// Stays null until DeserializeObjectFromJson runs. GetQuestions and the non-dummy paths of
  /// GetCurrentQuestion dereference it, so real questions can only be set up after deserialization.
  /// </summary>
  private JsonResponse_P309 questionData;
  /// <summary>
  /// The question on screen. The setup methods read its fields, and RunAnimationOfSubmittingAnswer
  /// takes its id when recording the answer.
  /// </summary>
  private ResponseQuestion_P309 currentQuestionClass = new ResponseQuestion_P309();

  /// <summary>
  /// Filled by GenerateDummyQuestions during OnStart with five entries. Tutorial lookups use index
  /// difficulty minus 1, so the entry for difficulty 1 sits at index 0.
  /// </summary>
  private List<ResponseQuestion_P309> dummyQuestionList;
  private ResponseQuestion_P309 dummyQuestion1 = new ResponseQuestion_P309();
  private ResponseQuestion_P309 dummyQuestion2 = new ResponseQuestion_P309();
  private ResponseQuestion_P309 dummyQuestion3 = new ResponseQuestion_P309();
  private ResponseQuestion_P309 dummyQuestion4 = new ResponseQuestion_P309();
  private ResponseQuestion_P309 dummyQuestion5 = new ResponseQuestion_P309();

  public bool isInteractiveTutorial;
  public bool isCorrect; 
  public int currentQuestionId;
  /// <summary>
  /// Set to 0 in OnStart and incremented once per answered question in
  /// RunAnimationOfSubmittingAnswer. It is kept apart from the base class's question index.
  /// </summary>
  private int ownQuestionIndex;

  public string userAnswerString;

  public GameObject blackCoverSpriteObject;
  public GameObject submitButtonObject;

  public GameObject questionDisplayParent;
  public GameObject questionDisplayNullParent;
  public UI2DSprite nullFoodIconSpriteClass;
  public UILabel nullQuestionLabelClass;
  public GameObject questionDisplayEquationParent;
  public UI2DSprite equationFoodIcon1SpriteClass;
  public UI2DSprite equationFoodIcon2SpriteClass;
  public UI2DSprite equationIconSpriteClass;
  public UILabel equationQuestionLabelClass;

  /// <summary>
  /// The null scroller pair is used only at difficulty 1. Every other difficulty, including 2,
  /// reads the equation pair below.
  /// </summary>
  public GameObject nullNumScrollValue1Object;
  public GameObject nullNumScrollValue10Object;

  public GameObject equationNumScrollValue1Object;
  public GameObject equationNumScrollValue10Object;

  private P62_NumberScroller_309 nullNumScrollValue1Script;
  private P62_NumberScroller_309 nullNumScrollValue10Script;
  private P62_NumberScroller_309 equationNumScrollValue1Script;
  private P62_NumberScroller_309 equationNumScrollValue10Script;

  /// <summary>
  /// Set true while a scroller is being dragged. StartOnSubmitButtonAnimation checks it 0.5 seconds
  /// after release and brings the submit button back only if no new drag has begun.
  /// </summary>
  public bool isDraggingScrollBar;

  /// <summary>
  /// Shows totalAnswer split into a ones label and a tens label. It is deactivated and scaled to
  /// zero at every reset.
  /// </summary>
  public GameObject realAnswerDisplayObject;
  public UILabel realAnswerValue1LabelClass;
  public UILabel realAnswerValue10LabelClass;

  public GameObject normalFoodParent;
  public GameObject normalTable1;
  public GameObject normalTable2;
  public GameObject normalTable3;
  private P62_TableScript_309 normalTable1Script;
  private P62_TableScript_309 normalTable2Script;
  private P62_TableScript_309 normalTable3Script;

  public GameObject ratioFoodParent;
  public GameObject ratioTable1;
  public GameObject ratioTable2;
  public GameObject ratioTable3;
  public GameObject ratioTable4;
  private P62_TableScript_309 ratioTable1Script;
  private P62_TableScript_309 ratioTable2Script;
  private P62_TableScript_309 ratioTable3Script;
  private P62_TableScript_309 ratioTable4Script;

  /// <summary>
  /// Home slots captured once in OnStart. The position shuffles only swap tables among these
  /// captured slots and never place a table anywhere else.
  /// </summary>
  private Vector3 normalTable1Position;
  private Vector3 normalTable2Position;
  private Vector3 normalTable3Position;

  private Vector3 ratioTable1Position;
  private Vector3 ratioTable2Position;
  private Vector3 ratioTable3Position;
  private Vector3 ratioTable4Position;

  public Sprite addSprite;
  public Sprite subSprite;

  /// <summary>
  /// SetUpFoodIconSprite selects these sprites by food ID 0 to 3, in the order listed here.
  /// </summary>
  public Sprite cupcakeSprite;
  public Sprite saladSprite;
  public Sprite hamSprite;
  public Sprite sandwishSprite;

  [Header("Answer objects")]

  public CorrectAnswerDisplay answerDisplayScript;
  public UILabel answerLabelClass;

  public GameObject answerNullParent;
  public UI2DSprite answerNullQuestionFoodIconSpriteClass;
  public GameObject answerNullFoodObjectParent;
  public UI2DSprite answerNullFoodIconSpriteClass;
  /// <summary>
  /// Rebuilt in InitializeAnswerObjectsReferences from the children tagged "Eight". The display
  /// loops switch on the first N entries, so the list length sets the largest count the answer
  /// panel can show.
  /// </summary>
  public List<GameObject> answerNullFoodObjectList = new List<GameObject>();

  public GameObject answerEquationParent;
  public UI2DSprite answerEquationIconSpriteClass;
  public UI2DSprite answerEquationQuestionFood1IconSpriteClass;
  public UI2DSprite answerEquationQuestionFood2IconSpriteClass;

  public UI2DSprite answerEquationFood1IconSpriteClass;
  public GameObject answerEquationFood1ObjectParent;
  public GameObject answerScreenFood1Parent;
  public UI2DSprite answerScreenFood1IconSpriteClass;
  public UILabel answerRatioFood1LabelClass;
  public List<GameObject> answerEquationFood1ObjectList = new List<GameObject>();

  public UI2DSprite answerEquationFood2IconSpriteClass;
  public GameObject answerEquationFood2ObjectParent;
  public GameObject answerScreenFood2Parent;
  public UI2DSprite answerScreenFood2IconSpriteClass;
  public UILabel answerRatioFood2LabelClass;
  public List<GameObject> answerEquationFood2ObjectList = new List<GameObject>();

  /// <summary>
  /// food1 and food2 come from the question data and feed tables 1 and 2 and the answer. food3 and
  /// food4 are random amounts for the extra tables only.
  /// </summary>
  private int food1Amount;
  private int food2Amount;
  private int food3Amount;
  private int food4Amount;

  /// <summary>
  /// Per-item multipliers used at difficulties 3 to 5. Difficulties 1 and 2 pass a literal 1
  /// instead of these fields.
  /// </summary>
  private int food1Ratio;
  private int food2Ratio;
  private int food3Ratio;
  private int food4Ratio;

  /// <summary>
  /// Expected answer set by SetUpQuestionLabelAndAnswer, zeroed at every reset, and compared with
  /// the dialed number in OnAnswerSubmitted.
  /// </summary>
  private int totalAnswer;

  //key table
  //charID and foodID must be unique
  private int questionFoodID1;
  private int questionFoodID2;

  /// <summary>
  /// Each list is rebuilt as a random order of 0 to 3. Entry i belongs to table i+1, so entries 0
  /// and 1 are the two foods named in the question.
  /// </summary>
  private List<int> charIDList = new List<int>();
  private List<int> foodIDList = new List<int>();

  public AudioClip yayAudio;
  public AudioClip booAudio;
  public AudioSource sfxAudioSource;

  public VoiceOverAssetBundleHandler gameVoiceOverHandler;
  public VoiceOverAssetBundleHandler numberVoiceOverHandler;
  public NumberStatementVoiceOver numberStatementVO;
  private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;


   # region GET DATA

  /// <summary>
  /// Deserializes the whole response into questionData. In adaptive mode it then hands the data to
  /// the manager and reports how many questions each difficulty holds.
  /// </summary>
  protected override void DeserializeObjectFromJson(string jsonString)
  {
    questionData = JsonConvert.DeserializeObject<JsonResponse_P309>(jsonString);
    if(GameSetting.IsAdaptiveLearningMode() == true)
    {
      if(AdaptiveLearningManager.Instance.GetIsOnline() == true)
      {
        AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, this.totalGameTime);
      }

      Dictionary<int, int> totalQuestionsForDifficulties = new Dictionary<int, int> ();
      int difficultiesCount = questionData.data.all_questions.Count;
      for(int i = 0; i < difficultiesCount; i++)
      {
        // The difficulty string becomes the key and the group size the value. For example, groups
        // "1" with 12 questions and "2" with 10 give {1: 12, 2: 10}. Dictionary.Add throws
        // ArgumentException if two groups share a difficulty, and int.Parse throws FormatException
        // on a non-numeric difficulty.
        totalQuestionsForDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
      }
      AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulties);
    }
  }

  /// <summary>
  /// Linear search over all_questions that returns the first group whose difficulty string equals
  /// the argument exactly. It returns null when no group matches.
  /// </summary>
  private List<ResponseQuestion_P309> GetQuestions(string difficulty)
  {
    int difficultiesCount = questionData.data.all_questions.Count;
    for (int i = 0; i < difficultiesCount; i++)
    {
      if( (questionData.data.all_questions[i].difficulty == difficulty) )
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
  /// Tutorial takes the dummy question for the current difficulty, and dummy data takes the
  /// question from dummyQuestionList by the base question index.
  /// Normal mode reads data.questions, and adaptive mode reads the list for the manager's current
  /// level at its own index.
  /// </summary>
  protected ResponseQuestion_P309 GetCurrentQuestion()
  {
    if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
    {
      // The difficulty has to be between 1 and 5 to index the five dummy questions. For example,
      // difficulty 3 reads index 2.
      return dummyQuestionList[ReturnCurrentDifficulty() - 1];
    }
    else
    {
      if(useDummyData == false)
      {
        if(GameSetting.IsNormalGameMode() == true)
        {
          return questionData.data.questions[GetCurrentQuestionIndex()];
        }
        else if(GameSetting.IsAdaptiveLearningMode() == true)
        {
          int aDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
          List<ResponseQuestion_P309> aQuestionList = GetQuestions(aDifficultyLevel.ToString());
          int aQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
          // When GetQuestions finds no group for the level it returns null, and indexing it here
          // throws. The index itself comes from the manager, not from the base class's question
          // index.
          return aQuestionList[aQuestionIndex];
        }
      }
      else
      {
        return dummyQuestionList[GetCurrentQuestionIndex()];
      }
    }

    // Reached only outside tutorial, with dummy data off and neither the normal nor the adaptive
    // game mode flag set.
    return dummyQuestionList[GetCurrentQuestionIndex()];
  }

  #endregion

  /// <summary>
  /// One-time scene setup. It caches component references, records the table slots, builds the
  /// dummy questions and leaves the screen covered with all input hidden.
  /// </summary>
  protected override void OnStart()
  {
    numberStatementVO.Initialize();
    VoiceOverAssetBundleManager.Instance.Initialize();

    GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

    isInteractiveTutorial = false;
    isCorrect = false;
    // currentQuestionId takes the index right after the reset, so it starts at the base class's
    // first question index.
    ResetCurrentQuestionIndex();
    currentQuestionId = GetCurrentQuestionIndex();

    // These table scripts have to be fetched before the coroutines below, because those coroutines
    // call methods on them.
    normalTable1Script = normalTable1.GetComponent<P62_TableScript_309>();
    normalTable2Script = normalTable2.GetComponent<P62_TableScript_309>();
    normalTable3Script = normalTable3.GetComponent<P62_TableScript_309>();

    ratioTable1Script = ratioTable1.GetComponent<P62_TableScript_309>();
    ratioTable2Script = ratioTable2.GetComponent<P62_TableScript_309>();
    ratioTable3Script = ratioTable3.GetComponent<P62_TableScript_309>();
    ratioTable4Script = ratioTable4.GetComponent<P62_TableScript_309>();

    // Code before a coroutine's first yield runs inside StartCoroutine itself. So the normal
    // tables register their food positions and the answer lists fill during OnStart, while the
    // ratio tables register 0.1 seconds later.
    StartCoroutine (InitializeObjectsReferences());
    StartCoroutine (InitializeAnswerObjectsReferences());

    // Captured before any shuffle moves the tables, so these values are the layout's starting
    // slots.
    normalTable1Position = normalTable1.transform.localPosition;
    normalTable2Position = normalTable2.transform.localPosition;
    normalTable3Position = normalTable3.transform.localPosition;

    ratioTable1Position = ratioTable1.transform.localPosition;
    ratioTable2Position = ratioTable2.transform.localPosition;
    ratioTable3Position = ratioTable3.transform.localPosition;
    ratioTable4Position = ratioTable4.transform.localPosition;
  
    nullNumScrollValue1Script = nullNumScrollValue1Object.GetComponent<P62_NumberScroller_309>();
    nullNumScrollValue10Script = nullNumScrollValue10Object.GetComponent<P62_NumberScroller_309>();
    equationNumScrollValue1Script = equationNumScrollValue1Object.GetComponent<P62_NumberScroller_309>();
    equationNumScrollValue10Script = equationNumScrollValue10Object.GetComponent<P62_NumberScroller_309>();

    ownQuestionIndex = 0;

    blackCoverSpriteObject.transform.localScale = Vector3.one;
    blackCoverSpriteObject.SetActive(true);

    // The dummy list must exist before any tutorial question asks GetCurrentQuestion for it.
    GenerateDummyQuestions();
    // Hides the submit button and all four scrollers until a question's intro coroutine turns them
    // back on.
    OnOffButtons(false);

    Debug.Log("on start() now");

  }

  /// <summary>
  /// Records each table's starting food layout, first the three normal tables, then after 0.1
  /// seconds the four ratio tables. A final 0.1 second wait ends the coroutine.
  /// </summary>
  private IEnumerator InitializeObjectsReferences()
  {
    normalTable1Script.RegisterInitialFoodPosition();
    normalTable2Script.RegisterInitialFoodPosition();
    normalTable3Script.RegisterInitialFoodPosition();

    yield return new WaitForSeconds(0.1f);

    ratioTable1Script.RegisterInitialFoodPosition();
    ratioTable2Script.RegisterInitialFoodPosition();
    ratioTable3Script.RegisterInitialFoodPosition();
    ratioTable4Script.RegisterInitialFoodPosition();

    yield return new WaitForSeconds(0.1f);

  }

  /// <summary>
  /// GetComponentsInChildren without includeInactive skips inactive objects, so the tagged food
  /// children must be active when this runs. Within each list the order follows the hierarchy, and
  /// the display loops switch on entries from index 0 upward.
  /// </summary>
  private IEnumerator InitializeAnswerObjectsReferences()
  {
    answerNullFoodObjectList = new List<GameObject>();
    UI2DSprite[] answerNullFoodList = answerNullFoodObjectParent.GetComponentsInChildren<UI2DSprite>();
    foreach (var answerNullFoodObject in answerNullFoodList)
    {
      if(answerNullFoodObject.gameObject.tag == "Eight") 
      {            
        answerNullFoodObjectList.Add(answerNullFoodObject.gameObject);
      }
    }

    answerEquationFood1ObjectList = new List<GameObject>();
    UI2DSprite[] answerEquationFood1List = answerEquationFood1ObjectParent.GetComponentsInChildren<UI2DSprite>();
    foreach (var answerEquationFood1Object in answerEquationFood1List)
    {
      if(answerEquationFood1Object.gameObject.tag == "Eight") 
      {            
        answerEquationFood1ObjectList.Add(answerEquationFood1Object.gameObject);
      }
    }

    answerEquationFood2ObjectList = new List<GameObject>();
    UI2DSprite[] answerEquationFood2List = answerEquationFood2ObjectParent.GetComponentsInChildren<UI2DSprite>();
    foreach (var answerEquationFood2Object in answerEquationFood2List)
    {
      if(answerEquationFood2Object.gameObject.tag == "Eight") 
      {            
        answerEquationFood2ObjectList.Add(answerEquationFood2Object.gameObject);
      }
    }

    yield return new WaitForSeconds(0.1f);

  }

  /// <summary>
  /// In adaptive mode both manager callbacks point at InitializeQuestion. A new or a replayed
  /// question therefore goes through the same reset and setup as any other.
  /// </summary>
  protected override void SetUpGame()
  {
    if(GameSetting.IsAdaptiveLearningMode() == true) 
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
  /// Always resets first, because the reset reshuffles the ID lists that the setup reads. Under any
  /// status other than TUTORIAL or GAME_STARTED only the reset happens, leaving the black cover up
  /// and no question built.
  /// </summary>
  protected override void InitializeQuestion()
  {
    Debug.Log("initialize question for state" + GetCurrentGameStatus().ToString());

    ResetObjectsBeforeQuestion();
    
    if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
    {
      SetUpDummyQuestion();
      StartCoroutine (RunAnimationOfInitializingTutorialQuestion());  
    }
    else if(GetCurrentGameStatus() == GameStatus.GAME_STARTED)
    {
      SetUpRealQuestion();
      StartCoroutine (RunAnimationOfInitializingQuestion());
    }
    
    Debug.Log("finish initialize question");
  }

  /// <summary>
  /// Starts the tutorial coroutine, which marks the tutorial as interactive and builds the dummy
  /// question for the current difficulty after a short delay.
  /// </summary>
  protected override void ProceedToGameTutorial()
  {
    Debug.Log("proceed to game tutorial () now");
    StartCoroutine (StartInteractiveTutorialAnimation ());
   
  }

  protected override void ProceedToPlayingGame()
  {
    Debug.Log("proceed to play in game () now");
    StartGame();
  }

  /// <summary>
  /// Hides the hint hand and the input controls first. It then rebuilds the player's number from
  /// the tens and ones scrollers and sets isCorrect from an exact match with totalAnswer.
  /// </summary>
  protected override void OnAnswerSubmitted()
  {
    this.gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), false);
    this.gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);

    OnOffButtons(false);

    isCorrect = false;

    int aTempAnswerNum = 0;
    // Difficulty 1 reads the null scrollers and every other difficulty reads the equation pair.
    // These are the same pairs that OnOffButtons enabled.
    if(ReturnCurrentDifficulty() == 1)
    {
      int aValue1 = nullNumScrollValue1Script.ReturnCurrentValue();
      int aValue10 = nullNumScrollValue10Script.ReturnCurrentValue()*10;

      Debug.Log("null num 1: " + aValue1.ToString() + ", num 10: " + aValue10.ToString());
      // For example, a tens scroller at 2 and a ones scroller at 7 give 20 + 7 = 27.
      aTempAnswerNum = aValue1 + aValue10;
    }
    else
    {
      int aValue1 = equationNumScrollValue1Script.ReturnCurrentValue(); 
      int aValue10 = equationNumScrollValue10Script.ReturnCurrentValue()*10;

      Debug.Log("equation num 1: " + aValue1.ToString() + ", num 10: " + aValue10.ToString());
      aTempAnswerNum = aValue1 + aValue10;
    }

    if(aTempAnswerNum == totalAnswer)
    {
      isCorrect = true;
    }

    userAnswerString = aTempAnswerNum.ToString();

    Debug.Log("user answer: " + userAnswerString);

    // Under any other status the answer is computed and stored, but no feedback coroutine runs.
    if(GetCurrentGameStatus() == GameStatus.GAME_STARTED)
    {
      RunSubmittingAnswer();
    }
    else if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
    {
      RunSubmittingAnswerForTutorial();
    }
  }

  protected override void RunSubmittingAnswer()
  {
    StartCoroutine (RunAnimationOfSubmittingAnswer());
  }

  protected override void RunSubmittingAnswerForTutorial()
  {
    StartCoroutine (RunAnimationOfSubmittingAnswerDuringTutorial());
  }

  protected override void RunNextQuestionAnimation()
  {
    Debug.Log("run next question animation");
    InitializeQuestion();
  }
      
  #region GENERATE DUMMY QUESTIONS

  /// <summary>
  /// Builds one built-in question per difficulty. Traced through SetUpQuestionLabelAndAnswer, the
  /// expected totals are: 1 for the Null question; 3 + 4 = 7 for difficulty 2; 3*10 - 4*5 = 10 for
  /// difficulty 3; 2*3 + 4*1 = 10 for difficulty 4; and 3*10 - 4*3 = 18 for difficulty 5.
  /// </summary>
  protected override void GenerateDummyQuestions()
  {   
    dummyQuestionList = new List<ResponseQuestion_P309>();

    dummyQuestion1.id = "1";
    dummyQuestion1.difficulty = "1";
    dummyQuestion1.question = "What is the total number of";
    dummyQuestion1.used_object_1 = "1";
    dummyQuestion1.used_object_2 = "4";
    dummyQuestion1.question_type = "Null";
    
    dummyQuestion2.id = "2";
    dummyQuestion2.difficulty = "2";
    dummyQuestion2.question = "What is the total number of";
    dummyQuestion2.used_object_1 = "3";
    dummyQuestion2.used_object_2 = "4";
    dummyQuestion2.question_type = "Add";

    dummyQuestion3.id = "3";
    dummyQuestion3.difficulty = "3";
    dummyQuestion3.question = "What is the total number of";
    dummyQuestion3.used_object_1 = "3, 10";
    dummyQuestion3.used_object_2 = "4, 5";
    dummyQuestion3.question_type = "Subtract";

    dummyQuestion4.id = "4";
    dummyQuestion4.difficulty = "4";
    dummyQuestion4.question = "What is the total number of";
    dummyQuestion4.used_object_1 = "2, 3";
    dummyQuestion4.used_object_2 = "4, 1";
    dummyQuestion4.question_type = "Add";

    dummyQuestion5.id = "5";
    dummyQuestion5.difficulty = "5";
    dummyQuestion5.question = "What is the total number of";
    dummyQuestion5.used_object_1 = "3, 10";
    dummyQuestion5.used_object_2 = "4, 3";
    dummyQuestion5.question_type = "Subtract";

    dummyQuestionList.Add(dummyQuestion1);
    dummyQuestionList.Add(dummyQuestion2);
    dummyQuestionList.Add(dummyQuestion3);
    dummyQuestionList.Add(dummyQuestion4);    
    dummyQuestionList.Add(dummyQuestion5);

  }

  #endregion

  private void Update()
  {

  }

  private void FixedUpdate()
  {

  }

  public void OnClickSubmitButton()
  {
    Debug.Log("pressing submit button");
    OnAnswerSubmitted();
  }

  public void OnClickResetButton()
  {
    Debug.Log("pressing reset button");
    ResetQuestion();
  }

  /// <summary>
  /// Steps the digit shown in a label up by one and wraps 9 back to 0. int.Parse throws if the
  /// label does not hold an integer.
  /// </summary>
  public void OnClickDigitUpButton(GameObject in_labelObject)
  {
    int aCurrentValue = int.Parse(in_labelObject.GetComponent<UILabel>().text);
    aCurrentValue++;
    if(aCurrentValue > 9)
    {
      aCurrentValue = 0;
    }
    in_labelObject.GetComponent<UILabel>().text = aCurrentValue.ToString();
  }

  /// <summary>
  /// Steps the digit down by one and wraps 0 around to 9.
  /// </summary>
  public void OnClickDigitDownButton(GameObject in_labelObject)
  {
    int aCurrentValue = int.Parse(in_labelObject.GetComponent<UILabel>().text);
    aCurrentValue--;
    if(aCurrentValue < 0)
    {
      aCurrentValue = 9;
    }
    in_labelObject.GetComponent<UILabel>().text = aCurrentValue.ToString();
  }

  /// <summary>
  /// Shrinks the submit button to zero over 0.1 seconds while a scroller is dragged.
  /// </summary>
  public void OnDraggingScrollBar()
  {
    isDraggingScrollBar = true;
    TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
  }

  public void OnReleaseScrollBar()
  {
    isDraggingScrollBar = false;
    StartCoroutine (StartOnSubmitButtonAnimation());
  }

  /// <summary>
  /// Sets useDummyData before the lookup. In tutorial status GetCurrentQuestion ignores this flag,
  /// but it stays set until SetUpRealQuestion clears it.
  /// </summary>
  private void SetUpDummyQuestion()
  {
    useDummyData = true;
    currentQuestionClass = GetCurrentQuestion();

    SetUpQuestionDetail();
  }

  private void SetUpRealQuestion()
  {
    useDummyData = false;
    currentQuestionClass = GetCurrentQuestion();

    SetUpQuestionDetail();
  }

  /// <summary>
  /// Sends the question to the layout for its difficulty, which also sets totalAnswer. It then
  /// fills the real-answer labels and the answer label from that total.
  /// </summary>
  private void SetUpQuestionDetail()
  {
    Debug.Log("food1: "+currentQuestionClass.used_object_1+"; food2: "+currentQuestionClass.used_object_2+"; type: "+currentQuestionClass.question_type);

    switch(ReturnCurrentDifficulty().ToString())
    {
      case "1":
        SetUpDifficulty1();
        break;
      case "2":
        SetUpDifficulty2();
        break;
      case "3":
      case "4":
      case "5":
        SetUpDifficulty345();
        break;
      default:
        Debug.Log("error in set up question");
        break;
    }

    int aRealAnswerTemp = totalAnswer;

    // % and / split the total into digits: 27 gives ones 7 and tens 2. A total of 135 puts "13" in
    // the tens label, and a negative total such as -13 gives "-3" and "-1", because C# remainders
    // keep the dividend's sign.
    int aSpriteValue10 = aRealAnswerTemp%10;
    int aSpriteValue100 = aRealAnswerTemp/10;

    realAnswerValue1LabelClass.text = aSpriteValue10.ToString();
    realAnswerValue10LabelClass.text = aSpriteValue100.ToString();

    answerLabelClass.text = totalAnswer.ToString();

    Debug.Log("total answer: " + totalAnswer.ToString() + ", realAnswerValue1: " + aSpriteValue10.ToString() + ", realAnswerValue10: " + aSpriteValue100.ToString()); 
    
  }

  #region SET UP ANSWER DISPLAY

  /// <summary>
  /// Builds two independent random orders of 0 to 3, one for characters and one for foods.
  /// </summary>
  private void SetUpRandomCharacterAndFood()
  {
    int aRandomForCharID = 0;
    int aRandomForFoodID = 0;

    charIDList = new List<int>();
    foodIDList = new List<int>();

    // Random.Range with int arguments excludes the maximum, so values are 0 to 3. Repeated draws
    // are discarded, and each loop ends once all four values have been added.
    do 
    {
      int aRandomValue = UnityEngine.Random.Range(0, 4);
      if(charIDList.Contains(aRandomValue) == false)
      {
        charIDList.Add(aRandomValue);
        aRandomForCharID++;
      }
    }
    while(aRandomForCharID < 4);

    do 
    {
      int aRandomValue = UnityEngine.Random.Range(0, 4);
      if(foodIDList.Contains(aRandomValue) == false)
      {
        foodIDList.Add(aRandomValue);
        aRandomForFoodID++;
      }
    }
    while(aRandomForFoodID < 4);

  }

  /// <summary>
  /// Shows the three plain-count tables and gives each its amount, character and food. It then
  /// moves the tables into one of five slot arrangements.
  /// </summary>
  private void SetUpNormalTables(int in_food1Amount, int in_food2Amount, int in_food3Amount)
  {
    // Gives 1 to 5 because the int maximum is exclusive. Of the six possible orders, the one with
    // table 1 in slot 2, table 2 in slot 3 and table 3 in slot 1 is never chosen.
    int aRandomForPos = UnityEngine.Random.Range(1, 6);

    normalFoodParent.SetActive(true);
    
    // Tables 1 and 2 get the question's amounts and the foods at list entries 0 and 1, which match
    // the icons in the question. Table 3 gets the random extra amount.
    normalTable1Script.SetUpTableDetail(in_food1Amount, charIDList[0], foodIDList[0]);
    normalTable2Script.SetUpTableDetail(in_food2Amount, charIDList[1], foodIDList[1]);
    normalTable3Script.SetUpTableDetail(in_food3Amount, charIDList[2], foodIDList[2]);

    switch(aRandomForPos)
    {
      case 1:
        normalTable1.transform.localPosition = normalTable1Position;
        normalTable2.transform.localPosition = normalTable2Position;
        normalTable3.transform.localPosition = normalTable3Position;
        break;
      case 2:
        normalTable1.transform.localPosition = normalTable3Position;
        normalTable2.transform.localPosition = normalTable2Position;
        normalTable3.transform.localPosition = normalTable1Position;
        break;
      case 3:
        normalTable1.transform.localPosition = normalTable3Position;
        normalTable2.transform.localPosition = normalTable1Position;
        normalTable3.transform.localPosition = normalTable2Position;
        break;
      case 4:
        normalTable1.transform.localPosition = normalTable2Position;
        normalTable2.transform.localPosition = normalTable1Position;
        normalTable3.transform.localPosition = normalTable3Position;
        break;
      case 5:
        normalTable1.transform.localPosition = normalTable1Position;
        normalTable2.transform.localPosition = normalTable3Position;
        normalTable3.transform.localPosition = normalTable2Position;
        break;
      default:
        Debug.Log("error in set up question position 3 input");
        break;
    }
  }

  /// <summary>
  /// Shows the four ratio tables with their amounts, ratios, characters and foods, turns on both
  /// answer-screen food panels, and moves the tables into one of eight slot arrangements.
  /// </summary>
  private void SetUpEquationTables(int in_food1Amount, int in_food2Amount, int in_food3Amount, int in_food4Amount, int in_ratio1, int in_ratio2, int in_ratio3, int in_ratio4)
  {
    // Gives 1 to 8, which selects eight of the twenty-four possible orders of four tables.
    int aRandomForPos = UnityEngine.Random.Range(1, 9);

    ratioFoodParent.SetActive(true);
    
    ratioTable1Script.SetUpTableDetail(in_food1Amount, in_ratio1, charIDList[0], foodIDList[0]);
    ratioTable2Script.SetUpTableDetail(in_food2Amount, in_ratio2, charIDList[1], foodIDList[1]);
    ratioTable3Script.SetUpTableDetail(in_food3Amount, in_ratio3, charIDList[2], foodIDList[2]);
    ratioTable4Script.SetUpTableDetail(in_food4Amount, in_ratio4, charIDList[3], foodIDList[3]);

    answerScreenFood1Parent.SetActive(true);
    answerScreenFood2Parent.SetActive(true);

    // Every case below keeps panel depth equal to 5 plus the slot number: slot 1 is depth 6 and
    // slot 4 is depth 9. A table in a later slot therefore draws above one in an earlier slot.
    switch(aRandomForPos)
    {
      case 1:
        ratioTable1.transform.localPosition = ratioTable1Position;
        ratioTable2.transform.localPosition = ratioTable2Position;
        ratioTable3.transform.localPosition = ratioTable3Position;
        ratioTable4.transform.localPosition = ratioTable4Position;

        ratioTable1.GetComponent<UIPanel>().depth = 6;
        ratioTable2.GetComponent<UIPanel>().depth = 7;
        ratioTable3.GetComponent<UIPanel>().depth = 8;
        ratioTable4.GetComponent<UIPanel>().depth = 9;
        break;
      case 2:
        ratioTable1.transform.localPosition = ratioTable4Position;
        ratioTable2.transform.localPosition = ratioTable3Position;
        ratioTable3.transform.localPosition = ratioTable2Position;
        ratioTable4.transform.localPosition = ratioTable1Position;

        ratioTable1.GetComponent<UIPanel>().depth = 9;
        ratioTable2.GetComponent<UIPanel>().depth = 8;
        ratioTable3.GetComponent<UIPanel>().depth = 7;
        ratioTable4.GetComponent<UIPanel>().depth = 6;
        break;
      case 3:
        ratioTable1.transform.localPosition = ratioTable1Position;
        ratioTable2.transform.localPosition = ratioTable3Position;
        ratioTable3.transform.localPosition = ratioTable2Position;
        ratioTable4.transform.localPosition = ratioTable4Position;

        ratioTable1.GetComponent<UIPanel>().depth = 6;
        ratioTable2.GetComponent<UIPanel>().depth = 8;
        ratioTable3.GetComponent<UIPanel>().depth = 7;
        ratioTable4.GetComponent<UIPanel>().depth = 9;
        break;
      case 4:
        ratioTable1.transform.localPosition = ratioTable2Position;
        ratioTable2.transform.localPosition = ratioTable4Position;
        ratioTable3.transform.localPosition = ratioTable1Position;
        ratioTable4.transform.localPosition = ratioTable3Position;

        ratioTable1.GetComponent<UIPanel>().depth = 7;
        ratioTable2.GetComponent<UIPanel>().depth = 9;
        ratioTable3.GetComponent<UIPanel>().depth = 6;
        ratioTable4.GetComponent<UIPanel>().depth = 8;
        break;
      case 5:
        ratioTable1.transform.localPosition = ratioTable3Position;
        ratioTable2.transform.localPosition = ratioTable2Position;
        ratioTable3.transform.localPosition = ratioTable1Position;
        ratioTable4.transform.localPosition = ratioTable4Position;

        ratioTable1.GetComponent<UIPanel>().depth = 8;
        ratioTable2.GetComponent<UIPanel>().depth = 7;
        ratioTable3.GetComponent<UIPanel>().depth = 6;
        ratioTable4.GetComponent<UIPanel>().depth = 9;
        break;
      case 6:
        ratioTable1.transform.localPosition = ratioTable2Position;
        ratioTable2.transform.localPosition = ratioTable1Position;
        ratioTable3.transform.localPosition = ratioTable4Position;
        ratioTable4.transform.localPosition = ratioTable3Position;

        ratioTable1.GetComponent<UIPanel>().depth = 7;
        ratioTable2.GetComponent<UIPanel>().depth = 6;
        ratioTable3.GetComponent<UIPanel>().depth = 9;
        ratioTable4.GetComponent<UIPanel>().depth = 8;
        break;
      case 7:
        ratioTable1.transform.localPosition = ratioTable2Position;
        ratioTable2.transform.localPosition = ratioTable1Position;
        ratioTable3.transform.localPosition = ratioTable3Position;
        ratioTable4.transform.localPosition = ratioTable4Position;

        ratioTable1.GetComponent<UIPanel>().depth = 7;
        ratioTable2.GetComponent<UIPanel>().depth = 6;
        ratioTable3.GetComponent<UIPanel>().depth = 8;
        ratioTable4.GetComponent<UIPanel>().depth = 9;
        break;
      case 8:
        ratioTable1.transform.localPosition = ratioTable4Position;
        ratioTable2.transform.localPosition = ratioTable1Position;
        ratioTable3.transform.localPosition = ratioTable2Position;
        ratioTable4.transform.localPosition = ratioTable3Position;

        ratioTable1.GetComponent<UIPanel>().depth = 9;
        ratioTable2.GetComponent<UIPanel>().depth = 6;
        ratioTable3.GetComponent<UIPanel>().depth = 7;
        ratioTable4.GetComponent<UIPanel>().depth = 8;
        break;
      default:
        Debug.Log("error in set up question position 4 input");
        break;
    }

  }

  /// <summary>
  /// Any ID outside 0 to 3 leaves the current sprite in place. MakePixelPerfect resizes the widget
  /// to its sprite, which is why callers set the scale after calling this method.
  /// </summary>
  private void SetUpFoodIconSprite(int in_foodID, UI2DSprite in_foodIconObject)
  {
    switch(in_foodID)
    {
      case 0:
        in_foodIconObject.sprite2D = cupcakeSprite;
        break;
      case 1:
        in_foodIconObject.sprite2D = saladSprite;
        break;
      case 2:
        in_foodIconObject.sprite2D = hamSprite;
        break;
      case 3:
        in_foodIconObject.sprite2D = sandwishSprite;
        break;
    }
    in_foodIconObject.MakePixelPerfect();
  }

  /// <summary>
  /// Sets totalAnswer and fills in the question and answer panels for one question type. Only
  /// "Null", "Add" and "Subtract" are matched. Any other string only logs, so totalAnswer stays 0
  /// and no panel is shown.
  /// </summary>
  private void SetUpQuestionLabelAndAnswer(int in_amount1, int in_amount2, int in_ratio1, int in_ratio2, string in_type)
  {
    switch(in_type)
    {
      case "Null":
        // For a Null question the answer is the first table's count. Dummy question 1 with amount
        // 1 expects 1.
        totalAnswer = in_amount1;
        questionDisplayNullParent.SetActive(true);
        nullQuestionLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question);
        SetUpFoodIconSprite(foodIDList[0], nullFoodIconSpriteClass);
        SetUpFoodIconSprite(foodIDList[0], answerNullQuestionFoodIconSpriteClass);
        SetUpFoodIconSprite(foodIDList[0], answerNullFoodIconSpriteClass);

        answerNullQuestionFoodIconSpriteClass.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        answerNullFoodIconSpriteClass.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                
        ////foodIcon
        for (var aFood = 0; aFood < totalAnswer; aFood++) 
        {
          answerNullFoodObjectList[aFood].SetActive(true);
          SetUpFoodIconSprite(foodIDList[0], answerNullFoodObjectList[aFood].GetComponent<UI2DSprite>());
          answerNullFoodObjectList[aFood].transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        }

        answerNullParent.SetActive(true);

        break;
      case "Add":
        // At difficulties 1 and 2 both ratios are 1, so the formula reduces to a plain sum. Dummy
        // question 4 gives 2*3 + 4*1 = 10.
        totalAnswer = (in_amount1*in_ratio1)+(in_amount2*in_ratio2);
        equationIconSpriteClass.sprite2D = addSprite;

        questionDisplayEquationParent.SetActive(true);
        equationQuestionLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question);
        SetUpFoodIconSprite(foodIDList[0], equationFoodIcon1SpriteClass);
        SetUpFoodIconSprite(foodIDList[1], equationFoodIcon2SpriteClass);

        equationFoodIcon1SpriteClass.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        equationFoodIcon2SpriteClass.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                
        ////foodIcon
        SetUpFoodIconSprite(foodIDList[0], answerEquationQuestionFood1IconSpriteClass);
        SetUpFoodIconSprite(foodIDList[1], answerEquationQuestionFood2IconSpriteClass);

        answerEquationIconSpriteClass.sprite2D = addSprite;

        answerEquationQuestionFood1IconSpriteClass.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        answerEquationQuestionFood2IconSpriteClass.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                
        SetUpFoodIconSprite(foodIDList[0], answerEquationFood1IconSpriteClass);
        SetUpFoodIconSprite(foodIDList[1], answerEquationFood2IconSpriteClass);

        answerEquationQuestionFood1IconSpriteClass.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        answerEquationQuestionFood2IconSpriteClass.transform.localScale = new Vector3(1.5f, 1.5f, 1f);

        ////foodIcon
        SetUpFoodIconSprite(foodIDList[0], answerScreenFood1IconSpriteClass);
        SetUpFoodIconSprite(foodIDList[1], answerScreenFood2IconSpriteClass);

        answerRatioFood1LabelClass.text = in_ratio1.ToString();
        answerRatioFood2LabelClass.text = in_ratio2.ToString();

        // Both amounts must fit within their icon lists, because each loop indexes from 0 up to
        // the amount.
        for (var aFood = 0; aFood < in_amount1; aFood++) 
        {
          answerEquationFood1ObjectList[aFood].SetActive(true);
          SetUpFoodIconSprite(foodIDList[0], answerEquationFood1ObjectList[aFood].GetComponent<UI2DSprite>());
          answerEquationFood1ObjectList[aFood].transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        }

        for (var aFood = 0; aFood < in_amount2; aFood++) 
        {
          answerEquationFood2ObjectList[aFood].SetActive(true);
          SetUpFoodIconSprite(foodIDList[1], answerEquationFood2ObjectList[aFood].GetComponent<UI2DSprite>());
          answerEquationFood2ObjectList[aFood].transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        }

        answerEquationParent.SetActive(true);

        break;
      case "Subtract":
        // Dummy question 3 gives 3*10 - 4*5 = 10. Nothing here clamps the result, so a larger
        // second product yields a negative total.
        totalAnswer = (in_amount1*in_ratio1) - (in_amount2*in_ratio2);
        equationIconSpriteClass.sprite2D = subSprite;

        questionDisplayEquationParent.SetActive(true);
        equationQuestionLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question);
        SetUpFoodIconSprite(foodIDList[0], equationFoodIcon1SpriteClass);
        SetUpFoodIconSprite(foodIDList[1], equationFoodIcon2SpriteClass);

        equationFoodIcon1SpriteClass.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        equationFoodIcon2SpriteClass.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                
        ////foodIcon
        SetUpFoodIconSprite(foodIDList[0], answerEquationQuestionFood1IconSpriteClass);
        SetUpFoodIconSprite(foodIDList[1], answerEquationQuestionFood2IconSpriteClass);

        answerEquationIconSpriteClass.sprite2D = subSprite;

        answerEquationQuestionFood1IconSpriteClass.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        answerEquationQuestionFood2IconSpriteClass.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                
        SetUpFoodIconSprite(foodIDList[0], answerEquationFood1IconSpriteClass);
        SetUpFoodIconSprite(foodIDList[1], answerEquationFood2IconSpriteClass);

        answerEquationQuestionFood1IconSpriteClass.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        answerEquationQuestionFood2IconSpriteClass.transform.localScale = new Vector3(1.5f, 1.5f, 1f);

        ////foodIcon
        SetUpFoodIconSprite(foodIDList[0], answerScreenFood1IconSpriteClass);
        SetUpFoodIconSprite(foodIDList[1], answerScreenFood2IconSpriteClass);

        answerRatioFood1LabelClass.text = in_ratio1.ToString();
        answerRatioFood2LabelClass.text = in_ratio2.ToString();

        for (var aFood = 0; aFood < in_amount1; aFood++) 
        {
          answerEquationFood1ObjectList[aFood].SetActive(true);
          SetUpFoodIconSprite(foodIDList[0], answerEquationFood1ObjectList[aFood].GetComponent<UI2DSprite>());
          answerEquationFood1ObjectList[aFood].transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        }

        for (var aFood = 0; aFood < in_amount2; aFood++) 
        {
          answerEquationFood2ObjectList[aFood].SetActive(true);
          SetUpFoodIconSprite(foodIDList[1], answerEquationFood2ObjectList[aFood].GetComponent<UI2DSprite>());
          answerEquationFood2ObjectList[aFood].transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        }


        answerEquationParent.SetActive(true);

        break;
      default:
        Debug.Log("error calculate total answer: " + in_type);
        break;
    }
  }

  /// <summary>
  /// Both used_object fields must be plain whole numbers, because a value such as "3, 10" makes
  /// int.Parse throw. A Null question counts only the first amount, yet table 2 still shows
  /// food2Amount items of a different food.
  /// </summary>
  private void SetUpDifficulty1()
  {
    Debug.Log("set up diff 1");
    food1Amount = int.Parse(currentQuestionClass.used_object_1);
    food2Amount = int.Parse(currentQuestionClass.used_object_2);
    // A random amount from 1 to 9 for the third table, which the answer never uses.
    food3Amount = UnityEngine.Random.Range(1, 10);

    SetUpQuestionLabelAndAnswer(food1Amount, food2Amount, 1, 1, currentQuestionClass.question_type);
    SetUpNormalTables(food1Amount, food2Amount, food3Amount);

    Debug.Log("diff 1, food1: " + food1Amount.ToString() + ", food2: " + food2Amount.ToString() + ", food3: " + food3Amount.ToString());
  }

  /// <summary>
  /// Follows the same steps as difficulty 1. The difference comes from the question data, which for
  /// the dummy question is of type Add.
  /// </summary>
  private void SetUpDifficulty2()
  {
    Debug.Log("set up diff 2");
    food1Amount = int.Parse(currentQuestionClass.used_object_1);
    food2Amount = int.Parse(currentQuestionClass.used_object_2);
    food3Amount = UnityEngine.Random.Range(1, 10);

    SetUpQuestionLabelAndAnswer(food1Amount, food2Amount, 1, 1, currentQuestionClass.question_type);
    SetUpNormalTables(food1Amount, food2Amount, food3Amount);

    Debug.Log("diff 2, food1: " + food1Amount.ToString() + ", food2: " + food2Amount.ToString() + ", food3: " + food3Amount.ToString());
  }

  /// <summary>
  /// Each used_object field holds "amount, ratio". For example, "3, 10" splits into "3" and " 10",
  /// the spaces are stripped, and the result is amount 3 and ratio 10.
  /// </summary>
  private void SetUpDifficulty345()
  {
    Debug.Log("set up diff 3,4,5");

    string [] aParameter1;
    string [] aParameter2;

    aParameter1 = currentQuestionClass.used_object_1.Split(',');
    aParameter2 = currentQuestionClass.used_object_2.Split(',');

    Debug.Log("param1 count: " + aParameter1.Length + ", param2 count: " + aParameter2.Length);

    RemoveEmptySpace(aParameter1);
    RemoveEmptySpace(aParameter2);

    // Each field needs at least two comma-separated parts. Otherwise indexing [1] throws
    // IndexOutOfRangeException.
    food1Amount = int.Parse(aParameter1[0]);
    food1Ratio = int.Parse(aParameter1[1]);

    food2Amount = int.Parse(aParameter2[0]);
    food2Ratio = int.Parse(aParameter2[1]);

    // The two extra ratio tables get 1 to 4 items each.
    food3Amount = UnityEngine.Random.Range(1, 5);
    food4Amount = UnityEngine.Random.Range(1, 5);

    // Extra-table ratios are 2 to 5 at difficulties 3 and 4 and 6 to 10 at difficulty 5. Any other
    // level keeps the zero from the reset.
    if(ReturnCurrentDifficulty() == 3 || ReturnCurrentDifficulty() == 4) 
    {
      food3Ratio = UnityEngine.Random.Range(2, 6);
      food4Ratio = UnityEngine.Random.Range(2, 6);
    } 
    else if(ReturnCurrentDifficulty() == 5) 
    {
      food3Ratio = UnityEngine.Random.Range(6, 11);
      food4Ratio = UnityEngine.Random.Range(6, 11);
    }

    SetUpQuestionLabelAndAnswer(food1Amount, food2Amount, food1Ratio, food2Ratio, currentQuestionClass.question_type);
    SetUpEquationTables(food1Amount, food2Amount, food3Amount, food4Amount, food1Ratio, food2Ratio, food3Ratio, food4Ratio);

    Debug.Log("diff 345, food1: " + food1Amount.ToString() + ", food2: " + food2Amount.ToString() + ", food3: " + food3Amount.ToString() + ", food4: " + food4Amount.ToString());
  }

  /// <summary>
  /// Rewrites the array in place and removes only the space character.
  /// </summary>
  private void RemoveEmptySpace(string [] in_stringArray)
  {
    for (var i = 0; i < in_stringArray.Length; i++) 
    {
      in_stringArray[i] = in_stringArray[i].Replace(" ", string.Empty);
    }
  }

  /// <summary>
  /// Clears the answer label and hides both answer panels, the answer-screen food panels and every
  /// answer food icon.
  /// </summary>
  private void OffAllAnswerObjects()
  {
    answerLabelClass.text = string.Empty;
    answerNullParent.SetActive(false);
    answerEquationParent.SetActive(false);
    answerScreenFood1Parent.SetActive(false);
    answerScreenFood2Parent.SetActive(false);

    foreach( var aFood in answerNullFoodObjectList)
    {
      aFood.SetActive(false);
    }

    foreach( var aFood in answerEquationFood1ObjectList)
    {
      aFood.SetActive(false);
    }

    foreach( var aFood in answerEquationFood2ObjectList)
    {
      aFood.SetActive(false);
    }
  }

  #endregion

  /// <summary>
  /// Returns all per-question state to a blank, covered screen. It must run before a question's
  /// setup because it also draws fresh character and food orders.
  /// </summary>
  private void ResetObjectsBeforeQuestion()
  {
    userAnswerString = string.Empty;

    food1Amount = 0;
    food1Ratio = 0;
    food2Amount = 0;
    food2Ratio = 0;
    food3Amount = 0;
    food3Ratio = 0;
    food4Amount = 0;
    food4Ratio = 0;
    // Zeroing here means an unmatched question_type leaves the expected answer at 0 instead of
    // carrying over the previous total.
    totalAnswer = 0;

    OffAllAnswerObjects();

    normalFoodParent.SetActive(false);
    ratioFoodParent.SetActive(false);
   
    normalTable1Script.OffAllCharactersAndFoods();
    normalTable2Script.OffAllCharactersAndFoods();
    normalTable3Script.OffAllCharactersAndFoods();

    ratioTable1Script.OffAllCharactersAndFoods();
    ratioTable2Script.OffAllCharactersAndFoods();
    ratioTable3Script.OffAllCharactersAndFoods();
    ratioTable4Script.OffAllCharactersAndFoods();

    nullNumScrollValue1Script.ResetNumberScroll();
    nullNumScrollValue10Script.ResetNumberScroll();
    equationNumScrollValue1Script.ResetNumberScroll();
    equationNumScrollValue10Script.ResetNumberScroll();

    realAnswerDisplayObject.SetActive(false);
    realAnswerDisplayObject.transform.localScale = Vector3.zero;

    questionDisplayNullParent.SetActive(false);
    questionDisplayEquationParent.SetActive(false);

    // The new orders are read by the table setup and the icon setup that follow.
    SetUpRandomCharacterAndFood();

    // The black cover returns at full scale, and the question intro coroutines shrink it away.
    blackCoverSpriteObject.transform.localScale = Vector3.one;
    blackCoverSpriteObject.SetActive(true);
  }

  private void ResetQuestion()
  {
  }

  /// <summary>
  /// Clears the stored answer and shows the input controls again.
  /// </summary>
  private void ResetQuestionForTutorial()
  {
    userAnswerString = string.Empty;
    OnOffButtons(true);
  }

  /// <summary>
  /// Turning on shows the submit button and only the scroller pair for the current difficulty.
  /// Turning off hides the button and all four scrollers.
  /// </summary>
  private void OnOffButtons(bool in_isOn)
  {
    if(in_isOn == true)
    {
      TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);

      if(ReturnCurrentDifficulty() == 1)
      {
        nullNumScrollValue1Script.OnOffScrollObject(true);
        nullNumScrollValue10Script.OnOffScrollObject(true);
      }
      else
      {
        equationNumScrollValue1Script.OnOffScrollObject(true);
        equationNumScrollValue10Script.OnOffScrollObject(true);
      }
    }
    else
    {
      TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);

      nullNumScrollValue1Script.OnOffScrollObject(false);
      nullNumScrollValue10Script.OnOffScrollObject(false);
      equationNumScrollValue1Script.OnOffScrollObject(false);
      equationNumScrollValue10Script.OnOffScrollObject(false);
    }
  }

  /// <summary>
  /// Normal mode parses the player's difficulty string, and adaptive mode asks the manager for its
  /// level. Any other mode falls back to 1.
  /// </summary>
  private int ReturnCurrentDifficulty()
  {
    if(GameSetting.IsNormalGameMode())
    {
      return int.Parse(GetPlayerCurrentDifficulty());
    }
    else if(GameSetting.IsAdaptiveLearningMode())
    {
      return AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
    }

    return 1;
  }

  #region COROUTINE

  /// <summary>
  /// Waits 0.5 seconds after a scroller is released and brings the submit button back only if no
  /// new drag has started.
  /// </summary>
  private IEnumerator StartOnSubmitButtonAnimation()
  {
    yield return new WaitForSeconds(0.5f);
    if(isDraggingScrollBar == false)
    {
      TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
    }
  }

  /// <summary>
  /// Raises the cover, waits 0.1 seconds, then builds the question. In tutorial status that
  /// question comes from the dummy list.
  /// </summary>
  private IEnumerator StartInteractiveTutorialAnimation()
  {
    isInteractiveTutorial = true;
    blackCoverSpriteObject.SetActive(true);

    yield return new WaitForSeconds(0.1f);
    InitializeQuestion();
  }

  /// <summary>
  /// Only removes the cover. Unlike the game intro it neither plays the food animations nor enables
  /// the input controls.
  /// </summary>
  private IEnumerator RunAnimationOfInitializingTutorialQuestion()
  {
    Debug.Log("run animation of initializing tutorial question");

    yield return new WaitForSeconds(0.2f);
    TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0f, 0f, 0f));
    yield return new WaitForSeconds(0.5f);
  }

  private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
  {
    Debug.Log("run animation of submitting answer during tutorial");
    yield return new WaitForSeconds(0.1f);
  }

  /// <summary>
  /// The timeline runs: 0.2 seconds, cover shrinks over 0.3 seconds, 0.5 seconds, food-in
  /// animations, 1.5 seconds, then input is enabled. That is about 2.2 seconds before the player
  /// can answer.
  /// </summary>
  private IEnumerator RunAnimationOfInitializingQuestion()
  {
    Debug.Log("run animation of initializing question");

    yield return new WaitForSeconds(0.2f);
    TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
    yield return new WaitForSeconds(0.5f);

    // Difficulties below 3 animate the three normal tables and the rest animate the four ratio
    // tables. This is the same split SetUpQuestionDetail uses for its layouts.
    if(ReturnCurrentDifficulty() < 3)
    {
      normalTable1Script.PlayFoodInAnimation();
      normalTable2Script.PlayFoodInAnimation();
      normalTable3Script.PlayFoodInAnimation();
    }
    else
    {
      ratioTable1Script.PlayFoodInAnimation();
      ratioTable2Script.PlayFoodInAnimation();
      ratioTable3Script.PlayFoodInAnimation();
      ratioTable4Script.PlayFoodInAnimation();
    }

    yield return new WaitForSeconds(1.5f);

    OnOffButtons(true);
    if(GameSetting.IsAdaptiveLearningMode() == true)
    {
      // The adaptive manager is told the question is ready only after the controls are live.
      AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
    }
    this.gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), true);
    this.gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
  }

  /// <summary>
  /// Plays the table result animations and the feedback for right or wrong, then records the
  /// answer, covers the screen and advances the question.
  /// </summary>
  private IEnumerator RunAnimationOfSubmittingAnswer()
  {
    Debug.Log("run animation of submitting answer: " + userAnswerString);

    // correct is stored as the string "1" or "0", and question_id and answer are filled in later,
    // after the feedback finishes.
    JsonAnswer userAnswer = new JsonAnswer();

    if(ReturnCurrentDifficulty() < 3)
    {
      normalTable1Script.PlayResultAnimation(isCorrect);
      normalTable2Script.PlayResultAnimation(isCorrect);
      normalTable3Script.PlayResultAnimation(isCorrect);
    }
    else
    {
      ratioTable1Script.PlayResultAnimation(isCorrect);
      ratioTable2Script.PlayResultAnimation(isCorrect);
      ratioTable3Script.PlayResultAnimation(isCorrect);
      ratioTable4Script.PlayResultAnimation(isCorrect);
    }

    yield return new WaitForSeconds(0.5f);

    // A correct answer plays a cheer, the winning sound and ShowCorrect, and increments the
    // correct count.
    if(isCorrect == true)
    {
      sfxAudioSource.PlayOneShot(yayAudio);
      yield return new WaitForSeconds(1.5f);

      GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);   
      IncreaseUserCorrectCount();
      userAnswer.correct = "1";

      ShowCorrect();

      yield return new WaitForSeconds(1.5f);
    }
    else
    {
      sfxAudioSource.PlayOneShot(booAudio);
      yield return new WaitForSeconds(1f);

      GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
      userAnswer.correct = "0";

      ShowWrong();

      yield return new WaitForSeconds(1.5f);

      // After a wrong answer the correct-answer panel is shown for 3 seconds before it slides out.
      answerDisplayScript.PlayCorrectPanelIn();
      yield return new WaitForSeconds(3f);
      answerDisplayScript.PlayCorrectPanelOut();
    }

    yield return new WaitForSeconds(0.1f);
    if(GameSetting.IsNormalGameMode())
    {
      yield return new WaitForSeconds(1.5f);
    }
    else if(GameSetting.IsAdaptiveLearningMode() == true)
    {
      // The do-while waits at least one frame, then keeps waiting while the manager's feedback
      // animation is still playing.
      do 
      {
        yield return null;
      }
      while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation() == true);
    }

    userAnswer.question_id = currentQuestionClass.id;
    userAnswer.answer = userAnswerString;
    AddUserAnswerIntoList(userAnswer);

    yield return new WaitForSeconds(0.2f);
    // Re-covers the screen before the progress bar update, so the next question's reset happens
    // under the cover.
    blackCoverSpriteObject.SetActive(true);
    TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);
    yield return new WaitForSeconds(0.3f);

    ownQuestionIndex++;
    UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

    // Only normal mode updates the score and chooses the next step. In adaptive mode the coroutine
    // ends here, and the only hooks in this class that lead back to InitializeQuestion are the
    // callbacks set in SetUpGame.
    if(GameSetting.IsNormalGameMode())
    {
      yield return new WaitForSeconds(0.5f);
      yield return StartCoroutine (UpdateUserScore());
      yield return new WaitForSeconds(0.2f);
      // In accuracy mode a wrong answer resets the correct count and ends the game. Otherwise
      // play moves on to the next question.
      if(isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
      {
        ResetUserCorrectCount ();
        EndGame();
      } 
      else 
      {
        NextQuestion();
      }
    }
  }

  /// <summary>
  /// Yields a single frame and does nothing else.
  /// </summary>
  private IEnumerator RunAnimationOfShowingNextQuestion()
  {
    yield return null;
  }

  #endregion
 
  /// <summary>
  /// Only logs a message.
  /// </summary>
  public void GoToNextTutorialStep()
  {
    Debug.Log("go to next tutorial step");
  }

}
