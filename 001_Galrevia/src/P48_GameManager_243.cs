/*
 * Runs a mini-game in which the player fills a juice container to a target volume by holding two
 * taps that each pour a fixed amount per interval, then submits or drains and retries. Question
 * strings such as "800mℓ" or "2ℓ" are parsed into integer millilitre amounts, and the same parse
 * sets the unit flags and the container capacity used by the pouring and labelling code. Either
 * the built-in tutorial question or the deserialized server questions are loaded, depending on the
 * game status reported by the base class. FixedUpdate, the tap press and release handlers and the
 * animation coroutines all share the volume fields and the pouring flags. Each question runs in
 * the same order: reset the objects off-screen, set up the question, slide the container in, pour,
 * submit, record the answer, then move on or end the game.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using Newtonsoft.Json;

using SimpleFirebaseUnity;
using SimpleFirebaseUnity.MiniJSON;



public class P48_GameManager_243 : GameManager_ZapZapMath
{
    /// <summary>
    /// Parses the full server response into questionData, which GetQuestionResponseData and
    /// GetCurrentQuestion later read.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P243>(jsonString);
    }
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }
    /// <summary>
    /// Chooses the list by useDummyData, so SetUpDummyQuestion and SetUpRealQuestion set that flag
    /// before calling here. An index outside the list throws ArgumentOutOfRangeException, and the
    /// tutorial list holds a single question.
    /// </summary>
    protected ResponseQuestion_P243 GetCurrentQuestion()
    {
        if (useDummyData)
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
        else
        {
            return questionData.data.questions[GetCurrentQuestionIndex()];
        }
    }
    /// <summary>
    /// Caches the UI components, records the starting layout and hides the playing controls until
    /// the first question has animated in.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        minVolumeUILabelClass = minVolumeLabelObject.GetComponent<UILabel>();
        maxVolumeUILabelClass = maxVolumeLabelObject.GetComponent<UILabel>();

        leftLiquidUI2DSpriteClass = leftLiquidSpriteObject.GetComponent<UI2DSprite>();
        rightLiquidUI2DSpriteClass = rightLiquidSpriteObject.GetComponent<UI2DSprite>();
        fillVolumeUI2DSpriteClass = fillVolumeSpriteObject.GetComponent<UI2DSprite>();

        liquidFromTopUI2DSpriteClass = liquidFromTopObject.GetComponent<UI2DSprite>();
        liquidEndBottomUI2DSpriteClass = liquidEndBottomObject.GetComponent<UI2DSprite>();

		
        isInteractiveTutorial = false;
        isCorrect = false;

        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();
        // Captured once, so that ResetObjectsBeforeQuestion can restore the fill sprite's width
        // while it zeroes the height.
        fillWidth = fillVolumeUI2DSpriteClass.width;
        // These resting positions must be read before ResetObjectsBeforeQuestion first moves the
        // objects off-screen, because the intro animation tweens them back to these values.
        initialContainerPosition = containerObject.transform.localPosition;
        initialRemoveTubePosition = removeTubeObject.transform.localPosition;

        OnOffAllInteractiveTutorialObjects(false);
        // Belt tweens get their start and end points from the positions of the segments at this
        // moment, and are left disabled until a belt animation turns them on.
        SetUpRowingBeltObjectTweenPosition();

        minDisplayObject.SetActive(false);
        maxDisplayObject.SetActive(false);

        storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray);
        continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);

        blackCoverSpriteObject.SetActive(true);
        blackCoverSpriteObject.transform.localScale = Vector3.one;

        // The tutorial reads dummyQuestionList, so the list must exist before
        // StartInteractiveTutorialAnimation runs.
        GenerateDummyQuestions();
		
		
        // isInteractiveTutorial was set to false above, so the reset button is hidden here
        // together with the others.
        OnOffButtons(false);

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
    /// <summary>
    /// Shared by the tutorial and the real game: the status decides which question source is used,
    /// and the intro coroutine turns the buttons back on once the container is in place.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus().ToString());

        // Runs before the setup so the volume, the fill height and the object positions from the
        // previous attempt are cleared.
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
    /// <summary>
    /// Sets up the tutorial highlights, then loads the tutorial question after a short delay.
    /// </summary>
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
    /// <summary>
    /// Buttons are hidden first so the player cannot pour or submit again while the result
    /// animation plays.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        OnOffButtons(false);
        isCorrect = false;

        // Only an exact match counts. For the tutorial target of 800 with taps of 300 and 100, the
        // fills 300+300+100+100 or 300+100+100+100+100+100 pass. Any overshoot fails, because
        // FixedUpdate clamps the fill at the capacity and the player can only drain everything.
        if(currentVolumeAmount == questionVolumeAmount)
        {
            isCorrect = true;
        }

        // A status other than GAME_STARTED or TUTORIAL leaves the buttons hidden, and no result
        // animation starts.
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
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }
    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }
    /// <summary>
    /// Builds the next question from whatever index GetCurrentQuestionIndex now returns.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");

        InitializeQuestion();
    }

    /// <summary>
    /// Rebuilds the list on every call, but it refills the same dummyQuestion1 instance each time
    /// rather than making a new one.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P243>();

        // The target 800 can be reached from the 300 and 100 taps, and the values use the same
        // unit-suffixed format that ReturnedIntVolumeAmount parses.
        dummyQuestion1.id = "1";
        dummyQuestion1.question = "800mℓ";
        dummyQuestion1.answer = "800mℓ";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question_object_1= "300mℓ";
        dummyQuestion1.question_object_2= "100mℓ";

        dummyQuestionList.Add(dummyQuestion1);
    }

    /// <summary>
    /// Holds the question currently on screen, and the submit animation reads its id when recording
    /// the answer.
    /// </summary>
    private ResponseQuestion_P243 currentQuestionClass = new ResponseQuestion_P243();

    /// <summary>
    /// Newtonsoft fills these classes by matching JSON keys to member names. That is how the two
    /// extra tap amounts on each question come through.
    /// </summary>
    [System.Serializable]
    public class JsonResponse_P243 : JsonResponse
    {
        public ResponseData_P243 data { get; set; }
    }
    [System.Serializable]
    public class ResponseData_P243 : ResponseData
    {
        public List<ResponseQuestion_P243> questions { get; set; }
    }
    [System.Serializable]
    public class ResponseQuestion_P243 : ResponseQuestion
    {
        public string question_object_1;
        public string question_object_2;
    }


    private JsonResponse_P243 questionData;
    /// <summary>
    /// Built by GenerateDummyQuestions and read only while useDummyData is true.
    /// </summary>
    private List<ResponseQuestion_P243> dummyQuestionList;
    private int tutorialIndex;

    public UILabel storyLabelClass;
    public UILabel continueGameLabelClass;

    /// <summary>
    /// While true, OnOffButtons leaves the reset button alone, and
    /// StartInteractiveTutorialAnimation sets it before the tutorial question loads.
    /// </summary>
    public bool isInteractiveTutorial;
    public bool isCorrect;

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
    /// The filled amount in millilitres. FixedUpdate raises it, ResetQuestion and
    /// ResetObjectsBeforeQuestion set it to zero, and it is compared with questionVolumeAmount on
    /// submit.
    /// </summary>
    public int currentVolumeAmount;
    public int questionVolumeAmount;
    public int leftAddVolume;
    public int rightAddVolume;
    /// <summary>
    /// Container capacity in millilitres: 1000 for mℓ questions and 10000 for ℓ questions, set by
    /// the last ReturnedIntVolumeAmount call.
    /// </summary>
    public int maxVolumeAmount;
    public int currentQuestionId;

    /// <summary>
    /// Appears only in the pour-sound pitch formula. The fill height itself is scaled against 750
    /// in StartWaterFlowIncreaseAnimation.
    /// </summary>
    public int maxFillHeight;
    private int fillWidth;

    public int liquidMinHeight;
    public int liquidMaxHeight;

    public bool isPressingLeftButton;
    public bool isPressingRightButton;
    public bool isPressingReduceButton;

    /// <summary>
    /// Seconds between pours while a tap is held.
    /// </summary>
    public float cooldownDuration;
    /// <summary>
    /// Both taps share this one timer. Pressing a tap sets it to 2.0 so that the first pour comes
    /// in the next physics step when cooldownDuration is 2 or less.
    /// </summary>
    private float waterFlowCountdown;

    /// <summary>
    /// The unit of the most recently parsed volume string. Because the question is parsed after the
    /// tap amounts, these end up following the question's unit.
    /// </summary>
    public bool ismℓ;
    public bool isℓ;

    public GameObject blackCoverSpriteObject;

    public GameObject leftTubeSpriteObject;
    public GameObject rightTubeSpriteObject;

    public GameObject packageObject;

    public GameObject passedLabelObject;
    public GameObject rejectedLabelObject;


    public bool isMovingBelt;

    public GameObject removeTubeObject;
    public GameObject liquidFromTopObject;
    public GameObject liquidEndBottomObject;

    private Vector3 initialRemoveTubePosition;

    /// <summary>
    /// True while a fill or drain animation plays, and FixedUpdate retunes the pour sound during
    /// that time.
    /// </summary>
    public bool isPouringWater;

    public AudioClip waterPourAudio;
    public AudioSource waterPourAudioSource;

    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    public TutorialObjectsManagerScript tutorialObjectsScript;

    private UILabel maxVolumeUILabelClass;
    private UILabel minVolumeUILabelClass;

    private UI2DSprite leftLiquidUI2DSpriteClass;
    private UI2DSprite rightLiquidUI2DSpriteClass;
    private UI2DSprite fillVolumeUI2DSpriteClass;

    private UI2DSprite liquidFromTopUI2DSpriteClass;
    private UI2DSprite liquidEndBottomUI2DSpriteClass;

    private string storyTextArray = "We are packaging orange juice in boxes.";
    private string tutorialText1 =  "Read the question and put in the correct amount of orange juice.";

    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

    private ResponseQuestion_P243 dummyQuestion1 = new ResponseQuestion_P243();

    /// <summary>
    /// Every element must carry a TweenRotation or a TweenPosition, because OnOffBottomMovingBelt
    /// and SetUpRowingBeltObjectTweenPosition call GetComponent on each element without a null
    /// check.
    /// </summary>
    public GameObject[] gearObjectArray = new GameObject[10];
    public GameObject[] topBeltObjectArray = new GameObject[14];
    // Update is called once per frame
    void Update()
    {

    }

	/// <summary>
	/// Pours while a tap is held, at most once per cooldownDuration per reset of the shared timer.
	/// Inside FixedUpdate, Unity's Time.deltaTime returns the fixed timestep.
	/// </summary>
	void FixedUpdate(){

        if(isPressingLeftButton){
            waterFlowCountdown += Time.deltaTime;
            if(waterFlowCountdown >= cooldownDuration)
            {
                // Once the fill reaches capacity, no further pour occurs even if the tap stays
                // held.
                if(currentVolumeAmount < maxVolumeAmount){
                    currentVolumeAmount += leftAddVolume;
                    Debug.Log("add " + leftAddVolume + "to water, current volume:" + currentVolumeAmount);

                    // Clamps at capacity. With capacity 1000, a fill of 900 and a 300 tap, the sum
                    // 1200 becomes 1000, which then fails any target below 1000.
                    if(currentVolumeAmount > maxVolumeAmount){
                        currentVolumeAmount = maxVolumeAmount;
                    }

                    // A new coroutine starts for each pour, so several can overlap while a tap is
                    // held, and each later one tweens toward the newer target height.
                    StartCoroutine(StartWaterFlowIncreaseAnimation(true,false));
                    // Restarts the interval for both taps, because they share this timer.
                    waterFlowCountdown = 0.0f;
                }
            }
        }

        if(isPressingRightButton){
            waterFlowCountdown += Time.deltaTime;
            if(waterFlowCountdown >= cooldownDuration)
            {
                if(currentVolumeAmount < maxVolumeAmount){
                    currentVolumeAmount += rightAddVolume;
                    Debug.Log("add " + rightAddVolume + "to water, current volume:" + currentVolumeAmount);

                    if(currentVolumeAmount > maxVolumeAmount){
                        currentVolumeAmount = maxVolumeAmount;
                    }
                    StartCoroutine(StartWaterFlowIncreaseAnimation(false,true));
                    waterFlowCountdown = 0.0f;
                }
            }
        }

        if(isPouringWater){
            // The pitch is computed in integer arithmetic before it is converted to float. With a
            // height of 375 and maxFillHeight 750, 375*30/750 is 15, which gives a pitch of 1.5. A
            // height of 100 gives 3000/750, truncated to 4, for a pitch of 0.4.
            float newPitch = (fillVolumeUI2DSpriteClass.height*30) / maxFillHeight;
            waterPourAudioSource.pitch = newPitch / 10;
        }


	}

    /// <summary>
    /// Wired to the tutorial's continue panel. It clears the tutorial flag before play starts, so
    /// that OnOffButtons manages the reset button again.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        tutorialObjectsScript.OffInteractiveTutorialMainPanel();

        isInteractiveTutorial = false;
        ProceedToPlayingGame();
    }

    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }
    /// <summary>
    /// Empties the container without changing the question. The player then has to rebuild the
    /// target amount from zero.
    /// </summary>
    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        ResetQuestion();
    }



    /// <summary>
    /// When the container is already full, the press is ignored and the hold flag stays false, so
    /// FixedUpdate never pours from this tap.
    /// </summary>
    public void OnPressingLeftTapButton(){
        if(currentVolumeAmount < maxVolumeAmount){
            waterFlowCountdown = 2.0f;//make it able to flow
            leftTubeSpriteObject.GetComponent<TweenScale>().ResetToBeginning();
            leftTubeSpriteObject.GetComponent<TweenScale>().PlayForward();

            // With the Top pivot, the height tween grows the stream downward from the tap mouth.
            // The position places the stream under the left tap.
            leftLiquidUI2DSpriteClass.pivot = UIWidget.Pivot.Top;
            leftLiquidSpriteObject.transform.localPosition = new Vector3(-150,-330,0);
            TweenHeight.Begin(leftLiquidUI2DSpriteClass, 0.3f, liquidMaxHeight);
            
            // Only from this point does FixedUpdate start pouring. Release clears the flag, and
            // the current pour coroutine then retracts the stream.
            isPressingLeftButton = true;
        }else{
            Debug.Log("press left tap button, but already full");
        }
    }

    public void OnPressingRightTapButton(){
        if(currentVolumeAmount < maxVolumeAmount){
            waterFlowCountdown = 2.0f;//make it able to flow
            rightTubeSpriteObject.GetComponent<TweenScale>().ResetToBeginning();
            rightTubeSpriteObject.GetComponent<TweenScale>().PlayForward();

            rightLiquidUI2DSpriteClass.pivot = UIWidget.Pivot.Top;
            rightLiquidSpriteObject.transform.localPosition = new Vector3(150,-330,0);
            TweenHeight.Begin(rightLiquidUI2DSpriteClass, 0.3f, liquidMaxHeight);
            
            isPressingRightButton = true;
        }else{
            Debug.Log("press right tap button, but already full");
        }
    }

    public void OnReleaseLeftTapButton(){

        Debug.Log("release left tap button");
        isPressingLeftButton = false;
    }

    public void OnReleaseRightTapButton(){
        Debug.Log("release right tap button");
        isPressingRightButton = false;
    }

    /// <summary>
    /// Loads the single tutorial question. All amounts are shown, and no answer is ever recorded
    /// for it.
    /// </summary>
    private void SetUpDummyQuestion()
    {
        // Must be set before GetCurrentQuestion, which picks the list by this flag.
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();

        Debug.Log("set up dummy question: " + currentQuestionClass.question 
        + ", left option: " + currentQuestionClass.question_object_1 
        + ", right option: " + currentQuestionClass.question_object_2);

        // The question string is parsed last, so maxVolumeAmount and the unit flags follow the
        // question's unit. This matters if a tap amount uses a different unit.
        leftAddVolume = ReturnedIntVolumeAmount(currentQuestionClass.question_object_1);
        rightAddVolume = ReturnedIntVolumeAmount(currentQuestionClass.question_object_2);
        questionVolumeAmount = ReturnedIntVolumeAmount(currentQuestionClass.question);
        


        SetVolumeLabels(currentQuestionClass.question_object_1,currentQuestionClass.question_object_2,currentQuestionClass.question);

    }

    /// <summary>
    /// Loads the server question at the current index and parses its three volume strings into
    /// millilitres.
    /// </summary>
    private void SetUpRealQuestion()
    {
        useDummyData = false;

        currentQuestionClass = GetCurrentQuestion();

        Debug.Log("set up current question " + GetCurrentQuestionIndex().ToString() 
        + ", question: " + currentQuestionClass.question
        + ", left option: " + currentQuestionClass.question_object_1
        + ", right option: " + currentQuestionClass.question_object_2);

        leftAddVolume = ReturnedIntVolumeAmount(currentQuestionClass.question_object_1);
        rightAddVolume = ReturnedIntVolumeAmount(currentQuestionClass.question_object_2);
        questionVolumeAmount = ReturnedIntVolumeAmount(currentQuestionClass.question);

        Debug.Log("leftAddVolume: " + leftAddVolume +
                            ", rightAddVolume: " + rightAddVolume +
                            ", questionVolumeAmount: " + questionVolumeAmount);


        // On difficulty 4 or 5 the tap labels show "?", while the hidden amounts are still parsed
        // and poured.
        if(currentQuestionClass.difficulty == "4" || currentQuestionClass.difficulty == "5")
        {
            SetVolumeLabels("?","?",currentQuestionClass.question);
        }
        else
        {
            SetVolumeLabels(currentQuestionClass.question_object_1,currentQuestionClass.question_object_2,currentQuestionClass.question);
        }
    }

    /// <summary>
    /// Converts a volume string to millilitres and sets capacity and unit flags as a side effect.
    /// "800mℓ" gives 800 with capacity 1000, and "2ℓ" gives 2000 with capacity 10000. A string with
    /// neither suffix returns 0 and leaves capacity and flags unchanged. Non-numeric text left
    /// after the suffix is removed makes int.Parse throw FormatException.
    /// </summary>
    private int ReturnedIntVolumeAmount(string in_paramString){

        int returnedInt = 0;

        // The mℓ check must come first, because "mℓ" also contains "ℓ" and would otherwise be
        // parsed as litres.
        if(in_paramString.Contains("mℓ"))
        {
            ismℓ = true;
            isℓ = false;

            in_paramString = in_paramString.Replace("mℓ",string.Empty);
            
            returnedInt = int.Parse(in_paramString);
            maxVolumeAmount = 1000;
        }
        else if(in_paramString.Contains("ℓ"))
        {
            ismℓ = false;
            isℓ = true;

            in_paramString = in_paramString.Replace("ℓ",string.Empty);
            
            returnedInt = int.Parse(in_paramString);
            // Litres are stored as millilitres so that one comparison with the tap amounts works
            // for both units.
            returnedInt *= 1000;
            maxVolumeAmount = 10000;
        }

        return returnedInt;
    }

    private void SetUpSpriteSize(GameObject in_spriteObject, int in_width, int in_height){
        in_spriteObject.GetComponent<UI2DSprite>().width = in_width;
        in_spriteObject.GetComponent<UI2DSprite>().height = in_height;
    }

    /// <summary>
    /// The scale end labels depend on the unit flags. If neither mℓ nor ℓ was parsed, the previous
    /// question's scale labels stay.
    /// </summary>
    private void SetVolumeLabels(string in_leftParam, string in_rightParam, string in_question)
    {
        leftButtonVolumeLabelObject.GetComponent<UILabel>().text = in_leftParam;
        rightButtonVolumeLabelObject.GetComponent<UILabel>().text = in_rightParam;
        questionVolumeLabelObject.GetComponent<UILabel>().text = in_question;

        if(ismℓ && !isℓ)
        {
            minVolumeUILabelClass.text = "0mℓ";
            maxVolumeUILabelClass.text = "1000mℓ";
        }
        else if(!ismℓ && isℓ)
        {
            minVolumeUILabelClass.text = "0ℓ";
            maxVolumeUILabelClass.text = "10ℓ";
        }
    }

    /// <summary>
    /// Each belt segment loops from its current position 133 units to the left every 0.5 seconds,
    /// and the Loop style snaps it back, which makes the belt appear to roll.
    /// </summary>
    private void SetUpRowingBeltObjectTweenPosition()
    {
        Vector3 fromPosition,toPosition;
        TweenPosition tweenPositionClass;

        foreach(GameObject rowingBeltObject in topBeltObjectArray)
        {
            fromPosition = rowingBeltObject.transform.localPosition;
            toPosition = new Vector3(fromPosition.x - 133f,fromPosition.y,0.0f);

            tweenPositionClass = rowingBeltObject.GetComponent<TweenPosition>();
            tweenPositionClass.from = fromPosition;
            tweenPositionClass.to = toPosition;

            tweenPositionClass.duration = 0.5f;
            tweenPositionClass.style = UITweener.Style.Loop;

            tweenPositionClass.enabled = false;
        }
    }

    /// <summary>
    /// Places the container at x 1300, the tube at y -1400 and the package at y 1700, away from
    /// their resting spots, so the intro and submit animations can slide them into place.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        currentVolumeAmount = 0;

        // Only the width comes from the stored value. The 50 height is overwritten to 0 further
        // down.
        SetUpSpriteSize(fillVolumeSpriteObject,fillWidth,50);

        removeTubeObject.transform.localPosition = new Vector3(initialRemoveTubePosition.x,-1400,0);
        containerObject.transform.localPosition = new Vector3(1300,initialContainerPosition.y,0);
        packageObject.transform.localPosition = new Vector3(0,1700f,0);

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
        blackCoverSpriteObject.transform.localScale  = Vector3.one;
        leftTubeSpriteObject.transform.localScale = Vector3.one;
        rightTubeSpriteObject.transform.localScale = Vector3.one;
    }

    #region button functions
    /// <summary>
    /// Both the volume and the buttons are changed at once. StartWaterFlowDecreaseAnimation turns
    /// the buttons back on when the drain finishes, which blocks input in the meantime.
    /// </summary>
    private void ResetQuestion()
    {
        if(currentVolumeAmount == 0)
        {
            Debug.Log("already is empty");
        }
        else
        {
            currentVolumeAmount = 0;
            OnOffButtons(false);
            StartCoroutine(StartWaterFlowDecreaseAnimation());
        }
    }

    /// <summary>
    /// During the interactive tutorial the reset button keeps its current state while the other
    /// three buttons follow the argument.
    /// </summary>
    private void OnOffButtons(bool in_isOn)
    {
        if(!isInteractiveTutorial)
        {
            resetButtonObject.SetActive(in_isOn);
        }
        leftButtonObject.SetActive(in_isOn);
        rightButtonObject.SetActive(in_isOn);
        submitButtonObject.SetActive(in_isOn);
    }

    private void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
    {
        tutorialObjectsScript.submitButtonHighlightObject.SetActive(in_isOnOff);
        tutorialObjectsScript.questionHighlightObject.SetActive(in_isOnOff);
        tutorialObjectsScript.optionHighlightObject.SetActive(in_isOnOff);
        tutorialObjectsScript.extraHighlightObject.SetActive(in_isOnOff);
    }

    /// <summary>
    /// Starts or stops the conveyor by enabling the belt segment tweens and the gear rotation
    /// tweens together.
    /// </summary>
    private void OnOffBottomMovingBelt(bool in_isOnOff)
    {
        foreach(GameObject topBeltObject in topBeltObjectArray)
        {
            topBeltObject.GetComponent<TweenPosition>().enabled = in_isOnOff;
        }

        foreach(GameObject gearObject in gearObjectArray)
        {
            gearObject.GetComponent<TweenRotation>().enabled = in_isOnOff;
        }
    }
    #endregion

    #region Tutorial animation coroutines
    /// <summary>
    /// The tutorial flag must be set before InitializeQuestion, because the intro animation calls
    /// OnOffButtons at its end and that call checks the flag.
    /// </summary>
    IEnumerator StartInteractiveTutorialAnimation()
    {
        isInteractiveTutorial = true;

        OnOffAllInteractiveTutorialObjects(true);
        tutorialObjectsScript.SetupTutorialLabelPanel();
        tutorialObjectsScript.OnOffTutorialTextParentWithText(1,tutorialText1);
        
        yield return new WaitForSeconds(0.1f);
        
        InitializeQuestion();
    }
    #endregion

    #region animations
    /// <summary>
    /// Scales the fill sprite against a fixed 750 height, in integer arithmetic. With 800 in a 1000
    /// capacity the target is 600, and with 2000 in a 10000 capacity it is 150.
    /// </summary>
    IEnumerator StartWaterFlowIncreaseAnimation(bool in_isLeft, bool in_isRight){
        int targetHeight = currentVolumeAmount*750 / maxVolumeAmount;//750,fillwidth
        Debug.Log("start water flow increase animation: " + targetHeight + ", is left: " + in_isLeft.ToString() + ", is right: " + in_isRight.ToString());
        Debug.Log("currentVolumeAmount: "+ currentVolumeAmount + ", maxVolumeAmount: "+ maxVolumeAmount);

        waterPourAudioSource.PlayOneShot(waterPourAudio);
        isPouringWater = true;
        TweenHeight.Begin(fillVolumeUI2DSpriteClass,2.0f,targetHeight);

        // Near the end of the 2 second height tween, the code checks whether each stream should be
        // retracted.
        yield return new WaitForSeconds(1.9f);

        // A stream retracts if its tap was released during the pour or if the container is full.
        // The Bottom pivot makes it shrink toward its lower end. A tap still held keeps its stream
        // for the next pour.
        if((in_isLeft && !isPressingLeftButton) || currentVolumeAmount == maxVolumeAmount)
        {
            leftLiquidUI2DSpriteClass.pivot = UIWidget.Pivot.Bottom;
            TweenHeight.Begin(leftLiquidUI2DSpriteClass, 0.2f, liquidMinHeight);
        }
        if((in_isRight && !isPressingRightButton) || currentVolumeAmount == maxVolumeAmount)
        {
            rightLiquidUI2DSpriteClass.pivot = UIWidget.Pivot.Bottom;
            TweenHeight.Begin(rightLiquidUI2DSpriteClass, 0.2f, liquidMinHeight);
        }

        // Keeps isPouringWater true until the stream has retracted, so FixedUpdate tunes the sound
        // for the whole animation.
        yield return new WaitForSeconds(0.1f);
        isPouringWater = false;
    }

    /// <summary>
    /// Drains the container while a stream runs down from the top and then collapses at the bottom.
    /// The buttons reappear only after about 1 second.
    /// </summary>
    IEnumerator StartWaterFlowDecreaseAnimation(){
        TweenHeight.Begin(fillVolumeUI2DSpriteClass,0.8f,0);
        TweenHeight.Begin(liquidFromTopUI2DSpriteClass,0.3f,330);

        isPouringWater = true;
        waterPourAudioSource.PlayOneShot(waterPourAudio);

        yield return new WaitForSeconds(0.4f);

        // Swaps the full-length stream from the top segment to the bottom one, so the flow appears
        // to leave the tube before the bottom tween shrinks it.
        liquidEndBottomUI2DSpriteClass.height = 330;
        liquidFromTopUI2DSpriteClass.height = 15;

        yield return new WaitForSeconds(0.4f);

        TweenHeight.Begin(liquidEndBottomUI2DSpriteClass,0.3f,15);

        yield return new WaitForSeconds(0.2f);

        isPouringWater = false;
        OnOffButtons(true);
    }

    /// <summary>
    /// Reveals the scene, runs the belt while the container slides in, then drops the tube in. The
    /// buttons stay hidden for about 2.2 seconds.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        TweenScale.Begin(blackCoverSpriteObject,0.3f,Vector3.zero);

        yield return new WaitForSeconds(0.5f);

        blackCoverSpriteObject.SetActive(false);

        TweenPosition.Begin(containerObject, 1.0f,initialContainerPosition);

        // The belt runs for exactly the 1 second of the container slide and is stopped after the
        // wait below.
        OnOffBottomMovingBelt(true);

        yield return new WaitForSeconds(1.0f);

        OnOffBottomMovingBelt(false);

        TweenPosition.Begin(removeTubeObject,0.5f,initialRemoveTubePosition).method = UITweener.Method.BounceIn;

        yield return new WaitForSeconds(0.7f);

        OnOffButtons(true);
    }

    /// <summary>
    /// Drops the package onto the container, shows the result, records the answer, then covers the
    /// screen before ending or moving on.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer");

        GameManager_ZapZapMath.JsonAnswer userAnswer = new GameManager_ZapZapMath.JsonAnswer();

        minDisplayObject.SetActive(false);
        maxDisplayObject.SetActive(false);

        TweenPosition.Begin(removeTubeObject,1.0f,new Vector3(initialRemoveTubePosition.x,-1400,0));
        TweenPosition.Begin(packageObject,1.0f,new Vector3(0,-755,0));

        yield return new WaitForSeconds(1.0f);

        TweenScale.Begin(packageObject,0.2f,new Vector3(1.1f,0.9f,1.0f));

        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(packageObject,0.1f,new Vector3(1.0f,1.0f,1.0f));
        
        // Both branches take the same 2.5 seconds before the progress bar updates. Only a correct
        // answer raises the correct count.
        if(isCorrect){
            passedLabelObject.transform.localScale = new Vector3(3.0f,3.0f,1.0f);
            passedLabelObject.SetActive(true);
            TweenScale.Begin(passedLabelObject,0.5f,new Vector3(1.0f,1.0f,1.0f));

            yield return new WaitForSeconds(1.0f);

            GetSoundManager().PlaySoundEffect(winningSoundClip,1.0f);

            ShowCorrect();

            yield return new WaitForSeconds(1.5f);

            UpdateCurrentQuestionInProgressBar(true, "", "");

            IncreaseUserCorrectCount();

            userAnswer.correct = "1";
        }
        else{
            rejectedLabelObject.transform.localScale = new Vector3(3.0f,3.0f,1.0f);
            rejectedLabelObject.SetActive(true);
            TweenScale.Begin(rejectedLabelObject,0.5f,new Vector3(1.0f,1.0f,1.0f));

            yield return new WaitForSeconds(1.0f);

            GetSoundManager().PlaySoundEffect(losingSoundClip,1.0f);

            ShowWrong();

            yield return new WaitForSeconds(1.5f);
            
            UpdateCurrentQuestionInProgressBar(false, "", "");

            userAnswer.correct = "0";
        }

        // The filled container is hidden, so only the package is carried off by the belt.
        containerObject.SetActive(false);


        OnOffBottomMovingBelt(true);
        TweenPosition.Begin(packageObject,0.5f,new Vector3(-1500,-755,0));

        // The answer is always stored in millilitres. A "2ℓ" question filled correctly records
        // "2000".
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = currentVolumeAmount.ToString();

        AddUserAnswerIntoList(userAnswer);
        

        // The score is derived from the running correct count, so 3 correct answers give "3000".
        SetUserScore((GetUserCorrectCount() * 1000).ToString());

        yield return new WaitForSeconds(1.0f);

        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.one);

        yield return new WaitForSeconds(0.5f);

        // In accuracy mode a single wrong answer ends the game and clears the correct count.
        // Other modes move on to the next question.
        if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            ResetUserCorrectCount();
            EndGame();
        }
        else
        {
            NextQuestion();
        }
    }
    
    /// <summary>
    /// No answer or score is recorded. A wrong answer resets and reloads the same tutorial
    /// question, and a correct answer waits for the continue button.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        if(isCorrect){
            OnOffAllInteractiveTutorialObjects(false);
            tutorialObjectsScript.SetupContinueGameLabelPanel(tutorialCorrectFeedbackString);
            GetSoundManager().PlaySoundEffect(winningSoundClip,1.0f);

            yield return new WaitForSeconds(0.1f);
        }
        else{
            // The wrong-answer text replaces the instruction in the same slot and is swapped back
            // after the reset below.
            tutorialObjectsScript.OnOffTutorialTextParentWithText(1,tutorialWrongFeedbackString);
            GetSoundManager().PlaySoundEffect(losingSoundClip,1.0f);

            yield return new WaitForSeconds(1.0f);

            // Reloads the tutorial question, which zeroes the volume, replays the intro animation
            // and brings the buttons back.
            InitializeQuestion();

            yield return new WaitForSeconds(1.0f);

            tutorialObjectsScript.OnOffTutorialTextParentWithText(1,tutorialText1);
        }
    }

    IEnumerator RunAnimationOfShowingNextQuestion()
    {

        yield return null;
    }

    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
    #endregion
}
