/*
 * Runs a ratio-conversion quiz. A measurement object rides a belt into a machine, the player drags
 * one of four ratio options into a slot, and the machine puts out either the matching unit object
 * or dust. Questions come from deserialized JSON or from five built-in dummy questions used by the
 * tutorial, and the inherited useDummyData flag picks between them. InitializeQuestion resets the
 * scene, fills the options from the current question and starts an entry coroutine. Dropping an
 * option calls OnAnswerSubmitted, which decides correctness and hands off to a tutorial or game
 * coroutine; the game coroutine records the answer and score, then calls NextQuestion or EndGame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class P34_GameManager_239_New : GameManager_ZapZapMath
{
    /// <summary>
    /// Root of the JSON payload. DeserializeObjectFromJson lets Newtonsoft fill data with this
    /// game's question list.
    /// </summary>
    public class JsonResponse_P239 : JsonResponse
    {
        public ResponseData_P239 data { get; set; }
    }

    public class ResponseData_P239 : ResponseData
    {
        public List<ResponseQuestion_P239> questions { get; set; }
    }

    /// <summary>
    /// One question. The inherited answer is the correct ratio and the three answer_option fields
    /// are the wrong ones shown beside it. SetUpQuestionDetail turns any "/" separator in these
    /// four strings into ":".
    /// </summary>
    public class ResponseQuestion_P239 : ResponseQuestion
    {
        public string answer_option_1 { get; set; }
        public string answer_option_2 { get; set; }
        public string answer_option_3 { get; set; }
    }

    /// <summary>
    /// Set only by DeserializeObjectFromJson and null until then. GetQuestionResponseData and
    /// real-question reads dereference it, so deserialization must come first.
    /// </summary>
    private JsonResponse_P239 questionData = null;
    /// <summary>
    /// Built by GenerateDummyQuestions from OnStart. GetCurrentQuestion reads it whenever
    /// useDummyData is true.
    /// </summary>
    private List<ResponseQuestion_P239> dummyQuestionList = null;

    /// <summary>
    /// The question on screen. SetUpQuestionDetail reads its text and options, and
    /// RunAnimationOfSubmittingAnswer takes its id for the recorded answer.
    /// </summary>
    private ResponseQuestion_P239 currentQuestionClass = new ResponseQuestion_P239();
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public UILabel storyLabelClass = null;
    public UILabel continueGameLabelClass = null;
    public GameObject tutorialMainParent = null;
    public GameObject tapAnywhereContainer = null;
    public UILabel tutorial1Label = null;
    public UILabel tutorial2Label = null;
    /// <summary>
    /// This string and the other tutorial strings below go through GameSetting.GetLocalizedString
    /// before display, so they serve as lookup keys as well as default text.
    /// </summary>
    private string storyTextArray = "We are converting material according ratio.";
    private string tutorialText1 = "Read the question, drag the correct answers to answer slot.";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";
    private int tutorialIndex = 0;

    public List<GameObject> tutorialHighlightList = new List<GameObject>();

    public bool isInteractiveTutorial = false;
    public bool isCorrect = false;
    public int currentQuestionId = 0;
    public bool isTutorialAnswered = false;
    public int totalQuestionAvailabel = 0;
    public int userTotalCorrectCount = 0;
    public string userAnswerString = string.Empty;
    public bool isGaming = false;

    public GameObject questionLeftLabelObject = null;
    public GameObject questionRightLabelObject = null;
    public GameObject answerSlotObject = null;
    /// <summary>
    /// Overwritten by SetUpQuestionDetail. It must hold a left and a right part separated by a
    /// colon.
    /// </summary>
    public string questionString = "ex: 10.2 : 5.2";
    /// <summary>
    /// option1String always holds the question's correct answer, and OnAnswerSubmitted compares the
    /// dropped value with it. The other three hold the wrong options.
    /// </summary>
    public string option1String = string.Empty;
    public string option2String = string.Empty;
    public string option3String = string.Empty;
    public string option4String = string.Empty;
    private string questionLeftString = string.Empty;
    private string questionRightString = string.Empty;
    /// <summary>
    /// Value of the option last dropped into the slot. PutOptionInSlotAndCheckIsCorrect sets it and
    /// ResetObjectsBeforeQuestion clears it.
    /// </summary>
    private string userOptionValue = string.Empty;

    private ResponseQuestion_P239 dummyQuestion1 = new ResponseQuestion_P239();
    private ResponseQuestion_P239 dummyQuestion2 = new ResponseQuestion_P239();
    private ResponseQuestion_P239 dummyQuestion3 = new ResponseQuestion_P239();
    private ResponseQuestion_P239 dummyQuestion4 = new ResponseQuestion_P239();
    private ResponseQuestion_P239 dummyQuestion5 = new ResponseQuestion_P239();

    /// <summary>
    /// Unit codes that ReturnMeasurementType takes from the two halves of the question. For
    /// "2000g:2kg" they are "g" and "kg".
    /// </summary>
    public string measurementTypeLeft = string.Empty;
    public string measurementTypeRight = string.Empty;
    /// <summary>
    /// These point at one of the scene's unit objects below, or at the dust object after a wrong
    /// answer. Nothing is instantiated, so each question reuses the same scene objects.
    /// </summary>
    public GameObject leftMeasurementObject = null;
    public GameObject rightMeasurementObject = null;
    public GameObject machineObject = null;
    public GameObject sparkingParticle = null;
    public GameObject ashParticle = null;
    public GameObject beltSpriteObject = null;
    public GameObject gFeatherObject = null;
    public GameObject mlDropperObject = null;
    public GameObject lPailObject = null;
    public GameObject kgWeighterObject = null;
    public GameObject ftFootObject = null;
    public GameObject mRulerObject = null;
    public GameObject kmBoardObject = null;
    public GameObject ydYardstickObject = null;
    public GameObject inRulerObject = null;
    public GameObject cmRulerObject = null;
    public GameObject galBottleObject = null;
    public GameObject qBottleObject = null;
    public GameObject ptBottleObject = null;
    public GameObject failDustObject = null;
    public GameObject leftEntryPositionObject;
    public GameObject rightOutputPositionObject;
    public AudioClip machineShakeAudio;
    public AudioClip shinnyAudio;
    public AudioClip failObjectAudio;
    public AudioSource sfxAudioSource;
    public GameObject blackCoverSpriteObject = null;

    /// <summary>
    /// Slot 0 always gets the correct answer. randomArrangementArray maps each slot to one of the
    /// four position objects, which moves the correct answer to a different place for each
    /// question.
    /// </summary>
    public GameObject[] optionObjectArray = new GameObject[4];
    public GameObject[] optionPositionObjectArray = new GameObject[4];
    public int[] randomArrangementArray = new int[4];
    public GameObject[] smokeParticleArray = new GameObject[4];
    public GameObject[] gearObjectArray = new GameObject[8];
    public GameObject[] lightIndicatorObjectArray = new GameObject[10];

    /// <summary>
    /// OnStart fills this in the same order as optionObjectArray. OnStart also replaces the initial
    /// tween values below with the components found on the scene objects.
    /// </summary>
    private P34_OptionScript[] optionScriptArray = new P34_OptionScript[4];
    private TweenScale machineTScale = new TweenScale();
    private TweenPosition beltTPosition = new TweenPosition();
    private TweenRotation[] gearTRotationArray = new TweenRotation[8];
    
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Must run before GetQuestionResponseData or any real-question read, because both
        // dereference questionData.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P239>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    protected ResponseQuestion_P239 GetCurrentQuestion()
    {
        // Both branches index with the inherited current question index. The tutorial sets
        // useDummyData to true, so it reads the dummy list and advances no real question.
        if (!this.useDummyData) return questionData.data.questions[GetCurrentQuestionIndex()];
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }
    
    protected override void OnStart()
    {
        this.GetSoundManager().PlayBackgroundMusic(this.backgroundMusicClip);
        isInteractiveTutorial = false;
        isCorrect = false;
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();
        isGaming = false;
        // Components are cached before the reset calls further down, because
        // OnOffMovingBeltAnimation uses the cached belt and gear tweens.
        for (int i = 0; i < this.optionObjectArray.Length; i++)
        {
            this.optionScriptArray[i] = this.optionObjectArray[i].GetComponent<P34_OptionScript>();
        }
        this.machineTScale = machineObject.GetComponent<TweenScale>();
        this.beltTPosition = this.beltSpriteObject.GetComponent<TweenPosition>();
        for (int i = 0; i < this.gearObjectArray.Length; i++)
        {
            this.gearTRotationArray[i] = this.gearObjectArray[i].GetComponent<TweenRotation>();
        }
        this.OnOffMovingBeltAnimation(false);
        this.OnOffSmokeParticleObject(false);
        // With the first argument false, every light is set straight back to white.
        OnOffLightIndicatorObject(false, false);
        this.storyLabelClass.text = GameSetting.GetLocalizedString(this.storyTextArray);
        this.continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);
        // At full scale and active, the cover hides the play area until an initializing coroutine
        // tweens it down to zero.
        this.blackCoverSpriteObject.transform.localScale = Vector3.one;
        this.blackCoverSpriteObject.SetActive(true);
        // The dummy list is built here, so tutorial question setup only works after OnStart has
        // run.
        this.GenerateDummyQuestions();
        this.OffAllInteractiveTutorialObjects();
        Debug.Log("on start() now");
    }
    
    protected override void SetUpGame()
    {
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
    
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + this.GetCurrentGameStatus().ToString());
        this.ResetObjectsBeforeQuestion();
        // Only TUTORIAL and GAME_STARTED set up and animate a question. In any other status the
        // scene is only reset and left covered.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            this.isInteractiveTutorial = true;
            this.isTutorialAnswered = false;
            this.SetUpDummyQuestion();
            StartCoroutine(this.RunAnimationOfInitializingTutorialQuestion());
        }
        else if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            this.SetUpRealQuestion();
            StartCoroutine(this.RunAnimationOfInitializingQuestion());
        }
        Debug.Log("finish initialize question");
    }
    
    protected override void ProceedToGameTutorial()
    {
        Debug.Log("proceed to game tutorial () now");
        this.InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        base.StartGame();
    }
    
    protected override void OnAnswerSubmitted()
    {
        // Clearing the flag first means the answer counts as wrong unless the match below
        // succeeds.
        this.isCorrect = false;
        // Every option collider is turned off so no other option can be dropped while the result
        // plays out.
        for (int i = 0; i < this.optionScriptArray.Length; i++)
        {
            this.optionScriptArray[i].OnOffCollider(false);
        }
        // The answer is correct only on an exact string match with option1String, the question's
        // answer after "/" became ":". For dummy question 1 only "1000:1" passes; dropping
        // "1:1000" goes to the else branch.
        if (userOptionValue == option1String)
        {
            Debug.Log("correct");
            // On a correct answer the output is the right-hand unit's object, started at a tenth
            // of its size so StartMachineProducingAnimation can grow it back to full size. On a
            // wrong answer the dust object comes out instead.
            this.rightMeasurementObject = this.SetUpMeasurementObject(this.measurementTypeRight);
            this.rightMeasurementObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            this.isCorrect = true;
        }
        else
        {
            Debug.Log("wrong");
            this.rightMeasurementObject = this.failDustObject;
        }
        this.userAnswerString = userOptionValue;
        
        Debug.Log("check user answer: " + userAnswerString);
        // Only these two statuses play a result. In any other status the colliders stay off and
        // the answer is stored but not shown.
        if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            RunSubmittingAnswer();            
        }
        else if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            RunSubmittingAnswerForTutorial();
        }
    }

    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(this.RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(this.RunAnimationOfSubmittingAnswerDuringTutorial());
    }
    
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        this.InitializeQuestion();
    }
    
    protected override void GenerateDummyQuestions()
    {
        // Builds the five tutorial questions with ids "1" to "5" and difficulty equal to the id.
        // The first two questions carry numbers with units and the last three carry bare unit
        // codes. In each one, answer is the correct option.
        dummyQuestionList = new List<ResponseQuestion_P239>();
        
        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "2000g:2kg";
        dummyQuestion1.answer = "1000:1";
        dummyQuestion1.answer_option_1 = "1:1000";
        dummyQuestion1.answer_option_2 = "1:100";
        dummyQuestion1.answer_option_3 = "100:1";
        
        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "36in:3ft";
        dummyQuestion2.answer = "12:1";
        dummyQuestion2.answer_option_1 = "1:12";
        dummyQuestion2.answer_option_2 = "1:3";
        dummyQuestion2.answer_option_3 = "12:1";
        
        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "cm:m";
        dummyQuestion3.answer = "400:4";
        dummyQuestion3.answer_option_1 = "4:400";
        dummyQuestion3.answer_option_2 = "4000:4";
        dummyQuestion3.answer_option_3 = "4:4000";
        
        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "q:pt";
        dummyQuestion4.answer = "4:8";
        dummyQuestion4.answer_option_1 = "8:4";
        dummyQuestion4.answer_option_2 = "4:16";
        dummyQuestion4.answer_option_3 = "16:4";
        
        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.question = "gal:q";
        dummyQuestion5.answer = "5:20";
        dummyQuestion5.answer_option_1 = "20:5";
        dummyQuestion5.answer_option_2 = "5:10";
        dummyQuestion5.answer_option_3 = "10:5";
        
        // The list order sets the index GetCurrentQuestion uses, so dummyQuestion1 is at index 0.
        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    private void Update()
    {
        
    }

    public void OnClickTapAnywhereContainer()
    {
        // Acts only while step 0 is visible. It switches to step 1 and hides the tap area, so
        // further taps do nothing.
        if (this.tutorialStepObjectList[0].activeSelf)
        {
            this.tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText1);
            this.tutorialStepObjectList[0].SetActive(false);
            this.tutorialStepObjectList[1].SetActive(true);
            this.tapAnywhereContainer.SetActive(false);
        }
    }

    public void OnClickContinueGameButton()
    {
        // Tutorial UI is hidden before base.StartGame runs, so none of it stays over the first
        // real question.
        OffAllInteractiveTutorialObjects();
        this.ProceedToPlayingGame();
    }

    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        this.OnAnswerSubmitted();
    }

    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        this.ResetQuestion();
    }
    
    /// <summary>
    /// Receives the dropped option, reads its value and submits at once, so there is no separate
    /// confirm step.
    /// </summary>
    public void PutOptionInSlotAndCheckIsCorrect(GameObject in_optionObject)
    {
        this.userOptionValue = in_optionObject.GetComponent<P34_OptionScript>().optionValue;
        this.OnAnswerSubmitted();
    }

    private void SetUpDummyQuestion()
    {
        // The tutorial always reads the dummy list at the current index.
        this.useDummyData = true;
        this.currentQuestionClass = this.GetCurrentQuestion();
        this.SetUpQuestionDetail();
    }

    private void SetUpRealQuestion()
    {
        // Real play switches the source back to the deserialized questions.
        this.useDummyData = false;
        this.currentQuestionClass = this.GetCurrentQuestion();
        this.SetUpQuestionDetail();
    }

    /// <summary>
    /// Fills the screen from currentQuestionClass. Take "2000g:2kg": the left part is "2000g" and
    /// the right is "2kg", so the unit codes are "g" and "kg" and the left object is
    /// gFeatherObject. The answer "1000:1" goes to slot 0 and the three wrong options go to slots 1
    /// to 3.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        Debug.Log("question equation: " + currentQuestionClass.question + ", answer: " + currentQuestionClass.answer);
        this.questionString = currentQuestionClass.question;
        this.option1String = currentQuestionClass.answer;
        this.option2String = currentQuestionClass.answer_option_1;
        this.option3String = currentQuestionClass.answer_option_2;
        this.option4String = currentQuestionClass.answer_option_3;
        // The question needs at least one colon. Without one, Split returns a single element and
        // reading index 1 throws.
        string[] questionStringArray = this.questionString.Split(':');
        this.questionLeftString = questionStringArray[0];
        this.questionRightString = questionStringArray[1];
        this.measurementTypeLeft = this.ReturnMeasurementType(this.questionLeftString);
        this.measurementTypeRight = this.ReturnMeasurementType(this.questionRightString);
        Debug.Log("question: " + this.questionString + ", left measurement type: " + this.measurementTypeLeft + ", right measurement type: " + this.measurementTypeRight);
        // The left part must contain a known unit code. For any other code SetUpMeasurementObject
        // returns null, and setting its scale would throw.
        this.leftMeasurementObject = this.SetUpMeasurementObject(this.measurementTypeLeft);
        this.leftMeasurementObject.transform.localScale = Vector3.one;
        this.questionLeftLabelObject.GetComponent<UILabel>().text = this.questionLeftString;
        this.questionRightLabelObject.GetComponent<UILabel>().text = this.questionRightString;
        // Options are converted after the labels are set. A "/" in the question itself is left as
        // it is and is not split on.
        this.option1String = option1String.Replace("/", ":");
        this.option2String = option2String.Replace("/", ":");
        this.option3String = option3String.Replace("/", ":");
        this.option4String = option4String.Replace("/", ":");
        // Slot i is placed at position randomArrangementArray[i]. With [2,0,3,1], the correct
        // answer sits at position object 2.
        this.optionScriptArray[0].SetUpOptionObject(this.option1String, this.optionPositionObjectArray[this.randomArrangementArray[0]]);
        this.optionScriptArray[1].SetUpOptionObject(this.option2String, this.optionPositionObjectArray[this.randomArrangementArray[1]]);
        this.optionScriptArray[2].SetUpOptionObject(this.option3String, this.optionPositionObjectArray[this.randomArrangementArray[2]]);
        this.optionScriptArray[3].SetUpOptionObject(this.option4String, this.optionPositionObjectArray[this.randomArrangementArray[3]]);
    }

    /// <summary>
    /// Every check runs in order and the last match wins, so a longer code listed later beats a
    /// shorter code it contains. "2kg" matches "g" and then "kg", giving "kg". "cm" matches "m" and
    /// then "cm". "mℓ" matches "m", "ℓ" and then "mℓ". The result is empty when no code appears.
    /// </summary>
    private string ReturnMeasurementType(string in_optionString)
    {
        string returnMeasurementType = string.Empty;
        if (in_optionString.Contains("m")) returnMeasurementType = "m";
        if (in_optionString.Contains("ℓ")) returnMeasurementType = "ℓ";
        if (in_optionString.Contains("q")) returnMeasurementType = "q";
        if (in_optionString.Contains("g")) returnMeasurementType = "g";
        if (in_optionString.Contains("yd")) returnMeasurementType = "yd";
        if (in_optionString.Contains("ft")) returnMeasurementType = "ft";
        if (in_optionString.Contains("in")) returnMeasurementType = "in";
        if (in_optionString.Contains("cm")) returnMeasurementType = "cm";
        if (in_optionString.Contains("km")) returnMeasurementType = "km";
        if (in_optionString.Contains("mℓ")) returnMeasurementType = "mℓ";
        if (in_optionString.Contains("pt")) returnMeasurementType = "pt";
        if (in_optionString.Contains("gal")) returnMeasurementType = "gal";
        if (in_optionString.Contains("kg")) returnMeasurementType = "kg";
        return returnMeasurementType;
    }

    /// <summary>
    /// Maps a unit code from ReturnMeasurementType to its scene object. An unknown or empty code
    /// logs a message and returns null.
    /// </summary>
    private GameObject SetUpMeasurementObject(string in_measurementTypeString)
    {
        GameObject returnObject = null;
        switch (in_measurementTypeString)
        {
            case "m":
                returnObject = this.mRulerObject;
                break;
            case "ℓ":
                returnObject = this.lPailObject;
                break;
            case "q":
                returnObject = this.qBottleObject;
                break;
            case "g":
                returnObject = this.gFeatherObject;
                break;
            case "yd":
                returnObject = this.ydYardstickObject;
                break;
            case "ft":
                returnObject = this.ftFootObject;
                break;
            case "in":
                returnObject = this.inRulerObject;
                break;
            case "cm":
                returnObject = this.cmRulerObject;
                break;
            case "km":
                returnObject = this.kmBoardObject;
                break;
            case "mℓ":
                returnObject = this.mlDropperObject;
                break;
            case "pt":
                returnObject = this.ptBottleObject;
                break;
            case "gal":
                returnObject = this.galBottleObject;
                break;
            case "kg":
                returnObject = this.kgWeighterObject;
                break;
            default:
                Debug.Log("error in set up measurement object");
                returnObject = null;
                break;
        }
        return returnObject;
    }

    /// <summary>
    /// Builds a random order of 0 to 3 by rejection. Each draw from Range(0, 4) gives 0 to 3,
    /// because the integer maximum is exclusive, and is kept only if not already stored. The -1
    /// fill never matches a draw. Draws of 1, 1, 3, 0, 3, 2 give [1, 3, 0, 2]. The number of draws
    /// varies, but the loop ends once all four values are stored.
    /// </summary>
    private void RandomizeOptionArrangement()
    {
        Debug.Log("randomize options arrangement");
        this.randomArrangementArray = new int[4];
        for (int i = 0; i < this.randomArrangementArray.Length; i++)
        {
            this.randomArrangementArray[i] = -1;
        }
        int index = 0;
        bool isDuplicate = false;
        do
        {
            isDuplicate = false;
            int randomNum = UnityEngine.Random.Range(0, 4);
            for (int i = 0; i < this.randomArrangementArray.Length; i++)
            {
                if (randomNum == this.randomArrangementArray[i])
                {
                    isDuplicate = true;
                    break;
                }
            }

            if (isDuplicate == false)
            {
                this.randomArrangementArray[index] = randomNum;
                index += 1;
            }
        } while (index < 4);
    }
    
    /// <summary>
    /// Returns the scene to its pre-question state. This must run before SetUpQuestionDetail,
    /// because the new shuffle feeds the option positions and all unit objects must be hidden
    /// before the question picks one to show.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        this.userAnswerString = string.Empty;
        this.userOptionValue = string.Empty;
        // Only option 0 has its color tween turned on, on the wrong-answer path, so only that one
        // is turned off here.
        this.optionScriptArray[0].OnOffTweenColorAnimation(false);
        this.RandomizeOptionArrangement();
        this.OffAllMeasurementObjects();
        this.leftMeasurementObject = null;
        this.rightMeasurementObject = null;
        // Disabling the tween stops the machine shake and setting the scale back to one undoes any
        // size it was left at.
        this.machineTScale.enabled = false;
        this.machineObject.transform.localScale = Vector3.one;
        this.OnOffMovingBeltAnimation(false);
        this.OnOffLightIndicatorObject(false, false);
        this.sparkingParticle.GetComponent<ParticleSystem>().Stop();
        this.sparkingParticle.SetActive(false);
        this.ashParticle.GetComponent<ParticleSystem>().Stop();
        this.ashParticle.SetActive(false);
        this.blackCoverSpriteObject.transform.localScale = Vector3.one;
        this.blackCoverSpriteObject.SetActive(true);
    }
    
    /// <summary>
    /// Clears only the stored answer string. The placed options and the scene stay as they are.
    /// </summary>
    private void ResetQuestion()
    {
        this.userAnswerString = string.Empty;
    }

    private void ResetQuestionForTutorial()
    {
        this.userAnswerString = string.Empty;
    }
    
    /// <summary>
    /// Hides every unit object and the dust. The animations later show only the left and right
    /// objects chosen for the question.
    /// </summary>
    private void OffAllMeasurementObjects()
    {
        this.gFeatherObject.SetActive(false);
        this.mlDropperObject.SetActive(false);
        this.lPailObject.SetActive(false);
        this.kgWeighterObject.SetActive(false);
        this.ftFootObject.SetActive(false);
        this.mRulerObject.SetActive(false);
        this.kmBoardObject.SetActive(false);
        this.ydYardstickObject.SetActive(false);
        this.inRulerObject.SetActive(false);
        this.cmRulerObject.SetActive(false);
        this.galBottleObject.SetActive(false);
        this.qBottleObject.SetActive(false);
        this.ptBottleObject.SetActive(false);
        this.failDustObject.SetActive(false);
    }

    /// <summary>
    /// The belt and every gear tween are enabled or disabled together, so the belt and gears start
    /// and stop at the same time.
    /// </summary>
    private void OnOffMovingBeltAnimation(bool in_isOnOff)
    {
        this.beltTPosition.enabled = in_isOnOff;
        for (int i = 0; i < this.gearTRotationArray.Length; i++)
        {
            this.gearTRotationArray[i].enabled = in_isOnOff;
        }
    }

    /// <summary>
    /// Plays or stops the particle system on every object in smokeParticleArray.
    /// </summary>
    private void OnOffSmokeParticleObject(bool in_isOnOff)
    {
        if (in_isOnOff)
        {
            for (int i = 0; i < this.smokeParticleArray.Length; i++)
            {
                this.smokeParticleArray[i].GetComponent<ParticleSystem>().Play();
            }
        }
        else
        {
            for (int i = 0; i < this.smokeParticleArray.Length; i++)
            {
                this.smokeParticleArray[i].GetComponent<ParticleSystem>().Stop();
            }
        }
    }

    /// <summary>
    /// When on, each light tweens over one second to green for a correct answer or red for a wrong
    /// one. When off, each sprite is set to white at once.
    /// </summary>
    private void OnOffLightIndicatorObject(bool in_isOnOff, bool in_isCorrect)
    {
        if (in_isOnOff)
        {
            for (int i = 0; i < this.lightIndicatorObjectArray.Length; i++)
            {
                if (in_isCorrect) TweenColor.Begin(this.lightIndicatorObjectArray[i], 1, Color.green);
                else TweenColor.Begin(this.lightIndicatorObjectArray[i], 1, Color.red);
            }
        }
        else
        {
            for (int i = 0; i < this.lightIndicatorObjectArray.Length; i++)
            {
                this.lightIndicatorObjectArray[i].GetComponent<UI2DSprite>().color = Color.white;
            }
        }
    }
    
    private void OnOffButtons(bool in_isOn)
    {
        if (in_isOn)
        {
            if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
            {
                
            }
        }
        else if (!in_isOn)
        {
            
        }
    }

    /// <summary>
    /// Hides the tutorial parent, the tap area, every step object and every highlight. OnStart and
    /// the continue button both use it.
    /// </summary>
    private void OffAllInteractiveTutorialObjects()
    {
        this.tutorialMainParent.SetActive(false);
        this.tapAnywhereContainer.SetActive(false);
        foreach (var o in this.tutorialStepObjectList)
        {
            o.SetActive(false);
        }
        foreach (var o in this.tutorialHighlightList)
        {
            o.SetActive(false);
        }
    }

    /// <summary>
    /// Runs the belt while the left object slides from x -1300 to the entry position at the same
    /// height. The one-second wait matches the one-second tween, so the belt stops as the object
    /// arrives, and only then are the options brought on screen.
    /// </summary>
    private IEnumerator StartLeftMeasurementObjectInAnimation()
    {
        this.OnOffMovingBeltAnimation(true);
        this.leftMeasurementObject.transform.localPosition =
            new Vector3(-1300, leftEntryPositionObject.transform.localPosition.y, 0);
        this.leftMeasurementObject.SetActive(true);
        TweenPosition.Begin(this.leftMeasurementObject, 1, leftEntryPositionObject.transform.localPosition);
        yield return new WaitForSeconds(1);
        this.OnOffMovingBeltAnimation(false);
        for (int i = 0; i < optionScriptArray.Length; i++)
        {
            optionScriptArray[i].PutOptionInScreen();
        }   
    }

    /// <summary>
    /// Timeline from 0 s: the machine shakes, smoke plays and the lights tween to green or red,
    /// while the left object shrinks to 0.1 in 0.5 s and slides to x 0. The right object appears at
    /// x 0 on the output row. At 1 s it moves to the output position; at 1.5 s it grows to full
    /// size; at 2 s the machine, belt and smoke stop. OnAnswerSubmitted must set
    /// rightMeasurementObject before this starts.
    /// </summary>
    private IEnumerator StartMachineProducingAnimation()
    {
        this.OnOffMovingBeltAnimation(true);
        this.OnOffSmokeParticleObject(true);
        this.machineTScale.enabled = true;
        this.sfxAudioSource.PlayOneShot(machineShakeAudio);
        this.OnOffLightIndicatorObject(true, isCorrect);
        TweenScale.Begin(this.leftMeasurementObject, 0.5f, new Vector3(0.1f, 0.1f, 0.1f));
        TweenPosition.Begin(this.leftMeasurementObject, 1f,
            new Vector3(0, leftEntryPositionObject.transform.localPosition.y, 0));
        this.rightMeasurementObject.transform.localPosition =
            new Vector3(0, rightOutputPositionObject.transform.localPosition.y, 0);
        this.rightMeasurementObject.SetActive(true);
        yield return new WaitForSeconds(1);
        TweenPosition.Begin(this.rightMeasurementObject, 1,
            rightOutputPositionObject.transform.localPosition);
        yield return new WaitForSeconds(0.5f);
        TweenScale.Begin(this.rightMeasurementObject, 0.5f, Vector3.one);
        yield return new WaitForSeconds(0.5f);
        this.machineTScale.enabled = false;
        this.OnOffMovingBeltAnimation(false);
        this.OnOffSmokeParticleObject(false);
    }
    
    //Animation
    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question" );
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(this.blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(StartLeftMeasurementObjectInAnimation());
        yield return new WaitForSeconds(1.5f);
        this.tutorialMainParent.SetActive(true);
        this.tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        foreach (var o in tutorialHighlightList)
        {
            o.SetActive(true);
        }
    }

    /// <summary>
    /// Plays the tutorial result without the machine animation. A correct answer shows step 1 and
    /// the winning sound. A wrong answer shows feedback, rebuilds the same question after 1 s, then
    /// restores the instruction text 1 s later.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
        yield return new WaitForSeconds(0.3f);
        if (this.isCorrect)
        {
            // Starting at 1 removes the three wrong options and leaves option 0, the correct
            // answer, on screen.
            for (int i = 1; i < optionScriptArray.Length; i++)
            {
                optionScriptArray[i].PutOptionOutScreen();
            }
            yield return new WaitForSeconds(0.5f);
            this.tutorialStepObjectList[0].SetActive(false);
            this.tutorialStepObjectList[1].SetActive(true);
            this.GetSoundManager().PlaySoundEffect(this.winningSoundClip, 1);
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            // wrong
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
            this.GetSoundManager().PlaySoundEffect(this.losingSoundClip, 1);
            yield return new WaitForSeconds(1);
            // The question index has not moved, so the same dummy question returns with freshly
            // shuffled positions.
            this.InitializeQuestion();
            yield return new WaitForSeconds(1);
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        }
    }

    /// <summary>
    /// Game intro: like the tutorial intro but with a 0.1 s pause and no tutorial UI.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        yield return new WaitForSeconds(0.1f);
        TweenScale.Begin(this.blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(StartLeftMeasurementObjectInAnimation());
    }
    
    /// <summary>
    /// Plays the game result and records it. The machine animation runs alongside and the wrong
    /// options leave at once. After 3 s come sparks or ash, the sound, the feedback and the
    /// progress bar update. The cover then grows back over 0.5 s, the answer is stored with the
    /// question id and dropped value, the score is set, and play continues or ends.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);
        GameManager_ZapZapMath.JsonAnswer userAnswer = new JsonAnswer();
        yield return new WaitForSeconds(0.3f);
        // Not waited on, so the 3-second waits below overlap the roughly 2-second machine
        // animation.
        StartCoroutine(StartMachineProducingAnimation());
        for (int i = 1; i < optionScriptArray.Length; i++)
        {
            optionScriptArray[i].PutOptionOutScreen();
        }   
        if (this.isCorrect)
        {
            Debug.Log("show correct feedback");
            yield return new WaitForSeconds(3);
            this.sparkingParticle.SetActive(true);
            this.sparkingParticle.GetComponent<ParticleSystem>().Play();
            this.sfxAudioSource.PlayOneShot(this.shinnyAudio);
            yield return new WaitForSeconds(0.5f);
            this.GetSoundManager().PlaySoundEffect(this.winningSoundClip, 1);
            this.ShowCorrect();
            yield return new WaitForSeconds(1.5f);
            this.UpdateCurrentQuestionInProgressBar(true, "", "");
            this.IncreaseUserCorrectCount();
            userAnswer.correct = "1";
        }
        else
        {
            Debug.Log("show wrong feedback");
            // Turns on the color tween of option 0, the correct answer, which is still on screen.
            // ResetObjectsBeforeQuestion turns it off again before the next question.
            optionScriptArray[0].OnOffTweenColorAnimation(true);
            yield return new WaitForSeconds(3);
            this.ashParticle.SetActive(true);
            this.ashParticle.GetComponent<ParticleSystem>().Play();
            this.sfxAudioSource.PlayOneShot(this.failObjectAudio);
            yield return new WaitForSeconds(0.5f);
            this.GetSoundManager().PlaySoundEffect(this.losingSoundClip, 1);
            this.ShowWrong();
            yield return new WaitForSeconds(1.5f);
            this.UpdateCurrentQuestionInProgressBar(false, "", "");
            userAnswer.correct = "0";
        }
        yield return new WaitForSeconds(1f);
        this.blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(this.blackCoverSpriteObject, 0.5f, new Vector3(1, 1, 1));
        yield return new WaitForSeconds(1f);
        // The id comes from currentQuestionClass, which this flow sets from the real question
        // list.
        userAnswer.question_id = this.currentQuestionClass.id;
        userAnswer.answer = this.userAnswerString;
        this.AddUserAnswerIntoList(userAnswer);
        // The score is the correct count times 1000, so three correct answers give "3000". On a
        // correct answer IncreaseUserCorrectCount has already run, so the current answer counts.
        this.SetUserScore((this.GetUserCorrectCount() * 1000).ToString());
        yield return new WaitForSeconds(0.1f);
        // In accuracy mode one wrong answer ends the game and resets the correct count; the
        // score set just above is kept. Any other mode always goes on to the next question.
        if (isCorrect == false && this.gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            this.ResetUserCorrectCount();
            this.EndGame();
        }
        else
        {
            this.NextQuestion();
        }
    }
    
    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }

}
