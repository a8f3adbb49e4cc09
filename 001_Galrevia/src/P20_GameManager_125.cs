/*
 * Runs a money-counting shop game. Each question gives a dollar amount as text, and the player
 * taps bill and coin buttons to lay out money. On submit, the laid-out total in cents is compared
 * with the question's amount, also converted to cents. During the tutorial the questions come from
 * five built-in entries, and during play they come from the deserialized JSON. InitializeQuestion
 * clears the board, loads the question for the current status and starts an intro coroutine that
 * shows the buttons allowed by option_bill and option_coin. Each tap updates a per-denomination
 * count, spawns a tagged sprite and recomputes the total, which the submit coroutines turn into
 * feedback, recorded answers and the next question or the end of the game.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills in the GameManager_ZapZapMath overrides for this game. Whether it is in the tutorial or in
/// real play is read each time through GetCurrentGameStatus rather than stored in this class.
/// </summary>
public class P20_GameManager_125 : GameManager_ZapZapMath
{
    //============================================================
    #region for JsonClass

    public class JsonResponse_P125 : JsonResponse
    {
        /// <summary>
        /// Typed payload, so GetCurrentQuestion can read option_coin and option_bill without
        /// casting.
        /// </summary>
        public ResponseData_P125 data { get; set; }
    }

    public class ResponseData_P125 : ResponseData
    {
        /// <summary>
        /// Indexed directly by GetCurrentQuestionIndex, so an index past the end of the list
        /// throws.
        /// </summary>
        public List<ResponseQuestion_P125> questions { get; set; }
    }

    public class ResponseQuestion_P125 : ResponseQuestion
    {
        /// <summary>
        /// Both flags are compared only with the string "1" or "0". Bill "1" with coin "1" shows
        /// every money button, bill "1" with coin "0" shows only bills, and bill "0" with coin "1"
        /// shows only coins. Any other pair matches no case, and no money button is shown.
        /// </summary>
        public string option_coin { get; set; }
        public string option_bill { get; set; }
    }
    #endregion
    //============================================================

    #region for variables

    //---------- json data ----------
    private JsonResponse_P125 questionData;
    /// <summary>
    /// Set by SetUpDummyQuestion or SetUpRealQuestion. It is read by the intro coroutines for the
    /// button flags and by the submit coroutine for the answer id.
    /// </summary>
    private ResponseQuestion_P125 currentQuestionClass = new ResponseQuestion_P125();
    /// <summary>
    /// Rebuilt by GenerateDummyQuestions in OnStart, which must run before a tutorial question is
    /// loaded.
    /// </summary>
    private List<ResponseQuestion_P125> dummyQuestionList;

    //---------- tutorial ----------
    private int tutorialIndex = 0;
    
    /// <summary>
    /// The story and tutorial texts are passed through GameSetting.GetLocalizedString each time
    /// they are put on a label.
    /// </summary>
    [Header("UI Label")]
    private string storyTextArray = "This shop only accepts the exact amount. Please help me count the correct amount of money to pay.";
    private string tutorialText1 = "Read the question and form the correct amount of money.";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";
    /// <summary>
    /// Both labels are filled once in OnStart and not changed afterwards.
    /// </summary>
    public UILabel storyLabelClass;
    public UILabel continueGameLabelClass;

    [Header("GameObject for tutorial")]
    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    /// <summary>
    /// Code reads entries 0 and 1 by index: 0 is the instruction step and 1 is the step shown after
    /// a correct tutorial answer. The list therefore needs at least two entries.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;
    /// <summary>
    /// Turned on during the tutorial intro and turned off by OffAllInteractiveTutorialObjects.
    /// </summary>
    public List<GameObject> highlightObjectList = new List<GameObject>();
    /// <summary>
    /// Written only by OnAnswerSubmitted and read by the submit coroutines after it.
    /// </summary>
    public bool isCorrect = false;

    //---------- user's answer ----------
    public int currentQuestionId = 0;
    /// <summary>
    /// These buttons are shown and hidden by tweening their scale between zero and one, not by
    /// SetActive.
    /// </summary>
    public GameObject submitButtonObject;
    public GameObject resetButtonObject;
    public GameObject bill1ButtonObject;
    public GameObject bill5ButtonObject;
    public GameObject coin1ButtonObject;
    public GameObject coin10ButtonObject;
    public GameObject coin5ButtonObject;
    public GameObject coin50ButtonObject;
    /// <summary>
    /// The player's total as a dollar string with two decimals, for example "1.72". It is stored
    /// with the submitted answer and shown in the speech bubble after a wrong answer.
    /// </summary>
    public string userAnswerString;

    public UILabel questionLabelClass;
    /// <summary>
    /// Each label shows how many of one denomination has been laid out. The reset methods set it
    /// back to "0".
    /// </summary>
    public UILabel bill1AmountLabelClass;
    public UILabel bill5AmountLabelClass;
    public UILabel coin1AmountLabelClass;
    public UILabel coin10AmountLabelClass;
    public UILabel coin5AmountLabelClass;
    public UILabel coin50AmountLabelClass;
    /// <summary>
    /// Cleared before each question and filled with userAnswerString only after a wrong answer in
    /// real play.
    /// </summary>
    public UILabel speechLabelClass;

    //---------- counting money ----------
    public int currentBill1Amount = 0;
    /// <summary>
    /// Per-denomination counts. CheckIsReachMax stops a count from rising once it is above 29.
    /// </summary>
    public int currentBill5Amount = 0;
    public int currentCoin1Amount = 0;
    public int currentCoin5Amount = 0;
    public int currentCoin10Amount = 0;
    public int currentCoin50Amount = 0;
    /// <summary>
    /// Laid-out total in cents, for example one 100 bill plus three 10 coins gives 130.
    /// </summary>
    public int currentTotalMoneyAmount = 0;

    /// <summary>
    /// Target in cents, parsed from the question text by SetUpQuestionDetail.
    /// </summary>
    public int questionAmount = 0;

    /// <summary>
    /// Indicator parents follow the same show and hide rules as the matching money buttons.
    /// </summary>
    public GameObject bill1IndicatorParent;
    public GameObject bill5IndicatorParent;
    public GameObject coin1IndicatorParent;
    public GameObject coin10IndicatorParent;
    public GameObject coin5IndicatorParent;
    public GameObject coin50IndicatorParent;

    /// <summary>
    /// Three row parents per denomination: taps 1 to 10 go to row 1, 11 to 20 to row 2, and 21 to
    /// 29 to row 3.
    /// </summary>
    public GameObject bill1Row1Parent;
    public GameObject bill1Row2Parent;
    public GameObject bill1Row3Parent;
    public GameObject bill5Row1Parent;
    public GameObject bill5Row2Parent;
    public GameObject bill5Row3Parent;
    public GameObject coin1Row1Parent;
    public GameObject coin1Row2Parent;
    public GameObject coin1Row3Parent;
    public GameObject coin10Row1Parent;
    public GameObject coin10Row2Parent;
    public GameObject coin10Row3Parent;
    public GameObject coin5Row1Parent;
    public GameObject coin5Row2Parent;
    public GameObject coin5Row3Parent;
    public GameObject coin50Row1Parent;
    public GameObject coin50Row2Parent;
    public GameObject coin50Row3Parent;

    /// <summary>
    /// Each prefab needs a UI2DSprite component, because CreateMoney sets its depth.
    /// </summary>
    public GameObject bill1Prefab;
    public GameObject bill5Prefab;
    public GameObject coin1Prefab;
    public GameObject coin10Prefab;
    public GameObject coin5Prefab;
    public GameObject coin50Prefab;

    //---------- sfx ----------
    [Header("Audio clip")]
    public AudioClip bill1CreatedAudio;
    public AudioClip bill5CreatedAudio;
    public AudioClip coin1CreatedAudio;
    public AudioClip coin10CreatedAudio;
    public AudioClip coin5CreatedAudio;
    public AudioClip coin50CreatedAudio;

    public AudioClip presentAppearedAudio;
    public AudioClip shimmeringAudio;
    public AudioClip explosionAudio;
    public AudioClip collectMoneyAudio;

    public AudioClip helloAudio;
    public AudioClip shopkeeperHappyAudio;
    public AudioClip shopkeeperAngryAudio;
    /// <summary>
    /// Uses PlayOneShot throughout, so a new tap sound does not cut off one still playing.
    /// </summary>
    public AudioSource sfxAudioSource;

    //---------- gameobject ----------
    public GameObject walletObject;
    /// <summary>
    /// The present replaces the item after a correct answer, and the explosion particle plays after
    /// a wrong one.
    /// </summary>
    public GameObject presentObject;
    /// <summary>
    /// ResetObjectsBeforeQuestion picks one of these sprites at random for each question.
    /// </summary>
    public Sprite[] itemSpriteArray = new Sprite[8];
    public GameObject itemObject;
    public GameObject cashierObject;
    public GameObject shopkeeperObject;
    public GameObject speechSpriteObject;
    public GameObject shinnyParticle;
    public GameObject explosionParticle;

    /// <summary>
    /// Full-screen cover. The intro coroutines shrink it away, and the submit coroutine grows it
    /// back before the next question.
    /// </summary>
    public GameObject blackCoverSpriteObject;

    //---------- animator ----------
    Animator shopkeeperAnimator;

    //---------- dummy question ----------
    ResponseQuestion_P125 dummyQuestion1 = new ResponseQuestion_P125();
    /// <summary>
    /// Five reusable instances. GenerateDummyQuestions overwrites their fields on every call
    /// instead of creating new objects.
    /// </summary>
    ResponseQuestion_P125 dummyQuestion2 = new ResponseQuestion_P125();
    ResponseQuestion_P125 dummyQuestion3 = new ResponseQuestion_P125();
    ResponseQuestion_P125 dummyQuestion4 = new ResponseQuestion_P125();
    ResponseQuestion_P125 dummyQuestion5 = new ResponseQuestion_P125();

    #endregion
    //============================================================


    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // questionData stays null until this runs. GetQuestionResponseData and the non-dummy
        // branch of GetCurrentQuestion both dereference it.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P125>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// useDummyData chooses the source, so callers set it first. The dummy list has five entries,
    /// so an index above 4 throws in the tutorial branch.
    /// </summary>
    protected ResponseQuestion_P125 GetCurrentQuestion()
    {
        if(useDummyData == false)
        {
            return questionData.data.questions[GetCurrentQuestionIndex()];
        }
        
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// Order matters here: shopkeeperAnimator must be assigned before any question is initialised,
    /// because ResetObjectsBeforeQuestion plays an animation on it. The dummy list must exist
    /// before the tutorial loads a question.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isCorrect = false;

        // currentQuestionId takes the index right after the reset and is not updated anywhere else
        // in this class.
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        shopkeeperAnimator = shopkeeperObject.GetComponent<Animator>();

        storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray);
        continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);

        // The cover starts at full scale and active, so the board is hidden until an intro
        // coroutine shrinks it.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // Everything interactive starts hidden; the intro coroutines reveal it after their
        // animations.
        OffAllInteractiveTutorialObjects();
        OnOffButtons(false);
        OnOffMoneyButtons(0);
        GenerateDummyQuestions();

        Debug.Log("on start() now");
    }

    protected override void SetUpGame()
    {

    }

    protected override void OnJsonDataDeserialized()
    {

    }

    /// <summary>
    /// Real play starts by loading the first question through the same path used between questions.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
        
    }
    
    /// <summary>
    /// Statuses other than TUTORIAL and GAME_STARTED only get the board reset, with no question
    /// loaded or intro run.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus());

        // Clears the previous question's money and visuals before the new question is read, so the
        // intro starts from an empty board.
        ResetObjectsBeforeQuestion();

        if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            SetUpDummyQuestion();
            StartCoroutine(RunAnimationOfInitializingTutorialQuestion());
        }
        else if(GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            SetUpRealQuestion();
            StartCoroutine(RunAnimationOfInitializingQuestion());
        }
        
        Debug.Log("finish initialize question");
    }
    protected override void ProceedToGameTutorial()
    {
        Debug.Log("proceed to game tutorial () now");

        // The tutorial status is expected to be set already, so InitializeQuestion takes its
        // dummy-question branch.
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        // StartGame belongs to the base class. In this class, OnGameStarted is the hook that loads
        // the first real question.
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {
        // Buttons are hidden first, so no taps can change the total while the feedback coroutine
        // runs.
        OnOffButtons(false);
        OnOffMoneyButtons(0);

        isCorrect = false;

        // Formats cents as dollars by padding or inserting a point: 0 gives "0.00", 7 gives
        // "0.07", 45 gives "0.45", 172 gives "1.72", 2337 gives "23.37" and 10000 gives "100.00".
        // The largest reachable total is 19980, thirty of each denomination, which is five digits
        // and gives "199.80".
        string tempAmountString = currentTotalMoneyAmount.ToString();
        if(tempAmountString.Length == 1)
        {
            tempAmountString = tempAmountString.Insert(0, "0.0"); 
        }
        else if(tempAmountString.Length == 2)
        {
            tempAmountString = tempAmountString.Insert(0, "0."); 
        }
        else if(tempAmountString.Length == 3)
        {
            tempAmountString = tempAmountString.Insert(1, "."); 
        }
        else if(tempAmountString.Length == 4)
        {
            tempAmountString = tempAmountString.Insert(2, "."); 
        }
        else if(tempAmountString.Length == 5)
        {
            tempAmountString = tempAmountString.Insert(3, "."); 
        }
        
        userAnswerString = tempAmountString;

        // The comparison is made on whole cents, so the formatted string plays no part in deciding
        // correctness.
        if(currentTotalMoneyAmount == questionAmount)
        {
            isCorrect = true;
        }

        Debug.Log("user answer: " + userAnswerString);
        
        // For any other status the buttons stay hidden and no feedback runs.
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
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        // Moving on simply re-runs the full question setup, which also resets the board.
        InitializeQuestion();
    }

    /// <summary>
    /// The amounts rise from under a dollar to tens of dollars. Each is written with a leading "$"
    /// and exactly two decimals, which SetUpQuestionDetail relies on to get cents.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P125>();

        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "$0.90";
        dummyQuestion1.option_coin = "1";
        dummyQuestion1.option_bill = "0";

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "$1.72";
        dummyQuestion2.option_coin = "1";
        dummyQuestion2.option_bill = "0";

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "$3.00";
        dummyQuestion3.option_coin = "0";
        dummyQuestion3.option_bill = "1";

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "$23.37";
        dummyQuestion4.option_coin = "1";
        dummyQuestion4.option_bill = "1";
        
        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.question = "$63.92";
        dummyQuestion5.option_coin = "1";
        dummyQuestion5.option_bill = "1";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }
    
    private void Update()
    {

    }

    //============================================================
    #region tutorial event

    public void OnClickContinueGameButton()
    {
        // Tutorial overlays are hidden before real play starts, so none stay over the first
        // question.
        OffAllInteractiveTutorialObjects();
        ProceedToPlayingGame();
    }

    public void OnClickTapAnywhereContainer()
    {
        // Acts only while the first tutorial step is showing; otherwise a tap does nothing.
        if(tutorialStepObjectList[0].activeSelf == true)
        {
            // Moves the same instruction text to the second step's label, shows that step and
            // turns the submit button on.
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText1);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            tapAnywhereContainer.SetActive(false);
            OnOffButtons(true);
        }
    }

    #endregion
    //============================================================

    #region button event

    public void OnClickSubmitButton()
    {
        // Submitting is allowed at any total, including zero, which gives the answer "0.00".
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    public void OnClickResetButton()
    {
        // Clears the laid-out money but keeps the question and the visible buttons.
        Debug.Log("pressing reset button");
        ResetQuestion();
    }

    public void OnClickBill1Button()
    {
        // Once the count is above 29 the tap changes nothing, but the label and total below are
        // still refreshed.
        if(!CheckIsReachMax(currentBill1Amount))
        {
            currentBill1Amount += 1;

            // Position within a row of ten. The 10th, 20th and 30th items give 0, which
            // CreateMoney treats as the top slot.
            int tempIndex = currentBill1Amount%10;

            // The row is chosen by the new count, and the last argument is the row's base depth:
            // 30, 20 and 40. For example, the 13th bill goes to row 2 with index 3.
            if(currentBill1Amount <= 10)
            {
                CreateMoney(bill1Prefab, bill1Row1Parent, currentBill1Amount, tempIndex, 30);
            }
            else if(currentBill1Amount > 10 && currentBill1Amount <= 20)
            {
                CreateMoney(bill1Prefab, bill1Row2Parent, currentBill1Amount, tempIndex, 20);
            }
            else if(currentBill1Amount > 20 && currentBill1Amount <= 29)
            {
                CreateMoney(bill1Prefab, bill1Row3Parent, currentBill1Amount, tempIndex, 40);
            }

            sfxAudioSource.PlayOneShot(bill1CreatedAudio);
        }

        // Label and total are refreshed on every tap, so they always match the counters.
        bill1AmountLabelClass.text = currentBill1Amount.ToString();

        CalculateTotalMoney();
    }

    public void OnClickBill5Button()
    {
        // Same flow as the 100-cent bill button, for the 500-cent bill.
        if(!CheckIsReachMax(currentBill5Amount))
        {
            currentBill5Amount += 1;

            int tempIndex = currentBill5Amount%10;

            if(currentBill5Amount <= 10)
            {
                CreateMoney(bill5Prefab, bill5Row1Parent, currentBill5Amount, tempIndex, 30);
            }
            else if(currentBill5Amount > 10 && currentBill5Amount <= 20)
            {
                CreateMoney(bill5Prefab, bill5Row2Parent, currentBill5Amount, tempIndex, 20);
            }
            else if(currentBill5Amount > 20 && currentBill5Amount <= 29)
            {
                CreateMoney(bill5Prefab, bill5Row3Parent, currentBill5Amount, tempIndex, 40);
            }

            sfxAudioSource.PlayOneShot(bill5CreatedAudio);
        }

        bill5AmountLabelClass.text = currentBill5Amount.ToString();

        CalculateTotalMoney();
    }

    public void OnClickCoin1Button()
    {
        // Same flow as the 100-cent bill button, for the 1-cent coin.
        if(!CheckIsReachMax(currentCoin1Amount))
        {
            currentCoin1Amount += 1;

            int tempIndex = currentCoin1Amount%10;

            if(currentCoin1Amount <= 10)
            {
                CreateMoney(coin1Prefab, coin1Row1Parent, currentCoin1Amount, tempIndex, 30);
            }
            else if(currentCoin1Amount > 10 && currentCoin1Amount <= 20)
            {
                CreateMoney(coin1Prefab, coin1Row2Parent, currentCoin1Amount, tempIndex, 20);
            }
            else if(currentCoin1Amount > 20 && currentCoin1Amount <= 29)
            {
                CreateMoney(coin1Prefab, coin1Row3Parent, currentCoin1Amount, tempIndex, 40);
            }

            sfxAudioSource.PlayOneShot(coin1CreatedAudio);
        }

        coin1AmountLabelClass.text = currentCoin1Amount.ToString();

        CalculateTotalMoney();
    }

    public void OnClickCoin5Button()
    {
        // Same flow as the 100-cent bill button, for the 5-cent coin.
        if(!CheckIsReachMax(currentCoin5Amount))
        {
            currentCoin5Amount += 1;

            int tempIndex = currentCoin5Amount%10;

            if(currentCoin5Amount <= 10)
            {
                CreateMoney(coin5Prefab, coin5Row1Parent, currentCoin5Amount, tempIndex, 30);
            }
            else if(currentCoin5Amount > 10 && currentCoin5Amount <= 20)
            {
                CreateMoney(coin5Prefab, coin5Row2Parent, currentCoin5Amount, tempIndex, 20);
            }
            else if(currentCoin5Amount > 20 && currentCoin5Amount <= 29)
            {
                CreateMoney(coin5Prefab, coin5Row3Parent, currentCoin5Amount, tempIndex, 40);
            }

            sfxAudioSource.PlayOneShot(coin5CreatedAudio);
        }

        coin5AmountLabelClass.text = currentCoin5Amount.ToString();

        CalculateTotalMoney();
    }

    public void OnClickCoin10Button()
    {
        // Same flow as the 100-cent bill button, for the 10-cent coin.
        if(!CheckIsReachMax(currentCoin10Amount))
        {
            currentCoin10Amount += 1;
            int tempIndex = currentCoin10Amount%10;

            if(currentCoin10Amount <= 10)
            {
                CreateMoney(coin10Prefab, coin10Row1Parent, currentCoin10Amount, tempIndex, 30);
            }
            else if(currentCoin10Amount > 10 && currentCoin10Amount <= 20)
            {
                CreateMoney(coin10Prefab, coin10Row2Parent, currentCoin10Amount, tempIndex, 20);
            }
            else if(currentCoin10Amount > 20 && currentCoin10Amount <= 29)
            {
                CreateMoney(coin10Prefab, coin10Row3Parent, currentCoin10Amount, tempIndex, 40);
            }

            sfxAudioSource.PlayOneShot(coin10CreatedAudio);
        }

        coin10AmountLabelClass.text = currentCoin10Amount.ToString();
        
        CalculateTotalMoney();
    }

    public void OnClickCoin50Button()
    {
        // Same flow as the 100-cent bill button, for the 50-cent coin.
        if(!CheckIsReachMax(currentCoin50Amount))
        {
            currentCoin50Amount += 1;
            int tempIndex = currentCoin50Amount%10;

            if(currentCoin50Amount <= 10)
            {
                CreateMoney(coin50Prefab, coin50Row1Parent, currentCoin50Amount, tempIndex, 30);
            }
            else if(currentCoin50Amount > 10 && currentCoin50Amount <= 20)
            {
                CreateMoney(coin50Prefab, coin50Row2Parent, currentCoin50Amount, tempIndex, 20);
            }
            else if(currentCoin50Amount > 20 && currentCoin50Amount <= 29)
            {
                CreateMoney(coin50Prefab, coin50Row3Parent, currentCoin50Amount, tempIndex, 40);
            }

            sfxAudioSource.PlayOneShot(coin50CreatedAudio);
        }
        
        coin50AmountLabelClass.text = currentCoin50Amount.ToString();

        CalculateTotalMoney();
    }

    #endregion
    //============================================================

    #region other function

    private void SetUpDummyQuestion()
    {
        // The flag must be set before GetCurrentQuestion, because that call reads it to choose the
        // dummy list.
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }
    
    private void SetUpRealQuestion()
    {
        // Switches the question source to the JSON data, so questionData must have been
        // deserialized before real play.
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    private void SetUpQuestionDetail()
    {
        // Example: "$1.72" shows as-is on the label. The first character is removed to give
        // "1.72", and the point is removed to give "172", which parses to 172 cents. The text must
        // carry two decimal places for the result to be in cents. int.Parse throws on any other
        // non-digit character left in the string.
        string tempString = currentQuestionClass.question;
        string tempStringForAmount = tempString.Remove(0,1);

        questionLabelClass.text = tempString;

        tempStringForAmount = tempStringForAmount.Replace(".", string.Empty);
        questionAmount = int.Parse(tempStringForAmount);
        Debug.Log("questionAmount: " + questionAmount);
    }

    /// <summary>
    /// Returns true only for counts of 30 and above, so a count of 29 can still be raised once, to
    /// 30.
    /// </summary>
    private bool CheckIsReachMax(int in_moneyAmount)
    {
        bool isReachMax = false;

        if(in_moneyAmount > 29)
        {
            isReachMax = true;
        }
        else
        {
            isReachMax = false;
        }

        return isReachMax;
    }

    private void AddMoney(GameObject[] in_objectArray, int in_index)
    {
        // Activates the element at the given index. An index outside the array throws.
        in_objectArray[in_index].SetActive(true);
    }

    private void CreateMoney(GameObject in_prefab, GameObject in_parent, int in_totalAmount, int in_index, int in_depthIndex)
    {
        // Example: with in_index 3 in row 2, the sprite ends at y 30 with depth 23. With in_index
        // 0, for the 10th or 20th item, it ends at y 100 with depth base + 10. Each step of ten
        // units puts later items higher and in front.
        Debug.Log("create money for: " + in_prefab.name + ", with index: " + in_index);

        GameObject newMoney = Instantiate(in_prefab);
        Vector3 finalPositionVector = new Vector3(0f, in_index * 10f, 1f);

        // Index 0 stands for the tenth item in a row, so it is placed at the top rather than the
        // bottom.
        if(in_index == 0)
        {
            finalPositionVector = new Vector3(0f, 100f, 1f);
        }
        
        // The sprite starts invisible, 40 units above its final slot, so the tweens below make it
        // grow in and drop into place.
        newMoney.transform.parent = in_parent.transform;
        newMoney.transform.localScale = Vector3.zero;
        newMoney.transform.localPosition = new Vector3(0f, finalPositionVector.y + 40f, 0f);

        // ---------- sort layer ----------
        newMoney.tag = "Eight";
        // A count of 10, 20 or 30 gives index 0, so the depth uses 10 instead, keeping the top
        // item in front of the nine below it.
        if(in_totalAmount == 10 || in_totalAmount == 20 || in_totalAmount == 30)
        {
            newMoney.GetComponent<UI2DSprite>().depth = in_depthIndex + 10;
        }
        else
        {
            newMoney.GetComponent<UI2DSprite>().depth = in_depthIndex + in_index;
        }

        // The scale tween is shorter than the position tween, so the sprite reaches full size
        // while still moving.
        TweenScale.Begin(newMoney, 0.1f, Vector3.one);
        TweenPosition.Begin(newMoney, 0.5f, finalPositionVector).method = UITweener.Method.EaseOut;
    }

    private void CalculateTotalMoney()
    {
        // Bills count as 100 and 500 and coins as 1, 5, 10 and 50, all in cents, matching the
        // cents parsed from the question.
        int tempBill1 = currentBill1Amount * 100;
        int tempBill5 = currentBill5Amount * 500;

        int tempCoin1 = currentCoin1Amount;
        int tempCoin10 = currentCoin10Amount * 10;
        int tempCoin5 = currentCoin5Amount * 5;
        int tempCoin50 = currentCoin50Amount * 50;

        currentTotalMoneyAmount = tempBill1 + tempBill5 + tempCoin1 + tempCoin10 + tempCoin5 + tempCoin50;

        Debug.Log("currentTotalMoneyAmount: " + currentTotalMoneyAmount);
    }

    private void RemoveAllLayMoney()
    {
        // Finds only active objects with this tag, and any other object in the scene tagged
        // "Eight" is destroyed too. Destroy takes effect at the end of the frame.
        GameObject[] layMoneyArray = GameObject.FindGameObjectsWithTag("Eight");

        foreach(GameObject money in layMoneyArray)
        {
            Destroy(money);
        }
    }

    private void ResetObjectsBeforeQuestion()
    {
        // Unlike ResetQuestion, this also clears the answer string and resets every visual for a
        // new question.
        userAnswerString = string.Empty;
        
        RemoveAllLayMoney();

        currentBill1Amount = 0;
        currentBill5Amount = 0;
        currentCoin1Amount = 0;
        currentCoin10Amount = 0;
        currentCoin5Amount = 0;
        currentCoin50Amount = 0;
        currentTotalMoneyAmount = 0;

        bill1AmountLabelClass.text = "0";
        bill5AmountLabelClass.text = "0";
        coin1AmountLabelClass.text = "0";
        coin10AmountLabelClass.text = "0";
        coin5AmountLabelClass.text = "0";
        coin50AmountLabelClass.text = "0";

        // The wallet is moved off-screen here, and the intro coroutines slide it back to the
        // origin.
        walletObject.transform.localPosition = new Vector3(0, -1500f, 0f);
        
        presentObject.transform.localScale = Vector3.zero;
        itemObject.transform.localScale = Vector3.one;
        // A new random item sprite is chosen for each question. It is resized with
        // MakePixelPerfect and then scaled to zero, so the intro's bounce tween grows it in.
        itemObject.GetComponent<UI2DSprite>().sprite2D = itemSpriteArray[Random.Range(0, itemSpriteArray.Length)];
        itemObject.GetComponent<UI2DSprite>().MakePixelPerfect();
        itemObject.transform.localScale = Vector3.zero;

        cashierObject.transform.localScale = Vector3.one;

        speechSpriteObject.transform.localScale = Vector3.zero;
        speechSpriteObject.SetActive(false);
        speechLabelClass.text = string.Empty;

        shinnyParticle.SetActive(false);
        explosionParticle.SetActive(false);

        OnOffMoneyIndicators(0);

        // Restarts the idle shopkeeper state from time zero, replacing any win or lose animation
        // from the last answer.
        shopkeeperAnimator.Play("CasherMathling", -1, 0f);

        // Covers the board at once; the intro coroutine removes the cover after setup.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    private void ResetQuestion()
    {
        // Leaves userAnswerString and the buttons unchanged, so the player can keep building a new
        // total for the same question.
        RemoveAllLayMoney();

        currentBill1Amount = 0;
        currentBill5Amount = 0;
        currentCoin1Amount = 0;
        currentCoin10Amount = 0;
        currentCoin5Amount = 0;
        currentCoin50Amount = 0;
        currentTotalMoneyAmount = 0;

        bill1AmountLabelClass.text = "0";
        bill5AmountLabelClass.text = "0";
        coin1AmountLabelClass.text = "0";
        coin10AmountLabelClass.text = "0";
        coin5AmountLabelClass.text = "0";
        coin50AmountLabelClass.text = "0";
    }

    private void ResetQuestionForTutorial()
    {
        // Used after a wrong tutorial answer. OnAnswerSubmitted hid all buttons, so they are shown
        // again here using the same flag mapping as the intro.
        userAnswerString = string.Empty;

        ResetQuestion();

        if(currentQuestionClass.option_bill == "1" && currentQuestionClass.option_coin == "1")
        {
            OnOffMoneyButtons(3);
            OnOffMoneyIndicators(3);
        }
        else if(currentQuestionClass.option_bill == "1" && currentQuestionClass.option_coin == "0")
        {
            OnOffMoneyButtons(2);
            OnOffMoneyIndicators(2);
        }
        else if(currentQuestionClass.option_bill == "0" && currentQuestionClass.option_coin == "1")
        {
            OnOffMoneyButtons(1);
            OnOffMoneyIndicators(1);
        }
        
        // In the tutorial this shows only the submit button, because OnOffButtons keeps the reset
        // button hidden in that status.
        OnOffButtons(true);
    }

    #endregion
    //============================================================

    #region on off for tutorial

    private void OffAllInteractiveTutorialObjects()
    {
        // Hides the tutorial overlays and highlights. It runs at start and again when the player
        // leaves the tutorial.
        tutorialMainParent.SetActive(false);
        tapAnywhereContainer.SetActive(false);

        foreach(GameObject gameObj in tutorialStepObjectList)
        {
            gameObj.SetActive(false);
        }

        foreach(GameObject gameObj in highlightObjectList)
        {
            gameObj.SetActive(false);
        }
    }

    private void OnOffMoneyButtons(int in_ID)
    {
        // 0 hides all six buttons, 1 shows the coins, 2 shows the bills and 3 shows all. Cases 1
        // and 2 only show buttons and never hide any, so they depend on an earlier case 0. Any
        // other id does nothing.
        switch(in_ID)
        {
            //turn off all buttons
            case 0:
                TweenScale.Begin(bill1ButtonObject, 0.1f, Vector3.zero);
                TweenScale.Begin(bill5ButtonObject, 0.1f, Vector3.zero);
                TweenScale.Begin(coin1ButtonObject, 0.1f, Vector3.zero);
                TweenScale.Begin(coin10ButtonObject, 0.1f, Vector3.zero);
                TweenScale.Begin(coin5ButtonObject, 0.1f, Vector3.zero);
                TweenScale.Begin(coin50ButtonObject, 0.1f, Vector3.zero);

            break;

            //turn on only coin buttons
            case 1:
                TweenScale.Begin(coin1ButtonObject, 0.1f, Vector3.one);
                TweenScale.Begin(coin10ButtonObject, 0.1f, Vector3.one);
                TweenScale.Begin(coin5ButtonObject, 0.1f, Vector3.one);
                TweenScale.Begin(coin50ButtonObject, 0.1f, Vector3.one);
            break;

            //turn on only bill buttons
            case 2:
                TweenScale.Begin(bill1ButtonObject, 0.1f, Vector3.one);
                TweenScale.Begin(bill5ButtonObject, 0.1f, Vector3.one);
            break;

            //turn on all buttons
            case 3:
                TweenScale.Begin(bill1ButtonObject, 0.1f, Vector3.one);
                TweenScale.Begin(bill5ButtonObject, 0.1f, Vector3.one);
                TweenScale.Begin(coin1ButtonObject, 0.1f, Vector3.one);
                TweenScale.Begin(coin10ButtonObject, 0.1f, Vector3.one);
                TweenScale.Begin(coin5ButtonObject, 0.1f, Vector3.one);
                TweenScale.Begin(coin50ButtonObject, 0.1f, Vector3.one);
            break;
        }
    }

    private void OnOffMoneyIndicators(int in_ID)
    {
        // Uses the same id scheme and rules as OnOffMoneyButtons, applied to the indicators.
        switch(in_ID)
        {
            //turn off all money indicators
            case 0:
                TweenScale.Begin(bill1IndicatorParent, 0.1f, Vector3.zero);
                TweenScale.Begin(bill5IndicatorParent, 0.1f, Vector3.zero);
                TweenScale.Begin(coin1IndicatorParent, 0.1f, Vector3.zero);
                TweenScale.Begin(coin10IndicatorParent, 0.1f, Vector3.zero);
                TweenScale.Begin(coin5IndicatorParent, 0.1f, Vector3.zero);
                TweenScale.Begin(coin50IndicatorParent, 0.1f, Vector3.zero);
            break;

            //turn on only coin money indicators
            case 1:
                TweenScale.Begin(coin1IndicatorParent, 0.1f, Vector3.one);
                TweenScale.Begin(coin10IndicatorParent, 0.1f, Vector3.one);
                TweenScale.Begin(coin5IndicatorParent, 0.1f, Vector3.one);
                TweenScale.Begin(coin50IndicatorParent, 0.1f, Vector3.one);
            break;

            //turn on only bill money indicators
            case 2:
                TweenScale.Begin(bill1IndicatorParent, 0.1f, Vector3.one);
                TweenScale.Begin(bill5IndicatorParent, 0.1f, Vector3.one);
            break;

            //turn on all money indicators
            case 3:
                TweenScale.Begin(bill1IndicatorParent, 0.1f, Vector3.one);
                TweenScale.Begin(bill5IndicatorParent, 0.1f, Vector3.one);
                TweenScale.Begin(coin1IndicatorParent, 0.1f, Vector3.one);
                TweenScale.Begin(coin10IndicatorParent, 0.1f, Vector3.one);
                TweenScale.Begin(coin5IndicatorParent, 0.1f, Vector3.one);
                TweenScale.Begin(coin50IndicatorParent, 0.1f, Vector3.one);
            break;
        }
    }

    private void OnOffButtons(bool in_isOn)
    {
        // The reset button appears only outside the tutorial, while hiding always tweens both
        // buttons to zero.
        if(in_isOn == true)
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
            if(GetCurrentGameStatus() != GameStatus.TUTORIAL)
            {
                TweenScale.Begin(resetButtonObject, 0.1f, Vector3.one);
            }
        }
        else
        {
            TweenScale.Begin(resetButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
        }
    }

    #endregion
    //============================================================

    #region run animation

    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        // Timeline: the cover shrinks for 0.5 s, the item bounces in for 1.5 s, then the greeting
        // plays and the wallet slides in for 1 s. After that the allowed buttons, highlights and
        // first tutorial step appear, and submit appears 0.5 s later.
        Debug.Log("run animation of initializing tutorial question");

        // The cover is deactivated only after the wait, so its shrink tween can finish first.
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);
        
        TweenScale.Begin(itemObject, 1f, Vector3.one).method = UITweener.Method.BounceIn;
        yield return new WaitForSeconds(1.5f);
        sfxAudioSource.PlayOneShot(helloAudio);
        TweenPosition.Begin(walletObject, 0.5f, Vector3.zero).method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(1f);
        
        if(currentQuestionClass.option_bill == "1" && currentQuestionClass.option_coin == "1")
        {
            OnOffMoneyButtons(3);
            OnOffMoneyIndicators(3);
        }
        else if(currentQuestionClass.option_bill == "1" && currentQuestionClass.option_coin == "0")
        {
            OnOffMoneyButtons(2);
            OnOffMoneyIndicators(2);
        }
        else if(currentQuestionClass.option_bill == "0" && currentQuestionClass.option_coin == "1")
        {
            OnOffMoneyButtons(1);
            OnOffMoneyIndicators(1);
        }

        foreach(GameObject gameObj in highlightObjectList)
        {
            gameObj.SetActive(true);
        }

        // The parent must be active for the step object turned on next to be visible.
        tutorialMainParent.SetActive(true);

        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);

        yield return new WaitForSeconds(0.5f);
        OnOffButtons(true);
        
    }

    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        // A correct answer shows tutorial step 1 and leaves the buttons hidden, so leaving the
        // tutorial happens through the continue handler. A wrong answer shows the retry text,
        // resets the board after 1 s and restores the instruction 1 s later.
        Debug.Log("run animation of submitting answer during tutorial");

        if(isCorrect == true)
        {
            sfxAudioSource.PlayOneShot(collectMoneyAudio);

            TweenScale.Begin(cashierObject, 0.3f, new Vector3(1.1f,1.1f,1f));
            yield return new WaitForSeconds(0.4f);
            TweenScale.Begin(cashierObject, 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
            yield return new WaitForSeconds(1f);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            yield return new WaitForSeconds(0.1f);

            // Step 0 is hidden before step 1 is shown, so only one tutorial step is visible at a
            // time.
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
            yield return new WaitForSeconds(1f);

            ResetQuestionForTutorial();
            yield return new WaitForSeconds(1f);
            
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        }
    }

    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        // Same timeline as the tutorial intro, without any tutorial overlays. Submit and, outside
        // the tutorial, reset appear right after the money buttons.
        Debug.Log("run animation of initializing question");

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);
        
        TweenScale.Begin(itemObject, 1f, Vector3.one).method = UITweener.Method.BounceIn;
        yield return new WaitForSeconds(1.5f);
        sfxAudioSource.PlayOneShot(helloAudio);
        TweenPosition.Begin(walletObject, 0.5f, Vector3.zero).method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(1f);
        
        if(currentQuestionClass.option_bill == "1" && currentQuestionClass.option_coin == "1")
        {
            OnOffMoneyButtons(3);
            OnOffMoneyIndicators(3);
        }
        else if(currentQuestionClass.option_bill == "1" && currentQuestionClass.option_coin == "0")
        {
            OnOffMoneyButtons(2);
            OnOffMoneyIndicators(2);
        }
        else if(currentQuestionClass.option_bill == "0" && currentQuestionClass.option_coin == "1")
        {
            OnOffMoneyButtons(1);
            OnOffMoneyIndicators(1);
        }

        OnOffButtons(true);
    }

    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        // The correct path waits 7.9 s in total and the wrong path 8.3 s before NextQuestion or
        // EndGame. The answer is recorded and the score set after both paths join.
        Debug.Log("run animation of submitting answer");

        JsonAnswer userAnswer = new JsonAnswer();

        yield return new WaitForSeconds(0.3f);

        if(isCorrect == true)
        {
            sfxAudioSource.PlayOneShot(collectMoneyAudio);

            TweenScale.Begin(cashierObject, 0.3f, new Vector3(1.1f,1.1f,1f));
            yield return new WaitForSeconds(0.4f);
            TweenScale.Begin(cashierObject, 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
            yield return new WaitForSeconds(1f);
            
            shopkeeperAnimator.Play("CasherMathlingWin", -1, 0f);
            shinnyParticle.SetActive(true);
            shinnyParticle.GetComponent<ParticleSystem>().Play();
            sfxAudioSource.PlayOneShot(shimmeringAudio);

            yield return new WaitForSeconds(0.2f);
            // The item shrinks away while the present bounces in to take its place.
            TweenScale.Begin(itemObject, 0.3f, Vector3.zero);
            TweenScale.Begin(presentObject, 1f, Vector3.one).method = UITweener.Method.BounceIn;
            yield return new WaitForSeconds(1.5f);
            sfxAudioSource.PlayOneShot(shopkeeperHappyAudio);
            yield return new WaitForSeconds(1f);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            ShowCorrect();
            
            yield return new WaitForSeconds(1.5f);
            // The count is raised here, before SetUserScore reads it below.
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";

            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
        }
        else
        {
            // The wrong path plays the explosion, removes the item and then shows the player's
            // formatted amount in the shopkeeper's speech bubble.
            explosionParticle.SetActive(true);
            explosionParticle.GetComponent<ParticleSystem>().Play();
            sfxAudioSource.PlayOneShot(explosionAudio);

            TweenScale.Begin(itemObject, 0.5f, Vector3.zero).method = UITweener.Method.BounceOut;
            
            yield return new WaitForSeconds(1f);
            
            shopkeeperAnimator.Play("CasherMathlingLose", -1, 0f);
            speechLabelClass.text = userAnswerString;
            speechSpriteObject.SetActive(true);
            yield return new WaitForSeconds(1f);
            sfxAudioSource.PlayOneShot(shopkeeperAngryAudio);
            TweenScale.Begin(speechSpriteObject, 0.3f, Vector3.one).method = UITweener.Method.BounceIn;

            yield return new WaitForSeconds(2f);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            ShowWrong();

            yield return new WaitForSeconds(2f);

            userAnswer.correct = "0";
            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
        }

        yield return new WaitForSeconds(1f);
        // The cover is active again before the next question, matching the state that
        // ResetObjectsBeforeQuestion sets.
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1f, 1f, 1f));
        
        // The question id and the formatted answer string are recorded for both right and wrong
        // answers.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);
        
        // The score is 1000 per correct answer, for example three correct gives "3000".
        SetUserScore((GetUserCorrectCount()*1000).ToString());

        yield return new WaitForSeconds(1f);

        // In accuracy mode one wrong answer ends the round. Every other game type moves on to the
        // next question whatever the result.
        if(isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            ResetUserCorrectCount();
            EndGame();
        }
        else
        {
            NextQuestion();
        }
    }

    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        // Yields a single frame and finishes.
        yield return null;
    }

    #endregion
    //============================================================
    
    public void GoToNextTutorialStep()
    {
        // Only writes a log line.
        Debug.Log("go to next tutorial step");
    }
}
