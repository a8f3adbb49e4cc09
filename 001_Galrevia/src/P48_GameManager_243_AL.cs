/*
 * Runs a volume-filling question in which the player holds two tap buttons, each adding a fixed
 * volume to a container, until the fill matches a target volume and then submits. Question data
 * comes from JSON: normal mode picks it by question index, adaptive mode by difficulty level and
 * index from AdaptiveLearningManager, and the tutorial or dummy-data case falls back to one
 * built-in sample question. InitializeQuestion parses the volume strings into integer millilitres,
 * resets the scene and starts an intro coroutine that enables the buttons, after which FixedUpdate
 * adds volume while a tap is held. Submitting compares currentVolumeAmount with
 * questionVolumeAmount exactly and plays a pass or reject sequence. It then records an answer
 * string holding the press count of each tap, and in normal mode it updates the score and either
 * ends the game or moves to the next question.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

public class P48_GameManager_243_AL : GameManager_ZapZapMath
{
    
    //Json destination
    #region Json

    JsonResponse_P243 questionData;

    /// <summary>
    /// Hides the base data property with a P243-typed one, so code reading questionData.data
    /// through this type sees both the flat questions list and the per-difficulty all_questions
    /// groups.
    /// </summary>
    public class JsonResponse_P243 : JsonResponse
    {
        public new ResponseData_P243 data { get; set; }
    }

    public class ResponseData_P243 : ResponseData
    {
        /// <summary>
        /// Flat list indexed by GetCurrentQuestionIndex in normal mode.
        /// </summary>
        public List<ResponseQuestion_P243> questions { get; set; }
        /// <summary>
        /// Questions grouped by difficulty, used in adaptive mode through GetQuestions and to count
        /// questions per level.
        /// </summary>
        public List<ResponseQuestion_P243_Question> all_questions { get; set; }
    }

    public class ResponseQuestion_P243_Question {
        /// <summary>
        /// Held as a string: DeserializeObjectFromJson parses it with int.Parse and GetQuestions
        /// compares it to an int's ToString, so it has to be a plain integer text such as "3" for
        /// both to agree.
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P243> questions { get; set; }
    }
    
    public class ResponseQuestion_P243 : ResponseQuestion{
        /// <summary>
        /// Volume strings for the left and right taps, such as "300mℓ" or "2ℓ", turned into
        /// millilitres by ReturnedIntVolumeAmount.
        /// </summary>
        public string question_object_1;
        public string question_object_2;
    }
    
    
    /// <summary>
    /// Stores the parsed response for the question lookups; in adaptive mode it also hands the data
    /// to the manager when online and reports how many questions each difficulty level holds.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P243>(jsonString);
        
        if(GameSetting.IsAdaptiveLearningMode()) {
            if (AdaptiveLearningManager.Instance.GetIsOnline()){
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }
            
            // Maps difficulty level to the size of that level's question group, e.g. groups "1"
            // with 5 questions and "2" with 4 give {1:5, 2:4}. int.Parse throws on a non-numeric
            // difficulty and Dictionary.Add throws if two groups carry the same level.
            Dictionary<int, int> difficulties = new Dictionary<int, int>();
            
            var count = questionData.data.all_questions.Count;
            
            for(int i = 0 ; i < count ; ++i) {
                difficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(difficulties);
        } 
    }
    
    /// <summary>
    /// Linear search that returns the first group whose difficulty string equals the argument
    /// exactly, or null when no group matches.
    /// </summary>
    private List<ResponseQuestion_P243> GetQuestions(string difficulty) {
        var count = questionData.data.all_questions.Count;
        for(int i = 0 ; i < count ; ++i) {
            if(questionData.data.all_questions[i].difficulty == difficulty) {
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
    /// Chooses the question source: in tutorial status, or whenever useDummyData is set, it reads
    /// the sample list; otherwise normal mode indexes the flat list and adaptive mode indexes the
    /// group for the current level, e.g. level 2 and index 3 gives the fourth question of group
    /// "2". If neither mode applies, it falls through to the sample list at the end.
    /// </summary>
    protected ResponseQuestion_P243 GetCurrentQuestion()
    {
        if(GetCurrentGameStatus() != GameStatus.TUTORIAL) {
            if(!useDummyData) {
                if(GameSetting.IsNormalGameMode()) {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                } else if(GameSetting.IsAdaptiveLearningMode()) {
                    int currentLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P243> responseList = GetQuestions(currentLevel.ToString());
                    int currentIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    
                    return responseList[currentIndex];
                }
            } else {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }
        // dummyQuestionList holds a single sample, so this lookup needs the current question index
        // to be 0.
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }
    
    #endregion
    
    //Dummy question.
    #region Dummy question
    private ResponseQuestion_P243 currentQuestionClass = new ResponseQuestion_P243();
    
    private ResponseQuestion_P243 dummyQuestion1 = new ResponseQuestion_P243();

    List<ResponseQuestion_P243> dummyQuestionList;
    #endregion
    
    //Parameter
    #region Parameter

    public bool isInteractiveTutorial = false;
    public bool isCorrect = false;

    //Question index.
    public int currentQuestionId;
    /// <summary>
    /// Counts answered questions in this class; set to 0 in OnStart and raised by one after each
    /// recorded answer.
    /// </summary>
    private int ownQuestionIndex;

    public GameObject leftButtonObject;
    public GameObject rightButtonObject;
    public GameObject resetButtonObject;
    public GameObject submitButtonObject;

    public GameObject leftButtonVolumeLabelObject;
    public GameObject rightButtonVolumeLabelObject;
    public GameObject questionVolumeLabelObject;
    public GameObject maxVolumeLabelObject;
    public GameObject minVolumeLabelObject;
    public GameObject containerObject;
    public GameObject fillVolumeSpriteObject;
    public GameObject leftLiquidSpriteObject;
    public GameObject rightLiquidSpriteObject;
    public GameObject maxDisplayObject;
    public GameObject minDisplayObject;

    private Vector3 initialContainerPosition;

    /// <summary>
    /// Volumes here are integer millilitres. currentVolumeAmount only grows in steps of
    /// leftAddVolume or rightAddVolume, is capped at maxVolumeAmount, and must equal
    /// questionVolumeAmount exactly for a correct answer.
    /// </summary>
    public int currentVolumeAmount;
    public int questionVolumeAmount;
    public int leftAddVolume;
    public int rightAddVolume;
    /// <summary>
    /// Set by ReturnedIntVolumeAmount to 1000 for mℓ strings and 10000 for ℓ strings; whichever
    /// string is parsed last decides it.
    /// </summary>
    public int maxVolumeAmount;
    /// <summary>
    /// Only read to scale the pour sound's pitch in FixedUpdate.
    /// </summary>
    public int maxFillHeight;

    /// <summary>
    /// Fill sprite width captured once in OnStart and reapplied whenever a question resets the fill
    /// sprite.
    /// </summary>
    private int fillWidth;

    //Tube
    public int liquidMinHeight;
    /// <summary>
    /// Heights the tube liquid sprites tween between: max while pouring, min once the pour stops.
    /// </summary>
    public int liquidMaxHeight;


    public bool isPressingLeftButton;
    public bool isPressingRightButton;
    public bool isPressingReduceButton; 
    /// <summary>
    /// Seconds of holding between two volume additions; waterFlowCountdown accumulates toward it.
    /// </summary>
    public float cooldownDuration;
    /// <summary>
    /// One countdown shared by both taps, so holding both advances it twice per physics step.
    /// </summary>
    private float waterFlowCountdown;

    /// <summary>
    /// Unit flags from the last parsed volume string; SetVolumeLabels uses them to pick the scale
    /// labels.
    /// </summary>
    public bool ismℓ;
    public bool isℓ;

    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;
    //A button
    public UILabel answerLabelClass;
    //Right panel
    public UILabel answerFillLabelClass;
    public UI2DSprite answerFillSpriteClass;

    public GameObject answerFillLabelObject;

    [Header("Other objects")]
    public GameObject blackCoverSpriteObject;

    public ParticleSystem leftButtonParticle;
    public ParticleSystem rightButtonParticle;
    public GameObject leftTubeSpriteObject;
    public GameObject rightTubeSpriteObject;
    public GameObject packageObject;
    public GameObject passedLabelObject;
    public GameObject rejectedLabelObject;
    public GameObject[] gearObjectArray;
    public GameObject[] topBeltObjectArray;
    public bool isMovingBelt;
    public GameObject removeTubeObject;
    public GameObject liquidFromTopObject;
    public GameObject liquidEndBottomObject;

    private Vector3 initialRemoveTubePosition;

    //Water audio
    public bool isPouringWater;
    public AudioClip waterPourAudio;
    public AudioSource waterPourAudioSource;

    //Private class
    private UILabel maxVolumeUILabelClass;
    private UILabel minVolumeUILabelClass;
    private UI2DSprite leftLiquidUI2DSpriteClass;
    private UI2DSprite rightLiquidUI2DSpriteClass;
    private UI2DSprite fillVolumeUI2DSpriteClass;
    private UI2DSprite liquidFromTopUI2DSpriteClass;
    private UI2DSprite liquidEndBottomUI2DSpriteClass;

    //Voice over clips for instructions and options
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;

    VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    #endregion

    //Scripts for controlling tutorial situation
    #region Tutorial objects
    public TutorialObjectsManagerScript tutorialObjectsScript;

    #endregion

    /// <summary>
    /// Number of additions each tap made during the current question, reported in the answer
    /// string; reset at question setup and on reset.
    /// </summary>
    private int leftButtonClickCounter = 0;
    private int rightButtonClickCounter = 0;

    /// <summary>
    /// One-time scene setup: it caches the NGUI components, captures the resting positions that
    /// later tweens return to, hides the tutorial highlights and scale displays, builds the sample
    /// question and hides the buttons until the intro animation shows them.
    /// </summary>
    protected override void OnStart()
    {
        // Audio.
        {
            numberStatementVO.Initialize();
            SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

            GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        }
        // Objects
        {
            minVolumeUILabelClass = minVolumeLabelObject.GetComponent<UILabel>();
            maxVolumeUILabelClass = maxVolumeLabelObject.GetComponent<UILabel>();
            leftLiquidUI2DSpriteClass = leftLiquidSpriteObject.GetComponent<UI2DSprite>();
            rightLiquidUI2DSpriteClass = rightLiquidSpriteObject.GetComponent<UI2DSprite>();
            fillVolumeUI2DSpriteClass = fillVolumeSpriteObject.GetComponent<UI2DSprite>();
            liquidFromTopUI2DSpriteClass = liquidFromTopObject.GetComponent<UI2DSprite>();
            liquidEndBottomUI2DSpriteClass = liquidEndBottomObject.GetComponent<UI2DSprite>();

        }
        // Game 
        {
            //Parameter that can be normalize to all game, concat with setting
            isInteractiveTutorial = false;

            isCorrect = false;
            ResetCurrentQuestionIndex();
            currentQuestionId = GetCurrentQuestionIndex();

            // Captured before any reset moves these objects, because ResetObjectsBeforeQuestion
            // moves the container and remove tube off screen and
            // RunAnimationOfInitializingQuestion tweens them back to these stored positions.
            fillWidth = fillVolumeUI2DSpriteClass.width;
            initialContainerPosition = containerObject.transform.localPosition;
            initialRemoveTubePosition = removeTubeObject.transform.localPosition;

            OnOffAllInteractiveTutorialObjects(false);

            SetUpRowingBeltObjectTweenPosition();
            minDisplayObject.SetActive(false);
            maxDisplayObject.SetActive(false);
            leftButtonParticle.Stop();
            rightButtonParticle.Stop();
            leftButtonParticle.gameObject.SetActive(true);
            rightButtonParticle.gameObject.SetActive(true);

            ownQuestionIndex = 0;
            blackCoverSpriteObject.SetActive(true);
            blackCoverSpriteObject.transform.localScale = Vector3.one;

            // Must run before any tutorial question setup, since GetCurrentQuestion reads
            // dummyQuestionList in tutorial status.
            GenerateDummyQuestions();
            OnOffButtons(false);
        }
       

        Debug.Log("on start() now");
    }
    
    /// <summary>
    /// In adaptive mode the manager calls InitializeQuestion itself, both for a new question and
    /// for a replay.
    /// </summary>
    protected override void SetUpGame() {
        if(GameSetting.IsAdaptiveLearningMode()) {
            AdaptiveLearningManager.Instance.onQuestionInitialized = this.InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = this.InitializeQuestion;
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
    /// Resets the scene, loads the sample question in tutorial status or a real one once the game
    /// has started, then runs the intro coroutine. In any other status no question is loaded, but
    /// the intro still plays.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + this.GetCurrentGameStatus().ToString());

        ResetObjectsBeforeQuestion();

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            SetUpDummyQuestion();
        }
        else if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            SetUpRealQuestion();
        }

        Debug.Log("finish initialize question");

        StartCoroutine(RunAnimationOfInitializingQuestion());

    }

    protected override void ProceedToGameTutorial()
    {
        Debug.Log("proceed to game tutorial () now");
        StartCoroutine(StartInteractiveTutorialAnimation());
    }

    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");

        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {
        // Restarts the RandomTScaleScript scale tween, as the intro coroutine also does.
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
        
        OnOffButtons(false);
        isCorrect = false;
        // Exact integer match. With the sample question (target 800, left 300, right 100), left
        // twice and right twice gives 300+300+100+100 = 800 and counts as correct, while 900 does
        // not.
        if (currentVolumeAmount == questionVolumeAmount) {
            isCorrect = true;
        }

        if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            // Only these two statuses produce a submit sequence; the buttons were already hidden
            // above either way.
            RunSubmittingAnswer();
        }
        else if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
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
        
        InitializeQuestion();
    }

    /// <summary>
    /// Builds one sample question whose target of 800mℓ can be reached from taps of 300mℓ and
    /// 100mℓ.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P243>();

        dummyQuestion1.id = "1";
        dummyQuestion1.question = "800mℓ";
        dummyQuestion1.answer = "800mℓ";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question_object_1 = "300mℓ";
        dummyQuestion1.question_object_2 = "100mℓ";

        dummyQuestionList.Add(dummyQuestion1);
    }
    

    #region Main function
    
        private void Update()
        {
            
        }

        /// <summary>
        /// Runs the hold-to-pour logic; inside FixedUpdate Unity's Time.deltaTime gives the fixed
        /// step length, so the countdown advances by physics steps.
        /// </summary>
        private void FixedUpdate()
        {
            //Pressisng the button, water fill automatically fast, change the speed of music, and set the fill volume
            //Speed of flow fluid will increase the time of animation, slower,but still can see as pressing. Set it to 0.5 for now.

            if (isPressingLeftButton)
            {
                //When hold button, waterflow countdown will increase
                waterFlowCountdown += Time.deltaTime;

                //When now not reaching the max amount, waterflow countdown will over cooldown duration to add volume
                if (waterFlowCountdown >= cooldownDuration && currentVolumeAmount < maxVolumeAmount)
                {
                    leftButtonClickCounter++;
                    currentVolumeAmount += leftAddVolume;
                    Debug.Log("add " + leftAddVolume + "to water, current volume:" + currentVolumeAmount);

                    //Make sure it won't add over
                    if (currentVolumeAmount > maxVolumeAmount)
                    {
                        currentVolumeAmount = maxVolumeAmount;
                    }

                    // Each addition starts its own fill coroutine, so additions closer together
                    // than about two seconds overlap, and each tweens the fill toward the volume
                    // at its own start.
                    StartCoroutine(StartWaterFlowIncreaseAnimation(true,false));

                    //Back to zero and count again
                    waterFlowCountdown = 0f;
                }
            }


            // Same logic as the left tap, using the right tap's volume and counter and the same
            // shared countdown.
            if(isPressingRightButton)
            {
                //When hold button, waterflow countdown will increase
                waterFlowCountdown += Time.deltaTime;

                //When now not reaching the max amount, waterflow countdown will over cooldown duration to add volume
                if (waterFlowCountdown >= cooldownDuration && currentVolumeAmount < maxVolumeAmount)
                {
                    rightButtonClickCounter++;
                    
                    currentVolumeAmount += rightAddVolume;
                    Debug.Log("add " + rightAddVolume + "to water, current volume:" + currentVolumeAmount);

                    //Make sure it won't add over
                    if (currentVolumeAmount > maxVolumeAmount)
                    {
                        currentVolumeAmount = maxVolumeAmount;
                    }

                    StartCoroutine(StartWaterFlowIncreaseAnimation(false, true));

                    //Back to zero and count again
                    waterFlowCountdown = 0f;
                }
            }

            //While pouringing water, it will increase the speed of water when it is already fill more
            if (isPouringWater)
            {
                // Pitch rises with the fill height. Both operands are ints, so the division
                // truncates before the float assignment; e.g. height 375 with maxFillHeight 750
                // gives 375*30/750 = 15 and pitch 1.5.
                float percentage = (fillVolumeUI2DSpriteClass.height * 30) / maxFillHeight;
                waterPourAudioSource.pitch = percentage / 10f;
            }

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
        /// Starts a left pour only while the container is below max. Setting the countdown to 2
        /// lets the next physics step add volume at once, as long as cooldownDuration is at most 2.
        /// </summary>
        public void OnPressingLeftTapButton()
        {
            if (currentVolumeAmount < maxVolumeAmount)
            {
                waterFlowCountdown = 2f;

                leftTubeSpriteObject.GetComponent<TweenScale>().ResetToBeginning();
                leftTubeSpriteObject.GetComponent<TweenScale>().PlayForward();

                // A top pivot makes the liquid sprite grow downward from the tap as its height
                // tweens up, which reads as pouring.
                leftLiquidUI2DSpriteClass.pivot = UIWidget.Pivot.Top;
                leftLiquidSpriteObject.transform.localPosition = new Vector3(-150f, -330f, 0f);
                
                TweenHeight.Begin(leftLiquidUI2DSpriteClass, 0.3f, liquidMaxHeight);
                isPressingLeftButton = true;
                leftButtonParticle.Play();
            }
            else {
                Debug.Log("press left tap button, but already full");
            }
        }

        public void OnPressingRightTapButton()
        {
            if (currentVolumeAmount < maxVolumeAmount)
            {
                waterFlowCountdown = 2f;
            
                rightTubeSpriteObject.GetComponent<TweenScale>().ResetToBeginning();
                rightTubeSpriteObject.GetComponent<TweenScale>().PlayForward();

                rightLiquidUI2DSpriteClass.pivot = UIWidget.Pivot.Top;
                rightLiquidSpriteObject.transform.localPosition = new Vector3(150f, -330f, 0f);

                TweenHeight.Begin(rightLiquidUI2DSpriteClass, 0.3f, liquidMaxHeight);
                isPressingRightButton = true;
                rightButtonParticle.Play();
            }
            else {
                Debug.Log("press right tap button, but already full");
            }
        }

        /// <summary>
        /// Only stops further additions; the tube liquid and particles are stopped by the fill
        /// coroutine when it sees the flag cleared.
        /// </summary>
        public void OnReleaseLeftTapButton()
        {
            Debug.Log("release left tap button");
            isPressingLeftButton = false;
        }

        public void OnReleaseRightTapButton()
        {
            Debug.Log("release right tap button");
            isPressingRightButton = false;
        }


        /// <summary>
        /// Sets useDummyData before GetCurrentQuestion so the lookup reads the sample list, then
        /// shows the real volumes on the labels.
        /// </summary>
        private void SetUpDummyQuestion()
        {

       
            useDummyData = true;

            currentQuestionClass = GetCurrentQuestion();
            Debug.Log("set up dummy question: " + currentQuestionClass.question
                                                + ", left option: " + currentQuestionClass.question_object_1
                                                + ", right option: " + currentQuestionClass.question_object_2);

            leftAddVolume = ReturnedIntVolumeAmount(currentQuestionClass.question_object_1);
            rightAddVolume = ReturnedIntVolumeAmount(currentQuestionClass.question_object_2);

            // The question is parsed last, so maxVolumeAmount and the unit flags follow the
            // target's unit, e.g. "800mℓ" gives a max of 1000.
            questionVolumeAmount = ReturnedIntVolumeAmount(currentQuestionClass.question);

            SetVolumeLabels(currentQuestionClass.question_object_1, currentQuestionClass.question_object_2, currentQuestionClass.question);
        }

        /// <summary>
        /// Loads the real question for the current mode, parses its volumes, sets the labels and
        /// the answer-panel fill, and clears the tap counters.
        /// </summary>
        private void SetUpRealQuestion()
        {
            useDummyData = false;

            currentQuestionClass = GetCurrentQuestion();
            Debug.Log("set up current question " + GetCurrentQuestionIndex() + ", question: " + currentQuestionClass.question
                                                + ", left option: " + currentQuestionClass.question_object_1
                                                + ", right option: " + currentQuestionClass.question_object_2);

            leftAddVolume = ReturnedIntVolumeAmount(currentQuestionClass.question_object_1);
            rightAddVolume = ReturnedIntVolumeAmount(currentQuestionClass.question_object_2);
            questionVolumeAmount = ReturnedIntVolumeAmount(currentQuestionClass.question);

            Debug.Log("leftAddVolume: " + leftAddVolume + ", rightAddVolume: " + rightAddVolume + ", questionVolumeAmount: " + questionVolumeAmount);

            //Question set to ? only in level 4 and 5, other level still using the real value
            if (ReturnCurrentDifficulty() == 4 || ReturnCurrentDifficulty() == 5)
            {
                SetVolumeLabels("?", "?", currentQuestionClass.question);
            }
            else {
                SetVolumeLabels(currentQuestionClass.question_object_1, currentQuestionClass.question_object_2, currentQuestionClass.question);
            }
            

            //Set final answer volume
            int answerVolumeAmount = (questionVolumeAmount * 750) / maxVolumeAmount;
            answerFillSpriteClass.height = answerVolumeAmount;
            answerFillLabelObject.transform.localPosition = new Vector3(answerFillLabelObject.transform.localPosition.x, answerVolumeAmount, 0);

            answerLabelClass.text = currentQuestionClass.question;
            answerFillLabelClass.text = currentQuestionClass.question;

            //answer
            leftButtonClickCounter = 0;
            rightButtonClickCounter = 0;
        }

        /// <summary>
        /// Turns a volume string into millilitres: "300mℓ" gives 300 with a max of 1000, and "3ℓ"
        /// gives 3000 with a max of 10000. "mℓ" is tested first because it also contains "ℓ". A
        /// string with neither unit returns 0 and leaves the flags and max unchanged, and int.Parse
        /// throws on a non-integer number such as "1.5".
        /// </summary>
        private int ReturnedIntVolumeAmount(string in_paramString)
        {
            int volume = 0;

            if (in_paramString.Contains("mℓ"))
            {
                ismℓ = true;
                isℓ = false;

                in_paramString = in_paramString.Replace("mℓ", string.Empty);

                volume = int.Parse(in_paramString);
                maxVolumeAmount = 1000;
            }
            else if (in_paramString.Contains("ℓ"))
            {
                ismℓ = false;
                isℓ = true;

                in_paramString = in_paramString.Replace("ℓ", string.Empty);

                volume = int.Parse(in_paramString);
                volume = volume * 1000;
                maxVolumeAmount = 10000;
            }

            return volume;
        }

        private void SetUpSpriteSize(GameObject in_spriteObject, int in_width, int in_height)
        {
            in_spriteObject.GetComponent<UI2DSprite>().width = in_width;
            in_spriteObject.GetComponent<UI2DSprite>().height = in_height;
        }

        /// <summary>
        /// Sets the tap and target labels and, from the unit flags, the scale labels of 0 to 1000mℓ
        /// or 0 to 10ℓ. The flags are always set as a pair, so once any string has been parsed, one
        /// branch runs.
        /// </summary>
        private void SetVolumeLabels(string in_leftParam, string in_rightParam, string in_question)
        {
            leftButtonVolumeLabelObject.GetComponent<UILabel>().text = in_leftParam;
            rightButtonVolumeLabelObject.GetComponent<UILabel>().text = in_rightParam;
            questionVolumeLabelObject.GetComponent<UILabel>().text = in_question;

            if (ismℓ && !isℓ)
            {
                minVolumeUILabelClass.text = "0mℓ";
                maxVolumeUILabelClass.text = "1000mℓ";
            }
            else if (!ismℓ && isℓ)
            {
                minVolumeUILabelClass.text = "0ℓ";
                maxVolumeUILabelClass.text = "10ℓ";
            }
        }

        /// <summary>
        /// Sets each belt piece to loop 133 units to the left of its start every 0.5 s, left
        /// disabled until OnOffBottomMovingBelt turns it on.
        /// </summary>
        private void SetUpRowingBeltObjectTweenPosition()
        {
            foreach (GameObject obj in topBeltObjectArray)
            {
                Vector3 currentPos = obj.transform.localPosition;
                TweenPosition tp = obj.GetComponent<TweenPosition>();
                tp.from = currentPos;
                tp.to = new Vector3(currentPos.x - 133, currentPos.y, 0);
                tp.duration = 0.5f;
                tp.style = UITweener.Style.Loop;
                tp.enabled = false;
            }
        }

        /// <summary>
        /// Puts every object back to its pre-question state: empty fill, container at x 1300,
        /// remove tube below the screen, package above it, sign labels hidden, tube liquids at
        /// minimum height and the black cover fully shown, ready for the intro animation.
        /// </summary>
        private void ResetObjectsBeforeQuestion()
        {
            currentVolumeAmount = 0;
            SetUpSpriteSize(fillVolumeSpriteObject, fillWidth, 50);
            removeTubeObject.transform.localPosition = new Vector3(initialRemoveTubePosition.x, -1400, 0);
            containerObject.transform.localPosition = new Vector3(1300, initialContainerPosition.y, 0);
            packageObject.transform.localPosition = new Vector3(0, 1700, 0);

            containerObject.SetActive(true);
            packageObject.SetActive(true);
            passedLabelObject.SetActive(false);
            rejectedLabelObject.SetActive(false);

            leftLiquidUI2DSpriteClass.pivot = UIWidget.Pivot.Top;
            rightLiquidUI2DSpriteClass.pivot = UIWidget.Pivot.Top;
            leftLiquidUI2DSpriteClass.height = liquidMinHeight;
            rightLiquidUI2DSpriteClass.height = liquidMinHeight;
            fillVolumeUI2DSpriteClass.height = 0;

            minDisplayObject.SetActive(true);
            maxDisplayObject.SetActive(true);
            liquidFromTopUI2DSpriteClass.height = 10;
            liquidEndBottomUI2DSpriteClass.height = 10;

            blackCoverSpriteObject.SetActive(true);
            blackCoverSpriteObject.transform.localScale = Vector3.one;


            leftTubeSpriteObject.transform.localScale = Vector3.one;
            rightTubeSpriteObject.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Empties the container and disables the buttons until the drain animation turns them back
        /// on; on an already empty container it only clears the tap counters.
        /// </summary>
        private void ResetQuestion()
        {
            if (currentVolumeAmount == 0)
            {
                Debug.Log("already is empty");
            }
            else {
                currentVolumeAmount = 0;
                OnOffButtons(false);
                StartCoroutine(StartWaterFlowDecreaseAnimation());
            }

            leftButtonClickCounter = 0;
            rightButtonClickCounter = 0;
        }

        /// <summary>
        /// Shows or hides the controls with 0.1 s scale tweens; the reset button stays hidden
        /// during the tutorial.
        /// </summary>
        private void OnOffButtons(bool in_isOn)
        {
            if (in_isOn)
            {
                TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
                TweenScale.Begin(leftButtonObject, 0.1f, Vector3.one);
                TweenScale.Begin(rightButtonObject, 0.1f, Vector3.one);
                if(GetCurrentGameStatus() != GameStatus.TUTORIAL)
                {
                    TweenScale.Begin(resetButtonObject, 0.1f, Vector3.one);
                }
            }
            else {
                TweenScale.Begin(resetButtonObject, 0.1f, Vector3.zero);
                TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
                TweenScale.Begin(leftButtonObject, 0.1f, Vector3.zero);
                TweenScale.Begin(rightButtonObject, 0.1f, Vector3.zero);
            }
        }

        private void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
        {
            tutorialObjectsScript.submitButtonHighlightObject.SetActive(in_isOnOff);
            tutorialObjectsScript.questionHighlightObject.SetActive(in_isOnOff);
            tutorialObjectsScript.optionHighlightObject.SetActive(in_isOnOff);
            tutorialObjectsScript.extraHighlightObject.SetActive(in_isOnOff);
        }

        /// <summary>
        /// Starts or stops the belt pieces and gear rotations together.
        /// </summary>
        private void OnOffBottomMovingBelt(bool in_isOnOff)
        {
            foreach (GameObject obj in topBeltObjectArray)
            {
                obj.GetComponent<TweenPosition>().enabled = in_isOnOff;
            }

            foreach (GameObject obj in gearObjectArray)
            {
                obj.GetComponent<TweenRotation>().enabled = in_isOnOff;
            }
        }

        /// <summary>
        /// Difficulty for label hiding: parsed from the player's setting in normal mode, taken from
        /// the manager in adaptive mode, and 1 otherwise.
        /// </summary>
        private int ReturnCurrentDifficulty()
        {
            if(GameSetting.IsNormalGameMode()) {
                return int.Parse(GetPlayerCurrentDifficulty());
            } else if(GameSetting.IsAdaptiveLearningMode()) {
                return AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
            }
            return 1;
        }


        /// <summary>
        /// Waits briefly and does nothing else.
        /// </summary>
        private IEnumerator StartInteractiveTutorialAnimation()
        {
            yield return new WaitForSeconds(0.1f);

        }

        //Liquid flow animation
        private IEnumerator StartWaterFlowIncreaseAnimation(bool in_isLeft,bool in_isRight)
        {
            // Maps the current volume onto the 750-unit fill height, e.g. 700 of 1000 gives 525,
            // and 7000 of 10000 also gives 525.
            int targetHeight = (currentVolumeAmount * 750) / maxVolumeAmount;

            Debug.Log("start water flow increase animation: " + targetHeight + 
                ", is left: " + in_isLeft.ToString() + ", is right: " + in_isRight.ToString());

            Debug.Log("currentVolumeAmount: " + currentVolumeAmount + ", maxVolumeAmount: " + maxVolumeAmount);

            waterPourAudioSource.PlayOneShot(waterPourAudio);
            isPouringWater = true;
            TweenHeight.Begin(fillVolumeUI2DSpriteClass, 2f, targetHeight);
            // Waits almost the full 2 s tween before deciding whether the tube liquid should stop.
            yield return new WaitForSeconds(1.9f);


            // Stops the left stream when this step came from the left tap and it has since been
            // released, or whenever the container is full; a bottom pivot makes the liquid shrink
            // toward the container.
            if ((in_isLeft && !isPressingLeftButton) || currentVolumeAmount == maxVolumeAmount)
            {

                leftLiquidUI2DSpriteClass.pivot = UIWidget.Pivot.Bottom;
                TweenHeight.Begin(leftLiquidUI2DSpriteClass, 0.2f, liquidMinHeight);
                leftButtonParticle.Stop();
            }

            if ((in_isRight && !isPressingRightButton) || currentVolumeAmount == maxVolumeAmount)
            {
                rightLiquidUI2DSpriteClass.pivot = UIWidget.Pivot.Bottom;
                TweenHeight.Begin(rightLiquidUI2DSpriteClass, 0.2f, liquidMinHeight);
                rightButtonParticle.Stop();
            }

            yield return new WaitForSeconds(0.1f);
            isPouringWater = false;
            

        }

        /// <summary>
        /// Drain sequence for ResetQuestion: the fill drops to 0 over 0.8 s while the remove-tube
        /// liquid sprites stretch and shrink, then the buttons are shown again after about 1 s.
        /// </summary>
        private IEnumerator StartWaterFlowDecreaseAnimation()
        {
            TweenHeight.Begin(fillVolumeUI2DSpriteClass, 0.8f, 0);
            TweenHeight.Begin(liquidFromTopUI2DSpriteClass, 0.3f, 330);
            isPouringWater = true;
            waterPourAudioSource.PlayOneShot(waterPourAudio);

            yield return new WaitForSeconds(0.4f);
            liquidEndBottomUI2DSpriteClass.height = 330;
            liquidFromTopUI2DSpriteClass.height = 15;
            
            yield return new WaitForSeconds(0.4f);
            TweenHeight.Begin(liquidEndBottomUI2DSpriteClass, 0.3f, 15);
            yield return new WaitForSeconds(0.2f);
            isPouringWater = false;
            OnOffButtons(true);
        }

        /// <summary>
        /// Intro for a question: it shrinks the black cover, slides the container to its resting
        /// position while the belt runs for 1 s, bounces the remove tube back and enables the
        /// buttons. In adaptive mode it then tells the manager that the question is ready.
        /// </summary>
        private IEnumerator RunAnimationOfInitializingQuestion()
        {
            Debug.Log("run animation of initializing question");

            TweenScale.Begin(blackCoverSpriteObject, 0.2f, Vector3.zero);

            yield return new WaitForSeconds(0.3f);
            blackCoverSpriteObject.SetActive(false);
            TweenPosition.Begin(containerObject, 1f, initialContainerPosition);
            OnOffBottomMovingBelt(true);
            yield return new WaitForSeconds(1f);
            OnOffBottomMovingBelt(false);

            //Max tap interval = 0.5f lerping time -> 0.7f can let container back already
            var tweenPos = TweenPosition.Begin(removeTubeObject, 0.5f, initialRemoveTubePosition);
            tweenPos.method = UITweener.Method.BounceIn;
            yield return new WaitForSeconds(0.7f);
            
            OnOffButtons(true);

            if(GameSetting.IsAdaptiveLearningMode()) {
               AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered(); 
            }
            
            gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);

        }

        /// <summary>
        /// Submit sequence: it drops the package onto the container, shows the passed or rejected
        /// sign and the correct-answer panel after a wrong answer, and moves the package off along
        /// the belt. It then records the answer and, in normal mode, updates the score and advances
        /// or ends the game.
        /// </summary>
        private IEnumerator RunAnimationOfSubmittingAnswer()
        {
            Debug.Log("run animation of submitting answer");

            JsonAnswer userAnswer = new JsonAnswer();

            minDisplayObject.SetActive(false);
            maxDisplayObject.SetActive(false);
            TweenPosition.Begin(removeTubeObject, 1, new Vector3(initialRemoveTubePosition.x, -1400, 0));
            TweenPosition.Begin(packageObject, 1, new Vector3(0, -755, 0));
            yield return new WaitForSeconds(1f);

            //Packege floor and sign 通關
            TweenScale.Begin(packageObject, 0.2f, new Vector3(1.1f, 0.9f, 1));
            yield return new WaitForSeconds(0.2f);
            TweenScale.Begin(packageObject, 0.1f, new Vector3(1, 1, 1));

            //Sign

            if (isCorrect)
            {
                passedLabelObject.transform.localScale = new Vector3(3f, 3f, 1f);
                passedLabelObject.SetActive(true);
                TweenScale.Begin(passedLabelObject, 0.5f, new Vector3(1, 1, 1));
                yield return new WaitForSeconds(1f);
                //Update score
                GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

                IncreaseUserCorrectCount();
                userAnswer.correct = "1";
                ShowCorrect();

                yield return new WaitForSeconds(1.5f);
            }
            else
            {
                rejectedLabelObject.transform.localScale = new Vector3(3f, 3f, 1f);
                rejectedLabelObject.SetActive(true);
                TweenScale.Begin(rejectedLabelObject, 0.5f, new Vector3(1, 1, 1));

                yield return new WaitForSeconds(1f);
                GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
                userAnswer.correct = "0";
                ShowWrong();

                yield return new WaitForSeconds(1.5f);
                answerDisplayScript.PlayCorrectPanelIn();
                yield return new WaitForSeconds(2f);
                answerDisplayScript.PlayCorrectPanelOut();
            }

            containerObject.SetActive(false);
            yield return new WaitForSeconds(0.1f);
            OnOffBottomMovingBelt(true);
            TweenPosition.Begin(packageObject, 0.3f, new Vector3(-1500, -755, 0));
            yield return new WaitForSeconds(0.1f);

            if (GameSetting.IsNormalGameMode())
            {
                yield return new WaitForSeconds(1.5f);
            }
            else if (GameSetting.IsAdaptiveLearningMode())
            {
                // In adaptive mode, waits frame by frame until the manager's feedback animation
                // has finished.
                do
                {
                    yield return null;
                } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
            }

            

            userAnswer.question_id = currentQuestionClass.id;
            string leftVolumeAmount = leftButtonVolumeLabelObject.GetComponent<UILabel>().text;
            string rightVolumeAmount = rightButtonVolumeLabelObject.GetComponent<UILabel>().text;
            
            // Answer text pairs each tap label with its press count, e.g. "300mℓ:2\n 100mℓ:2"; at
            // difficulty 4 and 5 the labels read "?", so the text carries "?" in their place.
            string submitAnswer = string.Format("{0}:{1}\n {2}:{3}", leftVolumeAmount, leftButtonClickCounter, rightVolumeAmount, rightButtonClickCounter);
            
            userAnswer.answer = submitAnswer;
           
            Debug.Log("SubmitAnswer: " + submitAnswer);

            AddUserAnswerIntoList(userAnswer);

            //Finish animation, turn up black cover, reset question to make it look smooth
            yield return new WaitForSeconds(0.1f);
            blackCoverSpriteObject.SetActive(true);
            TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);
            yield return new WaitForSeconds(0.3f);

            //Question not finish yet only update next question, otherwise score will + 2
            ownQuestionIndex++;

            // Passes the same id and answer text that were just added to the answer list.
            UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);
            
            // Only normal mode updates the score and chooses between the next question and the end
            // of the game here.
            if(GameSetting.IsNormalGameMode()) {
                yield return new WaitForSeconds(0.5f);
            
                yield return StartCoroutine(UpdateUserScore());

                yield return new WaitForSeconds(0.2f);

                // In accuracy mode a wrong answer ends the game and clears the correct count, instead
                // of moving to the next question.
                if (isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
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
        /// Tutorial submit only waits briefly; it records no answer and starts no next question.
        /// </summary>
        private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
        {
            Debug.Log("run animation of submitting answer during tutorial");

            yield return new WaitForSeconds(0.1f);

        }

        private IEnumerator RunAnimationOfShowingNextQuestion()
        {
            yield return null;
        }

        /// <summary>
        /// Only logs; it changes no tutorial state.
        /// </summary>
        public void GoToNextTutorialStep()
        {
            Debug.Log("go to next tutorial step");
        }
    
    #endregion
}
